-- マスターデータ API (001 Biz/API の *LabelBiz, *LabelMasterBiz, UserBiz, GroupBiz …; 004 Get*/Regist*, 007 データ入力)
-- 再適用できるよう、この file が持つ表は先に DROP する。mst_user / mst_group / mst_group_affiation / mst_terminal / mst_common は 10_auth.sql。

DROP TABLE IF EXISTS mst_label_rep, mst_label_def, rep_label_role, def_label_role, rep_label, def_label, def_rep_label CASCADE;
DROP TABLE IF EXISTS def_top_option, rep_top_option, data_output_layout, mst_reference, def_reference, rep_reference CASCADE;

-- ラベルマスタ (帳票 rep / 定義 def)。label_id_path = 上位からの "ID/ID"、label_name_path = "名称/名称"
CREATE TABLE mst_label_rep (
  mst_label_id serial PRIMARY KEY,
  upper_label_id integer,
  label_name varchar(200),
  label_id_path text,
  label_name_path text,
  label_icon_id integer,
  label_back_color varchar(20),
  label_fore_color varchar(20),
  label_remarks text,
  diplay_number integer,
  auto_delete numeric(1,0) DEFAULT 0,
  system_key varchar(100),
  binder_rep_id integer,
  auto_creation numeric(1,0) DEFAULT 0,
  auto_label_name text,
  auto_sheet_no integer,
  auto_cluster_index integer,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp DEFAULT now(),
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp DEFAULT now()
);
CREATE TABLE mst_label_def (LIKE mst_label_rep INCLUDING DEFAULTS);
-- 連番は 50_library.sql の mst_label_image_document と共用 (MstLabelImageDocumentManager)
CREATE SEQUENCE IF NOT EXISTS mst_label_def_mst_label_id_seq;
ALTER TABLE mst_label_def ALTER COLUMN mst_label_id SET DEFAULT nextval('mst_label_def_mst_label_id_seq'), ADD PRIMARY KEY (mst_label_id);

-- ラベル権限 (行が無いラベルは全員可、行があれば所属グループのみ)
CREATE TABLE rep_label_role (
  mst_label_id integer NOT NULL,
  group_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp,
  PRIMARY KEY (mst_label_id, group_id)
);
CREATE TABLE def_label_role (LIKE rep_label_role INCLUDING ALL);

-- 帳票・定義に付けたラベル、定義から作る帳票に付けるラベル
CREATE TABLE rep_label (
  rep_top_id integer NOT NULL,
  mst_label_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp,
  PRIMARY KEY (rep_top_id, mst_label_id)
);
CREATE TABLE def_label (
  def_top_id integer NOT NULL,
  mst_label_id integer NOT NULL,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp,
  PRIMARY KEY (def_top_id, mst_label_id)
);
CREATE TABLE def_rep_label (LIKE def_label INCLUDING ALL);

-- トップ単位のオプション (API/Data DefTopOptionManager / RepTopOptionManager: 改訂・帳票作成で定義の値を引き継ぐ)
CREATE TABLE def_top_option (
  def_top_id integer PRIMARY KEY,
  pdf_fontsize_deduction integer,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp
);
CREATE TABLE rep_top_option (
  rep_top_id integer PRIMARY KEY,
  pdf_fontsize_deduction integer,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp
);

-- データ出力レイアウト (API/Data DataOutputLayoutManager: 定義の原本 ID ごと、管理サイト・自動出力・連携ビューの 3 種)
CREATE TABLE data_output_layout (
  def_top_org integer PRIMARY KEY,
  manager_output_layout text,
  auto_output_layout text,
  cooperation_view_output_layout text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp
);

-- 参照 (ReferenceBiz: 共通の参照マスタ、DefinitionReferenceBiz / ReportReferenceBiz: 定義・帳票のシートに付けた参照)
CREATE TABLE mst_reference (
  reference_id serial PRIMARY KEY,
  reference_type varchar(100),
  reference_name varchar(200),
  reference_value text,
  diplay_number integer,
  document_id integer,
  document_refer text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp
);
CREATE TABLE def_reference (
  def_sheet_id integer NOT NULL,
  reference_id integer NOT NULL,
  def_top_id integer NOT NULL,
  def_sheet_no integer NOT NULL,
  reference_type varchar(100),
  reference_name varchar(200),
  reference_value text,
  diplay_number integer,
  document_id integer,
  document_refer text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp,
  PRIMARY KEY (def_sheet_id, reference_id)
);
CREATE TABLE rep_reference (
  rep_sheet_id integer NOT NULL,
  reference_id integer NOT NULL,
  rep_top_id integer NOT NULL,
  rep_sheet_no integer NOT NULL,
  reference_type varchar(100),
  reference_name varchar(200),
  reference_value text,
  diplay_number integer,
  document_id integer,
  document_refer text,
  sys_regist_term varchar(100), sys_regist_user varchar(100), sys_regist_time timestamp,
  sys_update_term varchar(100), sys_update_user varchar(100), sys_update_time timestamp,
  PRIMARY KEY (rep_sheet_id, reference_id)
);
