-- 管理サイトの帳票定義画面 (DefReportController / DefReportRepository)
-- def_cluster は 30_definition.sql: 一覧・編集で読むクラスターの位置と、クラスターのメール通知先
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS left_position text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS right_position text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS top_position text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS bottom_position text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS apply_mail text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS approve_mail text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS remand_mail text;
ALTER TABLE def_cluster ADD COLUMN IF NOT EXISTS change_mail text;
-- def_top (20_report.sql / 30_definition.sql): 定義の詳細・編集で読み書きする出力ファイル・PDF自動出力のシート・連携テーブル
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS finish_output_files text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS edit_output_files text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS pdf_auto_output_sheet_select text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS pdf_auto_output_sheet_select_no text;
ALTER TABLE def_top ADD COLUMN IF NOT EXISTS cooperation_table integer;
-- 定義の登録(DefinitionBiz)はこれらを書かない: 一覧・詳細は数値として読み、一覧は report_type 1～3(シート・セット・ブック)だけを出すので既定値
ALTER TABLE def_top ALTER COLUMN report_type SET DEFAULT 1;
ALTER TABLE def_top ALTER COLUMN auto_gen SET DEFAULT 0;
ALTER TABLE def_top ALTER COLUMN auto_select_gen SET DEFAULT 0;
ALTER TABLE def_top ALTER COLUMN mobile_save SET DEFAULT 0;
ALTER TABLE def_top ALTER COLUMN remarks_edit SET DEFAULT 0;
