/*
 * Builds the report XML that the web client loads, and keeps the report's per-sheet XML consistent
 * when sheets are copied or deleted. GetReportTop resolves a report id from either a topId
 * parameter or five system keys. It loads the report, or a definition-based copy of it, and
 * rejects locked reports. It then saves the full XML to a per-session temp file and returns it
 * without sheets, adding a thumbnail and any printer layout. The public entry points store the
 * request page in the page field before any helper reads that field's session or request values.
 * The private helpers map app ids to rep_top_id rows, patch cluster input parameters, drop
 * unneeded change reasons, load image sizes and rewrite targetCluster references.
 */
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using System.Configuration;
using System.IO;
using System.Data;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Biz
{
    public partial class ReportBiz : ReportBase
    {
        /// <summary>
        /// 外部キーから内部キー（起案書）の取得
        /// </summary>
        /// <param name="repTopAppId"></param>
        /// <returns></returns>
        private int GetRepTopIDInRepTopAppId(string repTopAppId)
        {
            // The using block disposes only the command. The connection comes from
            // ConnectionManager and is opened only when it is not already open, so it can be
            // shared with other calls.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.ConnectionManager.GetConnection();
                if (command.Connection.State != System.Data.ConnectionState.Open)
                {
                    command.Connection.Open();
                }
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_app_id", repTopAppId));

                StringBuilder sb = new StringBuilder();

                sb.Append(" SELECT");
                sb.Append("  rep_top_id");
                sb.Append(" FROM");
                sb.Append("  rep_top_app");
                sb.Append(" WHERE");
                sb.Append("  rep_top_app_id = :rep_top_app_id");



                command.CommandText = sb.ToString();
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    // Zero means "no mapping", so callers must treat 0 as not found. If several
                    // rows match, only the first is used.
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        // The value goes through ToString and int.Parse, so the column must hold
                        // an integer; a DBNull gives an empty string and int.Parse throws
                        // FormatException.
                        int repTopId = int.Parse(ds.Tables[0].Rows[0]["rep_top_id"].ToString());
                        Global.logger.Debug(string.Format("repTopID Found(repTopAppId={0} repTopID={1})", repTopAppId, repTopId));
                        return repTopId;
                    }
                }

            }


        }

        /// <summary>
        /// rep_top_app追加
        /// </summary>
        /// <param name="repTopAppId"></param>
        /// <returns></returns>
        private void InsertRepTopAppId(DbCommand command, int topId, string repTopAppId)
        {
            // The caller supplies the command and its connection. Parameters are cleared because
            // the same command may still carry parameters from an earlier statement.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_app_id", repTopAppId));
            // Registration and update columns get the same terminal, user and time, so a new row
            // starts with identical audit values. A missing "termId" session entry throws here on
            // ToString.
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", page.Session["termId"].ToString()));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", page.AuthManager.UserInfo.UserId));
            // Uses the class's now field rather than reading the clock, so this row's timestamps
            // match other writes that use the same field.
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", page.Session["termId"].ToString()));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", page.AuthManager.UserInfo.UserId));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

            StringBuilder sb = new StringBuilder();

            sb.Append(" INSERT INTO");
            sb.Append("  rep_top_app");
            sb.Append("  (");
            sb.Append("   rep_top_id");
            sb.Append("  ,rep_top_app_id");
            sb.Append("  ,sys_regist_term");
            sb.Append("  ,sys_regist_user");
            sb.Append("  ,sys_regist_time");
            sb.Append("  ,sys_update_term");
            sb.Append("  ,sys_update_user");
            sb.Append("  ,sys_update_time");
            sb.Append("  )");
            sb.Append(" VALUES");
            sb.Append("  (");
            sb.Append("   :rep_top_id");
            sb.Append("  ,:rep_top_app_id");
            sb.Append("  ,:sys_regist_term");
            sb.Append("  ,:sys_regist_user");
            sb.Append("  ,:sys_regist_time");
            sb.Append("  ,:sys_update_term");
            sb.Append("  ,:sys_update_user");
            sb.Append("  ,:sys_update_time");
            sb.Append("  )");




            command.CommandText = sb.ToString();
            // The row count is not checked; any database error propagates to the caller.
            command.ExecuteNonQuery();


        }

        /// <summary>
        /// 日跨りモードが未設定の場合、設定値コピー
        /// </summary>
        /// <param name="xSrcCluster"></param>
        /// <param name="xCluster"></param>
        private void PatchAcrossDayMode(XElement xSrcCluster, XElement xCluster)
        {
            // The patch runs only when the session platform is missing or is anything other than
            // "Windows".
            if (page.Session["platform"] == null || page.Session["platform"].ToString() != "Windows")
            {
                // All three conditions must hold: the cluster is of type Calculate, its
                // inputParameters mention AcrossDayMode=, and the source cluster's inputParameters
                // do not. A missing type or inputParameters element throws NullReferenceException.
                if (xCluster.Element("type").Value == "Calculate" && xCluster.Element("inputParameters").Value.IndexOf("AcrossDayMode=") > -1 && xSrcCluster.Element("inputParameters").Value.IndexOf("AcrossDayMode=") == -1)
                {
                    // Stays "0" unless a well-formed pair is found. For example,
                    // "XAcrossDayMode=1" passes the IndexOf test but never matches the key
                    // exactly.
                    string mode = "0";
                    foreach (string line in xCluster.Element("inputParameters").Value.Split(';'))
                    {
                        // The key must match exactly. For "A=1;AcrossDayMode=2;B=3", the second
                        // piece yields mode "2". A bare "AcrossDayMode=" splits into two parts and
                        // yields an empty mode.
                        if (line.Split('=').Count() > 1 && line.Split('=')[0] == "AcrossDayMode")
                        {
                            mode = line.Split('=')[1];
                            break;
                        }
                    }
                    string modeStr = "AcrossDayMode=" + mode;
                    // Adds a separator only when one is missing. "Digits=2" becomes
                    // "Digits=2;AcrossDayMode=2", while "Digits=2;" just gains "AcrossDayMode=2".
                    if (!xSrcCluster.Element("inputParameters").Value.EndsWith(";")) xSrcCluster.Element("inputParameters").Value = xSrcCluster.Element("inputParameters").Value + ";";
                    xSrcCluster.Element("inputParameters").Value += modeStr;
                }
            }
        }

        /// <summary>
        /// 変更理由のチェック
        /// </summary>
        /// <param name="xBeforeCluster"></param>
        /// <param name="xSrcCluster"></param>
        private void CheckedChangeReson(XElement xBeforeCluster, XElement xSrcCluster)
        {//変更理由が有効の場合、且つ変更理由入力値保持の場合

            //変更理由判定
            if (xInputReport.Element("top").Element("useChangeReason") != null && xInputReport.Element("top").Element("useChangeReason").Value == "1")
            {
                // Only reports whose top has useChangeReason "1" are checked, and only source
                // clusters that carry a non-empty changeReasonValue.
                if (xSrcCluster.Element("changeReasonValue") != null && !string.IsNullOrEmpty(xSrcCluster.Element("changeReasonValue").Value))
                {
                    // The value is assumed changed; only the default branch of the switch can
                    // prove otherwise and clear the reason.
                    bool changeFlag = true;   //値が変更される場合はtrue
                    // A before-cluster with no type keeps the reason untouched.
                    if (xBeforeCluster.Element("type") == null) return;
                    switch (xBeforeCluster.Element("type").Value)
                    {
                        // These computed or automatic types leave changeFlag true, so their change
                        // reason is always kept.
                        case "Calculate":
                        case "IfFunction":
                        case "TimeCalculate":
                        case "MCNCalculate":
                        case "Registration":
                        case "RegistrationDate":
                        case "LatestUpdate":
                        case "LatestUpdateDate":
                        case "Gps":
                        case "Action":
                            break;
                        default:
                            string befUser = string.Empty;
                            if (xBeforeCluster.Element("editUser") != null) befUser = xBeforeCluster.Element("editUser").Value;
                            string srcUser = string.Empty;
                            if (xSrcCluster.Element("editUser") != null) srcUser = xSrcCluster.Element("editUser").Value;

                            // A value counts as unchanged only if editUser matches and both
                            // editTime values parse and agree to the second. If either time is
                            // missing or unparseable, the reason is kept. Times that differ only
                            // in fractional seconds compare equal because the format drops them.
                            DateTime befTime;
                            DateTime srcTime;
                            if (xBeforeCluster.Element("editTime") != null && DateTime.TryParse(xBeforeCluster.Element("editTime").Value, out befTime) && xSrcCluster.Element("editTime") != null && DateTime.TryParse(xSrcCluster.Element("editTime").Value, out srcTime))
                            {
                                if (befUser == srcUser && befTime.ToString("yyyy/MM/dd HH:mm:ss") == srcTime.ToString("yyyy/MM/dd HH:mm:ss")) changeFlag = false;
                            }

                            break;
                    }
                    if (changeFlag == false)
                    {
                        //値の変更が発生していない場合、変更理由をクリア
                        xSrcCluster.Element("changeReasonValue").Remove();
                        // The log line requires sheetNo and clusterId elements on the source
                        // cluster.
                        Global.logger.Debug("clear changeReason sheetNo:" + xSrcCluster.Element("sheetNo").Value + " ClusterId:" + xSrcCluster.Element("clusterId").Value);
                    }
                }
            }

        }

        /// <summary>
        /// 起案書Id指定でクラスタ画像容量リスト取得
        /// </summary>
        /// <param name="repTopId"></param>
        private void GetImageLength(int repTopId)
        {
            // Replaces _ImageLengthList with one row per cluster on every sheet of the given top
            // id. The command is disposed afterwards, but the returned table is kept.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.ConnectionManager.GetConnection();
                StringBuilder sb = new StringBuilder();
                // COALESCE turns a null image_file into length 0, so clusters without an image
                // still get a numeric row.
                sb.Append("SELECT sh.rep_sheet_id, sh.rep_sheet_no, cl.cluster_id, COALESCE(LENGTH(cl.image_file),0) AS image_file_length");
                sb.Append(" FROM rep_sheet sh INNER JOIN rep_cluster cl ON sh.rep_sheet_id = cl.rep_sheet_id");
                sb.Append(" WHERE sh.rep_top_id = :top_id");
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", repTopId));
                command.CommandText = sb.ToString();
                // Because of the inner join, sheets with no clusters produce no rows.
                _ImageLengthList = CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// コピー増票のカーボン情報追加処理
        /// </summary>
        /// <param name="xReportXml">報告書XML</param>
        /// <param name="copySheetIdList">増票された起案書番号リスト</param>
        /// <param name="deleteSheetNoList">削除された起案書番号リスト</param>
        /// <param name="copyElementName">コピー対象要素(行情報/ページ情報/ピクチャ情報)</param>
        private void AddCopySheetCabon(XElement xReportXml, List<int> copySheetIdList
            , List<int> deleteSheetNoList, string copyElementName)
        {

            //コピー増票(XMLの作り直し)
            if (copySheetIdList != null && copySheetIdList.Count > 0)
            {
                // Copy phase. Each added sheet number names a sheet whose sheetNoOrg element holds
                // the number of the sheet it was copied from.
                foreach (int addSheetNo in copySheetIdList)
                {
                    // First throws InvalidOperationException if no sheet carries this number.
                    XElement xAddSheet = xReportXml.Element("top").Element("sheets").Elements("sheet")
                        .Where(child => child.Element("sheetNo").Value == addSheetNo.ToString()).First();
                    // コピー元起案書番号取得
                    string orgSheetNo = xAddSheet.Element("sheetNoOrg").Value;
                    // コピー元起案書番号以外のシート情報を走査しコピーデータ探索
                    foreach (XElement srcSheet in xReportXml.Element("top").Element("sheets").Elements("sheet")
                        .Where(child => child.Element("sheetNo").Value != orgSheetNo && child.Element("sheetNo").Value != addSheetNo.ToString()))
                    {
                        // クラスタ繰り返し
                        if (srcSheet.Element("clusters") != null && srcSheet.Element("clusters").Element("cluster") != null)
                        {
                            // 指定された要素にコピー要素(起案書番号/orgSheetNo)が含まれているクラスタを検索
                            // クラスタのループ
                            foreach (var row in srcSheet.Element("clusters").Elements("cluster")
                                .Where(child => child.Element(copyElementName) != null && child.Element(copyElementName).Element("targetCluster") != null && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                            {
                                // Clusters on other sheets that point at the original sheet gain a
                                // duplicate pointing at the new sheet. For example, sheet 5 copied
                                // from sheet 1: a cluster on sheet 2 with a targetCluster for
                                // sheet 1 gains one for sheet 5. A cluster is considered only when
                                // its first targetCluster has a sheetNo. Appended copies carry the
                                // new number, so this filter skips them even if the running
                                // enumeration reaches them.
                                foreach (var targetCluster in row.Element(copyElementName).Elements("targetCluster")
                                    .Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value == orgSheetNo))
                                {
                                    // クラスタをコピー
                                    var targetClusterCopy = new XElement(targetCluster);
                                    // 起案書番号を修正
                                    targetClusterCopy.Element("sheetNo").Value = addSheetNo.ToString();
                                    // 増票されたシートの方へ追加
                                    row.Element(copyElementName).Add(new XElement(targetClusterCopy));
                                } // [END] foreach (var targetCluster in row.Element(copyElementName).Elements("targetCluster")
                            } // [END] foreach (var row in srcSheet.Element("clusters").Elements("cluster")
                        } // [END] if (srcSheet.Element("clusters") != null && srcSheet.Element("clusters").Element("cluster") != null) 
                    } // [END] foreach (XElement srcSheet in xReportXml.Element("top").Element("sheets").Elements()

                    // 増票されたシートから対象要素に要素が含まれているクラスタがあるか
                    if (xAddSheet.Element("clusters") != null && xAddSheet.Element("clusters").Element("cluster") != null)
                    {
                        // 増票対象要素のクラスタにあるコピー要素を置き換える
                        foreach (var row in xAddSheet.Element("clusters").Elements("cluster")
                            .Where(child => child.Element(copyElementName) != null && child.Element(copyElementName).Element("targetCluster") != null && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                        {
                            //起案書番号の修正
                            foreach (var targetCluster in row.Element(copyElementName).Elements("targetCluster")
                                .Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value == orgSheetNo))
                            {
                                // Inside the copied sheet, references to the original sheet are
                                // renumbered so they point at the copy itself. This must run
                                // before the removal below, or those references would be deleted
                                // instead of kept.
                                targetCluster.Element("sheetNo").Value = addSheetNo.ToString();
                            }
                        }
                        // 増票対象要素のクラスタにあるコピー先が自分自身ではないコピー要素を削除する。
                        foreach (var row in xAddSheet.Element("clusters").Elements("cluster")
                            .Where(child => child.Element(copyElementName) != null && child.Element(copyElementName).Element("targetCluster") != null && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                        {
                            // Then every reference on the copied sheet to a different sheet is
                            // dropped. For example, targets for sheets 1 and 2 on sheet 5 become 5
                            // and 2, and only 5 remains. The Remove extension takes a snapshot
                            // first, so removing while filtering is allowed.
                            row.Element(copyElementName).Elements("targetCluster")
                                .Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value != addSheetNo.ToString()).Remove();
                        }

                    } // [END] if (xAddSheet.Element("clusters").Element("cluster") != null) 
                } // [END] foreach (int addSheetNo in copySheetIdList) 
            } // [END] if (copySheetIdList != null && copySheetIdList.Count > 0) 

            //増票ブロック内でコピーされていた場合、コピー要素を削除する
            if (deleteSheetNoList != null && deleteSheetNoList.Count > 0)
            {
                // Delete phase, run after the copy phase. Every targetCluster on any sheet that
                // points at a deleted sheet number is removed, including duplicates just added by
                // the copy phase.
                foreach (int delSheetNo in deleteSheetNoList)
                {
                    foreach (XElement xSheet in xReportXml.Element("top").Element("sheets").Elements("sheet"))
                    {
                        // Sheets without a clusters element are skipped; an empty clusters element
                        // simply yields no rows.
                        if (xSheet.Element("clusters") == null) continue;
                        //コピー対象要素のクラスタループ
                        foreach (var row in xSheet.Element("clusters").Elements("cluster")
                            .Where(child => child.Element(copyElementName) != null && child.Element(copyElementName).Element("targetCluster") != null && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                        {
                            row.Element(copyElementName).Elements("targetCluster")
                                .Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value == delSheetNo.ToString()).Remove();
                        }
                    }
                }
            }


        }

        /// <summary>
        /// 起案書情報取得
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public XElement GetReport(ConMasPage page)
        {
            // The copy flag is set only for the exact value "1". A missing or non-numeric topId
            // makes int.Parse throw.
            this.page = page;

            bool isCopy = false;
            if (page.Request.Params["copy"] != null && page.Request.Params["copy"] == "1") isCopy = true;

            return GetReportData(int.Parse(page.Request.Params["topId"]), true, true, isCopy);

        }

        /// <summary>
        /// 定義からの起案書情報取得
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public XElement MakeReportFromDefinition(ConMasPage page)
        {
            // Loads the definition for topId. Both repTopName and defTopName must exist in the
            // result, or the rename throws.
            this.page = page;
            //定義情報を名称以外すべて読み込む
            XElement xReturn = GetDefinitionData(int.Parse(page.Request.Params["topId"]), true, true, true, false, true, null);
            //起案書名を定義名に置き換え
            xReturn.Element("top").Element("repTopName").Value = xReturn.Element("top").Element("defTopName").Value;

            return xReturn;

        }

        /// <summary>
        /// 起案書情報取得
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public XElement GetReportTop(ConMasPage page)
        {
            Global.logger.Debug("GetReportTop___" + page.Request.Params["topId"]);
            this.page = page;
            // Background images are included by default. Only a value that parses as false,
            // case-insensitively, turns them off.
            if (!bool.TryParse(page.Request.Params["backgroundImage"], out needBackground)) needBackground = true;

            bool isCopy = false;
            if (page.Request.Params["copy"] != null && page.Request.Params["copy"] == "1") isCopy = true;

            string topId = string.Empty;
            ConMasUtility dbUtility = new ConMasUtility(this.ConnectionManager);

            // If any of the five system keys is non-empty, the id is looked up from those keys and
            // the topId parameter is ignored.
            if (!(string.IsNullOrEmpty(page.Request.Params["systemKey1"]) && string.IsNullOrEmpty(page.Request.Params["systemKey2"])
                && string.IsNullOrEmpty(page.Request.Params["systemKey3"]) && string.IsNullOrEmpty(page.Request.Params["systemKey4"])
                && string.IsNullOrEmpty(page.Request.Params["systemKey5"])))
            {
                Global.logger.Debug("systemKey1:" + page.Request.Params["systemKey1"]);
                Global.logger.Debug("systemKey2:" + page.Request.Params["systemKey2"]);
                Global.logger.Debug("systemKey3:" + page.Request.Params["systemKey3"]);
                Global.logger.Debug("systemKey4:" + page.Request.Params["systemKey4"]);
                Global.logger.Debug("systemKey5:" + page.Request.Params["systemKey5"]);
                topId = dbUtility.GetTopId(
                    page.Request.Params["systemKey1"],
                    page.Request.Params["systemKey2"],
                    page.Request.Params["systemKey3"],
                    page.Request.Params["systemKey4"],
                    page.Request.Params["systemKey5"],
                    false);

                // GetTopId's result selects the error: empty means no match, and the literal
                // "DUPLICATES" means more than one report matched.
                if (string.IsNullOrEmpty(topId))
                {
                    // "起案書情報データが存在しない"
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
                }
                else if (topId == "DUPLICATES")
                {
                    topId = string.Empty;
                    //"起案書情報データが複数存在"
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.SysDataDuplicate, "DATA DUPLICATES");
                }

            }
            else
            {
                // Without system keys, the id comes straight from the topId parameter.
                topId = page.Request.Params["topId"];
            }

            // Reached when neither system keys nor topId were supplied.
            if (string.IsNullOrEmpty(topId))
            {
                Global.logger.Debug("systemKey None.");
                return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
            }

            // A non-numeric topId throws FormatException here.
            int intTopId = int.Parse(topId);
            XElement xReturn = null;
            ReportCopy reportCopy = null;
            // Copy-report mode builds the reply from the definition that ReportCopy resolves for
            // the current revision. The same reportCopy is passed on to image saving; otherwise
            // the stored report is loaded, honoring the copy flag.
            if (page.Request.Params["copyReportMode"] != null && page.Request.Params["copyReportMode"] == "1")
            {
                //最新版を開いていても、標準版を開いていても、コピー報告書の場合、
                //起案書管理で現在開いているバージョンをコピーする機能。
                reportCopy = new ReportCopy(this.ConnectionManager, ReportCopy.CopyMode.CurrentRevision, intTopId);
                xReturn = GetDefinitionData(reportCopy.DefTopId, true, true, true, false, true, reportCopy);
            }
            else
            {
                //起案書情報取得
                xReturn = GetReportData(intTopId, true, true, isCopy);
            }

            // An error-only XML is passed through unchanged. A report whose top is marked locked
            // "1" becomes error 1010 carrying the lock holder's name.
            if (xReturn.Element("top") == null && xReturn.Element("error") != null)
            {
                return xReturn;
            }
            else if (xReturn.Element("top").Element("locked") != null && xReturn.Element("top").Element("locked").Value == "1")
            {
                return CommonErrorGenerator.GenerateError(1010, GetLockUserName(intTopId));
            }
            else
            {
                //本指標情報取得
                if (xReturn.Element("top").Element("useIdentification") == null) xReturn.Element("top").Add(new XElement("useIdentification", "0"));
                // A master value of "-1" keeps the report's own setting; any other value overrides
                // it. For example, a master value "1" forces "1" even if the report had "0".
                string useIdentification = dbUtility.GetMstCommonValue("IDENTIFICATION_SETTING", "ENABLE_IDENTIFICATION", string.Empty);
                if (useIdentification != "-1")
                {
                    //本指標指定が何らかの形で記録されていた場合は、強制設定
                    xReturn.Element("top").Element("useIdentification").Value = useIdentification;
                }

                //サーバにファイル出力
                xReturn.Save(ConfigurationManager.AppSettings["ClientSettings"] + string.Format("temp\\get_{0}.xml", page.Session.SessionID));

                //起案書（シート）関連の情報はここでは出力しない
                xReturn.Element("top").Element("sheets").RemoveAll();

                if (!needBackground)
                {
                    // Both fields are cleared here, but the thumbnail can still be refilled below
                    // when GetThumbnail returns bytes.
                    xReturn.Element("top").Element("backgroundImage").Value = string.Empty;
                    xReturn.Element("top").Element("thumbnail").Value = string.Empty;
                }

                //一時ディレクトリ初期化
                InitTemporaryImageDirectory();

                //各シートの背景画像を一時ディレクトリに保存
                SaveTemporarySheetsImage(int.Parse(topId), false, true, reportCopy);

                //サムネイル情報
                byte[] thumbnailByte = GetThumbnail(int.Parse(topId), "getData");
                // A null result leaves the thumbnail as it was, which is empty when background
                // images were turned off.
                if (thumbnailByte != null) xReturn.Element("top").Element("thumbnail").Value = Convert.ToBase64String(thumbnailByte);

                //プリンタ情報
                try
                {
                    // Printer layouts are looked up only when the interface\printer directory
                    // exists under ClientSettings. Any failure is logged, and the report is still
                    // returned without printers.
                    if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "interface\\printer"))
                    {
                        XElement xDef;
                        // The definition is loaded only to read its defTopId and defTopOrg.
                        XElement xDefCheck = GetDefinitionData(int.Parse(xReturn.Element("top").Element("defTopId").Value), false, false, false, false, false);

                        //定義TOPIDにあるプリンタを取得する
                        string pathname = ConfigurationManager.AppSettings["ClientSettings"] + string.Format("interface\\printer\\{0}.xml", xDefCheck.Element("top").Element("defTopId").Value);
                        // The printer file named after the definition id is preferred. The
                        // definition's defTopOrg file is tried only when that file is missing and
                        // defTopOrg differs from the id.
                        if (File.Exists(pathname))
                        {
                            xDef = XElement.Load(pathname);
                            xReturn.Element("top").Add(xDef.Element("top").Element("printers"));
                        }
                        else if (xDefCheck.Element("top").Element("defTopOrg") != null && xDefCheck.Element("top").Element("defTopOrg").Value != xDefCheck.Element("top").Element("defTopId").Value)
                        {
                            //取得出来ない場合、定義原版があるかを確認し、原版からプリンタを取得する（暫定対応）
                            pathname = ConfigurationManager.AppSettings["ClientSettings"] + string.Format("interface\\printer\\{0}.xml", xDefCheck.Element("top").Element("defTopOrg").Value);
                            if (File.Exists(pathname))
                            {
                                xDef = XElement.Load(pathname);
                                xReturn.Element("top").Add(xDef.Element("top").Element("printers"));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Global.logger.Error("Printer Layout Error.", ex);
                }


                // The reply holds the top-level report data without sheets; the sheets stay in the
                // saved session file.
                return xReturn;
            }

        }
    }
}
