/*
 * Builds report XML from a stored definition, checks whether the current user may create from it,
 * and unpacks uploaded zip archives. Both constructors load query text from a settings folder into
 * queryXml. GetDefinitionData runs a series of queries on one command: the definition XML with its
 * create permission, then labels, then references per sheet, then, if asked, cluster roles per
 * sheet. IsRoleCreate runs the same definition query but only reads the permission column.
 * ExtractZip swaps the caller's stream for one extracted entry and sets the caller's type to the
 * matching short name, keeping the opened archive in zipFiles.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;
using Ionic.Zip;
using Ionic.Zlib;
using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 帳票自動生成Biz
    /// </summary>
    /// <history>
    /// 2012/04/10 新規
    /// </history>
    public partial class AutoGenerateBiz : AutoGenerateBase
    {
        /// <summary> 報告書テーブル </summary>
        protected ReportTable reportTable;

        /// <summary>
        /// 報告書情報XML(ConMas独自レポート向け)
        /// </summary>
        protected XElement xSrcReport;


        /// <summary>
        /// 報告書情報にソート帳のタグを足した物
        /// </summary>
        public XElement xmlSortReportConMas = null;

        protected Dictionary<string, string> elementValueDictonary = null;

        /// <summary>
        /// zipファイル
        /// </summary>
        protected ZipFile zipFiles = null;

        protected bool needBackground = true;

        /// <summary>
        /// クラスター情報を現場で置き換えるかどうか
        /// </summary>
        bool isReplaceCluster = true;

        /// <summary>
        /// 言語 
        /// </summary>
        protected string _locale = string.Empty;

        protected string _type = string.Empty;

        /// <summary>
        /// ソート帳かどうか
        /// </summary>
        public Boolean _isSortReport = false;

        protected List<Top10Data> Top10List = null;

        private AutoNumberingOperator autoNumberingOperator = null;

        public List<SortreportImagePointer> ImageDataList = null;

        protected List<AmiVoiceMoveData> AmiVoiceMoveGrammarList = null;

        /// <summary>
        /// iOS upload時、クラスタを更新する自動計算ルール区分
        /// </summary>
        private String AutoCalculateType = "1";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AutoGenerateBiz()
        {
            // The settings value is joined to the file name as plain text with no separator added,
            // so it must end with one; for example "D:\conf\" gives "D:\conf\ReportBiz.xml".
            // XElement.Load throws if that file cannot be read.
            xmlFileName = "ReportBiz.xml";
            topIdSeqName = "rep_top_rep_top_id_seq";
            sheetIdSeqName = "rep_sheet_rep_sheet_id_seq";
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"]
                   + xmlFileName);
        }

        /// <summary>
        /// Same setup as the parameterless constructor, plus a request context taken from the
        /// caller.
        /// </summary>
        public AutoGenerateBiz(ConMasHttpContext httpContext)
        {
            xmlFileName = "ReportBiz.xml";
            topIdSeqName = "rep_top_rep_top_id_seq";
            sheetIdSeqName = "rep_sheet_rep_sheet_id_seq";
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"]
                   + xmlFileName);

            // A context already held by the field is kept; the argument is only stored when the
            // field is still null.
            if (this.httpContext == null)
            {
                this.httpContext = httpContext;
            }
        }

        /// <summary>
        /// 新規報告書作成時に元になる報告書の情報を元に報告書定義情報を作成します。
        /// </summary>
        /// <param name="topId">コピー元報告書ID</param>
        /// <returns>報告書定義情報</returns>
        protected XElement GetDefinitionData(int topId, bool clusterRoleSetting = false)
        {
            // Holds either the parsed definition or an error element, so a missing definition or
            // missing permission reaches the caller as XML rather than as an exception.
            XElement xRet;

            using (DbCommand command = DbFactory.CreateCommand())
            {

                // 報告書定義情報取得
                try
                {

                    // One command and connection serve every query below, so each query clears the
                    // parameter list before adding its own.
                    command.Connection = ConnectionManager.GetConnection();

                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                    // The same query text is used by IsRoleCreate, which reads only role_create
                    // from it.
                    command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("xmlData").Value;

                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        // An empty result gives error code 8 with a message.
                        if (ds.Tables[0].Rows.Count == 0)
                        {
                            xRet = CommonErrorGenerator.GenerateError(8, "definition not exist.");
                            return xRet;
                        }

                        // Only the first row is read; any later rows are ignored.
                        xRet = XElement.Parse(ds.Tables[0].Rows[0]["xml_data"].ToString());

                        // role_create is parsed as an int; 0 or less yields error code 3. Text
                        // that is not a number throws FormatException, which the catch below logs
                        // and throws again.
                        if (int.Parse(ds.Tables[0].Rows[0]["role_create"].ToString()) < 1)
                        {
                            xRet = CommonErrorGenerator.GenerateError(3);
                            return xRet;
                        }

                        // 作成情報初期化
                        xRet.Element("top").Element("registTime").Value = string.Empty;
                        // Creator and updater fields are blanked so the new report carries none of
                        // the source's values; the name elements are added when absent so the
                        // result always has them.
                        xRet.Element("top").Element("registUser").Value = string.Empty;
                        if (xRet.Element("top").Element("registUserName") == null)
                        {
                            xRet.Element("top").Add(new XElement("registUserName", string.Empty));
                        }
                        else
                        {
                            xRet.Element("top").Element("registUserName").Value = string.Empty;
                        }

                        xRet.Element("top").Element("updateTime").Value = string.Empty;
                        xRet.Element("top").Element("updateUser").Value = string.Empty;
                        if (xRet.Element("top").Element("updateUserName") == null)
                        {
                            xRet.Element("top").Add(new XElement("updateUserName", string.Empty));
                        }
                        else
                        {
                            xRet.Element("top").Element("updateUserName").Value = string.Empty;
                        }
                    }

                    // 報告書ラベル取得
                    xRet.Element("top").Element("labels").RemoveAll();

                    // The label query takes only top_id, so the user_id from the previous query
                    // must not remain.
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                    command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("label").Value;

                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        // Naming the set "labels" and the table "label" makes GetXml emit one
                        // label element per row, with a child per column, which is what
                        // Elements("label") picks out; no rows adds no labels.
                        ds.DataSetName = "labels";
                        ds.Tables[0].TableName = "label";

                        xRet.Element("top").Element("labels").Add(XElement.Parse(ds.GetXml()).Elements("label"));
                    }

                    // 報告書参照情報他取得
                    foreach (var xSheet in xRet.Element("top").Element("sheets").Elements("sheet"))
                    {
                        // 報告書参照情報取得
                        xSheet.Element("references").RemoveAll();

                        command.Parameters.Clear();
                        // defSheetId must be integer text or int.Parse throws. The references
                        // element is emptied first, so repeated calls do not pile up entries.
                        command.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(xSheet.Element("defSheetId").Value)));
                        command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("reference").Value;

                        using (DataSet ds = CommandUtility.GetDataSet(command))
                        {
                            ds.DataSetName = "references";
                            ds.Tables[0].TableName = "reference";

                            xSheet.Element("references").Add(XElement.Parse(ds.GetXml()).Elements("reference"));
                        }


                        // クラスター権限取得
                        if (!clusterRoleSetting)
                        {
                            // Without clusterRoleSetting each sheet gets only its references, and
                            // the readOnly values stay as stored in the definition.
                            continue;
                        }
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(xSheet.Element("defSheetId").Value)));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                        command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("clusterRole").Value;

                        using (DataSet ds = CommandUtility.GetDataSet(command))
                        {
                            // When the user has no role rows for this sheet, its clusters also
                            // keep their stored readOnly values.
                            if (!(ds.Tables[0].Rows.Count > 0))
                            {
                                continue;
                            }

                            ds.DataSetName = "clusterRoles";
                            ds.Tables[0].TableName = "clusterRole";

                            XElement x = XElement.Parse(ds.GetXml());

                            foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster"))
                            {
                                // A cluster becomes read only ("1") if any role row has the same
                                // clusterId text, otherwise "0". With roles for 3 and 7 and
                                // clusters 3, 5, 7 the results are 1, 0, 1. The match compares
                                // strings, so "03" does not match "3".
                                if (x.Elements("clusterRole").Where(role => role.Element("clusterId").Value == xCluster.Element("clusterId").Value).Count() > 0)
                                {
                                    xCluster.Element("readOnly").Value = "1";
                                }
                                else
                                {
                                    xCluster.Element("readOnly").Value = "0";
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any failure in the sequence is logged and thrown again, so the caller never
                    // receives a half-built definition.
                    Global.logger.Error("Make Report xml from Definition Error.", ex);
                    throw ex;
                }

                return xRet;
            }
        }

        /// <summary>
        /// Returns false only when a definition row exists and its role_create is 0 or less. No row
        /// at all gives true, unlike GetDefinitionData, which treats a missing row as an error; for
        /// example role_create 2 gives true and 0 gives false.
        /// </summary>
        private Boolean IsRoleCreate(int topId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    Boolean ret = false;
                    // Executuion of Query
                    command.Connection = ConnectionManager.GetConnection();

                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                    command.CommandText = queryXml.Element("baseQuery").Element("createData").Element("xmlData").Value;

                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            if (int.Parse(ds.Tables[0].Rows[0]["role_create"].ToString()) < 1)
                            {
                                return ret;
                            }
                        }
                    }
                    ret = true;

                    return ret;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// zipファイル展開用メソッド
        /// </summary>
        /// <param name="inputStream">展開対象ｓzipファイルのストリーム</param>
        /// <param name="type">展開するファイルのタイプ（ファイル名）</param>
        private void ExtractZip(ref Stream inputStream, ref string type)
        {
            // On return inputStream points at the extracted entry and type holds "csv",
            // "csvSimple" or "xml". An exception leaves type empty.
            try
            {
                // 渡されたファイルタイプを控えておく
                string tempType = type;
                // 後で再取得するので初期化
                type = string.Empty;

                // zipから取り出した実データをここに格納
                MemoryStream tempStream = new MemoryStream(); // using は使わない

                //ストリームが開いているのでopenしない
                // エンコードの取得
                Encoding enc = GetEncoding();
                // zipファイルの取得
                ReadOptions option = new ReadOptions();
                // GetEncoding supplies the encoding used to read entry names in the archive.
                option.Encoding = enc;
                // The archive is kept in the zipFiles field, so it is still referenced after this
                // method returns.
                zipFiles = ZipFile.Read(inputStream, option);

                // 展開
                if (tempType == APIBiz.FileType.csvZip.ToString())
                {
                    // csv
                    zipFiles.First(child => child.FileName.ToLower().EndsWith(".csv")).Extract(tempStream);
                    // Rewound to the start because extracting leaves the position at the end of
                    // the written data.
                    tempStream.Position = 0;
                    inputStream = tempStream;
                    if (inputStream != null) type = "csv";
                }
                else if (tempType == APIBiz.FileType.csvZipSimple.ToString())
                {
                    // csvSimple
                    zipFiles.First(child => child.FileName.ToLower().EndsWith(".csv")).Extract(tempStream);
                    tempStream.Position = 0;
                    inputStream = tempStream;
                    if (inputStream != null) type = "csvSimple";
                }
                else
                {
                    // xml
                    zipFiles.First(child => child.FileName.ToLower().EndsWith(".xml")).Extract(tempStream);
                    tempStream.Position = 0;
                    inputStream = tempStream;
                    if (inputStream != null) type = "xml";
                }
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
