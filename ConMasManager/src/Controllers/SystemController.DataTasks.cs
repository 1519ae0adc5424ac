/*
 * Serves the system administration screens: editing common settings, uploading files for direct
 * data input, downloading data output, listing and editing tasks, managing document locks and
 * showing license usage. Most actions follow one pattern: log "Start", build a view model whose
 * dropdowns come from SelectListData over cm, hand the work to sr or to a Biz class, and on an
 * exception log the client host name, add a model error and re-render. A finally block then
 * disposes cm when it is non-null. The data output actions first check the role_mst_read flag and
 * that the requested type is a defined DATA_OUTPUT_TYPE member. The data input POST dispatches on
 * the chosen input type and turns the returned XML into result rows.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using ConMasManager.Models;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;

namespace ConMasManager.Controllers
{
  /// <summary>
  /// システムコントローラー
  /// </summary>
  public partial class SystemController : Controller
  {
    /// <summary>
    /// Saves an edited common-master row. It updates only when both ModelState and
    /// sr.ValidSystemComEditModel accept the model, then redirects to DetailsCom for the same
    /// com_id. Otherwise it re-renders the partial view with the validator's error attached.
    /// </summary>
    [HttpPost]
    [ValidateAntiForgeryToken]
    public ActionResult EditCom(SystemComEditModel model)
    {
      // key and message are passed by ref so the validator can report which field failed and why.
      // When ModelState is already invalid, the && short-circuits, the validator is not called,
      // and both values stay empty.
      var key = string.Empty;
      var message = string.Empty;

      if (ModelState.IsValid && sr.ValidSystemComEditModel(model, ref key, ref message))
      {
        try
        {
          MvcApplication.logger.Debug("Start");

          // The signed-in user's ID, resolved from the login name, is passed to the update
          // together with the model.
          sr.UpdateCom(model, Common.GetUserID(User.Identity.Name));

          ViewBag.Message = string.Format(IRResources.IRResource.MSG_UPDATE_SUCCESS, IRResources.IRResource.mstCommon);
          return RedirectToAction("DetailsCom", new { id = model.mst_common.com_id });
        }
        catch (Exception ex)
        {
          // The failure is logged against the client's host name, and the same partial view is
          // returned with a generic update-failed message.
          MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

          ModelState.AddModelError("", string.Format(IRResources.IRResource.MSG_UPDATE_FAILUED, IRResources.IRResource.mstCommon));
          return PartialView(model);
        }
        finally
        {
          if (null != cm)
          {
            cm.Dispose();
          }
        }
      }
      else
      {
        // Validation failed, so the locale dropdown is rebuilt for the re-rendered partial view
        // before the validator's key and message are added as a model error.
        SelectListData data = new SelectListData(cm);
        var list = data.GetList(SelectListData.Target.LOCALE, true);
        model.mst_common.localeList = new SelectListEx(list, "Value", "Text");

        ModelState.AddModelError(key, message);
        return PartialView(model);
      }
    }

    /// <summary>
    /// 直接連携APIのデータ入力画面
    /// </summary>
    /// <returns></returns>
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult DataInput()
    {
      // The model is created before the try block so that the catch block can still render the
      // view with it.
      SystemDataInputModel model = new SystemDataInputModel();
      try
      {
        MvcApplication.logger.Debug("Start");
        // Fills the three dropdowns and their defaults; any exception while doing so is logged,
        // and the view is shown with a server error.
        MakeDataInputModel(model);
        return View(model);
      } 
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return View(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// データ入力画面モデルの作成
    /// </summary>
    /// <param name="model"></param>
    private void MakeDataInputModel(SystemDataInputModel model)
    {
      // Fills the input-type, file-type and encoding dropdowns and sets each selected value from
      // the common master. Because it overwrites model.DataInputType, model.type and
      // model.encoding, every call after a POST replaces the user's choices with these defaults.
      // Exceptions are rethrown to the calling action's catch.
      try
      {
        SelectListData data = new SelectListData(cm);
        string locale = Common.getLocal(Session);

        // データ入力種別
        var dataInputTypeList = data.GetList(typeof(DataInputTypeOptions), false);
        // First() throws InvalidOperationException when DEFAULT_DATA_INPUT_TYPE has no row; the
        // exception reaches the caller through the catch below.
        model.DataInputType = Common.GetMstCommon("DEFAULT_DATA_INPUT_TYPE").First().com_value;
        model.DataInputTypeList = new SelectListEx(dataInputTypeList, "Value", "Text", model.DataInputType);

        // ファイルタイプ
        var fileTypeList = data.GetList(typeof(FileTypeOptions), false);
        model.type = Common.GetMstCommon("DEFAULT_FILE_TYPE").First().com_value;   // 初期表示用
        model.FileTypeList = new SelectListEx(fileTypeList, "Value", "Text", model.type);

        // エンコード
        // データ出力と共用
        var encodingList = data.GetList(SelectListData.Target.ENCODING_TYPE, true);
        // The ENCODING default is looked up for the session locale, so two users with different
        // locales can see different preselected encodings.
        model.encoding = Common.GetMstCommon("ENCODING", "", "", locale).First().com_value;   // 初期表示用
        model.EncodingList = new SelectListEx(encodingList, "Value", "Text", model.encoding);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// 直接連携APIのデータ入力画面[アップロード]
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    [HttpPost]
    [ValidateAntiForgeryToken]
    [UnavailableFreeDrawOnlyFilter]  // データ入力はフリー作図の場合クリックできないが、URLから知らされると使用できてしまう。そこをはじくための処理
    public ActionResult DataInput(SystemDataInputModel model)
    {
      // When ModelState is invalid, the request skips to the end and the view is re-rendered with
      // defaults, without reading the upload.
      if (ModelState.IsValid)
      {
        try
        {
          MvcApplication.logger.Debug("Start");
          // Only the first posted file is checked for presence and non-zero length. The Biz
          // classes later read the request through the ConMasHttpContext built below. Each early
          // return rebuilds the dropdowns first, so the view can render.
          if (Request.Files == null || Request.Files.Count == 0 || Request.Files[0].ContentLength <= 0)
          {
            MakeDataInputModel(model);
            ModelState.AddModelError("", IRResources.IRResource.DataInputNoFileMessage);
            return View(model);
          }

          // The checks run in a fixed order (file, then input type, then file type), so only the
          // first missing item is reported.
          if (string.IsNullOrEmpty(model.DataInputType))
          {
            MakeDataInputModel(model);
            ModelState.AddModelError("", IRResources.IRResource.DataInputNoInputTypeMessage);
            return View(model);
          }

          if (string.IsNullOrEmpty(model.type))
          {
            MakeDataInputModel(model);
            ModelState.AddModelError("", IRResources.IRResource.DataInputNoFileTypeMessage);
            return View(model);
          }

          XElement ret = null;

          // The user's info, built from the user ID and the session locale, is wrapped together
          // with the HttpApplication's context into the ConMasHttpContext that every Regist call
          // receives.
          UserInfo ui = Common.GetUserInfo(Common.GetUserID(User.Identity.Name),
                                                      Common.getLocal(Session));
          HttpApplication context = HttpContext.GetService(typeof(System.Web.HttpApplication)) as System.Web.HttpApplication;
          ConMasHttpContext cHttpContext = new ConMasHttpContext(context.Context, ui);

          // The connection is opened once, before dispatch; whichever Biz object is created is
          // initialized with the same cm and so works on this open connection.
          cm.GetConnection().Open();

          // データ入力APIを呼び出す
          if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistUser.ToString())
          {
            UserBiz userBiz = new UserBiz();
            userBiz.Initialize(cm);
            ret = userBiz.Regist(cHttpContext, true);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistGroup.ToString())
          {
            GroupBiz groupBiz = new GroupBiz();
            groupBiz.Initialize(cm);
            ret = groupBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistGroupAffiliation.ToString())
          {
            GroupAffiliationBiz groupAffiliationBiz = new GroupAffiliationBiz();
            groupAffiliationBiz.Initialize(cm);
            ret = groupAffiliationBiz.Regist(cHttpContext, true);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistDefenitionLabelMaster.ToString())
          {
            DefinitionLabelMasterBiz definitionLabelMasterBiz = new DefinitionLabelMasterBiz();
            definitionLabelMasterBiz.Initialize(cm);
            ret = definitionLabelMasterBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistReportLabelMaster.ToString())
          {
            ReportLabelMasterBiz reportLabelMasterBiz = new ReportLabelMasterBiz();
            reportLabelMasterBiz.Initialize(cm);
            ret = reportLabelMasterBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistCommon.ToString())
          {
            CommonBiz commonBiz = new CommonBiz();
            commonBiz.Initialize(cm);
            ret =commonBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistDefenitionLabel.ToString())
          {
            DefinitionLabelBiz definitionLabelBiz = new DefinitionLabelBiz();
            definitionLabelBiz.Initialize(cm);
            ret = definitionLabelBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistReportLabelDefenition.ToString())
          {
            ReportLabelDefinitionBiz reportLabelDefinitionBiz = new ReportLabelDefinitionBiz();
            reportLabelDefinitionBiz.Initialize(cm);
            ret = reportLabelDefinitionBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistReportLabel.ToString())
          {
            ReportLabelBiz reportLabelBiz = new ReportLabelBiz();
            reportLabelBiz.Initialize(cm);
            ret = reportLabelBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistDefenitionReference.ToString())
          {
            DefinitionReferenceBiz definitionReferenceBiz = new DefinitionReferenceBiz();
            definitionReferenceBiz.Initialize(cm);
            ret = definitionReferenceBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistReportReference.ToString())
          {
            ReportReferenceBiz reportReferenceBiz = new ReportReferenceBiz();
            reportReferenceBiz.Initialize(cm);
            ret = reportReferenceBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistReference.ToString())
          {
            ReferenceBiz referenceBiz = new ReferenceBiz();
            referenceBiz.Initialize(cm);
            ret = referenceBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.UpdateSelectItem.ToString())
          {
            SelectItemBiz selectItemBiz = new SelectItemBiz();
            selectItemBiz.Initialize(cm);
            ret = selectItemBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistDefinitionRole.ToString())
          {
            DefinitionRoleBiz definitionRoleBiz = new DefinitionRoleBiz();
            definitionRoleBiz.Initialize(cm);
            ret = definitionRoleBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistReportRole.ToString())
          {
            ReportRoleBiz reportRoleBiz = new ReportRoleBiz();
            reportRoleBiz.Initialize(cm);
            ret = reportRoleBiz.Regist(cHttpContext);
          }
          else if (model.DataInputType == SystemDataInputModel.DataInputCommandType.RegistUserMeId.ToString())
          {
            MeIdBiz meIdBiz = new MeIdBiz();
            meIdBiz.Initialize(cm);
            ret = meIdBiz.Regist(cHttpContext);
          }

          // The dropdowns are rebuilt after the API call, which also resets the selected input
          // type, file type and encoding to their master defaults.
          MakeDataInputModel(model);

          if (ret != null)
          {
            // A results element yields one row per result child, taken from its code and remark
            // children. A result missing either child makes .Value throw, and the catch below then
            // reports an insert failure.
            if (ret.Element("results") != null)
            {
              foreach (XElement elm in ret.Element("results").Elements("result"))
              {
                model.DataInputResult.Add(new DataInputResult(elm.Element("code").Value
                                               , elm.Element("remark").Value));
              }
            }
            else if (ret.Element("error") != null)
            {
              // An error element yields one row holding the error code with an empty remark, then
              // one row per remarks/remark child with an empty code. For example, an error with
              // code E1 and two remarks produces three rows.
              DataInputResult noData = new DataInputResult();
              noData.Code = ret.Element("error").Element("code").Value;
              noData.Remark = string.Empty;
              model.DataInputResult.Add(noData);
              if (ret.Element("error").Element("remarks") != null && ret.Element("error").Element("remarks").Element("remark") != null)
              {

                foreach (XElement elm in ret.Element("error").Element("remarks").Elements("remark"))
                {
                  model.DataInputResult.Add(new DataInputResult(string.Empty
                                                 , elm.Value));
                }
              }
            }
          }
          // No rows were added: ret was null, had neither element, or held an empty results
          // element. A single "-" row with the nothing-processed message is shown instead.
          if (model.DataInputResult.Count == 0)
          {
            model.DataInputResult.Add(new DataInputResult("-", IRResources.IRResource.DataInputNothingMessage));
          }
          return View(model);
        }
        catch (Exception ex)
        {
          MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);
          // The dropdowns are rebuilt so that the view can render after the failure; the error
          // message uses the insert-failed text with the data input label.
          MakeDataInputModel(model);
          ModelState.AddModelError("", string.Format(IRResources.IRResource.MSG_INSERT_FAILUED, IRResources.IRResource.DataInput));
          return View(model);
        }
        finally
        {
          if (null != cm)
          {
            cm.Dispose();
          }
        }
      }

      MakeDataInputModel(model);
      return View(model);
    }

    /// <summary>
    /// データ出力画面
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [UnavailableFreeDrawOnlyFilter]  // データ出力はフリー作図の場合クリックできないが、URLから知らされると使用できてしまう。そこをはじくための処理
    public ActionResult DataOutput()
    {
      // Only the empty model is rendered here; the fields for a chosen output type are filled
      // later by DataOutputView. Users without role_mst_read get the Error view.
      SystemDataOutputModel model = new SystemDataOutputModel();
      try
      {
        MvcApplication.logger.Debug("Start");

        GroupRoleManager groupRoleManager = new GroupRoleManager();
        if (!groupRoleManager.role_mst_read)
        {
          MvcApplication.logger.Error("RoleError");
          return View("Error");
        }

        return View(model);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return View(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// データ出力画面[データ出力]
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    [HttpPost]
    [ValidateAntiForgeryToken]
    [UnavailableFreeDrawOnlyFilter]  // データ出力はフリー作図の場合クリックできないが、URLから知らされると使用できてしまう。そこをはじくための処理
    public ActionResult DataOutput(SystemDataOutputModel model)
    {
      try
      {
        MvcApplication.logger.Debug("Start");

        // The role is checked again on the POST, so posting directly without the read role still
        // ends at the Error view.
        GroupRoleManager groupRoleManager = new GroupRoleManager();
        if (!groupRoleManager.role_mst_read)
        {
          MvcApplication.logger.Error("RoleError");
          return View("Error");
        }

        // Enum.IsDefined with an int is true only when the value equals a declared member's value.
        // This guarantees that the cast below yields a member name rather than a bare number.
        if (!Enum.IsDefined(typeof(SelectListData.DATA_OUTPUT_TYPE), model.DataOutputType))
        {
          MvcApplication.logger.Error("UndefinedDataOutputType");
          return View("Error");
        }

        // sr.SelectData builds the file bytes from the model, login name, session and context; a
        // null result is treated as invalid parameters.
        Byte[] data = sr.SelectData(model, User.Identity.Name, Session, HttpContext);
        if (data == null)
        {
          MvcApplication.logger.Error("InvalidParameter");
          return View("Error");
        }

        MvcApplication.logger.Debug("End");

        // model.type is used both as the content type and as the file extension, and the file name
        // is the output type's member name. For a member named M with type csv, the download is
        // M.csv.
        return File(data, model.type, string.Format("{0}.{1}", ((SelectListData.DATA_OUTPUT_TYPE)Enum.ToObject(typeof(SelectListData.DATA_OUTPUT_TYPE), model.DataOutputType)).ToString(), model.type));
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);
        return View("Error");
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// データ出力画面[出力種別変更]
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    [HttpGet]
    [UnavailableFreeDrawOnlyFilter]  // データ出力はフリー作図の場合クリックできないが、URLから知らされると使用できてしまう。そこをはじくための処理
    public ActionResult DataOutputView(int command)
    {
      // Returns the partial view for one output type, requested by Ajax when the type changes. The
      // checks run in order (role, Ajax request, defined type), and each failure renders the Error
      // view.
      SystemDataOutputModel model = new SystemDataOutputModel();
      try
      {
        MvcApplication.logger.Debug("Start");

        GroupRoleManager groupRoleManager = new GroupRoleManager();
        if (!groupRoleManager.role_mst_read)
        {
          MvcApplication.logger.Error("RoleError");
          return View("Error");
        }

        if (!Request.IsAjaxRequest())
        {
          MvcApplication.logger.Error("NotAjaxRequest");
          return View("Error");
        }

        if (!Enum.IsDefined(typeof(SelectListData.DATA_OUTPUT_TYPE), command))
        {
          MvcApplication.logger.Error("UndefinedDataOutputType");
          return View("Error");
        }

        // Only the type is set here; sr.MakeDataOutputModel fills in the rest of the model for
        // that type.
        model.DataOutputType = command;
        sr.MakeDataOutputModel(model);

        return PartialView(model);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return View(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// ロックしたドキュメントを削除
    /// </summary>
    public void unLockTable()
    {
      // Releases the current user's automatic locks, then deletes that user's document lock rows.
      // Exceptions are logged and swallowed, and unlike the actions this method has no finally
      // block disposing cm.
      try
      {
        MvcApplication.logger.Debug("Start");

        // Editするたびに自動ロックを解除するように記載
        Common.UnAutoLock(Common.GetUserID(User.Identity.Name), cm);

        // The deletion is keyed by user ID and Environment.MachineName, so lock rows that the same
        // user registered from another host are left in place.
        Wellarix.BrilaTra.API.Data.DocumentLockManager.Delete(cm, Common.GetUserID(User.Identity.Name), Environment.MachineName);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);
      }
    }

    /// <summary>
    /// タスクリスト画面
    /// </summary>
    /// <returns></returns>
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult TaskList()
    {
      // Lists tasks with paging. A pageSize of 0 is replaced by DEFAULT_PAGE_SIZE via int.Parse,
      // which throws FormatException on a non-numeric value; the catch handles that case like any
      // other error.
      MvcApplication.logger.Debug("Start");

      SystemTaskIndexModel model = new SystemTaskIndexModel();
      // The mode is set before the try block so that the error path still renders the task tab.
      model.mode = SystemModel.Manage.task;
      try
      {
        model.pageSize = model.pageSize == 0 ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value) : model.pageSize;
        SelectListData data = new SelectListData(cm);
        var pageSizeList = data.GetList(SelectListData.Target.PAGE_SIZE, true);
        // The page size dropdown is preselected by comparing against pageSize as a string, e.g.
        // "20" for 20.
        model.pageSizeList = new SelectListEx(pageSizeList, "Value", "Text", model.pageSize.ToString());
        model.mst_tasks = sr.SelectTaskList(model);

        return PartialView(model);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return PartialView(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// タスクリスト画面[削除]
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    [HttpPost]
    [ValidateAntiForgeryToken]
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult TaskList(SystemTaskIndexModel model)
    {
      try
      {
        MvcApplication.logger.Debug("Start");

        // Deletion runs only when at least one task was checked (chkFiles non-empty). The list is
        // then rebuilt exactly as in the GET action, so deleted tasks no longer appear.
        if (!string.IsNullOrEmpty(model.chkFiles))
        {
          if (model.chkFiles.Length > 0)
          {
            sr.DeleteTask(model);
          }
        }

        model.pageSize = model.pageSize == 0 ? int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value) : model.pageSize;
        SelectListData data = new SelectListData(cm);
        var pageSizeList = data.GetList(SelectListData.Target.PAGE_SIZE, true);
        model.pageSizeList = new SelectListEx(pageSizeList, "Value", "Text", model.pageSize.ToString());
        model.mst_tasks = sr.SelectTaskList(model);

        return PartialView(model);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return PartialView(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// タスク編集画面
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult EditTask(int id)
    {
      // An id of -1 opens a blank form for a new task, keeping task_id at -1. Any other id
      // replaces model.Task with the row loaded by sr.SearchTask.
      SystemTaskEditModel model = new SystemTaskEditModel();
      try
      {
        MvcApplication.logger.Debug("Start");

        model.Task.task_id = id;
        if (model.Task.task_id  != -1)
        {
          model.Task = sr.SearchTask(model.Task.task_id);
        }

        return PartialView(model);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return PartialView(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// タスク編集画面[保存]
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    [HttpPost]
    [ValidateAntiForgeryToken]
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult EditTask(SystemTaskEditModel model)
    {
      // When the model is valid, isDelete takes precedence over saving. Otherwise a task_id of -1
      // inserts a new task and any other id updates the existing one. Success redirects to
      // TaskList; an invalid model re-renders the form.
      try
      {
        if (ModelState.IsValid)
        {
          MvcApplication.logger.Debug("Start");

          if (model.isDelete)
          {
            sr.DeleteTask(model.Task);
          }
          else
          {
            if (model.Task.task_id == -1)
            {
              sr.InsertTask(model, Common.GetUserID(User.Identity.Name));
            }
            else
            {
              sr.UpdateTask(model, Common.GetUserID(User.Identity.Name));
            }
          }

          return RedirectToAction("TaskList");
        }
        else
        {
          return PartialView(model);
        }
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return PartialView(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// ロック管理画面
    /// </summary>
    /// <returns></returns>
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult LockManagement()
    {
      // The lock screen's search defaults, paging and list are all built by
      // MakeLockManagementModel.
      LockManagementModel model = new LockManagementModel();
      try
      {
        MvcApplication.logger.Debug("Start");

        MakeLockManagementModel(model);

        return PartialView(model);
      }
      catch (Exception ex)
      {
        MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

        ModelState.AddModelError("", IRResources.IRResource.serverError);
        return PartialView(model);
      }
      finally
      {
        if (null != cm)
        {
          cm.Dispose();
        }
      }
    }

    /// <summary>
    /// ロック管理画面モデルの作成
    /// </summary>
    /// <param name="model"></param>
    private void MakeLockManagementModel(LockManagementModel model)
    {
      // Fills the status list, supplies search defaults and loads one page of locks. On first
      // load, when PageInfo is null, a new PageIndexModel sorted by lok.sys_regist_time ascending
      // is created. Otherwise the posted paging state is refreshed through UpdatePage.
      SelectListData data = new SelectListData(cm);
      model.publicStatusList = data.GetList(typeof(PublicStatusOptions), true);
      if (model.SerachLockReport == null) model.SerachLockReport = new LockReportData();
      if (string.IsNullOrEmpty(model.SerachLockReport.ReportPublicStatus))
      {
        // The public-status filter is defaulted only when it is empty, so a status the user chose
        // is kept across posts.
        model.SerachLockReport.ReportPublicStatus = Common.GetMstCommon("DEFAULT_PUBLIC_STATUS").First().com_value; // この末尾のFirstは初期値取得なので、処理に影響なし
      }

      // "def" is the default report type. The same DefRepType value is passed to ReleaseLock in
      // the POST action.
      if (string.IsNullOrEmpty(model.SerachLockReport.DefRepType)) model.SerachLockReport.DefRepType = "def";

      if (model.PageInfo == null)
      {
        model.PageInfo = new PageIndexModel(cm);
        model.PageInfo.UpdateSort("lok.sys_regist_time", "ASC");
      }
      else
      {
        model.PageInfo.UpdatePage(cm);
      }
      model.ListLockReport = new PaginatedList<LockReportData>();
      // The current filter and paging are passed to sr.GetLockList, and the page it returns is
      // what the view lists.
      model.ListLockReport = sr.GetLockList(model.SerachLockReport, model.PageInfo);
    }

    /// <summary>
    /// ロック管理画面[実行]
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    [HttpPost]
    [ValidateAntiForgeryToken]
    [UnavailableFreeDrawOnlyFilter]
    public ActionResult LockManagement(LockManagementModel model)
    {
      if (ModelState.IsValid)
      {
        try
        {
          MvcApplication.logger.Debug("Start");

          // Action "1" releases the locks in the posted ListLockReport. Action "2" re-queries
          // every lock matching the filter, with null paging and the extra true argument, and
          // releases them all. Any other value releases nothing and just refreshes.
          if (model.LockManagementAction == "1") sr.ReleaseLock(model.ListLockReport.ToList(), model.SerachLockReport.DefRepType);
          else if (model.LockManagementAction == "2")
          {
            model.ListLockReport = new PaginatedList<LockReportData>();
            model.ListLockReport = sr.GetLockList(model.SerachLockReport, null, true);
            sr.ReleaseLock(model.ListLockReport.ToList(), model.SerachLockReport.DefRepType);
          }

          // The list is re-queried after the release, so released locks drop out of the page
          // shown.
          MakeLockManagementModel(model);

          return PartialView(model);
        }
        catch (Exception ex)
        {
          MvcApplication.logger.Error(HttpContext.Request.UserHostName, ex);

          ModelState.AddModelError("", IRResources.IRResource.serverError);
          return PartialView(model);
        }
        finally
        {
          if (null != cm)
          {
            cm.Dispose();
          }
        }
      }

      // For an invalid model, the posted model is returned as is, without MakeLockManagementModel
      // refilling its lists.
      return PartialView(model);
    }

    /// <summary>
    /// ライセンス詳細を表示する
    /// </summary>
    /// <returns></returns>
    public ActionResult DetailsLicense()
    {
      // Has no try/catch, so any exception from the license model or the count queries propagates
      // out of the action.
      MvcApplication.logger.Debug("start DetailsLicense");

      // The model is built with cm, storage capacity comes from ConMasUtility.LoadServerStrage,
      // and CalcGarbageSize also uses cm.
      LicenseModel model = new LicenseModel(this.cm);
      
      // サーバーストレージ容量の取得
      model.XStrage = ConMasUtility.LoadServerStrage();
      // 不要イメージ情報の容量を取得
      model.CalcGarbageSize(cm);

      // 使用数
      model.FreeDrawUserUseCount = sr.GetFreeDrawUserCount(null);
      // Three counters are called with null, while the EdgeOCR counter takes no argument.
      model.ScanditTerminalUseCount = sr.GetScanditTerminalUseCount(null);
      model.IRepoChatUserUseCount = sr.GetIRepoChatUserCount(null);
      model.EdgeOCRTerminalUseCount = sr.GetEdgeOCRTerminalUseCount();
      
      // クラウドかオンプレミスか
      model.IsCloud = ConfigurationManager.AppSettings["platform"] == "cloud";

      return PartialView(model);
    }
  }
}
