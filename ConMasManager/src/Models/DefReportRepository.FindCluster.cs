/*
 * Builds the cluster list for one sheet by merging two sources: cluster rows from the database,
 * and the sheet's cluster elements in the XML stored on its top record. Each method reuses one
 * command for both queries. The first query loads the XML and finds the sheet element, which stays
 * null when nothing matches. The second query reads the cluster rows with a per-user role flag,
 * and parameters are cleared before they are added. For each row a def_cluster is filled, and when
 * the XML holds a matching cluster element it is enriched with mail, direct, webhook,
 * action-document and master settings. FindRepActionCluster runs the same flow on the rep_ tables
 * and keeps only Action clusters whose action type is document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Biz.API;
using System.Xml.Linq;

namespace ConMasManager.Models
{
	public partial class DefReportRepository
	{

		/// <summary>
		/// Returns every cluster of the sheet ordered by cluster id. When isActionClusterOnly is
		/// true, the SQL keeps only Action clusters and the loop then keeps only those whose
		/// ActionType is document.
		/// </summary>
		public List<def_cluster> FindCluster(int def_sheet_id, string userId, bool isActionClusterOnly = false)
		{
			try
			{
				// The same command serves the XML lookup, the cluster query and the master-name
				// lookup, and it is disposed when this block ends.
				using (var command = DbFactory.CreateCommand())
				{
					command.Connection = this.cm.GetConnection();
					StringBuilder sb = new StringBuilder();
					string sheetXMLDataSql = " SELECT top.xml_data, sheet.def_sheet_no FROM def_sheet sheet INNER JOIN def_top top ON sheet.def_top_id = top.def_top_id WHERE sheet.def_sheet_id = {0}";
					// The sheet id is formatted straight into the SQL text, so an id of 42 yields
					// "WHERE sheet.def_sheet_id = 42".
					command.CommandText = string.Format(sheetXMLDataSql, def_sheet_id.ToString());
					// Stays null when the sheet row or its sheet element is absent, and that later
					// skips all XML-based enrichment for every row.
					XElement clusters = null;
					int sheetNo = -1;
					using (var dt = CommandUtility.GetDataSet(command).Tables[0])
					{
						if (dt.Rows.Count > 0)
						{
							var top = XElement.Parse(dt.Rows[0]["xml_data"].ToString());
							// Int32.Parse throws if def_sheet_no is null or not numeric, because a
							// DBNull renders as an empty string.
							sheetNo = Int32.Parse(dt.Rows[0]["def_sheet_no"].ToString());
							// The parsed root must contain top/sheets, or the Element chain throws
							// a NullReferenceException. The sheet is matched by comparing its
							// sheetNo text with the number, so 3 matches "3" but not "03".
							if (top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).Count() > 0)
							{
								clusters = top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).First();
							}
						}
					}

					sb.Append(" SELECT");
					sb.Append("  t1.DEF_SHEET_ID");
					sb.Append(" ,t1.CLUSTER_ID");
					sb.Append(" ,t1.CLUSTER_NAME");
					sb.Append(" ,t1.CLUSTER_TYPE");
					sb.Append(" ,t1.INPUT_PARAMETER");
					sb.Append(" ,t1.LEFT_POSITION");
					sb.Append(" ,t1.RIGHT_POSITION");
					sb.Append(" ,t1.TOP_POSITION");
					sb.Append(" ,t1.BOTTOM_POSITION");
					sb.Append(" ,t1.SYS_REGIST_TERM");
					sb.Append(" ,t1.SYS_REGIST_USER");
					sb.Append(" ,t1.SYS_REGIST_TIME");
					sb.Append(" ,t1.SYS_UPDATE_TERM");
					sb.Append(" ,t1.SYS_UPDATE_USER");
					sb.Append(" ,t1.SYS_UPDATE_TIME");
					sb.Append(" ,t1.apply_mail");
					sb.Append(" ,t1.approve_mail");
					sb.Append(" ,t1.remand_mail");
					sb.Append(" ,t1.change_mail");
					// t2 holds the clusters of this sheet that have role rows of which none belong
					// to a group the user is in. A cluster found in t2 gets '0' and any other
					// cluster gets '1'. For example, with role rows for groups 10 and 11, a user
					// in group 11 gets '1' and a user only in group 12 gets '0'. A cluster with no
					// role rows always gets '1'.
					sb.Append(" ,CASE WHEN t2.def_sheet_id IS NULL THEN '1' ELSE '0' END  as CLUSTER_ROLE");
					sb.Append(" FROM");
					sb.Append("  DEF_CLUSTER t1 LEFT JOIN");
					sb.Append("       (");
					sb.Append("          SELECT");
					sb.Append("            def_cluster.def_sheet_id");
					sb.Append("          , def_cluster.cluster_id");
					sb.Append("          FROM def_cluster ");
					sb.Append("          WHERE def_cluster.def_sheet_id = :DEF_SHEET_ID");
					sb.Append("            AND EXISTS");
					sb.Append("             (SELECT def_sheet_id, cluster_id FROM def_cluster_role");
					sb.Append("               WHERE def_cluster.def_sheet_id = def_cluster_role.def_sheet_id");
					sb.Append("               AND def_cluster.cluster_id   = def_cluster_role.cluster_id)");
					sb.Append("            AND NOT EXISTS");
					sb.Append("             (SELECT def_sheet_id, cluster_id, group_id FROM def_cluster_role");
					sb.Append("               WHERE def_cluster.def_sheet_id = def_cluster_role.def_sheet_id");
					sb.Append("                 AND def_cluster.cluster_id   = def_cluster_role.cluster_id");
					sb.Append("                 AND group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id))");
					sb.Append("       ) t2 ON t1.def_sheet_id = t2.def_sheet_id AND t1.CLUSTER_ID = t2.CLUSTER_ID");
					sb.Append(" WHERE t1.DEF_SHEET_ID = :DEF_SHEET_ID");
					// This is only a first narrowing; the ActionType check near the end of the
					// loop filters further.
					if (isActionClusterOnly)
						sb.Append("  AND t1.cluster_type = 'Action'");
					sb.Append(" ORDER BY t1.CLUSTER_ID");
					command.CommandText = sb.ToString();
					// Clearing is required because the command is being reused from the XML query.
					// DEF_SHEET_ID appears twice in the SQL but is added once, by name.
					command.Parameters.Clear();
					command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
					command.Parameters.Add(DbFactory.CreateParameter("DEF_SHEET_ID", def_sheet_id));
					List<def_cluster> defClusterList = new List<def_cluster>();
					using (var dt = CommandUtility.GetDataSet(command).Tables[0])
					{
						// A single ClusterParameter is shared by all rows. It is re-parsed for
						// each Action cluster and used for each select-list build.
						ClusterParameter param = new ClusterParameter();
						// The check list is fetched once and reused for every Check cluster.
						List<SelectListExItem> checkList = Common.GetCheckList();
						foreach (DataRow row in dt.Rows)
						{
							def_cluster def_c = new def_cluster();
							def_c.def_sheet_id = int.Parse(row["DEF_SHEET_ID"].ToString());
							def_c.cluster_id = int.Parse(row["CLUSTER_ID"].ToString());
							def_c.cluster_name = row["CLUSTER_NAME"].ToString();
							def_c.cluster_type = row["CLUSTER_TYPE"].ToString();
							def_c.input_parameter = row["INPUT_PARAMETER"].ToString();
							def_c.left_position = row["LEFT_POSITION"].ToString();
							def_c.right_position = row["RIGHT_POSITION"].ToString();
							def_c.top_position = row["TOP_POSITION"].ToString();
							def_c.bottom_position = row["BOTTOM_POSITION"].ToString();
							def_c.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
							def_c.sys_regist_user = row["SYS_REGIST_USER"].ToString();
							// DateTime.Parse throws a FormatException when the column is null,
							// since DBNull renders as an empty string; the same holds for
							// SYS_UPDATE_TIME.
							def_c.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
							def_c.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
							def_c.sys_update_user = row["SYS_UPDATE_USER"].ToString();
							def_c.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
							def_c.apply_mail = row["apply_mail"].ToString();
							def_c.approve_mail = row["approve_mail"].ToString();
							def_c.remand_mail = row["remand_mail"].ToString();
							def_c.change_mail = row["change_mail"].ToString();
							def_c.cluster_role = row["CLUSTER_ROLE"].ToString();

							// The XML cluster is matched on its clusterId text, so cluster 5 needs
							// exactly "5". Rows with no match keep only their database values plus
							// the select lists and UseTime set below.
							if (clusters != null && clusters.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == def_c.cluster_id.ToString()).Count() > 0)
							{
								XElement cName = clusters.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == def_c.cluster_id.ToString()).First();
								// 社外送信フラグの取得
								if (cName.Element("external") != null && cName.Element("external").Value == "1")
								{
									// Only the exact text "1" sets the flag. Any other value, or
									// no external element, leaves IsExternal as it was.
									def_c.IsExternal = true;
								}
								// This must run before the select lists are built, because those
								// lists take their selected value from MailFileter.SelectValue.
								def_c.MailFileter.SetClusterMailFilter(cName);
								// The four direct arrays start empty, so they are non-null even
								// when Direct is not linked or the management/direct elements are
								// missing.
								def_c.apply_direct = new string[] { };
								def_c.approve_direct = new string[] { };
								def_c.remand_direct = new string[] { };
								def_c.change_direct = new string[] { };
								if (Direct.isLinked(cm))
								{
									var direct = new Direct(cm);
									if (cName.Element("management") !=null && cName.Element("management").Element("direct") != null) {
										if (cName.Element("management").Element("direct").Element("apply") != null && !String.IsNullOrEmpty(cName.Element("management").Element("direct").Element("apply").Value)) {
											// The comma-separated ids are split without trimming
											// and filtered by template existence. "a,b,c", where
											// only b exists as an APPLY template, gives ["b"],
											// while "a, b" would test " b".
											def_c.apply_direct = cName.Element("management").Element("direct").Element("apply").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.APPLY, s)).ToArray();
										}
										if (cName.Element("management").Element("direct").Element("approve") != null && !String.IsNullOrEmpty(cName.Element("management").Element("direct").Element("approve").Value)) {
											def_c.approve_direct = cName.Element("management").Element("direct").Element("approve").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.APPROVAL, s)).ToArray();
										}
										if (cName.Element("management").Element("direct").Element("remand") != null && !String.IsNullOrEmpty(cName.Element("management").Element("direct").Element("remand").Value)) {
											def_c.remand_direct = cName.Element("management").Element("direct").Element("remand").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.REMAND, s)).ToArray();
										}
										if (cName.Element("management").Element("direct").Element("change") != null && !String.IsNullOrEmpty(cName.Element("management").Element("direct").Element("change").Value)) {
											def_c.change_direct = cName.Element("management").Element("direct").Element("change").Value.Split(',').Where(s => direct.IsExistTemplate(TemplateKey.CHANGE, s)).ToArray();
										}
									}
								}
								def_c.DirectFilter.SetClusterDirectFilter(cName);
								// The webhook values default to empty strings for the same reason
								// as the direct arrays.
								def_c.apply_webhook = string.Empty;
								def_c.approve_webhook = string.Empty;
								def_c.remand_webhook = string.Empty;
								def_c.change_webhook = string.Empty;
								if (Webhook.isLinked(cm))
								{
									var webhook = new Webhook(cm);
									if (cName.Element("management") != null && cName.Element("management").Element("webhook") != null)
									{
										if (cName.Element("management").Element("webhook").Element("apply") != null && !String.IsNullOrEmpty(cName.Element("management").Element("webhook").Element("apply").Value))
										{
											// Webhook values are copied verbatim, with no
											// splitting or existence check, unlike the direct
											// lists.
											def_c.apply_webhook = cName.Element("management").Element("webhook").Element("apply").Value;
										}
										if (cName.Element("management").Element("webhook").Element("approve") != null && !String.IsNullOrEmpty(cName.Element("management").Element("webhook").Element("approve").Value))
										{
											def_c.approve_webhook = cName.Element("management").Element("webhook").Element("approve").Value;
										}
										if (cName.Element("management").Element("webhook").Element("remand") != null && !String.IsNullOrEmpty(cName.Element("management").Element("webhook").Element("remand").Value))
										{
											def_c.remand_webhook = cName.Element("management").Element("webhook").Element("remand").Value;
										}
										if (cName.Element("management").Element("webhook").Element("change") != null && !String.IsNullOrEmpty(cName.Element("management").Element("webhook").Element("change").Value))
										{
											def_c.change_webhook = cName.Element("management").Element("webhook").Element("change").Value;
										}
									}
								}
								def_c.WebhookFilter.SetClusterWebhookFilter(cName);
								if (def_c.cluster_type == "Action")
								{
									// This overwrites DocumentId and ActionType on the shared
									// parser with this row's input_parameter, and they are copied
									// out right away.
									param.ParseActionParameter(def_c.input_parameter);
									def_c.DocumentId = param.DocumentId;
									def_c.ActionType = param.ActionType;

									// Only document actions with a document id are looked up.
									// int.Parse throws if the id is not numeric.
									if (!string.IsNullOrEmpty(param.DocumentId) && param.ActionType == "document")
									{
										DocumentLibrary cmnDoc = new DocumentLibrary(cm, "mst_common_document");
										using (var docTable = cmnDoc.GetDocumentInfo( int.Parse(param.DocumentId), true, userId))
										{
											// When the common document is not found, DocumentId
											// keeps the parsed value but the name fields stay
											// unset.
											if (docTable.Rows.Count > 0)
											{
												def_c.DocumentId = param.DocumentId;
												def_c.DocumentName = docTable.Rows[0]["document_name"].ToString();
												def_c.DocumentFileName = docTable.Rows[0]["document_name_org"].ToString();
											}
										}
									}
								}

								if (def_c.cluster_type == "SelectMaster")
								{
									// The whole sheet element, the cluster id and the shared
									// command are passed in. Only the first returned row is used.
									// The cluster rows are already loaded into dt, so reusing the
									// command here does not disturb the loop.
									using (var masterTable = CustomMasterBiz.GetClusterMasterName(clusters, def_c.cluster_id, command))
									{
										if (masterTable.Rows.Count > 0)
										{
											def_c.MasterId = masterTable.Rows[0]["master_id"].ToString();
											def_c.MasterKey = masterTable.Rows[0]["master_key"].ToString();
											def_c.MasterName = masterTable.Rows[0]["master_name"].ToString();
										}
									}
								}
							}

							// These receive ref outputs from getSelectParameter and are reset for
							// each row; they are not read afterwards.
							string defaultValue = string.Empty;
							string nameTag = string.Empty;
							// Select lists are built from input_parameter whether or not an XML
							// match was found. MultiSelect passes false as the last argument,
							// while Select and MultipleChoiceNumber pass true.
							if (def_c.cluster_type.Equals("MultiSelect"))
							{
								def_c.MultiSelectClusterList = new MultiSelectListEx(param.getSelectParameter(def_c.input_parameter, string.Empty, ref defaultValue, ref nameTag, false), "Value", "Text", def_c.MailFileter.SelectValue);
							}
							else if (def_c.cluster_type.Equals("Select"))
							{
								def_c.SelectClusterList = new SelectListEx(param.getSelectParameter(def_c.input_parameter, string.Empty, ref defaultValue, ref nameTag, true), "Value", "Text", def_c.MailFileter.SelectValue);
							}
							else if (def_c.cluster_type.Equals("Check"))
							{
								// Check clusters use the fixed check list instead of parsing
								// input_parameter.
								def_c.SelectClusterList = new SelectListEx(checkList, "Value", "Text", def_c.MailFileter.SelectValue);
							}
							else if (def_c.cluster_type.Equals("MultipleChoiceNumber"))
							{
								def_c.SelectClusterList = new SelectListEx(param.getSelectParameter(def_c.input_parameter, string.Empty, ref defaultValue, ref nameTag, true), "Value", "Text", def_c.MailFileter.SelectValue);
							}

							if (def_c.cluster_type == "CalendarDate" || def_c.cluster_type == "Date")
							{
								// UseTime is set only for CalendarDate and Date clusters.
								def_c.UseTime = ClusterParameter.UseTime(def_c.input_parameter);
							}
							// ActionType is set only for Action clusters with a matching XML
							// element, so in this mode an Action cluster missing from the XML is
							// dropped.
							if (isActionClusterOnly)
							{
								if (def_c.ActionType == "document")
									defClusterList.Add(def_c);
							}
							else
							{
								defClusterList.Add(def_c);
							}
						}
					}
					return defClusterList;
				}
			}
			catch (Exception ex)
			{
				// Any failure, whether a parse, a database or an XML error, reaches the caller and
				// no partial list is returned.
				throw ex;
			}
		}

		/// <summary>
		/// Returns the document-type Action clusters of a rep sheet for the user. It uses the same
		/// role flag and XML matching as FindCluster but reads far fewer columns.
		/// </summary>
		public List<def_cluster> FindRepActionCluster(int repSheetId, string userId)
		{
			try
			{
				// This command is wrapped in using, like FindCluster, so it is disposed
				// here.
				using (var command = DbFactory.CreateCommand())
				{
				command.Connection = this.cm.GetConnection();
				StringBuilder sb = new StringBuilder();
				// This is the same lookup as in FindCluster against the rep tables; the id is
				// formatted into the SQL text.
				string sheetXMLDataSql = " SELECT top.xml_data, sheet.rep_sheet_no FROM rep_sheet sheet INNER JOIN rep_top top ON sheet.rep_top_id = top.rep_top_id WHERE sheet.rep_sheet_id = {0}";
				command.CommandText = string.Format(sheetXMLDataSql, repSheetId.ToString());
				XElement clusters = null;
				int sheetNo = -1;
				using (var dt = CommandUtility.GetDataSet(command).Tables[0])
				{
					if (dt.Rows.Count > 0)
					{
						var top = XElement.Parse(dt.Rows[0]["xml_data"].ToString());
						sheetNo = Int32.Parse(dt.Rows[0]["rep_sheet_no"].ToString());
						// As before, the root must contain top/sheets and the sheet is matched on
						// its sheetNo text; clusters stays null otherwise.
						if (top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).Count() > 0)
							clusters = top.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == sheetNo.ToString()).First();
					}
				}

				sb.Append(" SELECT");
				sb.Append("  t1.rep_sheet_id");
				sb.Append(" ,t1.cluster_id");
				sb.Append(" ,t1.cluster_name");
				sb.Append(" ,t1.cluster_type");
				sb.Append(" ,t1.input_parameter");
				// This is the same role rule applied to rep_cluster_role: '0' only when the
				// cluster has role rows and none belong to a group of the user.
				sb.Append(" ,CASE WHEN t2.rep_sheet_id IS NULL THEN '1' ELSE '0' END  as CLUSTER_ROLE");
				sb.Append(" FROM");
				sb.Append("  rep_cluster t1 LEFT JOIN");
				sb.Append("       (");
				sb.Append("          SELECT");
				sb.Append("            rep_cluster.rep_sheet_id");
				sb.Append("          , rep_cluster.cluster_id");
				sb.Append("          FROM rep_cluster ");
				sb.Append("          WHERE rep_cluster.rep_sheet_id = :REP_SHEET_ID");
				sb.Append("            AND EXISTS");
				sb.Append("             (SELECT rep_sheet_id, cluster_id FROM rep_cluster_role");
				sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
				sb.Append("               AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id)");
				sb.Append("            AND NOT EXISTS");
				sb.Append("             (SELECT rep_sheet_id, cluster_id, group_id FROM rep_cluster_role");
				sb.Append("               WHERE rep_cluster.rep_sheet_id = rep_cluster_role.rep_sheet_id");
				sb.Append("                 AND rep_cluster.cluster_id   = rep_cluster_role.cluster_id");
				sb.Append("                 AND group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id))");
				sb.Append("       ) t2 ON t1.rep_sheet_id = t2.rep_sheet_id AND t1.CLUSTER_ID = t2.CLUSTER_ID");
				sb.Append(" WHERE t1.rep_sheet_id = :REP_SHEET_ID");
				// Unlike FindCluster, the Action filter always applies here.
				sb.Append("   AND t1.cluster_type = 'Action'");
				sb.Append(" ORDER BY t1.cluster_id");
				command.CommandText = sb.ToString();
				// The command is reused from the XML query, so its parameters are cleared before
				// the named ones are added.
				command.Parameters.Clear();
				command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
				command.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", repSheetId));
				List<def_cluster> defClusterList = new List<def_cluster>();
				using (var dt = CommandUtility.GetDataSet(command).Tables[0])
				{
					ClusterParameter param = new ClusterParameter();
					List<SelectListExItem> checkList = Common.GetCheckList();
					foreach (DataRow row in dt.Rows)
					{
						def_cluster def_c = new def_cluster();
						// Only id, name, type, parameter and role are filled; the other
						// def_cluster fields are not set here.
						def_c.cluster_id = int.Parse(row["cluster_id"].ToString());
						def_c.cluster_name = row["CLUSTER_NAME"].ToString();
						def_c.cluster_type = row["CLUSTER_TYPE"].ToString();
						def_c.input_parameter = row["INPUT_PARAMETER"].ToString();
						def_c.cluster_role = row["CLUSTER_ROLE"].ToString();

						// Without a matching XML cluster, ActionType stays unset and the row is
						// dropped by the check below.
						if (clusters != null && clusters.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == def_c.cluster_id.ToString()).Count() > 0)
						{
							XElement cName = clusters.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == def_c.cluster_id.ToString()).First();

							if (def_c.cluster_type == "Action")
							{
								// The shared parser is re-parsed for each row before DocumentId
								// and ActionType are copied.
								param.ParseActionParameter(def_c.input_parameter);
								def_c.DocumentId = param.DocumentId;
								def_c.ActionType = param.ActionType;

								if (!string.IsNullOrEmpty(param.DocumentId) && param.ActionType == "document")
								{
									DocumentLibrary cmnDoc = new DocumentLibrary(cm, "mst_common_document");
									// The document id must be numeric for int.Parse. A missing
									// document leaves the name fields unset, but the cluster is
									// still kept if its ActionType is document.
									using (var docTable = cmnDoc.GetDocumentInfo(int.Parse(param.DocumentId), true, userId))
									{
										if (docTable.Rows.Count > 0)
										{
											def_c.DocumentId = param.DocumentId;
											def_c.DocumentName = docTable.Rows[0]["document_name"].ToString();
											def_c.DocumentFileName = docTable.Rows[0]["document_name_org"].ToString();
										}
									}
								}
							}
						}

						// Only document actions are returned, so other action types and unmatched
						// clusters are excluded.
						if (def_c.ActionType == "document") {
							defClusterList.Add(def_c);
						}
					}
				}
				return defClusterList;
				}
			}
			catch (Exception ex)
			{
				// Errors reach the caller unchanged in kind and no partial list is returned.
				throw ex;
			}
		}
	}
}
