-- 帳票定義 (001 DefinitionBiz, DefinitionListBiz, DefinitionDetailBiz, DefinitionInputParameterBiz;
-- 004/009 GetDefinitionList, GetDefinitionUpdateList, GetDefinitionDetail, GetDefinitionData, RegistDefinition,
-- LockDefinition, UnlockDefinition, UpdateInputParameter)
-- 再適用できるよう、この領域のテーブルを先に削除する
DROP TABLE IF EXISTS def_sheet, def_cluster, def_current, def_lock, def_role, def_report_document, def_report_master,
  def_external_output, def_external_output_folder CASCADE;
DROP SEQUENCE IF EXISTS def_top_def_top_id_seq, def_sheet_def_sheet_id_seq;

CREATE SEQUENCE def_top_def_top_id_seq;
CREATE SEQUENCE def_sheet_def_sheet_id_seq;

-- 帳票定義トップ (def_top は 20_report.sql; API/Data/DefTop.cs の列)
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS rev_no integer;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_top_name text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS report_type numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_sheet_count integer;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS auto_gen numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS public_status numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS auto_select_gen numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS mobile_save numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS remarks_edit numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS thumbnail text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name1 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name2 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name3 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name4 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name5 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name6 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name7 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name8 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name9 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks_name10 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks1 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks2 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks3 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks4 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks5 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks6 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks7 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks8 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks9 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS top_remarks10 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS deleted numeric(1,0) NOT NULL DEFAULT 0;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_regist_term text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_regist_user text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_regist_time timestamp without time zone;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_update_term text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_update_user text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_update_time timestamp without time zone;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS complete_mail text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_file bytea;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_file_type text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_file_name text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS thumbnail_file bytea;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS background_image_file bytea;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS finish_output numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS edit_output numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS role_create_mode numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS mobile_report_save numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS output_field text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS server_version text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS output_field_auto text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS pic_original_resolution text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS image_size integer;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS excel_output numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS can_send_mail_as_attachment numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS can_open_as_pdf numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS report_copy_enable numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS mobile_edit_type numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_applicant_lock numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_input_history numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_init_input_judge numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_init_input_judge_parameters text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_exclusive_mode numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_exclusive_mode_manager numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_regist_user_name text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS sys_update_user_name text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_start_date timestamp without time zone;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_end_date timestamp without time zone;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS system_key1 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS system_key2 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS system_key3 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS system_key4 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS system_key5 text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_approve_status numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_applicant text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_applicant_name text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_applicant_date timestamp without time zone;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_applicant_comment text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_approver text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_approver_name text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_approver_date timestamp without time zone;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS def_approver_comment text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_change_reason numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS no_need_to_fill_type numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS no_need_to_fill_string text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS edit_mail text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS calculate_mode numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS is_sort_report numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS journalizing_def_top_id integer;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS required_check_mode numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS required_save_mode numeric(2,0);
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS designer_version text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS designer_display_version text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS update_definition_app text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS auto_numbering_rev_no integer;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS work_report_type numeric(2,0);ALTER TABLE def_top ADD COLUMN IF NOT EXISTS workflow_lock numeric(1,0) DEFAULT 0;

-- 帳票定義シート (シート単位の背景・サムネイル、シートXML)
CREATE TABLE def_sheet
(
    def_sheet_id integer NOT NULL,
    def_top_id integer NOT NULL,
    def_sheet_no integer NOT NULL,
    def_sheet_name text,
    auto_select_gen numeric(1,0) DEFAULT 0,
    copy_disable numeric(1,0) DEFAULT 0,
    background_image text,
    background_image_file bytea,
    thumbnail text,
    thumbnail_file bytea,
    xml_data text,
    sheet_remarks_name1 text, sheet_remarks_name2 text, sheet_remarks_name3 text, sheet_remarks_name4 text, sheet_remarks_name5 text,
    sheet_remarks_name6 text, sheet_remarks_name7 text, sheet_remarks_name8 text, sheet_remarks_name9 text, sheet_remarks_name10 text,
    sheet_remarks1 text, sheet_remarks2 text, sheet_remarks3 text, sheet_remarks4 text, sheet_remarks5 text,
    sheet_remarks6 text, sheet_remarks7 text, sheet_remarks8 text, sheet_remarks9 text, sheet_remarks10 text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_sheet_pkey PRIMARY KEY (def_sheet_id)
);

-- 帳票定義クラスタ
CREATE TABLE def_cluster
(
    def_sheet_id integer NOT NULL,
    cluster_id integer NOT NULL,
    cluster_name text,
    cluster_type text,
    input_parameter text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_cluster_pkey PRIMARY KEY (def_sheet_id, cluster_id)
);

-- 基の帳票定義ごとのカレント(最新リビジョン)
CREATE TABLE def_current
(
    def_top_id integer NOT NULL,
    def_top_org integer NOT NULL,
    CONSTRAINT def_current_pkey PRIMARY KEY (def_top_org)
);

-- 帳票定義の編集ロック (1定義1ロック: 他のユーザのロック中はロックできない)
CREATE TABLE def_lock
(
    def_top_id integer NOT NULL, user_id text NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_lock_pkey PRIMARY KEY (def_top_id)
);

-- 帳票定義アクセス権 (グループ単位)
CREATE TABLE def_role
(
    def_top_id integer NOT NULL, group_id integer NOT NULL,
    role_def_read numeric(1,0) DEFAULT 0, role_def_update numeric(1,0) DEFAULT 0, role_def_delete numeric(1,0) DEFAULT 0,
    role_rep_create numeric(1,0) DEFAULT 0, role_rep_read numeric(1,0) DEFAULT 0, role_rep_update numeric(1,0) DEFAULT 0,
    role_rep_delete numeric(1,0) DEFAULT 0, role_rep_inherit_type numeric(1,0),
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_role_pkey PRIMARY KEY (def_top_id, group_id)
);

-- 帳票定義に付けた帳票ドキュメント・帳票マスタ・外部出力先 (改訂で引き継ぐ)
CREATE TABLE def_report_document
(
    def_top_id integer NOT NULL, document_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_report_document_pkey PRIMARY KEY (def_top_id, document_id)
);
CREATE TABLE def_report_master
(
    def_top_id integer NOT NULL, master_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_report_master_pkey PRIMARY KEY (def_top_id, master_id)
);
CREATE TABLE def_external_output
(
    def_top_id integer NOT NULL, external_linkage_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_external_output_pkey PRIMARY KEY (def_top_id, external_linkage_id)
);
CREATE TABLE def_external_output_folder
(
    def_top_id integer NOT NULL, external_linkage_id integer NOT NULL, folder_id text NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_external_output_folder_pkey PRIMARY KEY (def_top_id, external_linkage_id, folder_id)
);
