using System;
using System.Configuration;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム管理画面モデルの基底（表示中の管理メニュー）
    /// </summary>
    [Serializable]
    public class SystemModel : ModelBase
    {
        /// <summary>管理メニュー</summary>
        public enum Manage
        {
            user,
            group,
            term,
            com,
            mail,
            upload,
            license,
            task,
            webhook,
            userDirect,
            edgeOCR
        }

        /// <summary>表示中の管理メニュー</summary>
        public Manage mode { get; set; }

        /// <summary>押されたボタン(フォームの act)</summary>
        public string act { get; set; }

        /// <summary>対象のID(フォームの id。種別とIDをカンマで区切る画面もある)</summary>
        public string id { get; set; }

        [NonSerialized]
        private SystemMenu menu;

        /// <summary>システム設定メニューの利用可否</summary>
        public SystemMenu Menu
        {
            get { return menu ?? (menu = new SystemMenu()); }
        }
    }

    /// <summary>
    /// システム設定メニューの利用可否(共通マスタ SYSTEM_MENU。未設定は利用可、"0" で利用不可)
    /// </summary>
    public class SystemMenu
    {
        /// <summary>ライセンスのアップロード(SYSTEM_MENU / LICENSE_UPLOAD)</summary>
        public bool LicenseUploadingIsEnabled { get; private set; }

        /// <summary>ログ取得の旧バージョン管理(SYSTEM_MENU / BACKUP_LOG)</summary>
        public bool BackupLogIsEnabled { get; private set; }

        /// <summary>図面取得の旧バージョン管理(SYSTEM_MENU / BACKUP_IMAGE)</summary>
        public bool BackupImageIsEnabled { get; private set; }

        public SystemMenu()
        {
            using (ConnectionManager cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                cm.GetConnection().Open();
                LicenseUploadingIsEnabled = ConMasUtility.GetMstCommonValue(cm, "SYSTEM_MENU", "LICENSE_UPLOAD") != "0";
                BackupLogIsEnabled = ConMasUtility.GetMstCommonValue(cm, "SYSTEM_MENU", "BACKUP_LOG") != "0";
                BackupImageIsEnabled = ConMasUtility.GetMstCommonValue(cm, "SYSTEM_MENU", "BACKUP_IMAGE") != "0";
            }
        }
    }
}
