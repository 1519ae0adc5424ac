-- ログ・システム設定・FreeDraw (管理サイト: 様式編集/入力帳票編集の操作ログ、文書のみ編集可能設定)
-- 再適用できるよう、この file が持つ表は先に DROP する。operation_log / user_account_operation_log は 10_auth.sql、rep_fd_sheet は 50_library.sql。

DROP TABLE IF EXISTS definition_form_operation_log, input_report_operation_log, mst_irfd_template CASCADE;

-- 様式編集の操作ログ (Common/DefinitionFormOperationLog: 一覧・CSV・削除)
CREATE TABLE definition_form_operation_log (
  log_id serial PRIMARY KEY,
  log_type varchar(50),
  def_top_id integer,
  def_top_name text,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- 入力帳票編集の操作ログ (Common/InputReportOperationLog: 自動採番の値・メッセージを含む)
CREATE TABLE input_report_operation_log (
  log_id serial PRIMARY KEY,
  log_type varchar(50),
  rep_top_id integer,
  rep_top_name text,
  auto_numbering_value text,
  auto_numbering_message text,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- 文書のみ編集可能設定 (API/Data/MstIrfdTemplateManager、mst_group.irfd_template_id が指す。1 は「設定なし」で名称はリソースキー)
CREATE TABLE mst_irfd_template (
  template_id serial PRIMARY KEY,
  template_name varchar(200),
  document_mobile_save numeric(1,0) DEFAULT 0,
  document_life_time integer,
  use_end_time timestamp,
  is_other_app_open numeric(1,0) DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
INSERT INTO mst_irfd_template (template_name, document_mobile_save, is_other_app_open, sys_regist_user, sys_update_user)
  VALUES ('DefaultIrfdRole', 0, 0, 'system', 'system');

-- 音声入力の選択肢の文法 (Common/AmiVoice.Grammar: 帳票定義の選択肢ごとの言葉(カンマ区切り)と応答文)
DROP TABLE IF EXISTS voice_grammar_select;
CREATE TABLE voice_grammar_select (
  top_type varchar(3) NOT NULL,
  top_id integer NOT NULL,
  item text NOT NULL,
  voice_value text,
  answer_back text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (top_type, top_id, item)
);
