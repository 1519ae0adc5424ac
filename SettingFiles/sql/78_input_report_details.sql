-- 78_input_report_details: columns and tables the report detail tabs of the management site (007 InputReport: sheets, clusters,
-- notices, labels, roles, history, sort, voice grammar, auto-number, upload logs, identification) read that no earlier file defines.
-- Re-appliable.

-- 帳票の見出し (InputReportRepository.GetReportTopQuery / FindTop: 定義 def_top から引き継ぐ設定と出力先)
ALTER TABLE rep_top
    ADD COLUMN IF NOT EXISTS csv_url text,
    ADD COLUMN IF NOT EXISTS pdf_url text,
    ADD COLUMN IF NOT EXISTS edit_mail text,
    ADD COLUMN IF NOT EXISTS pdf_auto_output_sheet_select text,
    ADD COLUMN IF NOT EXISTS pdf_auto_output_sheet_select_no text,
    ADD COLUMN IF NOT EXISTS use_applicant_lock numeric,
    ADD COLUMN IF NOT EXISTS use_input_history numeric,
    ADD COLUMN IF NOT EXISTS use_init_input_judge numeric,
    ADD COLUMN IF NOT EXISTS use_init_input_judge_parameters text,
    ADD COLUMN IF NOT EXISTS use_exclusive_mode numeric,
    ADD COLUMN IF NOT EXISTS use_exclusive_mode_manager numeric,
    ADD COLUMN IF NOT EXISTS finish_compulsory_type numeric,
    ADD COLUMN IF NOT EXISTS finish_reason text,
    ADD COLUMN IF NOT EXISTS no_need_to_fill_string text,
    ADD COLUMN IF NOT EXISTS no_need_to_fill_type numeric,
    ADD COLUMN IF NOT EXISTS is_sort_report numeric,
    ADD COLUMN IF NOT EXISTS def_file_type text,
    ADD COLUMN IF NOT EXISTS journalizing_def_top_id integer,
    ADD COLUMN IF NOT EXISTS calculate_mode numeric,
    ADD COLUMN IF NOT EXISTS required_check_mode numeric,
    ADD COLUMN IF NOT EXISTS required_save_mode numeric,
    ADD COLUMN IF NOT EXISTS use_change_reason numeric,
    ADD COLUMN IF NOT EXISTS use_identification numeric;

-- 帳票に描かれた図形 (InputReportRepository.GetDrawList / GetDrawImage: rep_{layer|cluster}_draw、key_id はレイヤー ID / クラスター ID)
CREATE TABLE IF NOT EXISTS rep_layer_draw
(
    rep_sheet_id integer NOT NULL, key_id integer NOT NULL, image_no integer NOT NULL, image_file bytea,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone,
    CONSTRAINT rep_layer_draw_pkey PRIMARY KEY (rep_sheet_id, key_id, image_no)
);
CREATE TABLE IF NOT EXISTS rep_cluster_draw (LIKE rep_layer_draw INCLUDING ALL);

-- 一覧の表示件数 (PageIndexModel: DEFAULT_PAGE_SIZE が初期値、PAGE_SIZE が選択肢。履歴・アップロードログの一覧)
INSERT INTO mst_common (com_key, com_index, com_name, com_value, sys_regist_user, sys_update_user)
SELECT v.key, v.idx, v.name, v.value, 'system', 'system'
FROM (VALUES ('DEFAULT_PAGE_SIZE', 1, 'DEFAULT_PAGE_SIZE', '20'),
             ('PAGE_SIZE', 1, '10', '10'), ('PAGE_SIZE', 2, '20', '20'), ('PAGE_SIZE', 3, '50', '50'), ('PAGE_SIZE', 4, '100', '100')) AS v(key, idx, name, value)
WHERE NOT EXISTS (SELECT 1 FROM mst_common c WHERE c.com_key = v.key AND c.com_name = v.name);

-- 本人確認 (承認時の識別コード): -1 は帳票ごとの設定(use_identification)に従う (InputReportController.EditSheet、IsRequiredIdentification)
INSERT INTO mst_common (com_key, com_index, com_name, com_value, sys_regist_user, sys_update_user)
SELECT 'IDENTIFICATION_SETTING', 1, 'ENABLE_IDENTIFICATION', '-1', 'system', 'system'
WHERE NOT EXISTS (SELECT 1 FROM mst_common WHERE com_key = 'IDENTIFICATION_SETTING' AND com_name = 'ENABLE_IDENTIFICATION');
