/*
 * Supplies the table-report specifics to the shared ReportTableManager. These are the SQL
 * templates for a detail table with one record per table row, and the Table variants of the report
 * table, header and detail field objects. It also binds the rep_row_name parameter. It shapes
 * part-definition fields: CreateDefField names each field by column key and type and records its
 * column number, and GetSortedDefFields orders fields by those numbers. GetDetailValueWhereClause
 * matches loaded cell values to a field by column key. IsCustomCheck is the same tables test the
 * factory uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data.Common;
using Wellarix.Standard.Db;
using Wellarix.ConMasCooperationTable.Data;

namespace Wellarix.ConMasCooperationTable
{
    public class ReportTableManagerTable : ReportTableManager, IDisposable
    {
        #region SQLStatment

        // テーブル作成（table）
        private const string CREATE_DETAIL_TABLE =
@"CREATE TABLE {0}
(
    rep_top_id integer NOT NULL,
    rep_row_no integer NOT NULL,
    rep_row_name text,
    rep_top_name text,
    public_status numeric(1,0),
    edit_refer_status numeric(1,0),
    rep_top_org integer,
    rev_no integer,
    def_top_id integer,
    report_type numeric(1,0),
    rep_sheet_count integer,
    display_sheet_number text,
    server_version text,
    top_remarks1 text,
    top_remarks2 text,
    top_remarks3 text,
    top_remarks4 text,
    top_remarks5 text,
    top_remarks6 text,
    top_remarks7 text,
    top_remarks8 text,
    top_remarks9 text,
    top_remarks10 text,
    deleted numeric(1,0),
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp without time zone,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp without time zone
    {1}
    ,CONSTRAINT {0}_pkey PRIMARY KEY (rep_top_id,rep_row_no)
)
WITH (OIDS=FALSE);";

        // ビュー作成（table）
        private const string CREATE_DETAIL_VIEW =
@" CREATE OR REPLACE VIEW {0} AS 
SELECT
rep_top_id,
rep_row_no,
rep_row_name,
rep_top_name,
public_status,
edit_refer_status,
rep_top_org,
rev_no,
def_top_id,
report_type,
rep_sheet_count,
display_sheet_number,
server_version,
top_remarks1,
top_remarks2,
top_remarks3,
top_remarks4,
top_remarks5,
top_remarks6,
top_remarks7,
top_remarks8,
top_remarks9,
top_remarks10,
sys_regist_term,
sys_regist_user,
sys_regist_time,
sys_update_term,
sys_update_user,
sys_update_time
    {1}
  FROM ({2}) reporttable;";

        // ビューのデータを取得するためのSQL重複箇所
        private const string VIEW_DETAIL_PARTS =
@" SELECT 
rep_top_id,
rep_row_no,
rep_row_name,
rep_top_name,
public_status,
edit_refer_status,
rep_top_org,
rev_no,
def_top_id,
report_type,
rep_sheet_count,
display_sheet_number,
server_version,
top_remarks1,
top_remarks2,
top_remarks3,
top_remarks4,
top_remarks5,
top_remarks6,
top_remarks7,
top_remarks8,
top_remarks9,
top_remarks10,
sys_regist_term,
sys_regist_user,
sys_regist_time,
sys_update_term,
sys_update_user,
sys_update_time
    {0}
  FROM report_{1}_{2}
  WHERE rep_top_id IN (SELECT rep_top.rep_top_id FROM rep_top  WHERE rep_top.deleted = 0::numeric) AND rep_top_id IN (SELECT rep_current.rep_top_id FROM rep_current)";

        // INSERT文
        private const string INSERT_DETAIL =
@"INSERT INTO {0}
(
    rep_top_id ,
    rep_row_no ,
    rep_row_name ,
    rep_top_name ,
    public_status ,
    edit_refer_status ,
    rep_top_org ,
    rev_no ,
    def_top_id ,
    report_type ,
    rep_sheet_count ,
    display_sheet_number ,
    server_version ,
    top_remarks1 ,
    top_remarks2 ,
    top_remarks3 ,
    top_remarks4 ,
    top_remarks5 ,
    top_remarks6 ,
    top_remarks7 ,
    top_remarks8 ,
    top_remarks9 ,
    top_remarks10 ,
    deleted ,
    sys_regist_term ,
    sys_regist_user ,
    sys_regist_time ,
    sys_update_term ,
    sys_update_user ,
    sys_update_time 
    {1}
)
SELECT
    rep_top_id ,
    :rep_row_no ,
    :rep_row_name ,
    rep_top_name ,
    public_status ,
    edit_refer_status ,
    rep_top_org ,
    rev_no ,
    def_top_id ,
    report_type ,
    rep_sheet_count ,
    display_sheet_number ,
    server_version ,
    top_remarks1 ,
    top_remarks2 ,
    top_remarks3 ,
    top_remarks4 ,
    top_remarks5 ,
    top_remarks6 ,
    top_remarks7 ,
    top_remarks8 ,
    top_remarks9 ,
    top_remarks10 ,
    deleted ,
    sys_regist_term ,
    sys_regist_user ,
    sys_regist_time ,
    sys_update_term ,
    sys_update_user ,
    sys_update_time 
    {2}
FROM rep_top
WHERE rep_top_id = :rep_top_id;";
        #endregion

        public ReportTableManagerTable(ReportTableConfig configData)
            : base(configData)
        {
            this.ConfigData = configData;
        }

        /// <summary>
        /// Same layout as the pin table but with rep_row_name instead of the pin columns, keyed by
        /// (rep_top_id, rep_row_no). Text in {1} must begin with a comma, since it follows the last
        /// fixed column directly.
        /// </summary>
        protected override string CreateDetailTableSQL() { return CREATE_DETAIL_TABLE; }

        /// <summary>
        /// The view lists the fixed columns except deleted, then the {1} extras, over the query
        /// passed in as {2}.
        /// </summary>
        protected override string CreateDetailViewSQL() { return CREATE_DETAIL_VIEW; }

        /// <summary>
        /// Reads report_{1}_{2}, keeping rep_top_ids present in rep_current whose rep_top row has
        /// deleted = 0; {0} adds the extra columns.
        /// </summary>
        protected override string CreateViewDeatilPartsSQL() { return VIEW_DETAIL_PARTS; }

        /// <summary>
        /// Copies the header columns of the rep_top row for :rep_top_id, with row number and row
        /// name from parameters, so it inserts one row or none.
        /// </summary>
        protected override string CreateInsertDetailSQL() { return INSERT_DETAIL; }

        protected override ReportTables InitializeReportTables(XElement xDef, int defTopOrg = -1)
        {
            return new ReportTablesTable(xDef, defTopOrg);
        }

        protected override HeaderFields InitializeHeaderFields()
        {
            return new HeaderFieldsTable();
        }

        protected override DetailFields InitializeDetailFields()
        {
            return new DetailFieldsTable();
        }

        /// <summary>
        /// listSheetUpdate用のパラメータを追加
        /// </summary>
        protected override void AddCustomDetailsParameter(DbCommand command, DetailRow row)
        {
            // Binds :rep_row_name from the row's RowName; the other parameters of the insert are
            // not added here.
            command.Parameters.Add(DbFactory.CreateParameter("rep_row_name", row.RowName));
        }

        /// <summary>
        /// 指定した帳票がテーブル帳票か判定する
        /// </summary>
        protected override bool IsCustomCheck(XElement xConMas)
        {
            return ReportTableUtility.IsTableReport(xConMas);
        }

        /// <summary>
        /// パーツ定義のカラムを生成
        /// </summary>
        protected override XElement CreateDefField(DetailField field)
        {
            // For a field with key "5", type "N" and ColNo 3 this yields a field element with
            // colNo="3" and text "cluster_5_N".
            var result = new XElement("field", field.GetFieldName());
            result.SetAttributeValue("colNo", field.ColNo);
            return result;
        }

        /// <summary>
        /// 指定したパーツ定義のフィールドのSort
        /// </summary>
        protected override IEnumerable<XElement> GetSortedDefFields(IEnumerable<XElement> fields)
        {
            // Fields without colNo come first, ordered by the integers in the second and third '_'
            // parts of their text, so "a_2_10" comes before "a_10_1". Fields with colNo follow in
            // numeric colNo order. Text without those parts, or with non-numeric ones, makes the
            // sort throw when enumerated.
            return fields
                .Where(f => f.Attribute("colNo") == null)
                .OrderBy(f => int.Parse(f.Value.Split('_')[1]))
                .ThenBy(f => int.Parse(f.Value.Split('_')[2])).Union(
                fields
                    .Where(f => f.Attribute("colNo") != null)
                    .OrderBy(f => int.Parse(f.Attribute("colNo").Value)));
        }

        /// <summary>
        /// clusterの相関エレメントを比較する
        /// </summary>
        protected override Func<DetailValue, bool> GetDetailValueWhereClause(DetailField field)
        {
            // Both fields are cast to DetailField4Table, so a value or field of another type
            // throws InvalidCastException. Values match when their column keys are equal, whatever
            // their row.
            return child => ((DetailField4Table)child.Field).ColumnKey ==
                            ((DetailField4Table)field).ColumnKey;
        }
    }
}
