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
