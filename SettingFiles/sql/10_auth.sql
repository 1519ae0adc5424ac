-- サインインと端末認証 (001 Auth/AuthManager, Util/ConMasUtility; 004/009 Login, FollowLogin, Logout, RegistTerminal,
-- ApprovalTerminal, RemoveTerminal, GetUserInfo): ユーザー、グループ、端末、アカウントロック、共通設定。

-- 共通設定 (ConMasUtility.GetMstCommonValue: com_key/com_name[/com_locale] → com_value)
CREATE TABLE mst_common (
  com_id serial PRIMARY KEY,
  com_key varchar(100) NOT NULL,
  com_index integer,
  com_name varchar(100) NOT NULL,
  com_value text,
  com_locale varchar(20),
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- ユーザー (AuthManager.GetUserInfo: use_start_time..use_end_time の間だけ有効、null は無期限)
CREATE TABLE mst_user (
  user_id varchar(100) PRIMARY KEY,
  password varchar(200),
  user_name varchar(200),
  e_mail varchar(256),
  approval_sign varchar(100),
  use_start_time timestamp,
  use_end_time timestamp,
  password_change_time timestamp,
  amivoice_enable numeric(1,0) DEFAULT 0,
  irfd_enable numeric(1,0) DEFAULT 0,
  meid_upn varchar(256),
  meid_oid varchar(100),
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- グループと権限 (ConMasUtility.GetGroupRole: 所属グループの MAX(role_*)、API の Login は role_api_execute = 1 が必要)
CREATE TABLE mst_group (
  group_id serial PRIMARY KEY,
  group_name varchar(200),
  upper_group_id integer,
  group_id_path text,
  group_name_path text,
  group_remarks text,
  system_key varchar(100),
  irfd_template_id integer,
  role_mst_read numeric(1,0) DEFAULT 0, role_mst_update numeric(1,0) DEFAULT 0, role_mst_create numeric(1,0) 
  DEFAULT 0, role_mst_delete numeric(1,0) DEFAULT 0, role_def_read numeric(1,0) DEFAULT 0, role_def_update 
  numeric(1,0) DEFAULT 0, role_def_create numeric(1,0) DEFAULT 0, role_def_delete numeric(1,0) DEFAULT 0, 
  role_rep_create numeric(1,0) DEFAULT 0, role_rep_read numeric(1,0) DEFAULT 0, role_rep_update numeric(1,0) 
  DEFAULT 0, role_rep_delete numeric(1,0) DEFAULT 0, role_library_read numeric(1,0) DEFAULT 0, 
  role_library_update numeric(1,0) DEFAULT 0, role_library_create numeric(1,0) DEFAULT 0, role_library_delete 
  numeric(1,0) DEFAULT 0, role_schedule_read numeric(1,0) DEFAULT 0, role_schedule_update numeric(1,0) DEFAULT 
  0, role_schedule_create numeric(1,0) DEFAULT 0, role_schedule_delete numeric(1,0) DEFAULT 0, 
  role_custom_table_read numeric(1,0) DEFAULT 0, role_custom_table_update numeric(1,0) DEFAULT 0, 
  role_custom_table_create numeric(1,0) DEFAULT 0, role_custom_table_delete numeric(1,0) DEFAULT 0, 
  role_mst_user_read numeric(1,0) DEFAULT 0, role_mst_user_update numeric(1,0) DEFAULT 0, role_mst_user_create 
  numeric(1,0) DEFAULT 0, role_mst_user_delete numeric(1,0) DEFAULT 0, role_mst_terminal_read numeric(1,0) 
  DEFAULT 0, role_mst_terminal_update numeric(1,0) DEFAULT 0, role_mst_terminal_create numeric(1,0) DEFAULT 0, 
  role_mst_terminal_delete numeric(1,0) DEFAULT 0, role_mst_system_read numeric(1,0) DEFAULT 0, 
  role_mst_system_update numeric(1,0) DEFAULT 0, role_mst_system_create numeric(1,0) DEFAULT 0, 
  role_mst_system_delete numeric(1,0) DEFAULT 0, role_mst_data_read numeric(1,0) DEFAULT 0, 
  role_mst_data_update numeric(1,0) DEFAULT 0, role_mst_data_create numeric(1,0) DEFAULT 0, 
  role_mst_data_delete numeric(1,0) DEFAULT 0, role_def_read_manager numeric(1,0) DEFAULT 0, 
  role_def_update_manager numeric(1,0) DEFAULT 0, role_def_delete_manager numeric(1,0) DEFAULT 0, 
  role_rep_read_manager numeric(1,0) DEFAULT 0, role_rep_update_manager numeric(1,0) DEFAULT 0, 
  role_rep_delete_manager numeric(1,0) DEFAULT 0, role_rep_super_manager numeric(1,0) DEFAULT 0, 
  role_data_output numeric(1,0) DEFAULT 0, role_auto_generate numeric(1,0) DEFAULT 0, role_label_read_manager 
  numeric(1,0) DEFAULT 0, role_label_create_manager numeric(1,0) DEFAULT 0, role_label_update_manager 
  numeric(1,0) DEFAULT 0, role_label_delete_manager numeric(1,0) DEFAULT 0, role_custom_menu_read numeric(1,0) 
  DEFAULT 0, role_custom_menu_update numeric(1,0) DEFAULT 0, role_def_approve numeric(1,0) DEFAULT 0, 
  role_api_execute numeric(1,0) DEFAULT 0, role_binder_read numeric(1,0) DEFAULT 0, role_binder_update 
  numeric(1,0) DEFAULT 0, role_binder_delete numeric(1,0) DEFAULT 0, role_irfd_read numeric(1,0) DEFAULT 0, 
  role_irfd_update numeric(1,0) DEFAULT 0,
  deleted numeric(1,0) DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- グループ所属 (表名は呼出元のつづりのまま)
CREATE TABLE mst_group_affiation (
  group_id integer NOT NULL,
  user_id varchar(100) NOT NULL,
  use_start_time timestamp,
  use_end_time timestamp,
  group_admin numeric(1,0) DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (group_id, user_id)
);

-- 端末 (AuthManager.CheckTerminal: term_type/physical_id の未削除行、approver が空なら承認待ち)
CREATE TABLE mst_terminal (
  term_id serial PRIMARY KEY,
  term_type varchar(50) NOT NULL,
  physical_id varchar(200) NOT NULL,
  term_name varchar(200),
  term_remarks text,
  approver varchar(100),
  approver_name varchar(200),
  approver_date timestamp,
  applicant varchar(100),
  applicant_name varchar(200),
  applicant_date timestamp,
  applicant_comment text,
  use_biometrics numeric(1,0) DEFAULT 0,
  use_scandit numeric(1,0) DEFAULT 0,
  use_edgeocr numeric(1,0) DEFAULT 0,
  mobileiron_user_id varchar(100),
  mobileiron_password varchar(200),
  deleted numeric(1,0) NOT NULL DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- アカウントロック (AuthManager.CheckAccountLock/AddFailCount: ACCOUNT_LOCK_SETTING の回数・時間(分)で判定)
CREATE TABLE user_lock (
  user_id varchar(100) PRIMARY KEY,
  failure_count integer NOT NULL DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp
);

-- 操作ログ (Common/OperationLog: ConMasWeb・ConMasAPI・ConMasManager のログイン/ログアウト)
CREATE TABLE operation_log (
  log_id serial PRIMARY KEY,
  operation_type varchar(20),
  operation_content varchar(100),
  app_type varchar(20),
  device_type varchar(50),
  user_id varchar(100),
  user_name varchar(200),
  term_id varchar(100),
  physical_id varchar(200),
  term_name varchar(200),
  app_version varchar(50),
  client_host_name varchar(200),
  client_ip_address varchar(100),
  browser_name varchar(200),
  session_id varchar(100),
  log_remarks text,
  log_time timestamp DEFAULT now()
);

-- ユーザーアカウント操作ログ (Common/UserAccountOperationLog: 項目ごとの登録・更新・削除、UserAccountOperationLogData の列)
CREATE TABLE user_account_operation_log (
  log_id serial PRIMARY KEY,
  operation_type varchar(20),
  operation_content varchar(100),
  app_type varchar(20),
  user_id varchar(100),
  user_name varchar(200),
  term_id varchar(100),
  physical_id varchar(200),
  term_name varchar(200),
  client_ip_address varchar(100),
  log_time timestamp DEFAULT now(),
  update_user_id varchar(100)
);
