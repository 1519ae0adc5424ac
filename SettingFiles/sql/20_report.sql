-- 再適用できるよう、この領域のテーブルを先に削除する
DROP TABLE IF EXISTS rep_layer, rep_layer_draw_image, rep_cluster_draw_image, def_cluster_role, def_cluster_refer, rep_report_master,
  def_auto_numbering_reset_setting, log_auto_numbering, binder_def, binder_def_dest, binder_def_mapping_cluster, binder_def_mapping_table,
  binder_rep, binder_rep_src, binder_rep_dest,
  mst_holiday, rep_schedule_group, rep_schedule_user, rep_schedule, mst_task, rep_lock, rep_role, rep_cluster_refer, rep_cluster_role, rep_cluster, rep_sheet, rep_current, rep_top CASCADE;
DROP SEQUENCE IF EXISTS log_auto_numbering_log_id_seq, binder_def_binder_def_id_seq, binder_rep_binder_rep_id_seq, rep_top_rep_top_id_seq, rep_sheet_rep_sheet_id_seq, rep_schedule_schedule_id_seq;

-- 帳票定義・帳票のトップ情報 (002 Wellarix.ConMasCooperationTable: 連動テーブルの作成元)
CREATE TABLE IF NOT EXISTS def_top
(
    def_top_id integer NOT NULL,
    def_top_org integer,
    xml_data text,
    CONSTRAINT def_top_pkey PRIMARY KEY (def_top_id)
);

CREATE SEQUENCE rep_top_rep_top_id_seq;
CREATE TABLE rep_top
(
    rep_top_id integer NOT NULL,
    rep_top_name text,
    public_status numeric(1,0),
    edit_refer_status numeric(1,0),
    rep_top_org integer,
    rev_no integer,
    def_top_id integer,
    report_type numeric(1,0),
    rep_sheet_count integer,
    display_sheet_number text,
    server_version text,
    top_remarks1 text,
    top_remarks2 text,
    top_remarks3 text,
    top_remarks4 text,
    top_remarks5 text,
    top_remarks6 text,
    top_remarks7 text,
    top_remarks8 text,
    top_remarks9 text,
    top_remarks10 text,
    deleted numeric(1,0) NOT NULL DEFAULT 0,
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp without time zone,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp without time zone,
    xml_data text,
    thumbnail_file bytea,
    top_remarks_name1 text, top_remarks_name2 text, top_remarks_name3 text, top_remarks_name4 text, top_remarks_name5 text,
    top_remarks_name6 text, top_remarks_name7 text, top_remarks_name8 text, top_remarks_name9 text, top_remarks_name10 text,
    system_key1 text, system_key2 text, system_key3 text, system_key4 text, system_key5 text,
    complete_mail text,
    finish_output numeric(1,0) DEFAULT 1,
    finish_output_files text,
    edit_output numeric(1,0) DEFAULT 1,
    edit_output_files text,
    auto_gen numeric(1,0) DEFAULT 0,
    auto_select_gen numeric(1,0) DEFAULT 0,
    mobile_save numeric(1,0) DEFAULT 0,
    mobile_report_save numeric(1,0) DEFAULT 1,
    remarks_edit numeric(1,0) DEFAULT 0,
    pic_original_resolution text,
    image_size integer,
    excel_output numeric(1,0) DEFAULT 1,
    can_send_mail_as_attachment numeric(1,0) DEFAULT 1,
    can_open_as_pdf numeric(1,0) DEFAULT 0,
    workflow_lock numeric(1,0) DEFAULT 0,
    auto_numbering_value text,
    auto_numbering_message text,
    auto_numbering_save_count integer,
    auto_numbering_display_save_count text,
    fd_sheet_info text,
    CONSTRAINT rep_top_pkey PRIMARY KEY (rep_top_id)
);

-- 最新リビジョンの帳票
CREATE TABLE rep_current
(
    rep_top_id integer NOT NULL,
    rep_top_org integer,
    CONSTRAINT rep_current_pkey PRIMARY KEY (rep_top_id)
);

-- 帳票シート (API/Data/RepSheet.cs)
CREATE SEQUENCE rep_sheet_rep_sheet_id_seq;
CREATE TABLE rep_sheet
(
    rep_sheet_id integer NOT NULL, rep_top_id integer NOT NULL, def_sheet_id integer, rep_sheet_name text, rep_sheet_no integer,
    background_image text, input_image text, thumbnail text, xml_data text,
    sheet_remarks_name1 text, sheet_remarks_name2 text, sheet_remarks_name3 text, sheet_remarks_name4 text, sheet_remarks_name5 text,
    sheet_remarks_name6 text, sheet_remarks_name7 text, sheet_remarks_name8 text, sheet_remarks_name9 text, sheet_remarks_name10 text,
    sheet_remarks1 text, sheet_remarks2 text, sheet_remarks3 text, sheet_remarks4 text, sheet_remarks5 text,
    sheet_remarks6 text, sheet_remarks7 text, sheet_remarks8 text, sheet_remarks9 text, sheet_remarks10 text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    auto_select_gen numeric, image_url text, background_image_file bytea, thumbnail_file bytea, input_image_file bytea,
    import_image numeric, sheet_no_org integer, copy_disable numeric,
    CONSTRAINT rep_sheet_pkey PRIMARY KEY (rep_sheet_id)
);

-- 帳票クラスター (API/Data/RepCluster.cs)
CREATE TABLE rep_cluster
(
    rep_sheet_id integer NOT NULL, cluster_id integer NOT NULL, cluster_name text, cluster_type text, input_parameter text,
    left_position text, right_position text, top_position text, bottom_position text, input_value text, display_value text,
    applicant text, applicant_name text, applicant_comment text, applicant_date timestamp without time zone,
    approver text, approver_name text, approver_date timestamp without time zone, approver_comment text, approval_sign text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    cluster_remarks1 text, cluster_remarks2 text, cluster_remarks3 text, cluster_remarks4 text, cluster_remarks5 text,
    cluster_remarks6 text, cluster_remarks7 text, cluster_remarks8 text, cluster_remarks9 text, cluster_remarks10 text,
    apply_mail text, approve_mail text, remand_mail text, change_mail text, cell_addr text, image_file bytea, binary_file bytea,
    comment_value text, comment_input_parameters text, edit_user text, edit_user_name text, edit_time timestamp without time zone,
    gps_lat text, gps_lon text, gps_alt text, change_reason text, verified text, binary_file_win bytea, binary_file_type text,
    pin_value text, is_hidden text, recording_file bytea, recording_file_extension text,
    CONSTRAINT rep_cluster_pkey PRIMARY KEY (rep_sheet_id, cluster_id)
);

-- クラスター単位の入力権限・参照権限 (グループ)
CREATE TABLE rep_cluster_role
(
    rep_sheet_id integer NOT NULL, cluster_id integer NOT NULL, group_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_cluster_role_pkey PRIMARY KEY (rep_sheet_id, cluster_id, group_id)
);
CREATE TABLE rep_cluster_refer
(
    rep_sheet_id integer NOT NULL, cluster_id integer NOT NULL, group_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_cluster_refer_pkey PRIMARY KEY (rep_sheet_id, cluster_id, group_id)
);

-- 帳票の権限 (グループ単位)
CREATE TABLE rep_role
(
    rep_top_id integer NOT NULL, group_id integer NOT NULL,
    role_rep_read numeric(1,0) DEFAULT 0, role_rep_update numeric(1,0) DEFAULT 0, role_rep_delete numeric(1,0) DEFAULT 0,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_role_pkey PRIMARY KEY (rep_top_id, group_id)
);

-- 帳票の編集ロック (ReportBase.Lock/Unlock: baseQuery/other/lock, unLock)
CREATE TABLE rep_lock
(
    rep_top_id integer NOT NULL, user_id text NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_lock_pkey PRIMARY KEY (rep_top_id)
);

-- 予定 (カレンダー: GetCalendarListBiz / CalendarListBiz.xml、管理サイトの予定管理)
CREATE TABLE mst_task
(
    task_id serial NOT NULL, task_name text, task_remark text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT mst_task_pkey PRIMARY KEY (task_id)
);
CREATE SEQUENCE rep_schedule_schedule_id_seq;
CREATE TABLE rep_schedule
(
    schedule_id integer NOT NULL DEFAULT nextval('rep_schedule_schedule_id_seq'), rep_top_id integer, task_id integer,
    order_comment text, work_comment text, start_date date, end_date date, start_time text, end_time text,
    finish_status numeric(1,0) DEFAULT 0, task_name text, report_type numeric(1,0),
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_schedule_pkey PRIMARY KEY (schedule_id)
);
CREATE TABLE rep_schedule_user
(
    schedule_id integer NOT NULL, user_id text NOT NULL,
    CONSTRAINT rep_schedule_user_pkey PRIMARY KEY (schedule_id, user_id)
);
CREATE TABLE rep_schedule_group
(
    schedule_id integer NOT NULL, group_id integer NOT NULL,
    CONSTRAINT rep_schedule_group_pkey PRIMARY KEY (schedule_id, group_id)
);
-- 休日
CREATE TABLE mst_holiday
(
    holiday_id serial NOT NULL, holiday_name text, holiday_from date, holiday_to date,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT mst_holiday_pkey PRIMARY KEY (holiday_id)
);

-- 帳票定義の設定で、報告書の保存・取得が読む列 (ReportBiz.xml getData/xmlData)
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS use_identification numeric(2,0);

-- 報告書のレイヤー (ReportBiz.UpdateLayer、ConMasUtility.GetLeyerComment)
CREATE TABLE rep_layer
(
    rep_sheet_id integer NOT NULL, layer_id integer NOT NULL, rep_top_id integer, rep_sheet_no integer,
    image_file bytea, binary_file bytea, input_value text, input_parameters text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_layer_pkey PRIMARY KEY (rep_sheet_id, layer_id)
);
-- フリードローの描画画像 (一時画像 tempLayerDrawImage / tempClusterDrawImage の番号順)
CREATE TABLE rep_layer_draw_image
(
    rep_sheet_id integer NOT NULL, layer_id integer NOT NULL, draw_no integer NOT NULL, image_file bytea,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_layer_draw_image_pkey PRIMARY KEY (rep_sheet_id, layer_id, draw_no)
);
CREATE TABLE rep_cluster_draw_image
(
    rep_sheet_id integer NOT NULL, cluster_id integer NOT NULL, draw_no integer NOT NULL, image_file bytea,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_cluster_draw_image_pkey PRIMARY KEY (rep_sheet_id, cluster_id, draw_no)
);
-- 帳票定義のクラスター入力権限・参照権限 (報告書作成時に rep_cluster_role / rep_cluster_refer へ写す)
CREATE TABLE def_cluster_role
(
    def_sheet_id integer NOT NULL, cluster_id integer NOT NULL, group_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT def_cluster_role_pkey PRIMARY KEY (def_sheet_id, cluster_id, group_id)
);
CREATE TABLE def_cluster_refer (LIKE def_cluster_role INCLUDING ALL);
-- 報告書のマスター (def_report_master から写す)
CREATE TABLE rep_report_master
(
    rep_top_id integer NOT NULL, master_id integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_report_master_pkey PRIMARY KEY (rep_top_id, master_id)
);

-- 通番自動採番: 連番は rep_auto_numbering_{定義原版ID}_{採番改訂番号}_seq (Common.AutoNumbering が作る)
CREATE TABLE def_auto_numbering_reset_setting
(
    def_top_org integer NOT NULL, auto_numbering_rev_no integer NOT NULL, next_reset_time timestamp without time zone,
    CONSTRAINT def_auto_numbering_reset_setting_pkey PRIMARY KEY (def_top_org, auto_numbering_rev_no)
);
CREATE SEQUENCE log_auto_numbering_log_id_seq;
CREATE TABLE log_auto_numbering
(
    log_id integer NOT NULL DEFAULT nextval('log_auto_numbering_log_id_seq'),
    def_top_id integer, def_top_org integer, auto_numbering_rev_no integer, action text, auto_numbering_setting text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT log_auto_numbering_pkey PRIMARY KEY (log_id)
);

-- バインダー定義 (API/Data BinderDef*Manager) と、バインダー内の報告書 (Common.BinderMappingOperator の転記)
CREATE SEQUENCE binder_def_binder_def_id_seq;
CREATE TABLE binder_def
(
    binder_def_id integer NOT NULL, binder_name text, binder_type numeric(2,0), edit_status_type numeric(2,0), warning_flg numeric(1,0),
    binder_create_condition text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT binder_def_pkey PRIMARY KEY (binder_def_id)
);
CREATE TABLE binder_def_dest
(
    binder_def_id integer NOT NULL, def_top_org integer NOT NULL,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT binder_def_dest_pkey PRIMARY KEY (binder_def_id, def_top_org)
);
CREATE TABLE binder_def_mapping_cluster
(
    binder_def_id integer NOT NULL, src_def_top_org integer NOT NULL, src_def_sheet_no integer NOT NULL, src_def_cluster_id integer NOT NULL,
    dest_def_top_org integer NOT NULL, dest_def_sheet_no integer NOT NULL, dest_def_cluster_id integer NOT NULL, read_only numeric(1,0) DEFAULT 0,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT binder_def_mapping_cluster_pkey PRIMARY KEY (binder_def_id, dest_def_top_org, dest_def_sheet_no, dest_def_cluster_id)
);
CREATE TABLE binder_def_mapping_table
(
    binder_def_id integer NOT NULL, src_def_top_org integer NOT NULL, src_def_sheet_no integer NOT NULL, src_def_cluster_id integer NOT NULL,
    dest_def_top_org integer NOT NULL, dest_table_no integer NOT NULL, dest_column_key text NOT NULL, read_only numeric(1,0) DEFAULT 0,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT binder_def_mapping_table_pkey PRIMARY KEY (binder_def_id, dest_def_top_org, dest_table_no, dest_column_key)
);
CREATE SEQUENCE binder_rep_binder_rep_id_seq;
CREATE TABLE binder_rep
(
    binder_rep_id integer NOT NULL DEFAULT nextval('binder_rep_binder_rep_id_seq'), binder_def_id integer NOT NULL, binder_rep_name text,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT binder_rep_pkey PRIMARY KEY (binder_rep_id)
);
CREATE TABLE binder_rep_src
(
    binder_rep_id integer NOT NULL, rep_top_org integer NOT NULL,
    CONSTRAINT binder_rep_src_pkey PRIMARY KEY (binder_rep_id, rep_top_org)
);
CREATE TABLE binder_rep_dest (LIKE binder_rep_src INCLUDING ALL);
