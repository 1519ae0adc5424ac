using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// ライブラリ(帳票・定義)詳細処理の基底クラス
    /// </summary>
    /// <remarks>
    /// Rest引数 topId(1件) または topIds(カンマ区切り)、resultType を受け取り、
    /// queryFileName のクエリ XML の baseQuery/detail(トップ情報)と baseQuery/cluster(クラスター一覧)から
    /// &lt;conmas&gt;&lt;detailInfo&gt; を作成します。
    /// </remarks>
    public class LibraryDetailBase : BaseBiz
    {
        #region フィールド

        /// <summary>対象ページ</summary>
        protected ConMasPage targetPage;

        /// <summary>クエリXMLファイル名</summary>
        protected string queryFileName;

        /// <summary>トップID</summary>
        protected int topId;

        /// <summary>トップID一覧(topIds 指定時)</summary>
        protected List<int> topIds = new List<int>();

        /// <summary>結果の形式(2:トップノードセット)</summary>
        protected string ResultType { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 詳細情報を取得します。
        /// </summary>
        /// <param name="page">対象ページ</param>
        /// <returns>詳細情報</returns>
        public virtual XElement GetDetail(ConMasPage page)
        {
            targetPage = page;
            int result = ValidRestParameter();
            if (result != 0)
            {
                return CommonErrorGenerator.GenerateError(result);
            }
            extractRestParameter();
            return CreateDetailXml();
        }

        /// <summary>
        /// Rest引数をチェックします。
        /// </summary>
        /// <returns>0:正常、2:引数エラー</returns>
        protected int ValidRestParameter()
        {
            string id = targetPage.Request.Params["topId"];
            string ids = targetPage.Request.Params["topIds"];
            int tmp;
            if (string.IsNullOrEmpty(ids))
            {
                return int.TryParse(id, out tmp) ? 0 : 2;
            }
            return ids.Split(',').All(s => int.TryParse(s.Trim(), out tmp)) ? 0 : 2;
        }

        /// <summary>
        /// Rest引数を取り出します。
        /// </summary>
        protected void extractRestParameter()
        {
            topIds = new List<int>();
            string ids = targetPage.Request.Params["topIds"];
            if (!string.IsNullOrEmpty(ids))
            {
                topIds.AddRange(ids.Split(',').Select(s => int.Parse(s.Trim())));
                topId = topIds[0];
            }
            else
            {
                topId = int.Parse(targetPage.Request.Params["topId"]);
            }
            ResultType = targetPage.Request.Params["resultType"] ?? "1";
        }

        /// <summary>
        /// 現在の topId の詳細XMLを作成します。該当が無い場合は detailInfo の無い conmas を返します。
        /// </summary>
        /// <returns>&lt;conmas&gt;&lt;detailInfo&gt;…</returns>
        protected XElement CreateDetailXml()
        {
            XElement queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + queryFileName);
            XElement xConMas = new XElement("conmas");
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element("detail").Value;
                using (DataTable dtTop = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dtTop.Rows.Count == 0)
                    {
                        return xConMas;
                    }
                    XElement xDetail = RowToElement("detailInfo", dtTop.Rows[0]);
                    string auth = ConMasUtility.GetUrlSchemeAuthParam(this.ConnectionManager, targetPage.AuthManager.UserInfo);
                    xDetail.Add(new XElement("urlScheme", GetUrlScheme(topId.ToString())));
                    xDetail.Add(new XElement("urlSchemeAuth", GetUrlScheme(topId.ToString(), auth)));
                    xConMas.Add(xDetail);
                }

                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = queryXml.Element("baseQuery").Element("cluster").Value;
                using (DataTable dtCluster = CommandUtility.GetDataSet(command).Tables[0])
                {
                    XElement xClusters = new XElement("clusters");
                    foreach (DataRow row in dtCluster.Rows)
                    {
                        xClusters.Add(RowToElement("cluster", row));
                    }
                    xConMas.Element("detailInfo").Add(xClusters);
                }
                return ExtendMethod(xConMas, command);
            }
        }

        /// <summary>
        /// 行の各列を列名(キャメル形式)の要素にします。
        /// </summary>
        private static XElement RowToElement(string name, DataRow row)
        {
            return new XElement(name, row.Table.Columns.Cast<DataColumn>()
                .Select(c => new XElement(Regex.Replace(c.ColumnName, "_([a-z0-9])", m => m.Groups[1].Value.ToUpper()), row[c].ToString())));
        }

        #endregion

        #region 継承メソッド

        /// <summary>
        /// URLスキームを返します。
        /// </summary>
        /// <param name="topId">トップID</param>
        protected virtual string GetUrlScheme(string topId)
        {
            return ConMasUtility.GetUrlScheme();
        }

        /// <summary>
        /// 認証付きのURLスキームを返します。
        /// </summary>
        /// <param name="topId">トップID</param>
        /// <param name="auth">ユーザの権限</param>
        protected virtual string GetUrlScheme(string topId, string auth)
        {
            return ConMasUtility.GetUrlScheme(auth);
        }

        /// <summary>
        /// Xmlを拡張します(派生クラスで使用)
        /// </summary>
        protected virtual XElement ExtendMethod(XElement xConMas, DbCommand command)
        {
            return xConMas;
        }

        #endregion
    }
}
