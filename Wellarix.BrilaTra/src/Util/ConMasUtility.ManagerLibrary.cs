using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Web;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 管理サイトの文書画面(007 Library)が使う処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// 一時ファイルの用途
        /// </summary>
        public enum ApplicationFunction
        {
            /// <summary>セッションごとの一時フォルダ(ClientSettings の temp/セッションID)</summary>
            SessionTmp,
        }

        /// <summary>
        /// アップロードされたファイルを一時フォルダに保存し、保存先のフルパスを返します。
        /// </summary>
        public static string AddTemporaryFile(Stream inputStream, string fileName, ApplicationFunction function, HttpSessionStateBase session)
        {
            string folder = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "temp", session.SessionID);
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + Path.GetExtension(fileName));
            using (var file = File.Create(path))
            {
                inputStream.CopyTo(file);
            }
            return path;
        }

        /// <summary>
        /// 一時ファイルを読みます(無ければ null)。
        /// </summary>
        public static byte[] GetTemporaryFile(string fullFileName)
        {
            return File.Exists(fullFileName) ? File.ReadAllBytes(fullFileName) : null;
        }

        /// <summary>
        /// 文書に付いているラベルを取得します。
        /// </summary>
        /// <param name="mode">ライブラリ("common" / "report" / "image")</param>
        /// <returns>mst_label_id 列の一覧</returns>
        public static DataTable GetAttachLabelsOfDocument(DbCommand command, int documentId, string mode)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT mst_label_id FROM " + mode + "_document_label WHERE document_id = :document_id";
            command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// 自動削除のラベル(auto_delete = 1)のうち、文書も下位ラベルも無くなったものを削除します。
        /// </summary>
        /// <param name="labels">GetAttachLabelsOfDocument で取得したラベル</param>
        /// <param name="mode">ライブラリ("common" / "report" / "image")</param>
        public static void DeleteLabelAutoOfDocument(DbCommand command, DataTable labels, string mode)
        {
            string labelTable = "mst_label_" + mode + "_document";
            foreach (DataRow row in labels.Rows)
            {
                command.Parameters.Clear();
                command.CommandText = "DELETE FROM " + labelTable + " A WHERE A.mst_label_id = :mst_label_id AND COALESCE(A.auto_delete, 0) = 1"
                    + " AND NOT EXISTS (SELECT 1 FROM " + mode + "_document_label L WHERE L.mst_label_id = A.mst_label_id)"
                    + " AND NOT EXISTS (SELECT 1 FROM " + labelTable + " C WHERE C.upper_label_id = A.mst_label_id)";
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", Convert.ToInt32(row["mst_label_id"])));
                command.ExecuteNonQuery();
            }
        }
    }
}
