/*
 * Stores one user group's profile. The identifier and name are fixed at construction, while the
 * code, display name, mail address and super-group flag can be set. Notes is a ten-slot string
 * array created with each instance, and the property returns that same array, so callers fill its
 * slots in place but cannot replace it. Every value other than the identifier and name starts as
 * null or false.
 */
using LibConMas.Utility;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// グループ属性を読み込んだり、グループ・プロフィールを記憶するクラス。
    /// </summary>
    public class GroupProfile
    {
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="gId">グループ属性のグループＩＤ。</param>
        /// <param name="groupName">グループ属性のグループ名。</param>
        public GroupProfile(int gId, string groupName)
        {
            // Identifier and name have no setters, so they keep these values for the life of the
            // object.
            this.gId = gId;
            this.groupName = groupName;
        }

        /// <summary>
        /// グループを識別する数値を取得します。
        /// </summary>
        public int GId
        {
            get { return gId; }
        }

        /// <summary>
        /// グループ名を取得します。
        /// </summary>
        public string GroupName
        {
            get { return groupName; }
        }

        /// <summary>
        /// グループ・コードを取得または設定します。
        /// </summary>
        public string GroupCode
        {
            get
            {
                return groupCode;
            }
            set
            {
                groupCode = value;
            }
        }

        /// <summary>
        /// ユーザー表示名を取得または設定します。
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// メールアドレスを取得または設定します。
        /// </summary>
        public string MailAddress
        {
            get
            {
                return mailAddress;
            }
            set
            {
                mailAddress = value;
            }
        }

        /// <summary>
        /// 任意の記録領域の配列を取得します。
        /// </summary>
        public string[] Notes
        {
            // Slots 0 to 9 exist from construction and start as null; an index of 10 or more
            // throws IndexOutOfRangeException.
            get { return notes; }
        }

        /// <summary>
        /// スーパーグループかどうかを表す値を取得または設定します。
        /// </summary>
        public bool IsSuperGroup
        {
            get
            {
                return superGroup;
            }
            set
            {
                superGroup = value;
            }
        }

        /// <summary>
        /// グループを識別する数値。
        /// </summary>
        private int gId;

        /// <summary>
        /// グループ名。
        /// </summary>
        private string groupName;

        /// <summary>
        /// グループ・コード。
        /// </summary>
        private string groupCode;

        /// <summary>
        /// ユーザー表示名。
        /// </summary>
        private string displayName;

        /// <summary>
        /// メールアドレス。
        /// </summary>
        private string mailAddress;

        /// <summary>
        /// 任意の記録領域の配列の件数。
        /// </summary>
        private static readonly int NoteCount = 10;

        /// <summary>
        /// 任意の記録領域の配列。
        /// </summary>
        private string[] notes = new string[NoteCount];

        /// <summary>
        /// スーパーグループかどうかを表す値。
        /// </summary>
        private bool superGroup;
    }
}
