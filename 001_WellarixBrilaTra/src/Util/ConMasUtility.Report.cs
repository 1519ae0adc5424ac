using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// ユーザーの所属グループ(利用期間内)を取得します。
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <param name="userId">ユーザーID</param>
        /// <returns>group_id 列の一覧</returns>
        public static DataTable GetGroupAffiation(DbCommand command, string userId)
        {
            command.Parameters.Clear();
            command.CommandText = @"
                SELECT group_id
                  FROM mst_group_affiation
                 WHERE user_id = :user_id
                   AND (use_start_time IS NULL OR use_start_time <= now())
                   AND (use_end_time IS NULL OR use_end_time >= now())
                 ORDER BY group_id";
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// 帳票の厳密ロック設定(mst_common LOCK_SETTING/REPORT_STRICT_LOCK が "1")かどうか。
        /// 厳密ロックのときは他ユーザのロックを解除せずにロックします。
        /// </summary>
        public bool IsReportStrictLock()
        {
            return GetMstCommonValue("LOCK_SETTING", "REPORT_STRICT_LOCK") == "1";
        }

        /// <summary>
        /// ClientSettings 配下のフォルダにテキストファイルを書き出します(フォルダがなければ作成)。
        /// 調査用(investigation)や連携ファイルの出力に使います。
        /// </summary>
        /// <param name="folderName">ClientSettings からの相対フォルダ</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="contents">内容</param>
        public static void WriteOtherFolder(string folderName, string fileName, string contents)
        {
            string folder = ConfigurationManager.AppSettings["ClientSettings"] + folderName;
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "\\" + fileName, contents ?? string.Empty);
        }

        /// <summary>
        /// ピン貼り/テーブル帳票の連携ファイル(interface\reporttable\pool\{type}_{id}.xml)を出力します。
        /// 定義(def)の変更ではテーブル作成、帳票(rep)の変更では行の追加を後続の連携処理に渡します。
        /// </summary>
        /// <param name="topId">定義ID または 帳票ID</param>
        /// <param name="type">"def" または "rep"</param>
        public static void SavePinInterfaceFile(int topId, string type)
        {
            var xInterface = new System.Xml.Linq.XElement("interface",
                new System.Xml.Linq.XAttribute("type", type),
                new System.Xml.Linq.XAttribute("topId", topId),
                new System.Xml.Linq.XAttribute("time", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
            WriteOtherFolder(@"interface\reporttable\pool", string.Format("{0}_{1}.xml", type, topId), xInterface.ToString());
        }
    }
}
