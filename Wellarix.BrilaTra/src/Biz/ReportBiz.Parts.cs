using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票定義からの報告書XML作成、一時画像、クラスター・レイヤーの保存
    /// </summary>
    public partial class ReportBiz : ReportBase
    {
        /// <summary>
        /// 帳票定義から新しい報告書XMLを作ります。
        /// </summary>
        /// <param name="topId">帳票定義ID</param>
        /// <param name="clusterRoleSetting">クラスター権限(入力不可)を反映する</param>
        /// <param name="isAttach">参照資料を付ける</param>
        /// <param name="isBackground">背景画像・サムネイルをXMLに入れる</param>
        /// <param name="isName">登録者名・更新者名に操作ユーザーの名前を入れる(false は空)</param>
        /// <param name="isRoleCheck">作成権限を確認する(権限がなければエラー 3)</param>
        /// <param name="reportCopy">コピー元の報告書(値を写す)</param>
        /// <returns>報告書XML。定義がなければエラー 8</returns>
        protected XElement GetDefinitionData(int topId, bool clusterRoleSetting, bool isAttach, bool isBackground, bool isName, bool isRoleCheck, ReportCopy reportCopy = null)
        {
            XElement xRet;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("xmlData").Value;
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        return CommonErrorGenerator.GenerateError(8, "definition not exist.");
                    }
                    xRet = XElement.Parse(ds.Tables[0].Rows[0]["xml_data"].ToString());
                    if (isRoleCheck && int.Parse(ds.Tables[0].Rows[0]["role_create"].ToString()) < 1)
                    {
                        return CommonErrorGenerator.GenerateError(3);
                    }
                    // 報告書作成時のアクセス権の作り方(0:定義のとおり、1～3:参加グループから)
                    string mode = ds.Tables[0].Rows[0]["role_create_mode"].ToString();
                    roleCreateMode = string.IsNullOrEmpty(mode) ? "0" : mode;
                }

                // 作成情報初期化
                XElement xTop = xRet.Element("top");
                string userName = isName ? page.AuthManager.UserInfo.UserName : string.Empty;
                foreach (var name in new[] { "registTime", "registUser", "updateTime", "updateUser" })
                {
                    if (xTop.Element(name) == null) xTop.Add(new XElement(name));
                    xTop.Element(name).Value = string.Empty;
                }
                foreach (var name in new[] { "registUserName", "updateUserName" })
                {
                    if (xTop.Element(name) == null) xTop.Add(new XElement(name));
                    xTop.Element(name).Value = userName;
                }
                if (xTop.Element("repTopId") == null) xTop.Add(new XElement("repTopId"));
                xTop.Element("repTopId").Value = string.Empty;
                if (xTop.Element("repTopName") == null) xTop.Add(new XElement("repTopName", (string)xTop.Element("defTopName") ?? string.Empty));
                if (xTop.Element("editStatus") == null) xTop.Add(new XElement("editStatus", "0"));
                if (xTop.Element("locked") == null) xTop.Add(new XElement("locked", "0"));
                if (xTop.Element("readOnly") == null) xTop.Add(new XElement("readOnly", "0"));

                // 報告書ラベル取得
                if (xTop.Element("labels") == null) xTop.Add(new XElement("labels"));
                xTop.Element("labels").RemoveAll();
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("label").Value;
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    ds.DataSetName = "labels";
                    ds.Tables[0].TableName = "label";
                    xTop.Element("labels").Add(XElement.Parse(ds.GetXml()).Elements("label"));
                }

                // 背景画像・サムネイル
                if (isBackground)
                {
                    command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("topImage").Value;
                    using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        if (dt.Rows.Count > 0)
                        {
                            SetBase64(xTop, "thumbnail", dt.Rows[0]["thumbnail_file"]);
                            SetBase64(xTop, "backgroundImage", dt.Rows[0]["background_image_file"]);
                        }
                    }
                }

                foreach (var xSheet in xTop.Elements("sheets").Elements("sheet"))
                {
                    if (xSheet.Element("repSheetId") == null) xSheet.Add(new XElement("repSheetId"));
                    int defSheetId = int.Parse(xSheet.Element("defSheetId").Value);

                    // 報告書参照情報取得
                    if (xSheet.Element("references") == null) xSheet.Add(new XElement("references"));
                    xSheet.Element("references").RemoveAll();
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("sheet_id", defSheetId));
                    command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("reference").Value;
                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        ds.DataSetName = "references";
                        ds.Tables[0].TableName = "reference";
                        xSheet.Element("references").Add(XElement.Parse(ds.GetXml()).Elements("reference"));
                    }

                    if (isBackground)
                    {
                        command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("sheetImage").Value;
                        using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                        {
                            if (dt.Rows.Count > 0)
                            {
                                SetBase64(xSheet, "thumbnail", dt.Rows[0]["thumbnail_file"]);
                                SetBase64(xSheet, "backgroundImage", dt.Rows[0]["background_image_file"]);
                            }
                        }
                    }

                    // クラスター権限取得(権限のある組織のクラスターだけ入力可)
                    if (!clusterRoleSetting) continue;
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                    command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("clusterRole").Value;
                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        if (ds.Tables[0].Rows.Count == 0) continue;
                        var readOnlyIds = ds.Tables[0].Rows.OfType<DataRow>().Select(r => r["clusterId"].ToString()).ToList();
                        foreach (XElement xCluster in xSheet.Elements("clusters").Elements("cluster"))
                        {
                            if (xCluster.Element("readOnly") == null) xCluster.Add(new XElement("readOnly"));
                            xCluster.Element("readOnly").Value = readOnlyIds.Contains((string)xCluster.Element("clusterId")) ? "1" : "0";
                        }
                    }
                }
            }

            // 参照資料
            if (isAttach)
            {
                var baseBiz = (LocalReferenceListBiz)CreateBizInstance(typeof(LocalReferenceListBiz));
                XElement local = baseBiz.GetReportLibraryList(topId, LocalReferenceListBiz.DefRepMode.Def, page.AuthManager.UserInfo.UserId);
                if (xRet.Element("top").Element("localLabels") != null) xRet.Element("top").Element("localLabels").Remove();
                if (xRet.Element("top").Element("localFiles") != null) xRet.Element("top").Element("localFiles").Remove();
                if (local != null) xRet.Element("top").Add(local.Elements());
            }

            // コピー報告書は元の報告書の値を写す
            if (reportCopy != null)
            {
                reportCopy.CopyValues(xRet);
                if (reportCopy.SourceXml != null && reportCopy.SourceXml.Element("top").Element("repTopName") != null)
                    xRet.Element("top").Element("repTopName").Value = reportCopy.SourceXml.Element("top").Element("repTopName").Value;
            }
            return xRet;
        }

        private static void SetBase64(XElement parent, string name, object value)
        {
            if (parent.Element(name) == null) parent.Add(new XElement(name));
            parent.Element(name).Value = value is byte[] ? Convert.ToBase64String((byte[])value) : string.Empty;
        }

        /// <summary>
        /// 報告書のサムネイルを一時画像にします(定義IDが -1 なら保存済みの報告書、それ以外は定義のサムネイル)。
        /// </summary>
        protected void SaveTemporaryTopImage(int repTopId, int defTopId)
        {
            byte[] thumbnail = defTopId == -1 ? GetThumbnail(repTopId, "getData") : GetThumbnail(defTopId, "createData");
            if (thumbnail != null) AddTemporaryImageFile(thumbnail, string.Format(tempTopThumbnail, repTopId));
        }

        /// <summary>
        /// サムネイル取得(queryName: getData = 報告書、createData = 帳票定義)
        /// </summary>
        protected byte[] GetThumbnail(int topId, string queryName)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element(queryName).Element("topImage").Value;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0 || !(dt.Rows[0]["thumbnail_file"] is byte[])) return null;
                    return (byte[])dt.Rows[0]["thumbnail_file"];
                }
            }
        }

        /// <summary>
        /// 各シートの背景画像・サムネイル(・入力画像)を一時画像にします。
        /// </summary>
        /// <param name="topId">報告書ID(isDefinition のときは帳票定義ID)</param>
        /// <param name="isDefinition">帳票定義のシート画像を使う</param>
        /// <param name="withInputImage">報告書の入力画像も保存する</param>
        /// <param name="reportCopy">コピー報告書(コピー先の帳票定義のシート画像を使う)</param>
        protected void SaveTemporarySheetsImage(int topId, bool isDefinition, bool withInputImage, ReportCopy reportCopy = null)
        {
            bool fromDefinition = isDefinition || reportCopy != null;
            int id = reportCopy != null ? reportCopy.DefTopId : topId;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", id));
                command.CommandText = queryXml.Element("baseQuery").Element(fromDefinition ? "createData" : "getData").Element("sheetImages").Value;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string sheetNo = row["sheet_no"].ToString();
                        if (row["background_image_file"] is byte[]) AddTemporaryImageFile((byte[])row["background_image_file"], string.Format(tempSheetBackgroundImage, sheetNo));
                        if (row["thumbnail_file"] is byte[]) AddTemporaryImageFile((byte[])row["thumbnail_file"], string.Format(tempSheetThumbnail, sheetNo));
                        if (withInputImage && !fromDefinition && row["input_image_file"] is byte[])
                            AddTemporaryImageFile((byte[])row["input_image_file"], string.Format(tempSheetInputImage, sheetNo));
                    }
                }
            }
        }

        /// <summary>
        /// 報告書をロックしているユーザーの名前
        /// </summary>
        protected string GetLockUserName(int topId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element("other").Element("lockUser").Value;
                object name = command.ExecuteScalar();
                return name == null || name is DBNull ? string.Empty : name.ToString();
            }
        }

        /// <summary>
        /// 報告書に付けられるラベル(帳票定義の報告書ラベル)
        /// </summary>
        protected IEnumerable<MstLabelRep> GetLabelsOfReport(int topId)
        {
            var labels = new List<MstLabelRep>();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element("getData").Element("repLabel").Value;
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        labels.Add(new MstLabelRep
                        {
                            MstLabelId = Convert.ToInt32(row["mst_label_id"]),
                            LabelIconId = row["label_icon_id"] is DBNull ? (int?)null : Convert.ToInt32(row["label_icon_id"]),
                            LabelName = row["label_name"].ToString(),
                            UpperLabelId = row["upper_label_id"] is DBNull ? (int?)null : Convert.ToInt32(row["upper_label_id"]),
                            LabelIdPath = row["label_id_path"].ToString(),
                            DiplayNumber = row["display_number"] is DBNull ? (int?)null : Convert.ToInt32(row["display_number"]),
                        });
                    }
                }
            }
            return labels;
        }

        /// <summary>
        /// 新しいシートのクラスターを登録します(採番値表示クラスターは自動採番で書き込むので除く)。
        /// </summary>
        protected void InsertCluster(DbCommand command, XElement xSheet, XElement xSrcSheet)
        {
            if (xSheet.Element("clusters") == null) return;
            var list = new List<string>();
            foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster").OrderBy(cls => int.Parse(cls.Element("clusterId").Value)))
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse(xCluster.Element("clusterId").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_name", (string)xCluster.Element("name") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_type", xCluster.Element("type").Value));
                command.Parameters.Add(DbFactory.CreateParameter("input_parameter", (string)xCluster.Element("inputParameters") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("left_position", (string)xCluster.Element("left") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("right_position", (string)xCluster.Element("right") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("top_position", (string)xCluster.Element("top") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("bottom_position", (string)xCluster.Element("bottom") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("input_value", (string)xCluster.Element("value") ?? string.Empty));
                command.Parameters.Add(DbFactory.CreateParameter("display_value", (string)xCluster.Element("displayValue") ?? string.Empty));
                for (int i = 1; i <= 10; i++)
                {
                    command.Parameters.Add(DbFactory.CreateParameter("cluster_remarks" + i, (string)xCluster.Element("remarksValue" + i) ?? string.Empty));
                }
                foreach (var pair in new[] { "approver:approver", "approver_name:approverName", "approver_comment:approverComment", "approval_sign:approvalSignImage",
                    "applicant:applicant", "applicant_name:applicantName", "applicant_comment:applicantComment" })
                {
                    var names = pair.Split(':');
                    command.Parameters.Add(DbFactory.CreateParameter(names[0], (string)xCluster.Element(names[1]) ?? string.Empty));
                }
                command.Parameters.Add(DbFactory.CreateParameter("approver_date", DateOrNull((string)xCluster.Element("approvalDate"))));
                command.Parameters.Add(DbFactory.CreateParameter("applicant_date", DateOrNull((string)xCluster.Element("applicationDate"))));

                string columns = string.Empty;
                string values = string.Empty;
                AddCommandParamCluster(command, int.Parse(xSheet.Element("sheetNo").Value), xCluster, xSrcSheet, false, ref columns, ref values);
                AddCommandParamRegist(command);
                AddCommandParamUpdate(command);
                command.CommandText = string.Format(queryXml.Element("baseQuery").Element("cluster").Element("insert").Value, columns, values);
                command.ExecuteNonQuery();

                if (xCluster.Element("type").Value == "FreeDraw")
                {
                    UpdateClusterDrawImages(command, xSheet, xCluster);
                }
                if (reportTable != null) reportTable.AddCluster(xCluster, ref list);
            }
            if (list.Count > 0)
            {
                Util.ConMasUtility.WriteOtherFolder("investigation", xInputReport.Element("top").Element("repTopId").Value + ".log", string.Join(Environment.NewLine, list));
            }
        }

        private static object DateOrNull(string value)
        {
            DateTime date;
            return DateTime.TryParse(value, out date) ? (object)date : DBNull.Value;
        }

        /// <summary>
        /// クラスターの入力者・コメント・GPSなどと、一時画像があるときの画像列のパラメータを追加します。
        /// 一時画像がない画像列は変更しません(空の一時画像は画像の削除)。
        /// </summary>
        /// <param name="isUpdate">true: 更新文の "列 = :列" を columns に、false: 登録文の列名を columns、値を values に追加</param>
        protected void AddCommandParamCluster(DbCommand command, int sheetNo, XElement xCluster, XElement xSrcSheet, bool isUpdate, ref string columns, ref string values)
        {
            XElement xComment = xCluster.Element("comment");
            XElement xGps = xCluster.Element("gps");
            command.Parameters.Add(DbFactory.CreateParameter("edit_user", (string)xCluster.Element("editUser") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("edit_user_name", (string)xCluster.Element("editUserName") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("edit_time", DateOrNull((string)xCluster.Element("editTime"))));
            command.Parameters.Add(DbFactory.CreateParameter("comment_value", xComment == null ? string.Empty : (string)xComment.Element("value") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("comment_input_parameters", xComment == null ? string.Empty : (string)xComment.Element("inputParameters") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("gps_lat", xGps == null ? string.Empty : (string)xGps.Element("lat") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("gps_lon", xGps == null ? string.Empty : (string)xGps.Element("lon") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("gps_alt", xGps == null ? string.Empty : (string)xGps.Element("alt") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("verified", (string)xCluster.Element("verified") ?? string.Empty));
            command.Parameters.Add(DbFactory.CreateParameter("change_reason", (string)xCluster.Element("changeReason") ?? string.Empty));

            string clusterId = xCluster.Element("clusterId").Value;
            foreach (var file in new[] { new { Temp = tempClusterValueImage, Column = "image_file" }, new { Temp = tempClusterValueBinary, Column = "binary_file" } })
            {
                string fileName = string.Format(file.Temp, sheetNo, clusterId);
                if (!ExistsTemporaryImageFile(fileName)) continue;
                byte[] data = GetTemporaryImageFile(fileName);
                command.Parameters.Add(DbFactory.CreateParameter(file.Column, data == null || data.Length == 0 ? (object)DBNull.Value : data));
                if (isUpdate)
                {
                    columns += string.Format(", {0} = :{0}", file.Column);
                }
                else
                {
                    columns += ", " + file.Column;
                    values += ", :" + file.Column;
                }
            }
        }

        /// <summary>
        /// フリードロークラスターの描画画像(一時画像 tempClusterDrawImage_シート_クラスター_番号、1 から連番)を保存し直します。
        /// 一時画像がなければ保存済みの画像を残します。
        /// </summary>
        protected void UpdateClusterDrawImages(DbCommand command, XElement xSheet, XElement xCluster)
        {
            SaveDrawImages(command, "cluster", int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value),
                no => string.Format(tempClusterDrawImage, xSheet.Element("sheetNo").Value, xCluster.Element("clusterId").Value, no));
        }

        /// <summary>
        /// レイヤーの描画画像(一時画像 tempLayerDrawImage_シート_レイヤー_番号、1 から連番)を保存し直します。
        /// </summary>
        protected void UpdateLayerDrawImages(DbCommand command, XElement xSheet, XElement xLayer)
        {
            SaveDrawImages(command, "layer", int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xLayer.Element("layerNo").Value),
                no => string.Format(tempLayerDrawImage, xSheet.Element("sheetNo").Value, xLayer.Element("layerNo").Value, no));
        }

        private void SaveDrawImages(DbCommand command, string target, int repSheetId, int id, Func<int, string> tempName)
        {
            if (!ExistsTemporaryImageFile(tempName(1))) return;
            XElement queries = queryXml.Element("baseQuery").Element(target).Element("drawImage");
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            command.Parameters.Add(DbFactory.CreateParameter("id", id));
            command.CommandText = queries.Element("delete").Value;
            command.ExecuteNonQuery();
            for (int no = 1; ExistsTemporaryImageFile(tempName(no)); no++)
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("id", id));
                command.Parameters.Add(DbFactory.CreateParameter("draw_no", no));
                command.Parameters.Add(DbFactory.CreateParameter("image_file", GetTemporaryImageFile(tempName(no))));
                AddCommandParamSystem(command);
                command.CommandText = queries.Element("insert").Value;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// フリードローシート(RegistReportFreeDrawSheet で一時保存したシート情報とPDF・irfd)を報告書に保存します。
        /// </summary>
        protected void RegistReportFdSheet(DbCommand command, int repTopId)
        {
            if (ExistsTemporaryFile(tempFreeDrawSheetDeleteInfo))
            {
                foreach (var xSheet in GetTemporaryFile(tempFreeDrawSheetDeleteInfo).Elements("sheet"))
                {
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", repTopId));
                    command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_no", int.Parse(xSheet.Element("fdSheetNo").Value)));
                    command.CommandText = queryXml.Element("baseQuery").Element("fdSheet").Element("delete").Value;
                    command.ExecuteNonQuery();
                }
            }
            if (!ExistsTemporaryFile(tempFreeDrawSheetInfo)) return;
            XElement xInfo = GetTemporaryFile(tempFreeDrawSheetInfo);
            foreach (var xSheet in xInfo.Elements("sheet"))
            {
                int fdSheetNo = int.Parse(xSheet.Element("fdSheetNo").Value);
                byte[] pdf = GetTemporaryFdFile(string.Format(tempFreeDrawPdf, fdSheetNo));
                byte[] irfd = GetTemporaryFdFile(string.Format(tempFreeDrawIrfd, fdSheetNo));
                if (pdf == null && irfd == null) continue;
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", repTopId));
                command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_no", fdSheetNo));
                command.Parameters.Add(DbFactory.CreateParameter("sheet_index", xSheet.Element("sheetIndex") == null ? (object)DBNull.Value : int.Parse(xSheet.Element("sheetIndex").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("pdf_file", (object)pdf ?? DBNull.Value));
                command.Parameters.Add(DbFactory.CreateParameter("irfd_file", (object)irfd ?? DBNull.Value));
                AddCommandParamSystem(command);
                command.CommandText = queryXml.Element("baseQuery").Element("fdSheet").Element("upsert").Value;
                command.ExecuteNonQuery();
                if ((string)xSheet.Element("sheetIndex") == "0") isFirstSheetFD = true;
            }
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_id", repTopId));
            command.Parameters.Add(DbFactory.CreateParameter("fd_sheet_info", xInfo.ToString(SaveOptions.DisableFormatting)));
            command.CommandText = queryXml.Element("baseQuery").Element("fdSheet").Element("info").Value;
            command.ExecuteNonQuery();
        }
    }
}
