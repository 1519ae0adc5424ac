using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 端末のマルチカスタムメニュー：ユーザーのグループが使える基本メニュー以外のメニュー(custom_id &gt; 0)すべてとそのボタン。
    /// </summary>
    public class CustomMultiMenuBiz : CustomMenuBiz
    {
        /// <summary>
        /// ユーザーが使えるメニュー(管理者は全メニュー)を customMenu.zip にまとめ、そのパスを返します。1件も無いときはエラー XML。
        /// </summary>
        public object GetCustomMultiMenuSettings(ConMasHttpContext context)
        {
            return MakeMenuZip("m.custom_id > 0 AND (:is_admin = 1"
                + " OR NOT EXISTS (SELECT 1 FROM custom_menu_role r WHERE r.custom_id = m.custom_id)"
                + " OR EXISTS (SELECT 1 FROM custom_menu_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id"
                + " WHERE r.custom_id = m.custom_id AND a.user_id = :user_id))", context.UserInfo.UserId);
        }
    }
}
