-- 70_manager: columns the management site (007 ConMasManager) reads and writes that no earlier file defines.
-- Re-appliable (IF NOT EXISTS). def_top_option / rep_top_option (def_top_option.Load/Save …) are in 40_masters.sql.

-- 業務の表示順 (SystemRepository.SelectTask / SelectTaskList: COALESCE(display_number, 0))
ALTER TABLE mst_task ADD COLUMN IF NOT EXISTS display_number integer;

-- システム設定(SystemRepository): ユーザーのオプション(ワークフロー、i-Repo Chat)
ALTER TABLE mst_user ADD COLUMN IF NOT EXISTS workflow_enable numeric(1,0) DEFAULT 0;
ALTER TABLE mst_user ADD COLUMN IF NOT EXISTS irchat_enable numeric(1,0) DEFAULT 0;

-- Direct 利用申し込み(SystemRepository.SelectUserDirect / RegistUserDirect)
CREATE TABLE IF NOT EXISTS mst_direct_user (
  user_id varchar(100) PRIMARY KEY,
  direct_user1_domain_id text, direct_user1_mail_address text, direct_user2_domain_id text, direct_user2_mail_address text,
  direct_user3_domain_id text, direct_user3_mail_address text, direct_user4_domain_id text, direct_user4_mail_address text,
  direct_user5_domain_id text, direct_user5_mail_address text, direct_group_talk_domain_id text, direct_group_talk_id text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- 送信ログ(システム設定の Direct / Webhook / MotionBoard 送信ログ画面)。status: 'Success' 以外は失敗(MotionBoard は 0 成功、1 失敗、2 再送待ち)
CREATE TABLE IF NOT EXISTS conmas_direct_send_log (
  log_id varchar(40) PRIMARY KEY, send_time timestamp, status text, notification_type text, template_id text, template_name text,
  destination_type text, destination_domain_id text, destination_mail_address text, destination_group_talk_id text, content text, error_message text
);
CREATE TABLE IF NOT EXISTS conmas_webhook_send_log (
  log_id varchar(40) PRIMARY KEY, inform_time timestamp, status text, notification_type text, webhook_id integer, paramcontent text, error_message text
);
CREATE TABLE IF NOT EXISTS conmas_mbcloud_send_log (
  log_id bigserial PRIMARY KEY, status numeric(1,0) NOT NULL, rep_top_id integer, rep_top_name text, view_name text, error_message text,
  sys_update_user text, sys_update_time timestamp DEFAULT now()
);
