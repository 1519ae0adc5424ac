/*
 * Rewrites the report template definition XML stored in the def_top.xml_data column.
 * EditTopXmlData loads the stored XML for a template ID and overwrites the settings under its top
 * element from a def_top object. EditSheetXmlData and EditClusterXmlData take an XML string,
 * rewrite one sheet's fields and references or the mail templates of that sheet's clusters, and
 * return the re-serialized string. Each editing method parses its input and returns a new string,
 * so a caller chaining them must pass each result into the next call. UpdateXmlData then writes
 * the final string back with update-audit columns, and zip adds a byte array to a zip archive as a
 * named entry.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// 帳票定義情報データベースアクセスクラス
    /// </summary>
    public partial class DefReportRepository
    {
        /// <summary>
        /// 帳票定義部を編集したXMLデータを取得
        /// </summary>
        /// <param name="defTopId">帳票テンプレート定義ID</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="updateDate">更新日</param>
        /// <param name="topData">帳票定義情報</param>
        /// <returns>XMLデータ</returns>
        private string EditTopXmlData(int defTopId, string userId, DateTime updateDate, def_top topData = null)
        {
            try
            {
                // Starts empty, so a def_top_id with no matching row makes the method return an
                // empty string.
                string xmlString = string.Empty;

                //SQL文を作成
                DbCommand cmd = DbFactory.CreateCommand();
                // The connection comes from this.cm on every call. Disposing the command in the
                // using block below does not close that connection.
                cmd.Connection = this.cm.GetConnection();
                StringBuilder query = new StringBuilder();

                query.Clear();
                query.Append(" SELECT");
                query.Append("  xml_data");
                query.Append(" FROM");
                query.Append("  def_top");
                query.Append(" WHERE");
                // The :def_top_id placeholder is filled from the parameter added below, so the ID
                // is bound rather than concatenated into the SQL text.
                query.Append("     def_top_id = :def_top_id");

                //パラメータ取得
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                cmd.CommandText = query.ToString();

                // Both the command and the first DataTable of the returned DataSet are disposed
                // when the read finishes, before the XML is edited.
                using (cmd)
                using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // Only the first row is read. With no row, xmlString stays empty and is
                    // returned as is.
                    if (dt.Rows.Count > 0)
                    {
                        // A NULL column reaches here as DBNull, whose ToString is an empty string,
                        // so it takes the blank path in the next check.
                        xmlString = dt.Rows[0]["xml_data"].ToString();
                        // A blank stored XML, or a call without topData (the default null), skips
                        // all editing and returns the stored text unchanged. Calling with topData
                        // omitted therefore just fetches the raw XML.
                        if (!string.IsNullOrEmpty(xmlString.Trim()) && topData != null)
                        {
                            // Malformed XML makes Parse throw, and the catch below rethrows it.
                            // The root must have a top child, and the elements written without an
                            // existence check (defTopName, autoGen, the remarks pairs, the
                            // timestamps) must already be present, or the access throws.
                            XElement xml = XElement.Parse(xmlString);
                            //帳票定義名
                            topData.nullToEmptyString();
                            // The XElement.Value setter rejects null, so the string fields copied
                            // below depend on the nullToEmptyString call on topData just above.
                            xml.Element("top").Element("defTopName").Value = topData.def_top_name;
                            //自動生成フラグ
                            xml.Element("top").Element("autoGen").Value = topData.auto_gen.ToString();
                            xml.Element("top").Element("autoSelectGen").Value = topData.auto_select_gen.ToString();
                            //携帯入力入力可否
                            xml.Element("top").Element("mobileSave").Value = topData.mobile_save.ToString();
                            //携帯提出可否
                            if (xml.Element("top").Element("mobileReportSave") == null) xml.Element("top").Add(new XElement("mobileReportSave"));
                            // Unlike the plain assignments above, mobileReportSave is first
                            // created when absent, so definitions stored before it existed still
                            // get a value. Elements created this way are appended at the end of
                            // top.
                            xml.Element("top").Element("mobileReportSave").Value = topData.mobile_report_save.ToString();
                            //入力者備考編集可否
                            xml.Element("top").Element("remarksEditable").Value = topData.remarks_edit.ToString();
                            //ポータルページ公開フラグ
                            xml.Element("top").Element("publicStatus").Value = topData.public_status.ToString();
                            //コメント表題
                            xml.Element("top").Element("remarksName1").Value = topData.top_remarks_name1;
                            xml.Element("top").Element("remarksName2").Value = topData.top_remarks_name2;
                            xml.Element("top").Element("remarksName3").Value = topData.top_remarks_name3;
                            xml.Element("top").Element("remarksName4").Value = topData.top_remarks_name4;
                            xml.Element("top").Element("remarksName5").Value = topData.top_remarks_name5;
                            xml.Element("top").Element("remarksName6").Value = topData.top_remarks_name6;
                            xml.Element("top").Element("remarksName7").Value = topData.top_remarks_name7;
                            xml.Element("top").Element("remarksName8").Value = topData.top_remarks_name8;
                            xml.Element("top").Element("remarksName9").Value = topData.top_remarks_name9;
                            xml.Element("top").Element("remarksName10").Value = topData.top_remarks_name10;
                            //コメント内容
                            xml.Element("top").Element("remarksValue1").Value = topData.top_remarks1;
                            xml.Element("top").Element("remarksValue2").Value = topData.top_remarks2;
                            xml.Element("top").Element("remarksValue3").Value = topData.top_remarks3;
                            xml.Element("top").Element("remarksValue4").Value = topData.top_remarks4;
                            xml.Element("top").Element("remarksValue5").Value = topData.top_remarks5;
                            xml.Element("top").Element("remarksValue6").Value = topData.top_remarks6;
                            xml.Element("top").Element("remarksValue7").Value = topData.top_remarks7;
                            xml.Element("top").Element("remarksValue8").Value = topData.top_remarks8;
                            xml.Element("top").Element("remarksValue9").Value = topData.top_remarks9;
                            xml.Element("top").Element("remarksValue10").Value = topData.top_remarks10;

                            // 後で入ってくるのがloadメソッドに対応する。なので、完了メールなどが入っていない最初のバリデーションでエラーが発生してしまう。
                            // 対処方針としては、loadメソッドを作り直すか、ここで今パースしたXmlに項目を追加するかどちらかかな
                            // loadメソッドを変えた場合現状あるフルが動作しなくなるためひとまず後者にしておく

                            if (xml.Element("top").Element("completeMail") == null)
                            {
                                // Only the empty element is ensured at this point. Its text is
                                // assigned further down from complete_mail, after the output
                                // settings.
                                xml.Element("top").Add(new XElement("completeMail"));
                            }
                            //完了出力設定
                            if(xml.Element("top").Element("finishOutput") == null) xml.Element("top").Add(new XElement("finishOutput"));
                            xml.Element("top").Element("finishOutput").Value = topData.output_setting;

                            // Any existing finishOutputFiles is removed on every save, so repeated
                            // edits never leave a stale list. It is rebuilt only when
                            // output_setting is exactly "2"; for example, "1" leaves no
                            // finishOutputFiles element at all.
                            if (xml.Element("top").Element("finishOutputFiles") != null) xml.Element("top").Element("finishOutputFiles").Remove();
                            if (topData.output_setting == "2")
                            {
                                // AddAfterSelf places the file list directly after finishOutput
                                // instead of at the end of top, keeping the setting and its files
                                // adjacent.
                                xml.Element("top").Element("finishOutput").AddAfterSelf(topData.output_files.ToXml("finishOutputFiles"));
                            }

                            //修正出力設定
                            if (xml.Element("top").Element("editOutput") == null) xml.Element("top").Add(new XElement("editOutput"));
                            xml.Element("top").Element("editOutput").Value = topData.edit_output_setting;

                            // Follows the same remove-then-rebuild rule as finishOutputFiles,
                            // keyed on edit_output_setting being "2", with the list inserted right
                            // after editOutput.
                            if (xml.Element("top").Element("editOutputFiles") != null) xml.Element("top").Element("editOutputFiles").Remove();
                            if (topData.edit_output_setting == "2")
                            {
                                xml.Element("top").Element("editOutput").AddAfterSelf(topData.edit_output_files.ToXml("editOutputFiles"));
                            }


                            //完了メールテンプレート
                            xml.Element("top").Element("completeMail").Value = topData.complete_mail;
                            xml.Element("top").Element("completeMail").Value = topData.complete_mail;
                            //登録日
                            xml.Element("top").Element("registTime").Value = updateDate.ToString("yyyy/MM/dd HH:mm:ss");
                            //登録者
                            xml.Element("top").Element("registUser").Value = userId;
                            //更新日
                            xml.Element("top").Element("updateTime").Value = updateDate.ToString("yyyy/MM/dd HH:mm:ss");
                            //更新者
                            xml.Element("top").Element("updateUser").Value = userId;

                            //添付ファイルを添付可能かのフラグ
                            if (xml.Element("top").Element("canSendMailAsAttachment") == null) xml.Element("top").Add(new XElement("canSendMailAsAttachment"));
                            // From here on, each flag follows the create-if-missing, then
                            // overwrite pattern, so every save writes these values even into
                            // definitions stored before the elements existed.
                            xml.Element("top").Element("canSendMailAsAttachment").Value = topData.can_send_mail_as_attachment.ToString();

                            //提出済み帳票をブラウザのPDFビューワで開くかどうか
                            if (xml.Element("top").Element("canOpenAsPdf") == null) xml.Element("top").Add(new XElement("canOpenAsPdf"));
                            xml.Element("top").Element("canOpenAsPdf").Value = topData.can_open_as_pdf.ToString();

                            // 消防帳票複写フラグ
                            if (xml.Element("top").Element("isReportCopy") == null) xml.Element("top").Add(new XElement("isReportCopy"));
                            xml.Element("top").Element("isReportCopy").Value = topData.IsReportCopy.ToString();

                            // 消防報告作成ボタン表示タイプ
                            if (xml.Element("top").Element("reportCopyType") == null) xml.Element("top").Add(new XElement("reportCopyType"));
                            xml.Element("top").Element("reportCopyType").Value = topData.reportCopyType.ToString();

                            // 入力不要箇所タイプ
                            if (xml.Element("top").Element("noNeedToFillOutType") == null) xml.Element("top").Add(new XElement("noNeedToFillOutType"));
                            xml.Element("top").Element("noNeedToFillOutType").Value = topData.no_need_to_fill_type.ToString();

                            // 入力不要箇所文言
                            if (xml.Element("top").Element("noNeedToFillOutString") == null) xml.Element("top").Add(new XElement("noNeedToFillOutString"));
                            // Unlike the other fields, a null or empty no_need_to_fill_string
                            // leaves whatever text the element already holds instead of clearing
                            // it. The element itself is still created when absent.
                            if (!string.IsNullOrEmpty(topData.no_need_to_fill_string)) xml.Element("top").Element("noNeedToFillOutString").Value = topData.no_need_to_fill_string;

                            // 場所の変動フラグ
                            if (xml.Element("top").Element("useChangeReason") == null) xml.Element("top").Add(new XElement("useChangeReason"));
                            xml.Element("top").Element("useChangeReason").Value = topData.use_change_reason.ToString();

                            // インデックスタイプ
                            if (xml.Element("top").Element("indexType") == null) xml.Element("top").Add(new XElement("indexType"));
                            xml.Element("top").Element("indexType").Value = topData.IndexType.ToString();

                            // 音声入力終了日数
                            if (topData.UseVoiceInputEndTime)
                            {
                                if (xml.Element("top").Element("voiceInputEndTime") == null) xml.Element("top").Add(new XElement("voiceInputEndTime"));
                                xml.Element("top").Element("voiceInputEndTime").Value = topData.VoiceInputEndTime;
                            }
                            else
                            {
                                // When UseVoiceInputEndTime is off, voiceInputEndTime is blanked
                                // only if it already exists. It is never added in this branch, so
                                // older XML without it stays without it.
                                if (xml.Element("top").Element("voiceInputEndTime") != null) xml.Element("top").Element("voiceInputEndTime").Value = string.Empty;
                            }

                            // ネットワーク参照モード
                            if (xml.Element("top").Element("networkAnswerbackMode") == null) xml.Element("top").Add(new XElement("networkAnswerbackMode"));
                            xml.Element("top").Element("networkAnswerbackMode").Value = topData.NetworkAnswerbackMode.ToString();

                            // 入力不要モード
                            if (xml.Element("top").Element("noNeedToFillOutMode") == null) xml.Element("top").Add(new XElement("noNeedToFillOutMode"));
                            xml.Element("top").Element("noNeedToFillOutMode").Value = topData.no_need_to_fill_out_mode.ToString();

                            // The management container must exist before its children are checked,
                            // because the Element("management") chains below would otherwise
                            // return null and throw.
                            if (xml.Element("top").Element("management") == null)
                            {
                                xml.Element("top").Add(new XElement("management"));
                            }

                            // 修正可能権限設定
                            if (xml.Element("top").Element("management").Element("editDirect") == null)
                            {
                                xml.Element("top").Element("management").Add(new XElement("editDirect"));
                            }

                            // A null or zero-length edit_direct clears the element's text.
                            // Otherwise string.Join with "," builds the value.
                            if (topData.edit_direct == null || topData.edit_direct.Length == 0)
                            {
                                xml.Element("top").Element("management").Element("editDirect").Value = string.Empty;
                            }
                            else
                            {
                                xml.Element("top").Element("management").Element("editDirect").Value = string.Join(",", topData.edit_direct);
                            }

                            // 完了修正可能権限設定
                            if (xml.Element("top").Element("management").Element("completeDirect") == null)
                            {
                                xml.Element("top").Element("management").Add(new XElement("completeDirect"));
                            }

                            // completeDirect follows the same empty-or-join rule as editDirect,
                            // using complete_direct.
                            if (topData.complete_direct == null || topData.complete_direct.Length == 0)
                            {
                                xml.Element("top").Element("management").Element("completeDirect").Value = string.Empty;
                            }
                            else
                            {
                                xml.Element("top").Element("management").Element("completeDirect").Value = string.Join(",", topData.complete_direct);
                            }

                            // 修正Webフック
                            if (xml.Element("top").Element("management").Element("editWebhook") == null)
                            {
                                xml.Element("top").Element("management").Add(new XElement("editWebhook"));
                            }

                            // The webhook values are written with ToString rather than
                            // string.Join. A null or zero-length value still clears the element.
                            if (topData.edit_webhook == null || topData.edit_webhook.Length == 0)
                            {
                                xml.Element("top").Element("management").Element("editWebhook").Value = string.Empty;
                            }
                            else
                            {
                                xml.Element("top").Element("management").Element("editWebhook").Value = topData.edit_webhook.ToString();
                            }

                            // 完了Webフック
                            if (xml.Element("top").Element("management").Element("completeWebhook") == null)
                            {
                                xml.Element("top").Element("management").Add(new XElement("completeWebhook"));
                            }

                            if (topData.complete_webhook == null || topData.complete_webhook.Length == 0)
                            {
                                xml.Element("top").Element("management").Element("completeWebhook").Value = string.Empty;
                            }
                            else
                            {
                                xml.Element("top").Element("management").Element("completeWebhook").Value = topData.complete_webhook.ToString();
                            }
                            //帳票識別を使用するかどうかのフラグ
                            if (xml.Element("top").Element("useIdentification") == null) xml.Element("top").Add(new XElement("useIdentification"));
                            xml.Element("top").Element("useIdentification").Value = topData.UseIdentification.ToString();

                            // XElement.ToString produces indented text without an XML declaration,
                            // and that text replaces the raw string read from the database.
                            xmlString = xml.ToString();
                        }
                    }
                }
                // The result is one of three things: the edited XML, the untouched stored XML
                // (blank content or no topData), or an empty string when no row matched.
                return xmlString;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// シート定義部を編集したXMLデータを取得
        /// </summary>
        /// <param name="sheetData">シート定義</param>
        /// <param name="referenceDatas">参照先定義</param>
        /// <param name="xmlString">XML文字列</param>
        /// <returns>XMLデータ</returns>
        private string EditSheetXmlData(def_sheet sheetData, List<def_reference> referenceDatas, string xmlString)
        {
            try
            {
                // Trim is called before the emptiness test, so xmlString must not be null. A blank
                // string is returned unchanged.
                if (!string.IsNullOrEmpty(xmlString.Trim()))
                {
                    XElement xml = XElement.Parse(xmlString);
                    // Sheets are matched by comparing the defSheetId text with
                    // def_sheet_id.ToString(); for example, ID 12 matches
                    // <defSheetId>12</defSheetId> exactly, with no trimming. Every matching sheet
                    // is rewritten. Each sheet element must contain defSheetId, or the comparison
                    // throws.
                    foreach (XElement child in xml.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("defSheetId").Value.Equals(sheetData.def_sheet_id.ToString())))
                    {
                        // This runs inside the loop, once per matched sheet, before the string
                        // fields are written, because XElement.Value does not accept null.
                        sheetData.nullToEmptyString();
                        //シート定義名
                        child.Element("defSheetName").Value = sheetData.def_sheet_name;
                        //自動選択フラグ
                        child.Element("autoSelectGen").Value = sheetData.auto_select_gen.ToString();
                        //複写可否フラグ
                        if (child.Element("copyDisable") == null)
                        {
                            // copyDisable is the only sheet element created when missing. The
                            // name, flag and remarks elements must already be present.
                            child.Add(new XElement("copyDisable"));
                        }
                        child.Element("copyDisable").Value = sheetData.copy_disable.ToString();
                        //コメント表題
                        child.Element("remarksName1").Value = sheetData.sheet_remarks_name1;
                        child.Element("remarksName2").Value = sheetData.sheet_remarks_name2;
                        child.Element("remarksName3").Value = sheetData.sheet_remarks_name3;
                        child.Element("remarksName4").Value = sheetData.sheet_remarks_name4;
                        child.Element("remarksName5").Value = sheetData.sheet_remarks_name5;
                        child.Element("remarksName6").Value = sheetData.sheet_remarks_name6;
                        child.Element("remarksName7").Value = sheetData.sheet_remarks_name7;
                        child.Element("remarksName8").Value = sheetData.sheet_remarks_name8;
                        child.Element("remarksName9").Value = sheetData.sheet_remarks_name9;
                        child.Element("remarksName10").Value = sheetData.sheet_remarks_name10;
                        //コメント内容
                        child.Element("remarksValue1").Value = sheetData.sheet_remarks1;
                        child.Element("remarksValue2").Value = sheetData.sheet_remarks2;
                        child.Element("remarksValue3").Value = sheetData.sheet_remarks3;
                        child.Element("remarksValue4").Value = sheetData.sheet_remarks4;
                        child.Element("remarksValue5").Value = sheetData.sheet_remarks5;
                        child.Element("remarksValue6").Value = sheetData.sheet_remarks6;
                        child.Element("remarksValue7").Value = sheetData.sheet_remarks7;
                        child.Element("remarksValue8").Value = sheetData.sheet_remarks8;
                        child.Element("remarksValue9").Value = sheetData.sheet_remarks9;
                        child.Element("remarksValue10").Value = sheetData.sheet_remarks10;

                        // 参照先定義の再作成
                        child.Element("references").Elements("reference").Remove();

                        foreach(var data in referenceDatas)
                        {
                            var x = new XElement("reference");
                            // A null reference_type, reference_name or reference_value produces an
                            // empty child element rather than an exception, because XElement
                            // accepts null content.
                            x.Add(new XElement("type", data.reference_type));
                            x.Add(new XElement("name", data.reference_name));
                            x.Add(new XElement("value", data.reference_value));
                            child.Element("references").Add(x);
                        }
                    }
                    // The XML is re-serialized even when no sheet matched, so the output can
                    // differ from the input in formatting alone.
                    xmlString = xml.ToString();
                }

                return xmlString;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// シート定義部のクラスタを編集したXMLデータを取得
        /// </summary>
        /// <param name="defSheetId">シートテンプレート定義ID</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="xmlString">XML文字列</param>
        /// <returns>XMLデータ</returns>
        private string EditClusterXmlData(int defSheetId, string userId, string xmlString)
        {
            try
            {
                // The same precondition applies as in EditSheetXmlData: a null xmlString throws on
                // Trim, and a blank one is returned unchanged.
                if (!string.IsNullOrEmpty(xmlString.Trim()))
                {
                    XElement xml = XElement.Parse(xmlString);
                    // Clusters come from FindCluster for this sheet and user, with false as the
                    // third argument. Each returned cluster is then looked up in the XML.
                    List<def_cluster> clusters = FindCluster(defSheetId, userId, false);
                    foreach (var cluster in clusters)
                    {
                        // For each cluster, First() searches the sheets again and throws when no
                        // sheet carries this defSheetId, which the catch rethrows. FirstOrDefault
                        // then matches the cluster by clusterId text and returns null when the XML
                        // lacks it.
                        XElement element = xml.Element("top").Element("sheets").Elements("sheet")
                            .Where(child => child.Element("defSheetId").Value.Equals(defSheetId.ToString())).First()
                            .Element("clusters").Elements("cluster")
                            .Where(child => child.Element("clusterId").Value.Equals(cluster.cluster_id.ToString())).FirstOrDefault();
                        // Clusters present in the database but missing from the XML are skipped
                        // silently. For a cluster_type equal to "Approve" (case-sensitive), apply,
                        // approve and remand receive the cluster's templates and change is
                        // blanked. Any other type blanks those three and keeps only change_mail.
                        // The template strings are assigned as they are, so a null one makes the
                        // Value setter throw.
                        if (element != null)
                        {
                            // 管理者情報項目が存在しない場合
                            if (element.Element("management") == null)
                            {
                                // The management/mail path and its four children are created one
                                // level at a time, each only when absent, so the assignments that
                                // follow never hit a missing element.
                                element.Add(new XElement("management"));
                            }
                            // 通知メールテンプレートが存在しない場合
                            if (element.Element("management").Element("mail") == null)
                            {
                                element.Element("management").Add(new XElement("mail"));
                            }
                            // 入力テンプレートが存在しない場合
                            if (element.Element("management").Element("mail").Element("apply") == null)
                            {
                                element.Element("management").Element("mail").Add(new XElement("apply"));
                            }
                            // 承認テンプレートが存在しない場合
                            if (element.Element("management").Element("mail").Element("approve") == null)
                            {
                                element.Element("management").Element("mail").Add(new XElement("approve"));
                            }
                            // 差し戻しメールテンプレートが存在しない場合
                            if (element.Element("management").Element("mail").Element("remand") == null)
                            {
                                element.Element("management").Element("mail").Add(new XElement("remand"));
                            }
                            // 変更メールテンプレートが存在しない場合
                            if (element.Element("management").Element("mail").Element("change") == null)
                            {
                                // After this step all four template elements exist, and both
                                // branches below overwrite every one of them, so no template from
                                // a previous save survives.
                                element.Element("management").Element("mail").Add(new XElement("change"));
                            }
                            // 承認の場合
                            if (cluster.cluster_type.Equals("Approve"))
                            {
                                //入力通知メールテンプレート
                                element.Element("management").Element("mail").Element("apply").Value = cluster.apply_mail;
                                //承認通知メールテンプレート
                                element.Element("management").Element("mail").Element("approve").Value = cluster.approve_mail;
                                //差し戻しメールテンプレート
                                element.Element("management").Element("mail").Element("remand").Value = cluster.remand_mail;
                                //変更メールテンプレート
                                element.Element("management").Element("mail").Element("change").Value = "";
                            }
                            else
                            {
                                //入力通知メールテンプレート
                                element.Element("management").Element("mail").Element("apply").Value = "";
                                //承認通知メールテンプレート
                                element.Element("management").Element("mail").Element("approve").Value = "";
                                //差し戻しメールテンプレート
                                element.Element("management").Element("mail").Element("remand").Value = "";
                                //変更メールテンプレート
                                element.Element("management").Element("mail").Element("change").Value = cluster.change_mail;

                            }
                        }
                    }
                    // The XML is re-serialized even when FindCluster returned no clusters or none
                    // matched.
                    xmlString = xml.ToString();

                }

                return xmlString;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// XMLデータを更新
        /// </summary>
        /// <param name="defTopId">帳票テンプレート定義ID</param>
        /// <param name="xmlString">XMLデータ</param>
        /// <param name="userId">更新ユーザーID</param>
        /// <param name="updateDate">更新日</param>
        private void UpdateXmlData(int defTopId, string xmlString, string userId, DateTime updateDate)
        {
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                // The update runs on the same connection source as the read in EditTopXmlData.
                cmd.Connection = this.cm.GetConnection();
                StringBuilder query = new StringBuilder();

                query.Clear();
                query.Append(" UPDATE def_top SET");
                query.Append("  xml_data = :xml_data");
                query.Append(" ,sys_update_term = :sys_update_term");
                query.Append(" ,sys_update_user = :sys_update_user");
                // The update user name is looked up from mst_user through the same
                // :sys_update_user parameter. If no user row matches, the scalar subquery yields
                // NULL for that column.
                query.Append(" ,sys_update_user_name = (SELECT user_name FROM mst_user WHERE user_id = :sys_update_user)");
                query.Append(" ,sys_update_time = :sys_update_time");
                query.Append(" WHERE");
                query.Append("     def_top_id = :def_top_id");

                //パラメータ取得
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                cmd.Parameters.Add(DbFactory.CreateParameter("xml_data", xmlString));
                // The machine name of the process running this code is recorded as the updating
                // terminal.
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                // The caller's updateDate is stored, not the database clock. Passing the same
                // value used in EditTopXmlData keeps the column consistent with the updateTime in
                // the XML.
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateDate));
                cmd.CommandText = query.ToString();
                // The affected-row count is not checked, so a def_top_id with no row updates
                // nothing and raises no error.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// XMLファイル作成
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="bytes">内容</param>
        /// <param name="zipFile">解凍先フォルダパス</param>
        private void zip(string fileName, byte[] bytes, Ionic.Zip.ZipFile zipFile)
        {
            try
            {
                // When no archive is passed in, a new ZipFile is created that uses Shift_JIS for
                // entry names.
                if (zipFile == null)
                {
                    zipFile = new Ionic.Zip.ZipFile(System.Text.Encoding.GetEncoding("shift_jis"));
                }

                // AddEntry stores the bytes under fileName in the archive held in memory. Nothing
                // is written to disk until the archive is saved elsewhere.
                zipFile.AddEntry(fileName, bytes);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
