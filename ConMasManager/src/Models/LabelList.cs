/*
 * Builds lists and trees of labels for reports, definitions, document libraries, custom tables and
 * images, applying per-group read rights and a configurable sort order. Each query method gets its
 * table names from SetTableName and builds a recursive WITH query. The anchor selects root labels,
 * the recursive half walks down UPPER_LABEL_ID, and both halves carry the rights clause from
 * CreateLabelReferWhere with :user_id bound from the current web user. Rows come back ordered by
 * LABEL_ID_PATH and LEVEL. Kaisou consumes them in that order to rebuild the label tree, and
 * KaisouToList flattens trees when a flat list is wanted. The SQL uses PostgreSQL syntax (WITH
 * RECURSIVE, ILIKE, STRING_TO_ARRAY, UNNEST, :name parameters), and HttpContext.Current must be
 * set because the user id and session settings are read from it.
 */
namespace ConMasManager.Models
{
    using Wellarix.BrilaTra.Util;
    using Wellarix.Standard.Db;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using System.Web;

    /// <summary>
    /// ラベルの一覧を作成するクラス
    /// </summary>
    [Serializable]
    public class LabelList
    {
        #region [プロパティ定義]

        /// <summary>
        /// Set once in the constructor; every command created by this class takes its connection
        /// from it through GetConnection.
        /// </summary>
        private ConnectionManager cm;

        //定義承認を利用するか
        public bool IsDefinisionApproveLabel { get; set; }

        #endregion

        #region [拡張項目:自動ラベル]
        //自動ラベル
        private AutoLabelItem _autoLabelItem = null;
        #endregion
        #region [コンストラクタ]

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LabelList(ConnectionManager cm)
        {
            this.cm = cm;
            // Kaisou passes each row's AUTO_LABEL_NAME through this item's ReplaceLocale, so the
            // item must exist before any query method reads rows.
            _autoLabelItem = new AutoLabelItem();
        }

        #endregion

        #region [public メソッド]

        /// <summary>
        /// 報告書情報のラベル一覧を取得する
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="topId">バインダー情報</param>
        /// <param name="searchString">ラベル名（曖昧検索）</param>
        /// <returns>ラベル一覧</returns>
        public List<Label> GetLabelRepList(
          LabelList.LabelMode mode,
          string topId,
          string searchString)
        {
            // The five wrappers differ only in the ReportMode they pass. Each calls GetLabelList
            // with isMentenance false, which for Rep keeps automatically created labels out of the
            // query.
            return this.GetLabelList(LabelList.ReportMode.Rep, mode, topId, searchString, false);
        }

        /// <summary>
        /// 定義情報のラベル一覧を取得する
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="topId">バインダー情報</param>
        /// <param name="searchString">ラベル名（曖昧検索）</param>
        /// <returns>ラベル一覧</returns>
        public List<Label> GetLabelDefList(
          LabelList.LabelMode mode,
          string topId,
          string searchString)
        {
            // Def reads MST_LABEL_DEF and links through DEF_LABEL by DEF_TOP_ID. In Hierarchy mode
            // the charge label appears only when IsDefinisionApproveLabel is set and definition
            // approve mode is on.
            return this.GetLabelList(LabelList.ReportMode.Def, mode, topId, searchString, false);
        }

        /// <summary>
        /// ユーザライブラリのラベル一覧を取得する
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="topId">バインダー情報</param>
        /// <param name="searchString">ラベル名（曖昧検索）</param>
        /// <returns>ラベル一覧</returns>
        public List<Label> GetLabelDefRepList(
          LabelList.LabelMode mode,
          string topId,
          string searchString)
        {
            // DefRep reads the report label master and rights tables but checks links in
            // DEF_REP_LABEL, and it selects the auto label name.
            return this.GetLabelList(LabelList.ReportMode.DefRep, mode, topId, searchString, false);
        }

        /// <summary>
        /// 共通文書情報のラベル一覧を取得する
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="topId">バインダー情報</param>
        /// <param name="searchString">ラベル名（曖昧検索）</param>
        /// <returns>ラベル一覧</returns>
        public List<Label> GetLabelComLibList(
          LabelList.LabelMode mode,
          string topId,
          string searchString)
        {
            // For ComLIb a stored name sort is replaced by display-number order, and no Trash
            // label is added even in Hierarchy mode.
            return this.GetLabelList(LabelList.ReportMode.ComLIb, mode, topId, searchString, false);
        }

        /// <summary>
        /// 生成・定義文書情報のラベル一覧を取得する
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="topId">バインダー情報</param>
        /// <param name="searchString">ラベル名（曖昧検索）</param>
        /// <returns>ラベル一覧</returns>
        public List<Label> GetLabelRepLibList(
          LabelList.LabelMode mode,
          string topId,
          string searchString)
        {
            // RepLIb behaves like ComLIb, using the report document label tables keyed by
            // DOCUMENT_ID.
            return this.GetLabelList(LabelList.ReportMode.RepLIb, mode, topId, searchString, false);
        }
        /// <summary>
        /// 生成・定義文書情報の自動ラベル一覧を取得する
        /// </summary>
        /// <returns>ラベル一覧</returns>
        #region [拡張項目:自動ラベル]
        public List<Label> GetAutoLabelList()
        {
            // Always reads MST_LABEL_REP with REP_LABEL_ROLE rights, whatever mode other methods
            // use. It returns a flat list holding only the labels whose auto label name is not
            // empty after locale replacement.
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();

                string referWhere = CreateLabelReferWhere("rep_label_role");
                var sb = new StringBuilder();

                sb.Append(" WITH RECURSIVE R AS (");
                sb.Append(" SELECT A.MST_LABEL_ID");
                sb.Append("       ,A.UPPER_LABEL_ID");
                sb.Append("       ,A.LABEL_NAME");
                sb.Append("       ,A.LABEL_ID_PATH");
                sb.Append("       ,A.LABEL_NAME_PATH");
                sb.Append("       ,A.LABEL_ICON_ID");
                sb.Append("       ,A.LABEL_REMARKS");
                sb.Append("       ,A.DIPLAY_NUMBER");
                sb.Append("       ,1 AS LEVEL");
                // A null auto_creation counts as 0 through COALESCE, so only rows with
                // auto_creation 1 carry a name. All other rows get an empty string and are later
                // dropped by the final filter.
                sb.Append("       , CASE WHEN COALESCE(A.auto_creation, 0) = 1 THEN A.auto_label_name ELSE '' END AS AUTO_LABEL_NAME");
                sb.Append("  FROM  mst_label_rep AS A");
                sb.Append("  WHERE UPPER_LABEL_ID IS NULL");
                sb.Append(referWhere);
                sb.Append(" UNION ALL");
                sb.Append(" SELECT A.MST_LABEL_ID");
                sb.Append("       ,A.UPPER_LABEL_ID");
                sb.Append("       ,A.LABEL_NAME");
                sb.Append("       ,A.LABEL_ID_PATH");
                sb.Append("       ,A.LABEL_NAME_PATH");
                sb.Append("       ,A.LABEL_ICON_ID");
                sb.Append("       ,A.LABEL_REMARKS");
                sb.Append("       ,A.DIPLAY_NUMBER");
                sb.Append("       ,R.LEVEL + 1");
                sb.Append("       , CASE WHEN COALESCE(A.auto_creation, 0) = 1 THEN A.auto_label_name ELSE '' END AS AUTO_LABEL_NAME");
                sb.Append("  FROM  mst_label_rep AS A");
                sb.Append("       ,R");
                sb.Append("  WHERE A.UPPER_LABEL_ID = R.MST_LABEL_ID");
                sb.Append(referWhere);
                sb.Append(")");
                sb.Append("SELECT DISTINCT");
                sb.Append("       R.MST_LABEL_ID");
                sb.Append("      ,R.UPPER_LABEL_ID");
                sb.Append("      ,R.LABEL_NAME");
                sb.Append("      ,R.LABEL_ID_PATH");
                sb.Append("      ,R.LABEL_NAME_PATH");
                sb.Append("      ,R.LABEL_ICON_ID");
                sb.Append("      ,R.LABEL_REMARKS");
                sb.Append("      ,R.DIPLAY_NUMBER");
                sb.Append("      ,R.AUTO_LABEL_NAME");
                sb.Append("      ,LEVEL");
                sb.Append("      ,CASE WHEN B.MST_LABEL_ID IS NULL THEN FALSE");
                sb.Append("            ELSE TRUE");
                sb.Append("       END AS CHK");
                sb.Append(" FROM R LEFT JOIN mst_label_rep AS B");
                sb.Append("      ON R.MST_LABEL_ID = B.MST_LABEL_ID");
                sb.Append(" ORDER BY R.LABEL_ID_PATH, LEVEL ");

                cmd.CommandText = sb.ToString();

                cmd.Parameters.Clear();
                // Both halves of the recursive query compare :user_id against group membership and
                // the admin user id, so this single binding serves every reference.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));

                // 自ラベルリスト作成
                List<Label> labelList = new List<Label>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    int Cnt = 0;
                    while (Cnt < dt.Rows.Count)
                    {
                        // Each Kaisou call consumes one root and all rows below it, advancing Cnt
                        // past them, so each pass adds one top-level tree. No sort type is passed,
                        // so children are ordered by display number.
                        labelList.Add(Kaisou(dt, ref Cnt));
                    }

                    // Roots are sorted by display number before flattening, so the flat order is
                    // depth-first with display-number order at every level.
                    labelList = labelList.OrderBy(q => q.DisplayNumber).ToList();
                    List<Label> labelListfilter = new List<Label>();

                    foreach (var label in labelList)
                    {
                        KaisouToList(label, ref labelListfilter);
                    }

                    // Filtering after flattening keeps auto labels that sit below ordinary
                    // parents. The parents themselves are left out of the result.
                    labelList = labelListfilter.Where(child => !string.IsNullOrEmpty(child.AutoLabelName)).ToList();
                }
                return labelList;
            }
        }
        #endregion

        /// <summary>
        /// ラベルの一覧を取得する
        /// </summary>
        /// <param name="reportMode">報告書区分</param>
        /// <param name="labelMode">表示モード</param>
        /// <param name="topId">最上位ラベルID</param>
        /// <param name="searchString">ラベル名（曖昧検索用）</param>
        /// <returns>ラベルリスト</returns>
        public List<Label> GetLabelList(
          LabelList.ReportMode reportMode,
          LabelList.LabelMode labelMode,
          string topId,
          string searchString,
          bool isMentenance = false)
        {
            // テーブル名を取得
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
            // This one command runs both the setting query and the label query; CommandText and
            // Parameters are replaced before each run.
            cmd.Connection = this.cm.GetConnection();

            string tableMstLabelName = string.Empty;
            string tableLabelName = string.Empty;
            string columnTopId = string.Empty;
            string tableRoleName = string.Empty;

            // テーブル名指定
            SetTableName(reportMode, ref tableMstLabelName, ref tableLabelName, ref columnTopId, ref tableRoleName);

            #region 共通ライブラリのラベルの並び順を取得する
            //設定値取得
            var workStr = "SELECT COM_VALUE FROM MST_COMMON WHERE COM_KEY = 'LABEL_SETTING' AND COM_NAME = 'SORT_TYPE'";

            // If MST_COMMON has no LABEL_SETTING/SORT_TYPE row, sortType stays "0" (display-number
            // order); any other stored value means Name then ID order.
            var sortType = "0";
            cmd.CommandText = workStr;
            using (DataTable dtSetting = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                if (dtSetting.Rows.Count > 0)
                {
                    // Only the first column of the first row is read; further matching rows are
                    // ignored.
                    sortType = dtSetting.Rows[0][0].ToString();

                    //生成定義文書/共通文書なら表示順
                    if (reportMode == ReportMode.ComLIb ||
                        reportMode == ReportMode.ComMas ||
                        reportMode == ReportMode.ImageLib ||
                        reportMode == ReportMode.RepLIb ||
                        reportMode == ReportMode.RepMas)
                    {
                        // Library, image and custom table modes always use display-number order,
                        // even when the setting asks for name order.
                        sortType = "0";
                    }
                }
            }
            #endregion

            // ラベル名前条件
            var nameCondition = string.Empty;

            if (!string.IsNullOrEmpty(topId))
            {
                // This goes into the LEFT JOIN's ON clause, so labels are not removed; CHK becomes
                // true only for labels linked to this topId. long.Parse throws on non-numeric
                // text, and only the parsed number reaches the SQL text.
                nameCondition = " AND B." + columnTopId + " = " + long.Parse(topId).ToString();
            }
            if (!string.IsNullOrWhiteSpace(searchString))
            {
                nameCondition = " AND R.LABEL_NAME LIKE :label_name";
            }

            // 自動ラベル条件
            var whereAutoLabel = string.Empty;
            if (reportMode == ReportMode.Rep && !isMentenance)
            {   // 自動ラベルは表示しない
                // Only Rep outside maintenance hides auto-created labels; COALESCE makes a null
                // auto_creation count as an ordinary label.
                whereAutoLabel = @" AND COALESCE(auto_creation, 0) <> 1";
            }

            // 結果
            List<Label> labelList;

            //自動ラベル
            var autoWorkStr = "       ,'' AS AUTO_LABEL_NAME";
            if ((reportMode == ReportMode.Rep) ||
                (reportMode == ReportMode.DefRep) ||
                (reportMode == ReportMode.RepDataOutput))
            {   //自動ラベルを表示する
                // Rep, DefRep and RepDataOutput carry the auto label name. Every other mode
                // selects an empty AUTO_LABEL_NAME, so Kaisou can read the same column in all
                // modes.
                autoWorkStr = "       ,CASE WHEN COALESCE(A.auto_creation, 0) = 1 THEN A.auto_label_name ELSE '' END AS AUTO_LABEL_NAME";
            }

            // ラベルの参照権限用Where句
            var referWhere = CreateLabelReferWhere(tableRoleName);

            // ラベルのToolTip表示モード
            var labelMode2 = string.Empty;
            // For Rep and Def the label mode comes from the user's session; other modes leave
            // labelMode2 empty. Only the value "1" later adds the SetWhereLabelMode restriction.
            if (reportMode == ReportMode.Rep)
            {
                if (System.Web.HttpContext.Current.Session["SESSION_REPORT_LABEL_MODE"] != null) labelMode2 = System.Web.HttpContext.Current.Session["SESSION_REPORT_LABEL_MODE"].ToString();
            }
            else if (reportMode == ReportMode.Def)
            {
                if (System.Web.HttpContext.Current.Session["SESSION_DEF_LABEL_MODE"] != null) labelMode2 = System.Web.HttpContext.Current.Session["SESSION_DEF_LABEL_MODE"].ToString();
            }
            var orderbyModeStr = "";
            var sb = new StringBuilder();

            // The anchor takes root labels (UPPER_LABEL_ID null) at LEVEL 1, and the recursive
            // half joins each label to its already found parent with LEVEL + 1. Because the
            // filters sit in both halves, a label that fails them also hides its whole subtree,
            // since its children are never reached.
            sb.Append(" WITH RECURSIVE R AS (");
            sb.Append(" SELECT A.MST_LABEL_ID");
            sb.Append("       ,A.UPPER_LABEL_ID");
            sb.Append("       ,A.LABEL_NAME");
            sb.Append("       ,A.LABEL_ID_PATH");
            sb.Append("       ,A.LABEL_NAME_PATH");
            sb.Append("       ,A.LABEL_ICON_ID");
            sb.Append("       ,A.LABEL_REMARKS");
            sb.Append("       ,A.DIPLAY_NUMBER");
            sb.Append("       ,1 AS LEVEL");
            sb.Append(autoWorkStr);
            sb.Append("  FROM  " + tableMstLabelName + " AS A");
            sb.Append("  WHERE UPPER_LABEL_ID IS NULL");
            sb.Append(whereAutoLabel);
            sb.Append(referWhere);
            // The readable-document restriction applies only for Rep or Def, outside maintenance,
            // in Hierarchy mode, when the session mode is "1". The recursive half repeats the same
            // test.
            if ((reportMode == ReportMode.Rep || reportMode == ReportMode.Def) && (!isMentenance && labelMode == LabelMode.Hierarchy) && labelMode2 == "1") sb.Append(SetWhereLabelMode(reportMode));
            sb.Append(" UNION ALL");
            sb.Append(" SELECT A.MST_LABEL_ID");
            sb.Append("       ,A.UPPER_LABEL_ID");
            sb.Append("       ,A.LABEL_NAME");
            sb.Append("       ,A.LABEL_ID_PATH");
            sb.Append("       ,A.LABEL_NAME_PATH");
            sb.Append("       ,A.LABEL_ICON_ID");
            sb.Append("       ,A.LABEL_REMARKS");
            sb.Append("       ,A.DIPLAY_NUMBER");
            sb.Append("       ,R.LEVEL + 1");
            sb.Append(autoWorkStr);
            sb.Append("  FROM  " + tableMstLabelName + " AS A");
            sb.Append("       ,R");
            sb.Append("  WHERE A.UPPER_LABEL_ID = R.MST_LABEL_ID");
            sb.Append(whereAutoLabel);
            sb.Append(referWhere);
            if ((reportMode == ReportMode.Rep || reportMode == ReportMode.Def) && (!isMentenance && labelMode == LabelMode.Hierarchy) && labelMode2 == "1") sb.Append(SetWhereLabelMode(reportMode));
            sb.Append(")");
            sb.Append("SELECT DISTINCT");
            sb.Append("       R.MST_LABEL_ID");
            sb.Append("      ,R.UPPER_LABEL_ID");
            sb.Append("      ,R.LABEL_NAME");
            sb.Append("      ,R.LABEL_ID_PATH");
            sb.Append("      ,R.LABEL_NAME_PATH");
            sb.Append("      ,R.LABEL_ICON_ID");
            sb.Append("      ,R.LABEL_REMARKS");
            sb.Append("      ,R.DIPLAY_NUMBER");
            sb.Append("      ,R.AUTO_LABEL_NAME");
            sb.Append("      ,LEVEL");
            sb.Append("      ,CASE WHEN B.MST_LABEL_ID IS NULL THEN FALSE");
            sb.Append("            ELSE TRUE");
            sb.Append("       END AS CHK");
            // B is the mode's link table. DISTINCT collapses the repeated rows the LEFT JOIN
            // yields when several link rows point at one label, and CHK is true when a link row
            // matches the ON clause.
            sb.Append(" FROM R LEFT JOIN " + tableLabelName + " AS B");
            sb.Append("      ON R.MST_LABEL_ID = B.MST_LABEL_ID");
            sb.Append(nameCondition);
            // Kaisou depends on this ordering: each label must be followed directly by its
            // descendants, with LEVEL deciding nesting.
            sb.Append(" ORDER BY R.LABEL_ID_PATH, LEVEL " + orderbyModeStr);

            cmd.CommandText = sb.ToString();

            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
            if (!string.IsNullOrWhiteSpace(searchString))
            {
                // The text is bound as %text%, so it matches anywhere in the value; a % or _
                // inside searchString still acts as a LIKE wildcard.
                cmd.Parameters.Add(DbFactory.CreateParameter("label_name", string.Format(@"%{0}%", searchString)));
            }

            labelList = new List<Label>();

            // Hierarchy mode returns root labels with children nested, preceded by pseudo labels
            // with fixed IDs (Charge, All, NoLabel) and, outside library and custom table modes,
            // followed by Trash. The else branch returns a flat depth-first list.
            if (labelMode == LabelList.LabelMode.Hierarchy)
            {
                // モード「Hierarchy」の場合、Root階層に各種ラベルを付与しておく

                // 編集中報告書を生成したユーザのみを表示する「担当者」
                if (reportMode == LabelList.ReportMode.Rep)
                {
                    // 「名前の～の担当」ラベル
                    var chargeString =
                        string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.NameTemplete, Common.GetUserName(Common.GetUserID(HttpContext.Current.User.Identity.Name))) +
                        Wellarix.BrilaTra.Properties.IRResources.IRResource.charge;
                    // The charge label's text is the user's name formatted through NameTemplete
                    // plus the charge suffix. For Rep it has three fixed children: Approve, Remand
                    // and Applicant.
                    var chargeLabel = new Label(false, "Charge", "Charge", chargeString, chargeString, 0, "", 1);

                    chargeLabel.child.Add(new Label(false, "Approve", "Approve", Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveLabel, 0, "", 2));
                    chargeLabel.child.Add(new Label(false, "Remand", "Remand", Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, 0, "", 2));
                    chargeLabel.child.Add(new Label(false, "Applicant", "Applicant", Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplicantLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplicantLabel, 0, "", 2));

                    labelList.Add(chargeLabel);
                }
                // モード「Hierarchy」の場合、Root階層に各種ラベルを付与しておく
                // 定義情報一覧画面
                else if (reportMode == LabelList.ReportMode.Def &&
                    IsDefinisionApproveLabel &&
                    ConMasUtility.IsDefinitionApproveMode(cm))
                {
                    // GroupRoleManager decides the definition charge label. With role_def_approve
                    // its children are Approve and Remand, otherwise Remand and Applicant, with a
                    // different suffix on the text.
                    var managerRole = new GroupRoleManager();
                    //定義承認役割あり
                    if (managerRole.role_def_approve)
                    {
                        // 「名前の～の担当」ラベル
                        var chargeString =
                            string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.NameTemplete, Common.GetUserName(Common.GetUserID(HttpContext.Current.User.Identity.Name))) +
                            Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveCharge;
                        var chargeLabel = new Label(false, "Charge", "Charge", chargeString, chargeString, 0, "", 1);

                        chargeLabel.child.Add(new Label(false, "Approve", "Approve", Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveLabel, 0, "", 2));
                        chargeLabel.child.Add(new Label(false, "Remand", "Remand", Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, 0, "", 2));

                        labelList.Add(chargeLabel);
                    }
                    else
                    {
                        // 「名前の～の担当」ラベル
                        var chargeString =
                            string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.NameTemplete, Common.GetUserName(Common.GetUserID(HttpContext.Current.User.Identity.Name))) +
                            Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplyCharge;

                        var chargeLabel = new Label(false, "Charge", "Charge", chargeString, chargeString, 0, "", 1);
                        chargeLabel.child.Add(new Label(false, "Remand", "Remand", Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, 0, "", 2));
                        chargeLabel.child.Add(new Label(false, "Applicant", "Applicant", Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplicantLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplicantLabel, 0, "", 2));

                        labelList.Add(chargeLabel);
                    }
                }

                // 「全データ」ラベル
                labelList.Add(new Label(false, "All", "All", Wellarix.BrilaTra.Properties.IRResources.IRResource.allData, Wellarix.BrilaTra.Properties.IRResources.IRResource.allData, 0, "", 0));
                // 「ラベルなし」ラベル
                labelList.Add(new Label(false, "NoLabel", "NoLabel", Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel, 0, "", 0));


                // ユーザラベルの取得
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // The user label trees are added after the pseudo labels. LINQ OrderBy is
                    // stable, so entries with equal display numbers keep the order in which they
                    // were added.
                    int Cnt = 0;
                    while (Cnt < dt.Rows.Count)
                    {
                        labelList.Add(this.Kaisou(dt, ref Cnt, sortType));
                    }
                    if (sortType == "0")
                    {
                        // Only the roots, pseudo labels included, are reordered here; children
                        // were already sorted inside Kaisou.
                        labelList = labelList.OrderBy(q => q.DisplayNumber).ToList();
                    }
                    else
                    {
                        // For name order, the Rep Charge label is kept aside and every pseudo
                        // label is removed from the top level. User labels are then sorted by Name
                        // with ID as tiebreaker, and the fixed labels are put back in front.
                        var repChargeLabel = labelList.FirstOrDefault(child => child.ID == "Charge");
                        labelList = labelList.Where(child =>
                            child.ID != "All" &&
                            child.ID != "NoLabel" &&
                            child.ID != "Charge" &&
                            child.ID != "Approve" &&
                            child.ID != "Remand" &&
                            child.ID != "Applicant").
                            OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();

                        // resultList sets the final front order: any charge label, then All and
                        // NoLabel, then the sorted user labels. Trash is appended afterwards by
                        // the switch.
                        var resultList = new List<Label>();

                        //先頭に追加する
                        //定義承認を利用
                        var role = new GroupRoleManager();
                        // In this rebuild, the charge label is built again for Def in approve
                        // mode. For Rep, the charge label added earlier is put back in front.
                        if (reportMode == ReportMode.Rep && repChargeLabel != null)
                        {
                            // repChargeLabel is null for any mode but Rep, because only Rep added
                            // a Charge label earlier.
                            resultList.Add(repChargeLabel);
                        }
                        if (reportMode == ReportMode.Def &&
                            IsDefinisionApproveLabel &&
                            ConMasUtility.IsDefinitionApproveMode(cm))
                        {
                            //定義承認役割あり
                            if (role.role_def_approve)
                            {
                                // 「名前の～の担当」ラベル
                                var chargeString =
                                    string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.NameTemplete, Common.GetUserName(Common.GetUserID(HttpContext.Current.User.Identity.Name))) +
                                    Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveCharge;
                                var chargeLabel = new Label(false, "Charge", "Charge", chargeString, chargeString, 0, "", 1);

                                chargeLabel.child.Add(new Label(false, "Approve", "Approve", Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.ApproveLabel, 0, "", 2));
                                chargeLabel.child.Add(new Label(false, "Remand", "Remand", Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, 0, "", 2));

                                resultList.Add(chargeLabel);
                            }
                            else
                            {
                                // 「名前の～の担当」ラベル
                                var chargeString =
                                    string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.NameTemplete, Common.GetUserName(Common.GetUserID(HttpContext.Current.User.Identity.Name))) +
                                    Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplyCharge;

                                var chargeLabel = new Label(false, "Charge", "Charge", chargeString, chargeString, 0, "", 1);
                                chargeLabel.child.Add(new Label(false, "Remand", "Remand", Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, Wellarix.BrilaTra.Properties.IRResources.IRResource.ConMasResource_remand, 0, "", 2));
                                chargeLabel.child.Add(new Label(false, "Applicant", "Applicant", Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplicantLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.ApplicantLabel, 0, "", 2));

                                resultList.Add(chargeLabel);
                            }
                        }
                        // All and NoLabel always follow any charge label in this order, whatever
                        // the sort setting.
                        resultList.Add(new Label(false, "All", "All", Wellarix.BrilaTra.Properties.IRResources.IRResource.allData, Wellarix.BrilaTra.Properties.IRResources.IRResource.allData, 0, "", 0));
                        resultList.Add(new Label(false, "NoLabel", "NoLabel", Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel, Wellarix.BrilaTra.Properties.IRResources.IRResource.noLabel, 0, "", 0));

                        if (labelList != null)
                        {
                            resultList.AddRange(labelList);
                        }
                        labelList = resultList;
                    }
                }

                // 文書以外で使用する場合はゴミ箱を追加
                switch (reportMode)
                {
                    // Library, image and custom table modes get no Trash label. Every other mode,
                    // including Def, DefRep and RepDataOutput, ends the Hierarchy list with Trash.
                    case ReportMode.ComLIb:
                    case ReportMode.RepLIb:
                    case ReportMode.ImageLib:
                    case ReportMode.ComMas:
                    case ReportMode.RepMas:
                        break;

                    default:
                        labelList.Add(new Label(false, "Trash", "Trash", Wellarix.BrilaTra.Properties.IRResources.IRResource.trash, Wellarix.BrilaTra.Properties.IRResources.IRResource.trash, 0, "", 0));
                        break;
                }

            }
            else
            {
                // モード「Navigation」の場合、リスト取得のみ
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // The else branch adds no pseudo labels. Trees are built the same way as in
                    // Hierarchy mode and then flattened.
                    int Cnt = 0;
                    while (Cnt < dt.Rows.Count)
                    {
                        labelList.Add(this.Kaisou(dt, ref Cnt, sortType));
                    }

                    if (sortType == "0")
                    {
                        labelList = labelList.OrderBy(q => q.DisplayNumber).ToList();
                    }
                    else
                    {
                        // IDs are strings, so the tiebreaker compares them as text; for example
                        // "10" sorts before "9".
                        labelList = labelList.OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();

                    }
                    // Flattening is pre-order, so each label appears once, directly before its
                    // descendants.
                    List<Label> labelListfilter = new List<Label>();
                    foreach (var label in labelList)
                    {
                        KaisouToList(label, ref labelListfilter);
                    }
                    labelList = labelListfilter;
                }
            }

            return labelList;
            }
        }

        /// <summary>
        /// 表示用のラベル一覧を取得する
        /// </summary>
        /// <param name="reportMode">報告書区分</param>
        /// <param name="searchString">ラベル名パス（曖昧検索用）</param>
        /// <param name="isAllDisplay">すべてのラベルを表示するか</param>
        /// <param name="excludeBinderLabel">バインダーのラベルを除外するか</param>
        /// <returns>ラベルリスト</returns>
        public List<Label> GetLabelViewList(
          LabelList.ReportMode reportMode,
          string searchString = "",
          bool isAllDisplay = false,
          bool excludeBinderLabel = false)
        {
            // Returns root labels with children nested, without pseudo labels or Trash. Unlike
            // GetLabelList, no auto label name is selected for any mode, and Rep always hides
            // auto-created labels.
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.cm.GetConnection();
                cmd.Parameters.Clear();

                string tableMstLabelName = string.Empty;
                string tableLabelName = string.Empty;
                string columnTopId = string.Empty;
                string tableRoleName = string.Empty;

                // テーブル名指定
                SetTableName(reportMode, ref tableMstLabelName, ref tableLabelName, ref columnTopId, ref tableRoleName);

                //設定値取得
                var workStr = "SELECT COM_VALUE FROM MST_COMMON WHERE COM_KEY = 'LABEL_SETTING' AND COM_NAME = 'SORT_TYPE'";

                var sortType = "0";
                cmd.CommandText = workStr;
                using (DataTable dtSetting = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dtSetting.Rows.Count > 0)
                    {
                        // Same rule as GetLabelList: a missing row keeps "0", and library and
                        // custom table modes are forced to "0".
                        sortType = dtSetting.Rows[0][0].ToString();

                        //生成定義文書/共通文書なら表示順
                        if (reportMode == ReportMode.ComLIb ||
                            reportMode == ReportMode.ComMas ||
                            reportMode == ReportMode.ImageLib ||
                            reportMode == ReportMode.RepLIb ||
                            reportMode == ReportMode.RepMas)
                        {
                            sortType = "0";
                        }
                    }
                }

                // ラベル名前条件
                var nameCondition = string.Empty;

                // 自動ラベルは表示しない
                var whereAutoLabel = string.Empty;
                // This method has no maintenance switch, so Rep never lists auto-created labels
                // here.
                if (reportMode == ReportMode.Rep) whereAutoLabel = @" AND COALESCE(auto_creation, 0) <> 1";

                //自動ラベル
                var autoWorkStr = "       ,'' AS AUTO_LABEL_NAME";

                // ラベルの参照権限用Where句
                var referWhere = CreateLabelReferWhere(tableRoleName);

                // ラベルのToolTip表示モード
                var labelMode = string.Empty;
                if (reportMode == ReportMode.Rep)
                {
                    if (System.Web.HttpContext.Current.Session["SESSION_REPORT_LABEL_MODE"] != null) labelMode = System.Web.HttpContext.Current.Session["SESSION_REPORT_LABEL_MODE"].ToString();
                }
                else if (reportMode == ReportMode.Def)
                {
                    if (System.Web.HttpContext.Current.Session["SESSION_DEF_LABEL_MODE"] != null) labelMode = System.Web.HttpContext.Current.Session["SESSION_DEF_LABEL_MODE"].ToString();
                }
                // isAllDisplay clears the session mode, so SetWhereLabelMode is not added and
                // labels with no readable document are listed too.
                if (isAllDisplay) labelMode = string.Empty;

                if (!string.IsNullOrEmpty(searchString))
                {
                    // ILIKE is the case-insensitive LIKE. The pattern wraps searchString in %, so
                    // it matches anywhere in LABEL_NAME_PATH, and it filters rows after the tree
                    // walk.
                    nameCondition = " AND R.LABEL_NAME_PATH ILIKE :search_data";
                    cmd.Parameters.Add(DbFactory.CreateParameter("search_data", string.Format(@"%{0}%", searchString)));
                }

                // バインダーのラベルを除外する
                var excludeBinderLabelWhere = reportMode == ReportMode.Rep && excludeBinderLabel ? @" AND A.BINDER_REP_ID IS NULL" : string.Empty;

                var sb = new StringBuilder();

                sb.Append(" WITH RECURSIVE R AS (");
                sb.Append(" SELECT A.MST_LABEL_ID");
                sb.Append("       ,A.UPPER_LABEL_ID");
                sb.Append("       ,A.LABEL_NAME");
                sb.Append("       ,A.LABEL_ID_PATH");
                sb.Append("       ,A.LABEL_NAME_PATH");
                sb.Append("       ,A.LABEL_ICON_ID");
                sb.Append("       ,A.LABEL_REMARKS");
                sb.Append("       ,A.DIPLAY_NUMBER");
                sb.Append("       ,1 AS LEVEL");
                sb.Append(autoWorkStr);
                sb.Append("  FROM  " + tableMstLabelName + " AS A");
                sb.Append("  WHERE UPPER_LABEL_ID IS NULL");
                sb.Append(whereAutoLabel);
                sb.Append(referWhere);
                sb.Append(excludeBinderLabelWhere);
                // Here the SetWhereLabelMode test depends only on the mode and the session value,
                // not on a LabelMode argument.
                if ((reportMode == ReportMode.Rep || reportMode == ReportMode.Def) && labelMode == "1") sb.Append(SetWhereLabelMode(reportMode));
                sb.Append(" UNION ALL");
                sb.Append(" SELECT A.MST_LABEL_ID");
                sb.Append("       ,A.UPPER_LABEL_ID");
                sb.Append("       ,A.LABEL_NAME");
                sb.Append("       ,A.LABEL_ID_PATH");
                sb.Append("       ,A.LABEL_NAME_PATH");
                sb.Append("       ,A.LABEL_ICON_ID");
                sb.Append("       ,A.LABEL_REMARKS");
                sb.Append("       ,A.DIPLAY_NUMBER");
                sb.Append("       ,R.LEVEL + 1");
                sb.Append(autoWorkStr);
                sb.Append("  FROM  " + tableMstLabelName + " AS A");
                sb.Append("       ,R");
                sb.Append("  WHERE A.UPPER_LABEL_ID = R.MST_LABEL_ID");
                sb.Append(whereAutoLabel);
                sb.Append(referWhere);
                sb.Append(excludeBinderLabelWhere);
                if ((reportMode == ReportMode.Rep || reportMode == ReportMode.Def) && labelMode == "1") sb.Append(SetWhereLabelMode(reportMode));
                sb.Append(")");
                sb.Append("SELECT DISTINCT");
                sb.Append("       R.MST_LABEL_ID");
                sb.Append("      ,R.UPPER_LABEL_ID");
                sb.Append("      ,R.LABEL_NAME");
                sb.Append("      ,R.LABEL_ID_PATH");
                sb.Append("      ,R.LABEL_NAME_PATH");
                sb.Append("      ,R.LABEL_ICON_ID");
                sb.Append("      ,R.LABEL_REMARKS");
                sb.Append("      ,R.DIPLAY_NUMBER");
                sb.Append("      ,R.AUTO_LABEL_NAME");
                sb.Append("      ,LEVEL");
                sb.Append("      ,CASE WHEN B.MST_LABEL_ID IS NULL THEN FALSE");
                sb.Append("            ELSE TRUE");
                sb.Append("       END AS CHK");
                sb.Append(" FROM R LEFT JOIN " + tableLabelName + " AS B");
                sb.Append("      ON R.MST_LABEL_ID = B.MST_LABEL_ID");
                // WHERE 1=1 lets nameCondition begin with AND whether or not a search string was
                // given.
                sb.Append(" WHERE 1=1");
                sb.Append(nameCondition);
                sb.Append(" ORDER BY R.LABEL_ID_PATH, LEVEL");

                cmd.CommandText = sb.ToString();

                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));

                // 結果
                List<Label> labelList = new List<Label>();
                int Cnt = 0;
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    while (Cnt < dt.Rows.Count)
                    {
                        // Children are sorted inside Kaisou with sortType; only the roots are
                        // sorted below, and the trees are returned unflattened.
                        labelList.Add(this.Kaisou(dt, ref Cnt, sortType));
                    }

                    if (sortType == "0")
                    {
                        labelList = labelList.OrderBy(q => q.DisplayNumber).ToList();
                    }
                    else
                    {
                        labelList = labelList.OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();
                    }
                }

                return labelList;
            }
        }

        #endregion

        #region [private メソッド]

        /// <summary>
        /// 取得件数の上限を取得する
        /// </summary>
        /// <returns>上限件数</returns>
        private int? GetLimit()
        {
            // Returns the constant 100; the body never produces null even though the return type
            // allows it.
            return 100;
        }

        /// <summary>
        /// ラベルの参照権限用WHERE句を生成する
        /// </summary>
        /// <param name="tableRoleName">役割テーブル名</param>
        /// <returns></returns>
        private string CreateLabelReferWhere(string tableRoleName)
        {
            // ラベルの参照条件を追加する
            var referWhere = new StringBuilder();
            // A label is readable when no role rows exist for it, when one of its role rows names
            // a group the user belongs to, or when the user is the admin user. The clause refers
            // to alias A and :user_id, so it fits only inside these recursive queries and requires
            // user_id to be bound.
            referWhere.Append(@" AND (");
            referWhere.Append(@"         NOT EXISTS");
            referWhere.Append(@"          (SELECT 1 FROM " + tableRoleName + " rl");
            referWhere.Append(@"            WHERE A.mst_label_id = rl.mst_label_id)");
            referWhere.Append(@"       OR EXISTS");
            referWhere.Append(@"          (SELECT 1 FROM " + tableRoleName + " rl");
            referWhere.Append(@"            WHERE A.mst_label_id = rl.mst_label_id");
            referWhere.Append(@"              AND rl.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id))");
            // The configured admin user id is written into the SQL as a quoted literal and
            // compared with the bound user id. For that user every label passes, whatever its
            // roles.
            referWhere.Append(@"       OR '" + ConMasUtility.GetConmasAdminUserId() + @"' = :user_id");
            referWhere.Append(@"     )");
            
            return referWhere.ToString();
        }

        /// <summary>
        /// ラベルページリストを取得する
        /// </summary>
        /// <param name="reportMode"></param>
        /// <param name="searchLabelData"></param>
        /// <returns></returns>
        public PaginatedList<Label> GetLabelPageList(ReportMode reportMode, LabelSearchData searchLabelData)
        {
            // テーブル名を取得
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                // A count query runs first and the pager is built from its result. Then the list
                // query runs, with OFFSET/LIMIT when paging. The rows are rebuilt into trees and
                // flattened depth-first, keeping only the requested page, and auto-label searches
                // recompute the pager from the auto label count.
                cmd.Connection = this.cm.GetConnection();
                string tableMstLabelName = string.Empty;
                string tableLabelName = string.Empty;
                string columnTopId = string.Empty;
                string tableRoleName = string.Empty;

                // テーブル名指定
                SetTableName(reportMode, ref tableMstLabelName, ref tableLabelName, ref columnTopId, ref tableRoleName);

                #region 共通ライブラリのラベルの並び順を取得する
                //設定値取得
                var workStr = "SELECT COM_VALUE FROM MST_COMMON WHERE COM_KEY = 'LABEL_SETTING' AND COM_NAME = 'SORT_TYPE'";

                // Unlike GetLabelList and GetLabelViewList, the stored sort type is used for every
                // mode here, libraries included.
                var sortType = "0";
                cmd.CommandText = workStr;
                using (DataTable dtSetting = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dtSetting.Rows.Count > 0)
                    {
                        sortType = dtSetting.Rows[0][0].ToString();
                    }
                }
                #endregion

                // ラベルの参照権限用Where句
                var referWhere = CreateLabelReferWhere(tableRoleName);

                // 文書のラベル
                var excludeBinderLabelWhere = reportMode == ReportMode.Rep || reportMode == ReportMode.DefRep ? @" AND A.BINDER_REP_ID IS NULL" : string.Empty;

                //検索条件
                var sb = new StringBuilder();
                // sb collects conditions for the outer WHERE. They filter rows after the
                // recursion, so removing a label here does not remove its children.
                var autoLabelSelect = @"       ,'' AS AUTO_LABEL_NAME";

                // ラベル名前条件
                if (!string.IsNullOrWhiteSpace(searchLabelData.LabelName))
                {
                    // LIKE is case-sensitive here; the pattern is bound later as %LabelName% for
                    // both the count query and the page query.
                    sb.Append(@" AND LABEL_NAME LIKE :label_name");
                }

                // ラベルのチェック状態条件
                if (searchLabelData.LabelCheckedType == "1")
                {   // チェックあり
                    // The checked filter sits in WHERE: unlinked rows have B null after the LEFT
                    // JOIN, so only labels linked to ReportId remain.
                    sb.Append(@" AND B." + columnTopId + @" = " + searchLabelData.ReportId.ToString());
                }
                else if (searchLabelData.LabelCheckedType == "2")
                {   // チェックなし
                    sb.Append(@" AND NOT EXISTS (SELECT 1 FROM " + tableLabelName + @" RLBL WHERE B." + columnTopId + @" = " + searchLabelData.ReportId.ToString() + @" )");
                }

                //報告書で、自動作成ラベルを表示しない
                if (reportMode == ReportMode.DefRep || reportMode == ReportMode.Rep)
                {
                    //自動ラベルを表示する
                    autoLabelSelect = @"       ,CASE WHEN COALESCE(A.auto_creation, 0) = 1 THEN A.auto_label_name ELSE '' END AS AUTO_LABEL_NAME";

                    //自動ラベル
                    if (searchLabelData.LabelSearchType != "1")
                    {
                        // Unless LabelSearchType is "1", rows with an auto label name are removed
                        // in SQL. With "1", all rows are fetched and KaisouToList skips the
                        // ordinary labels in memory.
                        sb.Append(" AND AUTO_LABEL_NAME = ''");
                    }
                }
                var whereStr = string.Empty;
                // whereStr goes into the JOIN condition, not the WHERE, so it only decides which
                // link rows make CHK true. Labels stay in the result whether or not they are
                // linked to ReportId.
                if (searchLabelData.ReportId.HasValue)
                    whereStr = " AND B." + columnTopId + " = " + searchLabelData.ReportId.ToString();


                int totalCount = 0;
                cmd.Parameters.Clear();
                // The count query and the page query need the same parameters, so they are bound
                // here and bound again after the list is cleared for the second run.
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
                if (!string.IsNullOrWhiteSpace(searchLabelData.LabelName))
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("label_name", string.Format(@"%{0}%", searchLabelData.LabelName)));
                }

                // ラベル総数を取得するSQL
                cmd.CommandText = this.CreateLabelListSearchQuery(
                                                                    true,
                                                                    autoLabelSelect,
                                                                    tableMstLabelName,
                                                                    referWhere,
                                                                    sb.ToString(),
                                                                    tableLabelName,
                                                                    whereStr,
                                                                    excludeBinderLabelWhere);
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // COUNT(1) always returns exactly one row, so Rows[0] exists even when no
                    // label matches; an empty result gives 0.
                    totalCount = int.Parse(dt.Rows[0][0].ToString());
                }

                PaginatedList<Label> pagerData = null;
                // The pager is built from the SQL count first because the OFFSET/LIMIT values are
                // taken from it.
                pagerData = new PaginatedList<Label>(totalCount, searchLabelData.PageIndex, searchLabelData.PageSize);

                var limitOffset = string.Empty;

                // 表示件数を取得
                if (searchLabelData.IsPaging)
                    limitOffset = string.Format(@" OFFSET {0} LIMIT {1} ", pagerData.FromIndex.ToString(), pagerData.ToIndex.ToString());

                // ラベルの一覧を取得するSQLを生成
                cmd.CommandText = this.CreateLabelListSearchQuery(
                                                                    false,
                                                                    autoLabelSelect,
                                                                    tableMstLabelName,
                                                                    referWhere,
                                                                    sb.ToString(),
                                                                    tableLabelName,
                                                                    whereStr,
                                                                    excludeBinderLabelWhere) + limitOffset;

                // パラメータをクリア
                cmd.Parameters.Clear();

                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Common.GetUserID(HttpContext.Current.User.Identity.Name)));
                if (!string.IsNullOrWhiteSpace(searchLabelData.LabelName))
                {
                    cmd.Parameters.Add(DbFactory.CreateParameter("label_name", string.Format(@"%{0}%", searchLabelData.LabelName)));
                }

                // 結果
                List<Label> labelList = new List<Label>();
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    int Cnt = 0;
                    while (Cnt < dt.Rows.Count)
                    {
                        // No sort type is passed, so children are always ordered by display number
                        // here, while roots follow sortType below.
                        labelList.Add(this.Kaisou(dt, ref Cnt));
                    }
                    if (sortType == "0")
                    {
                        labelList = labelList.OrderBy(q => q.DisplayNumber).ToList();
                    }
                    else
                    {
                        labelList = labelList.OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();
                    }
                    List<Label> labelListfilter = new List<Label>();
                    // loopIndex is shared across all trees. It numbers the counted labels in
                    // depth-first order so KaisouToList can keep only those on the requested page.
                    var loopIndex = 0;
                    foreach (var label in labelList)
                    {
                        KaisouToList(label, ref labelListfilter, pagerData, ref loopIndex, searchLabelData.LabelSearchType);
                    }

                    // With LabelSearchType "1" the SQL count included ordinary labels, so the
                    // pager is rebuilt from the number of auto labels in the fetched trees. The
                    // page items were already chosen above.
                    if (searchLabelData.LabelSearchType == "1")
                    {
                        var iCount = 0;
                        foreach (var label in labelList)
                        {
                            CountAutoLabel(label, ref iCount);
                        }
                        pagerData = new PaginatedList<Label>(iCount, searchLabelData.PageIndex, searchLabelData.PageSize);
                    }
                    labelList = labelListfilter;
                }
                // 結果セット
                pagerData.SetDataSource(labelList.AsQueryable());

                return pagerData;
            }
        }

        /// <summary>
        /// ラベルの一覧を取得するSQLを作成する
        /// </summary>
        /// <param name="isCount">カウント取得かどうか</param>
        /// <param name="autoLabelSelect">自動ラベル名称</param>
        /// <param name="tableMstLabelName">ラベルマスタテーブル名</param>
        /// <param name="referWhere">自由Where句</param>
        /// <param name="whereQuery">ラベルの検索条件(AND句から始まるWhere句)</param>
        /// <param name="tableLabelName">ラベルテーブル名</param>
        /// <param name="joinQuery">ラベルテーブルJOIN条件</param>
        /// <param name="excludeBinderLabelWhere">文書ラベルのバインダーラベルを除外する検索条件</param>
        /// <returns>SQL文</returns>
        private string CreateLabelListSearchQuery(
                                                    bool isCount,
                                                    string autoLabelSelect,
                                                    string tableMstLabelName,
                                                    string referWhere,
                                                    string whereQuery,
                                                    string tableLabelName,
                                                    string joinQuery,
                                                    string excludeBinderLabelWhere)
        {
            // The count and the list share one body, so a condition passed in applies to both.
            // joinQuery follows the label id match in the ON clause, and whereQuery follows WHERE
            // 1=1, so either may be empty or a run of AND clauses.
            string sql = string.Empty;
            var sb = new StringBuilder();
            sb.Append(" WITH RECURSIVE R AS (");
            sb.Append(" SELECT A.MST_LABEL_ID");
            sb.Append("       ,A.UPPER_LABEL_ID");
            sb.Append("       ,A.LABEL_NAME");
            sb.Append("       ,A.LABEL_ID_PATH");
            sb.Append("       ,A.LABEL_NAME_PATH");
            sb.Append("       ,A.LABEL_ICON_ID");
            sb.Append("       ,A.LABEL_REMARKS");
            sb.Append("       ,A.DIPLAY_NUMBER");
            sb.Append("       ,1 AS LEVEL");
            sb.Append(autoLabelSelect);
            sb.Append("  FROM  " + tableMstLabelName + " AS A");
            sb.Append("  WHERE UPPER_LABEL_ID IS NULL");
            sb.Append(referWhere);
            sb.Append(excludeBinderLabelWhere);
            sb.Append(" UNION ALL");
            sb.Append(" SELECT A.MST_LABEL_ID");
            sb.Append("       ,A.UPPER_LABEL_ID");
            sb.Append("       ,A.LABEL_NAME");
            sb.Append("       ,A.LABEL_ID_PATH");
            sb.Append("       ,A.LABEL_NAME_PATH");
            sb.Append("       ,A.LABEL_ICON_ID");
            sb.Append("       ,A.LABEL_REMARKS");
            sb.Append("       ,A.DIPLAY_NUMBER");
            sb.Append("       ,R.LEVEL + 1");
            sb.Append(autoLabelSelect);
            sb.Append("  FROM  " + tableMstLabelName + " AS A");
            sb.Append("       ,R");
            sb.Append("  WHERE A.UPPER_LABEL_ID = R.MST_LABEL_ID");
            sb.Append(referWhere);
            sb.Append(excludeBinderLabelWhere);
            sb.Append(")");
            sb.Append("SELECT DISTINCT");
            sb.Append("       R.MST_LABEL_ID");
            sb.Append("      ,R.UPPER_LABEL_ID");
            sb.Append("      ,R.LABEL_NAME");
            sb.Append("      ,R.LABEL_ID_PATH");
            sb.Append("      ,R.LABEL_NAME_PATH");
            sb.Append("      ,R.LABEL_ICON_ID");
            sb.Append("      ,R.LABEL_REMARKS");
            sb.Append("      ,R.DIPLAY_NUMBER");
            sb.Append("      ,R.AUTO_LABEL_NAME");
            sb.Append("      ,LEVEL");
            sb.Append("      ,CASE WHEN B.MST_LABEL_ID IS NULL THEN FALSE");
            sb.Append("            ELSE TRUE");
            sb.Append("       END AS CHK");
            sb.Append(" FROM R LEFT JOIN " + tableLabelName + " AS B");
            sb.Append("      ON R.MST_LABEL_ID = B.MST_LABEL_ID " + joinQuery);
            sb.Append(" WHERE 1=1");
            sb.Append(whereQuery);

            // For counting, the whole DISTINCT query becomes subquery LBL with no ORDER BY; for
            // example, three distinct label rows give 3.
            var sqlCount = @"SELECT COUNT(1) FROM ( {0} ) LBL";
            if (isCount)
            {
                sql = string.Format(sqlCount, sb.ToString());
            }
            else
            {
                sql = sb.ToString();
                // The list form ends with ORDER BY so callers can append OFFSET/LIMIT while Kaisou
                // still receives each label before its descendants.
                sql += @" ORDER BY R.LABEL_ID_PATH, LEVEL ";
            }

            return sql;
        }

        /// <summary>
        /// テーブル名
        /// </summary>
        /// <param name="reportMode">報告書区分</param>
        /// <param name="tableMstLabelName">ラベルマスタテーブル</param>
        /// <param name="tableLabelName">ラベル連携テーブル</param>
        /// <param name="columnTopId">トップIDのカラム名</param>
        /// <param name="tableRoleName">役割テーブル名</param>
        private void SetTableName(
            ReportMode reportMode,
            ref string tableMstLabelName,
            ref string tableLabelName,
            ref string columnTopId,
            ref string tableRoleName)
        {
            // Fills the table and column names for each mode. A mode not listed here leaves all
            // four names as they were passed in. RepDataOutput reads the report labels as Rep does.
            if (reportMode == ReportMode.Rep || reportMode == ReportMode.RepDataOutput)
            {
                tableMstLabelName = "MST_LABEL_REP";
                tableLabelName = "REP_LABEL";
                columnTopId = "REP_TOP_ID";
                tableRoleName = "REP_LABEL_ROLE";
            }
            else if (reportMode == ReportMode.DefRep)
            {
                // DefRep uses the report label master and rights tables but links labels through
                // DEF_REP_LABEL by DEF_TOP_ID.
                tableMstLabelName = "MST_LABEL_REP";
                tableLabelName = "DEF_REP_LABEL";
                columnTopId = "DEF_TOP_ID";
                tableRoleName = "REP_LABEL_ROLE";
            }
            else if (reportMode == ReportMode.Def)
            {
                tableMstLabelName = "MST_LABEL_DEF";
                tableLabelName = "DEF_LABEL";
                columnTopId = "DEF_TOP_ID";
                tableRoleName = "DEF_LABEL_ROLE";
            }
            else if (reportMode == ReportMode.ComLIb)
            {
                // ComLIb, RepLIb and ImageLib link labels to documents by DOCUMENT_ID, each with
                // its own master, link and role tables.
                tableMstLabelName = "MST_LABEL_COMMON_DOCUMENT";
                tableLabelName = "COMMON_DOCUMENT_LABEL";
                columnTopId = "DOCUMENT_ID";
                tableRoleName = "COMMON_DOCUMENT_LABEL_ROLE";
            }
            else if (reportMode == ReportMode.RepLIb)
            {
                tableMstLabelName = "MST_LABEL_REPORT_DOCUMENT";
                tableLabelName = "REPORT_DOCUMENT_LABEL";
                columnTopId = "DOCUMENT_ID";
                tableRoleName = "REPORT_DOCUMENT_LABEL_ROLE";
            }
            else if (reportMode == ReportMode.ComMas)
            {
                // The custom table modes use lowercase names; PostgreSQL folds unquoted
                // identifiers to lowercase, so the case difference has no effect.
                tableMstLabelName = "mst_label_common_custom_table";
                tableLabelName = "common_custom_table_label";
                columnTopId = "master_id";
                tableRoleName = "common_custom_table_label_role";
            }
            else if (reportMode == ReportMode.RepMas)
            {
                tableMstLabelName = "mst_label_report_custom_table";
                tableLabelName = "report_custom_table_label";
                columnTopId = "master_id";
                tableRoleName = "report_custom_table_label_role";
            }
            else if (reportMode == ReportMode.ImageLib)
            {
                tableMstLabelName = "MST_LABEL_IMAGE_DOCUMENT";
                tableLabelName = "IMAGE_DOCUMENT_LABEL";
                columnTopId = "DOCUMENT_ID";
                tableRoleName = "IMAGE_DOCUMENT_LABEL_ROLE";
            }
        }

        /// <summary>
        /// 「ラベルメニューでの表示」が「ON」の部品・Imgのみ表示するWHERE句を設定する
        /// </summary>
        /// <param name="reportMode">報告書区分</param>
        /// <returns>Where句</returns>
        private string SetWhereLabelMode(LabelList.ReportMode reportMode)
        {
            // Keeps label A only if it lies on the id path of a label attached to a record that is
            // not deleted, has a current row, and is readable by one of the user's groups (role
            // read value above 0). label_id_path is split on '/' and cast to integers, so a path
            // 1/4/9 lets labels 1, 4 and 9 pass: ancestors of a used label stay visible.
            var where = new StringBuilder();

            string tableName = "rep";
            // Any mode other than Def falls back to the rep tables; the calls here pass only Rep
            // or Def.
            if (reportMode == ReportMode.Def) tableName = "def";

            where.Append(@" AND EXISTS(");
            where.Append(@"            SELECT 1 FROM");
            where.Append(@"            (");
            where.Append(@"               SELECT DISTINCT CAST(UNNEST(STRING_TO_ARRAY(label_id_path, '/')) AS integer) AS mst_label_id");
            where.Append(@"               FROM mst_label_{0}");
            where.Append(@"               WHERE EXISTS");
            where.Append(@"               (");
            where.Append(@"                    SELECT 1 FROM {0}_label lbl INNER JOIN {0}_role rl ON lbl.{0}_top_id = rl.{0}_top_id");
            where.Append(@"                                                INNER JOIN {0}_top     ON lbl.{0}_top_id = {0}_top.{0}_top_id");
            where.Append(@"                                                INNER JOIN {0}_current ON {0}_top.{0}_top_id = {0}_current.{0}_top_id");
            where.Append(@"                            WHERE lbl.mst_label_id = mst_label_{0}.mst_label_id");
            where.Append(@"                              AND rl.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");
            where.Append(@"                              AND rl.role_{0}_read > 0");
            where.Append(@"                              AND {0}_top.deleted = 0");
            where.Append(@"               )");
            where.Append(@"            ) tbl");
            where.Append(@"            WHERE A.mst_label_id = tbl.mst_label_id");
            where.Append(@"           )");

            // string.Format fills every {0} with rep or def, giving names such as mst_label_rep,
            // rep_label, rep_role and role_rep_read. Any other brace in the text would make Format
            // throw.
            return string.Format(where.ToString(), tableName);
        }

        /// <summary>
        /// ラベル階層検索
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cnt"></param>
        /// <param name="smd"></param>
        /// <returns></returns>
        private Label Kaisou(DataTable dt, ref int cnt, string smd = "0")
        {
            // Reads one row into a label, then recursively reads following rows as children while
            // their Level is greater, leaving cnt on the first row that is not a descendant. With
            // levels 1,2,3,2,1: row 0 nests row 1, which nests row 2; row 3 (level 2) is then
            // nested under row 0, and the call returns with cnt = 4 for the caller's next root.
            Label label = new Label();

            label.ID = dt.Rows[cnt]["MST_LABEL_ID"].ToString();
            label.UpperID = dt.Rows[cnt]["UPPER_LABEL_ID"].ToString();
            label.IdPath = dt.Rows[cnt]["LABEL_ID_PATH"].ToString();
            label.Name = dt.Rows[cnt]["LABEL_NAME"].ToString();
            label.NamePath = dt.Rows[cnt]["LABEL_NAME_PATH"].ToString();
            // A null icon id maps to Common.LABEL_NOT_ICON. DIPLAY_NUMBER, Level and CHK are
            // parsed from ToString, and DBNull gives an empty string, so a null there throws a
            // FormatException.
            label.IconId = dt.Rows[cnt]["LABEL_ICON_ID"] == DBNull.Value ? Common.LABEL_NOT_ICON : int.Parse(dt.Rows[cnt]["LABEL_ICON_ID"].ToString());
            label.Remarks = dt.Rows[cnt]["LABEL_REMARKS"].ToString();
            label.DisplayNumber = int.Parse(dt.Rows[cnt]["DIPLAY_NUMBER"].ToString());
            label.Level = int.Parse(dt.Rows[cnt]["Level"].ToString());
            label.Chk = bool.Parse(dt.Rows[cnt]["CHK"].ToString());
            // Every row's auto label name passes through ReplaceLocale with true; modes that
            // select '' hand it an empty string.
            label.AutoLabelName = _autoLabelItem.ReplaceLocale(dt.Rows[cnt]["AUTO_LABEL_NAME"].ToString(), true);

            cnt++;

            // All three exits sort the children the same way: smd "0" by display number, any other
            // value by Name then ID. The early exits stop once the last row is consumed, so the
            // Level of a missing row is never read.
            if (cnt >= dt.Rows.Count)
            {
                if (smd == "0")
                {
                    label.child = label.child.OrderBy(q => q.DisplayNumber).ToList();
                }
                else
                {
                    label.child = label.child.OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();

                }
                return label;
            }

            // A row at the same or a lower Level ends this label. This relies on descendants
            // directly following their label in the row order.
            while (label.Level < int.Parse(dt.Rows[cnt]["Level"].ToString()))
            {
                // The recursive call advances cnt past the child's whole subtree before the next
                // Level check.
                label.child.Add(Kaisou(dt, ref cnt, smd));

                if (cnt >= dt.Rows.Count)
                {
                    if (smd == "0")
                    {
                        label.child = label.child.OrderBy(q => q.DisplayNumber).ToList();
                    }
                    else
                    {
                        label.child = label.child.OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();

                    }
                    return label;
                }
            }

            // Normal exit: the next row is not deeper, so cnt stays on it for the caller to
            // continue from.
            if (smd == "0")
            {
                label.child = label.child.OrderBy(q => q.DisplayNumber).ToList();
            }
            else
            {
                label.child = label.child.OrderBy(q => q.Name).ThenBy(q => q.ID).ToList();

            }
            return label;
        }

        /// <summary>
        /// LabelListの要素を追加する
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="dt"></param>
        /// <param name="list"></param>
        private void LabelListAdd(Label lbl, DataTable dt, List<Label> list)
        {
            // Adds lbl unless it names a parent that has no row in dt; roots with an empty UpperID
            // are always added. DataTable.Select concatenates UpperID into a filter expression, so
            // the expression holds only when the id is numeric.
            if (!string.IsNullOrEmpty(lbl.UpperID))
            {
                if (dt.Select(" MST_LABEL_ID = " + lbl.UpperID).Count() == 0)
                {
                    return;
                }
            }

            list.Add(lbl);
        }

        /// <summary>
        /// ラベルを展開してListを作る
        /// </summary>
        /// <param name="label"></param>
        /// <param name="work"></param>
        public void KaisouToList(Label label, ref List<Label> work)
        {
            // Pre-order walk: each label is added before its children, in the children's current
            // order. A with children B and C, where B has D, gives A, B, D, C; work is appended to
            // and never reset.
            work.Add(label);

            if (label.child.Any())
            {
                foreach (var child in label.child)
                {
                    KaisouToList(child, ref work);
                }
            }
        }

        /// <summary>
        /// ラベルページリスト用のラベルを展開してListを作る
        /// </summary>
        /// <param name="label"></param>
        /// <param name="work"></param>
        public void KaisouToList(Label label, ref List<Label> work, PaginatedList<Label> pageData, ref int loopIndex, string labelSearchType)
        {
            // A label counts toward the page position only if it passes the auto filter. With
            // labelSearchType "1", labels without an auto name are skipped without advancing
            // loopIndex, but their children are still visited.
            if (labelSearchType == "1" && string.IsNullOrEmpty(label.AutoLabelName))
            {
                // 何もしない
            }
            else if (pageData.PageIndex == 0 && loopIndex >= ((pageData.PageIndex + 1) * pageData.PageSize))
            {
                // 何もしない
                loopIndex++;
            }
            else
            {
                // A counted label is added only when loopIndex lies in [PageIndex*PageSize,
                // (PageIndex+1)*PageSize); PageIndex 2 with PageSize 10 keeps positions 20 through
                // 29.
                if (loopIndex < (pageData.PageIndex * pageData.PageSize) || loopIndex >= ((pageData.PageIndex + 1) * pageData.PageSize))
                {
                    // 何もしない
                    loopIndex++;
                }
                else
                {
                    // 結果へ追加
                    work.Add(label);
                    loopIndex++;
                }
            }

            if (label.child.Any())
            {
                foreach (var child in label.child)
                {
                    // Children are visited even when their parent was skipped or fell outside the
                    // page, so numbering continues through the whole tree.
                    KaisouToList(child, ref work, pageData, ref loopIndex, labelSearchType);
                }
            }
        }


        /// <summary>
        /// 自動作成ラベル数を取得する
        /// </summary>
        /// <param name="label"></param>
        /// <param name="count"></param>
        public void CountAutoLabel(Label label, ref int count)
        {
            // Counts the label itself when it has an auto name, then recurses into every child, so
            // auto labels below ordinary parents are counted too.
            if (label != null && !string.IsNullOrEmpty(label.AutoLabelName))
            {
                count++;
            }
            if (label.child.Any())
            {
                foreach (var child in label.child)
                {
                    CountAutoLabel(child, ref count);
                }
            }
        }

        #endregion

        #region [ラベル一覧のモード]
        /// <summary>
        /// Sets the shape of GetLabelList's result. Hierarchy returns nested trees with pseudo
        /// labels (charge, All, NoLabel, Trash) around the user labels; Navigation returns a flat
        /// depth-first list of user labels only.
        /// </summary>
        public enum LabelMode
        {
            /// <summary>
            /// ラベルメニュー（階層）
            /// </summary>
            Navigation = 0,
            /// <summary>
            /// ラベルを階層で参照する
            /// </summary>
            Hierarchy = 1
        }

        #endregion

        #region [文書モード]

        /// <summary>
        /// Chooses the tables through SetTableName and drives mode-specific behavior. Rep, DefRep
        /// and RepDataOutput select the auto label name, and Rep and Def get charge labels and the
        /// session label mode. ComLIb, RepLIb, ImageLib, ComMas and RepMas get no Trash and, in
        /// GetLabelList and GetLabelViewList, display-number order.
        /// </summary>
        public enum ReportMode
        {
            /// <summary>
            /// 報告書情報-報告書ラベル設定（バインダー配下のラベルを取得）
            /// </summary>
            Rep,
            /// <summary>
            /// 定義情報-報告書ラベル設定（バインダー配下のラベルを取得）
            /// </summary>
            Def,

            /// <summary>
            /// 報告書情報-定義情報ラベル設定（バインダー配下のラベルを取得）
            /// </summary>
            DefRep,

            /// <summary>
            /// 共通文書
            /// </summary>
            ComLIb,

            /// <summary>
            /// ユーザライブラリ
            /// </summary>
            RepLIb,

            /// <summary>
            /// 共通文書(一般帳票)
            /// </summary>
            ComMas,

            /// <summary>
            /// 生成定義文書(一般帳票)
            /// </summary>
            RepMas,

            /// <summary>
            /// 報告データ出力
            /// </summary>
            RepDataOutput,

            /// <summary>
            /// 画像ID
            /// </summary>
            ImageLib
        }

        #endregion
    }
}
