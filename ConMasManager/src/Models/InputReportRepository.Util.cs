/*
 * Saves one edited report sheet inside a single database transaction and returns the mail
 * notifications that its changes produce. The sheet row is written first; each submitted cluster
 * is then compared against the report XML (and, for some fields, the stored cluster rows) to build
 * the list of changed clusters, while mail and direct-send data are gathered for every cluster.
 * The changed clusters are written with reusable UPDATE templates: ordinary clusters first, then
 * Approve/Create/Inspect clusters, each followed by an edit-status recalculation. That edit status
 * decides auto numbering, output files and external uploads; the report XML is then rebuilt, saved
 * and mapped before the commit, after which triggers run. An empty report XML aborts and returns
 * null, and any exception rolls back and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.API.Utility;

namespace ConMasManager.Models
{
	/// <summary>
	/// <para>報告書作成のデータアクセスを扱うクラス</para>
	/// </summary>
	public partial class InputReportRepository
	{
		/// <summary>
		/// 報告書シートを保存する。
		/// </summary>
		/// <param name="model">編集画面表示ビューに渡す画面表示用のモデルクラス</param>
		/// <param name="userId">ユーザーID</param>
		/// <param name="files">アップロードファイル</param>
		/// <param name="mapPath">サーバー上の物理的なパス</param>
		/// <param name="locale">ロケール</param>
		/// <param name="directSendList">直送列データリスト</param>
		/// <returns>メール送信データリスト</returns>
		public List<MailSendData> SaveSheet(InputReportEditSheetModel model, string userId
										, HttpFileCollectionBase files, string mapPath, string locale
										, ref List<DirectSendData> directSendList)
		{
            // One transaction covers every statement below; each exit must end it: abort and
            // return null when no XML is found, abort and rethrow in the catch, or commit before
            // the triggers run.
            TransactionManager tm = new TransactionManager();
            tm.BeginTransaction(this.cm);

            try
            {
	            // The user record is fetched once; only its user_name is used later, passed to
	            // AddClusterCommonParameter for every cluster update.
	            mst_user user = Common.UserInfo(userId);
	            using (DbCommand cmd = DbFactory.CreateCommand())
				{
	                // This single command object is reused for every UPDATE in the method, so each
	                // statement clears Parameters before adding its own, because several parameter
	                // names (SYS_UPDATE_USER, REP_SHEET_ID, verified) repeat across statements.
	                cmd.Connection = this.cm.GetConnection();

	                //更新日付
	                string now = Common.GetNowSqlYYYYMMDDHHMISS(cm);

					//現在時刻を取得しておく。
					DateTime nowDateTime = DateTime.Now;

					//編集シートに関するレポート情報のXMLデータを取得する。
		            rep_sheet rep_Sheet = model.rep_sheets[0];
		            // Only the first sheet in the model is saved. A null or empty XML result means
		            // there is nothing to edit, so the transaction is rolled back and null, not an
		            // empty list, goes back to the caller.
		            string xmlData = this.EditTopXmlData(model.rep_sheets[0].rep_top_id, userId, nowDateTime, null);
		            if (string.IsNullOrEmpty(xmlData))
		            {
		                tm.AbortTransaction(this.cm);
		                return null;
		            }
					// topXData is the snapshot from before this save: cluster comparisons and the
					// finishCreateSortedReport flag read from it, while the xmlData string is
					// edited and re-parsed separately further down.
					XElement topXData = XElement.Parse(xmlData);
		            ConMasUtility conUtil = new ConMasUtility(cm);
					// Only co-edited reports get InterfaceDbtoXConMas applied to the snapshot, and
					// it runs before any comparison reads cluster values from it.
					if( ConMasUtility.IsCoeditReport(topXData) )
						conUtil.InterfaceDbtoXConMas(topXData, cm);
		            // Selects the sheet element whose repSheetId equals the submitted sheet id;
		            // First throws when none matches, and the catch then rolls the whole save
		            // back.
		            XElement sheetXData = topXData.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value == rep_Sheet.rep_sheet_id.ToString()).First();

		            #region 変化したクラスタデータリストの作成

					// sendLists is the method's return value; it receives mail data for every
					// looped cluster, changed or not.
					List<MailSendData> sendLists = new List<MailSendData>();
					// メールフィルター
	                ClusterMailFilter mailFilter = new ClusterMailFilter();
					//メールのテンプレートを取得する
					mailFilter.GetDefaultTemplete();

					//直送クラスタ情報の取得
					Direct directSend = null;
					// A null directSendList turns direct-send evaluation off entirely; otherwise
					// the Direct helper appends to the caller's list through the ref parameter.
					if (directSendList != null)
					{
						directSend = new Direct(this.cm, userId, Environment.MachineName);
					}

					//自動ラベルに使う値をセットする
					LabelManager label = new LabelManager();
					// Captures cluster values from before the save so that SetChangedClusterValues
					// after the XML rebuild can tell whether auto labels need updating.
					label.SetPreviousClusterValues(topXData, cmd);

					//シートの値を更新する
					cmd.CommandText = "UPDATE REP_SHEET SET " +
										"  REP_SHEET_NAME       = :REP_SHEET_NAME " +
                                        ", SHEET_REMARKS1       = :SHEET_REMARKS1 " +
										", SHEET_REMARKS2       = :SHEET_REMARKS2 " +
										", SHEET_REMARKS3       = :SHEET_REMARKS3 " +
										", SHEET_REMARKS4       = :SHEET_REMARKS4 " +
										", SHEET_REMARKS5       = :SHEET_REMARKS5 " +
										", SHEET_REMARKS6       = :SHEET_REMARKS6 " +
										", SHEET_REMARKS7       = :SHEET_REMARKS7 " +
										", SHEET_REMARKS8       = :SHEET_REMARKS8 " +
										", SHEET_REMARKS9       = :SHEET_REMARKS9 " +
										", SHEET_REMARKS10      = :SHEET_REMARKS10 " +
										", SYS_UPDATE_TERM      = :SYS_UPDATE_TERM " +
										", SYS_UPDATE_USER      = :SYS_UPDATE_USER " +
										", SYS_UPDATE_TIME      =  " + now + " " +
										"WHERE REP_SHEET_ID = :REP_SHEET_ID";
					// Null remarks are stored as empty strings via Nvl, whereas the sheet name is
					// passed as it is; SYS_UPDATE_TIME is spliced into the SQL text from now
					// instead of being a parameter.
					cmd.Parameters.Clear();
					cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_NAME", rep_Sheet.rep_sheet_name));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS1", Common.Nvl(rep_Sheet.sheet_remarks1, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS2", Common.Nvl(rep_Sheet.sheet_remarks2, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS3", Common.Nvl(rep_Sheet.sheet_remarks3, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS4", Common.Nvl(rep_Sheet.sheet_remarks4, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS5", Common.Nvl(rep_Sheet.sheet_remarks5, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS6", Common.Nvl(rep_Sheet.sheet_remarks6, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS7", Common.Nvl(rep_Sheet.sheet_remarks7, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS8", Common.Nvl(rep_Sheet.sheet_remarks8, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS9", Common.Nvl(rep_Sheet.sheet_remarks9, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SHEET_REMARKS10", Common.Nvl(rep_Sheet.sheet_remarks10, string.Empty)));
					cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
					cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
					cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", rep_Sheet.rep_sheet_id));

					// The sheet row is written on every save, whether or not any cluster changed.
					cmd.ExecuteNonQuery();

					// The page number for the size lookup comes from the XML's sheetNoOrg when
					// present and non-empty, otherwise from rep_sheet_no. Example: sheetNoOrg "3"
					// gives 3; a non-numeric value makes TryParse set white_sheet_no to 0.
					int white_sheet_no = rep_Sheet.rep_sheet_no;
					if (sheetXData.Element("sheetNoOrg") != null && !string.IsNullOrEmpty(sheetXData.Element("sheetNoOrg").Value))
					{
						int.TryParse(sheetXData.Element("sheetNoOrg").Value, out white_sheet_no);
					}

					// シートサイズを取得
					PdfEditor pdfEditor = new PdfEditor(this.cm, locale, userId, rep_Sheet.def_top_id, rep_Sheet.rep_top_id);

					// Size.Round rounds each dimension to the nearest integer, e.g. 595.3 by 841.9
					// becomes 595 by 842.
					Size size = Size.Round(pdfEditor.GetSheetSize(white_sheet_no));
					int white_size_x = size.Width;
					int white_size_y = size.Height;

					//計算クラスタの表示に使うカルチャ情報
					SystemUtil systemUtil = new SystemUtil(cm);

					// listOldCluster holds the stored cluster rows; Verified flags and Check
					// comments are compared against it, while input values are compared against
					// the XML.
					List<rep_cluster> listOldCluster = this.FindClusterDisplay(rep_Sheet.rep_sheet_id, userId, locale, -1, false);
					// Clusters to write are collected here; a cluster can be added more than once,
					// for example a Check whose value and comment both changed, and each entry
					// produces its own UPDATE.
					List<rep_cluster> listNewCluster = new List<rep_cluster>();

		            // For each submitted cluster: locate its XML element and stored row, decide by
		            // cluster_type whether it changed (normalising input_value on the way), then
		            // always feed the mail filter and, if enabled, direct send.
		            foreach (rep_cluster cluster in model.rep_clusters)
					{
						// cluX supplies the values as they stood before this save; its value
						// element is read by nearly every branch below.
						XElement cluX = sheetXData.Element("clusters").Elements("cluster").Where(child => child.Element("clusterId").Value == cluster.cluster_id.ToString()).First();
						if (cluX == null)
						{
							continue;
						}
						//元のクラスタ情報を取得
						rep_cluster oldCluster = listOldCluster.Where(child => child.cluster_id == cluster.cluster_id).First();
						if (oldCluster == null)
						{
							continue;
						}

						//承認欄・作成欄・検査欄
						if (cluster.cluster_type == "Approve"
						|| cluster.cluster_type == "Create"
						|| cluster.cluster_type == "Inspect")
						{
							//承認欄には1は入力されない
							if (cluster.cluster_type == "Approve" && cluster.input_value == "1")
								cluster.input_value = "2";
							// Approve, Create and Inspect store a state code as both input and
							// display value; an Approve input of "1" has just been raised to "2",
							// so display_value also becomes "2".
							cluster.display_value = cluster.input_value;
							if (cluster.cluster_type == "Approve" && cluster.input_value == "2")
							{
								// State 2 compares only the value and applicant fields, because
								// saving state 2 writes the approver fields as null anyway.
								if ((nullToString(cluster.input_value) != cluX.Element("value").Value)
								 || (nullToString(cluster.applicant) != cluX.Element("applicant").Value)
								 || (!CompareDate(nullToString(cluster.applicant_date), cluX.Element("applicationDate").Value))
								 || (nullToString(cluster.applicant_comment) != cluX.Element("applicantComment").Value))
								{
									listNewCluster.Add(cluster);
								}
							}
							else if (cluster.cluster_type == "Approve" && cluster.input_value == "3")
							{
								// State 3 compares applicant and approver fields alike; dates go
								// through CompareDate rather than plain string equality.
								if ((nullToString(cluster.input_value) != cluX.Element("value").Value)
								 || (nullToString(cluster.applicant) != cluX.Element("applicant").Value)
								 || (!CompareDate(nullToString(cluster.applicant_date), cluX.Element("applicationDate").Value))
								 || (nullToString(cluster.applicant_comment) != cluX.Element("applicantComment").Value)
								 || (nullToString(cluster.approver) != cluX.Element("approver").Value)
								 || (!CompareDate(nullToString(cluster.approver_date), cluX.Element("approvalDate").Value))
								 || (nullToString(cluster.approver_comment) != cluX.Element("approverComment").Value))
								{
									listNewCluster.Add(cluster);
								}
							}
							else if (cluster.cluster_type == "Approve" && cluster.input_value == "4")
							{
								// State 4 compares the same fields as state 3; if none differ, a
								// non-empty uploaded image for this cluster still counts as a
								// change, since it becomes the approval sign when saved.
								if ((nullToString(cluster.input_value) != cluX.Element("value").Value)
								 || (nullToString(cluster.applicant) != cluX.Element("applicant").Value)
								 || (!CompareDate(nullToString(cluster.applicant_date), cluX.Element("applicationDate").Value))
								 || (nullToString(cluster.applicant_comment) != cluX.Element("applicantComment").Value)
								 || (nullToString(cluster.approver) != cluX.Element("approver").Value)
								 || (!CompareDate(nullToString(cluster.approver_date), cluX.Element("approvalDate").Value))
								 || (nullToString(cluster.approver_comment) != cluX.Element("approverComment").Value))
								{
									listNewCluster.Add(cluster);
								}
								else
								{
									//何にも変更ないけど、ファイルはあるな
									HttpPostedFileBase file = files[cluster.cluster_id.ToString()];
									// An upload counts only when its content type starts with
									// "image/", IsImage accepts the stream and the stream is not
									// empty.
									if (file != null && file.ContentType.StartsWith("image/") && Common.IsImage(file.InputStream))
									{
										if (file.InputStream.Length > 0)
										{
											listNewCluster.Add(cluster);
										}
									}
								}
							}
							else if ((cluster.cluster_type == "Create"
									|| cluster.cluster_type == "Inspect" ) && cluster.input_value == "4")
							{
								// Create and Inspect in state 4 compare the approver fields and
								// the Verified flag against the stored row; their applicant fields
								// are not compared.
								if ((nullToString(cluster.input_value) != cluX.Element("value").Value)
								 || (nullToString(cluster.approver) != cluX.Element("approver").Value)
								 || (!CompareDate(nullToString(cluster.approver_date), cluX.Element("approvalDate").Value))
								 || (nullToString(cluster.approver_comment) != cluX.Element("approverComment").Value)
								 || (cluster.Verified != oldCluster.Verified))
								{
									listNewCluster.Add(cluster);
								}
								else
								{
									//何にも変更ないけど、ファイルはあるな
									HttpPostedFileBase file = files[cluster.cluster_id.ToString()];
									if (file != null && file.ContentType.StartsWith("image/") && Common.IsImage(file.InputStream))
									{
										if (file.InputStream.Length > 0)
										{
											listNewCluster.Add(cluster);
										}
									}
								}
							}
							else if (string.IsNullOrEmpty(cluster.input_value) || nullToString(cluster.input_value) == "0")
							{
								// Empty or "0" input is a change only when it differs from the XML
								// value, and "0" against an empty XML value is not one. Trace: "0"
								// vs "" is skipped; "" vs "2" is added; "0" vs "0" is skipped.
								if ((nullToString(cluster.input_value) != "0" || !string.IsNullOrEmpty(cluX.Element("value").Value))
								 && (nullToString(cluster.input_value) != cluX.Element("value").Value))
								{
									listNewCluster.Add(cluster);
								}
							}
							//value以外のデータが変更された場合は入力値が同じでもカレントデータとして追加
							if (cluster.Verified != oldCluster.Verified)
								this.AddUpdateCluster(listNewCluster, cluster);
						}
						else if (cluster.cluster_type == "FreeText"
							|| cluster.cluster_type == "DrawingImage"
							|| cluster.cluster_type == "Image")
						{
							// Image-type clusters change only by an accepted upload on a role "1"
							// cluster that is not being cleared, or by a clear request; their text
							// value is never compared.
							HttpPostedFileBase file = files[cluster.cluster_id.ToString()];
							if (file != null && file.ContentType.StartsWith("image/") && Common.IsImage(file.InputStream))
							{
								if (cluster.cluster_role == "1" && file.InputStream.Length > 0 && !cluster.IsImageClear)
								{
									// The uploaded bytes are kept on image_file and are written by
									// the binary UPDATE below.
									byte[] binData = new System.IO.BinaryReader(file.InputStream).ReadBytes((int)file.InputStream.Length);
									cluster.image_file = binData;
									listNewCluster.Add(cluster);
								}
							}
							// A clear request is added whatever the role or upload; the upload
							// branch above excludes clearing, so a cluster is added once here, and
							// the save writes DBNull.
							if (cluster.IsImageClear)
								listNewCluster.Add(cluster);
						}
						else if (cluster.cluster_type == "AudioRecording")
						{
							//更新しない
						}
						else if (cluster.cluster_type == "Registration"
							  || cluster.cluster_type == "LatestUpdate"
							  || cluster.cluster_type == "RegistrationDate"
							  || cluster.cluster_type == "LatestUpdateDate")
						{
							//更新しない
						}
						else if (cluster.cluster_type == "FixedText"
							  || cluster.cluster_type == "FreeDraw")
						{
							//更新しない
						}
						else
						{
							//改行コードの置換操作
							cluster.input_value = Common.ReplaceReturnCode(cluster.input_value);
							// Check clusters store the lowercased bool text, e.g. true becomes
							// "true". On a role "1" cluster the value counts as changed when it
							// differs from the XML, except that "false" against an empty XML value
							// is treated as unchanged.
							if (cluster.cluster_type == "Check")
							{
								cluster.input_value = cluster.input_check_value.ToString().ToLower();
								//check値に変更があった場合
								if (cluster.cluster_role == "1" && (nullToString(cluster.input_value).ToUpper() != "FALSE" || !string.IsNullOrEmpty(cluX.Element("value").Value)) && (nullToString(cluster.input_value) != cluX.Element("value").Value))
									listNewCluster.Add(cluster);

								string comment = string.Empty;
								// The Check comment is compared with the stored row's
								// comment_value, which stays empty when no stored row has this id.
								if (listOldCluster.Where(child => child.cluster_id == cluster.cluster_id).Count() > 0)
								{
									comment = listOldCluster.Where(child => child.cluster_id == cluster.cluster_id).First().comment_value;
								}
								if (cluster.cluster_role == "1" && nullToString(cluster.comment_value) != comment)
									listNewCluster.Add(cluster);

								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
							else if (cluster.cluster_type == "Action")
							{
								// Action parameters are read from the XML's inputParameters; only
								// role "1" clusters of the "document" action type compare a value
								// (with the same rule as Check), while other actions change only
								// through Verified.
								ClusterParameter cp = new ClusterParameter();
								cp.ParseActionParameter(cluX.Element("inputParameters").Value);
								if (cluster.cluster_role == "1" && cp.ActionType == "document")
								{
									cluster.input_value = cluster.input_check_value.ToString().ToLower();
									if ((nullToString(cluster.input_value).ToUpper() != "FALSE" || !string.IsNullOrEmpty(cluX.Element("value").Value)) && (nullToString(cluster.input_value) != cluX.Element("value").Value))
										listNewCluster.Add(cluster);
								}
								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
							//Select,MultiSelectのキーボード入力
							else if (cluster.IsKeyboardInput && (cluster.cluster_type == "MultiSelect" || cluster.cluster_type == "Select"))
							{
								//入力値の比較
								if (cluster.cluster_role == "1" && nullToString(cluster.KeyboardValue) != cluX.Element("value").Value)
									listNewCluster.Add(cluster);
								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
							//MultiSelectは入力値の比較方法が違う
							else if (cluster.cluster_type == "MultiSelect")
							{
								// A non-empty selection array is joined with commas, e.g.
								// ["a","c"] becomes "a,c"; an empty or null array leaves
								// input_value as submitted. EqualsMultiSelectValue is used instead
								// of plain string equality.
								if (cluster.multi_input_value != null && cluster.multi_input_value.Length != 0)
								{
									cluster.input_value = string.Join(",", cluster.multi_input_value);
								}
								//入力値の比較
								if (cluster.cluster_role == "1" && !ConMasUtility.EqualsMultiSelectValue(nullToString(cluster.input_value), cluX.Element("value").Value))
									listNewCluster.Add(cluster);
								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
							else if (cluster.cluster_type == "Time")
							{
								//時間は、クラスタの入力値と表示値の比較を行う必要がある。
								string xml_display_value = cluX.Element("value").Value;

								//入力値正規化
								DateTime iDateTime;
								// Both sides are normalised to HH:mm:00 by prefixing today's date
								// so time-only text parses, e.g. "9:05" becomes "09:05:00"; text
								// that does not parse is compared raw.
								if (!string.IsNullOrEmpty(cluster.input_value) && DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + cluster.input_value, out iDateTime))
								{
									cluster.input_value = iDateTime.ToString("HH:mm") + ":00";
								}

								//表示値正規化
								if (!string.IsNullOrEmpty(xml_display_value) && DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + xml_display_value, out iDateTime))
								{
									xml_display_value = iDateTime.ToString("HH:mm") + ":00";
								}
								if (cluster.cluster_role == "1" && nullToString(cluster.input_value) != xml_display_value)
									listNewCluster.Add(cluster);
								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
							//数値一覧は入力値から表示値を作る
							else if (cluster.cluster_type == "MultipleChoiceNumber")
							{
								// MultipleChoiceNumber compares the submitted text with the XML's
								// displayValue, not value; when changed, that text becomes
								// display_value and GetToggleValue derives input_value from it.
								if (cluster.cluster_role == "1" && nullToString(cluster.input_value) != cluX.Element("displayValue").Value)
								{
									ClusterParameter clsExcutor = new ClusterParameter();
									cluster.display_value = cluster.input_value;
									cluster.input_value = clsExcutor.GetToggleValue(cluster.display_value, cluster.input_parameter);
									listNewCluster.Add(cluster);
								}
								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
							else if (cluster.cluster_type == "CalendarDate" || cluster.cluster_type == "Date")
							{
								//日付は、クラスタの入力値と表示値の比較を行う必要がある。
								string xml_input_value = cluX.Element("value").Value;

								//入力値正規化
								DateTime iDateTime;
								// Parsable dates are rewritten as yyyy/MM/dd, or through
								// GetInputValueWithTimeFormat when UseTime holds; the XML value is
								// compared as stored, without normalising.
								if (!string.IsNullOrEmpty(cluster.input_value) && DateTime.TryParse(cluster.input_value, out iDateTime))
								{
										if (!ClusterParameter.UseTime(cluster.input_parameter))
										{
											cluster.input_value = iDateTime.ToString("yyyy/MM/dd");
										}
										else
										{
											ClusterParameter cp = new ClusterParameter(cluster.input_parameter);
											cluster.input_value = ConMasUtility.GetInputValueWithTimeFormat(iDateTime, cp);
										}
								}

								if (cluster.cluster_role == "1" && nullToString(cluster.input_value) != xml_input_value)
								{
									listNewCluster.Add(cluster);
								}
								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
								{
									this.AddUpdateCluster(listNewCluster, cluster);
								}
							}
							else
							{
								// All remaining types use a plain string comparison on role "1"
								// clusters, after ReplaceReturnCode has normalised line breaks in
								// the input.
								if (cluster.cluster_role == "1" && nullToString(cluster.input_value) != cluX.Element("value").Value)
									listNewCluster.Add(cluster);

								//Verifiedの変更があれば変更ありと判定する
								if (cluster.Verified != oldCluster.Verified)
									this.AddUpdateCluster(listNewCluster, cluster);
							}
						}

						//メール送信データの追加
						mailFilter.AppendMailSendData(cluster.input_value
													, cluX.Element("value").Value
													, rep_Sheet.rep_top_id
													, rep_Sheet.rep_sheet_id
													, cluX
													, ref sendLists);
						
						//直送判定
						if (directSendList != null)
						{
							// Mail filtering and direct send both receive the new input_value and
							// the previous XML value for every cluster, including unchanged ones
							// and types that are never saved.
							directSend.AppendSendData(cluster.input_value
													, cluX.Element("value").Value
													, rep_Sheet.rep_top_id
													, rep_Sheet.rep_sheet_id
													, cluX
													, ref directSendList);
						}
					}

					#endregion

					#region 変更されたクラスタの保存

					//値を持つクラスタの更新SQL
					StringBuilder sqlCluster = new StringBuilder();
					// edit_user, edit_user_name and edit_time are set only while edit_user is
					// empty, so the first recorded editor is kept; the SYS_UPDATE_* columns are
					// overwritten on every save.
					sqlCluster.Append(" UPDATE REP_CLUSTER");
					sqlCluster.Append(" SET   INPUT_VALUE = :INPUT_VALUE");
					sqlCluster.Append("      ,DISPLAY_VALUE = :DISPLAY_VALUE");
					sqlCluster.Append("      ,SYS_UPDATE_TERM = :SYS_UPDATE_TERM");
					sqlCluster.Append("      ,SYS_UPDATE_USER = :SYS_UPDATE_USER");
					sqlCluster.Append("      ,SYS_UPDATE_TIME =  " + now);
					sqlCluster.Append("      ,edit_user = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_user ELSE edit_user END");
					sqlCluster.Append("      ,edit_user_name = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_user_name ELSE edit_user_name END ");
					sqlCluster.Append("      ,edit_time = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_time ELSE edit_time END ");
					sqlCluster.Append("      ,comment_value = :comment_value");
					sqlCluster.Append("      ,verified = :verified");
					sqlCluster.Append("      ,change_reason = :change_reason");
					sqlCluster.Append(" WHERE REP_SHEET_ID = :REP_SHEET_ID");
					sqlCluster.Append("  AND  CLUSTER_ID   = :CLUSTER_ID");

					//画像・録音クラスタの更新SQL（{0}は更新する列）
					StringBuilder sqlBinaryCluster = new StringBuilder();
					// The binary template carries a {0} column placeholder that is filled per
					// cluster with string.Format.
					sqlBinaryCluster.Append(" UPDATE REP_CLUSTER");
					sqlBinaryCluster.Append(" SET   {0} = :INPUT_VALUE");
					sqlBinaryCluster.Append("      ,SYS_UPDATE_TERM = :SYS_UPDATE_TERM");
					sqlBinaryCluster.Append("      ,SYS_UPDATE_USER = :SYS_UPDATE_USER");
					sqlBinaryCluster.Append("      ,SYS_UPDATE_TIME =  " + now);
					sqlBinaryCluster.Append("      ,edit_user = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_user ELSE edit_user END");
					sqlBinaryCluster.Append("      ,edit_user_name = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_user_name ELSE edit_user_name END ");
					sqlBinaryCluster.Append("      ,edit_time = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_time ELSE edit_time END ");
					sqlBinaryCluster.Append("      ,verified = :verified");
					sqlBinaryCluster.Append("      ,change_reason = :change_reason");
					sqlBinaryCluster.Append(" WHERE REP_SHEET_ID = :REP_SHEET_ID");
					sqlBinaryCluster.Append("  AND  CLUSTER_ID   = :CLUSTER_ID");

					//承認欄以外のクラスタを更新する
					ClusterParameter clusterParameter = new ClusterParameter();
					// Ordinary clusters are written first; Approve, Create and Inspect follow
					// separately because their statement and status handling differ.
					foreach (rep_cluster updateCluster in listNewCluster.Where(child => child.cluster_type != "Approve" && child.cluster_type != "Create" && child.cluster_type != "Inspect"))
					{
						if (updateCluster.cluster_type == "FreeText"
							|| updateCluster.cluster_type == "DrawingImage"
							|| updateCluster.cluster_type == "Image"
							|| updateCluster.cluster_type == "AudioRecording")
						{
							// AudioRecording writes recording_file, every other binary type writes
							// IMAGE_FILE.
							string column = updateCluster.cluster_type == "AudioRecording" ? "recording_file" : "IMAGE_FILE";
							cmd.CommandText = string.Format(sqlBinaryCluster.ToString(), column);
							cmd.Parameters.Clear();
							// A clear request stores DBNull; otherwise the bytes read from the
							// upload are stored.
							if (!updateCluster.IsImageClear)
								cmd.Parameters.Add(DbFactory.CreateParameter("INPUT_VALUE", updateCluster.image_file));
							else
								cmd.Parameters.Add(DbFactory.CreateParameter("INPUT_VALUE", DBNull.Value));
							cmd.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID", updateCluster.cluster_id));
							cmd.Parameters.Add(DbFactory.CreateParameter("verified", updateCluster.Verified ? "1" : "0"));
							cmd.Parameters.Add(DbFactory.CreateParameter("change_reason", updateCluster.ChangeReason));
							cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
							cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
							cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", rep_Sheet.rep_sheet_id));
							// AddClusterCommonParameter is called after Parameters.Clear, so the
							// parameters it adds survive for this statement.
							this.AddClusterCommonParameter(cmd, user.user_name, nowDateTime);
							cmd.ExecuteNonQuery();
						}
						else
						{
							cmd.CommandText = sqlCluster.ToString();

							//表示値を作成する
							clusterParameter.SetFormatParameter(updateCluster.input_parameter);
							if (updateCluster.cluster_type.Equals("Select") || updateCluster.cluster_type.Equals("MultiSelect"))
							{
								// Keyboard input to Select/MultiSelect overwrites both input and
								// display with the typed text; otherwise the display text is built
								// from the selected values and option lists.
								if (updateCluster.IsKeyboardInput)
								{
									updateCluster.input_value = updateCluster.KeyboardValue;
									updateCluster.display_value = updateCluster.KeyboardValue;
								}
								else
								{
									updateCluster.display_value = clusterParameter.displaySelectValue(updateCluster.input_value, updateCluster.input_parameter, updateCluster.SelectListExItems, updateCluster.SelectListLabels);
								}
							}
							else if (updateCluster.cluster_type.Equals("MultipleChoiceNumber"))
							{
								// MultipleChoiceNumber derives input_value from display_value,
								// which the comparison step set to the submitted text.
								updateCluster.input_value = clusterParameter.GetToggleValue(updateCluster.display_value, updateCluster.input_parameter);
							}
							else if (updateCluster.cluster_type == "Action")
							{
								clusterParameter.ParseActionParameter(updateCluster.input_parameter);
								updateCluster.display_value = clusterParameter.GetDisplayValueAction(updateCluster.input_value);
							}
							else if (updateCluster.cluster_type == "Calculate")
							{
								clusterParameter = new ClusterParameter(updateCluster.input_parameter);
								updateCluster.display_value = clusterParameter.MakeDisplayValueAsCalculateCluster(updateCluster.input_value, systemUtil.CultureInfo);
							}
							else if (updateCluster.cluster_type == "InputNumeric")
							{
								// InputNumeric passes true to getDisplayValue and every other type
								// passes false.
								updateCluster.display_value = clusterParameter.getDisplayValue(updateCluster.input_value, true);
							}
							else
							{
								updateCluster.display_value = clusterParameter.getDisplayValue(updateCluster.input_value, false);
							}

							cmd.Parameters.Clear();
							// Null input, display and comment values are stored as empty strings.
							cmd.Parameters.Add(DbFactory.CreateParameter("INPUT_VALUE", Common.Nvl(updateCluster.input_value, string.Empty)));
							cmd.Parameters.Add(DbFactory.CreateParameter("DISPLAY_VALUE", Common.Nvl(updateCluster.display_value, string.Empty)));
							cmd.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID", updateCluster.cluster_id));
							cmd.Parameters.Add(DbFactory.CreateParameter("comment_value", Common.Nvl(updateCluster.comment_value, string.Empty)));
							cmd.Parameters.Add(DbFactory.CreateParameter("verified", updateCluster.Verified ? "1" : "0"));
							cmd.Parameters.Add(DbFactory.CreateParameter("change_reason", updateCluster.ChangeReason));
							cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
							cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
							cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", rep_Sheet.rep_sheet_id));
							this.AddClusterCommonParameter(cmd, user.user_name, nowDateTime);
							cmd.ExecuteNonQuery();
						}
					}

					//承認欄・作成欄・検査欄の更新SQL（{0}は承認印）
					StringBuilder sqlApproveCluster = new StringBuilder();
					// The applicant and approver names are looked up from mst_user by id inside
					// the same statement; {0} decides where approval_sign comes from.
					sqlApproveCluster.Append(" UPDATE REP_CLUSTER");
					sqlApproveCluster.Append(" SET   INPUT_VALUE = :INPUT_VALUE");
					sqlApproveCluster.Append("      ,DISPLAY_VALUE = :DISPLAY_VALUE");
					sqlApproveCluster.Append("      ,applicant = :applicant");
					sqlApproveCluster.Append("      ,applicant_name = (SELECT user_name FROM mst_user WHERE user_id = :applicant)");
					sqlApproveCluster.Append("      ,applicant_comment = :applicant_comment");
					sqlApproveCluster.Append("      ,applicant_date = :applicant_date");
					sqlApproveCluster.Append("      ,approver = :approver");
					sqlApproveCluster.Append("      ,approver_name = (SELECT user_name FROM mst_user WHERE user_id = :approver)");
					sqlApproveCluster.Append("      ,approver_date = :approver_date");
					sqlApproveCluster.Append("      ,approver_comment = :approver_comment");
					sqlApproveCluster.Append("      ,approval_sign = {0}");
					sqlApproveCluster.Append("      ,SYS_UPDATE_TERM = :SYS_UPDATE_TERM");
					sqlApproveCluster.Append("      ,SYS_UPDATE_USER = :SYS_UPDATE_USER");
					sqlApproveCluster.Append("      ,SYS_UPDATE_TIME = " + now);
					sqlApproveCluster.Append("      ,edit_user = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_user ELSE edit_user END");
					sqlApproveCluster.Append("      ,edit_user_name = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_user_name ELSE edit_user_name END ");
					sqlApproveCluster.Append("      ,edit_time = CASE WHEN COALESCE(edit_user, '') = '' THEN :edit_time ELSE edit_time END ");
					sqlApproveCluster.Append("      ,verified = :verified");
					sqlApproveCluster.Append("      ,change_reason = :change_reason");
					sqlApproveCluster.Append(" WHERE REP_SHEET_ID = :REP_SHEET_ID");
					sqlApproveCluster.Append(" AND  CLUSTER_ID   = :CLUSTER_ID");

					//ユーザーマスタの承認印を使う場合
					const string userApprovalSign = "(SELECT approval_sign FROM mst_user WHERE user_id = :approver)";

					// editStatus stays empty unless at least one approval-type cluster is saved,
					// and then holds the last AdjustEditStatus result; later steps act only on
					// "4".
					string editStatus = string.Empty;
					foreach (rep_cluster approveCluster in listNewCluster.Where(child => child.cluster_type.Equals("Approve") || child.cluster_type.Equals("Create") || child.cluster_type.Equals("Inspect")))
					{
						cmd.Parameters.Clear();
						this.AddClusterCommonParameter(cmd, user.user_name, nowDateTime);
						// For state 4 a valid uploaded image replaces approval_sign; SignType "0"
						// with no sign at all falls back to the user master's sign, and any other
						// case binds the sign as a parameter.
						if (approveCluster.input_value == "4")
						{
							//アップロードされた承認印があればそれを使う
							string approvalSign = approveCluster.approval_sign;
							HttpPostedFileBase signFile = files[approveCluster.cluster_id.ToString()];
							if (signFile != null && signFile.ContentType.StartsWith("image/") && signFile.ContentLength > 0 && Common.IsImage(signFile.InputStream))
							{
								approvalSign = Common.ImageToStr(signFile.InputStream);
							}
							if (!string.IsNullOrEmpty(approveCluster.SignType) && approveCluster.SignType == "0" && string.IsNullOrEmpty(approvalSign))
							{
								cmd.CommandText = string.Format(sqlApproveCluster.ToString(), userApprovalSign);
							}
							else
							{
								cmd.CommandText = string.Format(sqlApproveCluster.ToString(), ":approval_sign");
								cmd.Parameters.Add(DbFactory.CreateParameter("approval_sign", approvalSign));
							}
						}
						else
						{
							// States other than 4 read approval_sign from the user master by
							// :approver; for states 0 to 2 approver is bound as null, so the
							// subquery finds no row and yields NULL.
							cmd.CommandText = string.Format(sqlApproveCluster.ToString(), userApprovalSign);
						}

						// Empty, "0" and "1" clear all six applicant/approver fields, "2" keeps
						// only the applicant fields, and "3" and "4" keep both sets.
						if (string.IsNullOrEmpty(approveCluster.input_value) || approveCluster.input_value.Equals("0") || approveCluster.input_value.Equals("1"))
						{
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant_comment", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant_date", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver_date", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver_comment", null));
						}
						else if (approveCluster.input_value.Equals("2"))
						{
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant", approveCluster.applicant));
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant_comment", approveCluster.applicant_comment));
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant_date", approveCluster.applicant_date));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver_date", null));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver_comment", null));
						}
						else if (approveCluster.input_value.Equals("3") || approveCluster.input_value.Equals("4"))
						{
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant", approveCluster.applicant));
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant_comment", approveCluster.applicant_comment));
							cmd.Parameters.Add(DbFactory.CreateParameter("applicant_date", approveCluster.applicant_date));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver", approveCluster.approver));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver_date", approveCluster.approver_date));
							cmd.Parameters.Add(DbFactory.CreateParameter("approver_comment", approveCluster.approver_comment));
						}
						// Null input and display values are stored as empty strings.
						cmd.Parameters.Add(DbFactory.CreateParameter("INPUT_VALUE", approveCluster.input_value ?? string.Empty));
						cmd.Parameters.Add(DbFactory.CreateParameter("DISPLAY_VALUE", approveCluster.display_value ?? string.Empty));
						cmd.Parameters.Add(DbFactory.CreateParameter("CLUSTER_ID", approveCluster.cluster_id));
						//未入力以外では確認済みを解除する
						if (approveCluster.input_value != "0")
							approveCluster.Verified = false;
						// Verified has just been reset to false for any input_value other than
						// "0", a null input_value included.
						cmd.Parameters.Add(DbFactory.CreateParameter("verified", approveCluster.Verified ? "1" : "0"));
						cmd.Parameters.Add(DbFactory.CreateParameter("change_reason", approveCluster.ChangeReason));
						cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
						cmd.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
						cmd.Parameters.Add(DbFactory.CreateParameter("REP_SHEET_ID", rep_Sheet.rep_sheet_id));
						// After each approval-type update AdjustEditStatus recalculates the
						// report's edit status, and the value from the last cluster is the one
						// kept.
						cmd.ExecuteNonQuery();

						//帳票の編集状態を調整する
						editStatus = this.AdjustEditStatus(model.rep_sheets[0].rep_top_id, userId, true);
					}

					#endregion

					//オートナンバリング（編集時用の自動採番操作クラス）
					AutoNumberingOperator4Edit autoNumbering = new AutoNumberingOperator4Edit(cm, XElement.Parse( xmlData ) );
					// The auto-numbering helper reads a fresh parse of xmlData. A number is issued
					// only when the status became "4", issuing is required and no value exists
					// yet, so a report keeps its first number.
					if (autoNumbering.IsEnabled)
					{
						autoNumbering.Load();

						//編集状態が「4」になった場合のみ採番する
						if (editStatus == "4" && autoNumbering.HasToIssue)
						{
							if (string.IsNullOrEmpty(autoNumbering.GetAutoNumberingValue()))
							{
								autoNumbering.Issue(nowDateTime, userId);
							}
						}

						//保存回数のカウント
						if (autoNumbering.UseSaveCount)
						{
							// When the save count is in use it is incremented on every save.
							autoNumbering.IncrementSaveCount();
						}

						//クラスタに採番値を設定する
						if (autoNumbering.HasToSetClusterValue)
						{
							// SetValueToCluster edits xmlData through ref before the sheet and
							// cluster data are merged into it below.
							autoNumbering.SetValueToCluster(ref xmlData);
						}

						// The numbering base data is written to the top record only when a number
						// is issued or saves are counted.
						if (autoNumbering.HasToIssue || autoNumbering.UseSaveCount)
						{
							//採番ベースデータをtopに保存する
							autoNumbering.UpdateTop(rep_Sheet.rep_top_id, userId, nowDateTime);

							//クラスタへの表示は、採番値を設定する場合のみ
							if (autoNumbering.HasToSetClusterValue)
							{
								autoNumbering.UpdateDisplayCluster(userId, nowDateTime);
							}
						}
					}

					//変更があり、1枚目のシートであればサムネイルを更新する
					if (listNewCluster.Count > 0 && rep_Sheet.rep_sheet_no == 1)
					{
						// The thumbnail is refreshed only for sheet number 1, and only when at
						// least one cluster changed.
						pdfEditor.UpdateThumbnail(true);
					}

					// 編集状態が「4」の場合は、Topの状態変更
					if (editStatus == "4")
					{
						// The new "4" status is copied into the XML top element so the saved XML
						// agrees with the database.
						XElement XData = XElement.Parse(xmlData);
						XData.Element("top").Element("editStatus").Value = editStatus;
						xmlData = XData.ToString();
					}

					//シート情報をXMLデータに反映する
					xmlData = this.EditSheetXmlData(model.rep_sheets[0], model.rep_references, xmlData);

					//クラスタ情報をXMLデータに反映する
					xmlData = this.EditClusterXmlData(model.rep_sheets[0].rep_sheet_id, userId, xmlData, locale);

					#region 帳票名の再生成

                    // The report name is regenerated when the XML calls for it or auto numbering
                    // needs it; GenerateRepTopName fills repTopName in topX, and that name goes to
                    // both the database and xmlData.
                    if (IsNameRegenerate(XElement.Parse(xmlData)) || autoNumbering.NeedsToNameRegenerate )
					{
						// 帳票名を再生成して更新
						XElement topX = XElement.Parse(xmlData);
						GenerateRepTopName(topX, nowDateTime);
						string repTopName = topX.Element("top").Element("repTopName").Value;
						UpdateRepTopName(this.cm, rep_Sheet.rep_top_id, repTopName, userId, nowDateTime);
						xmlData = topX.ToString();
					}

					#endregion

					// 自動ラベル系の処理はここから。
					label.SetChangedClusterValues(XElement.Parse(xmlData));
					// Auto labels are updated only when values differ from those captured before
					// the save; this path reads HttpContext.Current, so it needs an active
					// request.
					if(label.IsChangedPreviousClusterValues)
					{
                        Wellarix.Standard.Auth.BaseUserInfo loginUser
                            = Common.GetUserInfo(userId, Common.GetLocale());
                        label.UpdateAutoLabel(cmd, XElement.Parse(xmlData)
                                                        , loginUser, HttpContext.Current.Request.UserHostName, nowDateTime, false);                        
					}

					//編集中のXMLデータを更新する
					UpdateXmlData(rep_Sheet.rep_top_id, xmlData, userId, nowDateTime, "", null);

					//マッピング実行
					string try_execute_mapping = "1";
					// AUTO_CALCULATE_TYPE "0" sets the mapping flag to "0"; any other value,
					// including the empty default, leaves it at "1".
					string value_execute_mapping = ConMasUtility.GetMstCommonValue(cm, "CONMAS_FUNCTION"
																				 , "AUTO_CALCULATE_TYPE"
																				 , string.Empty);
					if (value_execute_mapping == "0") 
						try_execute_mapping = "0";
					new Wellarix.BrilaTra.Common.BinderMappingOperator(cm, userId, Environment.MachineName, locale , false , try_execute_mapping )
							   .ExecRepMapping(rep_Sheet.rep_top_id, true);

					// Output files, external-cooperation files and uploads are produced only when
					// the edit status became "4".
					if (editStatus == "4")
					{
						ReportWriter deliveryFile = new ReportWriter(cm);
						XElement autoOutput = DefinitionUtil.GetAutoOutputLayout(cm, rep_Sheet.def_top_id);

						cmd.Parameters.Clear();

						//AWFMの連携設定を確認する
						if (autoOutput != null && autoOutput.Element("top").Element("interfaces") != null)
						{
							// The first AWFM interface whose enable attribute reads true in any
							// letter case sets the date format and switches the header off.
							XElement awfm = autoOutput.Element("top").Element("interfaces").Elements("interface").Where(x => x.Attribute("name").Value == "AWFM" && x.Attribute("enable").Value.ToLower() == "true").FirstOrDefault();
							if (awfm != null)
							{
								deliveryFile.DateFormat = awfm.Element("variables").Element("dateFormat").Value;
								//ヘッダーは出力しない
								deliveryFile.WithHeader = false;
							}
						}
						//ソート帳票の作成フラグをセット
						if (topXData.Element("top").Element("finishCreateSortedReport") != null && topXData.Element("top").Element("finishCreateSortedReport").Value == "1")
						{
							// The sorted-report flag is read from the pre-save snapshot topXData,
							// not from the rebuilt xmlData.
							deliveryFile.isAutoCreateSortedReport = true;
						}

						//出力ファイルを作成
						deliveryFile.OutputAllFile(rep_Sheet.rep_top_id, true);

						//外部連携ファイルを出力
						conUtil.OutputExternalCooperationFile(deliveryFile, autoOutput, rep_Sheet.rep_top_id, null);

						ExternalOutputOperator externalOutput = new ExternalOutputOperator(cm, rep_Sheet.rep_top_id, userId, Environment.MachineName, nowDateTime);

						//アップロードに成功した場合には、サーバーのファイルを削除する。
						if (externalOutput.UploadFiles(deliveryFile, true))
						{
							if (externalOutput.DeleteServerFiles)
							{
								deliveryFile.DeleteAllDownLoadFile();
							}
						}
					}

					// コミット
					tm.CommitTransaction(this.cm);

					//トリガーマネージャ
					List<Wellarix.BrilaTra.Trigger.InterfaceModel> triggerDataList =
						new List<Wellarix.BrilaTra.Trigger.InterfaceModel>();
					//帳票テーブル
					triggerDataList.Add(new Wellarix.BrilaTra.Trigger.InterfaceRepTable(rep_Sheet.rep_top_id, XElement.Parse(xmlData)));

					// Triggers run after the commit, fed with the final xmlData of the report.
					using (var triggerManager = new Wellarix.BrilaTra.Trigger.TriggerManager(triggerDataList, this.cm))
					{
						triggerManager.Interface();
					}

					// Returns the mail data for every cluster that matched a filter, which may be
					// an empty list.
					return sendLists;
	            }
			}
            catch (Exception ex)
            {
                // Any failure rolls back all statements issued so far and rethrows to the caller.
                tm.AbortTransaction(this.cm);
                throw ex;
            }
        }
    }
}
