-- 76_manager_shared: columns the management site's shared table classes (001 API/Data) read that no earlier file defines.
-- Re-appliable.

-- 帳票トップ: 基の帳票定義、登録・更新ユーザー名 (RepTopManager、バインダー・報告書複写)
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS def_top_org integer;
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS sys_regist_user_name text;
ALTER TABLE rep_top ADD COLUMN IF NOT EXISTS sys_update_user_name text;

-- 外部出力先フォルダの選択種別 (ExternalOutputConstants.OutputFolderSelectType: 0 ツリー選択、1 ID入力、2 新しいフォルダのパス)
ALTER TABLE def_external_output_folder ADD COLUMN IF NOT EXISTS folder_select_type integer;
