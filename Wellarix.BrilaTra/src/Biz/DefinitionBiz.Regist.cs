using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票定義の取得・登録(デザイナーのアップロード)を行うBizクラス
    /// </summary>
    public partial class DefinitionBiz : ReportBase
    {
        #region ロック状態

        /// <summary>ロック状態：自分がロック中</summary>
        protected const string LOCKED_SELF = "0";
        /// <summary>ロック状態：他のユーザがロック中</summary>
        protected const string LOCKED_OTHER = "1";
        /// <summary>ロック状態：ロックなし</summary>
        protected const string LOCKED_NONE = "2";

        #endregion

        #region 公開メソッド

        /// <summary>
        /// アップロードされた帳票定義を登録します。
        /// 新規(defTopIdなし)は作成権限、既存は更新権限を確認し、公開中の帳票定義は改訂、それ以外は上書きします。
        /// </summary>
        /// <param name="page">ページ(Files[0]：帳票定義XML、approveType、comment)</param>
        /// <returns>エラー情報</returns>
        public XElement Regist(ConMasPage page)
        {
            this.page = page;

            if (page.Request.Files.Count == 0)
            {
                return CommonErrorGenerator.GenerateError(2, "dataFile not exist.");
            }
            xInputReport = XElement.Load(XmlReader.Create(page.Request.Files[0].InputStream));
            XElement xTop = xInputReport.Element("top");
            if (xTop == null) return CommonErrorGenerator.GenerateError(2, "invalid dataFile. \"top\" element not exist.");

            // 承認申請
            DefApproveInfo.ApproveType = page.Request.Params["approveType"];
            DefApproveInfo.Comment = page.Request.Params["comment"];
            string userId = page.AuthManager.UserInfo.UserId;
            if (ConMasUtility.IsDefinitionApproveMode(ConnectionManager))
            {
                if (DefApproveInfo.ApproveType == "1")
                {
                    // 申請中は非公開として登録し、承認で公開される
                    xTop.Element("publicStatus").Value = "1";
                }
                else if (xTop.Element("publicStatus").Value == "2" && !IsDefinisionApproveRole(userId))
                {
                    return CommonErrorGenerator.GenerateError(3, "definition publish are not allowed.");
                }
            }

            int topId;
            if (xTop.Element("defTopId") == null || !int.TryParse(xTop.Element("defTopId").Value, out topId) || topId <= 0)
            {
                // 新規作成
                if (!CheckCreateRole()) return CommonErrorGenerator.GenerateError(3, "definition create is not allowed.");
                if (xTop.Element("defTopId") == null) xTop.Add(new XElement("defTopId"));
                Entry(1);
                return CommonErrorGenerator.GenerateError(0);
            }

            GetReserveDef(topId);
            int revNo = CheckUpdatable(topId, xTop.Element("publicStatus").Value);
            if (revNo < 0)
            {
                return CommonErrorGenerator.GenerateError(3, $"definition updates are not allowed. defTopId={topId}");
            }
            if (revNo > 1)
            {
                Entry(revNo);
            }
            else
            {
                Replace();
            }
            return CommonErrorGenerator.GenerateError(0);
        }

        /// <summary>
        /// 帳票定義データを取得します。
        /// </summary>
        /// <param name="page">ページ</param>
        /// <param name="defTopId">帳票定義ID(-1：リクエストのtopIdを使い、デザイナーの編集用にロックする)</param>
        /// <returns>帳票定義XML(top/lockedにロック状態)</returns>
        public XElement GetDefinition(ConMasPage page, int defTopId)
        {
            this.page = page;
            bool isRequest = defTopId == -1;
            if (isRequest && !int.TryParse(page.Request.Params["topId"], out defTopId))
            {
                return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.fieldErrorNumeric, "topId");
            }
            string userId = page.AuthManager.UserInfo.UserId;

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("top").Value;
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                XElement xDef;
                string locked;
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    if (ds.Tables[0].Rows.Count < 1)
                    {
                        return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.dataNotFound, $"defTopId={defTopId}");
                    }
                    DataRow row = ds.Tables[0].Rows[0];
                    xDef = XElement.Parse(row["xml_data"].ToString());
                    locked = row["lock_user"] == DBNull.Value ? LOCKED_NONE : (row["lock_user"].ToString() == userId ? LOCKED_SELF : LOCKED_OTHER);
                    SetImage(xDef.Element("top"), "thumbnail", row["thumbnail_file"]);
                    SetImage(xDef.Element("top"), "backgroundImage", row["background_image_file"]);
                }

                // シートの画像
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("sheet").Value;
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        XElement sht = xDef.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("defSheetId").Value == row["def_sheet_id"].ToString());
                        if (sht == null) continue;
                        SetImage(sht, "thumbnail", row["thumbnail_file"]);
                        SetImage(sht, "backgroundImage", row["background_image_file"]);
                    }
                }

                // デザイナーの編集用にロックする
                if (isRequest && locked == LOCKED_NONE)
                {
                    Executelock(command, defTopId);
                    locked = LOCKED_SELF;
                }
                if (xDef.Element("top").Element("locked") == null) xDef.Element("top").Add(new XElement("locked"));
                xDef.Element("top").Element("locked").Value = locked;
                return xDef;
            }
        }

        /// <summary>
        /// 指定日時(updateTime)より後に更新された、参照できるカレントの帳票定義の一覧を取得します。
        /// </summary>
        /// <param name="page">ページ(updateTime：yyyy/MM/dd HH:mm:ss、省略時はすべて)</param>
        /// <returns>帳票定義の一覧</returns>
        public XElement GetDefinitionUpdateList(ConMasPage page)
        {
            this.page = page;
            DateTime updateTime = DateTime.MinValue;
            if (!string.IsNullOrEmpty(page.Request.Params["updateTime"]) && !DateTime.TryParse(page.Request.Params["updateTime"], out updateTime))
            {
                return CommonErrorGenerator.GenerateError((int)APIBiz.ResultCode.fieldErrorDatetime, "updateTime");
            }

            XElement xDefinitions = new XElement("definitions");
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("updateList").Value;
                command.Parameters.Add(DbFactory.CreateParameter("update_time", updateTime));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        xDefinitions.Add(new XElement("definition",
                            new XElement("defTopId", row["def_top_id"]),
                            new XElement("defTopOrg", row["def_top_org"]),
                            new XElement("revNo", row["rev_no"]),
                            new XElement("defTopName", row["def_top_name"]),
                            new XElement("publicStatus", row["public_status"]),
                            new XElement("updateTime", ((DateTime)row["sys_update_time"]).ToString("yyyy/MM/dd HH:mm:ss"))));
                    }
                }
            }
            XElement xResult = CommonErrorGenerator.GenerateError(0);
            xResult.Add(xDefinitions);
            return xResult;
        }

        #endregion

        #region 登録処理

        /// <summary>
        /// 帳票定義を上書き更新します(非公開の帳票定義、予約中の帳票定義)。
        /// </summary>
        protected void Replace()
        {
            InitTemporaryImageDirectory();
            int defTopId = int.Parse(xInputReport.Element("top").Element("defTopId").Value);

            using (DbTransaction transaction = tran = ConnectionManager.GetConnection().BeginTransaction())
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = tran.Connection;
                    cmd.Transaction = tran;
                    this.DefApproveInfo.LoadDefinitionApproveInfo(cmd, defTopId);
                    int defTopOrg = GetDefTopOrg(defTopId);

                    XElement xTop = xInputReport.Element("top");
                    xTop.Element("updateTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
                    xTop.Element("updateUser").Value = page.AuthManager.UserInfo.UserId;
                    StageImages(defTopId);

                    // シートは登録し直す
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                    cmd.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("delete").Value;
                    cmd.ExecuteNonQuery();
                    foreach (var sht in xTop.Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                    {
                        if (string.IsNullOrEmpty(sht.Element("defSheetId")?.Value)) sht.SetElementValue("defSheetId", GetNextSheetId());
                    }

                    SetTopParams(cmd, defTopId, defTopOrg);
                    cmd.CommandText = queryXml.Element("baseQuery").Element("top").Element("update").Value;
                    cmd.ExecuteNonQuery();
                    foreach (var sht in xTop.Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
                    {
                        InsertSheet(cmd, defTopId, sht);
                    }

                    if ((xTop.Element("cooperationTable") != null && xTop.Element("cooperationTable").Value != "0") || ReportTable.IsTableReport(xInputReport))
                    {
                        if (ReportTable.IsDevideTableDef(defTopOrg.ToString(), cmd))
                        {
                            CreateReportTableDivide(defTopOrg.ToString(), defTopId.ToString(), cmd, tran);
                        }
                        else
                        {
                            CreateReportTable(defTopOrg.ToString(), defTopId.ToString(), cmd, tran);
                        }
                    }

                    ExecuteUnlock(cmd, defTopId);
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Global.logger.Error("Definition Replace Rollback.", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// 帳票定義トップ情報を登録し、カレントを新しい帳票定義にします。
        /// </summary>
        /// <param name="cmd">コマンド(トランザクション設定済)</param>
        /// <param name="nextTopId">登録する帳票定義ID</param>
        /// <param name="defTopOrg">基の帳票定義ID</param>
        /// <param name="revNo">リビジョン番号</param>
        protected void InsertTop(DbCommand cmd, int nextTopId, int defTopOrg, int revNo)
        {
            SetTopParams(cmd, nextTopId, defTopOrg);
            cmd.Parameters.Add(DbFactory.CreateParameter("rev_no", revNo));
            AddCommandParamRegist(cmd);
            cmd.CommandText = queryXml.Element("baseQuery").Element("top").Element("insert").Value;
            cmd.ExecuteNonQuery();

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
            cmd.CommandText = queryXml.Element("baseQuery").Element("top").Element("deleteCurrent").Value;
            cmd.ExecuteNonQuery();
            cmd.CommandText = queryXml.Element("baseQuery").Element("top").Element("insertCurrent").Value;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// シート情報とクラスタ情報を登録します。
        /// </summary>
        /// <param name="cmd">コマンド(トランザクション設定済)</param>
        /// <param name="defTopId">帳票定義ID</param>
        /// <param name="sht">シートXML</param>
        protected void InsertSheet(DbCommand cmd, int defTopId, XElement sht)
        {
            int defSheetId = int.Parse(sht.Element("defSheetId").Value);
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", defSheetId));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_no", int.Parse(sht.Element("sheetNo").Value)));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_name", sht.Element("sheetName")?.Value));
            cmd.Parameters.Add(DbFactory.CreateParameter("thumbnail_file", GetTemporaryImageFile(string.Format(tempSheetThumbnail, sht.Element("sheetNo").Value))));
            cmd.Parameters.Add(DbFactory.CreateParameter("background_image_file", GetTemporaryImageFile(string.Format(tempSheetBackgroundImage, sht.Element("sheetNo").Value))));
            cmd.Parameters.Add(DbFactory.CreateParameter("xml_data", sht.ToString()));
            AddCommandParamSystem(cmd);
            cmd.CommandText = queryXml.Element("baseQuery").Element("sheet").Element("insert").Value;
            cmd.ExecuteNonQuery();

            if (sht.Element("clusters") == null) return;
            foreach (XElement cluster in sht.Element("clusters").Elements("cluster"))
            {
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", defSheetId));
                cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(cluster.Element("clusterId").Value)));
                cmd.Parameters.Add(DbFactory.CreateParameter("cluster_name", cluster.Element("name")?.Value));
                cmd.Parameters.Add(DbFactory.CreateParameter("cluster_type", cluster.Element("type")?.Value));
                cmd.Parameters.Add(DbFactory.CreateParameter("input_parameter", cluster.Element("inputParameters")?.Value));
                AddCommandParamSystem(cmd);
                cmd.CommandText = queryXml.Element("baseQuery").Element("cluster").Element("insert").Value;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 改訂元の帳票定義の画像(サムネイル・背景)を、アップロードに含まれないシートへ引き継ぎます。
        /// </summary>
        /// <param name="baseTopId">改訂元の帳票定義ID</param>
        protected void CopyTemplate(int baseTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = tran.Connection;
                command.Transaction = tran;
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("sheet").Value;
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", baseTopId));
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        XElement sht = xInputReport.Element("top").Element("sheets").Elements("sheet").FirstOrDefault(s => s.Element("defSheetId").Value == row["def_sheet_id"].ToString());
                        if (sht == null) continue;
                        if (string.IsNullOrEmpty(sht.Element("thumbnail").Value)) SetImage(sht, "thumbnail", row["thumbnail_file"]);
                        if (string.IsNullOrEmpty(sht.Element("backgroundImage").Value)) SetImage(sht, "backgroundImage", row["background_image_file"]);
                    }
                }
            }
        }

        /// <summary>
        /// 分割テーブルでない連動テーブルを作成します。明細({ir_detail})のある帳票定義は明細テーブル、それ以外は1つ目の分割テーブルに作成します。
        /// </summary>
        public void CreateReportTable(string topIdOrg, string defTopId, DbCommand command, DbTransaction tran)
        {
            if (xInputReport.Descendants("cluster").Any(c => c.Element("remarksValue1")?.Value == "{ir_detail}"))
            {
                CreateReportTableDetail(topIdOrg, defTopId, command, xInputReport);
            }
            else
            {
                CreateReportTableDivide(topIdOrg, defTopId, command, tran);
            }
        }

        #endregion

        #region 取得処理

        /// <summary>
        /// 基の帳票定義IDを取得します。
        /// </summary>
        /// <param name="defTopId">帳票定義ID</param>
        /// <returns>基の帳票定義ID</returns>
        protected int GetDefTopOrg(int defTopId)
        {
            return (int)QueryScalar("SELECT def_top_org FROM def_top WHERE def_top_id = :def_top_id", defTopId);
        }

        /// <summary>
        /// 基の帳票定義IDが同じ帳票定義の、最大のリビジョン番号を取得します。
        /// </summary>
        /// <param name="defTopOrg">基の帳票定義ID</param>
        /// <returns>最大のリビジョン番号(なければ0)</returns>
        protected int GetMaxRevNo(int defTopOrg)
        {
            return (int)QueryScalar("SELECT COALESCE(MAX(rev_no), 0) FROM def_top WHERE def_top_org = :def_top_id", defTopOrg);
        }

        /// <summary>
        /// 帳票定義の承認権限(role_def_approve)があるかを判定します。
        /// </summary>
        /// <param name="userId">ユーザID</param>
        protected bool IsDefinisionApproveRole(string userId)
        {
            using (DataTable dt = ConMasUtility.GetGroupRole(ConnectionManager, userId))
            {
                return dt.Rows.Count > 0 && dt.Rows[0]["role_def_approve"] != DBNull.Value && Convert.ToInt32(dt.Rows[0]["role_def_approve"]) == 1;
            }
        }

        #endregion

        #region 内部処理

        private object QueryScalar(string sql, int defTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                if (tran != null && tran.Connection != null)
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                }
                else
                {
                    command.Connection = ConnectionManager.GetConnection();
                }
                command.CommandText = sql;
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// 上書き更新のトップ・シートの画像を一時ファイルへ移し、XMLからは除きます。
        /// </summary>
        private void StageImages(int defTopId)
        {
            XElement xTop = xInputReport.Element("top");
            AddTemporaryImageFile(Convert.FromBase64String(xTop.Element("thumbnail").Value), string.Format(tempTopThumbnail, defTopId));
            AddTemporaryImageFile(Convert.FromBase64String(xTop.Element("backgroundImage").Value), string.Format(tempTopBackgroundImage, defTopId));
            xTop.Element("thumbnail").Value = string.Empty;
            xTop.Element("backgroundImage").Value = string.Empty;
            foreach (var sht in xTop.Element("sheets").Elements("sheet"))
            {
                AddTemporaryImageFile(Convert.FromBase64String(sht.Element("thumbnail").Value), string.Format(tempSheetThumbnail, sht.Element("sheetNo").Value));
                AddTemporaryImageFile(Convert.FromBase64String(sht.Element("backgroundImage").Value), string.Format(tempSheetBackgroundImage, sht.Element("sheetNo").Value));
                sht.Element("thumbnail").Value = string.Empty;
                sht.Element("backgroundImage").Value = string.Empty;
            }
        }

        /// <summary>
        /// トップ情報の登録・更新パラメータを設定します。
        /// </summary>
        private void SetTopParams(DbCommand cmd, int defTopId, int defTopOrg)
        {
            XElement xTop = xInputReport.Element("top");
            string userId = page.AuthManager.UserInfo.UserId;
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_top_name", xTop.Element("defTopName")?.Value));
            cmd.Parameters.Add(DbFactory.CreateParameter("public_status", int.Parse(xTop.Element("publicStatus").Value)));
            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_count", xTop.Element("sheets").Elements("sheet").Count()));
            for (int i = 1; i <= 10; i++)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("top_remarks_name" + i, xTop.Element("remarksName" + i)?.Value));
                cmd.Parameters.Add(DbFactory.CreateParameter("top_remarks" + i, xTop.Element("remarksValue" + i)?.Value));
            }
            for (int i = 1; i <= 5; i++)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("system_key" + i, xTop.Element("systemKey" + i)?.Value));
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("server_version", xTop.Element("serverVersion")?.Value));
            cmd.Parameters.Add(DbFactory.CreateParameter("thumbnail_file", GetTemporaryImageFile(string.Format(tempTopThumbnail, defTopId))));
            cmd.Parameters.Add(DbFactory.CreateParameter("background_image_file", GetTemporaryImageFile(string.Format(tempTopBackgroundImage, defTopId))));
            cmd.Parameters.Add(DbFactory.CreateParameter("xml_data", xInputReport.ToString()));
            DefApproveInfo.AddCommandParam(cmd, userId, now);
            AddCommandParamUpdate(cmd);
        }

        /// <summary>
        /// 画像(バイナリ)をBase64で要素に設定します。
        /// </summary>
        private static void SetImage(XElement parent, string name, object value)
        {
            if (value == null || value == DBNull.Value) return;
            parent.SetElementValue(name, Convert.ToBase64String((byte[])value));
        }

        #endregion
    }
}
