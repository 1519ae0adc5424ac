-- 008 ImageConverter (ConMasUpdater): tables its upgrade steps write.

-- SetMail (6.2.10580): one row per mail template file; a rerun hits the key (23505) and is skipped.
CREATE TABLE mst_mail (
  mail_file_name varchar(100) PRIMARY KEY,
  xml_data text
);

-- SetReportTable (6.2.10580): one row per file of SettingFiles/xml/reporttable.
CREATE TABLE mst_report_table (
  report_file_name varchar(100) PRIMARY KEY,
  xml_data text
);

-- InsertHistoryUserPassword (6.1.10200): history_id = yyyyMMddHHmm || nextval(history_user_password_seq).
CREATE SEQUENCE history_user_password_seq;
CREATE TABLE history_user_password (
  history_id varchar(30) PRIMARY KEY,
  user_id varchar(100) NOT NULL,
  password varchar(200),
  sys_regist_time timestamp
);
