-- 001 notices and outside outputs (issue 10): mail send log, IWpro upload log, outside-output folder settings.
-- Re-appliable: the tables this file owns are dropped first.
DROP TABLE IF EXISTS conmas_mail_send_log;
DROP SEQUENCE IF EXISTS conmas_mail_send_log_seq;
DROP TABLE IF EXISTS log_iwpro_upload;

-- MailSenderBase.InsertMailSendLog: log_id = yyyyMMddHHmmss || nextval (20 digits); destination = {"to":[],"cc":[],"bcc":[]}
CREATE SEQUENCE conmas_mail_send_log_seq;
CREATE TABLE conmas_mail_send_log (
  log_id varchar(40) PRIMARY KEY,
  notification_type text,
  template_id text,
  template_name text,
  destination text,
  subject text,
  content text,
  priority text,
  send_time timestamp without time zone,
  error_message text,
  ireporter_user text
);

-- IWproOutputOperator / 018 IReporterService: one row per uploaded or failed file; status = IWproLinkStatus (0 success, 1 retry, 2 aborted)
CREATE TABLE log_iwpro_upload (
  log_id bigserial PRIMARY KEY,
  status numeric(1,0) NOT NULL,
  rep_top_id integer,
  office_id integer,
  cabinet_id integer,
  base_folder_id text,
  output_folder_id text,
  output_folder_path text,
  file_id text,
  file_name text,
  error_message text,
  failure_count integer,
  ir_user_id text,
  interface_xml text,
  sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
  sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone
);

-- DefExternalOutputFolderManager: the output system and the folder setting of each outside output
ALTER TABLE def_external_output_folder ADD COLUMN IF NOT EXISTS system_type integer;
ALTER TABLE def_external_output_folder ADD COLUMN IF NOT EXISTS base_folder_id text;
ALTER TABLE def_external_output_folder ADD COLUMN IF NOT EXISTS output_folder_path text;
ALTER TABLE def_external_output_folder ADD COLUMN IF NOT EXISTS optional_setting text;
