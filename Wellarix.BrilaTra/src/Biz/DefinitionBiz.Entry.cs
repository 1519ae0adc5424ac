/*
 * Registers a report definition, either brand new or as a revision of an existing one, inside one
 * database transaction. It allocates a new top id and new sheet ids and writes them into the
 * shared xInputReport XML, along with times, the user and the server version. It moves each base64
 * image into a temporary file and clears it from the XML. It then inserts the top and sheet rows
 * and sets access rights, which are copied from the base definition on a revision or built from
 * SYSTEM_ROLE_SETTING values on a new entry. It also registers voice grammar, numbering, lock
 * release, an optional XML dump, linked tables and mapper data, then commits, or rolls back, logs
 * and rethrows on any exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using System.Web.UI;
using System.Configuration;
using Wellarix.Standard.Util;
using Wellarix.Standard.Db;
using Wellarix.ConMasCooperationTable;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.API.Utility;

/// <summary>
/// 帳票定義関連BIZクラス
/// </summary>
namespace Wellarix.BrilaTra.Biz
{
	/// <summary>
	/// 帳票定義に関する処理を行うBizクラス
	/// </summary>
	public partial class DefinitionBiz : ReportBase
	{
		//---------------------------------------------------------------------
		// メソッド(protected)
		//---------------------------------------------------------------------
		/// <summary>
		/// 帳票定義を登録します。
		/// </summary>
		/// <param name="nextRevNo">次のリビジョン番号</param>
		/// <exception cref="Exception">
		/// </exception>
		protected void Entry(int nextRevNo)
		{
			// アンドゥ機能用の一時フォルダ初期化と帳票定義情報登録
			InitTemporaryImageDirectory();
			// Built from the same ConnectionManager before the transaction starts; it is used
			// below to read the SYSTEM_ROLE_SETTING values and to grant the admin role for the new
			// definition.
			ConMasUtility conMasUtility = new ConMasUtility(this.ConnectionManager);

			// The transaction is stored both in the local and in the tran field, and later steps
			// use the field. The using block disposes it whether or not Commit ran.
			using (DbTransaction transaction = tran = ConnectionManager.GetConnection().BeginTransaction())
			using (DbCommand cmd = DbFactory.CreateCommand())
			{
				// Any exception from here to the commit reaches the catch block, which rolls back
				// all statements run on cmd under tran.
				try
				{
					// 帳票定義情報登録
					int nextTopId = this.GetNextTopId();
					// For a new definition, the new id, the id of the original definition and the
					// id the data is copied from are all the same. A revision replaces defTopId
					// and baseTopId below.
					int defTopId = nextTopId;  // 新規作成の場合、基の帳票定義IDと使用する帳票定義IDは同じ
					// Stays equal to nextTopId only for a new entry. The later check "baseTopId !=
					// nextTopId" relies on this to run the revision-only copy steps.
					int baseTopId = nextTopId; // 新規作成の場合、基の帳票定義IDと使用する帳票定義IDは同じ

					// 新レイアウト用メソッドに合わせる
					cmd.Connection = ConnectionManager.GetConnection();
					// Runs while baseTopId still equals the new id and before cmd is bound to the
					// transaction, so it is called with the freshly allocated id, not the revision
					// source.
					this.DefApproveInfo.LoadDefinitionApproveInfo(cmd, baseTopId);

					// A revision number above 1 marks a revision. The number passed in is only
					// used as this flag, because it is recomputed from the database below.
					if (nextRevNo > 1)
					{
						// 改訂の場合、現在登録されている情報を元に改訂データが作成される
						baseTopId = int.Parse(xInputReport.Element("top").Element("defTopId").Value); // 旧レイアウト改訂画面から送られたrevDefTopId
						// Resolves the original definition the revised one belongs to, so every
						// revision of one definition shares defTopId.
						defTopId = this.GetDefTopOrg(baseTopId);
						// The stored maximum decides the new number. For example, if the original
						// already has revisions 1 to 3, nextRevNo becomes 4 whatever the caller
						// passed.
						nextRevNo = this.GetMaxRevNo(defTopId) + 1;
						// Done only for a revision, using the source definition's id.
						CopyTemplate(baseTopId);
					}

					// From here on the XML carries the new id; the source id survives only in
					// baseTopId.
					xInputReport.Element("top").Element("defTopId").Value = nextTopId.ToString();

					// Registration and update stamps share the same now value and format, so a new
					// record starts with equal register and update times.
					xInputReport.Element("top").Element("registTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
					xInputReport.Element("top").Element("registUser").Value = page.AuthManager.UserInfo.UserId;
					// The update stamp is set to the same user and time as the registration stamp.
					xInputReport.Element("top").Element("updateTime").Value = now.ToString("yyyy/MM/dd HH:mm:ss");
					xInputReport.Element("top").Element("updateUser").Value = page.AuthManager.UserInfo.UserId;

					// ファイル書き込みは一旦無しにする
					AddTemporaryImageFile(Convert.FromBase64String(xInputReport.Element("top").Element("thumbnail").Value), string.Format(tempTopThumbnail, nextTopId.ToString()));
					// Images are decoded and kept as temporary files named after the new top id. A
					// value that is not valid base64 throws and rolls the whole entry back; an
					// empty value decodes to an empty byte array.
					AddTemporaryImageFile(Convert.FromBase64String(xInputReport.Element("top").Element("backgroundImage").Value), string.Format(tempTopBackgroundImage, nextTopId.ToString()));
					// The images are cleared after being saved so that the XML later inserted,
					// sent or written to disk no longer carries the base64 data.
					xInputReport.Element("top").Element("thumbnail").Value = string.Empty;
					xInputReport.Element("top").Element("backgroundImage").Value = string.Empty;

					// C7062 #1
					if (xInputReport.Element("top").Element("serverVersion") == null) xInputReport.Element("top").Add(new XElement("serverVersion"));
					// The element is created first when absent, so this assignment cannot fail on
					// older input.
					xInputReport.Element("top").Element("serverVersion").Value = ConMasUtility.GetServerVersion();

					// Only on a revision does each sheet remember its current id, before the next
					// loop overwrites defSheetId with a new one. Running the loops in the other
					// order would store the new ids instead.
					if (nextRevNo > 1)
					{
						// Sheets are ordered by the text of sheetNo, as in the other two sheet
						// loops, so all three visit the sheets in the same order.
						foreach (var sht in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
						{
							if (sht.Element("defSheetIdOrg") == null)
							{
								// Creates the element holding the previous sheet id when the input
								// lacks it.
								sht.Add(new XElement("defSheetIdOrg", sht.Element("defSheetId").Value));
							}
							else
							{
								// Overwrites any value already present, so the stored id is always
								// the one being replaced.
								sht.Element("defSheetIdOrg").Value = sht.Element("defSheetId").Value;
							}
						}
					}

					foreach (var sht in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
					{
						// Every sheet gets a fresh id, for new entries and revisions alike. Sheet
						// images are named after sheetNo rather than this id.
						sht.Element("defSheetId").Value = this.GetNextSheetId().ToString();
						// Same decode, temporary file and clear steps as for the top images, with
						// the same failure on invalid base64.
						AddTemporaryImageFile(Convert.FromBase64String(sht.Element("thumbnail").Value), string.Format(tempSheetThumbnail, sht.Element("sheetNo").Value));
						AddTemporaryImageFile(Convert.FromBase64String(sht.Element("backgroundImage").Value), string.Format(tempSheetBackgroundImage, sht.Element("sheetNo").Value));
						sht.Element("thumbnail").Value = string.Empty;
						sht.Element("backgroundImage").Value = string.Empty;
					}

					// パラメータ設定
					cmd.Connection = tran.Connection;
					// Only from here does cmd run inside the transaction. The id lookups and the
					// load above ran on the plain connection.
					cmd.Transaction = tran;

					// The top row is inserted with the new id, the original id and the revision
					// number computed above.
					this.InsertTop(cmd, nextTopId, defTopId, nextRevNo);

					// True only for a revision. For a new entry the style copy and the option
					// inheritance are skipped.
					if (baseTopId != nextTopId)
					{
						// スタイル情報コピー
						cmd.Parameters.Clear();
						cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
						cmd.Parameters.Add(DbFactory.CreateParameter("before_top_id", baseTopId));
						cmd.CommandText = this.queryXml.Element("baseQuery").Element("top").Element("copyTop").Value;
						// Copies style data from the source definition to the new id, using both
						// ids as parameters.
						cmd.ExecuteNonQuery();

						// オプション情報を継承する
						var termId = page.Session["termId"].ToString();
						var updateUser = page.AuthManager.UserInfo.UserId;
						// Option settings are carried over through a separate utility that
						// receives the ConnectionManager rather than cmd.
						DefinitionUtil.ReflectTopOption(this.ConnectionManager, baseTopId, nextTopId, termId, updateUser, now);
					}

					// #C6304 添付帳票への権限設定
					var system_role_enable = conMasUtility.GetMstCommonValue("SYSTEM_ROLE_SETTING", "ENABLE", string.Empty);        // システム権限使用フラグ（0：使用しない、1：使用する）
					// Each setting that is absent or empty is treated as "0", so later checks
					// compare only non-empty strings.
					if (String.IsNullOrEmpty(system_role_enable)) system_role_enable = "0";
					var system_role_def = conMasUtility.GetMstCommonValue("SYSTEM_ROLE_SETTING", "DEF", string.Empty);              // 帳票定義アクセス権　有効化設定機能（0：設定しない、1：ユーザー権限、2：グループ権限、3：権限マージ、4：アクセス権機能停止）
					if (String.IsNullOrEmpty(system_role_def)) system_role_def = "0";
					var system_role_rep = conMasUtility.GetMstCommonValue("SYSTEM_ROLE_SETTING", "REP", string.Empty);              // 帳票編集有効化設定機能　（0：設定しない、1：ユーザー権限、2：グループ権限、3：グループ権限（上位グループ）、4：帳票定義アクセス権同期）
					if (String.IsNullOrEmpty(system_role_rep)) system_role_rep = "0";
					var system_role_rep_default = conMasUtility.GetMstCommonValue("SYSTEM_ROLE_SETTING", "REP_DEFAULT", string.Empty); // ユーザ権限動的生成の帳票編集有効化設定機能（0：設定しない、1：上位グループ、2：帳票定義アクセス権同期、3：基の帳票定義ID、の帳票定義アクセス権のユーザー権限値を継承する）
					if (String.IsNullOrEmpty(system_role_rep_default)) system_role_rep_default = "0";
					var auto_type = conMasUtility.GetMstCommonValue("SYSTEM_ROLE_SETTING", "AUTO_TYPE", string.Empty);              // 権限自動生成機能で作成される権限値を設定する（0：編集権限あり、1：編集権限なし）
					if (String.IsNullOrEmpty(auto_type)) auto_type = "0";


					// A revision copies rights from the source definition and skips the
					// setting-driven rules below. The copy queries reuse the same parameter set
					// because it is not cleared between them.
					if (nextRevNo > 1)
					{
						// 帳票定義ラベル設定(改訂)
						cmd.Parameters.Clear();
						cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
						cmd.Parameters.Add(DbFactory.CreateParameter("def_top_org", baseTopId));
						AddCommandParamSystem(cmd);
						cmd.CommandText = this.queryXml.Element("baseQuery").Element("label").Element("copy").Value;
						// Copies the definition labels from def_top_org to def_top_id.
						cmd.ExecuteNonQuery();

						cmd.CommandText = this.queryXml.Element("baseQuery").Element("label").Element("copyRep").Value;
						// Second label copy, run with the same parameters.
						cmd.ExecuteNonQuery();

						cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("copy").Value;
						// Copies the role rows of the source definition.
						cmd.ExecuteNonQuery();

						// 帳票ドキュメントアクセス権設定
						cmd.CommandText = this.queryXml.Element("baseQuery").Element("reportDocument").Element("copy").Value;
						// Copies document access rights with the same two ids.
						cmd.ExecuteNonQuery();

						// #C6235 帳票マスタアクセス権設定
						cmd.CommandText = this.queryXml.Element("baseQuery").Element("reportMaster").Element("copy").Value;
						// Copies report master access rights.
						cmd.ExecuteNonQuery();

						// #C6155 外部出力先アクセス権
						cmd.CommandText = this.queryXml.Element("baseQuery").Element("externalOutput").Element("copy").Value;
						// Copies external output access rights.
						cmd.ExecuteNonQuery();

						// #C6186 外部出力先アクセス権
						cmd.CommandText = this.queryXml.Element("baseQuery").Element("externalOutputFolder").Element("copy").Value;
						// Copies external output folder access rights, the last of the revision
						// copy queries.
						cmd.ExecuteNonQuery();
					}
					else
					{
						// 帳票定義ラベル設定(新規)
						if (system_role_enable != "0" && system_role_def != "0" && system_role_rep != "0")
						{
							// C6326 #3 修正　編集権限設定ロジック変更を伴うので修正
							var post_type = Math.Max(int.Parse(system_role_def), int.Parse(system_role_rep));
							// ここでの処理は帳票定義登録画面で帳票権限を設定する値分の登録処理
							// 選択する帳票定義アクセス権機能の値をもとに、先に全体権限は追加する
							switch (post_type)
							{
								// The case is chosen from the larger of the DEF and REP settings.
								// For example, DEF 1 and REP 3 give 3 and run insertGroupOver. A
								// non-numeric value throws in int.Parse and rolls back.
								case 1:
									// ユーザー権限
									cmd.Parameters.Clear();
									cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
									cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
									AddCommandParamSystem(cmd);
									cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("insert").Value;
									cmd.ExecuteNonQuery();
									break;
								// Selected when the larger setting is 2; runs insertGroupUpper for
								// the current user.
								case 2:
									// グループ権限
									cmd.Parameters.Clear();
									cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
									cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
									AddCommandParamSystem(cmd);
									cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("insertGroupUpper").Value;
									cmd.ExecuteNonQuery();
									break;
								// Selected when the larger setting is 3; runs insertGroupOver for
								// the current user.
								case 3:
									// マージ
									cmd.Parameters.Clear();
									cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
									cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
									AddCommandParamSystem(cmd);
									cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("insertGroupOver").Value;
									cmd.ExecuteNonQuery();
									break;
								// Selected when the larger setting is 4. Unlike the other cases,
								// it binds no user id and passes -999 as admin_group.
								case 4:
									// 動的生成の権限の値は定義アクセス権にグループを追加して、valuesを共通値になるように初期化しておく
									// グループ共通値で固定しておき、レポート権限のグループ設定がこれに影響しないようにする
									cmd.Parameters.Clear();
									cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
									// The value -999 is passed unchanged to insertGroupMarge as
									// the admin_group parameter.
									cmd.Parameters.Add(DbFactory.CreateParameter("admin_group", -999));
									AddCommandParamSystem(cmd);
									cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("insertGroupMarge").Value;
									cmd.ExecuteNonQuery();
									break;
								// Any other maximum, such as 0 or 5, inserts no base role row
								// here; the updates below still run.
								default:
									break;
							}

							// 定義アクセス権機能を使用する場合は切り替え先のグループ権限を共通値で設定しておく
							cmd.Parameters.Clear();
							// The definition id and current user are bound once and shared by both
							// update statements of the chosen branch. DEF values other than 1 and
							// 2 run no update here.
							cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
							cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
							if (system_role_def == "1")
							{
								// グループアドレス上位グループorグループ設定
								switch (auto_type)
								{
									case "1":
										// 編集不可
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableDefRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableDefRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										break;
									default:
										// Any AUTO_TYPE other than "1" uses the plain enable and
										// disable templates.
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableDefRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableDefRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										break;
								}
							}
							else if (system_role_def == "2")
							{
								// グループ上位グループorマージ
								switch (auto_type)
								{
									case "1":
										// 編集不可
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableDefRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableDefRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										break;
									default:
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableDefRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableDefRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										break;
								}
							}
							
							// 帳票編集権限の設定
							cmd.Parameters.Clear();
							// The parameters are rebuilt because the rights block above may have
							// left either set in place.
							cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
							cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
							if (system_role_rep == "1")
							{
								// グループアドレス上位グループorグループ設定
								switch (auto_type)
								{
									case "1":
										// 編集不可
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										break;
									default:
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGropOnly").Value);
										cmd.ExecuteNonQuery();
										break;
								}
							}
							else if (system_role_rep == "2")
							{
								// グループ上位グループorマージ
								switch (auto_type)
								{
									case "1":
										// 編集不可
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										break;
									default:
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupUpper").Value);
										cmd.ExecuteNonQuery();
										break;
								}
							}
							else if (system_role_rep == "3")
							{
								// グループ上位グループorマージ
								switch (auto_type)
								{
									case "1":
										// 編集不可
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRoleType1").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupOver").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupOver").Value);
										cmd.ExecuteNonQuery();
										break;
									default:
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupOver").Value);
										cmd.ExecuteNonQuery();
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateDisableRepRole").Value, this.queryXml.Element("baseQuery").Element("role").Element("whereGroupOver").Value);
										cmd.ExecuteNonQuery();
										break;
								}
							}
							else if (system_role_rep == "4")
							{
								// C6320 #1 #3
								// 帳票定義アクセス権同期
								switch (auto_type)
								{
									case "1":
										// REP 4 fills the slot with a constant subquery instead of
										// a group filter and runs only the enable update.
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRoleType1").Value, " ( SELECT 1 )");
										// Parameters are reset after the text is set, so only
										// def_top_id is bound for this statement.
										cmd.Parameters.Clear();
										cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
										cmd.ExecuteNonQuery();
										break;
									default:
										// Same as the Type1 case but with the plain enable
										// template.
										cmd.CommandText = string.Format(this.queryXml.Element("baseQuery").Element("role").Element("updateEnableRepRole").Value, " ( SELECT 1 )");
										cmd.Parameters.Clear();
										cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
										cmd.ExecuteNonQuery();
										break;
								}
							}

							// REP_DEFAULT is read as a number; its default mode is applied after
							// the REP updates.
							int intRepDefaultSetting = 0;
							if (!int.TryParse(system_role_rep_default, out intRepDefaultSetting))
							{
								// A value that is not a number, such as "abc", falls back to 0, so
								// nothing is added.
								intRepDefaultSetting = 0; // 数字変換に失敗したら0：設定しない、として動作する
							}
							// Only 1 to 3 trigger the step. For example, "2" runs
							// reportRoleSetting with role_create_mode 2, while "0" or "5" skip it.
							if (intRepDefaultSetting > 0 && intRepDefaultSetting <= 3)
							{
								// 値が1～3の場合は、動的ユーザー権限の値を継承するモード
								cmd.Parameters.Clear();
								cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
								cmd.Parameters.Add(DbFactory.CreateParameter("role_create_mode", intRepDefaultSetting));
								cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("reportRoleSetting").Value;
								cmd.ExecuteNonQuery();
							}
						}
						else if (ConfigurationManager.AppSettings["DefaultRoleMode"] != null && ConfigurationManager.AppSettings["DefaultRoleMode"] == "UserGroup")
						{
							// Reached when the system role settings are disabled or any of the
							// three is "0", and DefaultRoleMode is "UserGroup". A role row is then
							// inserted for the current user.
							cmd.Parameters.Clear();
							cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
							cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
							AddCommandParamSystem(cmd);
							cmd.CommandText = queryXml.Element("baseQuery").Element("role").Element("insert").Value;
							cmd.ExecuteNonQuery();
						}
						else
						{
							// Final fallback: runs insertAll for the new definition, with no user
							// bound.
							cmd.Parameters.Clear();
							cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", nextTopId));
							AddCommandParamSystem(cmd);
							cmd.CommandText = this.queryXml.Element("baseQuery").Element("role").Element("insertAll").Value;
							cmd.ExecuteNonQuery();
						}
					}

					// #C6532 グループ管理者権限者によるアクセス権柔軟化対応
					conMasUtility.InvestAdminRole("def", nextTopId, now);

					// シート情報登録
					foreach (var sht in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))
					{
						// Sheets are inserted after every sheet has its new id and cleared images,
						// in the same sheetNo order as before.
						InsertSheet(cmd, nextTopId, sht);
					} // foreach (var sht in xInputReport.Element("top").Element("sheets").Elements("sheet").OrderBy(sht => sht.Element("sheetNo").Value))

					// 帳票定義情報をもとにAmiVoiceの音声認識用データをAmiVoice鯖へ送信.
					AmiVoice av = new AmiVoice();
					// Receives the full stamped XML and cmd, so the grammar is built from the new
					// ids with the images already removed.
					av.SaveGrammarFromXConMas(xInputReport, cmd, now, page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString());

					// 連番定義の登録・更新
					RepAutoNumberingSequence autoNumbering = new RepAutoNumberingSequence(ConnectionManager, nextTopId, defTopId, xInputReport, page.AuthManager.UserInfo.UserId);
					// 連番定義の情報があるなら登録する
					if (autoNumbering.NeedsToCreate)
					{
						// Runs only when the numbering object reports that numbering data exists.
						// It is built with the ConnectionManager instead of cmd.
						autoNumbering.Create();
					}

					// 過去レコードの帳票定義ロックを話しておく
					ExecuteUnlock(cmd, baseTopId);

					// XMLファイル（帳票定義情報）出力
					ReportWriter reportWriter = new ReportWriter(ConnectionManager);
					// bool.Parse accepts only "True" or "False" text, in any letter case; any
					// other setting value throws and rolls back.
					if (bool.Parse(reportWriter.GetOutPutSetting(ReportWriter.OutputSetting.TMP_XML, false)))
					{
						// The file name is made by appending "definition\definitionN.xml" to the
						// ClientSettings value, with N being the new id.
						xInputReport.Save(ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"definition\definition{0}.xml", nextTopId));
					}

					// 連動テーブルの登録
					// リビジョンアップ処理、参照データを元に帳票定義登録の場合は、存在チェックをして対応する  #C6402
					if ((xInputReport.Element("top").Element("cooperationTable") != null && xInputReport.Element("top").Element("cooperationTable").Value != "0") || ReportTable.IsTableReport(xInputReport))
					{
						// The split-table check uses the original definition id, while the table
						// is created for the new id; both branches run on cmd and tran.
						if (ReportTable.IsDevideTableDef(defTopId.ToString(), cmd))
						{
							CreateReportTableDivide(defTopId.ToString(), nextTopId.ToString(), cmd, tran);
						}
						else
						{
							CreateReportTable(defTopId.ToString(), nextTopId.ToString(), cmd, tran);
						}
					}

					// マッパ作成機能のあるものとして、マッパ用の情報を作成しておく
					int? workReportTableNo = (xInputReport.Element("top").Element("workReportTableNo") == null || string.IsNullOrEmpty(xInputReport.Element("top").Element("workReportTableNo").Value)) ? (int?)null : int.Parse(xInputReport.Element("top").Element("workReportTableNo").Value);

					// #RTA001 帳票定義登録時にマッパを登録する機能がバグ upd start 2022/10/24
					BinderMappingOperator bo = new BinderMappingOperator(this.ConnectionManager, this.page.AuthManager.UserInfo.UserId, page.Session["termId"].ToString(), null, false, "1");

					// workReportTableNo is null when the element is missing or empty, otherwise
					// its parsed integer; a non-numeric value throws and rolls back.
					bo.CheckDefMapping(nextTopId, defTopId, workReportTableNo);
					// #RTA001 帳票定義登録時にマッパを登録する機能がバグ upd end 2022/10/24

					tran.Commit();
				}
				catch (Exception e)
				{
					// Undoes every statement run under tran, logs the error, then passes the
					// exception to the caller.
					tran.Rollback();
					Global.logger.Error("Definition Entry Rollback.", e);
					throw e;
				}
			}
		}

	}
}
