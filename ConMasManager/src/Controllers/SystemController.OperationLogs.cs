/*
 * Backs the system-administration screens: storage details with garbage cleanup, a two-step
 * license upload, and search, paging, CSV export and deletion for three kinds of operation log. It
 * also covers deletion of custom master records, editing of common voice-input phrases, and
 * listing, downloading and deleting backup files. Most actions follow one shape: build a view
 * model, fill it through sr, ConMasUtility or a repository, dispose cm in a finally block, and on
 * an exception log it and return the same view with the error put in ModelState. The license
 * upload needs its two POST steps in order, because "upload" stores the validated XML in Session
 * and "fix" applies only what it finds there. The log screens share paging state: each GET action
 * sets up the sortable columns and default order, and each POST either keeps the posted PageData
 * or starts a fresh one for a new search.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using Wellarix.BrilaTra.Model;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        ///
        /// 空き容量詳細情報ページ - Details Storage License Page
        ///
        /// Partial View that display details
        ///
        /// Returns Partial View
        ///
        public ActionResult DetailsStrageLicense()
        {
            // The model is built with cm before the try, so a failure in this constructor is not
            // caught by the handler below; once the model exists, the partial view is rendered
            // from it whether or not the steps in the try succeed.
            LicenseModel model = new LicenseModel(cm);

            // The steps run in a fixed order: storage figures are read, then written to the record
            // file through SaveServerStrage, and only then is the garbage size calculated, so the
            // view receives both the current storage figures and the garbage size.
            try
            {
                //// Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("start DetailsStrageLicense");

                // Get XStrage
                model.XStrage = ConMasUtility.GetServerStrage(cm);

                // Save to file
                ConMasUtility.SaveServerStrage(model.XStrage);

                // Count the size of Garbage
                model.CalcGarbageSize(cm);

                //// End -> <<class>>.<<function>>
                MvcApplication.logger.Debug("end DetailsStrageLicense");
            }
            catch (Exception ex)
            {
                // A failure at any step is logged with the client host name and not rethrown; the
                // partial view still renders with whatever the model held before the failing step,
                // for example XStrage set but no garbage size if CalcGarbageSize threw.
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
            finally
            {
                // cm is disposed on the success and failure paths alike, before the view result is
                // handed back to MVC.
                if (cm != null)
                    cm.Dispose();

            }
            return PartialView(model);
        }

        ///
        /// ごみ掃除を行う(ごみ掃除ボタンの押下から)
        ///
        /// Partial View that display details
        ///
        /// Returns Partial View
        ///
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult StorageCleanUp()
        {
            // Uses the same model type and partial view as DetailsStrageLicense, so a cleanup
            // request redraws the details panel with the updated figures.
            LicenseModel model = new LicenseModel(cm);

            try
            {
                //// Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("start StorageCleanUp");
                // 記録用ファイルから読込
                TemporaryDirectory.DisposeOfGarbage(cm);
                // Garbage is disposed first; the storage figures then come from the record file
                // read by LoadServerStrage instead of a new GetServerStrage call. The garbage size
                // is recalculated after disposal so the panel shows what remains.
                model.XStrage = ConMasUtility.LoadServerStrage();

                // Count the size of Garbage
                model.CalcGarbageSize(cm);
                //// End -> <<class>>.<<function>>
                MvcApplication.logger.Debug("end StorageCleanUp");
            }
            catch (Exception ex)
            {
                // As in DetailsStrageLicense, errors are logged with the host name and the partial
                // view is still returned.
                MvcApplication.logger.Error(Request.UserHostName, ex);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
            // The view name is given explicitly because this action's name differs from the
            // partial view it reuses.
            return PartialView("DetailsStrageLicense", model);
        }

        ///
        /// Upload Upload Page - Upload License Page
        ///
        /// Upload License Page
        ///
        /// Returns View
        ///        
        public ActionResult UploadLicense()
        {
            // Shows the license page with only the current license and nothing staged for upload.
            try
            {
                MvcApplication.logger.Debug("start");
                // ライセンスファイルをアップロードして
                // から「前画面に戻る」 から
                // システム管理 >> ライセンス情報画面遷移したとき
                // 登録前のライセンスファイルが残っているので削除する
                if (Session[UploadedLicenseSessionKey] != null)
                {
                    // Removing the staged XML means a later "fix" post finds no session value and
                    // reports FileNotUploadedMessage instead of applying a file the user backed
                    // out of.
                    Session.Remove(UploadedLicenseSessionKey);
                }

                // CurrentLicenseInfo is read through cm; UploadLicenseInfo null and
                // FileHasUploaded false put the page in its initial, nothing-uploaded state.
                UploadLicenseModel model = new UploadLicenseModel
                {
                    CurrentLicenseInfo = new License(cm),
                    UploadLicenseInfo = null,
                    FileHasUploaded = false
                };

                // The menu flag is read from the model, so this gate has to come after the model
                // is built; when uploading is disabled the Error view replaces the page.
                if (!model.Menu.LicenseUploadingIsEnabled)
                    return View("Error");

                MvcApplication.logger.Debug("end");
                return View(model);
            }
            catch (Exception x)
            {
                // Any exception, including one raised while reading the current license, is logged
                // and ends on the Error view.
                MvcApplication.logger.Error(x);
                return View("Error");
            }
        }

        ///
        /// Register Upload Page - Upload License Page
        ///
        /// Upload License Model
        ///
        /// Returns View
        ///
        [HttpPost]
        public ActionResult UploadLicense(UploadLicenseModel model)
        {
            // The POST repeats the LicenseUploadingIsEnabled gate because a post can reach this
            // action without passing through the GET page.
            try
            {
                if (!model.Menu.LicenseUploadingIsEnabled)
                    return View("Error");

                // act picks the step: "upload" validates a file and stages it in Session, "fix"
                // applies the staged XML and redirects, and any other value, null included, throws
                // ArgumentException, which the catch below turns into the Error view.
                switch (model.act)
                {
                    case "upload":
                        MvcApplication.logger.Debug("start Upload");
                        // The key has to match the name of the file input in the form; when no
                        // such input was posted the lookup yields null.
                        var file = Request.Files["uploadLicenseFile"];
                        // Four checks run in order and the first failure returns: a non-empty
                        // file, well-formed XML, a License that parses and is not IsInvalid, and
                        // ValidLicenseManager(false). A file field posted with no file selected
                        // arrives with ContentLength 0 and is treated like no file.
                        if (file == null || file.ContentLength == 0)
                        {
                            this.ModelState.AddModelError(
                                "", IRResource.FileNotUploadedMessage);
                            // Every failure branch resets the same three fields: the current
                            // license is reloaded, nothing is set as uploaded and FileHasUploaded
                            // is false, so a rejected file never leaves the page in the uploaded
                            // state.
                            model.CurrentLicenseInfo = new License(cm);
                            model.UploadLicenseInfo = null;
                            model.FileHasUploaded = false;
                            return View(model);
                        }

                        XDocumentEx tryLoadedXDoc;
                        // TryLoad reads the uploaded stream; malformed XML gets the MSG_REGEX
                        // message formatted with the File label.
                        if (!XDocumentEx.TryLoad(file.InputStream, out tryLoadedXDoc))
                        {
                            this.ModelState.AddModelError
                                ("", string.Format(
                                    IRResource.MSG_REGEX, IRResource.File));
                            model.CurrentLicenseInfo = new License(cm);
                            model.UploadLicenseInfo = null;
                            model.FileHasUploaded = false;
                            return View(model);
                        }

                        License newLicense;
                        // A document that is XML but not a usable license gets the same message as
                        // malformed XML, so the message alone does not tell the two cases apart.
                        if (!License.TryParse(tryLoadedXDoc, out newLicense)
                            || newLicense.IsInvalid)
                        {
                            this.ModelState.AddModelError
                                ("", string.Format(
                                    IRResource.MSG_REGEX, IRResource.File));
                            model.CurrentLicenseInfo = new License(cm);
                            model.UploadLicenseInfo = null;
                            model.FileHasUploaded = false;
                            return View(model);
                        }

                        // For this check the message text is the resource whose key is the
                        // license's ErrorCDValidLicense code, so each rejection reason maps to its
                        // own resource entry.
                        if (!newLicense.LicenseBase.ValidLicenseManager(false))
                        {
                            this.ModelState.AddModelError(
                                "",
                                IRResource.ResourceManager.GetString(
                                    newLicense.LicenseBase.ErrorCDValidLicense));
                            model.CurrentLicenseInfo = new License(cm);
                            model.UploadLicenseInfo = null;
                            model.FileHasUploaded = false;
                            return View(model);
                        }

                        // Reached only when all four checks pass; the document is kept as its XML
                        // string, which is what the "fix" step later parses.
                        Session.Add(UploadedLicenseSessionKey, tryLoadedXDoc.ToString());
                        model.CurrentLicenseInfo = new License(cm);
                        model.UploadLicenseInfo = newLicense;
                        // The model now carries both the current and the staged license with
                        // FileHasUploaded true; the break then leads to the View(model) return
                        // after the switch.
                        model.FileHasUploaded = true;

                        // Finish -> << Class >> UploadLicense_Post_Upload
                        MvcApplication.logger.Debug("end Upload");
                        break;
                    case "fix":
                        MvcApplication.logger.Debug("start Update");
                        // A null value means nothing was staged in this session, or the GET page
                        // removed it.
                        var xml = Session[UploadedLicenseSessionKey];
                        if (xml == null)
                        {
                            this.ModelState.AddModelError(
                                "", IRResource.FileNotUploadedMessage);
                            model.CurrentLicenseInfo = new License(cm);
                            model.UploadLicenseInfo = null;
                            model.FileHasUploaded = false;
                            return View(model);
                        }

                        // The staged string was already validated in the "upload" step, so it is
                        // parsed directly and passed to the License constructor rather than
                        // through TryParse.
                        var xDoc = XDocument.Parse(xml.ToString());
                        var newLicense_ = new License(xDoc);

                        // How the new license takes effect depends on its content: one with an
                        // Expiration or a Strage above zero is saved as a whole document through
                        // License.Save, otherwise its XLicense is passed to ActivateLicense. For
                        // example, Expiration null with Strage 0 goes to ActivateLicense, while
                        // Strage 10 goes to Save.
                        if (newLicense_.LicenseBase.Expiration != null
                            || newLicense_.LicenseBase.Strage > 0)
                        {
                            License.Save(xDoc);
                        }
                        else
                        {
                            newLicense_.LicenseBase.ActivateLicense(newLicense_.LicenseBase.XLicense);
                        }

                        MvcApplication.logger.Debug("end Update");
                        // After applying the license the user is sent to the Details action with
                        // Manage set to license; param1 and param2 are passed as the fixed strings
                        // shown.
                        return RedirectToAction("Details",
                            new
                            {
                                Manage = SystemModel.Manage.license,
                                param1 = "temp",
                                param2 = "0"
                            });
                    // Any act value other than the two handled above ends here.
                    default:
                        throw new ArgumentException
                            ("value is invalid", "act");
                }

                // Only a successful "upload" reaches this return; every other path has already
                // returned or thrown.
                return View(model);
            }
            catch (Exception x)
            {
                // Errors from either step, including the ArgumentException from the default case,
                // are logged with the host name; the finally then disposes cm after whichever
                // return ran.
                MvcApplication.logger.Error(Request.UserHostName, x);
                return View("Error");
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        ///
        /// View Application Log Information Screen
        ///
        /// OperationLogModel
        ///
        /// Returns a view of the search template
        ///
        public ActionResult OperationLog()
        {
            // The model is created outside the try so the catch can still return it with the error
            // in ModelState.
            OperationLogModel model = new OperationLogModel();

            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");

                // ページング一覧情報生成
                model.PageData = new PageIndexModel(cm);
                // Only these column names are accepted for sorting, and the first load orders by
                // LOG_TIME ascending, so the oldest entries come first.
                model.PageData.SetSpecificSortableColumns(new string[]
                {
                    "LOG_TIME", "OPERATION_TYPE", "OPERATION_CONTENT",
                    "APP_TYPE", "DEVICE_TYPE", "USER_ID", "USER_NAME",
                    "TERM_ID", "PHYSICAL_ID", "TERM_NAME", "APP_VERSION",
                    "CLIENT_HOST_NAME", "CLIENT_IP_ADDRESS", "BROWSER_NAME"
                });
                model.PageData.DefaultSortColumn = "LOG_TIME";
                model.PageData.DefaultSortDirection = "ASC";

                // FreeDrawOnly is read from a new LicenseManager on each request.
                var lm = new Wellarix.Standard.Util.LicenseManager();

                // レンダリングコードだけ期間ライセンス対応済み
                // 許諾状態に応じてファイル操作できる権限の場合はオフ
                if (lm.FreeDrawOnly)
                {
                    // With FreeDrawOnly set, the Designer app-type filter and the iPad and Windows
                    // device-type filters are forced to false before the query runs.
                    model.whereData.SearchChild.AppTypeDesigner = false;
                    model.whereData.SearchChild.DeviceTypeiPad = false;
                    model.whereData.SearchChild.DeviceTypeWindows = false;
                }

                // The same flag is put on the model so the view receives it.
                model.IsFreeDrawOnly = lm.FreeDrawOnly;

                // 一覧取得
                model.OperationLogList = sr.GetOperationLog(model.whereData, model.PageData);

                // The list query above reads whereData, so it has to run after the FreeDrawOnly
                // changes; the download limit from ConMasUtility is then added for the view.
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                // 検索画面表示
                return View(model);
            }
            catch (Exception x)
            {
                // The ModelState key embeds the exception message, and the view is returned with
                // the model as far as it was filled, for example with PageData set but no list if
                // the query threw.
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        ///
        /// View Application Log Information Screen
        ///
        /// OperationLogModel
        ///
        /// Returns a view of the search template
        ///
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult OperationLog(OperationLogModel model)
        {
            // The POST branches on ActionCommonType: a CSV export returns a file, a new search
            // starts a fresh PageIndexModel, and any other type keeps the posted paging state
            // before UpdatePage applies the requested page.
            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");

                // 処理種別に応じて、処理分岐する。
                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    // The CSV branch returns before the paging update and the FreeDrawOnly changes
                    // below, so the file is built from whereData and PageData exactly as posted;
                    // the download name goes through RFC3986Uri.EscapeDataString.
                    return File(
                        sr.GetOperationLogCsvFilePath(model.whereData, model.PageData),
                        "text/csv",
                        RFC3986Uri.EscapeDataString(
                            "operationLog.csv"));
                }
                
                // ページングを制御のロジックが変わるので
                // PageIndexRowCountChangingからの
                // 遷移の場合インスタンスを新規作成する。
                if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    // ページング一覧情報生成
                    model.PageData = new PageIndexModel(cm);
                }

                // pageIndexを受け取ってページング処理
                model.PageData.UpdatePage(cm);

                // From here the flow matches the GET action: the restricted filters are cleared,
                // IsFreeDrawOnly is set, the list is queried and the download limit is read.
                var lm = new Wellarix.Standard.Util.LicenseManager();

                // レンダリングコードだけ期間ライセンス対応済み
                // 許諾状態に応じてファイル操作できる権限の場合はオフ
                if (lm.FreeDrawOnly)
                {
                    model.whereData.SearchChild.AppTypeDesigner = false;
                    model.whereData.SearchChild.DeviceTypeiPad = false;
                    model.whereData.SearchChild.DeviceTypeWindows = false;
                }

                model.IsFreeDrawOnly = lm.FreeDrawOnly;

                // 一覧取得
                model.OperationLogList = sr.GetOperationLog(model.whereData, model.PageData);

                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                // 検索画面表示
                return View(model);
            }
            catch (Exception x)
            {
                // Same handling as the GET action: the message goes into ModelState and the posted
                // model is returned with whatever was filled before the failure.
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Operation log deletion confirmation (input) screen
        /// </summary>    
        /// <returns></returns>
        public ActionResult DeleteOperationLog()
        {
            // Shows the empty deletion form; nothing is read or deleted on this GET.
            DeleteOperationLogModel model = new DeleteOperationLogModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Operation log deletion completed screen
        /// </summary>    
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteOperationLog(DeleteOperationLogModel model)
        {
            //入力チェック
            if (!ModelState.IsValid)
            {
                // When the posted model fails validation the form is shown again with its errors
                // and no deletion is attempted.
                return View(model);
            }

            try
            {
                MvcApplication.logger.Debug("Start");

                // Logs are deleted by sr according to DeleteDays, and the result is shown on this
                // same view, which doubles as the completion screen.
                model.DeleteResult = sr.DeleteOperationLog(model.DeleteDays);

                return View(model);
            }
            catch (Exception e)
            {
                // A failed deletion shows the error on the same view with the posted DeleteDays
                // kept.
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }


        ///
        /// View Form Operation Log Screen
        ///
        /// DefinitionFormOperationLogModel
        ///
        /// Returns a view of the search template
        ///
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DefinitionFormOperationLog()
        {
            // Same paging setup as OperationLog but with no FreeDrawOnly adjustment of the
            // filters; this action is marked with UnavailableFreeDrawOnlyFilter instead.
            DefinitionFormOperationLogModel model = new DefinitionFormOperationLogModel();

            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");
                // ページング一覧情報生成
                model.PageData = new PageIndexModel(cm);
                // Sorting is limited to these five columns, with LOG_TIME ascending as the
                // starting order.
                model.PageData.SetSpecificSortableColumns(new string[]
                {
                    "LOG_TIME", "LOG_TYPE", "FORMID", "FORMNAME", "USER_ID"
                });
                model.PageData.DefaultSortColumn = "LOG_TIME";
                model.PageData.DefaultSortDirection = "ASC";

                // 一覧取得
                model.OperationLogList = sr.GetDefinitionFormOperationLog(
                    model.whereData, model.PageData);

                // The download limit is added after the list so the view has both.
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                // 検索画面表示
                return View(model);
            }
            catch (Exception x)
            {
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        ///
        /// View Form Operation Log Screen
        ///
        /// DefinitionFormOperationLogModel
        ///
        /// Returns a view of the search template
        ///
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        [HttpPost]
        public ActionResult DefinitionFormOperationLog
            (DefinitionFormOperationLogModel model)
        {
            // Follows the operation-log POST: CSV export first, then a fresh PageIndexModel for a
            // new search, otherwise the posted paging state is updated before the list is queried.
            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");

                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    // The CSV is built from the posted whereData and PageData and downloaded as
                    // definitionFormOperationLog.csv.
                    return File(
                        sr.GetDefinitionFormOperationCsvPath(
                            model.whereData, model.PageData),
                        "text/csv",
                        RFC3986Uri.EscapeDataString(
                            "definitionFormOperationLog.csv"));
                }

                // ページングを制御のロジックが変わるので
                // PageIndexRowCountChangingからの
                // 遷移の場合インスタンスを新規作成する。
                if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    // ページング一覧情報生成
                    model.PageData = new PageIndexModel(cm);
                }

                // pageIndexを受け取ってページング処理
                model.PageData.UpdatePage(cm);

                // 一覧取得
                model.OperationLogList = sr.GetDefinitionFormOperationLog(
                    model.whereData, model.PageData);

                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                // 検索画面表示
                return View(model);
            }
            catch (Exception x)
            {
                // On failure the posted model is returned with the message in ModelState.
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Form Operation log deletion confirmation (input) screen
        /// </summary>    
        /// <returns></returns>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DeleteDefinitionFormOperationLog()
        {
            // Shows the blank deletion form for definition-form logs; nothing is deleted on this
            // GET.
            DeleteDefinitionFormOperationLogModel model = new DeleteDefinitionFormOperationLogModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Form Operation log deletion completed screen
        /// </summary>    
        /// <returns></returns>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DeleteDefinitionFormOperationLog
            (DeleteDefinitionFormOperationLogModel model)
        {
            //入力チェック
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            try
            {
                MvcApplication.logger.Debug("Start");

                // Reached only when ModelState is valid; DeleteDays goes to sr and the result is
                // shown on the same view.
                model.DeleteResult = sr.DeleteDefinitionFormOperationLog(model.DeleteDays);

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }


        ///
        /// View Input Report Operation Log Screen
        ///
        /// InputReportOperationLogModel
        ///
        /// Returns a view of the search template
        ///
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult InputReportOperationLog()
        {
            // Input-report logs use the same paging setup as the other log screens.
            InputReportOperationLogModel model = new InputReportOperationLogModel();

            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");
                // ページング一覧情報生成
                model.PageData = new PageIndexModel(cm);
                // Adds AUTONUMBERINGVALUE and AUTONUMBERINGMESSAGE to the five columns the
                // definition-form log allows, with LOG_TIME ascending as the starting order.
                model.PageData.SetSpecificSortableColumns(new string[]
                {
                    "LOG_TIME", "LOG_TYPE", "FORMID", "FORMNAME", "USER_ID",
                    "AUTONUMBERINGVALUE", "AUTONUMBERINGMESSAGE"
                });
                model.PageData.DefaultSortColumn = "LOG_TIME";
                model.PageData.DefaultSortDirection = "ASC";

                // 一覧取得
                model.OperationLogList = sr.GetInputReportOperationLog(
                    model.whereData, model.PageData);

                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                // 検索画面表示
                return View(model);
            }
            catch (Exception x)
            {
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        ///
        /// View Input Report Operation Log Screen
        ///
        /// InputReportOperationLogModel
        ///
        /// Returns a view of the search template
        ///
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult InputReportOperationLog(
            InputReportOperationLogModel model)
        {
            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");

                // Same three-way branch as the other log POSTs; a CSV request returns
                // inputReportOperationLog.csv built from the posted filters.
                if (model.ActionCommonType == ModelBase.ActionConMasType.CsvType)
                {
                    return File(
                        sr.GetInputReportOperationCsvPath(
                            model.whereData, model.PageData),
                        "text/csv",
                        RFC3986Uri.EscapeDataString(
                            "inputReportOperationLog.csv"));
                }

                // ページングを制御のロジックが変わるので
                // PageIndexRowCountChangingからの
                // 遷移の場合インスタンスを新規作成する。
                if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    // ページング一覧情報生成
                    model.PageData = new PageIndexModel(cm);
                }

                // pageIndexを受け取ってページング処理
                model.PageData.UpdatePage(cm);

                // 一覧取得
                model.OperationLogList = sr.GetInputReportOperationLog(
                    model.whereData, model.PageData);

                // The list is queried after the paging update so the requested page and sort are
                // used.
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(cm);

                // 検索画面表示
                return View(model);
            }
            catch (Exception x)
            {
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Operation log deletion confirmation (input) screen
        /// </summary>    
        /// <returns></returns>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DeleteInputReportOperationLog()
        {
            // Shows the blank deletion form for input-report logs; nothing is deleted on this GET.
            DeleteInputReportOperationLogModel model = new DeleteInputReportOperationLogModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Operation log deletion completed screen
        /// </summary>    
        /// <returns></returns>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DeleteInputReportOperationLog
            (DeleteInputReportOperationLogModel model)
        {
            //入力チェック
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            try
            {
                MvcApplication.logger.Debug("Start");

                // Reached only when ModelState is valid; deletion uses DeleteDays and the result
                // is shown on the same view.
                model.DeleteResult = sr.DeleteInputReportOperationLog(model.DeleteDays);

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Custom master maintenance Screen
        /// </summary>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        /// <returns></returns>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult CustomMasterMaintenance()
        {
            // Both role checks must pass, IsDataManageDelete and
            // IsCustomTableRoleMentenance(null); otherwise the user is redirected to Index. They
            // run before the try, so an exception from either is not caught here.
            if (!new GroupRoleManager().IsDataManageDelete()
                || !Models.Common.IsCustomTableRoleMentenance(null))
            {
                return RedirectToAction("Index");
            }

            CustomMasterMaintenanceModel model = new CustomMasterMaintenanceModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// Custom master maintenance Screen
        /// </summary>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult CustomMasterMaintenance(CustomMasterMaintenanceModel model)
        {
            // The POST repeats both role checks because it can be posted directly, and runs them
            // before validation so a post without those roles goes no further than the redirect.
            if (!new GroupRoleManager().IsDataManageDelete()
                || !Models.Common.IsCustomTableRoleMentenance(null))
            {
                return RedirectToAction("Index");
            }

            //入力チェック
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            try
            {
                MvcApplication.logger.Debug("Start");

                // The repository is built with cm, which the finally disposes once the view result
                // has been produced.
                CustomMasterRepository cr = new CustomMasterRepository(cm);

                // DeleteType "all" removes every record and "days" removes by DeleteDays; any
                // other value matches no case, so nothing is deleted and DeleteResult is not set
                // here.
                switch (model.DeleteType)
                {
                    // "キー付き・キー無し一覧表示"を全件消去
                    case "all":
                        model.DeleteResult = cr.DeleteAllCustomRecordDelete();
                        break;

                    // "キー付き・キー無し一覧表示"を更新日日で選択消去
                    case "days":
                        model.DeleteResult = cr.DeleteCustomRecordDelete(model.DeleteDays);
                        break;
                }

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        ///
        /// 入力部品（音声入力）定型文入力画面
        ///
        /// VoiceCommonGrammarModel
        ///
        /// Returns a view of the search template
        ///
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult VoiceCommonGrammar()
        {
            // Loads the common phrase list for voice input through AmiVoice.
            VoiceCommonGrammarModel model = new VoiceCommonGrammarModel();

            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");

                AmiVoice voice = new AmiVoice(cm);

                model.VoiceCommonList = voice.GetCommonGrammar();

                MvcApplication.logger.Debug("End");

                return View(model);
            }
            catch (Exception x)
            {
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        ///
        /// 入力部品（音声入力）定型文入力画面
        ///
        /// VoiceCommonGrammarModel
        ///
        /// Returns a view of the search template
        ///
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult VoiceCommonGrammar(VoiceCommonGrammarModel model)
        {
            try
            {
                // Start -> <<class>>.<<function>>
                MvcApplication.logger.Debug("Start");

                // 音声認識定型文の更新

                AmiVoice voice = new AmiVoice(cm);
                // The whole posted list is saved with the ID of the signed-in user, looked up from
                // the identity name.
                voice.SaveCommonGrammar(model.VoiceCommonList
                    , Common.GetUserID(HttpContext.User.Identity.Name));

                MvcApplication.logger.Debug("End");

                // After saving, the browser is redirected to the GET action so the page reloads
                // the stored list and a refresh does not post again.
                return RedirectToAction("VoiceCommonGrammar");
            }
            catch (Exception x)
            {
                ModelState.AddModelError("error:" + x.Message, x);
                MvcApplication.logger.Error(x);
                // On failure the posted list is shown again with the error, so the user's edits
                // stay on screen.
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// バックアップしたファイルの一覧を表示します。
        /// GET: /System/BackupFile?type={0|1}
        /// </summary>
        /// <param name="type">バックアップの種類を指定します。</param>
        /// <param name="pageNo">ページ番号</param>
        /// <param name="pageSize">1ページあたりの行数</param>
        /// <param name="searchText">検索文字列</param>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult BackupFile(BackupFileType type,
            int pageNo = 1,
            int pageSize = 20,
            string searchText = null)
        {
            // Lists one page of backup files of the given type; pageNo, pageSize and searchText
            // default to 1, 20 and null when absent from the query.
            BackupFilesIndexModel model = new BackupFilesIndexModel();

            try
            {
                MvcApplication.logger.Debug("Start");

                // A type value that binds but names no enum member, such as a number outside
                // BackupFileType, gets a 404.
                if (!Enum.IsDefined(typeof(BackupFileType), type))
                    return HttpNotFound();

                // Listing requires the system-setting read permission; without it the RoleError
                // view is shown.
                GroupRoleManager groupRoleManager = new GroupRoleManager();

                // データ管理 - システム設定 管理が有効か調べる
                if (!groupRoleManager.IsSystemSettingRead())
                    return View("RoleError");

                // Log and Image each have their own menu switch; a defined type that matches
                // neither case passes without a menu check.
                switch (type)
                {
                    case BackupFileType.Log:
                        // ログ取得旧バージョン管理が利用可能か調べる
                        if (!model.Menu.BackupLogIsEnabled)
                            return View("Error");
                        break;

                    case BackupFileType.Image:
                        // 図面取得旧バージョン管理が利用可能か調べる
                        if (!model.Menu.BackupImageIsEnabled)
                            return View("Error");
                        break;
                }

                model.Type = type;

                model.SearchText = searchText;

                // Delete permission is checked separately and passed to the view through the
                // model.
                model.HasPermissionToDelete = groupRoleManager.IsSystemSettingDelete();

                // Pagination is computed before the files are fetched so an out-of-range page can
                // be caught first.
                model.Page = sr.GetBackupFilesPagination(type, pageNo, pageSize, searchText);

                // When pageNo is out of range the user is redirected to this action with only
                // type, so page, size and search fall back to 1, 20 and null; for example pageNo=9
                // when the search yields 3 pages returns to page 1 with no search text.
                if (model.Page.PageNoIsOutOfBounds)
                    return RedirectToAction(actionName: null, routeValues:
                        new { type = type });

                // Files are fetched with the same four arguments as the pagination so the list and
                // the page numbers agree.
                model.Files = sr.FindBackupFiles(type, pageNo, pageSize, searchText);

                MvcApplication.logger.Debug("End");

                return View(model);
            }
            catch (Exception e)
            {
                // On failure the list view is returned with the exception recorded under the key
                // "exception".
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("exception", e);
                return View(model);
            }
        }
        
        /// <summary>
        /// 指定されたバックアップファイルをダウンロードします。
        /// GET: /System/DownloadBackupFile?type={0|1}&fileName=/A1/SyncBackupFiles/log/20150115181500.log.zip
        /// </summary>
        /// <param name="type">バックアップの種類を指定します。</param>
        /// <param name="fileName">ファイル名を指定します。</param>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DownloadBackupFile(BackupFileType type, string fileName)
        {
            // Sends one backup file after the same type and read-permission checks as the listing.
            try
            {
                MvcApplication.logger.Debug("Start");

                if (!Enum.IsDefined(typeof(BackupFileType), type))
                    return HttpNotFound();

                GroupRoleManager groupRoleManager = new GroupRoleManager();

                // データ管理 - システム設定 管理が有効か調べる
                if (!groupRoleManager.IsSystemSettingRead())
                    return View("RoleError");

                // The file is looked up by type and the fileName query value.
                BackupFile file = sr.GetBackupFile(type, fileName);

                MvcApplication.logger.Debug("End");

                // Path, content type and download name all come from the BackupFile that sr
                // returned.
                return File(file.FilePath,
                    file.ContentType, file.FileDownloadName);
            }
            catch (Exception e)
            {
                // Any failure is logged and ends on the Error view.
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("exception", e);
                return View("Error");
            }
        }

        /// <summary>
        /// 指定されたバックアップファイルをzipでダウンロードします。
        /// GET: /System/DownloadBackupFiles?type={0|1}&pageNo={1}&pageSize={2}&searchText={3}
        /// </summary>
        /// <param name="type">バックアップの種類を指定します。</param>
        /// <param name="pageNo">ページ番号</param>
        /// <param name="pageSize">1ページあたりの行数</param>
        /// <param name="searchText">検索文字列</param>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DownloadBackupFiles(BackupFileType type,
            int pageNo = 1,
            int pageSize = 20,
            string searchText = null)
        {
            // Packs the files of one listing page into a single zip after the same type and
            // read-permission checks.
            try
            {
                MvcApplication.logger.Debug("Start");

                if (!Enum.IsDefined(typeof(BackupFileType), type))
                    return HttpNotFound();

                GroupRoleManager groupRoleManager = new GroupRoleManager();

                // データ管理 - システム設定 管理が有効か調べる
                if (!groupRoleManager.IsSystemSettingRead())
                    return View("RoleError");

                // Called with the same arguments as BackupFile uses, so the archive holds the
                // files of the page the user sees, at most 20 with the default page size.
                IList<BackupFile> files =
                    sr.FindBackupFiles(type, pageNo, pageSize, searchText);

                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    // 圧縮を無効化
                    zip.CompressionLevel = Ionic.Zlib.CompressionLevel.None;

                    // Each entry is named by FileDownloadName and filled from FileBinaryData.
                    foreach (BackupFile backupFile in files)
                        zip.AddEntry(backupFile.FileDownloadName, backupFile.FileBinaryData);

                    // The archive name is the type name, an underscore, the server's local time as
                    // yyyyMMddHHmmss and ".zip", for example "Log_" followed by fourteen digits.
                    String zipName = type.ToString() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip";
                    MvcApplication.logger.Debug("End");

                    // The archive and its name are returned as a ZipFileResult.
                    return new ZipFileResult(zip, zipName);
                }

            }
            catch (Exception e)
            {
                // Any failure is logged and ends on the Error view.
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("exception", e);
                return View("Error");
            }
        }

        /// <summary>
        /// バックアップファイルを削除します。
        /// POST: /System/DeleteBackupFile
        /// </summary>
        /// <returns></returns>
        /// <remarks>Only off provision of the use of the product or regardless of the value of free renditions license only</remarks>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter()]
        public ActionResult DeleteBackupFile([Bind(Include = "Type, PageNo, PageSize, SearchText, FileNames")] BackupFilesDeleteModel model)
        {
            // Bind Include limits binding to Type, PageNo, PageSize, SearchText and FileNames, so
            // no other model property is taken from the post.
            try
            {
                MvcApplication.logger.Debug("Start");

                if (!Enum.IsDefined(typeof(BackupFileType), model.Type))
                    return HttpNotFound();

                // Deleting needs the system-setting delete permission, not just read.
                GroupRoleManager groupRoleManager = new GroupRoleManager();

                // データ管理 - システム設定 削除が有効か調べる
                if (!groupRoleManager.IsSystemSettingDelete())
                    return View("RoleError");

                // sr returns the names it could not delete; an empty list means every requested
                // file was removed.
                IList<string> deleteErrorFiles = sr.DeleteBackupFile(model.Type, model.FileNames);

                // The failed names go into TempData only when there are any, so they survive the
                // redirect and are available to the next request.
                if (deleteErrorFiles.Any())
                    TempData["DeleteErrorFiles"] = deleteErrorFiles;

                MvcApplication.logger.Debug("End");

                // Redirects back to the listing with the route values the model builds from the
                // bound fields.
                return RedirectToAction("BackupFile", model.IndexRouteValues);
            }
            catch (Exception e)
            {
                // Any failure is logged and ends on the Error view rather than the listing.
                MvcApplication.logger.Error(e);
                ModelState.AddModelError("exception", e);
                return View("Error");
            }
        }
    }
}
