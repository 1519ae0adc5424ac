/*
 * Builds the PostgreSQL storage for one report definition. It reads the definition XML from
 * def_top and lets PIN and table reports run their own trigger or manager step. It then spreads
 * the chosen clusters as typed columns over one or more tables named {defTopId}_s_{n}, drops the
 * old tables, recreates them and saves the generated DDL as {defTopId}.xml. For shared definitions
 * it also merges this definition's fields into the stored view{topIdOrg}.xml document, and for
 * publicStatus "2" it rebuilds view_report_{topIdOrg} as a UNION ALL over every definition in that
 * document. The SQL text comes from templates in ReportTable.xml, and each statement runs on the
 * caller's command, whose CommandText is logged on failure.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using log4net;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Trigger;
using Wellarix.Standard.Db;
using InputParametersDictionary = Wellarix.ConMasCooperationTable.InputParametersDictionary;
using Wellarix.ConMasCooperationTable;
using Wellarix.Standard;
using System.Web.UI;


namespace Wellarix.BrilaTra.Biz
{
    public partial class DefinitionBiz : ReportBase
    {
        /// <summary>
        /// topIdOrg names the view and its settings file, while defTopId names the tables. When the
        /// two differ, or IsReserveDef is set, this definition is merged into the view's existing
        /// definitions and the whole field list is rebuilt.
        /// </summary>
        public void CreateReportTableDivide(string topIdOrg, string defTopId, DbCommand command, DbTransaction tran)
        {
            try
            {
                // viewFormat holds the SQL templates (table, tableDivide, viewparts,
                // viewpartsDivide, view) that string.Format fills in below. Its table element is
                // also overwritten with the final DDL and saved.
                XElement viewFormat = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + "ReportTable.xml");
                // Empty view skeleton, used only when no saved view file exists for topIdOrg.
                XElement view = new XElement("view", new XElement("fields"), new XElement("definitions"));
                // definition collects this run's column names. divideMode="true" tells the view
                // builder to join the split tables for it.
                XElement definition = new XElement("definition", new XAttribute("defTopId", defTopId), new XAttribute("divideMode", "true"));
                using (ReportTable rt = new ReportTable())
                {
                    // Reuses the saved view document for topIdOrg, so definitions already in the
                    // shared view are kept.
                    XElement viewOld = rt.GetSetting(string.Format("view{0}.xml", topIdOrg), command);
                    if (viewOld != null)
                    {
                        view = viewOld;
                    }
                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT def_top_id, xml_data FROM def_top WHERE def_top_id = :def_top_id";
                    command.Parameters.Clear();
                    // Int32.Parse throws FormatException for a non-numeric defTopId; the catch
                    // below logs and rethrows it.
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", Int32.Parse(defTopId)));
                    XElement topDef;
                    using (DataSet ds = CommandUtility.GetDataSet(command))
                    {
                        // Assumes the def_top row exists; an empty result throws on Rows[0].
                        topDef = XElement.Parse(ds.Tables[0].Rows[0]["xml_data"].ToString());
                        #region PINレポートまたは確計バイパス
                        // PIN reports are handed to TriggerManager and end here, with no table
                        // split or view.
                        if (ReportTable.IsPinReport(topDef))
                        {
                            // PIN使用レポートが定義されたのでインデックス作成
                            List<InterfaceModel> listModel = new List<InterfaceModel>();
                            listModel.Add(new InterfaceDefTable(Int32.Parse(defTopId), topDef));

                            using (TriggerManager manager = new TriggerManager(listModel, ConnectionManager))
                            {
                                manager.Interface();
                            }
                            return;
                        }
                        else if (ReportTable.IsTableReport(topDef))
                        {
                            //確計レポート時は即時処理共有済みなら共有テーブルを更新して終了する。
                            if (ReportTable.IsTableReportRegistImmediately(ConnectionManager))
                            {
                                // With immediate registration, ReportTableManagerTable processes
                                // the definition on the same command; otherwise the TriggerManager
                                // path below is used, as for PIN reports.
                                using (ReportTableManagerTable rtm = new ReportTableManagerTable(new ReportTableConfig()))
                                {
                                    rtm.ExecuteDefinision(Int32.Parse(defTopId), command);
                                }
                            }
                            else
                            {
                                List<InterfaceModel> listModel = new List<InterfaceModel>();
                                listModel.Add(new InterfaceDefTable(Int32.Parse(defTopId), topDef));

                                using (TriggerManager manager = new TriggerManager(listModel, ConnectionManager))
                                {
                                    manager.Interface();
                                }
                            }
                            // レポートをDBで管理してなければ分割処理しない
                            if (topDef.Element("top").Element("cooperationTable") == null ||
                                topDef.Element("top").Element("cooperationTable").Value == "0")
                            {
                                // A table report whose cooperationTable is absent or "0" stops
                                // after the step above; any other value goes on to the split
                                // below.
                                return;
                            }
                        }
                        #endregion
                    }
                    // publicStatus "0" ends here with no table or view. Unlike cooperationTable,
                    // this element must exist, or .Value throws a NullReferenceException.
                    if (topDef.Element("top").Element("publicStatus").Value == "0")
                        return;

                    // 集計に入れないクラスタ種別からクラスタ一覧を取得
                    IEnumerable<XElement> clusters;
                    // With cooperationTable "2", only clusters flagged cooperationCluster "1"
                    // become columns; both branches skip types listed in EXCLUDE_CLUSTER_TYPE. The
                    // query is lazy, so each Count, Any and foreach below evaluates it again.
                    if (topDef.Element("top").Element("cooperationTable")?.Value == "2")
                    {
                        // 2:リレーションでクラスタ共有済みであれば、リレーションクラスタからクラスタ一覧を取得
                        clusters = topDef.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                        .Where(cl =>
                                                cl.Element("cooperationCluster").Value == "1" &&
                                                !ReportTable.EXCLUDE_CLUSTER_TYPE.Contains(cl.Element("type").Value));
                    }
                    else
                    {
                        // レポートをDBで管理してない場合とファイルのみに定義があるものだけがここに来る
                        clusters = topDef.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                        .Where(cl => !ReportTable.EXCLUDE_CLUSTER_TYPE.Contains(cl.Element("type").Value));
                    }
                    // アイテム数からいくつに分割するかを取得
                    if (clusters.Count() > ReportTable.TABLE_CLUSTER_MAX_NUMBERS.Sum())
                    {
                        // アイテム数が最大数(定義ファイルで指定したテーブルの分割数 * Postgresの仕様上の最大クラスタ数)を超えたらエラー
                        throw new ReportTableException(12101, "exceeded maximum cluster.");
                    }
                    else if (clusters.Any(cl => cl.Element("remarksValue1")?.Value == "{ir_detail}"))
                    {
                        // 明細行数(''ir_detail'')を収集克に有効化するとエラー
                        throw new ReportTableException(12103, "'{ir_detail}' for 'remarksValue1' is invalid.");
                    }
                    // tableSQL holds one column list per table, so the split by
                    // TABLE_CLUSTER_MAX_NUMBERS in the loop must not place columns past the
                    // tableNum entries GetDivideTableNum gives.
                    int tableNum = rt.GetDivideTableNum(clusters.Count());
                    //テーブルの作成SQL
                    string[] tableSQL = new string[tableNum];
                    // アイテムを取得してテーブルを作成
                    int m = 0;
                    // The index gives each cluster's position, which drives the table switch at
                    // the end of the loop. m is the zero-based table that receives the current
                    // column.
                    foreach (var v in clusters.Select((value, index) => new { value, index }))
                    {
                        // 数置入力 or 数置 or 手書き or 選択数置 or 選択数置計算 or 時間入力の場合は数置型
                        // 計算でも型を見て数置計算であれば同様に数置
                        // 時間計算も、その後の距離計算などで内部で数置型に変換されるため数値型
                        string strType = string.Empty;
                        // Numeric-family types become numeric(19,10) columns with suffix _N. The
                        // suffix letter is read back when the view is built, to pick the right
                        // typed null.
                        if (v.value.Element("type").Value == "InputNumeric" ||
                            v.value.Element("type").Value == "Numeric" ||
                            v.value.Element("type").Value == "NumberHours" ||
                            v.value.Element("type").Value == "MultipleChoiceNumber" ||
                            v.value.Element("type").Value == "MCNCalculate" ||
                            v.value.Element("type").Value == "NumberHours" ||
                            v.value.Element("type").Value == "TimeCalculate")
                        {
                            // Column names follow cluster_{sheetNo}_{clusterId}_{suffix}; for
                            // example, sheet 2, cluster 15 gives cluster_2_15_N. The view code
                            // later splits the name on '_' and parses parts 1 and 2 as integers.
                            strType = string.Format("cluster_{0}_{1}_N", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                            // += on a still-null array slot yields just the appended text, so
                            // every column fragment, the first included, begins with " , ".
                            tableSQL[m] += string.Format(" , {0} numeric(19,10)", strType);
                        }
                        else if (v.value.Element("type").Value == "Calculate")
                        {
                            // Calculate clusters take their type from the data type in
                            // inputParameters: "1" is date/time, "2" is text, and anything else is
                            // numeric.
                            string strCalcDataType = ReportTable.GetCalcDataType(v.value.Element("inputParameters").Value);
                            // 「1」は日時型
                            if (strCalcDataType == "1")
                            {
                                InputParametersDictionary dict = new InputParametersDictionary(v.value.Element("inputParameters").Value);
                                string dateFormat = dict.ValueOf("DateFormat");
                                string[] dateFmt = { "y", "M", "d" };
                                string[] timeFmt = { "H", "m", "s" };
                                // For date/time calculations, DateFormat decides the type. Any of
                                // y, M or d gives a timestamp (_D); otherwise any of H, m or s
                                // gives an interval (_I); otherwise text (_T). "yyyy/MM/dd HH:mm"
                                // contains y, so it is a timestamp; "HH:mm" becomes an interval.
                                // Contains is case-sensitive, so M and m are told apart.
                                if (dateFmt.Any(s => dateFormat.Contains(s)))
                                {
                                    strType = string.Format("cluster_{0}_{1}_D", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                                    tableSQL[m] += string.Format(" , {0} timestamp without time zone", strType);
                                }
                                else if (timeFmt.Any(s => dateFormat.Contains(s)))
                                {
                                    strType = string.Format("cluster_{0}_{1}_I", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                                    tableSQL[m] += string.Format(" , {0} interval", strType);
                                }
                                else
                                {
                                    strType = string.Format("cluster_{0}_{1}_T", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                                    tableSQL[m] += string.Format(" , {0} text", strType);
                                }
                            }
                            // 「2」は文字列型
                            else if (strCalcDataType == "2")
                            {
                                strType = string.Format("cluster_{0}_{1}_T", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                                tableSQL[m] += string.Format(" , {0} text", strType);
                            }
                            // デフォルトでは数値型
                            else
                            {
                                strType = string.Format("cluster_{0}_{1}_N", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                                tableSQL[m] += string.Format(" , {0} numeric(19,10)", strType);
                            }
                        }
                        else if (v.value.Element("type").Value == "Date" ||
                                 v.value.Element("type").Value == "CalendarDate" ||
                                 v.value.Element("type").Value == "RegistrationDate" ||
                                 v.value.Element("type").Value == "LatestUpdateDate")
                        {
                            // Date, calendar, registration and update-date clusters are stored as
                            // timestamp without time zone.
                            strType = string.Format("cluster_{0}_{1}_D", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                            tableSQL[m] += string.Format(" , {0} timestamp without time zone", strType);
                        }
                        else
                        {
                            // フリー、キーワード、個数入力(在庫管理)、変更日時(在庫管理)、商品名(商品)、単価(商品)、税抜き金額(商品)、税抜き総額(商品)、ボタン（管理対象）
                            strType = string.Format("cluster_{0}_{1}_T", v.value.Element("sheetNo").Value, v.value.Element("clusterId").Value);
                            // Every other type, including any not named above, becomes a text
                            // column.
                            tableSQL[m] += string.Format(" , {0} text", strType);
                        }

                        // viewのフィールドリストに追加
                        definition.Add(new XElement("field", strType, new XAttribute("divideTableNo", m + 1)));

                        // Moves to the next table once the running total of
                        // TABLE_CLUSTER_MAX_NUMBERS up to table m is filled. With limits [3, 4],
                        // the third cluster (index 2) makes 3 <= 3 true, so m becomes 1 and the
                        // fourth cluster goes to table 2. The count check above keeps GetRange
                        // within the list for every cluster placed.
                        if (ReportTable.TABLE_CLUSTER_MAX_NUMBERS.GetRange(0, m + 1).Sum() <= v.index + 1)
                        {
                            // テーブル貯め終わり
                            m++;
                        }
                    }
                    command.Parameters.Clear();
                    // The view must be dropped before the tables, because PostgreSQL refuses DROP
                    // TABLE on a table that a view still depends on.
                    if (topDef.Element("top").Element("publicStatus").Value == "2")
                    {
                        //公開(共有)の場合は2 ：Viewが存在していたら、(定義登録操作-定義取消)まず削除
                        command.CommandText = "SELECT relname FROM pg_class WHERE relkind = 'v' AND relname = :relname";
                        // The pg_class lookup with relkind 'v' checks whether a view of that name
                        // exists, so DROP VIEW runs only when there is one to drop.
                        command.Parameters.Add(DbFactory.CreateParameter("relname", string.Format("view_report_{0}", topIdOrg)));
                        using (DataSet dataSetVw = CommandUtility.GetDataSet(command))
                        {
                            if (dataSetVw.Tables[0].Rows.Count > 0)
                            {
                                command.Parameters.Clear();
                                command.CommandText = string.Format("DROP VIEW view_report_{0}", topIdOrg);
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    //定義登録操作-定義取消で、DB更新に失敗したら、ファイルを戻しているので、後ろで、削除.
                    //定義登録操作-定義取消で削除したテーブルが存在したら、削除(定義に公開はあるが、複数テーブルに保存する方針だが、念のため途中でバグが混入して、削除しっぱなしになっても、残ります。)
                    List<string> definisions = rt.GetSingleReportTableNames(command, defTopId).ToList();
                    // Each table name GetSingleReportTableNames returns for defTopId is dropped
                    // before recreation, so a rerun replaces the old split even when the table
                    // count changes.
                    foreach (string definision in definisions)
                    {
                        command.Parameters.Clear();
                        command.CommandText = string.Format("DROP TABLE {0}", definision);
                        command.ExecuteNonQuery();
                    }
                    // テーブルデータ作成
                    for (int i = 0; i < tableNum; i++)
                    {
                        if (i == 0)
                        {
                            // The first table uses the table template, then overwrites that
                            // element's text with its own CREATE statement, so this branch must
                            // run first. Later tables use tableDivide and append to the same
                            // element, which ends up holding the DDL for every split table.
                            command.CommandText = string.Format(viewFormat.Element("table").Value, string.Format("{0}_s_{1}", defTopId, i + 1), tableSQL[i]);
                            viewFormat.Element("table").Value = command.CommandText;
                            viewFormat.Element("table").Add(new XAttribute("enableCalcDataType", "true"));
                            // tableDivideNumber stores the number of split tables next to the DDL
                            // in the saved file.
                            viewFormat.Element("table").Add(new XAttribute("tableDivideNumber", tableNum.ToString()));
                        }
                        else
                        {
                            command.CommandText = string.Format(viewFormat.Element("tableDivide").Value, string.Format("{0}_s_{1}", defTopId, i + 1), tableSQL[i]);
                            viewFormat.Element("table").Value += command.CommandText;
                        }
                        // Each CREATE runs at once; if one fails, CommandText still holds that
                        // statement for the log in the catch.
                        command.ExecuteNonQuery();
                    }

                    // テーブル作成ファイルの保存
                    rt.SaveFile(tran, command, defTopId + ".xml", viewFormat.Element("table"), String.Empty, String.Empty, DateTime.Now);

                    // 共有対象の場合のみ
                    if (topDef.Element("top").Element("publicStatus").Value == "2" ||
                        topDef.Element("top").Element("publicStatus").Value == "1")
                    {
                        //分割後のクラスタのviewFormat作成
                        if (topIdOrg == defTopId && !this.IsReserveDef)
                        {
                            // This definition's fields are appended to the view's field list,
                            // sorted numerically by sheetNo and then clusterId. cluster_1_10_T
                            // therefore follows cluster_1_9_T, rather than preceding it as in a
                            // string sort.
                            foreach (XElement f in definition.Elements("field").OrderBy(f => int.Parse(f.Value.Split('_')[1])).ThenBy(f => int.Parse(f.Value.Split('_')[2])))
                            {
                                view.Element("fields").Add(new XElement("field", f.Value));
                            }
                            view.Element("definitions").Add(definition);
                        }
                        else
                        {
                            // 同じトップNo.でフィールドリストに存在するか
                            if (view.Element("definitions") != null && view.Element("definitions").Elements("definition").Where(child => child.Attribute("defTopId").Value == defTopId).Count() > 0)
                            {
                                // 同じトップNo.の項目を削除
                                view.Element("definitions").Elements("definition").Where(child => child.Attribute("defTopId").Value == defTopId).Remove();
                            }
                            // The new definition for defTopId replaces any earlier entry with the
                            // same defTopId, so repeated calls do not leave two entries.
                            view.Element("definitions").Add(definition);// ビューに定義のフィールドリスト追加

                            // すべてのフィールドのならびかえ
                            var cls = view.Element("definitions").Elements("definition").Elements("field").OrderBy(f => int.Parse(f.Value.Split('_')[1])).ThenBy(f => int.Parse(f.Value.Split('_')[2]));
                            // テーブルでフィールド重複しているクラスタが存在するようなセルでのフィールド重複を除去した新規フィールド一覧を作成
                            IEnumerable<string> cmd = cls.Select(xfield => xfield.Value).Distinct();// 重複削除
                            // The field list is rebuilt from every definition, sorted by sheet and
                            // cluster number with duplicates removed. A column shared by several
                            // definitions, such as cluster_1_3_T, appears once.
                            view.Element("fields").RemoveAll();
                            foreach (string fgh in cmd)
                            {
                                view.Element("fields").Add(new XElement("field", fgh));
                            }
                        }
                        // The limit is checked against the merged field list, so it counts columns
                        // from every definition in the view, not just this one.
                        if (view.Element("fields").Elements("field").Count() > ReportTable.VIEW_CLUSTER_MAX_NUMBER)
                        {
                            // 公開済アイテム数が、Viewフィールド最大数超えでエラー
                            throw new ReportTableException(12102, "exceeded view's maximum cluster.");
                        }
                        // publicStatus "1" stops after updating the in-memory view document: no
                        // view SQL runs, and view{topIdOrg}.xml is not saved on this path.
                        if (topDef.Element("top").Element("publicStatus").Value == "1")
                        {
                            //切替を伴う公開(共有)の場合：「1」は、新規公開までは済んでいるので、ここで終了してもよい。つまり、下記以降の処理に影響を与える処理だけを追加しない。
                            return;
                        }
                        // strUnion is empty for the first definition and " union all " afterwards,
                        // so branches are joined with no leading separator.
                        string strUnion = string.Empty;
                        StringBuilder strSelect = new StringBuilder();
                        // For each definition, the GroupJoin walks the view field list in order
                        // and pairs each name with the definition's field of that name, or with
                        // null when it has none. Every union branch thus lists the same columns in
                        // the same order, as UNION ALL requires.
                        foreach (XElement def in view.Element("definitions").Elements("definition"))
                        {
                            // テーブル結合を行うため、インスパーで持つスケルトンと利用レポートをすべて結合したビューとする
                            var query = view.Element("fields").Elements("field")
                                                .GroupJoin(def.Elements("field"),
                                                            x => x.Value,
                                                            y => y.Value,
                                                            (x, z) => new {skeltonField = x, definitionField = z.DefaultIfEmpty() })
                                                .SelectMany(a =>
                                                    (from b in a.definitionField
                                                    select new { fieldx = a.skeltonField.Value, fieldy = b?.Value ?? Consts.STRING_NULL, divideTableNo = b?.Attribute("divideTableNo")?.Value }));
                            StringBuilder strField = new StringBuilder();
                            // Unmatched fields arrive with fieldy set to Consts.STRING_NULL and a
                            // null divideTableNo. Fields saved without a divideTableNo attribute
                            // also get a null divideTableNo.
                            foreach (var item in query)
                            {
                                // The last character of the view column name is its type suffix.
                                // Missing numeric, timestamp and interval columns get a typed null
                                // so column types match across branches. A missing text column
                                // falls to the else branch and emits Consts.STRING_NULL as its
                                // expression.
                                string strFieldType = item.fieldx.Substring(item.fieldx.Length - 1, 1);
                                if (strFieldType == "N" && item.fieldy == Consts.STRING_NULL)
                                {
                                    strField.Append(string.Format(", null::numeric as {0}", item.fieldx));
                                }
                                else if (strFieldType == "D" && item.fieldy == Consts.STRING_NULL)
                                {
                                    strField.Append(string.Format(", null::timestamp without time zone as {0}", item.fieldx));
                                }
                                else if (strFieldType == "I" && item.fieldy == Consts.STRING_NULL)
                                {
                                    strField.Append(string.Format(", null::interval as {0}", item.fieldx));
                                }
                                else
                                {
                                    // Without a divideTableNo the field name is used unqualified.
                                    // With one it is qualified by its split table; for example,
                                    // table 2 of definition 7 gives report_7_s_2.cluster_1_3_N.
                                    if (item.divideTableNo == null)
                                    {
                                        strField.Append(string.Format(", {0} as {1}", item.fieldy, item.fieldx));
                                    }
                                    else
                                    {
                                        strField.Append(string.Format(", report_{0}_s_{1}.{2} as {3}", def.Attribute("defTopId").Value, item.divideTableNo, item.fieldy, item.fieldx));
                                    }
                                }
                            }
                            strSelect.Append(strUnion);
                            if (def.Attribute("divideMode")?.Value == "true")
                            {
                                StringBuilder sbJoin = new StringBuilder();
                                // Split definitions select from report_{defTopId}_s_1 and LEFT
                                // OUTER JOIN, on rep_top_id, each other split table holding at
                                // least one of their fields. A row missing from a later table
                                // still appears, with nulls for that table's columns.
                                foreach (string divideAttr in def.Elements("field").Attributes("divideTableNo").Select(attr => attr.Value).Distinct())
                                {
                                    if (divideAttr != "1")
                                    {
                                        sbJoin.AppendFormat(" LEFT OUTER JOIN report_{0}_s_{1} ON report_{0}_s_1.rep_top_id = report_{0}_s_{1}.rep_top_id", def.Attribute("defTopId").Value, divideAttr);
                                    }
                                }
                                // viewpartsDivide receives the base table, the column list and the
                                // joins; viewparts, for definitions without divideMode, receives
                                // the column list and the defTopId.
                                strSelect.Append(string.Format(viewFormat.Element("viewpartsDivide").Value, string.Format("report_{0}_s_1", def.Attribute("defTopId").Value), strField.ToString(), sbJoin));
                            }
                            else
                            {
                                strSelect.Append(string.Format(viewFormat.Element("viewparts").Value, strField.ToString(), def.Attribute("defTopId").Value));
                            }
                            strUnion = " union all ";
                        }

                        StringBuilder strField2 = new StringBuilder();
                        // The outer column list is the merged view field list, each entry prefixed
                        // with ", ", in the same order used inside every union branch.
                        foreach (XElement f in view.Element("fields").Elements("field"))
                        {
                            strField2.Append(", " + f.Value);
                        }
                        // The view template is filled with topIdOrg, the outer column list and the
                        // union of selects, and the result runs as one statement.
                        command.CommandText = string.Format(viewFormat.Element("view").Value, topIdOrg, strField2.ToString(), strSelect.ToString());
                        command.Parameters.Clear();
                        command.ExecuteNonQuery();

                        // View作成ファイルの保存
                        rt.SaveFile(tran, command, string.Format("view{0}.xml", topIdOrg), view, String.Empty, String.Empty, DateTime.Now);
                    }
                }
            }
            catch (Exception ex)
            {
                // CommandText here is the last statement set before the failure. It is logged with
                // the exception, which is then rethrown unchanged.
                Global.logger.Error(command.CommandText, ex);
                throw;
            }
        }
        #region プロパティの提供
        public Boolean IsApplyDefinision { get; set; }
        #endregion
    }
}
