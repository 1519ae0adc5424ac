/*
 * For each numbered detail group in a form definition XML, builds a PostgreSQL table whose columns
 * come from that definition's header and detail clusters, and, when the definition's publicStatus
 * is "2", a view that unions the tables of every definition recorded under the original top id.
 * Per group the flow is: collect typed column names into a DDL fragment and a definition element,
 * drop any existing view and table, create the table from an XML template, save the executed DDL,
 * then merge the definition into the saved view XML, run the view SQL and save that XML so later
 * runs merge into it. One DbCommand is reused and overwritten by every step.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.Standard;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using InputParametersDictionary = Wellarix.ConMasCooperationTable.InputParametersDictionary;
using System.Configuration;

namespace Wellarix.BrilaTra.Biz
{
    public partial class DefinitionBiz : ReportBase
    {
        /// <summary>
        /// topIdOrg names the view and its saved XML, while defTopId names the physical table, so
        /// several definitions sharing one topIdOrg feed a single view. Any failure is logged with
        /// the last SQL text and rethrown, and nothing is rolled back here.
        /// </summary>
        protected void CreateReportTableDetail(string topIdOrg, string defTopId, DbCommand command, XElement xDef)
        {
            try
            {
                // Detail group numbers come from remarksValue2 of "{ir_detail}" clusters,
                // de-duplicated and sorted, so groups 3, 1, 3 produce one pass each for 1 and 3.
                // int.Parse throws on a non-numeric value, which the outer catch logs and
                // rethrows.
                var nums = (from xcluster in xDef.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                            where xcluster.Element("remarksValue1").Value == "{ir_detail}"
                            select int.Parse(xcluster.Element("remarksValue2").Value)).Distinct().OrderBy(a => a);

                // The single ReportTable instance is shared by every group for loading saved view
                // XML and saving table and view XML, and is disposed after the last group.
                using (ReportTable biz = new ReportTable())
                {
                    // Create Detail Forms
                    foreach (var detailGroup in nums)
                    {
                        // The template is reloaded on each pass because the "table" element's text
                        // is overwritten with the executed SQL further down, so a reused copy
                        // would no longer contain the format placeholders. The setting value is
                        // concatenated directly, so it must already end with a path separator.
                        XElement createTable_DetailXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + "ReportTableDetail.xml");

                        #region Create SQLView

                        // This empty view shape is used only when no view XML has been saved yet
                        // for this topIdOrg and group.
                        var view = new XElement("view", new XElement("fields"), new XElement("definitions"));
                        var definition = new XElement("definition", new XAttribute("defTopId", defTopId));
                        // This is the same file name that is saved after the view is created, so
                        // each run starts from the fields and definitions accumulated by earlier
                        // runs.
                        var createView_Detail = biz.GetSetting(string.Format("view{0}_{1}.xml", topIdOrg, detailGroup), command);

                        if (createView_Detail != null)
                        {
                            view = createView_Detail;
                        }

                        #endregion Create SQLView

                        #region Create Table

                        // ex collects column definitions, each prefixed with " , ", so the table
                        // template can append them after its own fixed columns.
                        StringBuilder ex = new StringBuilder();
                        command.CommandType = CommandType.Text;

                        // Report Detail Header
                        var fields_header = from xcluster in xDef.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                            where xcluster.Element("remarksValue1").Value == "{ir_header}"
                                            orderby int.Parse(xcluster.Element("remarksValue3").Value)
                                            select xcluster;

                        // Report detail
                        var fields = from xcluster in xDef.Elements("top").Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                                     where xcluster.Element("remarksValue1").Value == "{ir_detail}" && xcluster.Element("remarksValue2").Value == detailGroup.ToString() && xcluster.Element("remarksValue4").Value == "1"
                                     orderby int.Parse(xcluster.Element("remarksValue3").Value)
                                     select xcluster;
                        if (fields == null)
                        {
                            return;
                        }

                        // The same header clusters are added to every group's table, ahead of that
                        // group's detail columns, in remarksValue3 order.
                        foreach (var field2 in fields_header)
                        {
                            // These cluster types get no column.
                            if (field2.Element("type").Value == "FixedText" || field2.Element("type").Value == "FreeText" || field2.Element("type").Value == "FreeDraw" || field2.Element("type").Value == "Image" || field2.Element("type").Value == "AudioRecording" || field2.Element("type").Value == "Action")
                            {
                                continue;
                            }

                            var fieldName = string.Empty;

                            // Create Detail Tablefield
                            if (field2.Element("type").Value == "InputNumeric" || field2.Element("type").Value == "Numeric" || field2.Element("type").Value == "NumberHours" || field2.Element("type").Value == "MultipleChoiceNumber" || field2.Element("type").Value == "MCNCalculate" || field2.Element("type").Value == "NumberHours" || field2.Element("type").Value == "TimeCalculate")
                            {
                                fieldName = string.Format("header_{0}_N", field2.Element("remarksValue3").Value);
                                ex.Append(string.Format(" , {0} numeric(19,10)", fieldName));
                            }
                            else if (field2.Element("type").Value == "Calculate")
                            {
                                // For Calculate clusters the SQL type depends on the calc data
                                // type read from inputParameters: "1" is decided by the date
                                // format, "2" gives text, and any other value gives numeric.
                                var calcType = ReportTable.GetCalcDataType(field2.Element("inputParameters").Value);

                                if (calcType == "1")
                                {
                                    InputParametersDictionary inputParametersDictionary = new InputParametersDictionary(field2.Element("inputParameters").Value);

                                    // The date format is checked with case-sensitive Contains, so
                                    // "yyyy/MM/dd HH:mm" matches "y" and becomes a timestamp,
                                    // "HH:mm" matches only the time letters and becomes an
                                    // interval, and a format with none of the six letters becomes
                                    // text.
                                    var dateFormat = inputParametersDictionary.ValueOf("DateFormat");
                                    string[] dateTimeParts = { "y", "M", "d" };
                                    string[] intervalParts = { "H", "m", "s" };
                                    //dateTime
                                    if (dateTimeParts.Any(s => dateFormat.Contains(s)))
                                    {
                                        fieldName = string.Format("header_{0}_D", field2.Element("remarksValue3").Value);
                                        ex.Append(string.Format(" , {0} timestamp without time zone", fieldName));
                                    }
                                    //time
                                    else if (intervalParts.Any(s => dateFormat.Contains(s)))
                                    {
                                        fieldName = string.Format("header_{0}_I", field2.Element("remarksValue3").Value);
                                        ex.Append(string.Format(" , {0} interval", fieldName));
                                    }
                                    else
                                    {
                                        fieldName = string.Format("header_{0}_T", field2.Element("remarksValue3").Value);
                                        ex.Append(string.Format(" , {0} text", fieldName));
                                    }
                                }
                                else if (calcType == "2")
                                {
                                    // Calc type "2" always stores text.
                                    fieldName = string.Format("header_{0}_T", field2.Element("remarksValue3").Value);
                                    ex.Append(string.Format(" , {0} text", fieldName));
                                }
                                else
                                {
                                    // Calc types other than "1" and "2" fall back to numeric, like
                                    // the plain numeric input types.
                                    fieldName = string.Format("header_{0}_N", field2.Element("remarksValue3").Value);
                                    ex.Append(string.Format(" , {0} numeric(19,10)", fieldName));
                                }
                            }
                            else if (field2.Element("type").Value == "Date" || field2.Element("type").Value == "CalendarDate" || field2.Element("type").Value == "RegistrationDate" || field2.Element("type").Value == "LatestUpdateDate")
                            {
                                // Date-like cluster types map to timestamp without time zone and
                                // the D suffix.
                                fieldName = string.Format("header_{0}_D", field2.Element("remarksValue3").Value);
                                ex.Append(string.Format(" , {0} timestamp without time zone", fieldName));
                            }
                            else
                            {
                                // Every remaining type, such as Check, is stored as text.
                                fieldName = string.Format("header_{0}_T", field2.Element("remarksValue3").Value);
                                ex.Append(string.Format(" , {0} text", fieldName));
                            }

                            // The definition keeps the same column names in the same order as ex,
                            // and the view step matches columns across definitions by this name.
                            definition.Add(new XElement("field", fieldName));
                        }


                        // Holds the Group ids of Check clusters, which become extra group_N_T
                        // columns after all detail columns.
                        List<int> list = new List<int>();
                        foreach (var field3 in fields)
                        {
                            // The detail loop applies the same type-to-column mapping as the
                            // header loop, with a "detail_" prefix and only for this group's
                            // clusters whose remarksValue4 is "1".
                            if (field3.Element("type").Value == "FixedText" || field3.Element("type").Value == "FreeText" || field3.Element("type").Value == "FreeDraw" || field3.Element("type").Value == "Image" || field3.Element("type").Value == "AudioRecording" || field3.Element("type").Value == "Action")
                            {
                                continue;
                            }

                            var fieldName2 = string.Empty;

                            if (field3.Element("type").Value == "InputNumeric" || field3.Element("type").Value == "Numeric" || field3.Element("type").Value == "NumberHours" || field3.Element("type").Value == "MultipleChoiceNumber" || field3.Element("type").Value == "MCNCalculate" || field3.Element("type").Value == "TimeCalculate" || field3.Element("type").Value == "NumberHours")
                            {
                                fieldName2 = string.Format("detail_{0}_N", field3.Element("remarksValue3").Value);
                                ex.Append(string.Format(" , {0} numeric(19,10)", fieldName2));
                            }
                            else if (field3.Element("type").Value == "Calculate")
                            {
                                var calcType2 = ReportTable.GetCalcDataType(field3.Element("inputParameters").Value);

                                if (calcType2 == "1")
                                {
                                    InputParametersDictionary inputParametersDictionary = new InputParametersDictionary(field3.Element("inputParameters").Value);

                                    var dateFormat = inputParametersDictionary.ValueOf("DateFormat");
                                    string[] dateTimeParts = { "y", "M", "d" };
                                    string[] intervalParts = { "H", "m", "s" };
                                    //dateTime
                                    if (dateTimeParts.Any(s => dateFormat.Contains(s)))
                                    {
                                        fieldName2 = string.Format("detail_{0}_D", field3.Element("remarksValue3").Value);
                                        ex.Append(string.Format(" , {0} timestamp without time zone", fieldName2));
                                    }
                                    //time
                                    else if (intervalParts.Any(s => dateFormat.Contains(s)))
                                    {
                                        fieldName2 = string.Format("detail_{0}_I", field3.Element("remarksValue3").Value);
                                        ex.Append(string.Format(" , {0} interval", fieldName2));
                                    }
                                    else
                                    {
                                        fieldName2 = string.Format("detail_{0}_T", field3.Element("remarksValue3").Value);
                                        ex.Append(string.Format(" , {0} text", fieldName2));
                                    }
                                }
                                else if (calcType2 == "2")
                                {
                                    fieldName2 = string.Format("detail_{0}_T", field3.Element("remarksValue3").Value);
                                    ex.Append(string.Format(" , {0} text", fieldName2));
                                }
                                else
                                {
                                    fieldName2 = string.Format("detail_{0}_N", field3.Element("remarksValue3").Value);
                                    ex.Append(string.Format(" , {0} numeric(19,10)", fieldName2));
                                }
                            }
                            else if (field3.Element("type").Value == "Date" || field3.Element("type").Value == "CalendarDate" || field3.Element("type").Value == "RegistrationDate" || field3.Element("type").Value == "LatestUpdateDate")
                            {
                                fieldName2 = string.Format("detail_{0}_D", field3.Element("remarksValue3").Value);
                                ex.Append(string.Format(" , {0} timestamp without time zone", fieldName2));
                            }
                            else
                            {
                                fieldName2 = string.Format("detail_{0}_T", field3.Element("remarksValue3").Value);
                                ex.Append(string.Format(" , {0} text", fieldName2));
                                // Check clusters also record their Group id so that one shared
                                // text column per group can be added.
                                if (field3.Element("type").Value == "Check")
                                {
                                    // inputParameters is read as "key=value" pairs separated by
                                    // ';'. An entry without '=' is skipped by the length check.
                                    List<string> list2 = field3.Element("inputParameters").Value.Split(';').ToList();
                                    foreach (string item in list2)
                                    {
                                        var keyValue = item.Split('=');
                                        // Only the first Group entry counts, because the loop
                                        // breaks after it. int.Parse throws on a non-numeric id.
                                        if (keyValue.Length > 1 && keyValue[0] == "Group")
                                        {
                                            //Group=-1のデータを判定用にリストに追加　2013/06/24
                                            int groupId = int.Parse(keyValue[1]);

                                            // Negative ids such as -1 are not added, so they
                                            // produce no group column.
                                            if (groupId >= 0)
                                                list.Add(groupId);

                                            break;
                                        }
                                    }
                                }
                            }
                            definition.Add(new XElement("field", fieldName2));
                        }

                        // Sorts the ids and collapses duplicates, so Group values 2, 0, 2 give the
                        // columns group_0_T and group_2_T in that order.
                        var result2 = from a in list.Select(groupId => groupId)
                                      group a by a into b
                                      orderby b.Key
                                      select b.Key;

                        foreach (int item2 in result2)
                        {
                            string groupCheckStringKey = string.Format("group_{0}_T", item2);
                            definition.Add(new XElement("field", groupCheckStringKey));
                            ex.Append(string.Format(" , {0} text", groupCheckStringKey));
                        }

                        // Clears parameters left on the shared command by earlier steps, since the
                        // statements below are built as plain text.
                        command.Parameters.Clear();

                        // The view is dropped before the table because PostgreSQL refuses to drop
                        // a table that a view selects from unless CASCADE is used. The view is
                        // dropped only when publicStatus is "2", which is also the only case where
                        // it is recreated.
                        if (xDef.Element("top").Element("publicStatus").Value == "2")
                        {
                            // pg_class relkind 'v' restricts the match to views, so the DROP VIEW
                            // runs only when the view exists.
                            command.CommandText = string.Format("SELECT relname FROM pg_class WHERE relkind = 'v' AND relname = 'view_report_{0}_{1}'", topIdOrg, detailGroup);
                            command.Parameters.Clear();

                            using (var ds = CommandUtility.GetDataSet(command))
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    command.CommandText = string.Format("DROP VIEW view_report_{0}_{1}", topIdOrg, detailGroup);
                                    command.ExecuteNonQuery();
                                }
                            }
                        }

                        // relkind 'r' matches ordinary tables, so the table for this defTopId and
                        // group is dropped only if it is already there.
                        command.CommandText = string.Format("SELECT relname FROM pg_class WHERE relkind = 'r' AND relname = 'report_{0}_{1}'", defTopId, detailGroup);
                        command.Parameters.Clear();

                        using (var ds = CommandUtility.GetDataSet(command))
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                command.CommandText = string.Format("DROP TABLE report_{0}_{1}", defTopId, detailGroup);
                                command.ExecuteNonQuery();
                            }
                        }

                        try
                        {
                            command.Parameters.Clear();
                            // The template's "table" text is formatted with {0} = defTopId, {1} =
                            // the ex column fragment and {2} = the group number.
                            command.CommandText = string.Format(createTable_DetailXml.Element("table").Value, defTopId, ex.ToString(), detailGroup);
                            command.ExecuteNonQuery();
                            // The executed DDL replaces the template text before saving, so the
                            // saved file records the actual statement for this table.
                            createTable_DetailXml.Element("table").Value = command.CommandText;
                            // テーブル定義XMLを保存する
                            biz.SaveFile(tran, command, string.Format("{0}_{1}.xml", defTopId, detailGroup), createTable_DetailXml.Element("table"), string.Empty, string.Empty, DateTime.Now);
                        }
                        catch (Exception ax)
                        {
                            // Logs the table failure, then rethrows it to the outer handler, which
                            // logs the failing SQL as well.
                            Global.logger.Error("Create DetailTable Error.", ax);
                            throw ax;
                        }

                        #endregion Create Table

                        #region CreateView

                        try
                        {
                            // Without publicStatus "2", no view is built or saved for this group.
                            if (xDef.Element("top").Element("publicStatus").Value == "2")
                            {
                                // When the definition is its own original, its fields are appended
                                // to the view's field list sorted by name, alongside any fields
                                // and definitions loaded from the saved XML.
                                if (topIdOrg == defTopId)
                                {
                                    view.Element("fields").Add(from f in definition.Elements("field")
                                                               orderby f.Value
                                                               select f);

                                    view.Element("definitions").Add(definition);
                                }
                                else
                                {
                                    // For a different defTopId, this definition is added next to
                                    // those already saved under topIdOrg, and the view's field
                                    // list is rebuilt from all of them.
                                    view.Element("definitions").Add(definition);

                                    // Ordinal string order applies, so detail_10_N sorts before
                                    // detail_2_N, and the view's columns follow this order, not
                                    // the table's.
                                    var viewDefinitionFieldsOrderd = from xfield in view.Element("definitions").Elements("definition").Elements("field")
                                                                     orderby xfield.Value
                                                                     select xfield;

                                    // Distinct keeps a column that several definitions share only
                                    // once in the view.
                                    var viewFieldNames = (from xfield in viewDefinitionFieldsOrderd select xfield.Value).Distinct();

                                    view.Element("fields").RemoveAll();

                                    foreach (var viewFieldName in viewFieldNames)
                                    {
                                        view.Element("fields").Add(new XElement("field", viewFieldName));
                                    }
                                }

                                // union is empty for the first definition and " union all "
                                // afterwards, so the separator appears only between SELECT parts.
                                string union = string.Empty;
                                StringBuilder str = new StringBuilder();
                                foreach (var viewDefinition in view.Element("definitions").Elements("definition"))
                                {
                                    // This left outer join lines up every view column with the
                                    // same-named column of this definition, using the string
                                    // "null" as fieldy when the definition lacks it. For example,
                                    // view fields [detail_1_N, detail_2_T] against a definition
                                    // holding only detail_2_T give (detail_1_N, "null") and
                                    // (detail_2_T, detail_2_T).
                                    var viewFields = view.Element("fields").Elements("field").GroupJoin(viewDefinition.Elements("field"),
                                            x => x.Value,
                                            y => y.Value,
                                            (x, z) => new { x, z }).SelectMany(a => a.z.DefaultIfEmpty(), (b, a) => new { fieldx = b.x.Value, fieldy = a == null ? "null" : a.Value });

                                    StringBuilder concatView = new StringBuilder();
                                    foreach (var viewField in viewFields)
                                    {
                                        // The last character of the column name is the type letter
                                        // assigned when the columns were built.
                                        var type = viewField.fieldx.Substring(viewField.fieldx.Length - 1, 1);

                                        // A missing numeric, timestamp or interval column gets a
                                        // typed null so each branch of the union all returns
                                        // matching column types. A missing text column falls to
                                        // the else branch and becomes "null as name".
                                        if (type == "N" && viewField.fieldy == "null")
                                        {
                                            concatView.Append(string.Format(", null::numeric as {0}", viewField.fieldx));
                                        }
                                        else if (type == "D" && viewField.fieldy == "null")
                                        {
                                            concatView.Append(string.Format(", null::timestamp without time zone as {0}", viewField.fieldx));
                                        }
                                        else if (type == "I" && viewField.fieldy == "null")
                                        {
                                            concatView.Append(string.Format(", null::interval as {0}", viewField.fieldx));
                                        }
                                        else
                                        {
                                            // Continuing the example, these steps emit ",
                                            // null::numeric as detail_1_N, detail_2_T as
                                            // detail_2_T".
                                            concatView.Append(string.Format(", {0} as {1}", viewField.fieldy, viewField.fieldx));
                                        }
                                    }

                                    str.Append(union);
                                    // The "viewparts" template is formatted with {0} = the column
                                    // list (starting with ", "), {1} = this definition's defTopId
                                    // and {2} = the group number.
                                    str.Append(string.Format(createTable_DetailXml.Element("viewparts").Value, concatView.ToString(), viewDefinition.Attribute("defTopId").Value, detailGroup));
                                    union = " union all ";
                                }

                                // Builds the view's outer column list in the same ", name" form
                                // and in the same order as the view's fields.
                                StringBuilder field = new StringBuilder();
                                foreach (var viewFieldOne in view.Element("fields").Elements("field"))
                                {
                                    field.Append(", " + viewFieldOne.Value);
                                }

                                // The "view" template is formatted with {0} = topIdOrg, {1} = the
                                // column list, {2} = the unioned SELECT parts and {3} = the group
                                // number.
                                command.CommandText = string.Format(createTable_DetailXml.Element("view").Value, topIdOrg, field.ToString(), str.ToString(), detailGroup);
                                command.Parameters.Clear();
                                command.ExecuteNonQuery();
                                // Saving the merged view XML under the name that GetSetting loads
                                // lets the next definition for this topIdOrg add its table to the
                                // same view.
                                biz.SaveFile(tran, command, string.Format("view{0}_{1}.xml", topIdOrg, detailGroup), view, string.Empty, string.Empty, DateTime.Now);
                            }
                        }
                        catch (Exception ay)
                        {
                            Global.logger.Error("Create DetailView Error.", ay);
                            throw ay;
                        }

                        #endregion CreateView
                    }
                }
            }
            catch (Exception az)
            {
                // CommandText still holds the last statement set before the failure, so the log
                // shows which SQL step was running.
                Global.logger.Error(command.CommandText);
                throw az;
            }
        }
    }
}
