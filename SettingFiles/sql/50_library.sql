SET client_min_messages = warning;
-- ライブラリ(文書)・FreeDraw (001 API/Biz/Library, Biz/LocalReferenceListBiz, API/Data/MstLabel*Document*, *DocumentLabelRoleManager,
-- DocumentLockManager; 009 GetLocalReferenceList, GetLocalReference, GetDocumentList, GetDocumentInfo, DocumentRegistration,
-- RegistDocumentMaster, UnlockDocument; 007 Library*)。
-- 文書は共通(common)・帳票(report)・画像(image)の3つのライブラリに分かれ、文書IDは1つのシーケンスを共有する。
-- document_save_kbn: 0=ファイル, 1=URL, 2=FreeDraw(FD)。ファイルの中身は document_file に入る。
DROP TABLE IF EXISTS mst_common_document, mst_report_document, mst_image_document,
  mst_common_document_role, mst_report_document_role, mst_image_document_role,
  common_document_label, report_document_label, image_document_label,
  mst_label_common_document, mst_label_report_document, mst_label_image_document,
  common_document_label_role, report_document_label_role, image_document_label_role,
  common_document_irfd_role, document_lock, log_library_download, log_library_refer CASCADE;
DROP SEQUENCE IF EXISTS mst_document_document_id_seq, mst_label_common_document_mst_label_id_seq,
  mst_label_report_document_mst_label_id_seq;

CREATE SEQUENCE mst_document_document_id_seq;
CREATE TABLE mst_common_document (
  document_id integer PRIMARY KEY DEFAULT nextval('mst_document_document_id_seq'),
  document_name text,
  document_name_org text,
  document_type text,
  document_save_kbn numeric(1,0) DEFAULT 0,
  document_path text,
  document_mobile_save numeric(1,0) DEFAULT 0,
  document_update_time timestamp,
  use_end_time timestamp,
  content_type text,
  document_life_time integer,
  document_manual_download numeric(1,0) DEFAULT 0,
  is_other_app_open varchar(1) DEFAULT '1',
  edit_status numeric(1,0),
  gps_lat text, gps_lon text, gps_alt text,
  lock_mode numeric(1,0),
  remarks text,
  document_file bytea,
  irfd_file bytea,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  sys_regist_user_name varchar(200), sys_update_user_name varchar(200)
);
CREATE TABLE mst_report_document (LIKE mst_common_document INCLUDING DEFAULTS INCLUDING CONSTRAINTS INCLUDING INDEXES);
CREATE TABLE mst_image_document (LIKE mst_common_document INCLUDING DEFAULTS INCLUDING CONSTRAINTS INCLUDING INDEXES);

-- 文書の参照権限(行が無い文書は全グループが参照可)
CREATE TABLE mst_common_document_role (
  document_id integer NOT NULL,
  group_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (document_id, group_id)
);
CREATE TABLE mst_report_document_role (LIKE mst_common_document_role INCLUDING ALL);
CREATE TABLE mst_image_document_role (LIKE mst_common_document_role INCLUDING ALL);

-- FD文書の権限(参照・編集)
CREATE TABLE common_document_irfd_role (
  document_id integer NOT NULL,
  group_id integer NOT NULL,
  role_irfd_read numeric(1,0) DEFAULT 0,
  role_irfd_update numeric(1,0) DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (document_id, group_id)
);

-- 文書ラベル
CREATE SEQUENCE mst_label_common_document_mst_label_id_seq;
CREATE SEQUENCE mst_label_report_document_mst_label_id_seq;
CREATE SEQUENCE IF NOT EXISTS mst_label_def_mst_label_id_seq;
CREATE TABLE mst_label_common_document (
  mst_label_id integer PRIMARY KEY DEFAULT nextval('mst_label_common_document_mst_label_id_seq'),
  upper_label_id integer,
  label_name text,
  label_id_path text,
  label_name_path text,
  label_icon_id integer,
  label_back_color varchar(20),
  label_fore_color varchar(20),
  label_remarks text,
  diplay_number integer,
  auto_delete integer DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
CREATE TABLE mst_label_report_document (LIKE mst_label_common_document INCLUDING ALL);
ALTER TABLE mst_label_report_document ALTER COLUMN mst_label_id SET DEFAULT nextval('mst_label_report_document_mst_label_id_seq');
CREATE TABLE mst_label_image_document (LIKE mst_label_common_document INCLUDING ALL);
ALTER TABLE mst_label_image_document ALTER COLUMN mst_label_id SET DEFAULT nextval('mst_label_def_mst_label_id_seq');

-- 文書とラベルの紐付け
CREATE TABLE common_document_label (
  document_id integer NOT NULL,
  mst_label_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (document_id, mst_label_id)
);
CREATE TABLE report_document_label (LIKE common_document_label INCLUDING ALL);
CREATE TABLE image_document_label (LIKE common_document_label INCLUDING ALL);

-- ラベルの参照権限(行が無いラベルは全グループが参照可)
CREATE TABLE common_document_label_role (
  mst_label_id integer NOT NULL,
  group_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (mst_label_id, group_id)
);
CREATE TABLE report_document_label_role (LIKE common_document_label_role INCLUDING ALL);
CREATE TABLE image_document_label_role (LIKE common_document_label_role INCLUDING ALL);

-- FD文書の編集ロック(1文書1ユーザー)
CREATE TABLE document_lock (
  document_id integer NOT NULL,
  user_id varchar(100) NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);

-- 文書のダウンロード・参照ログ
CREATE TABLE log_library_download (
  log_id serial PRIMARY KEY,
  document_id integer,
  document_name text,
  document_kbn integer,
  log_date timestamp,
  log_user varchar(100), log_user_name varchar(200),
  log_term varchar(100), log_term_name varchar(200),
  log_gps_lat text, log_gps_lon text, log_gps_alt text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
CREATE TABLE log_library_refer (LIKE log_library_download INCLUDING ALL);
ALTER TABLE log_library_refer ADD COLUMN document_top_id integer;

-- 帳票ライブラリ文書と帳票定義・帳票の紐付け (LocalReferenceListBiz.GetReportLibraryList)
DROP TABLE IF EXISTS def_report_document, rep_report_document;
CREATE TABLE def_report_document (
  def_top_id integer NOT NULL,
  document_id integer NOT NULL,
  add_rep numeric(1,0),
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (def_top_id, document_id)
);
CREATE TABLE rep_report_document (
  rep_top_id integer NOT NULL,
  document_id integer NOT NULL,
  add_rep numeric(1,0),
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (rep_top_id, document_id)
);

-- FreeDraw シート (FreeDrawSheetInfoBiz: rep_top.fd_sheet_info の XML、ReportFreeDrawSheetBiz: シートごとの PDF・irfd ファイル)
DROP TABLE IF EXISTS rep_fd_sheet;
CREATE TABLE rep_fd_sheet (
  top_id integer NOT NULL,
  fd_sheet_no integer NOT NULL,
  sheet_index integer,
  pdf_file bytea,
  irfd_file bytea,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (top_id, fd_sheet_no)
);

-- お知らせメッセージ (Biz.API.MessageBiz; 009 GetMessageImage、帳票の messages 要素、007 メッセージ画面)
DROP TABLE IF EXISTS mst_message_link, mst_message;
DROP SEQUENCE IF EXISTS mst_message_message_id_seq;
CREATE SEQUENCE mst_message_message_id_seq;
CREATE TABLE mst_message (
  message_id integer PRIMARY KEY DEFAULT nextval('mst_message_message_id_seq'),
  icon integer DEFAULT 0,
  message_header text, message_body text, image_header text, url text,
  use_start_date timestamp, use_end_date timestamp,
  image_file_name text, image_file bytea,
  remarks text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
-- メッセージを表示する帳票定義(message_type 0, def_top_org)・帳票(1, rep_top_org)
CREATE TABLE mst_message_link (
  message_type integer NOT NULL,
  top_org_id integer NOT NULL,
  message_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (message_type, top_org_id)
);

-- カスタムメニュー (Biz.API.CustomMenuBiz / CustomMultiMenuBiz; 009 GetCustomMenuSettings, GetCustomMultiMenuSettings)
-- custom_id 0 が基本メニュー。custom_menu_role に行の無いメニューは全グループが使える。
DROP TABLE IF EXISTS custom_menu_role, custom_menu_setting, custom_menu;
CREATE TABLE custom_menu (
  custom_id integer PRIMARY KEY,
  display_number integer, layout_type integer, customize_type integer, logo_type integer,
  menu_title text, font_size integer, button_font_size integer, bold integer, font_color varchar(20), remark text,
  image_file bytea,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
-- メニューのボタン
CREATE TABLE custom_menu_setting (
  custom_id integer NOT NULL,
  custom_menu_id integer NOT NULL,
  display_number integer, customize_type integer,
  menu_title text, font_size integer, bold integer, font_color varchar(20),
  device_menu_title text, device_font_size integer, device_bold integer, device_font_color varchar(20),
  mode integer, search_rule integer, def_top_id integer, decode_logic integer, device_type integer, encoding_type integer,
  uuid text, distance text, nfc_use_field integer,
  system_key1 text, system_key2 text, system_key3 text, system_key4 text, system_key5 text,
  image_file bytea,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (custom_id, custom_menu_id)
);
CREATE TABLE custom_menu_role (
  custom_id integer NOT NULL,
  group_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (custom_id, group_id)
);

-- AmiVoice 音声入力の文法 (Common.AmiVoice; 009 GetVoiceGrammar, GetVoiceCommonGrammar; 帳票定義の登録)
-- top_type: 'def' 帳票定義 / 'rep' 帳票
DROP TABLE IF EXISTS voice_grammar_move, voice_grammar, voice_common_grammar;
CREATE TABLE voice_grammar (
  top_type varchar(3) NOT NULL,
  top_id integer NOT NULL,
  numeric_reading_mode integer DEFAULT 0,
  zero_reading_mode integer DEFAULT 0,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (top_type, top_id)
);
-- クラスター移動の文法(言葉はカンマ区切り)
CREATE TABLE voice_grammar_move (
  top_type varchar(3) NOT NULL,
  top_id integer NOT NULL,
  sheet_no integer NOT NULL,
  cluster_index integer NOT NULL,
  voice_value text,
  answer_back text,
  input_answer_back integer DEFAULT 0,
  answer_back_suffix text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now(),
  PRIMARY KEY (top_type, top_id, sheet_no, cluster_index)
);
-- 共通コマンドの文法(言葉は管理サイトで設定)
CREATE TABLE voice_common_grammar (
  common_key varchar(20) PRIMARY KEY,
  display_number integer,
  voice_value text,
  answer_back text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
INSERT INTO voice_common_grammar (common_key, display_number) VALUES ('ok', 1), ('cancel', 2), ('retry', 3), ('undo', 4), ('redo', 5);
