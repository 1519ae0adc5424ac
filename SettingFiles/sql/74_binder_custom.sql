-- 管理画面: バインダー、カスタムマスタ、カスタムメニュー、自動生成、データ出力
-- 再適用できるように書いています。

-- カスタムメニュー (CustomMenuBiz の管理画面用メソッド): 画像のファイル名、ボタンのロゴ区分と備考
ALTER TABLE custom_menu ADD COLUMN IF NOT EXISTS image_file_name text;
ALTER TABLE custom_menu_setting ADD COLUMN IF NOT EXISTS image_file_name text;
ALTER TABLE custom_menu_setting ADD COLUMN IF NOT EXISTS logo_type integer;
ALTER TABLE custom_menu_setting ADD COLUMN IF NOT EXISTS remark text;

-- レイアウト(ボタン数 6/12/20)ごとのボタンの既定フォントサイズ (CustomMenuBiz.GetDefaultButtonSize)
DELETE FROM mst_common WHERE com_key = 'CUSTOM_MENU' AND com_name LIKE 'BUTTON_FONT_SIZE_%';
INSERT INTO mst_common (com_key, com_index, com_name, com_value, sys_regist_user, sys_update_user) VALUES
  ('CUSTOM_MENU', 1, 'BUTTON_FONT_SIZE_6', '30', 'system', 'system'),
  ('CUSTOM_MENU', 2, 'BUTTON_FONT_SIZE_12', '20', 'system', 'system'),
  ('CUSTOM_MENU', 3, 'BUTTON_FONT_SIZE_20', '16', 'system', 'system');

-- バインダー (BinderRepository, BinderBiz): binder_def*, binder_rep, binder_rep_src/dest は 20_report.sql。
-- バインダーに作成時の種別・期間・表示名を持たせ、転記元/先の報告書に登録・更新の情報を持たせる
ALTER TABLE binder_rep ADD COLUMN IF NOT EXISTS binder_display_name text, ADD COLUMN IF NOT EXISTS binder_type numeric(2,0) DEFAULT 0,
  ADD COLUMN IF NOT EXISTS edit_status_type numeric(2,0) DEFAULT 0, ADD COLUMN IF NOT EXISTS report_year integer, ADD COLUMN IF NOT EXISTS report_month integer,
  ADD COLUMN IF NOT EXISTS report_from_date timestamp without time zone, ADD COLUMN IF NOT EXISTS report_to_date timestamp without time zone,
  ADD COLUMN IF NOT EXISTS report_week_num text;
ALTER TABLE binder_rep_src ADD COLUMN IF NOT EXISTS sys_regist_term text, ADD COLUMN IF NOT EXISTS sys_regist_user text, ADD COLUMN IF NOT EXISTS sys_regist_time timestamp without time zone,
  ADD COLUMN IF NOT EXISTS sys_update_term text, ADD COLUMN IF NOT EXISTS sys_update_user text, ADD COLUMN IF NOT EXISTS sys_update_time timestamp without time zone;
ALTER TABLE binder_rep_dest ADD COLUMN IF NOT EXISTS sys_regist_term text, ADD COLUMN IF NOT EXISTS sys_regist_user text, ADD COLUMN IF NOT EXISTS sys_regist_time timestamp without time zone,
  ADD COLUMN IF NOT EXISTS sys_update_term text, ADD COLUMN IF NOT EXISTS sys_update_user text, ADD COLUMN IF NOT EXISTS sys_update_time timestamp without time zone;

-- バインダー定義の転記元の帳票定義(原本ID)と、バインダーごとに写した転記の対応
DROP TABLE IF EXISTS binder_def_src, binder_rep_mapping_cluster, binder_rep_mapping_table;
CREATE TABLE binder_def_src (LIKE binder_def_dest INCLUDING ALL);
CREATE TABLE binder_rep_mapping_cluster
(
    binder_rep_id integer NOT NULL, src_rep_top_org integer NOT NULL, src_rep_sheet_no integer NOT NULL, src_rep_cluster_id integer NOT NULL,
    dest_rep_top_org integer NOT NULL, dest_rep_sheet_no integer NOT NULL, dest_rep_cluster_id integer NOT NULL, read_only numeric(1,0) DEFAULT 0,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone
);
CREATE TABLE binder_rep_mapping_table
(
    binder_rep_id integer NOT NULL, src_rep_top_org integer NOT NULL, src_rep_sheet_no integer NOT NULL, src_rep_cluster_id integer NOT NULL,
    dest_rep_top_org integer NOT NULL, dest_table_no integer NOT NULL, dest_column_key text NOT NULL, dest_row_no integer, read_only numeric(1,0) DEFAULT 0,
    sys_regist_term text, sys_regist_user text, sys_regist_time timestamp without time zone,
    sys_update_term text, sys_update_user text, sys_update_time timestamp without time zone
);
