/*
 * Rewrites the settings XML kept for a report and returns it as a string. EditTopXmlData reads the
 * xml_data and edit_refer_status columns of one rep_top row. When topData is given, it overwrites
 * the settings elements under <top> from that object, creates elements the stored XML lacks, and
 * then passes the edited tree to LabelManager. When topData is null, it only copies the stored
 * edit_refer_status into <top>/<editStatus>. EditSheetXmlData takes an XML string, rewrites the
 * name, remarks and reference list of each <sheet> whose repSheetId matches, and returns the new
 * text.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.Standard;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    public partial class InputReportRepository
    {
        /// <summary>
        /// トップレポートXMLデータ更新
        /// </summary>
        /// <param name="repTopId">トップレポートID</param>
        /// <param name="topData">更新情報</param>
        /// <param name="userId">更新処理を行ったユーザーのユーザーID</param>
        /// <param name="updateDate">更新日時</param>
        public string EditTopXmlData(int repTopId, string userId, DateTime updateDate, rep_top topData = null)
        {
            // Every failure, including malformed XML and elements missing from the stored XML, is
            // logged and then rethrown with "throw;", which keeps the original stack trace.
            try
            {
                // Stays empty if no row matches repTopId, so the caller gets an empty string
                // rather than null in that case.
                string xmlString = string.Empty;

                //コマンド
                DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand();
                // The same command and connection are later handed to LabelManager, so its queries
                // run on this connection once the SELECT below has set its text.
                command.Connection = cm.GetConnection();

                StringBuilder sb = new StringBuilder();

                sb.Clear();

                sb.Append(" SELECT");
                sb.Append("  xml_data");
                sb.Append(" ,edit_refer_status");
                sb.Append(" FROM");
                sb.Append("  rep_top");
                sb.Append(" WHERE");
                // The id is bound as a named parameter instead of being built into the SQL text;
                // the Parameters.Clear above keeps a reused command from carrying stale values.
                sb.Append("     rep_top_id = :rep_top_id");
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                command.CommandText = sb.ToString();

                #region XML更新
                // Only the first result table is read, and the using block disposes it when the
                // edit is finished.
                using (DataTable xmlTable = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (xmlTable.Rows.Count > 0)
                    {
                        // A DBNull column value gives an empty string through ToString, so a NULL
                        // xml_data falls through both branches below and comes back as empty.
                        xmlString = xmlTable.Rows[0]["xml_data"].ToString();

                        // The full rewrite runs only when settings were supplied and stored XML
                        // exists; a blank xml_data is returned unchanged even if topData is set.
                        if (!string.IsNullOrEmpty(xmlString.Trim()) && topData != null)
                        {
                            // Parse throws on malformed XML, which ends up in the catch block
                            // below.
                            XElement e = XElement.Parse(xmlString);

                            using (LabelManager lbl = new LabelManager())
                            {
                                //レポート名/備考名を一時退避
                                lbl.SetPreviousTopNameAndRemarks(e);

                                // Both snapshot calls receive the tree before any element is
                                // overwritten below, so they see the values as stored rather than
                                // the new ones.
                                lbl.SetPreviousClusterValues(e, command);

                                // Setting XElement.Value to null throws ArgumentNullException, so
                                // any string property still null after this call would abort the
                                // update at the first assignment that uses it.
                                topData.nullToEmptyString();

                                //設定保存
                                e.Element("top").Element("repTopName").Value = topData.rep_top_name;
                                // Elements set directly like this one are never created when
                                // missing: they must already exist under <top>, or the chained
                                // Element call returns null and a NullReferenceException is
                                // thrown.
                                e.Element("top").Element("autoGen").Value = topData.auto_gen.ToString();
                                e.Element("top").Element("autoSelectGen").Value = topData.auto_select_gen.ToString();
                                e.Element("top").Element("mobileSave").Value = topData.mobile_save.ToString();

                                //モバイル-報告書
                                if (e.Element("top").Element("mobileReportSave") == null)
                                    e.Element("top").Add(new XElement("mobileReportSave"));
                                // mobileReportSave is added first when the stored XML lacks it, so
                                // its assignment cannot hit null; the same add-if-missing pattern
                                // protects most settings below.
                                e.Element("top").Element("mobileReportSave").Value = topData.mobile_report_save.ToString();

                                e.Element("top").Element("remarksEditable").Value = topData.remarks_edit.ToString();
                                e.Element("top").Element("publicStatus").Value = topData.public_status.ToString();
                                e.Element("top").Element("editStatus").Value = topData.edit_refer_status.ToString();
                                e.Element("top").Element("remarksName1").Value = topData.top_remarks_name1;
                                e.Element("top").Element("remarksName2").Value = topData.top_remarks_name2;
                                e.Element("top").Element("remarksName3").Value = topData.top_remarks_name3;
                                e.Element("top").Element("remarksName4").Value = topData.top_remarks_name4;
                                e.Element("top").Element("remarksName5").Value = topData.top_remarks_name5;
                                e.Element("top").Element("remarksName6").Value = topData.top_remarks_name6;
                                e.Element("top").Element("remarksName7").Value = topData.top_remarks_name7;
                                e.Element("top").Element("remarksName8").Value = topData.top_remarks_name8;
                                e.Element("top").Element("remarksName9").Value = topData.top_remarks_name9;
                                e.Element("top").Element("remarksName10").Value = topData.top_remarks_name10;
                                e.Element("top").Element("remarksValue1").Value = topData.top_remarks1;
                                e.Element("top").Element("remarksValue2").Value = topData.top_remarks2;
                                e.Element("top").Element("remarksValue3").Value = topData.top_remarks3;
                                e.Element("top").Element("remarksValue4").Value = topData.top_remarks4;
                                e.Element("top").Element("remarksValue5").Value = topData.top_remarks5;
                                e.Element("top").Element("remarksValue6").Value = topData.top_remarks6;
                                e.Element("top").Element("remarksValue7").Value = topData.top_remarks7;
                                e.Element("top").Element("remarksValue8").Value = topData.top_remarks8;
                                e.Element("top").Element("remarksValue9").Value = topData.top_remarks9;
                                e.Element("top").Element("remarksValue10").Value = topData.top_remarks10;

                                //完了メール、報告書作成出力（レポート記入 / 編集）
                                if (e.Element("top").Element("completeMail") == null)
                                {
                                    // Only the empty element is created here; its value is
                                    // assigned further down, once the output settings have been
                                    // written.
                                    e.Element("top").Add(new XElement("completeMail"));
                                }
                                //作成（記入）
                                if (e.Element("top").Element("finishOutput") == null)
                                    e.Element("top").Add(new XElement("finishOutput"));
                                // output_setting is copied as given, and only the value "2" makes
                                // a file list follow below.
                                e.Element("top").Element("finishOutput").Value = topData.output_setting;
                                // The old file list is always removed first, so a setting of "1"
                                // leaves no finishOutputFiles at all and a setting of "2" always
                                // gets a freshly built list rather than a second copy.
                                if (e.Element("top").Element("finishOutputFiles") != null)
                                    e.Element("top").Element("finishOutputFiles").Remove();
                                if (topData.output_setting == "2")
                                {
                                    // AddAfterSelf places the list directly after finishOutput
                                    // instead of at the end of <top>.
                                    e.Element("top").Element("finishOutput").AddAfterSelf(topData.output_files.ToXml("finishOutputFiles"));
                                }
                                //作成（編集）
                                if (e.Element("top").Element("editOutput") == null)
                                    e.Element("top").Add(new XElement("editOutput"));
                                // Works the same way as finishOutput: the editOutputFiles list is
                                // rebuilt only when edit_output_setting is "2".
                                e.Element("top").Element("editOutput").Value = topData.edit_output_setting;
                                if (e.Element("top").Element("editOutputFiles") != null)
                                    e.Element("top").Element("editOutputFiles").Remove();
                                if (topData.edit_output_setting == "2")
                                {
                                    e.Element("top").Element("editOutput").AddAfterSelf(topData.edit_output_files.ToXml("editOutputFiles"));
                                }
                                //送信メール
                                e.Element("top").Element("completeMail").Value = topData.complete_mail;

                                // In a custom format string, "/" and ":" are replaced by the
                                // current culture's date and time separators, so the stored text
                                // follows the server culture.
                                e.Element("top").Element("updateTime").Value = updateDate.ToString("yyyy/MM/dd HH:mm:ss");
                                e.Element("top").Element("updateUser").Value = userId;

                                //未記入時の報告書出力セル
                                //未記入時の処理
                                if (e.Element("top").Element("noNeedToFillOutType") == null)
                                    e.Element("top").Add(new XElement("noNeedToFillOutType"));
                                // Written the same way as the other settings, by creating the
                                // element if it is missing and then overwriting it with the enum
                                // or number text.
                                e.Element("top").Element("noNeedToFillOutType").Value = topData.no_need_to_fill_type.ToString();
                                //未記入時の文字列
                                if (e.Element("top").Element("noNeedToFillOutString") == null)
                                    e.Element("top").Add(new XElement("noNeedToFillOutString"));
                                // Unlike the other fields, an empty string does not overwrite: an
                                // existing value is kept, and a newly created element stays empty.
                                if (!string.IsNullOrEmpty(topData.no_need_to_fill_string))
                                    e.Element("top").Element("noNeedToFillOutString").Value = topData.no_need_to_fill_string;
                                //変更理由使用有無
                                if (e.Element("top").Element("useChangeReason") == null)
                                    e.Element("top").Add(new XElement("useChangeReason"));
                                e.Element("top").Element("useChangeReason").Value = topData.use_change_reason.ToString();
                                //変更レポート出力設定
                                if (e.Element("top").Element("isReportCopy") == null)
                                    e.Element("top").Add(new XElement("isReportCopy"));
                                // isReportCopy and reportCopyType are written as a pair, and each
                                // one is created independently if it is missing.
                                e.Element("top").Element("isReportCopy").Value = topData.IsReportCopy.ToString();
                                if (e.Element("top").Element("reportCopyType") == null)
                                    e.Element("top").Add(new XElement("reportCopyType"));
                                e.Element("top").Element("reportCopyType").Value = topData.reportCopyType.ToString();
                                //登録レポート通し連番
                                if (e.Element("top").Element("indexType") == null)
                                    e.Element("top").Add(new XElement("indexType"));
                                // indexType is overwritten on every save with the current
                                // IndexType text.
                                e.Element("top").Element("indexType").Value = topData.IndexType.ToString();

                                //音声入力終了時間の項目
                                if (topData.UseVoiceInputEndTime)
                                {
                                    // The element is created only when the feature is on. When it
                                    // is off, an existing element is emptied but kept, and a
                                    // missing one is not added.
                                    if (e.Element("top").Element("voiceInputEndTime") == null)
                                        e.Element("top").Add(new XElement("voiceInputEndTime"));
                                    e.Element("top").Element("voiceInputEndTime").Value = topData.VoiceInputEndTime;
                                }
                                else
                                {
                                    if (e.Element("top").Element("voiceInputEndTime") != null)
                                        e.Element("top").Element("voiceInputEndTime").Value = string.Empty;
                                }

                                //応援呼出し有無
                                if (e.Element("top").Element("networkAnswerbackMode") == null)
                                    e.Element("top").Add(new XElement("networkAnswerbackMode"));
                                // networkAnswerbackMode is created if missing and then set from
                                // the current value.
                                e.Element("top").Element("networkAnswerbackMode").Value = topData.NetworkAnswerbackMode.ToString();

                                if (e.Element("top").Element("noNeedToFillOutMode") == null)
                                    e.Element("top").Add(new XElement("noNeedToFillOutMode"));
                                // noNeedToFillOutMode is handled separately from
                                // noNeedToFillOutType above, and both are written on every save.
                                e.Element("top").Element("noNeedToFillOutMode").Value = topData.no_need_to_fill_out_mode.ToString();

                                //管理者設定 - 編集完了時通知先/完了時通知先
                                if (e.Element("top").Element("management") == null)
                                {
                                    // The management container has to exist before the four child
                                    // lookups below, which chain through it without null checks.
                                    e.Element("top").Add(new XElement("management"));
                                }
                                if (e.Element("top").Element("management").Element("editDirect") == null)
                                {
                                    e.Element("top").Element("management").Add(new XElement("editDirect"));
                                }
                                // A null or zero-length list clears the notification targets.
                                // Otherwise the items are joined with commas, so the items 3 and 7
                                // become "3,7".
                                if (topData.edit_direct == null || topData.edit_direct.Length == 0)
                                {
                                    e.Element("top").Element("management").Element("editDirect").Value = string.Empty;
                                }
                                else
                                {
                                    e.Element("top").Element("management").Element("editDirect").Value = string.Join(",",topData.edit_direct);
                                }

                                if (e.Element("top").Element("management").Element("completeDirect") == null)
                                {
                                    e.Element("top").Element("management").Add(new XElement("completeDirect"));
                                }

                                // completeDirect uses the same rule as editDirect: null or empty
                                // clears the element, and anything else is stored comma-joined.
                                if (topData.complete_direct == null || topData.complete_direct.Length == 0)
                                {
                                    e.Element("top").Element("management").Element("completeDirect").Value = string.Empty;
                                }
                                else
                                {
                                    e.Element("top").Element("management").Element("completeDirect").Value = string.Join(",", topData.complete_direct);
                                }

                                if (e.Element("top").Element("management").Element("editWebhook") == null)
                                {
                                    e.Element("top").Element("management").Add(new XElement("editWebhook"));
                                }
                                // The webhook values are stored through ToString without any
                                // joining; only null or zero length clears the element.
                                if (topData.edit_webhook == null || topData.edit_webhook.Length == 0)
                                {
                                    e.Element("top").Element("management").Element("editWebhook").Value = string.Empty;
                                }
                                else
                                {
                                    e.Element("top").Element("management").Element("editWebhook").Value = topData.edit_webhook.ToString();
                                }
                                if (e.Element("top").Element("management").Element("completeWebhook") == null)
                                {
                                    e.Element("top").Element("management").Add(new XElement("completeWebhook"));
                                }

                                if (topData.complete_webhook == null || topData.complete_webhook.Length == 0)
                                {
                                    e.Element("top").Element("management").Element("completeWebhook").Value = string.Empty;
                                }
                                else
                                {
                                    e.Element("top").Element("management").Element("completeWebhook").Value = topData.complete_webhook.ToString();
                                }

                                // The returned text is captured here, before UpdateAutoLabel runs,
                                // so anything that call changes in e afterwards is not part of the
                                // return value.
                                xmlString = e.ToString();

                                //サーバー情報
                                BaseUserInfo _serverinfo = Common.GetUserInfo(userId, Common.GetLocale());

                                // HttpContext.Current is null outside an HTTP request, so calling
                                // this method from a background thread throws at this line.
                                lbl.UpdateAutoLabel(command, e, _serverinfo, System.Web.HttpContext.Current.Request.UserHostName, updateDate, false);
                            }
                        }
                        else if (!string.IsNullOrEmpty(xmlString.Trim()))
                        {
                            // With no topData, the XML is only brought in line with the
                            // edit_refer_status column. This path also throws if <top> or
                            // <editStatus> is missing.
                            XElement e = XElement.Parse(xmlString);
                            e.Element("top").Element("editStatus").Value = xmlTable.Rows[0]["edit_refer_status"].ToString();

                            xmlString = e.ToString();
                        }
                    }
                }
                #endregion

                // The method itself runs only the SELECT, so the caller has to persist this string
                // if the change is to be kept.
                return xmlString;
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error("EditTopXmlData failed.", ex);
                throw;
            }
        }


        /// <summary>
        /// シートXMLデータ更新
        /// </summary>
        /// <param name="sheetData">シートの更新データ</param>
        private string EditSheetXmlData(rep_sheet sheetData, List<rep_reference> referenceDatas, string xmlString)
        {
            try
            {
                // xmlString must not be null, because Trim would throw; a blank string is returned
                // as it was given.
                if (!string.IsNullOrEmpty(xmlString.Trim()))
                {
                    XElement e = XElement.Parse(xmlString);
                    // Sheets are matched by comparing the repSheetId text with the id's ToString,
                    // so 12 matches "12" but not " 12". Every matching sheet is rewritten, and
                    // each <sheet> must contain repSheetId. If no sheet matches, nothing changes
                    // except that the XML is serialized again.
                    foreach (XElement sheetXml in e.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("repSheetId").Value.Equals(sheetData.rep_sheet_id.ToString())))
                    {
                        // This runs once per matching sheet, before its fields are copied. The
                        // remarks elements must all exist in the sheet, or the assignments below
                        // throw.
                        sheetData.nullToEmptyString();

                        sheetXml.Element("repSheetName").Value = sheetData.rep_sheet_name;
                        sheetXml.Element("remarksName1").Value = sheetData.sheet_remarks_name1;
                        sheetXml.Element("remarksName2").Value = sheetData.sheet_remarks_name2;
                        sheetXml.Element("remarksName3").Value = sheetData.sheet_remarks_name3;
                        sheetXml.Element("remarksName4").Value = sheetData.sheet_remarks_name4;
                        sheetXml.Element("remarksName5").Value = sheetData.sheet_remarks_name5;
                        sheetXml.Element("remarksName6").Value = sheetData.sheet_remarks_name6;
                        sheetXml.Element("remarksName7").Value = sheetData.sheet_remarks_name7;
                        sheetXml.Element("remarksName8").Value = sheetData.sheet_remarks_name8;
                        sheetXml.Element("remarksName9").Value = sheetData.sheet_remarks_name9;
                        sheetXml.Element("remarksName10").Value = sheetData.sheet_remarks_name10;
                        sheetXml.Element("remarksValue1").Value = sheetData.sheet_remarks1;
                        sheetXml.Element("remarksValue2").Value = sheetData.sheet_remarks2;
                        sheetXml.Element("remarksValue3").Value = sheetData.sheet_remarks3;
                        sheetXml.Element("remarksValue4").Value = sheetData.sheet_remarks4;
                        sheetXml.Element("remarksValue5").Value = sheetData.sheet_remarks5;
                        sheetXml.Element("remarksValue6").Value = sheetData.sheet_remarks6;
                        sheetXml.Element("remarksValue7").Value = sheetData.sheet_remarks7;
                        sheetXml.Element("remarksValue8").Value = sheetData.sheet_remarks8;
                        sheetXml.Element("remarksValue9").Value = sheetData.sheet_remarks9;
                        sheetXml.Element("remarksValue10").Value = sheetData.sheet_remarks10;

                        //既存参照情報削除
                        sheetXml.Element("references").Elements("reference").Remove();

                        //参照情報更新
                        foreach (var r in referenceDatas)
                        {
                            // Each reference becomes a <reference> element with type, name and
                            // value children, appended in list order.
                            XElement referenceElement = new XElement("reference");
                            referenceElement.Add(new XElement("type", r.reference_type));
                            referenceElement.Add(new XElement("name", r.reference_name));
                            referenceElement.Add(new XElement("value", r.reference_value));
                            sheetXml.Element("references").Add(referenceElement);
                        }
                    }

                    // XElement.ToString writes indented XML with no declaration, so the result can
                    // differ in layout from the input even when no sheet matched.
                    xmlString = e.ToString();
                }



                // A blank input is returned as it was given; in every other case the reserialized
                // tree is returned.
                return xmlString;
            }
            catch (Exception ex)
            { throw ex; }
        }
    }
}
