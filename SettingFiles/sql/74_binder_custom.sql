-- 管理画面: バインダー、カスタムマスタ、カスタムメニュー、自動生成、データ出力 (issue 20)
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
