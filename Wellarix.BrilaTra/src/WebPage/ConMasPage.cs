/*
 * Base page for the web screens. On construction it puts this system's AuthManager into the base
 * page's authentication manager slot. It then fills two lookup tables keyed by the same 23
 * list-item type names: one gives the Japanese label shown in list views, the other an alignment
 * class name. It also exposes common error codes and result constants for derived pages. The
 * AuthManager property reads and writes the base page's slot, so the base and derived views share
 * one instance.
 */
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Auth;
using Wellarix.Standard.WebPage;
using System.Collections.Specialized;
using System.Web;

namespace Wellarix.BrilaTra.WebPage
{
    public class ConMasPage : BaseWebPage
    {
        /// <summary>
        /// 一覧表示単位の付加情報のディクショナリクラスです。
        /// </summary>
        protected NameValueCollection clusterName = new NameValueCollection();
        /// <summary>
        /// Alignment class per item type: "RightCol" for numeric kinds, "CenterCol" for dates,
        /// times, checks, selections and registration or update info, and an empty string for the
        /// rest.
        /// </summary>
        protected NameValueCollection clusterAlign = new NameValueCollection();

        /// <summary>
        /// 共通エラーコード
        /// </summary>
        public enum COMMON_ERRORCODE
        {
            /// <summary>アクティブでない(削除済)</summary>
            ACTIVE_DELETED = 11001,
            /// <summary>公開(完了)済</summary>
            OPEN = 11002,
        }

        /// <summary>成功(端末認証結果)</summary>
        public readonly AuthManager.LoginResult ERROR_SUCCESS = AuthManager.LoginResult.Success;
        /// <summary>トークン不正</summary>
        public readonly int ERROR_INVALID_TOKEN = 3;
        /// <summary>セッション不正</summary>
        public readonly int ERROR_INVALID_SESSION = 5;
        /// <summary>致命的エラー</summary>
        public readonly int ERROR_FATAL = -1;
        /// <summary>FreeDraw ライセンスエラー</summary>
        public readonly int ERROR_FREEDRAW_LICENSE_FAILED = 11050;

        /// <summary>
        /// 認証マネージャ(このシステムの AuthManager)を取得および設定します。
        /// </summary>
        public new AuthManager AuthManager
        {
            // Casts the base slot with as, so the getter returns null if a manager of another type
            // has been stored there through the base property.
            get { return base.AuthManager as AuthManager; }
            // Writes through to the base page so code in BaseWebPage sees the same manager
            // instance.
            set { base.AuthManager = value; }
        }

        /// <summary>
        /// ConMasPage クラスの新しいインスタンスを初期化します。
        /// </summary>
        public ConMasPage()
            : base()
        {
            // Stored through the hiding property, so the base slot holds this system's type and
            // the getter's cast succeeds.
            AuthManager = new AuthManager();

            //一覧表示に使用する単位情報を設定
            clusterName.Add("Numeric", "数値選択");
            clusterName.Add("InputNumeric", "数値");
            clusterName.Add("NumberHours", "時間数");
            clusterName.Add("Calculate", "計算式");
            clusterName.Add("KeyboardText", "キーボードテキスト");
            clusterName.Add("Handwriting", "手書きデジタル");
            clusterName.Add("FixedText", "ノート形式");
            clusterName.Add("FreeText", "フリーメモ");
            clusterName.Add("Date", "年月日");
            clusterName.Add("CalenderDate", "カレンダー年月日");
            clusterName.Add("Time", "時刻");
            clusterName.Add("Check", "チェック");
            clusterName.Add("Select", "単一選択");
            clusterName.Add("MultiSelect", "複数選択");
            clusterName.Add("Image", "カメラ起動");
            clusterName.Add("Create", "作成");
            clusterName.Add("Inspect", "査閲");
            clusterName.Add("Approve", "承認");
            clusterName.Add("Registration", "帳票登録者");
            clusterName.Add("RegistrationDate", "帳票登録年月日");
            clusterName.Add("LatestUpdate", "帳票更新者");
            clusterName.Add("LatestUpdateDate", "帳票更新年月日");
            clusterName.Add("Gps", "GPSデーター");

            //一覧表示に使用する位置情報を設定
            clusterAlign.Add("Numeric", "RightCol");
            clusterAlign.Add("InputNumeric", "RightCol");
            clusterAlign.Add("NumberHours", "RightCol");
            clusterAlign.Add("Calculate", "RightCol");
            clusterAlign.Add("Date", "CenterCol");
            clusterAlign.Add("CalenderDate", "CenterCol");
            clusterAlign.Add("Time", "CenterCol");
            clusterAlign.Add("Check", "CenterCol");
            clusterAlign.Add("Select", "CenterCol");
            clusterAlign.Add("MultiSelect", "CenterCol");
            clusterAlign.Add("Registration", "CenterCol");
            clusterAlign.Add("RegistrationDate", "CenterCol");
            clusterAlign.Add("LatestUpdate", "CenterCol");
            clusterAlign.Add("LatestUpdateDate", "CenterCol");
            // Empty entries are still added so every key in clusterName exists here too; looking
            // up an absent key in a NameValueCollection yields null rather than an empty string.
            clusterAlign.Add("Create", "");
            clusterAlign.Add("Inspect", "");
            clusterAlign.Add("Approve", "");
            clusterAlign.Add("Image", "");
            clusterAlign.Add("Gps", "");
            clusterAlign.Add("KeyboardText", "");
            clusterAlign.Add("Handwriting", "");
            clusterAlign.Add("FixedText", "");
            clusterAlign.Add("FreeText", "");
        }
    }
}
