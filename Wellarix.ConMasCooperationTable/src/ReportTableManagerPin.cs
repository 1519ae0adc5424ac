/*
 * Supplies the pin-report specifics to the shared ReportTableManager. These are the SQL templates
 * for the detail table, its view and row inserts, and the Pin variants of the report table, header
 * and detail field objects. It also binds the pin_point, pin_x and pin_y values for each row. The
 * templates are format strings whose placeholders take a table name and extra column lists
 * appended after the fixed columns. IsCustomCheck reports whether a report XML has DrawingImage
 * clusters, the same test the factory uses to pick this class.
 */
using System;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.ConMasCooperationTable.Data;

namespace Wellarix.ConMasCooperationTable
{
    public class ReportTableManagerPin : ReportTableManager, IDisposable
    {
        #region SQLStatment

        // テーブル作成（pin）
        private const string CREATE_DETAIL_TABLE =
@"CREATE TABLE {0}
(
    rep_top_id integer NOT NULL,
    rep_row_no integer NOT NULL,
    pin_point text,
    pin_x numeric(14,5),
    pin_y numeric(14,5),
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

        // ビュー作成（pin）
        private const string CREATE_DETAIL_VIEW =
@" CREATE OR REPLACE VIEW {0} AS 
SELECT
rep_top_id,
rep_row_no,
pin_point,
pin_x,
pin_y,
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
pin_point,
pin_x,
pin_y,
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
    pin_point ,
    pin_x ,
    pin_y ,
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
    :pin_point ,
    :pin_x ,
    :pin_y ,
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

        public ReportTableManagerPin(ReportTableConfig configData)
            : base(configData)
        {
            this.ConfigData = configData;
        }

        /// <summary>
        /// The table keys rows by (rep_top_id, rep_row_no) and puts pin_point, pin_x and pin_y
        /// beside the copied header columns. Text placed in {1} must begin with a comma, since it
        /// follows the last fixed column directly and ",CONSTRAINT" carries its own.
        /// </summary>
        protected override string CreateDetailTableSQL() { return CREATE_DETAIL_TABLE; }

        /// <summary>
        /// The view lists the fixed columns except deleted, then the {1} extras, over the query
        /// passed in as {2}.
        /// </summary>
        protected override string CreateDetailViewSQL() { return CREATE_DETAIL_VIEW; }

        /// <summary>
        /// Reads report_{1}_{2} and keeps only rep_top_ids that appear in rep_current and whose
        /// rep_top row has deleted = 0; {0} takes the extra columns.
        /// </summary>
        protected override string CreateViewDeatilPartsSQL() { return VIEW_DETAIL_PARTS; }

        /// <summary>
        /// Copies the header columns of the rep_top row with :rep_top_id and takes row number and
        /// pin values from parameters. It therefore inserts one row, or none when rep_top has no
        /// such id. {1} and {2} extend the column list and the select list.
        /// </summary>
        protected override string CreateInsertDetailSQL() { return INSERT_DETAIL; }

        protected override ReportTables InitializeReportTables(XElement xDef, int defTopOrg = -1)
        {
            return new ReportTablesPin(xDef, defTopOrg);
        }

        protected override HeaderFields InitializeHeaderFields()
        {
            return new HeaderFieldsPin();
        }

        protected override DetailFields InitializeDetailFields()
        {
            return new DetailFieldsPin();
        }

        /// <summary>
        /// listSheetUpdate用のパラメータを追加
        /// </summary>
        protected override void AddCustomDetailsParameter(DbCommand command, DetailRow row)
        {
            // The three names match :pin_point, :pin_x and :pin_y in the insert template's select
            // list; :rep_row_no and :rep_top_id are not added here.
            command.Parameters.Add(DbFactory.CreateParameter("pin_point", row.PinPoint));
            command.Parameters.Add(DbFactory.CreateParameter("pin_x", row.PinX));
            command.Parameters.Add(DbFactory.CreateParameter("pin_y", row.PinY));
        }

        /// <summary>
        /// 指定した帳票がピン貼り帳票か判定する
        /// </summary>
        protected override bool IsCustomCheck(XElement xConMas)
        {
            // Same DrawingImage test the factory applies before choosing this manager.
            return ReportTableUtility.IsPinReport(xConMas);
        }
    }
}
