/*
 * Loads SQL text from an XML query file and runs permission and publication-state checks on
 * definition records against the database. Both constructors set the query file and sequence
 * names, load the XML and create fresh approval settings. The checks share the IsReserveDef flag:
 * GetReserveDef sets it from the database, GetOperationDef resets it to false, and CheckUpdatable
 * reads it. CheckUpdatable's result therefore depends on which of these ran last for which
 * definition. IsOperatingDef chains a current-ID lookup, the reservation check and the
 * operating-ID lookup, and leaves the flag false when the reservation check passes.
 */
using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Configuration;
using log4net;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 定義情報を管理するBizクラスです。
    /// </summary>
    public partial class DefinitionBiz : ReportBase
    {
        #region メンバ
        // 予約状態フラグ
        private bool IsReserveDef { get; set; }

        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public DefinitionBiz()
        {
            // クエリ定義のファイル名を入れ、XMLを読み込む
            xmlFileName = "DefinitionBiz.xml";

            // トップIDシーケンス名
            topIdSeqName = "def_top_def_top_id_seq";

            // シートIDシーケンス名
            sheetIdSeqName = "def_sheet_def_sheet_id_seq";

            // The app setting is joined to the file name by plain string concatenation, so it must
            // already end with a directory separator; XElement.Load throws if the file cannot be
            // read, which makes construction fail.
            queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + this.xmlFileName);

            DefApproveInfo = new DefinitionApproveInfo();
        }


        /// <summary>
        /// コンストラクタです
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        public DefinitionBiz(ConnectionManager connectionManager)
        {
            base.ConnectionManager = connectionManager;

            // クエリ定義のファイル名を入れ、XMLを読み込む
            xmlFileName = "DefinitionBiz.xml";

            // トップIDシーケンス名
            topIdSeqName = "def_top_def_top_id_seq";

            // シートIDシーケンス名
            sheetIdSeqName = "def_sheet_def_sheet_id_seq";

            queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + this.xmlFileName);


            DefApproveInfo = new DefinitionApproveInfo();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 定義情報の承認設定を取得します。
        /// </summary>
        protected DefinitionApproveInfo DefApproveInfo
        {
            get;
            set;
        }

        #endregion

        #region チェック関連
        /// <summary>
        /// Returns true only when the user's first row has role_create above zero; no rows, or a
        /// zero or negative value, gives false.
        /// </summary>
        protected bool CheckCreateRole()
        {
            bool flg = false;

            using (DbCommand myCommand = DbFactory.CreateCommand())
            {
                myCommand.Connection = ConnectionManager.GetConnection();

                myCommand.Parameters.Clear();
                myCommand.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));

                myCommand.CommandText = queryXml.Element("baseQuery").Element("other").Element("checkCreateRole").Value;

                using (DataSet ds = CommandUtility.GetDataSet(myCommand))
                {
                    if (ds.Tables[0].Rows.Count < 1)
                    {
                        return false;
                    }

                    // The unboxing cast needs role_create to come back as a decimal; a DBNull or
                    // other numeric type throws InvalidCastException.
                    if ((decimal)ds.Tables[0].Rows[0]["role_create"] > 0)
                    {
                        return true;
                    }
                }
            }

            return flg;
        }

        /// <summary>
        /// 定義情報の予約処理チェックを行います。
        /// </summary>
        /// <param name="defTopId">定義トップID</param>
        /// <returns>予約状態フラグ</returns>
        public bool GetReserveDef(int defTopId)
        {
            // The flag is overwritten on every call, so it reflects only the last definition
            // checked here.
            IsReserveDef = false;

            using (DbCommand myCommand = DbFactory.CreateCommand())
            {
                myCommand.Connection = ConnectionManager.GetConnection();
                myCommand.CommandText =
                    "SELECT top.def_top_id " +
                    "  FROM def_top top " +
                    "    INNER JOIN def_current cur " +
                    "      ON top.def_top_id = cur.def_top_id " +
                    " WHERE top.public_status = 2 " +
                    "   AND top.use_start_date >= :current_date " +
                    "   AND top.def_top_id = :def_top_id";
                myCommand.Parameters.Clear();
                myCommand.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                // The reference time is the start of the next minute, e.g. 10:15:42 becomes
                // 10:16:00, so a definition counts as reserved only if it has public_status 2,
                // appears in def_current and starts at or after that moment.
                myCommand.Parameters.Add(DbFactory.CreateParameter("current_date", DateTime.Parse(DateTime.Now.AddMinutes(1).ToString("yyyy/MM/dd HH:mm:00"))));

                using (DataSet ds = CommandUtility.GetDataSet(myCommand))
                {
                    if (ds.Tables[0].Rows.Count > 0) IsReserveDef = true;
                }
            }
            return IsReserveDef;
        }

        /// <summary>
        /// 使用開始日時の古いトップIDを取得します。
        /// </summary>
        /// <param name="defTopId">定義トップID</param>
        /// <returns>更新予定のトップID</returns>
        public int GetOperationDef(int defTopId)
        {
            // Resets the shared reservation flag even though this method never sets it, so a later
            // CheckUpdatable call takes the non-reserved branches.
            IsReserveDef = false;

            using (DbCommand myCommand = DbFactory.CreateCommand())
            {
                myCommand.Connection = ConnectionManager.GetConnection();

                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT def_top_id FROM def_top");
                sb.Append(" WHERE");
                // The subquery takes the def_top_org of the given ID, and the outer query searches
                // every non-deleted, published definition with that same value.
                sb.Append("       def_top_org = (SELECT def_top_org FROM def_top WHERE def_top_id = :def_top_id)");
                sb.Append("   AND deleted = 0");
                sb.Append("   AND public_status = 2");
                // Start and end use the current minute's bounds, e.g. at 10:15:42 the start must
                // be at or before 10:15:00 and the end at or after 10:15:59; a NULL date leaves
                // that side open.
                sb.Append("   AND (use_start_date IS NULL OR use_start_date <= :current_start_date)");
                sb.Append("   AND (use_end_date IS NULL OR use_end_date >= :current_end_date)");
                // Picks the most recently updated row, with the highest ID breaking ties, and
                // returns one row at most.
                sb.Append(" ORDER BY sys_update_time desc, def_top_id desc OFFSET 0 LIMIT 1");

                myCommand.CommandText = sb.ToString();

                myCommand.Parameters.Clear();
                myCommand.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                myCommand.Parameters.Add(DbFactory.CreateParameter("current_start_date", DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd HH:mm:00"))));
                myCommand.Parameters.Add(DbFactory.CreateParameter("current_end_date", DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd HH:mm:59"))));

                using (DataSet ds = CommandUtility.GetDataSet(myCommand))
                {
                    // When nothing matches, the incoming ID is returned unchanged.
                    if (ds.Tables[0].Rows.Count > 0) defTopId = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            return defTopId;            
        }

        /// <summary>
        /// Returns true only when the current ID for defTopId is reserved and the ID now in
        /// operation for its def_top_org is defTopId itself.
        /// </summary>
        public bool IsOperatingDef(int defTopId)
        {
            bool flg = false;

            using (DbCommand myCommand = DbFactory.CreateCommand())
            {
                // The connection is set before the command is passed to
                // ConMasUtility.GetCurrentId.
                myCommand.Connection = ConnectionManager.GetConnection();

                // カレント取得
                int curTopId = ConMasUtility.GetCurrentId(myCommand, defTopId);

                // 予約チェック
                if (GetReserveDef(curTopId))
                {
                    // 更新予定IDを取得
                    if (defTopId == GetOperationDef(curTopId)) flg = true;
                }
            }
            return flg;
        }

        /// <summary>
        /// 公開可能かチェックを行い、チェック結果
        /// -1	見つからない
        ///  1	保存可能
        /// 設定されている公開ステータスよって返す値
        ///  2	公開状態(設定予定を取る)
        ///  1以上	予約状態(今の表も更新)
        /// </summary>
        /// <param name="topId">表ID</param>
        /// <param name="requestPublicStatus">要求されている公開ステータス</param>
        /// <returns>チェック結果</returns>
        protected int CheckUpdatable(int topId, string requestPublicStatus)
        {
            // Stays 1 when a row exists, the definition is not reserved and its public_status is
            // not 2.
            int revNo = 1;

            using (DbCommand myCommand = DbFactory.CreateCommand())
            {
                myCommand.Connection = ConnectionManager.GetConnection();

                myCommand.Parameters.Clear();
                myCommand.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
                myCommand.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));

                // The query is read from the checkUpdatable node and bound to the definition ID
                // and the logged-in user's ID.
                myCommand.CommandText = queryXml.Element("baseQuery").Element("other").Element("checkUpdatable").Value;

                using (DataSet ds = CommandUtility.GetDataSet(myCommand))
                {
                    if (ds.Tables[0].Rows.Count < 1)
                    {
                        // No row gives -1, so callers must handle it before treating the value as
                        // a revision number.
                        revNo = -1;
                    }
                    // 設定予定（予約状態）
                    else if (IsReserveDef)
                    {
                        // "公開"必要とされていたら、今の表も更新する
                        if (requestPublicStatus == "2")
                        {
                            // In the reserved state, a request to publish ("2") keeps the stored
                            // revision, e.g. rev_no 3 returns 3.
                            revNo = int.Parse(ds.Tables[0].Rows[0]["rev_no"].ToString());
                        }
                        else
                        {
                            // Any other requested status in the reserved state returns the next
                            // revision, e.g. rev_no 3 returns 4.
                            revNo = int.Parse(ds.Tables[0].Rows[0]["rev_no"].ToString()) + 1;
                        }
                    }
                    // 公開状態
                    else if ((decimal)ds.Tables[0].Rows[0]["public_status"] == new Decimal(2))
                    {
                        revNo = int.Parse(ds.Tables[0].Rows[0]["rev_no"].ToString()) + 1;
                    }
                }
            }
            return revNo;
        }
        #endregion
    }
}
