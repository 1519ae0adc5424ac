using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// パスワード強度チェック(mst_common PASSWORD_SETTING の各条件)。
    /// 各フラグは条件を満たさないとき "1"、満たすとき(または条件なし) "0"。
    /// </summary>
    public class UserPasswordStrengthBiz
    {
        /// <summary>コネクション</summary>
        private ConnectionManager cm;

        /// <summary>英大文字・小文字の混在(INCLUDE_MIXED_CASE=1 のとき必要)</summary>
        public string IsMixedCase { get; private set; } = "0";

        /// <summary>数字(INCLUDE_NUMBERS=1 のとき必要)</summary>
        public string IsNumbers { get; private set; } = "0";

        /// <summary>記号(INCLUDE_SYMBOLS=1 のとき必要)</summary>
        public string IsSymbols { get; private set; } = "0";

        /// <summary>最小文字数(PASSWORD_LENGTH)</summary>
        public string IsLength { get; private set; } = "0";

        /// <summary>過去と同じパスワード(ALLOW_SAME_PASSWORD=0 のとき現在・履歴と同じものは不可)</summary>
        public string IsAllowSame { get; private set; } = "0";

        /// <summary>前のパスワードとの類似(SIMILAR_PASSWORD=1 のとき不可)</summary>
        public string IsSimilar { get; private set; } = "0";

        /// <summary>類似の種類(1:新しいパスワードが空 2:前回と同じ 3:前回を含む/含まれる)</summary>
        public string SimilarityType { get; private set; } = "0";

        /// <summary>最小文字数(PASSWORD_LENGTH、未設定は0)</summary>
        public int _pLength { get; private set; }

        /// <summary>
        /// UserPasswordStrengthBiz の新しいインスタンスを初期化します。
        /// </summary>
        public UserPasswordStrengthBiz(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// パスワード強度をチェックし、各フラグを設定します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="newPassword">新しいパスワード(平文)</param>
        /// <param name="oldPassword">前のパスワード(平文、分からないときは空)</param>
        public void CheckPasswordStrength(string userId, string newPassword, string oldPassword)
        {
            string password = newPassword ?? string.Empty;
            Func<string, string> setting = name => ConMasUtility.GetMstCommonValue(cm, "PASSWORD_SETTING", name);

            IsMixedCase = setting("INCLUDE_MIXED_CASE") == "1" && !(password.Any(char.IsUpper) && password.Any(char.IsLower)) ? "1" : "0";
            IsNumbers = setting("INCLUDE_NUMBERS") == "1" && !password.Any(char.IsDigit) ? "1" : "0";
            IsSymbols = setting("INCLUDE_SYMBOLS") == "1" && password.All(char.IsLetterOrDigit) ? "1" : "0";

            int length;
            _pLength = int.TryParse(setting("PASSWORD_LENGTH"), out length) ? length : 0;
            IsLength = password.Length < _pLength ? "1" : "0";

            IsAllowSame = setting("ALLOW_SAME_PASSWORD") == "0" && IsUsedPassword(userId, password) ? "1" : "0";

            SimilarityType = "0";
            if (setting("SIMILAR_PASSWORD") == "1" && !string.IsNullOrEmpty(oldPassword))
            {
                if (password.Length == 0) SimilarityType = "1";
                else if (password == oldPassword) SimilarityType = "2";
                else if (password.IndexOf(oldPassword, StringComparison.OrdinalIgnoreCase) >= 0
                    || oldPassword.IndexOf(password, StringComparison.OrdinalIgnoreCase) >= 0) SimilarityType = "3";
            }
            IsSimilar = SimilarityType != "0" ? "1" : "0";
        }

        /// <summary>現在または履歴(history_user_password)のパスワードと同じか</summary>
        private bool IsUsedPassword(string userId, string password)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                string stored = ConMasUtility.GetUserPassEncryption(command, userId, password);
                command.CommandText = "SELECT COUNT(1) FROM (SELECT password FROM mst_user WHERE user_id = :user_id"
                    + " UNION ALL SELECT password FROM history_user_password WHERE user_id = :user_id) p WHERE p.password = :password";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("password", stored));
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }
    }
}
