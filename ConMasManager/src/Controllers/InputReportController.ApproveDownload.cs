/*
 * Handles a report's cluster approval with its notifications, report downloads in several formats,
 * Excel export and import of input fields, and the report-management edit screen. Before doing any
 * work, each action checks the user's rights, through the role row from GetReportRole or through
 * IsPatchExcelAuthEnabled. Approval and EditTop call GetLock first and take the lock with
 * irr.AutoLock only after the checks pass. MakeEditTopData fills the dropdown lists that EditTop's
 * partial view needs. Every action disposes the shared cm in its finally block, so cm cannot be
 * used again after an action returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.SqlClient;
using ConMasManager.Models;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Properties.IRResources;
using System.Transactions;
using System.Xml.Linq;

namespace ConMasManager.Controllers
{
    public partial class InputReportController : Controller
    {
        /// <summary>
        /// クラスタの承認を行います。
        /// </summary>
        /// <param name="model"></param>
        /// <returns>遷移先に返却するViewモデル</returns>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DetailsTop(InputReportEditTopModel model)
        {
            // Any exception not caught further in is logged here, and the user is sent back to
            // DetailsTop on the same page with a server error added to ModelState.
            try
            {
                //承認状態が選択されていることをチェック
                if (model != null && !string.IsNullOrEmpty(model.approveEditStatus))
                {
                    // When no model is posted or no approval status is chosen, none of the steps
                    // below run and the empty partial view at the end is returned.
                    MvcApplication.logger.Debug("Start");

                    // userID and locale are read once and passed to FindTop, FindCluster and
                    // ApproveCluster, while the other calls derive the user ID again from
                    // User.Identity.Name.
                    string userID = Common.GetUserID(User.Identity.Name);
                    string locale = Common.getLocal(Session);

                    rep_top repTop = irr.FindTop(model.rep_top.rep_top_id, userID, locale, true, true);
                    // FindCluster returns a collection and only its first item is used, so an
                    // empty result throws here and ends in the outer catch's redirect.
                    rep_cluster repCluster = irr.FindCluster(model.approveRepSheetId, userID, locale, model.approveClusterId, false, false, false)[0];

                    // Only the first row of the role table is examined, and the using block
                    // disposes the table whether the check passes or returns early.
                    using (DataTable drRole = new ConMasUtility(cm).GetReportRole(model.rep_top.rep_top_id, ConMasUtility.DefRepType.REPORT, Common.GetUserID(User.Identity.Name)))
                    {
                        // The approval is refused unless every condition holds together: the user
                        // has update rights and may refer to reports, the cluster is theirs to
                        // approve and is not read-only, and the report is unlocked, current and
                        // not in the excluded workflow state. These checks run before any lock is
                        // taken, so a refusal leaves no lock behind.
                        if (drRole == null ||
                            drRole.Rows.Count == 0 ||
                            drRole.Rows[0]["role_update"].ToString() != "1" ||
                            !model.RoleManager.IsReferRep ||
                            repCluster.input_value != "2" || //入力完了されたクラスタのみ編集可
                            repCluster.cluster_role != "1" ||
                            repTop.locked != "0" ||
                            repTop.edit_refer_status == 4 ||
                            repTop.CurrentFlg != "1" ||
                            irr.IsReadOnlyCluster(model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId))
                        {
                            return PartialView("RoleError");
                        }
                    }

                    // ApproveCluster can add "mail" children to this element, each carrying
                    // repTopId, repSheetId and clusterId. The loop after the status notifications
                    // reads them back, so the element has to exist before ApproveCluster is
                    // called.
                    XElement apply = new XElement("apply");

                    //入力欄画面DetailsTopModelの承認ボタン押下時の条件チェック
                    var validationResult = new ApprovalValidator(cm, Session).Validate(model, User);
                    // On failure the model is rebuilt by MakeInputReportEditTopModel so that the
                    // partial view can redraw with the message under the ApprovalErrorMessage key.
                    // No lock has been taken at this point.
                    if (validationResult.IsFailed)
                    {
                        ModelState.AddModelError("ApprovalErrorMessage", validationResult.Message);
                        MakeInputReportEditTopModel(model, model.rep_top.rep_top_id, model.pageIndex, false, false, false, "");
                        return PartialView(model);
                    }

                    //ロック状態チェック
                    if (irr.GetLock(model.rep_top.rep_top_id, Common.GetUserID(User.Identity.Name)))
                    {
                        // When GetLock returns true, the request ends here with a redirect and
                        // nothing is approved; otherwise AutoLock claims the report before
                        // ApproveCluster writes.
                        return RedirectToAction("DetailsTop", new { id = model.rep_top.rep_top_id, pageIndex = model.pageIndex });
                    }
                    else
                    {
                        //ロック
                        irr.AutoLock(model.rep_top.rep_top_id, Common.GetUserID(User.Identity.Name));
                    }

                    // Records the chosen status, the comment and the approver with the current
                    // server time as the timestamp, and fills apply with any follow-up workflow
                    // notifications.
                    irr.ApproveCluster(
                        model.approveEditStatus, //承認経過
                        model.rep_top.rep_top_id, //報告書回答番号
                        model.approveRepSheetId, //報告書回答シート番号
                        model.approveClusterId, //報告書回答クラスタ番号
                        model.approveComment, //承認者コメント
                        userID, //ユーザ
                        locale, //DB接続用
                        DateTime.Now,
                        apply); //連携メール用
                    // Notification failures from here on are only logged and added to ModelState.
                    // The approval written above stays in place, and the action still ends with
                    // the redirect below.
                    try
                    {
                        // Reads Session["URL_HOST"] with ToString, so a missing entry throws and
                        // the catch at the end of this block skips every notification.
                        Mail mail = new Mail(cm, Common.GetUserID(User.Identity.Name), Session["URL_HOST"].ToString(), "");

                        // Direct and Webhook objects exist only when isLinked reports the link as
                        // set up; a null value makes every send below skip that channel.
                        Direct direct = Direct.isLinked(cm) ? new Direct(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName) : null;

                        Webhook webhook = Webhook.isLinked(cm) ? new Webhook(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName) : null;

                        var member = new Wellarix.BrilaTra.Common.Linkage.MbCloudSendOperator(cm, Common.GetUserID(User.Identity.Name), Request.UserHostName);

                        // This inner try keeps a failure in the status notification from stopping
                        // the workflow notifications that follow it.
                        try
                        {

                            // The value "4" takes the approval path: the section-approval notices
                            // go out, and IsComplete then decides whether the whole-report
                            // completion notices and the CSV send follow.
                            if (model.approveEditStatus.Equals("4"))
                            {
                                mail.Send(Mail.Type.SectionApproval, model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, "");
                                //外部連携メール送信
                                if (direct != null)
                                    direct.Send(TemplateKey.SectionOk, model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, direct.GetTemplateIds(model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, TemplateKey.SectionOk));
                                //Webhook送信
                                if (webhook != null)
                                    webhook.Send(TemplateKey.SectionOk, model.rep_top.rep_top_id, webhook.GetTemplateIds(model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, TemplateKey.SectionOk), "rep");
                                //完了メール送信
                                if (mail.IsComplete(model.rep_top.rep_top_id))
                                {
                                    // The completion notices cover the whole report, so
                                    // direct.Send gets -1 for the sheet and the cluster, and both
                                    // GetTemplateIds calls use the overloads that take only the
                                    // report ID.
                                    mail.Send(Mail.Type.Complete, model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, "");
                                    //外部連携メール送信
                                    if (direct != null)
                                        direct.Send(TemplateKey.AllOk, model.rep_top.rep_top_id, -1, -1, direct.GetTemplateIds(model.rep_top.rep_top_id, TemplateKey.AllOk));
                                    //Webhook送信
                                    if (webhook != null)
                                        webhook.Send(TemplateKey.AllOk, model.rep_top.rep_top_id, webhook.GetTemplateIds(model.rep_top.rep_top_id, TemplateKey.AllOk), "rep");

                                    //SaaS報告書回答登録ID列 (MbCloud.SendCsv)
                                    member.SendCsvFromRepRegist(model.rep_top.rep_top_id, true);
                                }
                            }
                            else
                            {
                                // Every status other than "4" is handled as a rejection, and no
                                // completion check follows it.
                                mail.Send(Mail.Type.SectionReject, model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, "");
                                if (direct != null)
                                    direct.Send(TemplateKey.SectionNg, model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, direct.GetTemplateIds(model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, TemplateKey.SectionNg));
                                if (webhook != null)
                                    webhook.Send(TemplateKey.SectionNg, model.rep_top.rep_top_id, webhook.GetTemplateIds(model.rep_top.rep_top_id, model.approveRepSheetId, model.approveClusterId, TemplateKey.SectionNg), "rep");

                            }
                        }
                        catch (Exception e)
                        {
                            // The error is logged and a mail error message is added, and
                            // processing goes on to the workflow notifications.
                            MvcApplication.logger.Error(Request.UserHostName, e);
                            ModelState.AddModelError("", IRResource.mailErrorMessage);
                        }

                        // Each mail element is handled in its own try, so one failing entry does
                        // not stop the others.
                        if (apply.Element("mail") != null)
                        {
                            foreach (XElement m in apply.Elements("mail"))
                            {
                                try
                                {
                                    // A missing child element or a non-numeric value throws at one
                                    // of these three lines and is caught for that entry only.
                                    int repTopId = int.Parse(m.Element("repTopId").Value);
                                    int repSheetId = int.Parse(m.Element("repSheetId").Value);
                                    int clusterId = int.Parse(m.Element("clusterId").Value);

                                    // Each entry gets a WorkflowSet mail, then a Direct or Webhook
                                    // SelectDirectNotification when that channel is linked, all
                                    // addressed to the entry's own report, sheet and cluster.
                                    mail.Send(Mail.Type.WorkflowSet, repTopId, repSheetId, clusterId, "");
                                    //外部連携メール送信
                                    if (direct != null)
                                        direct.Send(TemplateKey.SelectDirectNotification, repTopId, repSheetId, clusterId, direct.GetTemplateIds(repTopId, repSheetId, clusterId, TemplateKey.SelectDirectNotification));
                                    //Webhook送信
                                    if (webhook != null)
                                        webhook.Send(TemplateKey.SelectDirectNotification, repTopId, webhook.GetTemplateIds(repTopId, repSheetId, clusterId, TemplateKey.SelectDirectNotification), "rep");
                                }
                                catch (Exception e)
                                {
                                    MvcApplication.logger.Error(Request.UserHostName, e);
                                    ModelState.AddModelError("", IRResource.mailErrorMessage);
                                }
                            }
                        }


                    }
                    catch (Exception e)
                    {
                        // Catches failures while building Mail, Direct, Webhook or the MbCloud
                        // sender, which skips every notification but keeps the approval.
                        MvcApplication.logger.Error(Request.UserHostName, e);
                        ModelState.AddModelError("", IRResource.mailErrorMessage);
                    }

              

                    // After an approval the user always returns to DetailsTop on the same page,
                    // whether or not the notifications succeeded.
                    return RedirectToAction("DetailsTop", new { id = model.rep_top.rep_top_id, pageIndex = model.pageIndex });
                }

                // Reached only when no model was posted or no approval status was chosen.
                return PartialView();
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);

                ModelState.AddModelError("", String.Format(IRResource.serverError));

                // The redirect reads model.rep_top, so it needs the posted model to carry rep_top.
                return RedirectToAction("DetailsTop", new { id = model.rep_top.rep_top_id, pageIndex = model.pageIndex });
            }
            finally
            {
                // Runs on every exit, including the early returns, so cm is disposed by the time
                // the result executes.
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// ダウンロードボタン押下時のファイル出力を行います。
        /// </summary>
        /// <returns>ダウンロードの結果。エラー画面遷移</returns>
        public ActionResult DownLoadAction(string downloadMode, string repTopId, bool isLayer = false, bool isInitJudgeDisplay = false)
        {
            // int.Parse on repTopId throws for a null or non-numeric value, and the catch below
            // turns that into the Error view.
            try
            {
                using (DataTable drRole = new ConMasUtility(cm).GetReportRole(int.Parse(repTopId), ConMasUtility.DefRepType.REPORT, Common.GetUserID(User.Identity.Name)))
                {
                    // Either read rights or update rights are enough to download, together with
                    // IsReferRep on a new GroupRoleManager.
                    if (drRole == null ||
                        drRole.Rows.Count == 0 ||
                       (drRole.Rows[0]["role_read"].ToString() != "1" && drRole.Rows[0]["role_update"].ToString() != "1") ||
                        new GroupRoleManager().IsReferRep == false)
                    {
                        return View("RoleError");
                    }
                }

                bool isIE8 = Common.IsIE8Browser();

                // rw supplies BaseFile, the file name stem used by most modes. rt is used only by
                // the csv2 mode.
                ReportWriter rw = new ReportWriter(cm);
                rep_top rt = irr.FindTop(int.Parse(repTopId), Common.GetUserID(User.Identity.Name), Common.GetLocale(), false, false);

                //SQLの中でlocaleを利用しているため付与する
                rw.Locale = Common.getLocal(Session);

                // WriteCsv produces either a zip archive or a single CSV. The zip wins when
                // CsvZipFile is not null, and its entries are stored with no compression.
                if (downloadMode == "csv")
                {
                    rw.UserId = Common.GetUserID(User.Identity.Name);
                    rw.WriteCsv(int.Parse(repTopId), true);
                    if (rw.CsvZipFile != null)
                    {
                        rw.CsvZipFile.CompressionLevel = Ionic.Zlib.CompressionLevel.None;
                        if (isIE8)
                        {
                            return new ZipFileResult(rw.CsvZipFile, Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".zip"));
                        }
                        else
                        {
                            return new ZipFileResult(rw.CsvZipFile, Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".zip"));
                        }

                    }

                    // Without a zip, the CSV bytes in CsvBinary are returned under BaseFile plus
                    // ".csv", escaped by RFC3986Uri.
                    if (isIE8)
                    {
                        return File(rw.CsvBinary, "text/csv", Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".csv"));
                    }
                    else
                    {
                        return File(rw.CsvBinary, "text/csv", Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".csv"));
                    }
                }
                else if (downloadMode == "csv2")
                {

                    DataOutputRepository dr = new DataOutputRepository(cm);
                    // SetBaseSetting runs first so that rw.BaseFile is ready before it is used as
                    // the auto-output file name.
                    rw.SetBaseSetting(int.Parse(repTopId), false);
                    DataOutput dw = new DataOutput(cm, Common.GetUserID(User.Identity.Name), Common.GetLocale());

                    //周期表、報告２帳票のうち、delete_flg=0かつ有効状態の報告書のみ抽出
                    List<int> tempCommon = new List<int>();
                    // Only this one report's ID goes into CustomDesign, so the export holds just
                    // this report.
                    tempCommon.Add(rt.rep_top_id);
                    dw.CustomDesign(tempCommon, false);
                    dw.WithImage = true;
                    dw.SetEncoding(Common.getLocal(Session));

                    //改修No.91-NEW-207 csv出力をなくし、自動出力ファイル名をcsv出力品目ファイル名にセット
                    dw.UseAutoOutputFileName = ConMasUtility.GetMstCommonValue(cm, "OUTPUT_SETTING", "DATE_OUTPUT_MANUAL_FILE_TYPE", null) == "1";
                    // The automatic base file name applies only when the OUTPUT_SETTING entry
                    // DATE_OUTPUT_MANUAL_FILE_TYPE is "1".
                    if(dw.UseAutoOutputFileName)
                        dw.AutoOutputBaseFileName = rw.BaseFile;

                    if (dw.ProductDesigns != null && dw.ProductDesigns.Count > 0)
                    {
                        // Data is written only when a design exists. For example, report 12 named
                        // "Daily" gives the name report_12_Daily, after ReplaceProhibition has
                        // processed the name.
                        dw.OutputData(dw.ProductDesigns[0], string.Empty, string.Format("report_{0}_{1}", rt.rep_top_id, ReportUtils.ReplaceProhibition(rt.rep_top_name)), true);
                    }

                    // GetZip runs even when no design was written, and its path is then opened
                    // directly.
                    string path = dw.GetZip();

                    // ファイル読み込み
                    byte[] data = null;
                    // The whole zip is read into memory so that it can be returned as a byte
                    // array.
                    using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        data = new byte[fs.Length];
                        fs.Read(data, 0, (int)fs.Length);
                    }

                    // The download name is CSV_ followed by the server's local time as fourteen
                    // digits, from the year down to the second.
                    return File(data, "application/zip", "CSV_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip");
                }
                else if (downloadMode == "pdf")
                {
                    // The File result is built from the editor's temporary file path inside the
                    // using block.
                    using (PdfEditor pdfEditor = new PdfEditor(int.Parse(repTopId), cm, rw.Locale, Common.GetUserID(User.Identity.Name)))
                    {
                        // isLayer limits the PDF to layer 1, and IsInitJudgeDisplay is changed
                        // only when the flag is true.
                        if(isLayer)
                            pdfEditor.Layer = new List<int> { 1 };
                        if (isInitJudgeDisplay)
                            pdfEditor.IsInitJudgeDisplay = isInitJudgeDisplay;

                        // SetBaseSetting runs so that BaseFile is ready for the PDF's download
                        // name.
                        rw.SetBaseSetting(int.Parse(repTopId), false);

                        //XDW変換しない
                        pdfEditor.EditPdfFull(false);

                        if (isIE8)
                        {
                            return File(pdfEditor.GetTempFilePath(), "application/pdf", Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".pdf"));
                        }
                        else
                        {
                            return File(pdfEditor.GetTempFilePath(), "application/pdf", Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".pdf"));
                        }
                    }
                }
                else if (downloadMode == "excel")
                {
                    // The definition's file type picks both the MIME type and the extension: "xls"
                    // gives the legacy Excel type and ".xls", and any other value gives the OOXML
                    // type with that value as the extension.
                    string excelType = irr.GetDefFileType(int.Parse(repTopId));

                    string fileName = string.Empty;
                    ExcelWriter ew = new ExcelWriter(cm);
                    rw.SetBaseSetting(int.Parse(repTopId), false);
                    ew.FileNameBase = rw.FileNameBase;
                    ew.UserId = Common.GetUserID(User.Identity.Name);
                    ew.BinaryMode = true;
                    // BinaryMode is set before WriteExcel, and the result is read back through
                    // GetTempFilePath.
                    fileName = ew.WriteExcel(int.Parse(repTopId));
                    string path = ew.GetTempFilePath();
                    ew = null;

                    string fileType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    if (excelType == "xls")
                        fileType = "application/vnd.ms-excel";

                    return File(path, fileType, Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + "." + excelType));
                }
                else if (downloadMode == "xdw")
                {
                    rw.SetBaseSetting(int.Parse(repTopId), false);
                    // The XML path is joined by plain string concatenation, so the ClientSettings
                    // value has to end with a separator. The pdfpath value only has its extension
                    // changed, so C:\out\r.pdf becomes C:\out\r.xdw.
                    XElement xDocInfo = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"interface\report\DW\report\{0}.xml", repTopId));
                    string xDocumentFilePath = System.IO.Path.ChangeExtension(xDocInfo.Element("variables").Element("pdfpath").Value, ".xdw");
                    return File(xDocumentFilePath, "application/vnd.fujixerox.docuworks", Wellarix.BrilaTra.Common.RFC3986Uri.EscapeDataString(rw.BaseFile + ".xdw"));
                }
                else
                {
                    // Any downloadMode other than csv, csv2, pdf, excel or xdw gives the Error
                    // view.
                    return View("Error");
                }

            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);

                // The ModelState error is added before the Error view is returned.
                ModelState.AddModelError("", String.Format(IRResource.serverError));

                return View("Error");
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// シート内の入力欄を一括出力します。Ajax専用です。
        /// </summary>
        /// <returns>ダウンロードに返却するアクション。エラー画面遷移</returns>
        public ActionResult DownLoadInnerExcel(int repTopId)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Both this download and the upload below depend on IsPatchExcelAuthEnabled rather
                // than on the role row.
                if (!irr.IsPatchExcelAuthEnabled(repTopId, ConMasUtility.DefRepType.REPORT, Common.GetUserID(User.Identity.Name)))
                    return View("RoleError");

                ExcelDownloadData ed = irr.DownloadExcel(repTopId);

                MvcApplication.logger.Debug("End");

                // The content, MIME type and file name all come from the ExcelDownloadData that
                // DownloadExcel returns.
                return File(ed.val, ed.defFileType, ed.fileName);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                // Unlike the other actions, this catch adds no ModelState message and only logs
                // the error.
                return View("Error");
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Excelアップロード処理を行います。
        /// </summary>
        /// <param name="model">アップロードモデル</param>
        /// <returns>アップロード処理の結果</returns>
        [HttpPost]
        public ActionResult UploadInnerExcel(InputReportEditTopModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // errorCode travels to Details in the query string: whatever PatchExcel returns,
                // RoleError when the check fails, or Unknown after an exception.
                string errorCode = string.Empty;

                if (irr.IsPatchExcelAuthEnabled(model.rep_top.rep_top_id, ConMasUtility.DefRepType.REPORT, Common.GetUserID(User.Identity.Name)))
                {
                    errorCode = irr.PatchExcel(Request, model);
                }
                else
                {
                    errorCode = Common.ErrorCode.RoleError.ToString();
                }

                MvcApplication.logger.Debug("End");

                return RedirectToAction("Details", new { id = model.rep_top.rep_top_id, errorCode = errorCode });
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);

                return RedirectToAction("Details", new { id = model.rep_top.rep_top_id, errorCode = Common.ErrorCode.Unknown.ToString() });
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }


        /// <summary>
        /// 報告書管理情報の編集画面を表示します。Ajax専用です。
        /// </summary>
        /// <param name="repTopId">報告書管理ID</param>
        /// <returns>入力欄詳細の部分ビュー</returns>
        public ActionResult EditTop(int repTopId, int pageIndex = 0)
        {
            // Non-Ajax requests get an EmptyResult and do not touch the lock or the database.
            if (Request.IsAjaxRequest())
            {
                // The model is created before the try so that the catch can still return it to the
                // partial view.
                InputReportEditTopModel model = new InputReportEditTopModel();

                try
                {
                    MvcApplication.logger.Debug("Start");

                    //ロック状態チェック
                    if (irr.GetLock(repTopId, Common.GetUserID(User.Identity.Name)))
                    {
                        // A report that is already locked sends the user back to DetailsTop
                        // without taking the lock.
                        return RedirectToAction("DetailsTop", new { id = repTopId, pageIndex = pageIndex });
                    }

                    //ロール情報の取得
                    using (DataTable drRole = new ConMasUtility(cm).GetReportRole(repTopId, ConMasUtility.DefRepType.REPORT, Common.GetUserID(User.Identity.Name)))
                    {
                        // The rights check uses the new model's RoleManager, and editing needs
                        // both update rights on the report and role_rep_update_manager.
                        if (drRole == null ||
                            drRole.Rows.Count == 0 ||
                            drRole.Rows[0]["role_update"].ToString() != "1" ||
                            !model.RoleManager.role_rep_update_manager)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    //ロック
                    irr.AutoLock(repTopId, Common.GetUserID(User.Identity.Name));

                    //DB
                    model.rep_top = irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), true, false);
                    // FindTop and FindDefTop receive the user ID here, as the other calls do.
                    model.def_top = irr.FindDefTop(model.rep_top.def_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));
                    // Loaded only after AutoLock, so the edit data is read while this user holds
                    // the lock.
                    model.rep_top_option = irr.FindTopOption(repTopId);
                    // The page size is 1, so pageIndex picks a single sheet. FindClusterTop then
                    // takes the report ID read back from that sheet.
                    model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(repTopId, -1, false, false).AsQueryable(), pageIndex, 1);
                    model.rep_clusters = irr.FindClusterTop(model.rep_sheets[0].rep_top_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session));

                    // Has to come after rep_top is loaded, because every list it builds preselects
                    // a value from rep_top.
                    MakeEditTopData(ref model);

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);

                    ModelState.AddModelError("", IRResource.serverError);

                    // On error, the partial view gets whatever parts of the model were filled
                    // before the failure.
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// 項目管理情報編集で使うデータの作成
        /// </summary>
        /// <param name="model">編集モデル</param>
        /// <returns></returns>
        private void MakeEditTopData(ref InputReportEditTopModel model)
        {
            // Any exception is thrown again, so EditTop's catch handles failures from this method.
            try
            {
                // SelectListData reads through cm, so this method must run before the caller's
                // finally disposes cm.
                SelectListData sld = new SelectListData(cm);

                //自動出力
                var autoList = sld.GetList(typeof(AutoGenOptions), true);
                // Each SelectListEx gets the list with Value and Text fields and preselects the
                // matching rep_top field.
                model.AutoGenList = new SelectListEx(autoList, "Value", "Text", model.rep_top.auto_gen);

                var autoSelectList = sld.GetList(typeof(AutoSelectGenOptions), true);
                model.AutoSelectGenList = new SelectListEx(autoSelectList, "Value", "Text", model.rep_top.auto_select_gen);

                var publicList = sld.GetList(typeof(PublicStatusOptions), false);
                model.PublicStatusList = new SelectListEx(publicList, "Value", "Text", model.rep_top.public_status);
                    
                //モバイル送信制御
                var mobileSaveList = sld.GetList(typeof(MobileSaveOptions), true);
                model.MobileSaveList = new SelectListEx(mobileSaveList, "Value", "Text", model.rep_top.mobile_save);
                // One option list feeds both mobile dropdowns, and each dropdown preselects its
                // own rep_top field.
                model.MobileReportSaveList = new SelectListEx(mobileSaveList, "Value", "Text", model.rep_top.mobile_report_save);

                //備考編集
                var remarksList = sld.GetList(typeof(RemarksEditOptions), true);
                model.RemarksEditList = new SelectListEx(remarksList, "Value", "Text", model.rep_top.remarks_edit);

                //ワークフロー
                var edit_statusList = sld.GetList(typeof(EditReferStatusOptions), false);
                model.EditStatusList = new SelectListEx(edit_statusList, "Value", "Text", model.rep_top.edit_refer_status);

                //完了通知：システム情報から表示言語に合っているメールテンプレート名を取得し格納
                if (model.rep_top != null && !string.IsNullOrEmpty(model.rep_top.complete_mail))
                {
                    // The display name is looked up only when a template is set, while the list
                    // below is built in every case.
                    model.rep_top.complete_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_COMPLETE, model.rep_top.complete_mail, Common.getLocal(Session));
                }
                model.MailCompleteTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_COMPLETE, model.rep_top.complete_mail, Common.getLocal(Session));

                //記入要請：システム情報から表示言語に合っているメールテンプレート名を取得し格納
                if (model.rep_top != null && !string.IsNullOrEmpty(model.rep_top.edit_mail))
                {
                    model.rep_top.edit_mail_name = Common.getMailTempleteName(Mail.FILE_MAIL_EDIT, model.rep_top.edit_mail, Common.getLocal(Session));
                }
                // The edit-request list uses the same helper as the completion list but with the
                // FILE_MAIL_EDIT source.
                model.MailEditTempleteList = Common.getMailCompleteTempleteList(Mail.FILE_MAIL_EDIT, model.rep_top.edit_mail, Common.getLocal(Session));

                // When Direct is not linked, both Direct template lists stay unset on the model.
                if (Direct.isLinked(cm))
                { 
                    Direct direct = new Direct(cm);
                    //外部連携テンプレート一覧を取得し格納
                    //記入要請
                    model.DirectEditTempleteList = new MultiSelectListEx(direct.GetDirectTemplateSelectItems(TemplateKey.DemandEntry), "VALUE", "TEXT", model.rep_top.edit_direct);
                    //完了通知
                    model.DirectCompleteTempleteList = new MultiSelectListEx(direct.GetDirectTemplateSelectItems(TemplateKey.AllOk), "VALUE", "TEXT", model.rep_top.complete_direct);
                }

                //Webhook
                if (Webhook.isLinked(cm))
                {
	                // The Webhook lists follow the same rule as Direct and are filled only when
	                // Webhook.isLinked is true.
	                Webhook webhook = new Webhook(cm);
	                //記入要請
                    model.WebhookEditTempleteList = new SelectListEx(webhook.GetWebhookTemplateSelectItems(TemplateKey.DemandEntry), "VALUE", "TEXT", model.rep_top.edit_webhook);
	                //完了通知
                    model.WebhookCompleteTempleteList = new SelectListEx(webhook.GetWebhookTemplateSelectItems(TemplateKey.AllOk), "VALUE", "TEXT", model.rep_top.complete_webhook);
                }
                
                //area1-3の利用:ドロップダウンはYes/No形式
                var output_settingList = sld.GetList(SelectListData.TargetOfSystem.YES_NO_STATE);
                // The same Yes/No list feeds the output-setting dropdown and YesNoList.
                model.OutputSettingList = new SelectListEx(output_settingList, "Value", "Text", model.rep_top.output_setting);
                model.YesNoList = output_settingList;

                //クラスタ履歴保存レベル
                model.ClusterHistoryLevelList = sld.GetList(SelectListData.TargetOfSystem.SELECTED_CLUSTER_HISTORY_LEVEL);

                //開始行色
                model.ColorListNoBlank = sld.GetColorList(false);

                //必須入力チェックモード
                model.RequiredCheckModeList = sld.GetList(SelectListData.TargetOfSystem.SELECTED_REQUIRED_CHECK_MODE);
                // Like the required-check list, it comes from SelectListData by system target and
                // not from an enum type.
                model.RequiredSaveModeList = sld.GetList(SelectListData.TargetOfSystem.SELECTED_REQUIRED_SAVE_MODE);
            }
            catch (Exception e)
            {
                // Throws the caught exception again to the caller.
                throw e;
            }
        }
    }
}
