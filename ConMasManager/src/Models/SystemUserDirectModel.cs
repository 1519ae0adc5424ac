/*
 * Models for the direct-user screens. The list model carries paging, search fields and a domain
 * selector for copying mail addresses. The edit model wraps one DirectUser and its domain choices.
 * Both models take domains as List<String[]> entries, where index 0 is the domain ID and index 1
 * the display name, and turn them into SelectListEx items. In the edit model, user must be set
 * before SetDomainSelectList or Validate is called, since both read user.directUser. domainList
 * must be set before GetDomainName is called. Validate checks six domain/value pairs (five mail
 * addresses and one group talk ID) and reports each pair that is only half filled.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// ダイレクトユーザ管理画面モデルクラス
    /// </summary>
    [Serializable()]
    public class SystemUserDirectListModel : SystemModel
    {
        // 抽出結果：ページング
        public PaginatedList<DirectUser> users { get; set; }

        // 検索条件
        // ページID
        public int pageIndex { get; set; }

        // レコード件数
        [Display(ResourceType = typeof(IRResource), Name = "SystemResource_recordCount")]
        public int pageSize { get; set; }

        // レコード件数リスト
        public SelectListEx pageSizeList { get; set; }

        /// <summary>
        /// Search field for the ID; its Display label comes from the IRResource key
        /// SystemResource_id.
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "SystemResource_id")]
        public string searchId { get; set; }

        // ユーザ名
        [Display(ResourceType = typeof(IRResource), Name = "userName")]
        public string searchName { get; set; }

        // グループID
        [Display(ResourceType = typeof(IRResource), Name = "groupId")]
        public string searchGroupId { get; set; }
        /// <summary>
        /// Select list for the group search field; the constructor leaves it null.
        /// </summary>
        public SelectListEx upperGroupList { get; set; }

        // 選択されたグループ名
        public string SelectGroupName { get; set; }



        // ダイレクトメールアドレスコピー画面有効フラグ
        public Boolean[] isCopyMailAddressDirectUser { get; set; }

        // コピー先ドメインID
        public string copyDomainId { get; set; }

        // コピー先ドメインSelectList
        public SelectListEx copyDomainSelectList { get; set; }

        /// <summary>
        /// Only copyDomainSelectList is created here. users, pageSizeList, upperGroupList and
        /// isCopyMailAddressDirectUser stay null until they are assigned.
        /// </summary>
        public SystemUserDirectListModel()
        {
            // Gives an empty selector instead of null until SetDomainSelectList replaces it.
            copyDomainSelectList = new SelectListEx(new List<SelectListExItem>());
        }

        /// <summary>
        /// ドメインSelectListにドメインリストを設定
        /// </summary>
        /// <param name="domainList">ドメインリスト</param>
        public void SetDomainSelectList(List<String[]> domainList)
        {
            List<SelectListExItem> domainItemList = new List<SelectListExItem>();
            // Each entry is read as [0] = domain ID and [1] = display name. An entry with fewer
            // than two elements throws IndexOutOfRangeException. Unlike the edit model, this list
            // gets no leading blank option.
            domainList.ForEach(domain =>
            {
                domainItemList.Add(new SelectListExItem { Value = domain[0], Text = domain[1] });
            });
            // copyDomainId is passed as the selected value, so set it before calling this to
            // preselect a domain. For example, copyDomainId "D2" with entries {"D1","A"} and
            // {"D2","B"} marks B as selected.
            copyDomainSelectList = new SelectListEx(domainItemList, "Value", "Text", copyDomainId);
        }

    }

    /// <summary>
    /// ダイレクトユーザ管理画面モデルクラス
    /// </summary>
    [Serializable()]
    public class SystemUserDirectEditModel
    {
        // ダイレクトユーザ
        public DirectUser user { get; set; }

        // ドメインSelectListリスト
        // ダイレクトメールアドレス、ダイレクトグループトークID、ダイレクトメールアドレスコピー先ダイレクトメールアドレスドメインの計
        public List<SelectListEx> domainSelectList { get; set; }

        // 検索条件
        // ダイレクトユーザドメインID
        public string searchUserDomainId { get; set; }

        // ダイレクト氏名
        public string searchUserName { get; set; }

        // ダイレクトメールアドレス
        public string searchMailAddress { get; set; }

        // ダイレクトグループトークドメインID
        public string searchTalkDomainId { get; set; }

        // ダイレクトグループトーク名
        public string searchTalkName { get; set; }

        // ドメインリスト
        public List<String[]> domainList { get; set; }

        /// <summary>
        /// domainList is not created here, so GetDomainName needs it assigned first.
        /// </summary>
        public SystemUserDirectEditModel()
        {
            domainSelectList = new List<SelectListEx>();
        }

        /// <summary>
        /// ドメインIDを元にドメイン名を返却
        /// </summary>
        /// <param name="domainId">ドメインID</param>
        /// <returns>ドメイン名</returns>
        public string GetDomainName(string domainId)
        {
            // Matching uses ==, an exact case-sensitive string comparison. SingleOrDefault throws
            // InvalidOperationException if two entries share the same ID.
            String[] result = domainList.SingleOrDefault(r => (r[0] == domainId));
            if (result != null)
            {
                return result[1];
            }
            // An ID with no matching entry yields String.Empty rather than null.
            return String.Empty;
        }

        /// <summary>
        /// ドメインSelectListにドメインリストを設定
        /// </summary>
        /// <param name="domainList">ドメインリスト</param>
        public void SetDomainSelectList(List<String[]> domainList)
        {
            // Rebuilds the list from scratch, so repeated calls replace the selectors instead of
            // adding to them.
            domainSelectList = new List<SelectListEx>();
            List<SelectListExItem> domainItemList = new List<SelectListExItem>();
            // The leading blank item stands for "no domain". Validate treats an empty value as
            // unselected because it tests with IsNullOrWhiteSpace.
            domainItemList.Add(new SelectListExItem { Value = String.Empty, Text = String.Empty });
            domainList.ForEach(domain =>
            {
                domainItemList.Add(new SelectListExItem { Value = domain[0], Text = domain[1] });
            });
            // All six selectors share one item list and differ only in the selected value.
            // Positions 0 to 4 hold the user1 to user5 domains and position 5 the group talk
            // domain; code that reads domainSelectList by index relies on this order.
            domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", user.directUser.direct_user1_domain_id));
            domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", user.directUser.direct_user2_domain_id));
            domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", user.directUser.direct_user3_domain_id));
            domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", user.directUser.direct_user4_domain_id));
            domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", user.directUser.direct_user5_domain_id));
            // A null user or user.directUser throws NullReferenceException here or at any of the
            // five lines above.
            domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", user.directUser.direct_group_talk_domain_id));
        }

        /// <summary>
        /// モデルチェック
        /// </summary>
        /// <returns>モデルチェック結果</returns>
        public List<Dictionary<string, string>> Validate()
        {
            // Returns one dictionary per failure, with "key" holding the property path of the
            // field to flag and "message" holding the text. An empty list means the model passed.
            var result = new List<Dictionary<string, string>>();

            // チェック：ダイレクトユーザドメイン未選択、ダイレクトメールアドレス入力済み
            if (String.IsNullOrWhiteSpace(user.directUser.direct_user1_domain_id) && !String.IsNullOrWhiteSpace(user.directUser.direct_user1_mail_address))
            {
                // Each pair must be both filled or both blank, and whitespace-only input counts as
                // blank. For example, domain "" with address "a@b" flags the domain field with the
                // select-required message.
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user1_domain_id" }, { "message", String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Domain) } });
            }

            // チェック：ダイレクトユーザドメイン入力済み、ダイレクトメールアドレス未入力
            if (!String.IsNullOrWhiteSpace(user.directUser.direct_user1_domain_id) && String.IsNullOrWhiteSpace(user.directUser.direct_user1_mail_address))
            {
                // For example, domain "D1" with address " " flags the address field with the
                // input-required message.
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user1_mail_address" }, { "message", String.Format(IRResource.MSG_REQUIRED, IRResource.MailAddress) } });
            }

            // チェック：ダイレクトユーザ2ドメイン未選択、ダイレクトメールアドレス入力済み
            if (String.IsNullOrWhiteSpace(user.directUser.direct_user2_domain_id) && !String.IsNullOrWhiteSpace(user.directUser.direct_user2_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user2_domain_id" }, { "message", String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Domain) } });
            }

            // チェック：ダイレクトユーザ2ドメイン入力済み、ダイレクトメールアドレス未入力
            if (!String.IsNullOrWhiteSpace(user.directUser.direct_user2_domain_id) && String.IsNullOrWhiteSpace(user.directUser.direct_user2_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user2_mail_address" }, { "message", String.Format(IRResource.MSG_REQUIRED, IRResource.MailAddress) } });
            }

            // チェック：ダイレクトユーザ3ドメイン未選択、ダイレクトメールアドレス入力済み
            if (String.IsNullOrWhiteSpace(user.directUser.direct_user3_domain_id) && !String.IsNullOrWhiteSpace(user.directUser.direct_user3_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user3_domain_id" }, { "message", String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Domain) } });
            }

            // チェック：ダイレクトユーザ3ドメイン入力済み、ダイレクトメールアドレス未入力
            if (!String.IsNullOrWhiteSpace(user.directUser.direct_user3_domain_id) && String.IsNullOrWhiteSpace(user.directUser.direct_user3_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user3_mail_address" }, { "message", String.Format(IRResource.MSG_REQUIRED, IRResource.MailAddress) } });
            }

            // チェック：ダイレクトユーザ4ドメイン未選択、ダイレクトメールアドレス入力済み
            if (String.IsNullOrWhiteSpace(user.directUser.direct_user4_domain_id) && !String.IsNullOrWhiteSpace(user.directUser.direct_user4_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user4_domain_id" }, { "message", String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Domain) } });
            }

            // チェック：ダイレクトユーザ4ドメイン入力済み、ダイレクトメールアドレス未入力
            if (!String.IsNullOrWhiteSpace(user.directUser.direct_user4_domain_id) && String.IsNullOrWhiteSpace(user.directUser.direct_user4_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user4_mail_address" }, { "message", String.Format(IRResource.MSG_REQUIRED, IRResource.MailAddress) } });
            }

            // チェック：ダイレクトユーザ5ドメイン未選択、ダイレクトメールアドレス入力済み
            if (String.IsNullOrWhiteSpace(user.directUser.direct_user5_domain_id) && !String.IsNullOrWhiteSpace(user.directUser.direct_user5_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user5_domain_id" }, { "message", String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Domain) } });
            }

            // チェック：ダイレクトユーザ5ドメイン入力済み、ダイレクトメールアドレス未入力
            if (!String.IsNullOrWhiteSpace(user.directUser.direct_user5_domain_id) && String.IsNullOrWhiteSpace(user.directUser.direct_user5_mail_address))
            {
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_user5_mail_address" }, { "message", String.Format(IRResource.MSG_REQUIRED, IRResource.MailAddress) } });
            }

            // チェック：ダイレクトグループトークドメイン未選択、ダイレクトグループトークID入力済み
            if (String.IsNullOrWhiteSpace(user.directUser.direct_group_talk_domain_id) && !String.IsNullOrWhiteSpace(user.directUser.direct_group_talk_id))
            {
                // The group talk pair follows the same rule as the five mail-address pairs.
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_group_talk_domain_id" }, { "message", String.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.Domain) } });
            }

            // チェック：ダイレクトグループトークドメイン入力済み、ダイレクトグループトークID未入力
            if (!String.IsNullOrWhiteSpace(user.directUser.direct_group_talk_domain_id) && String.IsNullOrWhiteSpace(user.directUser.direct_group_talk_id))
            {
                // This pair's message names the talk ID resource instead of the mail address
                // resource.
                result.Add(new Dictionary<string, string>() { { "key", "user.directUser.direct_group_talk_id" }, { "message", String.Format(IRResource.MSG_REQUIRED, IRResource.TalkId) } });
            }

            // Every check runs and errors accumulate. The two checks in a pair exclude each other,
            // so the list holds at most six entries.
            return result;
        }
    }

    /// <summary>
    /// Pairs a user's ID and name with the mst_direct_user record whose domain, mail address and
    /// group talk fields the edit model reads.
    /// </summary>
    [Serializable()]
    public class DirectUser
    {
        // ユーザID
        public string userId { get; set; }

        // ユーザ名
        public string userName { get; set; }

        // ダイレクトユーザ情報
        public mst_direct_user directUser { get; set; }
    }
}
