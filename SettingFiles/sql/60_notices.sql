-- 001 notices and outside outputs: mail send log, IWpro upload log, outside-output folder settings.
-- Re-appliable: the tables this file owns are dropped first.
DROP TABLE IF EXISTS conmas_mail_send_log;
DROP SEQUENCE IF EXISTS conmas_mail_send_log_seq;
DROP TABLE IF EXISTS log_iwpro_upload;
DROP TABLE IF EXISTS log_google_drive_upload, log_box_upload, log_bim360_upload, mst_google_credential;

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

-- DefExternalOutputManager: the outside outputs of a definition (ExternalSystemType flags), deletion after upload, continue on error
ALTER TABLE def_external_output ALTER COLUMN external_linkage_id SET DEFAULT 0;
ALTER TABLE def_external_output ADD COLUMN IF NOT EXISTS enabled_system_types integer;
ALTER TABLE def_external_output ADD COLUMN IF NOT EXISTS delete_server_files integer;
ALTER TABLE def_external_output ADD COLUMN IF NOT EXISTS is_continue_if_error integer;

-- GoogleDriveOutputOperator / BoxOutputOperator / Bim360OutputOperator: one row per file; error_code null = uploaded
CREATE TABLE log_google_drive_upload (
  log_id bigserial PRIMARY KEY,
  rep_top_id integer NOT NULL,
  folder_id text,
  folder_path text,
  file_id text,
  file_name text,
  error_code text,
  sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
  sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone
);
CREATE TABLE log_box_upload (LIKE log_google_drive_upload INCLUDING ALL);
CREATE TABLE log_bim360_upload (LIKE log_google_drive_upload INCLUDING ALL);

-- MstGoogleCredentialManager / ConMasGoogleApiManagerFactory: Google credentials (credential_type 0 service account, 1 OAuth; texts encrypted)
CREATE TABLE mst_google_credential (
  credential_id serial PRIMARY KEY,
  credential_type integer NOT NULL,
  credential text,
  token text,
  oauth_tmp_key text,
  enabled integer NOT NULL DEFAULT 0,
  sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
  sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone
);

-- ReportWriter / ExternalOutputOperator: output settings (FINISH/EDIT: write and send on completion/editing; PDF/CSV/XML: the files
-- written; TMP_XML: keep the received XML; BASE_FOLDER: output folder, empty = ClientSettings\output\)
INSERT INTO mst_common (com_key, com_index, com_name, com_value, com_locale, sys_regist_user, sys_update_user)
SELECT 'OUTPUT_SETTING', v.idx, v.name, v.value, '', 'system', 'system'
FROM (VALUES (1, 'BASE_FOLDER', ''), (2, 'FINISH', 'true'), (3, 'EDIT', 'false'), (4, 'TMP_XML', 'false'),
             (5, 'PDF', 'true'), (6, 'CSV', 'true'), (7, 'XML', 'false')) AS v(idx, name, value)
WHERE NOT EXISTS (SELECT 1 FROM mst_common m WHERE m.com_key = 'OUTPUT_SETTING' AND m.com_name = v.name);
