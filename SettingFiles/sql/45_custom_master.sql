-- カスタムマスタ (001 CustomMasterBiz / ImportCustomMasterBiz、007 CustomMasterRepository)。
-- master_type 0 が共通マスタ、1 が帳票(定型・請負帳票に紐付く)マスタ。各マスタは列定義 (mst_custom_table_field) を持ち、
-- レコードはキー・値と列ごとの値 (画像列は image) を持つ。削除したレコードは custom_record_delete に残る (端末の同期用)。
DROP TABLE IF EXISTS mst_custom_table, mst_custom_table_field, custom_record, custom_record_field, custom_record_delete,
  mst_custom_table_role, def_report_custom_table, rep_report_custom_table, common_custom_table_label, report_custom_table_label,
  mst_label_common_custom_table, mst_label_report_custom_table, common_custom_table_label_role, report_custom_table_label_role,
  log_custom_table_download CASCADE;
DROP SEQUENCE IF EXISTS mst_label_common_custom_table_mst_label_id_seq, mst_label_report_custom_table_mst_label_id_seq;

CREATE TABLE mst_custom_table (
  master_id serial PRIMARY KEY,
  master_key text NOT NULL UNIQUE,
  master_name text,
  master_type integer DEFAULT 0,
  mobile_save integer DEFAULT 1,
  download_type integer DEFAULT 0,
  life_time integer,
  expire timestamp,
  record_key_name text,
  record_value_name text,
  remark text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- 列定義: field_type は text / number / date / image
CREATE TABLE mst_custom_table_field (
  master_id integer NOT NULL,
  field_no integer NOT NULL,
  field_name text,
  field_type varchar(20) DEFAULT 'text',
  PRIMARY KEY (master_id, field_no)
);

CREATE TABLE custom_record (
  record_id serial PRIMARY KEY,
  master_id integer NOT NULL,
  record_key text NOT NULL,
  record_value text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  UNIQUE (master_id, record_key)
);

CREATE TABLE custom_record_field (
  record_id integer NOT NULL,
  field_no integer NOT NULL,
  field_value text,
  image bytea,
  PRIMARY KEY (record_id, field_no)
);

CREATE TABLE custom_record_delete (
  record_id integer NOT NULL,
  master_id integer,
  record_key text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- 参照できるグループ (行の無いマスタは全グループ)
CREATE TABLE mst_custom_table_role (
  master_id integer NOT NULL,
  group_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (master_id, group_id)
);

-- 帳票マスタと定型・請負帳票の紐付け
CREATE TABLE def_report_custom_table (
  def_top_id integer NOT NULL,
  master_id integer NOT NULL,
  add_rep integer,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (def_top_id, master_id)
);
CREATE TABLE rep_report_custom_table (
  rep_top_id integer NOT NULL,
  master_id integer NOT NULL,
  add_rep integer,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (rep_top_id, master_id)
);

-- ラベル (文書ラベルと同じ形)
CREATE SEQUENCE mst_label_common_custom_table_mst_label_id_seq;
CREATE SEQUENCE mst_label_report_custom_table_mst_label_id_seq;
CREATE TABLE mst_label_common_custom_table (
  mst_label_id integer PRIMARY KEY DEFAULT nextval('mst_label_common_custom_table_mst_label_id_seq'),
  upper_label_id integer, label_name text, label_id_path text, label_name_path text, label_icon_id integer,
  label_back_color varchar(20), label_fore_color varchar(20), label_remarks text, diplay_number integer, auto_delete integer DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
CREATE TABLE mst_label_report_custom_table (LIKE mst_label_common_custom_table INCLUDING ALL);
ALTER TABLE mst_label_report_custom_table ALTER COLUMN mst_label_id SET DEFAULT nextval('mst_label_report_custom_table_mst_label_id_seq');
CREATE TABLE common_custom_table_label (
  master_id integer NOT NULL,
  mst_label_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (master_id, mst_label_id)
);
CREATE TABLE report_custom_table_label (LIKE common_custom_table_label INCLUDING ALL);
CREATE TABLE common_custom_table_label_role (
  mst_label_id integer NOT NULL,
  group_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (mst_label_id, group_id)
);
CREATE TABLE report_custom_table_label_role (LIKE common_custom_table_label_role INCLUDING ALL);

-- 端末へのダウンロード履歴 (007 の履歴画面)
CREATE TABLE log_custom_table_download (
  log_id serial PRIMARY KEY,
  master_id integer, master_key text, master_name text, log_date timestamp,
  log_user varchar(100), log_user_name text, log_term varchar(100), log_term_name text,
  log_gps_lat text, log_gps_lon text, log_gps_alt text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
