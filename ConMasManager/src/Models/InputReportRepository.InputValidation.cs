/*
 * Decides whether an edited input-report sheet may be saved, and fills in mail-template data for
 * its clusters. InValidData walks the posted clusters once and stops at the first error, returning
 * that cluster id and a resource message through its ref parameters. When the report shows change
 * reasons, it first loads the stored sheet XML and stored clusters, and asks IsChangeReasonCluster
 * whether each editable cluster changed. Sign-image checks are handed to checkApproverSignImage.
 * SetClustersMailInfo is separate: it resolves template names per cluster and can attach select
 * lists for choosing templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;

using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;

using Newtonsoft.Json;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// Compares one posted cluster with its stored XML element and stored row. Returns 0 for no
        /// change, 1 when the value or Verified flag changed, and 2 when only ChangeReason differs
        /// from the stored one. How the value is built and compared depends on cluster_type, and
        /// some types always return 0.
        /// </summary>
        private int IsChangeReasonCluster(rep_cluster cluster, HttpFileCollectionBase files, XElement xCluster, rep_cluster beforeCluster)
        {
            // Branches only raise iRet, and each change-reason test runs only when iRet is still
            // 0. So 1 always wins over 2.
            int iRet = 0;

            // Applicant/approver style clusters. Their meaningful state is spread over several
            // fields, not just input_value.
            if (cluster.cluster_type == Cluster.TYPE_APPROVE || cluster.cluster_type == Cluster.TYPE_CREATE || cluster.cluster_type == Cluster.TYPE_INSPECT)
            {
                // Posted "1" counts as unchanged only when the stored value is the literal "2" and
                // the applicant, application date and applicant comment all match. It does not
                // compare against the posted input_value.
                if (cluster.cluster_type == Cluster.TYPE_APPROVE && cluster.input_value == "1")
                {
                    if ((("2" != xCluster.Element(Models.ApproveCluster.XML_VALUE).Value)
                       || (nullToString(cluster.applicant) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT).Value)
                       || CompareDate(nullToString(cluster.applicant_date), xCluster.Element("applicationDate").Value) == false)
                       || (nullToString(cluster.applicant_comment) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT_COMMENT).Value))
                    {
                        iRet = 1;
                    }
                }
                else if (cluster.cluster_type == Cluster.TYPE_APPROVE && cluster.input_value == "2")
                {
                    // For "2", "3" and "4" on an approval cluster, the stored value and both the
                    // applicant and approver fields must all match. Dates go through CompareDate
                    // rather than plain string equality.
                    if (((nullToString(cluster.input_value) != xCluster.Element(Models.ApproveCluster.XML_VALUE).Value)
                       || (nullToString(cluster.applicant) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT).Value)
                       || CompareDate(nullToString(cluster.applicant_date), xCluster.Element("applicationDate").Value) == false
                       || (nullToString(cluster.applicant_comment) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT_COMMENT).Value)
                       || (nullToString(cluster.approver) != xCluster.Element(Models.ApproveCluster.XML_APPROVER).Value)
                       || CompareDate(nullToString(cluster.approver_date), xCluster.Element(Models.ApproveCluster.XML_APPROVAL_DATE).Value) == false)
                       || (nullToString(cluster.approver_comment) != xCluster.Element(Models.ApproveCluster.XML_APPROVER_COMMENT).Value))
                    {
                        iRet = 1;
                    }
                }
                else if (cluster.cluster_type == Cluster.TYPE_APPROVE && cluster.input_value == "3")
                {
                    // Same comparison as the "2" branch.
                    if (((nullToString(cluster.input_value) != xCluster.Element(Models.ApproveCluster.XML_VALUE).Value)
                       || (nullToString(cluster.applicant) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT).Value)
                       || CompareDate(nullToString(cluster.applicant_date), xCluster.Element("applicationDate").Value) == false
                       || (nullToString(cluster.applicant_comment) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT_COMMENT).Value)
                       || (nullToString(cluster.approver) != xCluster.Element(Models.ApproveCluster.XML_APPROVER).Value)
                       || CompareDate(nullToString(cluster.approver_date), xCluster.Element(Models.ApproveCluster.XML_APPROVAL_DATE).Value) == false)
                       || (nullToString(cluster.approver_comment) != xCluster.Element(Models.ApproveCluster.XML_APPROVER_COMMENT).Value))
                    {
                        iRet = 1;
                    }
                }
                else if (cluster.cluster_type == Cluster.TYPE_APPROVE && cluster.input_value == "4")
                {
                    // Same comparison as the "2" branch.
                    if (((nullToString(cluster.input_value) != xCluster.Element(Models.ApproveCluster.XML_VALUE).Value)
                       || (nullToString(cluster.applicant) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT).Value)
                       || CompareDate(nullToString(cluster.applicant_date), xCluster.Element("applicationDate").Value) == false
                       || (nullToString(cluster.applicant_comment) != xCluster.Element(Models.ApproveCluster.XML_APPLICANT_COMMENT).Value)
                       || (nullToString(cluster.approver) != xCluster.Element(Models.ApproveCluster.XML_APPROVER).Value)
                       || CompareDate(nullToString(cluster.approver_date), xCluster.Element(Models.ApproveCluster.XML_APPROVAL_DATE).Value) == false)
                       || (nullToString(cluster.approver_comment) != xCluster.Element(Models.ApproveCluster.XML_APPROVER_COMMENT).Value))
                    {
                        iRet = 1;
                    }
                }
                else if ((cluster.cluster_type == Cluster.TYPE_CREATE || cluster.cluster_type == Cluster.TYPE_INSPECT) && cluster.input_value == "4")
                {
                    // Create and inspect clusters in state "4" compare only the approver side:
                    // value, approver, approval date, approver comment and Verified. Any other
                    // posted value such as "1" reaches no branch here and relies on the Verified
                    // test below.
                    if (((nullToString(cluster.input_value) != xCluster.Element(Models.ApproveCluster.XML_VALUE).Value)
                       || (nullToString(cluster.approver) != xCluster.Element(Models.ApproveCluster.XML_APPROVER).Value)
                       || CompareDate(nullToString(cluster.approver_date), xCluster.Element(Models.ApproveCluster.XML_APPROVAL_DATE).Value) == false)
                       || (nullToString(cluster.approver_comment) != xCluster.Element(Models.ApproveCluster.XML_APPROVER_COMMENT).Value)
                       || (cluster.Verified != beforeCluster.Verified))
                    {
                        iRet = 1;
                    }
                }
                else if (string.IsNullOrEmpty(cluster.input_value) || nullToString(cluster.input_value) == "0")
                {
                    // Blank or "0" input. A posted "0" against an empty stored value is not a
                    // change; a posted "0" against stored "4" gives "0" != "4", so iRet becomes 1.
                    // Blank input is always compared against the stored value.
                    if (nullToString(cluster.input_value) != "0" || !string.IsNullOrEmpty(xCluster.Element(Cluster.XML_VALUE).Value))
                    {
                        if (nullToString(cluster.input_value) != xCluster.Element(Cluster.XML_VALUE).Value)
                        {
                            iRet = 1;
                        }
                    }
                }

                // A Verified flip counts as a change for every approval-type state, including
                // states that matched no branch above.
                if (cluster.Verified != beforeCluster.Verified)
                    iRet = 1;

                // Value untouched but the reason text edited: report 2, so the caller can reject a
                // reason given without a change.
                if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                    iRet = 2;
            }
            else if (cluster.cluster_type == Cluster.TYPE_FREE_TEXT || cluster.cluster_type == Cluster.TYPE_DRAWING_IMAGE ||
                cluster.cluster_type == Cluster.CLUSTER_IMAGE)
            {
                // Uploaded files are keyed by the cluster id as a string; the lookup gives null
                // when nothing was posted for this cluster.
                HttpPostedFileBase dImageFile = files[cluster.cluster_id.ToString()];

                // A new image counts only if the MIME type starts with the image prefix and
                // Common.IsImage accepts the stream. Even then, only an editable cluster with a
                // non-empty stream sets 1.
                if (dImageFile != null && dImageFile.ContentType.StartsWith(Cluster.IMAGE_MIME_TYPE) && Common.IsImage(dImageFile.InputStream))
                {
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && dImageFile.InputStream.Length > 0)
                    {
                        iRet = 1;
                    }
                }
                else if (cluster.IsImageClear)
                {
                    // Clearing the image counts as a change, but only when no acceptable image was
                    // posted.
                    iRet = 1;
                }

                if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                    iRet = 2;
            }
            else if (cluster.cluster_type == Cluster.TYPE_REGISTRATION || cluster.cluster_type == Cluster.TYPE_LATEST_UPDATE || cluster.cluster_type == Cluster.TYPE_REGISTRATION_DATE ||
                cluster.cluster_type == Cluster.TYPE_LATEST_UPDATE_DATE || cluster.cluster_type == Cluster.TYPE_GPS || cluster.cluster_type == Cluster.TYPE_FIXED_TEXT ||
                cluster.cluster_type == Cluster.TYPE_FREEDRAW || cluster.cluster_type == Cluster.TYPE_ACTION ||
                cluster.cluster_type == Cluster.TYPE_CALCULATE || cluster.cluster_type == Cluster.TYPE_TIMECALCULATE || cluster.cluster_type == Cluster.TYPE_AUDIORECORDING)
            {
                // 処理なし
            }
            else
            {
                // Default comparison value is input_value with return codes normalised. Some type
                // branches below replace it with a value built from other fields.
                string value = Common.ReplaceReturnCode(cluster.input_value);

                if (cluster.cluster_type == Cluster.TYPE_CHECK)
                {
                    // Check state comes from input_check_value, not input_value. For example, true
                    // becomes "TRUE", which is compared with the upper-cased stored value.
                    value = cluster.input_check_value.ToString().ToUpper();
                    // An unchecked box (Cluster.FALSE) against an empty stored value is treated as
                    // unchanged. Any other mismatch on an editable cluster sets 1.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && ((nullToString(value).ToUpper() != Cluster.FALSE) || !string.IsNullOrEmpty(xCluster.Element(Cluster.XML_VALUE).Value)) && nullToString(value) != xCluster.Element(Cluster.XML_VALUE).Value.ToUpper())
                        iRet = 1;

                    // The check comment is compared too, with only the posted side passed through
                    // nullToString.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(cluster.comment_value) != beforeCluster.comment_value)
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
                else if (cluster.IsKeyboardInput && (cluster.cluster_type == Cluster.TYPE_MULTISELECT || cluster.cluster_type == Cluster.TYPE_SELECT))
                {
                    // A select typed in from the keyboard is compared by its KeyboardValue, not by
                    // the chosen options.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(cluster.KeyboardValue) != xCluster.Element(Cluster.XML_VALUE).Value)
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
                else if (cluster.cluster_type == Cluster.TYPE_MULTISELECT)
                {
                    // Only a non-empty selection replaces value. With no options chosen, value
                    // stays the normalised input_value.
                    if (cluster.multi_input_value != null && cluster.multi_input_value.Length != 0)
                    {
                        // Options are joined with commas, for example ["A","B"] gives "A,B".
                        value = string.Join(",", cluster.multi_input_value);
                    }

                    // A selection that differs from the stored one, in any order, sets iRet to 1.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && !ConMasUtility.EqualsMultiSelectValue(nullToString(value), xCluster.Element(Cluster.XML_VALUE).Value))
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
                else if (cluster.cluster_type == Cluster.TYPE_TIME)
                {
                    // Stored time string, normalised below in the same way as the posted one.
                    string beforeValue = xCluster.Element(Cluster.XML_VALUE).Value;
                    DateTime tempValue;
                    // Both sides are parsed with today's date prefixed and reformatted, so "9:05"
                    // and "09:05:00" both become "09:05:00" and compare equal. A side that does
                    // not parse is compared as it stands.
                    if (!string.IsNullOrEmpty(value) && DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + value, out tempValue))
                    {
                        value = tempValue.ToString("HH:mm") + ":00";
                    }
                    if (!string.IsNullOrEmpty(beforeValue) && DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + beforeValue, out tempValue))
                    {
                        beforeValue = tempValue.ToString("HH:mm") + ":00";
                    }
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(value) != beforeValue)
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
                else if (cluster.cluster_type == Cluster.TYPE_MULTIPLECHOICENUMBER)
                {
                    // This type is compared against the stored display value rather than the
                    // stored raw value, and its comment is checked as well.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(value) != xCluster.Element(Cluster.XML_DISPLAY_VALUE).Value)
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(cluster.comment_value) != beforeCluster.comment_value)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
                else if (cluster.cluster_type == Cluster.TYPE_CALENDARDATE || cluster.cluster_type == Cluster.TYPE_DATE)
                {
                    // With time enabled, the date and time arrive in separate fields. InValidData
                    // merges them into input_value only after this check runs, so the value is
                    // rebuilt here.
                    if (Wellarix.BrilaTra.Common.ClusterParameter.UseTime(cluster.input_parameter))
                    {
                        if (!string.IsNullOrEmpty(cluster.input_value_date) || !string.IsNullOrEmpty(cluster.input_value_time))
                        {
                            // Trim drops the separator when one part is blank; a date with an
                            // empty time gives just the date.
                            value = Common.ReplaceReturnCode((cluster.input_value_date + ConMasWebConstant.CommonConstant.SPACE + cluster.input_value_time).Trim());
                        }
                    }
                    // The combined or plain date string must equal the stored value exactly for an
                    // editable cluster.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(value) != xCluster.Element(Cluster.XML_VALUE).Value)
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
                else
                {
                    // Every remaining type uses a plain string comparison of the normalised value
                    // with the stored value.
                    if (cluster.cluster_role == ConMasWebConstant.CommonConstant.FLG_ON && nullToString(value) != xCluster.Element(Cluster.XML_VALUE).Value)
                        iRet = 1;

                    if (cluster.Verified != beforeCluster.Verified)
                        iRet = 1;

                    if (iRet == 0 && nullToString(cluster.ChangeReason) != nullToString(beforeCluster.ChangeReason))
                        iRet = 2;
                }
            }

            // Returns 0, 1 or 2 as described for the method; the caller maps 1 and 2 to different
            // messages.
            return iRet;
        }

        /// <summary>
        /// Returns true only when every editable cluster passes. On the first failure it sets
        /// errorClusterId and errorMessage and returns false. It also mutates the model: repTop is
        /// reloaded, a remand approver may be set to empty, and date-with-time clusters get their
        /// merged input_value.
        /// </summary>
        public bool InValidData(InputReportEditSheetModel model, HttpFileCollectionBase files, ref int errorClusterId, ref string errorMessage)
        {
            // Stays false on every early return; it is set to true only after the loop completes.
            bool isValid = false;

            try
            {
                // ClusterParameter
                ClusterParameter cp = new ClusterParameter();

                // Reloads the report header for the current user and locale. Its
                // UseChangeReasonShow flag controls the whole change-reason section below.
                model.repTop = FindTop(model.rep_sheets[0].rep_top_id, Common.GetUserID(HttpContext.Current.User.Identity.Name), Common.GetLocale());

                XElement e = null;
                List<rep_cluster> clusters = null;
                // Without change reasons, e and clusters stay null. The loop reads them only under
                // the same flag.
                if (model.repTop.UseChangeReasonShow == 1)
                {
                    // Parses the stored report XML for the sheet's header, which serves as the
                    // baseline that posted values are compared against.
                    XElement clustersXml = XElement.Parse(EditTopXmlData(model.rep_sheets[0].rep_top_id, Common.GetUserID(HttpContext.Current.User.Identity.Name), DateTime.Now, null));
                    ConMasUtility cmu = new ConMasUtility(cm);
                    // Co-edit reports are passed through cmu.InterfaceDbtoXConMas with cm before
                    // their elements are read.
                    if (ConMasUtility.IsCoeditReport(clustersXml))
                        cmu.InterfaceDbtoXConMas(clustersXml, cm);

                    // Only the first posted sheet is validated. First throws if the stored XML has
                    // no sheet with that id.
                    e = clustersXml.Element(Cluster.XML_TOP)
                                    .Element(Cluster.XML_SHEETS)
                                    .Elements(Cluster.XML_SHEET)
                                    .Where(child => child.Element(Cluster.XML_REP_SHEET_ID).Value == model.rep_sheets[0].rep_sheet_id.ToString()
                                    )
                                    .First();

                    // Stored cluster rows supply the Verified, comment and ChangeReason baselines.
                    clusters = FindClusterDisplay(model.rep_sheets[0].rep_sheet_id, Common.GetUserID(HttpContext.Current.User.Identity.Name), Common.GetLocale());
                }

                foreach (rep_cluster cl in model.rep_clusters)
                {
                    // 編集可能なクラスタのみチェックする
                    if (cl.cluster_role != ConMasWebConstant.CommonConstant.FLG_ON)
                    {
                        // Non-editable clusters skip every check, not only the change-reason one.
                        continue;
                    }

                    // A cluster absent from the stored XML gets no change-reason check but still
                    // goes through the value checks.
                    if (model.repTop.UseChangeReasonShow == 1 && e.Element(Cluster.XML_CLUSTERS).Elements(Cluster.XML_CLUSTER).Where(child => child.Element(Cluster.XML_CLUSTER_ID).Value == cl.cluster_id.ToString()).Count() > 0)
                    {
                        XElement ee = e.Element(Cluster.XML_CLUSTERS).Elements(Cluster.XML_CLUSTER).Where(child => child.Element(Cluster.XML_CLUSTER_ID).Value == cl.cluster_id.ToString()).First();

                        // 変更理由
                        rep_cluster beforeCl = clusters.Where(child => child.cluster_id == cl.cluster_id).First();
                        // The stored row is expected for every cluster found in the XML, since
                        // First throws otherwise. A result of 1 is accepted when a reason was
                        // given.
                        int iRet = IsChangeReasonCluster(cl, files, ee, beforeCl);
                        if (iRet == 1 && string.IsNullOrEmpty(cl.ChangeReason))
                        {
                            errorClusterId = cl.cluster_id;
                            errorMessage = IRResource.MsgChangeReasonError;
                            return isValid;
                        }
                        else if (iRet == 2)
                        {
                            // Result 2 means the reason changed while the value did not, which is
                            // also rejected.
                            errorClusterId = cl.cluster_id;
                            errorMessage = IRResource.MsgChangeReasonError2;
                            return isValid;
                        }
                    }

                    // ClusterParameterのパラメータを入力項目にセットしておく
                    cp.getParameterValid(cl.input_parameter);

                    // cp now holds the parameters parsed from this cluster's input_parameter by
                    // getParameterValid above.
                    if (cl.cluster_type == Cluster.TYPE_HANDWRITING || cl.cluster_type == Cluster.TYPE_KEYBOARDTEXT)
                    {

                        // 文字数が未入力ならチェックしない
                        if (!string.IsNullOrEmpty(cl.input_value))
                        {
                            // 最大文字数
                            if (cp.MaxLength > 0)
                            {
                                // A MaxLength of 0 or less disables the limit. With a limit of 5,
                                // "abcdef" (6 characters) fails.
                                if (cl.input_value.Length > cp.MaxLength)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = string.Format(IRResource.errorOverLengthMessage, cp.MaxLength.ToString());
                                    return isValid;
                                }
                            }

                            // 自動採番はエラー
                            if (cp.AutoNumber)
                            {
                                // Auto-numbered text may not be typed in; any non-empty value is
                                // rejected.
                                errorClusterId = cl.cluster_id;
                                errorMessage = IRResource.inValidMessage;
                                return isValid;
                            }
                        }
                    }

                    if (cl.cluster_type.Equals(Cluster.TYPE_NUMERIC) || cl.cluster_type.Equals(Cluster.TYPE_INPUT_NUMERIC) || cl.cluster_type.Equals(Cluster.TYPE_NUMBER_HOURS))
                    {
                        if (!string.IsNullOrEmpty(cl.input_value))
                        {

                            // キーパッド入力モードの場合は編集不可
                            if (Regex.IsMatch(cl.input_parameter, @"KeypadMode=2", RegexOptions.IgnoreCase))
                            {
                                // The keypad-mode test runs before the numeric parse, so such a
                                // cluster fails on any entered value, numeric or not.
                                errorClusterId = cl.cluster_id;
                                errorMessage = IRResource.MsgNotEditableKeypadModeError;
                                return isValid;
                            }

                            // 数値以外はエラー
                            decimal buf = 0;
                            // Anything decimal.TryParse rejects, such as "abc", fails here before
                            // the range tests parse the value again.
                            if (decimal.TryParse(cl.input_value, out buf) == false)
                            {
                                errorClusterId = cl.cluster_id;
                                errorMessage = IRResource.errorNotNumberMessage;
                                return isValid;
                            }

                            // 最小値
                            if (cp.Minimum > 0)
                            {
                                // A bound applies only when it is greater than 0, so a 0 or
                                // negative minimum is never enforced. With a minimum of 10, "9.5"
                                // fails.
                                if ((double)decimal.Parse(cl.input_value) < cp.Minimum)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = string.Format(IRResource.errorBelowLengthMessage, cp.Minimum.ToString());
                                    return isValid;
                                }
                            }

                            // 最大値
                            if (cp.Maximum > 0)
                            {
                                // The same rule applies to the maximum. With a maximum of 100,
                                // "100.5" fails.
                                if ((double)decimal.Parse(cl.input_value) > cp.Maximum)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = string.Format(IRResource.errorNumberBelowLengthMessage, cp.Maximum.ToString());
                                    return isValid;
                                }
                            }

                            // 時刻形式
                            if (cl.cluster_type.Equals(Cluster.TYPE_NUMBER_HOURS) && !string.IsNullOrEmpty(cp.TimeFormat))
                            {
                                int iBuf = 0;
                                // With a time format, hour values must be whole numbers; "1.5"
                                // passes the decimal test but fails here.
                                if (int.TryParse(cl.input_value, out iBuf) == false)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotNumberTime;
                                    return isValid;
                                }
                            }
                        }
                    }

                    // Approval-field checks run unless the resource flag equals the false
                    // constant.
                    if (!IRResource.approveClusterEditFlg.Equals(ConMasWebConstant.CommonConstant.CONST_FALSE))
                    {
                        // 作成
                        if (cl.cluster_type.Equals(Cluster.TYPE_CREATE))
                        {
                            // A finished creation ("4") needs an approver and an approval date. A
                            // sign image is checked only when SignType is "1".
                            if (cl.input_value.Equals("4"))
                            {
                                if (string.IsNullOrEmpty(cl.approver))
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotCreateUser;
                                    return isValid;
                                }
                                if (cl.approver_date == null)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotCreateDate;
                                    return isValid;
                                }
                                if (cl.SignType.Equals("1"))
                                {
                                    // 「作成者」「日付」それぞれに入力があれば、次の処理に移る
                                    if (!checkApproverSignImage(files, cl.cluster_id, cl.approval_sign, ref errorMessage))
                                    {
                                        // checkApproverSignImage has already set errorMessage, so
                                        // only the cluster id is set here.
                                        errorClusterId = cl.cluster_id;
                                        return isValid;
                                    }
                                }
                            }
                        }

                        // 点検
                        if (cl.cluster_type.Equals(Cluster.TYPE_INSPECT))
                        {
                            // Inspection clusters follow the same rules as creation, with their
                            // own messages.
                            if (cl.input_value.Equals("4"))
                            {
                                if (string.IsNullOrEmpty(cl.approver))
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotInspectUser;
                                    return isValid;
                                }
                                if (cl.approver_date == null)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotInspectDate;
                                    return isValid;
                                }
                                if (cl.SignType.Equals("1"))
                                {
                                    // 「点検」「日付」それぞれに入力があれば、次の処理に移る
                                    if (!checkApproverSignImage(files, cl.cluster_id, cl.approval_sign, ref errorMessage))
                                    {
                                        errorClusterId = cl.cluster_id;
                                        return isValid;
                                    }
                                }
                            }
                        }

                        // 承認
                        if (cl.cluster_type.Equals(Cluster.TYPE_APPROVE))
                        {
                            // 申請チェック
                            if (cl.input_value == "1")
                            {
                                // An application ("1") needs an applicant and an application date.
                                if (string.IsNullOrEmpty(cl.applicant))
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotApplicantUser;
                                    return isValid;
                                }
                                if (cl.applicant_date == null)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotApplicantDate;
                                    return isValid;
                                }
                            }

                            // 差し戻しチェック
                            if (cl.input_value.Equals("3"))
                            {
                                if (string.IsNullOrEmpty(cl.approver))
                                {
                                    // For a remand ("3"), a missing approver is not an error; it
                                    // is normalised to an empty string, while the date is still
                                    // required.
                                    cl.approver = string.Empty;
                                }
                                if (cl.approver_date == null)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotRemandDate;
                                    return isValid;
                                }
                            }

                            // 承認チェック
                            if (cl.input_value.Equals("4"))
                            {
                                // An approval ("4") needs an approver and a date, plus a valid
                                // sign image when SignType is "1".
                                if (string.IsNullOrEmpty(cl.approver))
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotApproveUser;
                                    return isValid;
                                }
                                if (cl.approver_date == null)
                                {
                                    errorClusterId = cl.cluster_id;
                                    errorMessage = IRResource.errorNotApproveDate;
                                    return isValid;
                                }
                                if (cl.SignType.Equals("1"))
                                {
                                    // 署名画像を確認する
                                    if (!checkApproverSignImage(files, cl.cluster_id, cl.approval_sign, ref errorMessage))
                                    {
                                        errorClusterId = cl.cluster_id;
                                        return isValid;
                                    }
                                }
                            }
                        }
                    }

                    // Fixed text is included here although the change-reason check ignores it.
                    if (cl.cluster_type == Cluster.TYPE_FIXED_TEXT || cl.cluster_type == Cluster.TYPE_FREE_TEXT || cl.cluster_type == Cluster.TYPE_DRAWING_IMAGE ||
                        cl.cluster_type == Cluster.CLUSTER_IMAGE)
                    {
                        // 登録の場合
                        if (files[cl.cluster_id.ToString()] != null && files[cl.cluster_id.ToString()].ContentLength > 0)
                        {
                            // Only a non-empty upload is examined; with no file posted the cluster
                            // passes. An upload must pass the same MIME-prefix and content test as
                            // elsewhere.
                            HttpPostedFileBase dImageFile = files[cl.cluster_id.ToString()];
                            if (dImageFile != null && dImageFile.ContentType.StartsWith(Cluster.IMAGE_MIME_TYPE) && Common.IsImage(dImageFile.InputStream))
                            {
                                // OK
                            }
                            else
                            {
                                // NG
                                errorClusterId = cl.cluster_id;
                                errorMessage = IRResource.errorNotImage;
                                return isValid;
                            }
                        }
                    }

                    // 日付再チェック
                    if (cl.cluster_type == Cluster.TYPE_CALENDARDATE || cl.cluster_type == Cluster.TYPE_DATE)
                    {
                        // Without the time parameter, a non-blank input_value must parse as a
                        // DateTime; a blank value passes.
                        if (!cp.UseTimeParam)
                        {
                            DateTime d;
                            if (!string.IsNullOrEmpty(cl.input_value) && !DateTime.TryParse(cl.input_value, out d))
                            {
                                errorClusterId = cl.cluster_id;
                                errorMessage = IRResource.errorNotDate;
                                return isValid;
                            }
                        }
                        else
                        {
                            // A null result means both parts are acceptable. The date and time are
                            // then joined into input_value, which is the only field later steps
                            // read.
                            Common.InvalidDateTimeFormats? invalidDateFormat = Common.ReturnInvalidDateTimeFormats(cl.input_value_date, cl.input_value_time);
                            if (invalidDateFormat != null)
                            {
                                errorClusterId = cl.cluster_id;
                                errorMessage = Common.ReturnErrorMessageForInvalidDateTimeFormats(invalidDateFormat);
                                return isValid;
                            }
                            // 確認ボタンから先はcl.input_valueのみ見ている為結合
                            cl.input_value = (cl.input_value_date + " " + cl.input_value_time).Trim();
                        }
                    }

                    // 時刻クラスタ
                    if (cl.cluster_type == Cluster.TYPE_TIME)
                    {
                        DateTime d = new DateTime();
                        // Prefixing today's date lets a bare time such as "14:30" be parsed as a
                        // full DateTime.
                        if(! DateTime.TryParse(DateTime.Now.ToString("yyyy/MM/dd") + " " + cl.input_value, out d))
                        {
                            errorClusterId = cl.cluster_id;
                            errorMessage = IRResource.errorNotTime;
                            return isValid;
                        }
                    }
                }

                // ここまできたら、正常終了
                isValid = true;
            }
            catch (Exception ex)
            {
                // Every exception inside the loop reaches the caller; no error state is returned
                // for it.
                throw ex;
            }

            return isValid;
        }

        /// <summary>
        /// Returns false with errorMessage set when the sign image is missing or is not an image,
        /// and true otherwise. clusterId selects the uploaded file; approverSign is the existing
        /// sign value.
        /// </summary>
        private bool checkApproverSignImage(HttpFileCollectionBase files, int clusterId, string approverSign, ref string errorMessage)
        {
            try
            {
                bool retCheckApproverSignImage = false;

                // With no existing sign, only a file entry that is present but empty is rejected.
                // When no entry is posted at all, the check passes.
                if (string.IsNullOrEmpty(approverSign))
                {
                    // 新規でアップロードされていない
                    if (files[clusterId.ToString()] != null && files[clusterId.ToString()].ContentLength == 0)
                    {
                        errorMessage = IRResource.errorNotSign;
                        return retCheckApproverSignImage;
                    }
                }
                // Any non-empty upload must be a real image, even when a sign already exists.
                if (files[clusterId.ToString()] != null && files[clusterId.ToString()].ContentLength > 0)
                {
                    HttpPostedFileBase dImageFile = files[clusterId.ToString()];
                    if (dImageFile != null && dImageFile.ContentType.StartsWith(Cluster.IMAGE_MIME_TYPE) && Common.IsImage(dImageFile.InputStream))
                    {
                        // OK
                    }
                    else
                    {
                        // NG
                        errorMessage = IRResource.errorNotImage;
                        return retCheckApproverSignImage;
                    }
                }

                // Reached with no upload and an existing sign, or with an upload that passed the
                // image test.
                retCheckApproverSignImage = true;
                return retCheckApproverSignImage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 通知メールの設定

        /// <summary>
        /// Fills each cluster's mail-template display names for the locale. When comboCreateFlg is
        /// set, it also attaches template select lists with the cluster's current choice
        /// preselected.
        /// </summary>
        public void SetClustersMailInfo(List<rep_cluster> clusters, String locale, bool comboCreateFlg = false)
        {
            try
            {
                var mailApplyTempleteList = new List<SelectListExItem>();
                var mailApproveTempleteList = new List<SelectListExItem>();
                var mailRemandTempleteList = new List<SelectListExItem>();
                var mailChangeTempleteList = new List<SelectListExItem>();

                // Template lists are loaded once per call and shared by all clusters. Without the
                // flag they stay empty and are never used.
                if (comboCreateFlg)
                {
                    mailApplyTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPLY, locale);
                    mailApproveTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_APPROVE, locale);
                    mailRemandTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_REMAND, locale);
                    mailChangeTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_CHANGE, locale);
                }

                foreach (rep_cluster cluster in clusters)
                {
                    // Each of the four mail kinds has its name resolved only when its template id
                    // is non-empty, so blank ids leave the name untouched.
                    if (!string.IsNullOrEmpty(cluster.apply_mail))
                    {
                        // メールテンプレートから名称取得
                        cluster.apply_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPLY, cluster.apply_mail, locale);
                    }

                    if (!string.IsNullOrEmpty(cluster.approve_mail))
                    {
                        // メールテンプレートから名称取得
                        cluster.approve_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_APPROVE, cluster.approve_mail, locale);
                    }
                    if (!string.IsNullOrEmpty(cluster.remand_mail))
                    {
                        // メールテンプレートから名称取得
                        cluster.remand_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_REMAND, cluster.remand_mail, locale);
                    }

                    if (!string.IsNullOrEmpty(cluster.change_mail))
                    {
                        // メールテンプレートから名称取得
                        cluster.change_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_CHANGE, cluster.change_mail, locale);
                    }
                    // Approval clusters get the apply, approve and remand lists. Every other
                    // cluster type gets only the change-mail list.
                    if (comboCreateFlg)
                    {
                        //承認クラスタのみプロパティ作成
                        if (cluster.cluster_type.Equals(Cluster.TYPE_APPROVE))
                        {
                            // Each list uses the VALUE and TEXT keys, with the cluster's stored
                            // template id as the selected value.
                            cluster.MailApplyTempleteList = new SelectListEx(mailApplyTempleteList, "VALUE", "TEXT", cluster.apply_mail);
                            cluster.MailApproveTempleteList = new SelectListEx(mailApproveTempleteList, "VALUE", "TEXT", cluster.approve_mail);
                            cluster.MailRemandTempleteList = new SelectListEx(mailRemandTempleteList, "VALUE", "TEXT", cluster.remand_mail);
                        }
                        else
                        {
                            cluster.MailChangeTempleteList = new SelectListEx(mailChangeTempleteList, "VALUE", "TEXT", cluster.change_mail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
