/*
 * Reads report-definition clusters from the database and matches each one against the definition's
 * stored XML. It validates a cluster's input value by its type, checks fonts, replaces characters
 * that are not allowed in file names, base64-encodes image streams, parses semicolon-separated
 * key=value parameter strings, formats time values, and cleans up a temp folder. Both
 * GetClusterData overloads build a WHERE fragment and pass it to GetCluster, which runs two
 * queries with the same fragment. ValidCluster changes and returns the same ClusterData object.
 * TemporaryDirectory finds the temp folder through an app setting and reads the retention period
 * from mst_common. DisposeOfGarbage then deletes expired files first and empty folders after them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using Ionic.Zip;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Text;
using Wellarix.BrilaTra.Common;
using System.Text.RegularExpressions;
using System.Configuration;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Stateless static helpers. Every method either returns a value or changes only the objects
    /// passed to it.
    /// </summary>
    public class ReportUtils
    {
        #region 列挙型
        /// <summary>
        /// ValidCluster stores these as ToString() names in ClusterData.ErrorMessage, so callers
        /// see the member name, not the number. Renaming a member changes the message key they
        /// receive.
        /// </summary>
        public enum ErrorType
        {
            ErrorWrongDefId,
            ErrorWrongSheetNo,
            ErrorUnExsistDef,
            ErrorMaxLengthOver,
            ErrorNumeric,
            ErrorInteger,
            ErrorMinimum,
            ErrorMaximum,
            ErrorDateFormat,
            ErrorTimeFormat,
            ErrorCsvOpen,
            ErrorCsvRead,
            ErrorXmlLoad,
            ErrorXmlWrong,
            ErrorSelectedItem,
            ErrorCsvRow,
            ErrorNoneImage /* 画像が存在しない */,
            ErrorNoneCsv,
            ErrorNoneXml,
            ErrorExpand,
            ErrorXmlElementWrong,
            ErrorRoleCreate,
            ErrorNoneAutoGen,
            ErrorNoneClusterAutoGen,
            ErrorPdfFileName,
            ErrorPdfPageInfo,
            ErrorPdfObject,
            ErrorReportOver,
            ErrorNotEntry,
            ErrorNotEditableKeypadMode /* 編集不可の数値キーパッドモード */,
            ErrorVerified /* 検証済みでデフォルト値を使用 */,
        }
        #endregion

        #region 定数
        // 工程出力対象取得SQL
        private const string QUERY_GET_DEF_XML = "SELECT top.xml_data FROM def_top top LEFT JOIN def_sheet she ON top.def_top_id = she.def_top_id WHERE 1=1 {0}";

        // クラスター情報取得SQL
        private const string QUERY_GET_DEF_CLUSTER =
                                 @" SELECT  top.def_top_id ,top.def_top_name ,top.auto_gen ,she.def_sheet_id ,she.def_sheet_no ,clu.cluster_id ,clu.cluster_name ,clu.input_parameter ,clu.cluster_type FROM  def_top top LEFT JOIN def_sheet she ON top.def_top_id = she.def_top_id              LEFT JOIN def_cluster clu ON  she.def_sheet_id = clu.def_sheet_id WHERE     1=1 {0}";
        #endregion

        #region 関数
        /// <summary>
        /// クラスター情報を取得
        /// </summary>
        /// <param name="connectionManager">DBコネクションクラス</param>
        /// <param name="defTopId">工程</param>
        /// <returns>クラスター情報のコレクション</returns>
        public static List<ClusterData> GetClusterData(ConnectionManager connectionManager, int defTopId)
        {
            // Appends " AND top.def_top_id = N" after "WHERE 1=1". For example, defTopId 5
            // produces "WHERE 1=1  AND top.def_top_id = 5". Because the value is an int, the
            // fragment holds only digits and an optional minus sign.
            try
            {
                return GetCluster(connectionManager, " AND top.def_top_id = " + defTopId.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// クラスター情報を取得
        /// </summary>
        /// <param name="connectionManager">DBコネクションクラス</param>
        /// <param name="defTopId">工程</param>
        /// <param name="defSheetId">シートID</param>
        /// <returns>クラスター情報のコレクション</returns>
        public static List<ClusterData> GetClusterData(ConnectionManager connectionManager, int defTopId, int defSheetId)
        {
            try
            {
                // Both queries join def_sheet under the alias she. That is why the extra
                // she.def_sheet_id filter is valid in the XML query as well as in the cluster
                // query.
                return GetCluster(connectionManager, " AND top.def_top_id = " + defTopId.ToString() + " AND she.def_sheet_id = " + defSheetId.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// クラスター情報取得関数
        /// </summary>
        /// <param name="connectionManager">DBコネクションクラス</param>
        /// <param name="where">検索条件（句）</param>
        /// <returns>クラスター情報（オブジェクト）</returns>
        private static List<ClusterData> GetCluster(ConnectionManager connectionManager, string where)
        {
            // Two steps. First it loads the definition XML, then it loads the joined
            // top/sheet/cluster rows with the same WHERE fragment. Each row becomes one
            // ClusterData, and IsExternal is filled from the matching sheet and cluster elements
            // in the XML.
            try
            {
                // This list is returned empty when the first query finds no rows or the XML column
                // is null or empty.
                List<ClusterData> clusterDatas = new List<ClusterData>();
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = connectionManager.GetConnection();
                    // Only row 0, column 0 (xml_data) is read. The filter selects one def_top_id,
                    // so every joined row carries that top's XML, and one row is enough.
                    cmd.CommandText = string.Format(QUERY_GET_DEF_XML, where);

                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // A DBNull value turns into an empty string through ToString(), so a
                            // missing XML returns the empty list before the cluster query runs.
                            if (String.IsNullOrEmpty(dt.Rows[0][0].ToString()))
                            {
                                return clusterDatas;
                            }

                            // Malformed XML makes XElement.Parse throw. The catch below passes the
                            // exception on to the caller.
                            XElement xmlSheets = XElement.Parse(dt.Rows[0][0].ToString());

                            // These live outside the row loop on purpose. sheet is kept from one
                            // row to the next while rows share a sheet number.
                            XElement sheet = null;
                            XElement cluster = null;

                            if (dt.Rows.Count > 0)
                            {
                                // The same command object gets new text. The same where fragment
                                // keeps both result sets limited to the same top and sheet.
                                cmd.CommandText = string.Format(QUERY_GET_DEF_CLUSTER, where);
                                using (DataTable dtCluster = CommandUtility.GetDataSet(cmd).Tables[0])
                                {
                                    // Holds the previous row's sheet number as text. It starts
                                    // empty, so the first row always triggers a sheet lookup.
                                    string bfSheetNo = string.Empty;

                                    foreach (DataRow row in dtCluster.Rows)
                                    {
                                        ClusterData clusterData = new ClusterData();

                                        // def_top_id comes from the left side of the joins, so it
                                        // is always present. int.Parse would throw on an empty
                                        // value.
                                        clusterData.TopId = int.Parse(row["def_top_id"].ToString());
                                        clusterData.TopName = row["def_top_name"].ToString();
                                        // The LEFT JOINs can leave sheet and cluster columns null.
                                        // DBNull.ToString() is empty, so these become -1. A top
                                        // with no sheets yields a single row with SheetId, SheetNo
                                        // and ClusterId all set to -1.
                                        clusterData.SheetId = string.IsNullOrEmpty(row["def_sheet_id"].ToString()) ? -1 : int.Parse(row["def_sheet_id"].ToString());
                                        clusterData.SheetNo = string.IsNullOrEmpty(row["def_sheet_no"].ToString()) ? -1 : int.Parse(row["def_sheet_no"].ToString());
                                        clusterData.ClusterId = string.IsNullOrEmpty(row["cluster_id"].ToString()) ? -1 : int.Parse(row["cluster_id"].ToString());
                                        clusterData.Name = row["cluster_name"].ToString();
                                        clusterData.Type = row["cluster_type"].ToString();
                                        clusterData.InputParameter = row["input_parameter"].ToString();
                                        // The value is compared as the text "1". Any other value,
                                        // including null, leaves IsAutoGen as it was set by
                                        // ClusterData.
                                        if (row["auto_gen"].ToString() == "1")
                                        {
                                            clusterData.IsAutoGen = true;
                                        }

                                        // 同じシート番号でクラスタリングを行わない
                                        if (bfSheetNo != clusterData.SheetNo.ToString())
                                        {
                                            // Reset before each new lookup, so a sheet number
                                            // missing from the XML does not inherit the previous
                                            // sheet. The path is root/top/sheets/sheet, matched on
                                            // the sheetNo child text. If a number repeats, the
                                            // first match is used.
                                            sheet = null;
                                            if (xmlSheets.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == clusterData.SheetNo.ToString()).Count() > 0)
                                                sheet = xmlSheets.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == clusterData.SheetNo.ToString()).First();
                                        }

                                        // Rows whose sheet is not in the XML keep IsExternal at
                                        // its ClusterData value. The lookup reruns whenever the
                                        // number changes, so row order affects only how many
                                        // lookups run.
                                        if (sheet != null)
                                        {
                                            if (sheet.Element("clusters") != null && sheet.Element("clusters").Elements().Count() > 0)
                                            {
                                                // Matches on the clusterId element text against
                                                // ClusterId. A cluster without a clusters element,
                                                // or without a match, is left without IsExternal.
                                                if (sheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == clusterData.ClusterId.ToString()).Count() > 0)
                                                {
                                                    cluster = sheet.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == clusterData.ClusterId.ToString()).First();
                                                    if (cluster.Element("external") != null)
                                                    {
                                                        // The raw text of the external element is stored
                                                        // as-is. It is not parsed to a bool.
                                                        clusterData.IsExternal = cluster.Element("external").Value;
                                                    }
                                                }
                                            }
                                        }

                                        // Stored as text so it compares directly with the next
                                        // row's SheetNo.ToString().
                                        bfSheetNo = clusterData.SheetNo.ToString();

                                        clusterDatas.Add(clusterData);
                                    }
                                }
                            }
                        }
                    }

                    // One entry per joined row, in the order the database returns them.
                    return clusterDatas;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 帳票設計登録のクラスターの存在チェック
        /// </summary>
        /// <param name="clusterDatas">クラスター情報のコレクション</param>
        /// <returns>検証後のクラスター情報のコレクション</returns>
        public static List<ClusterData> ValidCluster(List<ClusterData> clusterDatas)
        {
            // Each cluster is changed in place by the single-cluster overload, and the same list
            // is returned. It uses that overload's defaults, with defaultMode "" and isCheckImage
            // false. As a result, the verified-default checks and the image checks never fire from
            // this path.
            try
            {
                ClusterParameter clusterParameter = new ClusterParameter();

                foreach (ClusterData clusterData in clusterDatas)
                {
                    ValidCluster(clusterData);
                }

                return clusterDatas;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Validates one cluster by its Type. The first rule that fails sets IsError, sets
        /// ErrorMessage to an ErrorType name or a resource string, sometimes puts the limit into
        /// ErrorMessageSupply, and returns at once. The mobile display checks run last and apply to
        /// any type whose branch passed. A cluster that passes comes back with IsError untouched.
        /// defaultMode "2" together with Verified "1" turns on the checks that reject a verified
        /// cluster that has a default set.
        /// </summary>
        public static ClusterData ValidCluster(ClusterData cluster, string defaultMode = "", bool isCheckImage = false, ZipFile zipFiles = null)
        {
            try
            {
                ClusterParameter clusterParameter = new ClusterParameter();
                // The MaxLength, Minimum, Maximum, DefaultText, Default, Selected, SelectItems,
                // TimeFormat and IsUseKeyboard values read below come from this object after it is
                // given the cluster's InputParameter string.
                clusterParameter.getParameterValid(cluster.InputParameter);

                //[入力パラメータのMaxLength属性で設定した桁数を超える文字列]
                if (cluster.Type == "Handwriting" || cluster.Type == "KeyboardText")
                {
                    if (!String.IsNullOrEmpty(cluster.InputValue))
                    {
                        // A MaxLength of 0 or less means no limit. With MaxLength 10 and a
                        // 12-character input, ErrorMaxLengthOver is set and the supply text is
                        // "10".
                        if (clusterParameter.MaxLength > 0)
                        {
                            if (cluster.InputValue.Length > clusterParameter.MaxLength)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorMaxLengthOver.ToString();
                                cluster.ErrorMessageSupply = clusterParameter.MaxLength.ToString();
                                return cluster;
                            }
                        }
                    }

                    // This runs even when InputValue is empty. Handwriting never reaches it,
                    // because only KeyboardText with a non-empty DefaultText is rejected as
                    // ErrorVerified.
                    if (cluster.Type == "KeyboardText" && cluster.Verified == "1" && defaultMode == "2")
                    {
                        if (!String.IsNullOrEmpty(clusterParameter.DefaultText))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorVerified.ToString();
                            return cluster;
                        }
                    }
                }
                //[数値の場合以下をチェック]
                //　入力値が数値に変換できない(浮動小数点数を含む)
                //　入力値がInputParametersのMinimum属性で設定した数未満
                //　入力値がInputParametersのMaximum属性で設定した数超過
                else if (cluster.Type == "Numeric"
                    || cluster.Type == "InputNumeric"
                    || cluster.Type == "Calculate"
                    || cluster.Type == "NumberHours")
                {
                    if (!String.IsNullOrEmpty(cluster.InputValue))
                    {
                        // This is a case-insensitive substring match on the raw InputParameter
                        // string, not a lookup through clusterParameter. It fires only when a
                        // value was entered.
                        if (Regex.IsMatch(cluster.InputParameter, "KeypadMode=2", RegexOptions.IgnoreCase))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorNotEditableKeypadMode.ToString();
                            return cluster;
                        }

                        // Uses the current culture, so "12.5" parses where the decimal point is
                        // ".", and "abc" fails with ErrorNumeric.
                        decimal ret = 0;
                        //Decimalに変換できる事
                        if (!decimal.TryParse(cluster.InputValue, out ret))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorNumeric.ToString();
                            return cluster;
                        }
                        //最小値チェック
                        if (clusterParameter.Minimum > 0)
                        {
                            // The minimum is enforced only when it is above 0, so a minimum of 0
                            // or below is never checked. With Minimum 5 and input "3",
                            // ErrorMinimum is set with supply "5". decimal.Parse cannot fail here
                            // because TryParse already succeeded.
                            if (decimal.Parse(cluster.InputValue) < (decimal)clusterParameter.Minimum)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorMinimum.ToString();
                                cluster.ErrorMessageSupply = clusterParameter.Minimum.ToString();
                                return cluster;
                            }
                        }

                        // Same rule as the minimum. With Maximum 100 and input "150", ErrorMaximum
                        // is set with supply "100".
                        if (clusterParameter.Maximum > 0)
                        {
                            if (decimal.Parse(cluster.InputValue) > (decimal)clusterParameter.Maximum)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorMaximum.ToString();
                                cluster.ErrorMessageSupply = clusterParameter.Maximum.ToString();
                                return cluster;
                            }
                        }
                        // When a TimeFormat is set, NumberHours also needs a whole number. For
                        // example, "1.5" passes the decimal checks but fails here with
                        // ErrorInteger.
                        if (cluster.Type == "NumberHours")
                        {
                            if (!String.IsNullOrEmpty(clusterParameter.TimeFormat))
                            {
                                int result = 0;
                                if (!int.TryParse(cluster.InputValue, out result))
                                {
                                    cluster.IsError = true;
                                    cluster.ErrorMessage = ReportUtils.ErrorType.ErrorInteger.ToString();
                                    return cluster;
                                }
                            }
                        }
                    }

                    // Only the Numeric type gets this verified-default check. It runs even when no
                    // value was entered.
                    if (cluster.Type == "Numeric" && cluster.Verified == "1" && defaultMode == "2")
                    {
                        if (clusterParameter.Default == "1" && !String.IsNullOrEmpty(clusterParameter.Selected))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorVerified.ToString();
                            return cluster;
                        }
                    }
                }
                else if (cluster.Type == "CalendarDate" || cluster.Type == "Date")
                {
                    if (!String.IsNullOrEmpty(cluster.InputValue))
                    {
                        // Parsed with the current culture's rules. An empty value skips the check.
                        DateTime ret = new DateTime();
                        if (!DateTime.TryParse(cluster.InputValue, out ret))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorDateFormat.ToString();
                            return cluster;
                        }
                    }
                }
                else if (cluster.Type == "Time")
                {
                    // Today's date is put in front of the value, so only the time part has to
                    // parse. For "08:30" the text becomes today's date, a space, then "08:30". An
                    // empty value leaves just the date, which parses, so it passes.
                    DateTime ret = new DateTime();
                    if (!DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + cluster.InputValue, out ret))
                    {
                        cluster.IsError = true;
                        cluster.ErrorMessage = ReportUtils.ErrorType.ErrorTimeFormat.ToString();
                        return cluster;
                    }
                }
                else if (cluster.Type == "Select" && clusterParameter.IsUseKeyboard || cluster.Type == "MultiSelect" && clusterParameter.IsUseKeyboard)
                {
                    // && binds tighter than ||, so this branch takes keyboard-enabled Select and
                    // MultiSelect before the branches below. They get only the length check and
                    // never the item membership check.
                    if (!String.IsNullOrEmpty(cluster.InputValue))
                    {
                        if (clusterParameter.MaxLength > 0)
                        {
                            if (cluster.InputValue.Length > clusterParameter.MaxLength)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorMaxLengthOver.ToString();
                                cluster.ErrorMessageSupply = clusterParameter.MaxLength.ToString();
                                return cluster;
                            }
                        }
                    }
                }
                else if (cluster.Type == "Select")
                {
                    if (!String.IsNullOrEmpty(cluster.InputValue))
                    {
                        // Only the first element returned by SplitConma is checked for a single
                        // Select.
                        string selectValue = clusterParameter.SplitConma(cluster.InputValue)[0];
                        if (clusterParameter.SelectItems != null && clusterParameter.SelectItems.Count > 0)
                        {
                            // The match is exact and case-sensitive. When SelectItems is null or
                            // empty, any value is accepted.
                            if (clusterParameter.SelectItems.Where(child => child == selectValue).Count() == 0)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorSelectedItem.ToString();
                                return cluster;
                            }
                        }
                    }

                    // Runs even when nothing was entered. It rejects a verified cluster whose
                    // parameters mark a default selection.
                    if (cluster.Verified == "1" && defaultMode == "2")
                    {
                        if (clusterParameter.Default == "1" && !String.IsNullOrEmpty(clusterParameter.Selected))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorVerified.ToString();
                            return cluster;
                        }
                    }
                }
                else if (cluster.Type == "MultiSelect")
                {
                    if (!String.IsNullOrEmpty(cluster.InputValue))
                    {
                        // Every element must be in SelectItems. The first one that is not returns
                        // ErrorSelectedItem.
                        foreach (string val in clusterParameter.SplitConma(cluster.InputValue))
                        {
                            if (clusterParameter.SelectItems != null && clusterParameter.SelectItems.Count > 0)
                            {
                                if (clusterParameter.SelectItems.Where(child => child == val).Count() == 0)
                                {
                                    cluster.IsError = true;
                                    cluster.ErrorMessage = ReportUtils.ErrorType.ErrorSelectedItem.ToString();
                                    return cluster;
                                }
                            }
                        }
                    }

                    if (cluster.Verified == "1" && defaultMode == "2")
                    {
                        if (clusterParameter.Default == "1" && !String.IsNullOrEmpty(clusterParameter.Selected))
                        {
                            cluster.IsError = true;
                            cluster.ErrorMessage = ReportUtils.ErrorType.ErrorVerified.ToString();
                            return cluster;
                        }
                    }
                }
                else if (cluster.Type == "FixedText" || cluster.Type == "FreeText" || cluster.Type == "DrawingImage" || cluster.Type == "Image")
                {
                    // Image references are checked only when the caller asks for it and passes the
                    // uploaded archive.
                    if (isCheckImage)
                    {
                        if (!String.IsNullOrEmpty(cluster.InputValue))
                        {
                            // A reference with no archive, or with an empty one, fails with
                            // ErrorNoneImage.
                            if (zipFiles == null || zipFiles.Count == 0)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorNoneImage.ToString();
                                return cluster;
                            }
                            // The entry's FileName must equal InputValue exactly, including any
                            // folder part stored in the archive.
                            if (zipFiles.Where(child => child.FileName == cluster.InputValue).Count() == 0)
                            {
                                cluster.IsError = true;
                                cluster.ErrorMessage = ReportUtils.ErrorType.ErrorNoneImage.ToString();
                                return cluster;
                            }
                        }
                    }
                }
                // "{ignore}" and blank values skip this check. The error message here is a
                // resource string, not an ErrorType name.
                if (!string.IsNullOrWhiteSpace(cluster.MobileListDisplayNo) && cluster.MobileListDisplayNo != "{ignore}")
                {
                    int iretListNo = 0;
                    // Only an int passes. For example, "3" passes, while "3a" or "1.5" fail.
                    if (int.TryParse(cluster.MobileListDisplayNo, out iretListNo))
                    {
                    }
                    else
                    {
                        cluster.IsError = true;
                        cluster.ErrorMessage = Properties.IRResources.IRResource.InValidMobileListDisplayNo;
                        return cluster;
                    }
                }
                if (!string.IsNullOrWhiteSpace(cluster.MobileDisplay) && cluster.MobileDisplay != "{ignore}")
                {
                    // Only the exact texts "0" and "1" are accepted.
                    if (cluster.MobileDisplay == "0" || cluster.MobileDisplay == "1")
                    {
                    }
                    else
                    {
                        cluster.IsError = true;
                        cluster.ErrorMessage = Properties.IRResources.IRResource.InValidMobileDisplay;
                        return cluster;
                    }
                }
                return cluster;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// システムインストールフォントの指定フォント存在チェックオンリーバリデーション
        /// </summary>
        /// <returns>存在する場合true</returns>
        public static bool existFont(string font,FontFamily[] ffy)
        {
            // Compares against each family's Name exactly, with case. A null or empty array
            // returns false.
            try
            {
                bool ret = false;
                if (ffy != null && ffy.Length > 0)
                {
                    if (ffy.Where(child => child.Name.Equals(font)).Count() > 0)
                    {
                        ret = true;
                    }
                }
                return ret;
            }
            catch(Exception ex)
            {
                throw ex; 
            }
           
        }
        /// <summary>
        /// インストール済みフォント一覧を戻す
        /// </summary>
        /// <returns>フォントファミリーの配列</returns>
        public static FontFamily[] getSystemFonts()
        {
            try
            {
                // Lists the fonts installed on the machine running this process. A caller can
                // fetch this once and pass it to existFont many times.
                var fonts = new InstalledFontCollection();
                return fonts.Families;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// ファイル登録時に使用できない、禁止文字チェック
        /// </summary>
        /// <param name="value">入力された帳票名</param>
        /// <returns>禁止文字をリプレース文字（_）で変換した名称</returns>
        public static string ReplaceProhibition(string value)
        {
            try
            {
                // Each character is replaced one-for-one with "_". For example, "A/B:C?" becomes
                // "A_B_C_". Null or empty input is returned unchanged.
                if (!String.IsNullOrEmpty(value))
                {
                    value = value.Replace(@"\", "_");
                    value = value.Replace(@"/", "_");
                    value = value.Replace(@":", "_");
                    value = value.Replace(@"*", "_");
                    value = value.Replace(@"?", "_");
                    value = value.Replace(@"<", "_");
                    value = value.Replace(@">", "_");
                    value = value.Replace(@"|", "_");
                    value = value.Replace("\"", "_");

                    // "\r\n" is replaced before the single "\r" and "\n", so a CRLF pair becomes
                    // one "_". For example, "a\r\nb" becomes "a_b", not "a__b".
                    value = value.Replace("\r\n", "_");
                    value = value.Replace("\r", "_");
                    value = value.Replace("\n", "_");
                    value = value.Replace("\t", "_");
                    value = value.Replace(System.Environment.NewLine, "_");
                }
                return value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 入力された値が、非表示文字に変わる「＋」のエスケープ
        /// </summary>
        /// <param name="value">入力値</param>
        /// <returns>エスケープ後の値</returns>
        public static string StringEscape(string value)
        {
            try
            {
                // Both the full-width ＋ and the ASCII + become "_". For example, "1+1" becomes
                // "1_1". Null or empty input is returned unchanged.
                if (!String.IsNullOrEmpty(value))
                {
                    value = value.Replace("＋", "_");
                    value = value.Replace("+", "_");
                }
                return value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 画像ファイルをbase64エンコード文字列に変換する
        /// </summary>
        /// <param name="inFile">画像ファイルストリーム</param>
        /// <returns>エンコード後文字列</returns>
        public static string ImageToStr(Stream inFile)
        {
            try
            {
                // ReadBytes reads until the whole length is in, even when one Read returns less.
                // The stream is closed here, so callers must not use it afterwards.
                byte[] bytes = new BinaryReader(inFile).ReadBytes((int)inFile.Length);
                inFile.Close();

                // Returns plain base64 with no data-URI prefix. inFile must support Length, so
                // non-seekable streams cannot be used.
                return Convert.ToBase64String(bytes);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


    }

    /// <summary>
    /// サイズ別クラスター情報
    /// </summary>
    public class SortreportImagePointer
    {
        // サイズ別クラスターリスト
        public List<ImagePointer> ImagePointerList { get; set; }

        // 画像付データ存在検査フラグ
        public bool IsExistImage { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SortreportImagePointer()
        {
            // ImagePointerList is not created here and stays null until a caller assigns it.
            IsExistImage = false;
        }
    }
    /// <summary>
    /// SelectListItemを継承させたカスタムクラス。
    /// Json形式でClientに渡る
     /// </summary>
    [Serializable]
    public class SelectListExItem : System.Web.Mvc.SelectListItem, System.Runtime.Serialization.ISerializable
    {
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {

        }

        public SelectListExItem()
        {

        }

        public SelectListExItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {

        }
        public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {

        }
    }
    /// <summary>
    /// Value属性とText属性で値を返す場合のクラス
    /// </summary>
    [Serializable]
    public class ValueText
    {
        public string Value { get; set; }
        public string Text { get; set; }
        public bool Selected { get; set; }
    }
    #region InputParametersDictionary class
    /// <summary>
     /// 入力パラメータの
     /// key=valueの２項対象表(Dictionary)
     /// </summary>
    public class InputParametersDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// String型で"key1=value1;key2=value2;.."から値を取得
        /// </summary>
        /// <param name="inputParameters">入力パラメータ(セミコロンで区切られた[key=value])</param>
        public InputParametersDictionary(string inputParameters)
        {
            // "a=1;b=2" gives a→1 and b→2. A piece without "=" is skipped, "k=v=w" keeps only "v",
            // and a repeated key keeps its first value. A null argument throws on Split.
            foreach (var pair in inputParameters.Split(';'))
            {
                var keyValue = pair.Split('=');
                if (keyValue.Length > 1 && keyValue[0] != null && keyValue[1] != null && !ContainsKey(keyValue[0]))
                {
                    Add(keyValue[0], keyValue[1]);
                }
            }
        }
/// <summary>
/// 対象項目のKey値に対して、Valueを返す
/// keyが取得できない場合は、String.Emptyを返す
/// </summary>
/// <param name="key">key文字列</param>
/// <returns>keyに対応する値</returns>
         public string ValueOf(string key)
        {
            // A missing key yields an empty string, not an exception.
            if (ContainsKey(key)) return this[key];
            return String.Empty;
        }
    }
#endregion
     #region TimeClusterFormatter class
    public class TimeClusterFormatter
    {
        /// <summary>
        /// Parsed once in the constructor. Every property reads from this dictionary.
        /// </summary>
        private InputParametersDictionary parameter;

        public TimeClusterFormatter(string inputParameters)
        {
            this.parameter = new InputParametersDictionary(inputParameters);
        }

        private string DateFormat
        {
            // Returns an empty string when the parameters have no DateFormat key.
            get { return parameter.ValueOf("DateFormat"); }
        }

        private bool IsInMiliseconds
        {
            // True only when DateFormat contains ".000". For example, "HH:mm:ss.000" switches on
            // milliseconds.
            get { return DateFormat.Contains(".000"); }
        }
/// <summary> 
/// 時間の入力値を返す
/// </summary>
/// <param name="time">時刻</param>
/// <returns>ミリ秒の有無に応じた書式の文字列</returns>         
        public string InputValue(DateTime time)
        {
            // Only the millisecond flag is taken from DateFormat. At 9:05:03.250 this gives
            // "09:05:03.250" with the flag set, or "09:05:03" without it.
            string format = IsInMiliseconds ? "HH:mm:ss.fff" : "HH:mm:ss";
            return time.ToString(format);
        }
/// <summary> 
/// 入力パラメータの表示形式によって出力する(ミリ秒の表示可否)
/// </summary> 
/// <param name="time">時刻</param>
/// <returns>表示形式で変換した文字列</returns>
        public string DisplayValue(DateTime time)
        {
            // Every "0" in DateFormat becomes "f", so "HH:mm:ss.000" turns into "HH:mm:ss.fff" and
            // shows "09:05:03.250". An empty DateFormat makes ToString use the general "G" format.
            string format = IsInMiliseconds ? DateFormat.Replace("0", "f") : DateFormat;
            return time.ToString(format);
        }
    }
#endregion

#region TemporatyDirectory Class

    /// <summary>
    /// 一時フォルダ
    /// </summary>
    public static class TemporaryDirectory
    {
        /// <summary>
        /// 3 × 24 × 60 = 4320 minutes, which is three days. It is used when mst_common has no
        /// usable value.
        /// </summary>
        private const int DEFAULT_TEMPORARY_RETENTION_PERIOD = (3 * 24 * 60);

        /// <summary>
        /// The subfolder created under the ClientSettings path.
        /// </summary>
        public static readonly string DirectoryName = "temp";

        /// <summary>
        /// 一時フォルダのパス
        /// </summary>
        public static string DirectoryPath
        {
            get
            {
                // A missing ClientSettings key returns null, and Path.Combine then throws
                // ArgumentNullException.
                var clientsettings = System.Configuration.ConfigurationManager.AppSettings["ClientSettings"];
                return Path.Combine(clientsettings, DirectoryName);
            }
        }

        /// <summary>
        /// 一時フォルダの情報
        /// </summary>
        public static DirectoryInfo Info
        {
            // A new DirectoryInfo is created on each access, so it reflects the disk as it is at
            // that moment.
            get { return new DirectoryInfo(DirectoryPath); }
        }

        /// <summary>
        /// 一時フォルダ以下の全てのサブディレクトリの情報
        /// </summary>
        public static IEnumerable<DirectoryInfo> Directories
        {
            // Lazy and recursive. Folders are listed only as the result is enumerated, and the
            // temp folder itself is not included.
            get { return Info.EnumerateDirectories("*", SearchOption.AllDirectories); }
        }

        /// <summary>
        /// 一時フォルダ以下のすべてのファイルの情報
        /// </summary>
        public static IEnumerable<FileInfo> Files
        {
            get { return Info.EnumerateFiles("*", SearchOption.AllDirectories); }
        }

        /// <summary>
        /// 一時フォルダ以下のファイルの容量（バイト数）
        /// </summary>
        public static long Size
        {
            get
            {
                // Recomputed on every access by walking every file at any depth.
                return Files.Select(file => file.Length).Sum();
            }
        }

        /// <summary>
        /// 不要なファイルを取得
        /// </summary>
        /// <param name="connectionManager">DBコネクション</param>
        /// <returns>不要なファイルのコレクション</returns>
        public static IEnumerable<FileInfo> GetGarbageFiles(ConnectionManager connectionManager)
        {
            // The retention period is in minutes. With 4320, any file last written more than three
            // days ago counts as garbage. The Where is lazy, so the file list is read when the
            // result is enumerated.
            var retentionPeriod = GetRetentionPeriod(connectionManager);
            var expirationDate = DateTime.Now.AddMinutes(-retentionPeriod);
            return Files.Where(file => file.LastWriteTime < expirationDate);
        }

        /// <summary>
        /// 不要なファイルの容量を取得
        /// </summary>
        /// <param name="connectionManager">DBコネクション</param>
        /// <returns>不要なファイルの容量（バイト数）</returns>
        public static long GetGarbageFilesSize(ConnectionManager connectionManager)
        {
            var files = GetGarbageFiles(connectionManager);
            // Sums only the expired files, using the same cutoff rule as GetGarbageFiles.
            return files.Select(file => file.Length).Sum();
        }

        /// <summary>
        /// 不要ファイルの保存期間を取得
        /// </summary>
        /// <param name="connectionManager">DBコネクション</param>
        /// <returns>不要ファイル保存期間（分）</returns>
        public static int GetRetentionPeriod(ConnectionManager connectionManager)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = connectionManager.GetConnection();
                // Opens the manager's connection only if it is closed, and leaves it as it is
                // afterwards.
                if (cmd.Connection.State == System.Data.ConnectionState.Closed) cmd.Connection.Open();

                cmd.CommandText =
                    @"
                    SELECT com_value
                      FROM mst_common
                     WHERE com_key = 'STRAGE_SETTING'
                           AND com_name = 'TEMPORARY_RETENTION_PERIOD'
                ";
                // The query has no parameters. This clears any that were left on the command.
                cmd.Parameters.Clear();
                var value = cmd.ExecuteScalar();
                // No row or a DBNull value falls back to 4320. So does text that is not an int. A
                // value such as "60" gives one hour. A value of 0 sets the cutoff to now, so
                // almost every file qualifies.
                if (value == null || value == DBNull.Value) return DEFAULT_TEMPORARY_RETENTION_PERIOD;
                var value2 = 0;
                if (!int.TryParse(value.ToString(), out value2)) return DEFAULT_TEMPORARY_RETENTION_PERIOD;
                return value2;
            }
        }

        /// <summary>
        /// 不要なファイルを削除
        /// </summary>
        /// <param name="connectionManager">DBコネクション</param>
        public static void DisposeOfGarbage(ConnectionManager connectionManager)
        {
            // Files are deleted as the lazy query yields them. Folders are handled only after all
            // expired files are gone.
            var files = GetGarbageFiles(connectionManager);
            foreach (var file in files)
            {
                file.Delete();
            }

            // Deepest paths go first, so child folders are removed before their parents are
            // checked. Only folders with no files at any depth are deleted, and with recursive
            // delete any empty subfolders go with them.
            foreach (var dir in Directories.OrderByDescending(dir => dir.FullName.Length))
            {
                // A folder that still holds any file at any depth is kept. The temp folder itself
                // is never in this list, so it stays even when empty.
                var files2 = dir.EnumerateFiles("*", SearchOption.AllDirectories);
                if (!files2.Any()) dir.Delete(true);
            }
        }

    }
#endregion    
}
