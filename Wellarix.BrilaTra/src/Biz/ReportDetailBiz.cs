/*
 * Builds the detail XML for a report and, on the way, strips clusters the current user may not
 * view. GetDetail checks the REST arguments, then either builds one detail document or, for
 * several top IDs with ResultType "2", gathers each one's detailInfo under a single conmas root.
 * Both paths go through CreateDetailXml, which reads the fields set here: targetPage, topId,
 * topIds and queryFileName. ExtendMethod overrides the base class hook and passes the XML to
 * RemoveNoReferCluster. That method runs its query on the caller's DbCommand, first to get the
 * user's groups and then to find the clusters to remove.
 */
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 帳票詳細処理
    /// </summary>
    public class ReportDetailBiz : LibraryDetailBase
    {
        #region フィールド

        /// <summary>XMLファイル名</summary>
        private const string XML_FILE_NAME = "ReportDetailBiz.xml";

        #endregion

        #region メソッド

        /// <summary>
        /// 詳細情報を取得します。
        /// </summary>
        /// <param name="page">対象ページ</param>
        /// <returns>詳細情報</returns>
        public new XElement GetDetail(ConMasPage page)
        {
            // targetPage must be set first, because validation and the later user lookup in
            // RemoveNoReferCluster both read it.
            targetPage = page;

            //Rest引数の取得、チェックを行う
            int result = ValidRestParameter();
            // Any nonzero code ends the request with an error document built from that code, and
            // no detail XML is made.
            if (result != 0)
            {
                return CommonErrorGenerator.GenerateError(result);
            }

            // These fields must be set before any CreateDetailXml call, since it reads them for
            // the query.
            extractRestParameter();
            queryFileName = XML_FILE_NAME;

            //トップノードセットのとき
            if (topIds.Count > 0 && ResultType == "2")
            {
                // The shared topId field is overwritten on each pass, so each CreateDetailXml call
                // builds the detail for that ID. After the loop topId holds the last ID.
                XElement xRoot = new XElement("conmas");
                foreach (int topIdNumber in topIds)
                {
                    topId = topIdNumber;
                    // Only the detailInfo child of each result is kept. If a result has none, Add
                    // receives null and adds nothing.
                    xRoot.Add(CreateDetailXml().Element("detailInfo"));
                }
                return xRoot;
            }
            else
            {
                // Used for every other case, including several top IDs when ResultType is not "2".
                // The whole generated document is returned.
                return CreateDetailXml();
            }
        }
        #endregion

        #region 継承メソッド

        /// <summary>
        /// 任意の文字列からランク化されたURLを返します。
        /// </summary>
        /// <param name="topId">トップID</param>
        /// <returns>ランク化されたURL</returns>
        protected override string GetUrlScheme(string topId)
        {
            // The URL is built by ConMasUtility from the top ID alone.
            return ConMasUtility.GetUrlSchemeReport(topId);
        }

        /// <summary>
        /// 任意の文字列からランク化されたURLを返します。
        /// </summary>
        /// <param name="topId">トップID</param>
        /// <param name="auth">ユーザの権限</param>
        /// <returns>ランク化されたURL</returns>
        protected override string GetUrlScheme(string topId, string auth)
        {
            // The same as the one-argument overload, but the user's authority is passed on as
            // well.
            return ConMasUtility.GetUrlSchemeReport(topId, auth);
        }

        /// <summary>
        /// Xmlを拡張します
        /// </summary>
        /// <param name="xConMas">Xml</param>
        /// <param name="command">コマンド</param>
        /// <returns>拡張したXml</returns>
        protected override XElement ExtendMethod(XElement xConMas, DbCommand command)
        {
            // Removing the clusters is the only change this hook makes.
            xConMas = RemoveNoReferCluster(xConMas, command);
            return xConMas;
        }
        #endregion

        #region 内部メソッド

        /// <summary>
        /// 不要要素を削除します
        /// </summary>
        /// <param name="xConMas">Xml</param>
        /// <param name="command">コマンド</param>
        /// <returns>不要要素を削除したXml</returns>
        private XElement RemoveNoReferCluster(XElement xConMas, DbCommand command)
        {
            // If the detailInfo/clusters/cluster path is missing, there is nothing to filter, so
            // the database is not queried.
            if (NotExistsXMLElement(xConMas, "detailInfo", "clusters", "cluster"))
            {
                return xConMas;
            }

            // The group IDs are read through the same command, which is then reused for the main
            // query.
            string userId = targetPage.AuthManager.UserInfo.UserId;
            IList<string> groupIds = GetGroupsByUser(command, userId);
            // This returns each cluster of the report that has at least one rep_cluster_refer row
            // and at least one rep_cluster_role row, yet has no row in either table for any of the
            // user's groups. Those are the restricted clusters the user is not granted, and the
            // code below removes them.
            string sql = @"
                SELECT rep_sheet.rep_sheet_no
                     , rep_cluster.cluster_id
                  FROM rep_sheet
                       INNER JOIN rep_cluster
                               ON rep_sheet.rep_sheet_id = rep_cluster.rep_sheet_id
                 WHERE rep_sheet.rep_top_id = :rep_top_id
                       AND
                       (
                           EXISTS
                           (
                               SELECT rep_sheet_id
                                    , cluster_id
                                 FROM (
                                          SELECT rep_sheet_id
                                               , cluster_id
                                            FROM rep_cluster_refer
                                      ) AS rep_cluster_authorized
                                WHERE rep_cluster.rep_sheet_id = rep_cluster_authorized.rep_sheet_id
                                      AND rep_cluster.cluster_id = rep_cluster_authorized.cluster_id
                           )
                           AND EXISTS
                           (
                               SELECT rep_sheet_id
                                    , cluster_id
                                 FROM (
                                          SELECT rep_sheet_id
                                               , cluster_id
                                            FROM rep_cluster_role
                                      ) AS rep_cluster_authorized
                                WHERE rep_cluster.rep_sheet_id = rep_cluster_authorized.rep_sheet_id
                                      AND rep_cluster.cluster_id = rep_cluster_authorized.cluster_id
                           )
                           AND NOT EXISTS
                           (
                               SELECT rep_sheet_id
                                    , cluster_id
                                    , group_id
                                 FROM (
                                          SELECT rep_sheet_id
                                               , cluster_id
                                               , group_id
                                            FROM rep_cluster_refer
                                           UNION ALL
                                          SELECT rep_sheet_id
                                               , cluster_id
                                               , group_id
                                            FROM rep_cluster_role
                                      ) AS rep_cluster_authorized
                                WHERE rep_cluster.rep_sheet_id = rep_cluster_authorized.rep_sheet_id
                                      AND rep_cluster.cluster_id = rep_cluster_authorized.cluster_id
                                      AND rep_cluster_authorized.group_id IN ({group_ids})
                           )
                       )
            ";

            // With two groups the names are ":group_id0, :group_id1", and they fill the IN list.
            List<string> groupParamNames = new List<string>();
            for (int i = 0; i < groupIds.Count; i++)
            {
                groupParamNames.Add(":group_id" + i);
            }
            // With no groups the list becomes IN (NULL), which never matches. NOT EXISTS is then
            // true, so every restricted cluster is returned and removed.
            sql = sql.Replace("{group_ids}", groupParamNames.Count > 0 ? string.Join(", ", groupParamNames) : "NULL");

            command.CommandText = sql;
            // Parameters left from the earlier group query on this command are dropped before the
            // new ones are bound.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
            for (int i = 0; i < groupIds.Count; i++)
            {
                command.Parameters.Add(DbFactory.CreateParameter("group_id" + i, groupIds[i]));
            }

            using (DataTable dtResult = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow row in dtResult.Rows)
                {
                    // Values are compared as text, sheetNo to rep_sheet_no and clusterId to
                    // cluster_id. Every matching cluster is removed, duplicates included.
                    if (xConMas.Element("detailInfo").Element("clusters").Elements("cluster").Any(cluster => cluster.Element("sheetNo").Value == row["rep_sheet_no"].ToString() && cluster.Element("clusterId").Value == row["cluster_id"].ToString()))
                        xConMas.Element("detailInfo").Element("clusters").
                            Elements("cluster").
                            Where(cluster => cluster.Element("sheetNo").Value == row["rep_sheet_no"].ToString() && cluster.Element("clusterId").Value == row["cluster_id"].ToString()).
                            Remove();
                }
            }

            return xConMas;
        }

        /// <summary>
        /// XMLに指定された要素が有るかを確認します。
        /// </summary>
        /// <param name="xml"> Xml情報 </param>
        /// <param name="descendants"> 確認対象 </param>
        /// <returns> XMLに指定された要素が無い場合:true、有る場合:false </returns>
        private bool NotExistsXMLElement(XElement xml, params string[] descendants)
        {
            // A null document counts as missing the path.
            if (xml == null)
            {
                return true;
            }
            XElement xTmp = xml;
            // The path is walked one level at a time, following only the first child with each
            // name. Any missing level returns true.
            foreach (string target in descendants)
            {
                if (xTmp.Element(target) == null)
                {
                    return true;
                }
                xTmp = xTmp.Element(target);
            }
            return false;
        }

        /// <summary>
        /// ユーザー所属グループID値を取得します。
        /// </summary>
        /// <param name="command">command情報</param>
        /// <param name="userId">ユーザーID</param>
        /// <returns>ユーザー所属グループID値一覧</returns>
        private IList<string> GetGroupsByUser(DbCommand command, string userId)
        {
            // This may stay empty if the user belongs to no group, and the caller handles that
            // case with its NULL list.
            IList<string> groupIds = new List<string>();

            using (DataTable dtGroupIds = ConMasUtility.GetGroupAffiation(command, userId))
            {
                foreach (DataRow row in dtGroupIds.Rows)
                {
                    // IDs are kept as strings and bound later as parameters.
                    groupIds.Add(row["group_id"].ToString());
                }
            }
            return groupIds;
        }
        #endregion
    }
}
