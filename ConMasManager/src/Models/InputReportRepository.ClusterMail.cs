/*
 * Validates and saves the mail notification settings of one report cluster. SaveClusterMail reads
 * the report XML from rep_top and writes the cluster's mail filter into the matching sheet and
 * cluster element. It then updates that cluster's mail columns in REP_CLUSTER and stores the XML
 * back through UpdateXmlData, all inside one transaction on the repository's cm. ValidClusterMail
 * checks the values on cluster.MailFileter according to cluster_type and returns at most one error
 * as key/message dictionaries, or an empty list. The private helpers remove duplicate clusters
 * from a list, add editor audit parameters to a command and turn null values into empty strings.
 */
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models
{
	public partial class InputReportRepository
	{
		/// <summary>
		/// Adds cluster only when no entry with the same rep_sheet_id and cluster_id pair is
		/// present, so the list holds each pair once and keeps the first instance. For example,
		/// adding sheet 5 cluster 3 twice leaves one entry. An empty list skips the Exists scan.
		/// </summary>
		private void AddUpdateCluster(List<rep_cluster> updateClusters, rep_cluster cluster)
		{
			if (updateClusters.Count == 0)
				updateClusters.Add(cluster);
			else if (!updateClusters.Exists(child => child.rep_sheet_id == cluster.rep_sheet_id && child.cluster_id == cluster.cluster_id))
				updateClusters.Add(cluster);
		}

		/// <summary>
		/// Appends the edit_user, edit_user_name and edit_time parameters, so the command text must
		/// already refer to these names. The userName argument supplies only the display name; the
		/// user ID comes from the current HTTP request's identity, so HttpContext.Current must be
		/// set when this runs.
		/// </summary>
		private void AddClusterCommonParameter(DbCommand cmd, string userName, DateTime now)
		{
			cmd.Parameters.Add(DbFactory.CreateParameter("edit_user", Common.GetUserID(System.Web.HttpContext.Current.User.Identity.Name)));
			cmd.Parameters.Add(DbFactory.CreateParameter("edit_user_name", userName));
			cmd.Parameters.Add(DbFactory.CreateParameter("edit_time", now));

		}

		/// <summary>
		/// Returns string.Empty for null or empty input and the input unchanged otherwise, so
		/// callers never get null.
		/// </summary>
		private string nullToString(string value)
		{
			try
			{
				if (string.IsNullOrEmpty(value))
				{
					value = string.Empty;
				}

				return value;
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		/// <summary>
		/// Formats a nullable value with its default ToString, which follows the current culture,
		/// and yields string.Empty when there is no value.
		/// </summary>
		private string nullToString(DateTime? value)
		{
			try
			{
				string v_ret = string.Empty;
				if (value != null)
				{
					v_ret = value.ToString();
				}
				return v_ret;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Runs three steps in one transaction: load the report XML, update the cluster's filter
		/// element and its REP_CLUSTER row, then write the XML back. Any exception aborts the
		/// transaction and is rethrown to the caller, including the one First() raises when no
		/// sheet or cluster matches.
		/// </summary>
		public void SaveClusterMail(rep_cluster cluster, string userId)
		{
			TransactionManager transaction = new TransactionManager();

			// The transaction starts before any command runs. Only the end of the try commits it,
			// and the catch aborts it.
			transaction.BeginTransaction(cm);
			try
			{
				// Timestamp taken before any work and later handed to UpdateXmlData.
				var first = DateTime.Now;

				var cmd = DbFactory.CreateCommand();
				cmd.Connection = cm.GetConnection();
				// When no row matches the report id, topXmlElement stays null and the method
				// commits without changing anything.
				cmd.CommandText = "SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id";

				cmd.Parameters.Clear();
				cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", cluster.rep_top_id));
				var topXmlElement = default(XElement);
				using(var dt = CommandUtility.GetDataSet(cmd).Tables[0])
					{
					if (dt.Rows.Count > 0)
					{
						// Only the first column of the first row is parsed. Malformed XML makes
						// Parse throw, which aborts the transaction.
						topXmlElement = XElement.Parse(dt.Rows[0][0].ToString());
					}
				}

				if (topXmlElement != null)
				{
				// Template whose {0} takes the SET list. The WHERE clause always keys on
				// REP_SHEET_ID and CLUSTER_ID, whose parameters are added after the type-specific
				// ones.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append(" UPDATE REP_CLUSTER SET");
				sb.Append("        {0}");
				sb.Append(" WHERE REP_SHEET_ID = :REP_SHEET_ID");
				sb.Append("  AND  CLUSTER_ID   = :CLUSTER_ID");

				var p_update = string.Empty;
				// Picks the sheet whose sheetNo text equals rep_sheet_no as a string, so a
				// rep_sheet_no of 2 matches <sheetNo>2</sheetNo>. First throws when no sheet
				// matches.
				var sheetXmlElement = topXmlElement.Element("top").Element("sheets").Elements("sheet")
					.Where(child => child.Element("sheetNo").Value == cluster.rep_sheet_no.ToString()).First();
				// A sheet without a clusters element or without any cluster child skips both the
				// XML filter update and the REP_CLUSTER update. The XML is still written back
				// below.
				if (sheetXmlElement.Element("clusters") != null && sheetXmlElement.Element("clusters").Element("cluster") != null)
				{
					// Matches the clusterId text against cluster_id. First throws if the cluster
					// is absent.
					var clusterXmlElement = sheetXmlElement.Element("clusters").Elements("cluster")
						.Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();
					// Copies the four mail fields into the filter with null turned into an empty
					// string. UpdateClusterFilter then writes the filter into clusterXmlElement,
					// which changes topXmlElement before it is serialized below.
					cluster.MailFileter.apply_mail = string.IsNullOrEmpty(cluster.apply_mail) ? string.Empty : cluster.apply_mail;
					cluster.MailFileter.approve_mail = string.IsNullOrEmpty(cluster.approve_mail) ? string.Empty : cluster.approve_mail;
					cluster.MailFileter.remand_mail = string.IsNullOrEmpty(cluster.remand_mail) ? string.Empty : cluster.remand_mail;
					cluster.MailFileter.change_mail = string.IsNullOrEmpty(cluster.change_mail) ? string.Empty : cluster.change_mail;
					cluster.MailFileter.UpdateClusterFilter(clusterXmlElement, cluster.MailFileter);

					// Approve clusters store the apply, approve and remand mail columns. Every
					// other type stores only change_mail. Parameters are cleared first because cmd
					// still holds rep_top_id from the select.
					if (cluster.cluster_type == "Approve")
					{
						p_update = @" apply_mail = :apply_mail, approve_mail = :approve_mail, remand_mail = :remand_mail";
						cmd.Parameters.Clear();
						// Bound from the cluster's own fields, not from the normalized copies just
						// placed on MailFileter.
						cmd.Parameters.Add(DbFactory.CreateParameter("apply_mail", cluster.apply_mail));
						cmd.Parameters.Add(DbFactory.CreateParameter("approve_mail", cluster.approve_mail));
						cmd.Parameters.Add(DbFactory.CreateParameter("remand_mail", cluster.remand_mail));
					}
					else
					{
						p_update = @" change_mail = :change_mail";
						cmd.Parameters.Clear();
						cmd.Parameters.Add(DbFactory.CreateParameter("change_mail", cluster.change_mail));
					}
					cmd.CommandText = string.Empty;
					// For an Approve cluster this yields an UPDATE REP_CLUSTER SET apply_mail =
					// :apply_mail, approve_mail = :approve_mail, remand_mail = :remand_mail with
					// the sheet and cluster WHERE clause. Other types set only change_mail.
					cmd.CommandText = string.Format(sb.ToString(), p_update);
					cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", cluster.rep_sheet_id));
					cmd.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID", cluster.cluster_id));
					cmd.ExecuteNonQuery();
				}

				// Writes the whole modified document back with userId and the start timestamp,
				// even when the sheet had no clusters.
				UpdateXmlData(cluster.rep_top_id, topXmlElement.ToString(),
					userId, first, string.Empty, null);
				}

				// Also reached when no rep_top row was found, in which case nothing was changed.
				transaction.CommitTransaction(cm);
			}
			catch (Exception)
			{
				// Uses a bare throw after aborting, so the caller sees the original exception and
				// stack trace.
				transaction.AbortTransaction(cm);
				throw;
			}
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failure returns at once. The result therefore
		/// holds one error, except the numeric and time From-greater-than-To case, which adds a
		/// second ToValue entry with an empty message. Each entry has "key", the model property
		/// path, and "message". An empty list means valid, and cluster types not named below are
		/// never checked.
		/// </summary>
		public List<Dictionary<string, string>> ValidClusterMail(rep_cluster cluster)
		{
			// With no filter there is nothing to validate, so the result is empty.
			if (cluster.MailFileter == null)
				return new List<Dictionary<string, string>>();

			// Cleared on every run that has a filter. This method never sets it again; errors go
			// only into the returned list.
			cluster.MailFileter.ErrorMessage = string.Empty;
			// Checks Keyword01 to Keyword10 in order and reports the first one containing a comma.
			// If Keyword03 and Keyword07 both hold "a,b", only Keyword03 is reported.
			if (cluster.cluster_type == "KeyboardText"
				|| cluster.cluster_type == "Handwriting")
			{
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword01))
				{
					if (cluster.MailFileter.Keyword01.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword01" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword02))
				{
					if (cluster.MailFileter.Keyword02.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword02" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword03))
				{
					if (cluster.MailFileter.Keyword03.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword03" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword04))
				{
					if (cluster.MailFileter.Keyword04.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword04" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword05))
				{
					if (cluster.MailFileter.Keyword05.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword05" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword06))
				{
					if (cluster.MailFileter.Keyword06.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword06" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword07))
				{
					if (cluster.MailFileter.Keyword07.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword07" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword08))
				{
					if (cluster.MailFileter.Keyword08.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword08" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword09))
				{
					if (cluster.MailFileter.Keyword09.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword09" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.Keyword10))
				{
					if (cluster.MailFileter.Keyword10.IndexOf(",") > -1)
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.Keyword10" }, { "message", string.Format(IRResource.MSG_INVALID, IRResource.Keyword, "','") } } };
					}
				}
			}
			else if (cluster.cluster_type == "Numeric" || cluster.cluster_type == "InputNumeric"
				|| cluster.cluster_type == "Calculate" || cluster.cluster_type == "MCNCalculate"
				|| cluster.cluster_type == "NumberHours")
			{
				// Numeric types check a From value and condition, then a To pair unless
				// FromCondition is "0". In each pair, the value and the condition must be given
				// together.
				if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue))
				{
					if (!Common.IsNumber(cluster.MailFileter.FromValue))
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromValue" }, { "message", IRResource.errorNotNumberMessage } } };
					}
				}
				// Runs after the number check, so a non-numeric FromValue is reported as not a
				// number before any missing condition.
				if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
				}
				if (string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
				}

				// With FromCondition "0" the To fields are ignored. A null or empty FromCondition
				// is not "0", so the To fields are still checked in that case.
				if (cluster.MailFileter.FromCondition != "0")
				{
					if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue))
					{
						if (!Common.IsNumber(cluster.MailFileter.ToValue))
						{
							return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.ToValue" }, { "message", IRResource.errorNotNumberMessage } } };
						}
					}
					if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue) && string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.ToCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
					}
					if (string.IsNullOrEmpty(cluster.MailFileter.ToValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.ToValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
					}

					if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToValue))
					{
						// Both values passed the IsNumber check above. From 10 with To 5 fails,
						// while From 5 with To 5 passes because equal values are allowed.
						if (decimal.Parse(cluster.MailFileter.FromValue) > decimal.Parse(cluster.MailFileter.ToValue))
						{
							return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromValue" }, { "message", string.Format(IRResource.MSG_COMPARE, "From", "To") } }, new Dictionary<string, string> { { "key", "MailFileter.ToValue" }, { "message", string.Empty } } };
						}
					}
				}
			}
			else if (cluster.cluster_type == "Date"
				|| cluster.cluster_type == "CalendarDate")
			{
				// Reads the cluster's input parameter XML to learn whether a time part is used.
				// That flag decides which fields are checked and which keys an error names.
				string xmlClusterInputParameter = ConMasUtility.GetClusterInputParameter(cm, cluster.rep_sheet_id, cluster.cluster_id, false);
				cluster.UseTime = Wellarix.BrilaTra.Common.ClusterParameter.UseTime(xmlClusterInputParameter);
				if (cluster.UseTime)
				{
					// With time in use, the separate date and time inputs are joined with a space
					// and trimmed, and the result overwrites FromValue and ToValue on the model. A
					// date with an empty time becomes the date alone, and both parts empty become
					// an empty string.
					cluster.MailFileter.FromValue = cluster.MailFileter.FromValueDate + " " + cluster.MailFileter.FromValueTime;
					cluster.MailFileter.FromValue = cluster.MailFileter.FromValue.Trim();
					cluster.MailFileter.ToValue = cluster.MailFileter.ToValueDate + " " + cluster.MailFileter.ToValueTime;
					cluster.MailFileter.ToValue = cluster.MailFileter.ToValue.Trim();
				}
				
				if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue))
				{
					if (!cluster.UseTime)
					{
						if (!Common.IsDate(cluster.MailFileter.FromValue))
						{
							return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, "MailFileter.FromValue");
						}
					}
					else
					{
						// Checks the date and time parts separately. The keys name only the part
						// at fault: the date field when the date is empty, the time field when the
						// time is empty, both otherwise.
						Common.InvalidDateTimeFormats? result = Common.ReturnInvalidDateTimeFormats(cluster.MailFileter.FromValueDate, cluster.MailFileter.FromValueTime);
						if (result != null)
						{
							var errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(result);
							var keys = result == Common.InvalidDateTimeFormats.DateIsEmpty ? (string[])new string[] { "MailFileter.FromValueDate" } : result == Common.InvalidDateTimeFormats.TimeIsEmpty ? (string[])new string[] { "MailFileter.FromValueTime" } : (string[])new string[] { "MailFileter.FromValueDate", "MailFileter.FromValueTime" };
							return ConMasUtility.CreateModelErrorWithOneMessage(errorMessage, keys);
						}
					}
				}
			
				// Date checks build errors with CreateModelErrorWithOneMessage, so one message can
				// mark several keys.
				if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
				{
					return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), "MailFileter.FromCondition");
				}
				if (string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
				{
					// With time in use, the missing-value error marks both the date input and the
					// time input.
					var keys = !cluster.UseTime ? (string[])new string[] { "MailFileter.FromValue" } : new string[] { "MailFileter.FromValueDate", "MailFileter.FromValueTime" };
					return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), keys);
				}
				
				// As in the numeric branch, FromCondition "0" skips every To check.
				if (cluster.MailFileter.FromCondition != "0")
				{
					if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue))
					{
						if (!cluster.UseTime)
						{
							if (!Common.IsDate(cluster.MailFileter.ToValue))
							{
								return ConMasUtility.CreateModelErrorWithOneMessage(IRResource.errorNotDate, "MailFileter.ToValue");
							}
						}
						else
						{
							Common.InvalidDateTimeFormats? result = Common.ReturnInvalidDateTimeFormats(cluster.MailFileter.ToValueDate, cluster.MailFileter.ToValueTime);
							if (result != null)
							{
								var errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(result);
								var keys = result == Common.InvalidDateTimeFormats.DateIsEmpty ? (string[])new string[] { "MailFileter.ToValueDate" } : result == Common.InvalidDateTimeFormats.TimeIsEmpty ? (string[])new string[] { "MailFileter.ToValueTime" } : (string[])new string[] { "MailFileter.ToValueDate", "MailFileter.ToValueTime" };
								return ConMasUtility.CreateModelErrorWithOneMessage(errorMessage, keys);
							}
						}
					}

					if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue) && string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
					{
						return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.Filter), "MailFileter.ToCondition");
					}
					if (string.IsNullOrEmpty(cluster.MailFileter.ToValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
					{
						var keys = !cluster.UseTime ? (string[])new string[] { "MailFileter.ToValue" } : new string[] { "MailFileter.ToValueDate", "MailFileter.ToValueTime" };
						return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue), keys);
					}

					if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToValue))
					{
						// Compares the joined strings with DateTime.Parse. Equal values pass; only
						// a later From fails, and then every From and To input is marked.
						if (DateTime.Parse(cluster.MailFileter.FromValue) > DateTime.Parse(cluster.MailFileter.ToValue))
						{
							var keys = !cluster.UseTime ? (string[])new string[] { "MailFileter.FromValue", "MailFileter.ToValue" } : new string[] { "MailFileter.FromValueDate", "MailFileter.FromValueTime", "MailFileter.ToValueDate", "MailFileter.ToValueTime" };
							return ConMasUtility.CreateModelErrorWithOneMessage(string.Format(IRResource.MSG_COMPARE, "From", "To"), keys);
						}
					}
				}
			}
			else if (cluster.cluster_type == "Time")
			{
				// Time clusters follow the numeric pattern, with IsTime as the format check.
				if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue))
				{
					if (!Common.IsTime(cluster.MailFileter.FromValue))
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromValue" }, { "message", IRResource.errorNotTime } } };
					}
				}
				if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
				}
				if (string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.FromCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
				}

				if (cluster.MailFileter.FromCondition != "0")
				{
					if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue))
					{
						if (!Common.IsTime(cluster.MailFileter.ToValue))
						{
							return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.ToValue" }, { "message", IRResource.errorNotTime } } };
						}
					}
					if (!string.IsNullOrEmpty(cluster.MailFileter.ToValue) && string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.ToCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
					}
					if (string.IsNullOrEmpty(cluster.MailFileter.ToValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToCondition))
					{
						return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.ToValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SettingValue) } } };
					}

					if (!string.IsNullOrEmpty(cluster.MailFileter.FromValue) && !string.IsNullOrEmpty(cluster.MailFileter.ToValue))
					{
						// Both times get the same current date as a prefix so DateTime.Parse
						// compares them as times of one day. From 18:00 with To 09:00 therefore
						// fails, so a range cannot cross midnight.
						string today = DateTime.Now.ToString("yyyy/MM/dd");
						if (DateTime.Parse(today + " " + cluster.MailFileter.FromValue) > DateTime.Parse(today + " " + cluster.MailFileter.ToValue))
						{
							return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.FromValue" }, { "message", string.Format(IRResource.MSG_COMPARE, "From", "To") } }, new Dictionary<string, string> { { "key", "MailFileter.ToValue" }, { "message", string.Empty } } };
						}
					}
				}
			}
			else if (cluster.cluster_type == "Check" || cluster.cluster_type == "Select"
				|| cluster.cluster_type == "MultipleChoiceNumber")
			{
				// Single selections only require the value and the condition together; the
				// selected value itself is not checked.
				if (!string.IsNullOrEmpty(cluster.MailFileter.SelectValue) && string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.SelectCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
				}
				if (string.IsNullOrEmpty(cluster.MailFileter.SelectValue) && !string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.SelectValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue) } } };
				}
			}
			else if (cluster.cluster_type == "MultiSelect")
			{
				// A selection list that is null or empty, together with a condition set, triggers
				// the missing-value error.
				if ((cluster.MailFileter.MultiSelectValue != null && cluster.MailFileter.MultiSelectValue.Count() > 0) && string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.SelectCondition" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.Filter) } } };
				}
				if ((cluster.MailFileter.MultiSelectValue == null || cluster.MailFileter.MultiSelectValue.Count() == 0) && !string.IsNullOrEmpty(cluster.MailFileter.SelectCondition))
				{
					return new List<Dictionary<string, string>> { new Dictionary<string, string> { { "key", "MailFileter.MultiSelectValue" }, { "message", string.Format(IRResource.MSG_REQUIRED, IRResource.SelectValue) } } };
				}
			}

			// Reached when every check for the type passed or the type has no checks.
			return new List<Dictionary<string, string>>();
		}
	}
}
