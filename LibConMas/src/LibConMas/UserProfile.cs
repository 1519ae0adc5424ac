/*
 * Holds one user's identity, contact fields, ten note slots and group memberships, and works out
 * administrator rights from those groups. The ID and login name are fixed by the constructor; the
 * other text fields start null and are set through properties.
 */
using LibConMas.ImageDb;

namespace LibConMas
{
    /// <summary>
    /// ユーザプロフィールを表現するクラス。
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// Fixed number of note slots; the notes array is created with this length for every
        /// instance.
        /// </summary>
        private static readonly int NoteCount = 10;

        private int uId;
        private string userCode;
        private string loginName;
        private string mailAddress;
        private string displayName;
        /// <summary>
        /// Notes hands out this same array, so callers fill or change entries in place; its length
        /// stays 10 and unset entries are null.
        /// </summary>
        private string[] notes = new string[NoteCount];

        /// <summary>
        /// Starts as an empty array, not null, so Groups and IsAdministrator work before any
        /// membership is known.
        /// </summary>
        private GroupProfile[] groups = new GroupProfile[] { };

        /// <summary>
        /// ユーザーIDを指定して、
        /// <see cref="UserProfile"/>クラスの新しいインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="uId">ユーザーID</param>
        /// <param name="loginName">ログイン名</param>
        public UserProfile(int uId, string loginName)
        {
            this.uId = uId;
            this.loginName = loginName;
        }

        /// <summary>
        /// ユーザープロフィールのインデックスを取得します。
        /// </summary>
        public int UId
        {
            get
            {
                return this.uId;
            }
        }

        /// <summary>
        /// ユーザーコードを取得・設定します。
        /// </summary>
        public string UserCode
        {
            get
            {
                return this.userCode;
            }
            set
            {
                this.userCode = value;
            }
        }

        /// <summary>
        /// ログイン名を取得します。
        /// </summary>
        public string LoginName
        {
            get
            {
                return this.loginName;
            }
        }

        /// <summary>
        /// メールアドレスを取得・設定します。
        /// </summary>
        public string MailAddress
        {
            get
            {
                return this.mailAddress;
            }
            set
            {
                this.mailAddress = value;
            }
        }

        /// <summary>
        /// 表示名を取得・設定します。
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// 備考項目１〜１０を取得します。
        /// </summary>
        public string[] Notes
        {
            get
            {
                return this.notes;
            }
        }

        /// <summary>
        /// ユーザーが所属するユーザーグループの一覧を取得します。
        /// </summary>
        public GroupProfile[] Groups
        {
            get
            {
                return this.groups;
            }
        }

        /// <summary>
        /// システム管理者権限を持っているかどうかを示す値を返します。
        /// </summary>
        public bool IsAdministrator
        {
            get
            {
                // True as soon as any group has IsSuperGroup set; with no groups the loop does not
                // run and the result is false.
                foreach (GroupProfile g in this.Groups)
                {
                    if (g.IsSuperGroup)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
