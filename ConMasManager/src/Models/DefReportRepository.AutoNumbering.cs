/*
 * Builds data for the report-definition screens: the previous and next definition around the one
 * being viewed, the print-layout file check, reset status for auto-numbering sequences, the
 * auto-numbering log as a paged list or a CSV file, and the cooperation-table check.
 * DetailsTopPage keeps a light list of definition ids in session, adds neighbouring pages to it on
 * demand, and uses it to find the neighbours. RepAutoNumberingSequenceOperator loads the
 * definition, the sequence and the user's group rights lazily, each once per instance. Its display
 * and execute checks must pass before ResetSequenceValue runs, because that method reads nullable
 * values with .Value and no guard.
 */
using Wellarix.Standard.Db;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Data.Sequence;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Util;
using System.Linq.Expressions;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {
        /// <summary>
        /// Fills the detail model's neighbour ids and position. It reads the index screen's
        /// DefReportIndexModel from session, and does nothing unless that entry has exactly that
        /// type name. Both neighbour ids start empty, so a missing list leaves the prev and next
        /// links blank.
        /// </summary>
        public void DetailsTopPage(System.Web.HttpSessionStateBase session, DefReportEditTopModel model)
        {
            model.NextTopId = string.Empty;
            model.PrevTopId = string.Empty;

            if (session["DefReportModel"] != null && session["DefReportModel"].GetType().Name == "DefReportIndexModel")
            {
                DefReportIndexModel listModel = (DefReportIndexModel)session["DefReportModel"];

                // すでに作成済みの場合はデータをそのままつかう
                List<DefTopWithLabel> allList = new List<DefTopWithLabel>();
                
                // A cached list from an earlier detail view can span several pages. Without one,
                // the current page's rows are copied.
                if (session["DETAILES_DEFINISION_TOP_LIST"] != null)
                {
                    allList = (List<DefTopWithLabel>)session["DETAILES_DEFINISION_TOP_LIST"];
                }
                else
                {
                    allList = CopyToDefTopList(listModel.defTops);
                }

                if (allList != null && allList.Count > 0)
                {
                    var tmpAllList = allList;
                    var newList = new List<DefTopWithLabel>();
                    var prevList = new List<DefTopWithLabel>();
                    var nextList = new List<DefTopWithLabel>();

                    // ListIndex is compared with 1 and with PageSize, so it runs 1..PageSize
                    // within a page, and PageIndex is 0-based. When the viewed definition is last
                    // on its page, the next page is loaded unless the list already holds it, so
                    // "next" can cross the page boundary.
                    if (allList.Exists(child => child.def_top_id == model.def_top.def_top_id && child.ListIndex == listModel.PageSize))
                    {
                        // 次のページの帳票定義を再作成（前へで戻るため）
                        if (!tmpAllList.Exists(child => child.CurrentPageIndex == listModel.PageIndex + 1))
                            nextList = GetReportIndexList(listModel, Common.GetUserID(HttpContext.Current.User.Identity.Name), listModel.PageIndex + 1, listModel.PageSize);
                    }
                    else if (allList.Exists(child => child.def_top_id == model.def_top.def_top_id && child.ListIndex == 1))
                    {
                        // On the first page (PageIndex 0) there is no earlier page to load.
                        if (listModel.PageIndex > 0)
                        {
                            // 前のページの帳票定義を再作成（すぐ次へで戻るため）
                            if (!tmpAllList.Exists(child => child.CurrentPageIndex == listModel.PageIndex - 1))
                                prevList = GetReportIndexList(listModel, Common.GetUserID(HttpContext.Current.User.Identity.Name), listModel.PageIndex - 1, listModel.PageSize);
                        }
                    }
                    else if (allList.Exists(child => child.def_top_id == model.def_top.def_top_id))
                    {
                        // 現ページの帳票定義を再作成（検索条件が変え、前へ・次ぐを押し GetUpdateTimeList() が呼ばれるため、）
                        if (!tmpAllList.Exists(child => child.CurrentPageIndex != listModel.PageIndex))
                            newList = allList;
                    }

                    // The lists are merged into the cached list itself, because tmpAllList refers
                    // to the same instance as allList. Distinct then drops repeats as judged by
                    // DefTopWithLabel's equality. Sorting by page and then row gives one ordered
                    // sequence across all loaded pages.
                    tmpAllList.AddRange(prevList);
                    tmpAllList.AddRange(newList);
                    tmpAllList.AddRange(nextList);

                    tmpAllList = tmpAllList.Distinct().ToList();
                    tmpAllList = tmpAllList.OrderBy(child => child.CurrentPageIndex).ThenBy(child => child.ListIndex).ToList();

                    // The merged list is saved before the lookup, so later detail views reuse the
                    // pages loaded here.
                    SaveSessionDetailsTopList(session, tmpAllList);

                    var index = 0;

                    if (tmpAllList.Exists(child => child.def_top_id == model.def_top.def_top_id))
                    {
                        foreach (var item in tmpAllList)
                        {
                            if (item.def_top_id == model.def_top.def_top_id)
                            {
                                // The 1-based overall position is ListIndex + CurrentPageIndex *
                                // PageSize. For example, row 3 on page index 2 with PageSize 20
                                // gives 3 + 40 = 43.
                                model.DetaillsIndex = (item.ListIndex + item.CurrentPageIndex * listModel.PageSize).ToString();
                                model.DetaillsTopSize = listModel.defTops.TotalCount.ToString();
                                
                                // コピー・挿入後はページリンク色を変える
                                if (listModel.PageIndex != item.CurrentPageIndex)
                                    listModel.PageIndex = item.CurrentPageIndex;
                                
                                break;
                            }
                            // index ends as the definition's position in the sorted list. If the
                            // definition is not found, it stays 0.
                            index++;
                        }
                    }

                    // 一覧の先頭または末尾
                    if (index + 1 > tmpAllList.Count || (index == 0 && tmpAllList.Count == 1))
                    {

                    }
                    else if (index == 0)
                    {
                        // At position 0 only a following entry exists, so only NextTopId is set.
                        // The last position sets only PrevTopId, a middle position sets both, and
                        // a one-entry list sets neither.
                        model.NextTopId = tmpAllList[index + 1].def_top_id.ToString();
                    }
                    else if (index + 1 == tmpAllList.Count)
                        model.PrevTopId = tmpAllList[index - 1].def_top_id.ToString();
                    else
                    {
                        model.NextTopId = tmpAllList[index + 1].def_top_id.ToString();
                        model.PrevTopId = tmpAllList[index - 1].def_top_id.ToString();
                    }
                }
            }

        }

        /// <summary>
        /// Copies only the id, page index and row index of each row, so the session list holds
        /// small objects rather than the full page data.
        /// </summary>
        private List<DefTopWithLabel> CopyToDefTopList(PaginatedList<DefTopWithLabel> pageRepList)
        {
            var tmpList = new List<DefTopWithLabel>();

            foreach (var item in pageRepList)
            {
                var tmpReport = new DefTopWithLabel();
                tmpReport.def_top_id = item.def_top_id;
                tmpReport.CurrentPageIndex = item.CurrentPageIndex;
                tmpReport.ListIndex = item.ListIndex;

                tmpList.Add(tmpReport);
            }

            return tmpList;
        }

        /// <summary>
        /// Adds the session key the first time and replaces its value afterwards.
        /// </summary>
        private void SaveSessionDetailsTopList(System.Web.HttpSessionStateBase session, List<DefTopWithLabel> mailList)
        {
            if (session["DETAILES_DEFINISION_TOP_LIST"] == null)
                session.Add("DETAILES_DEFINISION_TOP_LIST", mailList);
            else
                session["DETAILES_DEFINISION_TOP_LIST"] = mailList;
        }

        /// <summary>
        /// Sets the print-layout flag, file name and last-write time only when
        /// &lt;ClientSettings&gt;interface\printer\&lt;def_top_org&gt;.xml exists. The setting is
        /// joined by plain concatenation, so it must end with a path separator. The same model
        /// instance is returned.
        /// </summary>
        public DefReportEditTopModel IsExistPrintLayout(DefReportEditTopModel model)
        {
            if (Directory.Exists(ConfigurationManager.AppSettings["ClientSettings"] + "interface\\printer"))
            {
                var cPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format("interface\\printer\\{0}.xml", model.def_top.def_top_org.ToString());

                if (File.Exists(cPath))
                {
                    model.IsPrintLayout = true;
                    model.printLayoutFileName = model.def_top.def_top_org.ToString() + ".xml";
                    model.printLayoutFileLastWriteTime = File.GetLastWriteTime(cPath).ToString();
                }
            }

            return model;
        }

        /// <summary>
        /// 帳票定義一覧画面表示時に連番リセットリンクボタンの表示可否を取得
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public RepAutoNumberingResetStatus GetRepAutoNumberingResetStatus(string userId, int defTopId)
        {
            // Each property read below can trigger database reads inside the operator. Later reads
            // on the same instance reuse the loaded values.
            var operation = new RepAutoNumberingSequenceOperator(cm, userId, defTopId);

            var status = new RepAutoNumberingResetStatus
            {
                IsAllowedToDisplay = operation.IsAllowedToDisplayReset,
                IsAllowedToExecute = operation.IsAllowedToExecuteReset,
                ConfirmMessage = operation.ConfirmMessageForResetValue
            };

            return status;
        }

        /// <summary>
        /// 帳票定義の連番リセットを処理するクラスのインスタンスを取得する
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public RepAutoNumberingSequenceOperator GetInstanceOfRepAutoNumberingSequenceOperator(string userId, int defTopId)
        {
            return new RepAutoNumberingSequenceOperator(cm, userId, defTopId);
        }

        /// <summary>
        /// 帳票定義に対する自動採番ログを取得
        /// </summary>
        /// <param name="defTopOrg"></param>
        /// <param name="pageModel"></param>
        /// <returns></returns>
        public PaginatedList<LogAutoNumbering> GetAutoNumberingLog(int defTopOrg, PageIndexModel pageModel)
        {
            var totalCount = LogAutoNumberingManager.Count(cm, defTopOrg);
            // The pager works out the row range from the total count, the page index and the page
            // size.
            var pager = new PaginatedList<LogAutoNumbering>(totalCount, pageModel.PageIndex, pageModel.PageSize);

            // Only names made of letters, digits, underscore and dot are accepted as sort columns,
            // because the column is put directly into the order text. Anything else, or null,
            // falls back to newest first. For example, "rev_no" with "DESC" gives "rev_no desc".
            if (pageModel.SortColumn == null || !System.Text.RegularExpressions.Regex.IsMatch(pageModel.SortColumn, "^[A-Za-z0-9_.]+$"))
            {
                // デフォルトでログの実行日時の降順ソートを行う
                pageModel.SortColumn = "sys_update_time";
                pageModel.SortDirection = "desc";
            }

            // Any direction other than "desc", in any letter case, becomes "asc".
            var sortDirection = string.Equals(pageModel.SortDirection, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
            var order = $"{pageModel.SortColumn} {sortDirection}";
            // Asks for the definition's revision number and public status to be joined onto each
            // log row.
            var keys = new[] { DefTopManager.FieldName.RevNo, DefTopManager.FieldName.PublicStatus };

            var list = LogAutoNumberingManager.SelectWithDefTop(cm, defTopOrg, keys.ToList(), order, pager.FromIndex, pager.ToIndex);
            pager.SetDataSource(list.AsQueryable());

            return pager;
        }

        /// <summary>
        /// 帳票定義に対する自動採番ログをCSV形式で取得
        /// </summary>
        /// <param name="defTopOrg"></param>
        /// <returns></returns>
        public byte[] GetAutoNumberingLogCsv(int defTopOrg)
        {
            byte[] result = null;

            var util = new ConMasUtility(cm);
            var locale = util.GetServerLocale();
            var encoding_code_str = util.GetMstCommonValue("ENCODING", locale);
            // The CSV encoding is the code page number stored under "ENCODING" for the server
            // locale. UTF-8 is used when no value is set, and a non-numeric value makes int.Parse
            // throw.
            var encoding = string.IsNullOrEmpty(encoding_code_str) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(int.Parse(encoding_code_str));

            // The public-status names are filtered to the server locale once, then looked up for
            // every row.
            var mstPublicStatus = MstCommonManager.SelectByKey(cm, "PUBLIC_STATUS").Where(r => r.ComLocale == locale);

            using (var stream = new MemoryStream())
            using (var sw = new StreamWriter(stream, encoding))
            {
                // The header row has nine quoted, escaped labels from the resources, in the same
                // order as the data fields written for each log.
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.sys_update_time)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.sys_update_user)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.sys_update_user_name)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.def_top_id)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.rev_no)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.public_status)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.Operation)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoNumberingRevNo)}\",");
                sw.Write($"\"{ConMasUtility.EscapeCsvValue(Wellarix.BrilaTra.Properties.IRResources.IRResource.AutoNumberingRule)}\"");
                sw.WriteLine();

                var totalCount = LogAutoNumberingManager.Count(cm, defTopOrg);
                const int pageSize = 1000;
                // Logs are read in batches of 1000 rows, newest first. For example, 2500 logs give
                // Ceiling(2.5) = 3 batches starting at rows 0, 1000 and 2000.
                var maxPageNumber = (int)Math.Ceiling((double)totalCount / pageSize);
                var fromIndex = 0;

                var order = "sys_update_time desc";

                for (int pageNumber = 0; pageNumber < maxPageNumber; pageNumber++)
                {
                    var keys = new[] { DefTopManager.FieldName.RevNo, DefTopManager.FieldName.PublicStatus };
                    var logs = LogAutoNumberingManager.SelectWithDefTop(cm, defTopOrg, keys.ToList(), order, fromIndex, pageSize);

                    foreach (var log in logs)
                    {
                        // SysUpdateTime and User are read without null checks, so each log row is
                        // expected to carry both.
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(log.SysUpdateTime.Value.ToString("yyyy/MM/dd HH:mm:ss"))}\",");
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(log.SysUpdateUser)}\",");
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(log.User.UserName)}\",");
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(log.DefTopId.HasValue ? log.DefTopId.ToString() : string.Empty)}\",");
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(log.DefTop is null || !log.DefTop.RevNo.HasValue ? string.Empty : log.DefTop.RevNo.ToString())}\",");

                        var publicStatus = string.Empty;

                        if (log.DefTop != null && log.DefTop.PublicStatus.HasValue)
                        {
                            // The numeric public status is matched as text against ComValue, and
                            // its display name is written. No definition or no status gives an
                            // empty cell.
                            publicStatus = mstPublicStatus
                                .Where(r => r.ComValue == log.DefTop.PublicStatus.ToString())
                                .Select(r => r.ComName)
                                .FirstOrDefault();
                        }

                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(publicStatus)}\",");
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(AutoNumberingViewHelper.GetActionName(log.Action))}\",");
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(log.AutoNumberingRevNo.ToString())}\",");
                        // The stored setting is turned into display parts and joined with spaces
                        // into one cell.
                        sw.Write($"\"{ConMasUtility.EscapeCsvValue(string.Join(" ", AutoNumberingViewHelper.GetFormattedAutoNumberingSetting(log.AutoNumberingSetting)))}\"");
                        sw.WriteLine();
                    }

                    // Flushing moves the writer's buffered text into the memory stream, so
                    // stream.ToArray sees it while the writer is still open.
                    sw.Flush();

                    fromIndex += pageSize;
                }

                // The bytes are taken before the using blocks dispose the stream.
                result = stream.ToArray();
            }

            return result;
        }

        /// <summary>
        /// 報告・回覧の申請・コメント入力のテーブルレイアウトを持っているかチェック
        /// （帳票定義に対するアクセス権を持つグループの中にそれぞれのレイアウトが存在するか）
        /// </summary>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public bool HasCooperationTable(int defTopId)
        {
            // Reads the definition's top XML and returns true when top/cooperationTable holds
            // anything other than "0". A missing document, element or value counts as "0".
            ConMasUtility util = new ConMasUtility(cm);
            var topXml = util.GetTopXml(defTopId, "def");
            var cooperationTableId = topXml?.Element("top")?.Element("cooperationTable")?.Value ?? "0";
            if (cooperationTableId != "0")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each lazy property has its own flag, so a null result is also remembered and not queried
        /// again. The instance holds a connection manager and is bound to one user and one
        /// definition.
        /// </summary>
        [Serializable]
        public class RepAutoNumberingSequenceOperator
        {
            private readonly ConnectionManager connectionManager;
            private readonly string userId;
            private readonly int defTopId;

            private bool sequencePropertyHasCalled;
            private SequenceProperty sequenceProperty;

            private IEnumerable<int> groupIds;

            private bool groupsHasCalled;
            private IEnumerable<MstGroup> groups;

            private bool defTopHasCalled;
            private DefTop defTop;

            private bool defRolesHaveCalled;
            private IEnumerable<DefRole> defRoles;

            public RepAutoNumberingSequenceOperator(ConnectionManager connectionManager, string userId, int defTopId)
            {
                this.connectionManager = connectionManager;
                this.userId = userId;
                this.defTopId = defTopId;
            }

            public SequenceProperty SequenceProperty
            {
                get
                {
                    if (!this.sequencePropertyHasCalled)
                    {
                        // The flag is set only after the load returns, so a load that throws is
                        // tried again on the next read.
                        this.sequenceProperty = GetSequenceProperty();
                        this.sequencePropertyHasCalled = true;
                    }
                    return this.sequenceProperty;
                }
            }

            /// <summary>
            /// 自動採番連番情報を取得
            /// </summary>
            /// <returns></returns>
            private SequenceProperty GetSequenceProperty()
            {
                // Returns null when the definition, its org id or its auto-numbering revision is
                // missing, or when no sequence row exists for that org and revision pair.
                if (this.DefTop == null) return null;

                if (!this.DefTop.DefTopOrg.HasValue) return null;
                if (!this.DefTop.AutoNumberingRevNo.HasValue) return null;

                var defTopOrg = this.DefTop.DefTopOrg.Value;
                var autoNumberingRevNo = this.DefTop.AutoNumberingRevNo.Value;

                if (!RepAutoNumberingManager.Exists(this.connectionManager, defTopOrg, autoNumberingRevNo)) return null;

                return RepAutoNumberingManager.Select(this.connectionManager, defTopOrg, autoNumberingRevNo);
            }

            /// <summary>
            /// ユーザが所属するグループのIDリスト
            /// </summary>
            public IEnumerable<int> GroupIds
            {
                get
                {
                    // Only a null check guards this cache, so a null result from the lookup is
                    // queried again on the next read.
                    if (this.groupIds == null)
                    {
                        this.groupIds = SystemUtil.GetAffiliationIds(this.connectionManager, this.userId);
                    }
                    return this.groupIds;
                }
            }

            /// <summary>
            /// ユーザが所属するグループ情報
            /// </summary>
            public IEnumerable<MstGroup> Groups
            {
                get
                {
                    // The flag is set before the early return, so a user with no groups gets null
                    // from then on without another query.
                    if (!this.groupsHasCalled)
                    {
                        this.groupsHasCalled = true;

                        if (!this.GroupIds.Any()) return null;

                        // Only the definition-manager role column is requested for the user's
                        // groups.
                        this.groups = MstGroupManager.Select(
                            this.connectionManager,
                            this.GroupIds,
                            new[]
                            {
                                MstGroupManager.FieldName.RoleDefUpdateManager,
                            });
                    }
                    return this.groups;
                }
            }

            /// <summary>
            /// ユーザが所属するグループが帳票管理者の権限があるか
            /// </summary>
            public bool HasRoleDefUpdateManager
            {
                get
                {
                    if (this.Groups == null) return false;

                    // The role counts only when the value is exactly 1, and one qualifying group
                    // is enough.
                    var hasRole = this.Groups.Any(group => group.RoleDefUpdateManager.HasValue && group.RoleDefUpdateManager.Value == 1);

                    return hasRole;
                }
            }

            /// <summary>
            /// 基準のトップ
            /// </summary>
            public DefTop DefTop
            {
                get
                {
                    if (!this.defTopHasCalled)
                    {
                        this.defTopHasCalled = true;
                        this.defTop = GetDefTop();
                    }
                    return this.defTop;
                }
            }

            /// <summary>
            /// Loads only the columns the checks and the reset use: org id, revision, public
            /// status, XML body and auto-numbering revision.
            /// </summary>
            private DefTop GetDefTop()
            {
                var keys = new[]
                {
                    DefTopManager.FieldName.DefTopOrg,
                    DefTopManager.FieldName.RevNo,
                    DefTopManager.FieldName.PublicStatus,
                    DefTopManager.FieldName.XmlData,
                    DefTopManager.FieldName.AutoNumberingRevNo
                };

                return DefTopManager.Select(this.connectionManager, this.defTopId, keys);
            }

            /// <summary>
            /// ユーザが所属するグループのうち基準のトップに対する権限情報
            /// </summary>
            public IEnumerable<DefRole> DefRoles
            {
                get
                {
                    if (!this.defRolesHaveCalled)
                    {
                        this.defRolesHaveCalled = true;

                        if (!this.GroupIds.Any()) return null;

                        // Loads the user's groups' role rows for this one definition, with the
                        // update flag only.
                        this.defRoles = DefRoleManager.Select(
                            this.connectionManager,
                            this.defTopId,
                            this.GroupIds,
                            new[]
                            {
                                DefRoleManager.FieldName.RoleDefUpdate,
                            });
                    }
                    return this.defRoles;
                }
            }

            /// <summary>
            /// ユーザが所属するグループが基準のトップに対して帳票定義更新権限があるか
            /// </summary>
            public bool HasRoleDefUpdate
            {
                get
                {
                    if (this.DefRoles == null) return false;

                    var hasRole = this.DefRoles.Any(role => role.RoleDefUpdate.HasValue && role.RoleDefUpdate.Value == 1);

                    return hasRole;
                }
            }

            /// <summary>
            /// 「帳票定義更新権限」と「帳票管理者権限」が両方付与されているか
            /// </summary>
            public bool HasRole
            {
                get
                {
                    // The two rights are checked apart, so the manager role and the update role
                    // may come from different groups.
                    if (!this.HasRoleDefUpdateManager) return false;
                    if (!this.HasRoleDefUpdate) return false;

                    return true;
                }
            }

            /// <summary>
            /// 画面表示時に確認メッセージ表示用の文字列を返す
            /// </summary>
            public string ConfirmMessageForResetValue
            {
                get
                {
                    var message = Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageResetAutoNumberingSequence;

                    // Newlines become the two characters backslash and n, so the message can be
                    // placed inside a JavaScript string literal on the page.
                    var jsString = message.Replace(Environment.NewLine, "\\n");

                    return jsString;
                }
            }

            /// <summary>
            /// 連番リセットを実行可能か（画面表示）
            /// </summary>
            public bool IsAllowedToDisplayReset
            {
                get
                {
                    // Display needs an existing sequence and a definition with a revision number
                    // and a non-zero public status.
                    if (this.SequenceProperty == null) return false;
                    if (this.DefTop == null) return false;
                    if (!this.DefTop.RevNo.HasValue) return false;
                    if (!this.DefTop.PublicStatus.HasValue) return false;
                    if (this.DefTop.PublicStatus.Value == 0) return false;

                    return true;
                }
            }

            /// <summary>
            /// 連番リセットを実行可能か（実行処理前）
            /// </summary>
            public bool IsAllowedToExecuteReset
            {
                get
                {
                    if (!this.IsAllowedToDisplayReset) return false;
                    // Execution also needs the sequence's IsCalled to be true and both rights from
                    // HasRole. The display checks run first, so SequenceProperty is not null here.
                    if (!this.SequenceProperty.IsCalled) return false;
                    if (!this.HasRole) return false;

                    return true;
                }
            }

            /// <summary>
            /// 自動採番設定のリセット処理
            /// </summary>
            /// <exception cref="Wellarix.BrilaTra.API.Data.Sequence.SequenceResetException"></exception>
            public void ResetSequenceValue()
            {
                // These .Value reads and the XML parse assume the checks above passed. Otherwise
                // they throw before any transaction begins.
                var defTopOrg = this.DefTop.DefTopOrg.Value;
                var autoNumberingRevNo = this.DefTop.AutoNumberingRevNo.Value;
                var topXmlData = new TopXmlData(XElement.Parse(this.DefTop.XmlData).Element("top"));
                var managedIndexXmlData = topXmlData.AutoNumbering;
                // The reset value is the start value from the auto-numbering element of the
                // definition's XML.
                var startValue = managedIndexXmlData.StartValue;
                var trans = new TransactionManager();

                // The lock, the counter reset and the log insert run in one transaction, so either
                // all three take effect or none do.
                trans.BeginTransaction(this.connectionManager);

                try
                {
                    // 連番設定情報にロック
                    DefAutoNumberingResetSettingManager.RowLock(this.connectionManager, defTopOrg, autoNumberingRevNo);

                    // 連番リセット
                    RepAutoNumberingManager.SetVal(this.connectionManager, defTopOrg, autoNumberingRevNo, startValue, false);

                    // ログを記録
                    var now = DateTime.Now;

                    // Each log stores the XML of the auto-numbering setting used for the reset, so
                    // the log and its CSV can show the rule that applied.
                    var log = new LogAutoNumbering
                    {
                        DefTopId = null, // 作成中は帳票自体の採番が行われないので、このフィールドに値を入れることはほぼない
                        DefTopOrg = defTopOrg,
                        AutoNumberingRevNo = autoNumberingRevNo,
                        Action = "MANUAL_RESET",
                        AutoNumberingSetting = managedIndexXmlData.XmlString,
                        SysRegistTerm = Environment.MachineName,
                        SysRegistUser = this.userId,
                        SysRegistTime = now,
                        SysUpdateTerm = Environment.MachineName,
                        SysUpdateUser = this.userId,
                        SysUpdateTime = now,
                    };

                    // The log shares the transaction's connection, so it is committed together
                    // with the counter change.
                    LogAutoNumberingManager.Insert(this.connectionManager, log);

                    // コミット
                    trans.CommitTransaction(this.connectionManager);
                }
                catch (DbException e)
                {
                    // Only a DbException leads to this rollback and to the rethrow as
                    // SequenceResetException. The original error is written to the application log
                    // first.
                    trans.AbortTransaction(this.connectionManager);

                    MvcApplication.logger.Error("manual auto number reset failed.", e);

                    // 待ち時間が嫌というわけではないので、SequenceUpdateConflictExceptionは使わない
                    throw new SequenceResetException("連番のリセットに失敗しました。");
                }
            }
        }
    }
}
