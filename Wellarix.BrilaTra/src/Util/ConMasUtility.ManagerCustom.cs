using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// ユーザーの所属グループ(利用期間内)を、自前の接続で取得します。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <returns>group_id 列の一覧</returns>
        public static DataTable GetGroupAffiation(string userId)
        {
            using (ConnectionManager connectionManager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.Connection.Open();
                return GetGroupAffiation(command, userId);
            }
        }

        /// <summary>
        /// 定型帳票の簡易情報(def_top_id、def_top_name、rev_no、report_type)。condition は追加の条件(空文字は条件なし)。
        /// </summary>
        public DataTable GetDefLightInfo(DbCommand command, int defTopId, string condition)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT def_top_id, def_top_name, rev_no, report_type FROM def_top WHERE def_top_id = :def_top_id"
                + (string.IsNullOrEmpty(condition) ? string.Empty : " AND " + condition);
            command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// ストリームが画像として読めるかどうか(読んだ後は先頭に戻します)。
        /// </summary>
        public static bool IsImage(Stream stream)
        {
            try
            {
                using (Image.FromStream(stream, false, false)) { }
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            finally
            {
                stream.Position = 0;
            }
        }

        /// <summary>
        /// 画像を縦横比を保って area の大きさに収まるよう縮小し、PNG で返します(収まる画像はそのまま)。
        /// </summary>
        public static byte[] ResizeImage(Rectangle area, byte[] image)
        {
            using (MemoryStream input = new MemoryStream(image))
            using (Image source = Image.FromStream(input))
            {
                double rate = Math.Min((double)area.Width / source.Width, (double)area.Height / source.Height);
                if (rate >= 1) return image;
                using (Bitmap resized = new Bitmap(source, Math.Max(1, (int)(source.Width * rate)), Math.Max(1, (int)(source.Height * rate))))
                using (MemoryStream output = new MemoryStream())
                {
                    resized.Save(output, ImageFormat.Png);
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// 端末へ渡す XML に置けない制御文字(改行・タブなど)を除きます。
        /// </summary>
        public static string ReplaceSystemString(string value)
        {
            return value == null ? null : new string(value.Where(c => !char.IsControl(c)).ToArray());
        }

        /// <summary>
        /// マスタの基準日時(mst_common IPAD_SETTING/LAST_UPDATE_MASTER、端末がログイン時に受け取ってマスタの更新を知る)を更新します。
        /// </summary>
        public static void SetMasterVersion(DbConnection connection, string term, string userId, DateTime now)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connection;
                command.Parameters.Add(DbFactory.CreateParameter("com_value", now.ToString("yyyy/MM/dd HH:mm:ss")));
                command.Parameters.Add(DbFactory.CreateParameter("term", term));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                command.CommandText = "UPDATE mst_common SET com_value = :com_value, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now"
                    + " WHERE com_key = 'IPAD_SETTING' AND com_name = 'LAST_UPDATE_MASTER'";
                if (command.ExecuteNonQuery() > 0) return;
                command.CommandText = "INSERT INTO mst_common (com_key, com_name, com_value, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES ('IPAD_SETTING', 'LAST_UPDATE_MASTER', :com_value, :term, :user_id, :now, :term, :user_id, :now)";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// ファイル名の拡張子が許可された拡張子(".csv" など)のどれかかどうか。
        /// </summary>
        public static bool IsAllowedExtention(string fileName, string[] extensions, bool ignoreCase)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty);
            return extensions.Any(allowed => string.Equals(extension, allowed, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }
    }
}
