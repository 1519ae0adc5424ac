-- システム設定画面(共通設定・アップロード・データ入出力・ロック管理・ログ・連携設定)が読む共通設定の初期値
-- VIRTUAL_DIRECTORY: アップロード(参照ファイル)の保存先フォルダとその URL(保存先は設置ごとに共通設定画面で設定する)
-- PDF_BASE_FONT/FONT_FILE: 帳票PDFに文字を描くフォントファイル(PdfEditor、埋め込み。.ttc は「ファイル,番号」)
INSERT INTO mst_common (com_key, com_index, com_name, com_value, sys_regist_user, sys_update_user)
SELECT v.k, v.i, v.n, v.val, 'system', 'system'
FROM (VALUES ('VIRTUAL_DIRECTORY', 1, 'REFERENCE_PHYSICAL', ''),
             ('VIRTUAL_DIRECTORY', 2, 'REFERENCE_VIRTUAL', '/reference/'),
             ('PDF_BASE_FONT', 1, 'FONT_FILE', '/usr/share/fonts/opentype/ipafont-gothic/ipag.ttf')) AS v(k, i, n, val)
WHERE NOT EXISTS (SELECT 1 FROM mst_common m WHERE m.com_key = v.k AND m.com_name = v.n);

-- データ入力画面の初期値(入力種別・ファイル形式)、ロック管理画面の公開状態の初期値(-1: すべて)、
-- ロケールごとの文字コード(com_name と com_locale にロケール: 画面の選択肢と CSV 出力が読む)
INSERT INTO mst_common (com_key, com_index, com_name, com_value, com_locale, sys_regist_user, sys_update_user)
SELECT v.k, v.i, v.n, v.val, v.loc, 'system', 'system'
FROM (VALUES ('DEFAULT_DATA_INPUT_TYPE', 1, 'DEFAULT_DATA_INPUT_TYPE', 'RegistUser', ''),
             ('DEFAULT_FILE_TYPE', 1, 'DEFAULT_FILE_TYPE', 'csv', ''),
             ('DEFAULT_PUBLIC_STATUS', 1, 'DEFAULT_PUBLIC_STATUS', '-1', ''),
             ('ENCODING', 1, 'ja-JP', '932', 'ja-JP'),
             ('ENCODING', 2, 'en-US', '65001', 'en-US')) AS v(k, i, n, val, loc)
WHERE NOT EXISTS (SELECT 1 FROM mst_common m WHERE m.com_key = v.k AND m.com_name = v.n);
