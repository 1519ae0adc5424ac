/*
 * Serves the custom-menu administration screens: listing and ordering menus, creating a menu
 * (optionally copied from another), editing a menu or one of its buttons, adding, copying,
 * deleting and reordering buttons, editing which groups may see a menu, and returning menu images.
 * Actions read through the CustomMenuRepository in Cmr and write through CustomMenuBiz objects,
 * and both are built on the one ConnectionManager created in the constructor. Most actions dispose
 * that manager in a finally block, so one controller instance serves one request. Write actions
 * first check the maintenance role and the per-menu IsRole flag, then validate, then save, usually
 * inside a transaction. Role edits are kept in Session while the user pages through groups and are
 * merged with the stored roles only when the user saves.
 */
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.Mvc;
namespace ConMasManager.Controllers
{
    /// <summary>
    /// カスタムメニューコントローラ
    /// </summary>
    [SessionExpireFilter]
    [FilterTabLicense]
    [UnavailableFreeDrawOnlyFilter]
    public class CustomMenuController : Controller
    {
        /// <summary>
        /// 接続情報
        /// </summary>
        protected ConnectionManager cm;
        /// <summary>
        /// カスタムメニューリポジトリ
        /// </summary>
        CustomMenuRepository Cmr;

		/// <summary>
		/// マスタ編集画面のSessionキー
		/// </summary>
		public const string SESSION_MASTER_EDIT_MODEL = "SESSION_MASTER_EDIT_MODEL";

		// 権限キー
		private const string CUSTOM_MENU_ROLE_SETTING_KEY = "CUSTOM_MENU_ROLE_SETTING_KEY";


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CustomMenuController()
            : this(null)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="lrr"></param>
        public CustomMenuController(CustomMasterRepository lrr)
        {

            // Builds the connection manager from the configured connection string and hands the
            // same manager to the repository. Reads through Cmr and writes through each
            // CustomMenuBiz therefore share one connection source, and disposing cm at the end of
            // an action ends both.
            if (cm == null)
            {
                cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                cm.GetConnection();
            }
            Cmr = new CustomMenuRepository(cm);
        }
        /// <summary>
        /// カスタムメニュー一覧画面[GET]
        /// </summary>
        /// <returns></returns>
        [CloudServiceNotification]
        public ActionResult Index(string mode = "")
        {

            // The model is created before the try so the catch can still attach the exception in
            // ErroObject and render the list view with it.
            var model = new CustomMenuIndexModel();

            try
            {
                // A user needs the read role or the maintenance role to see the list; with
                // neither, the role error view is returned before any menu data is loaded.
                model.IsReferRole  = Common.IsCustomMenuRoleRead();
                model.IsMentenanceRole = Common.IsCustomMenuRoleMentenance();

                if (!model.IsReferRole && !model.IsMentenanceRole)
                {
                    return View("RoleError");
                }

                //モデル作成
                MakeIndexModel(model);

                // mode "EDIT" switches the list into edit mode, which only the maintenance role
                // may open. Any other mode value, including the default empty string, shows the
                // read-only list.
                if (mode == "EDIT")
                {
                    if (!model.IsMentenanceRole)
                    {
                        return View("RoleError");
                    }
                    model.ActionCommonType = ModelBase.ActionConMasType.EditType;
                }


                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(ex);
                model.ErroObject = ex;
                return View(model);
            }
            finally
            {
                // The finally block also runs on the early RoleError returns, so cm is disposed on
                // every exit path of this action.
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムメニュー一覧画面[POST]
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(CustomMenuIndexModel model)
        {
            try
            {
                // Only the maintenance role may save a new order, and the check runs before any
                // connection is opened.
                if (!Common.IsCustomMenuRoleMentenance())
                {
                    return View("RoleError");
                }



                // The command and the transaction use cm's connection; the command is attached to
                // the transaction inside the loop, before each display number is saved.
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    CustomMenuBiz biz = new CustomMenuBiz(cm, CustomMenuBiz.DeviceType.EVO_F);
                    command.Connection = cm.GetConnection();
                    command.Connection.Open();
                    using (DbTransaction t = cm.GetConnection().BeginTransaction())
                    {
                        try
                        {
                            // param records the user, the time and the client host name; the same
                            // values are passed to every display-number update in this request.
                            CustomMenuParameter param = new CustomMenuParameter();
							param.UserId = Common.GetUserID(User.Identity.Name);
							param.Now = DateTime.Now;
                            param.Term = Request.UserHostName;

                            // Validation runs inside the open transaction. On failure the list is
                            // reloaded from the repository, so the submitted order is replaced by
                            // the stored one while the ErrorMessages set by ValidDisplayNumer stay
                            // on the model. The return leaves the transaction without a Commit, so
                            // nothing from this request is kept.
                            if (!ValidDisplayNumer(model))
                            {
                                MakeIndexModel(model);
                                model.ActionCommonType = ModelBase.ActionConMasType.EditType;
                                return View(model);
                            }

                            // Each submitted menu row writes its display_number keyed by
                            // custom_id. If any save throws, the catch rolls back all rows, so an
                            // error does not leave the order partly applied.
                            foreach (custom_menu menu in model.CustomMenus)
                            {
                                command.Transaction = t;
                                biz.SaveMenuDisplayNuber(command, param, menu.custom_id, menu.display_number);
                            }
                            t.Commit();
                        }
                        catch (Exception ex)
                        {
                            MvcApplication.logger.Error(ex);
                            t.Rollback();
                            throw ex;
                        }
                    }
                }
                // After a successful save the browser is redirected to the GET action, which
                // reloads the list. Refreshing the page then does not post the order again.
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by the inner catch end here and are shown on the posted
                // model.
                MvcApplication.logger.Error(ex);
                model.ErroObject = ex;
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムメニュー表示値チェック
        /// </summary>
        /// <returns></returns>
        private bool ValidDisplayNumer(CustomMenuIndexModel model)
        {
            // Checks that the submitted menu order uses each number from 1 to n exactly once,
            // where n is the number of menus. With three menus, 1,3,2 passes; 0,1,2 fails the
            // range check; 1,3,3 fails the duplicate check. Both messages can be added for the
            // same input.
            bool result = true;
            model.ErrorMessages = new List<string>();

            // The range message is formatted with the menu count, so the user sees the allowed
            // upper bound n.
            if ( model.CustomMenus.Select( child => child.display_number ).Where( child2 => child2 <= 0 ).Count() > 0
                || model.CustomMenus.Select(child => child.display_number).Where(child2 => child2 > model.CustomMenus.Count).Count() > 0)
            {
                result = false;
                model.ErrorMessages.Add(String.Format(IRResource.CustomMenuDisplayValidMessage, model.CustomMenus.Count));
            }


            // For each number the code counts how often it occurs among all menus. The scan stops
            // at the first repeated value, so the duplicate message is added at most once.
            foreach (int displayNo in model.CustomMenus.Select(child => child.display_number))
            {
                if ( model.CustomMenus.Select(child => child.display_number).Where(child2 => child2 == displayNo).Count() > 1)
                {
                    model.ErrorMessages.Add(IRResource.CustomMenuDisplayValueMessage2);
                    result = false;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// カスタムメニュー表示値チェック
        /// </summary>
        /// <returns></returns>
        private bool ValidDisplayNuber( CustomMenuModel model )
        {
            // Applies the same 1..n rule as ValidDisplayNumer to the buttons of the first menu in
            // model.CustomMenu, where n is that menu's button count.
            bool result = true;
            model.ErrorMessages = new List<string>();

            // A button posted without a display number is first set to 0, so it fails the range
            // check instead of being skipped. With four buttons, 1,2,(blank),4 becomes 1,2,0,4 and
            // is rejected. This also gives every display_number a value, which the save loop in
            // DetailsButtons reads through .Value.
            foreach ( var child in model.CustomMenu[ 0 ].CustomMenuSettings.Where( child => ! child.display_number.HasValue ) )
            {
                child.display_number = 0;
            }



            if (model.CustomMenu[0].CustomMenuSettings.Select( child => child.display_number ).Where( child2 => child2 <= 0 ).Count() > 0 
                || model.CustomMenu[0].CustomMenuSettings.Select( child => child.display_number ).Where(child2 => child2 > model.CustomMenu[0].CustomMenuSettings.Count).Count() > 0)
            {
                result = false;
                model.ErrorMessages.Add( String.Format( IRResource.CustomMenuDisplayValidMessage, model.CustomMenu[ 0 ].CustomMenuSettings.Count ) );
            }


            // The duplicate scan stops at the first repeated number, so a list such as 1,1,2,2
            // adds the duplicate message once.
            foreach ( int displayNo in model.CustomMenu[0].CustomMenuSettings.Select( child => child.display_number ) )
            {
                if (model.CustomMenu[0].CustomMenuSettings.Select(child => child.display_number).Where(child2 => child2 == displayNo).Count() > 1 )
                {
                    model.ErrorMessages.Add(IRResource.CustomMenuDisplayValueMessage2);
                    result = false;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// 一覧画面作成
        /// </summary>
        /// <param name="model"></param>
        private void MakeIndexModel(CustomMenuIndexModel model)
        {
            // Loads every menu and every button setting, then gives each menu the settings whose
            // custom_id matches it. A menu with no matching settings keeps CustomMenuSettings as
            // the repository loaded it.
            model.ActionName = "Index";
            model.ControllerName = "CustomMenu";
            model.CustomMenus = Cmr.SetCutomMenuData();
            model.CustomMenuSettings = Cmr.SetMenuSettings();

            foreach (custom_menu child in model.CustomMenus)
            {
                // Exists is checked first, so the filtered list is only built and assigned for
                // menus that have at least one button.
                if(model.CustomMenuSettings.Exists(
                    c => c.custom_id == child.custom_id ) )
                        child.CustomMenuSettings = 
                            model.CustomMenuSettings.Where( c => c.custom_id == child.custom_id ).ToList();
            }
        }
        #region detail
        /// <summary>
        /// 詳細画面
        /// </summary>
        /// <returns></returns>
         public void MakeCustomMenuModel(CustomMenuModel model, int? customId = null, int? customMenuId = null)
		{
            // 条件
            model.ActionName = "Details";
            // Fills the details screen from three loads: the full menu list, the selected menu
            // from SetCutomMenuData(customId, customMenuId), and all button settings. The loops
            // below attach settings to the lists loaded here, and SetDefaultButtonFontSize at the
            // end uses cm, so cm must not be disposed before this method returns.
            model.ControllerName = "CustomMenu";

            // 一覧データ
            model.CustomMenus = Cmr.SetCutomMenuData();
            // 詳細データ(カスタムメニュー)
            model.CustomMenu = Cmr.SetCutomMenuData(customId, customMenuId);
            // 詳細データ(ボタン)
            model.CustomMenuSettings = Cmr.SetMenuSettings();

            // The single setting is picked only when both ids are given. First throws when no
            // setting matches, and the calling action's catch then shows the error view.
            if( customId.HasValue && customMenuId.HasValue )
                model.CustomMenuSetting = model.CustomMenuSettings.Where(
                        child => child.custom_id == customId && child.custom_menu_id == customMenuId ).First();


            // Settings are attached to model.CustomMenus and model.CustomMenu separately because
            // they are two separate loads; a menu without matching settings is left as loaded.
            foreach (custom_menu child in model.CustomMenus)
            {
                if (model.CustomMenuSettings.Exists(
                    c => c.custom_id == child.custom_id))
                    child.CustomMenuSettings =
                        model.CustomMenuSettings.Where(c => c.custom_id == child.custom_id).ToList();
            }

            foreach (custom_menu child in model.CustomMenu)
            {
                if (model.CustomMenuSettings.Exists(
                    c => c.custom_id == child.custom_id))
                    child.CustomMenuSettings =
                        model.CustomMenuSettings.Where(c => c.custom_id == child.custom_id).ToList();
            }

            // The requested ids are copied onto the model after loading so the view and the
            // following post carry them.
            model.CustomMenuId = customMenuId;
            model.CustomId = customId;

            // In Menu mode CustomId is forced to 0 even when a customId was passed. Details POST
            // and DetailsButtons skip their per-menu IsRole check when CustomId is 0.
            if (model.MenuMode == CustomMenuParameter.CustomMenuType.Menu )
            {
                model.CustomId = 0;
            }

            SetDefaultButtonFontSize(model);
        }
         /// <summary>
         /// 詳細画面作成
         /// </summary>
         /// <param name="model"></param>
         /// <param name="customId"></param>
         /// <param name="customMenuId"></param>
         public void MakeCustomMenuModelPost(CustomMenuModel model, int? customId = null, int? customMenuId = null)
         {
             // 条件
             model.ActionName = "Details";
             // Reloads the details lists after a failed validation in Details POST.
             // model.CustomMenu is reloaded, so posted menu-level fields are replaced by stored
             // values. The posted CustomMenuSetting and MenuMode are kept, and unlike
             // MakeCustomMenuModel, CustomId is not reset for Menu mode.
             model.ControllerName = "CustomMenu";

             // The ids are taken from the arguments before loading, and SetCutomMenuData below
             // uses the same pair.
             model.CustomId = customId;
             model.CustomMenuId = customMenuId;

             // 詳細データ(ボタン)
             model.CustomMenuSettings = Cmr.SetMenuSettings();
             // 一覧データ
             model.CustomMenus = Cmr.SetCutomMenuData();
             // 詳細データ(カスタムメニュー)
             model.CustomMenu = Cmr.SetCutomMenuData(customId, customMenuId);


             foreach (custom_menu child in model.CustomMenu)
             {
                 if (model.CustomMenuSettings.Exists( c => c.custom_id == child.custom_id))
                     child.CustomMenuSettings =
                         model.CustomMenuSettings.Where(c => c.custom_id == child.custom_id).ToList();
             }

             foreach (custom_menu child in model.CustomMenus)
             {
                 if (model.CustomMenuSettings.Exists(
                     c => c.custom_id == child.custom_id))
                     child.CustomMenuSettings =
                         model.CustomMenuSettings.Where(c => c.custom_id == child.custom_id).ToList();
             }
             SetDefaultButtonFontSize(model);
         }
        /// <summary>
        /// デフォルトサイズをセット
        /// </summary>
        /// <param name="model"></param>
        private void SetDefaultButtonFontSize( CustomMenuModel model )
        {
            // Reads the stored default button font size for each of the three layout values the
            // code passes, 6, 12 and 20, and puts them on the model for the view.
            CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                // The connection is opened only when it is not already open, because opening a
                // DbConnection that is already open throws.
                if (command.Connection.State != ConnectionState.Open)
                    command.Connection.Open();
                // デフォルトサイズの追加
                model.DefaultLayoutType6FontSize = biz.GetDefaultButtonSize(command, 6);
                model.DefaultLayoutType12FontSize = biz.GetDefaultButtonSize(command, 12);
                model.DefaultLayoutType20FontSize = biz.GetDefaultButtonSize(command, 20);
            }
        }
        #endregion

        #region CustomMenuInput
        /// <summary>
        /// カスタムメニュー入力画面[Get]
        /// </summary>
        /// <returns></returns>
        public ActionResult Input(string selectValue = "")
        {
            CustomMenuInputModel model = null;
            try
            {
                // selectValue is the custom_id of a menu to copy. When it is given, that menu and
                // its buttons are loaded so the input form starts as a copy of it.
                MvcApplication.logger.Debug("Start");         
                model = new CustomMenuInputModel();

                if (!string.IsNullOrEmpty(selectValue))
                {
                    CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );
                    // int.Parse throws on a non-numeric selectValue; the catch then returns the
                    // plain view with serverError in ModelState.
                    var menu  = Cmr.SetCutomMenuData(int.Parse(selectValue));
                    if (menu.Count  > 0 )
                    {
                        // The copy source is refused when the user lacks the per-menu IsRole flag
                        // on it, even when the user has the maintenance role.
                        if (!menu[0].IsRole )
                        {
                            // 権限無し権限エラー
                            model.IsRoleError = true;
                            return PartialView(model);
                        }
                        model.Menu = menu[0];
                        model.isCopyMenu = true;
                        model.CopyMenuName = model.Menu.menu_title;
                    }
                    // When the source has stored buttons they are attached to the copied menu, and
                    // ButtonCount is set to their number so the new menu offers the same number of
                    // buttons.
                    List<custom_menu_setting> menuSetting = Cmr.SetMenuSettings();
                    if (menuSetting.Exists(child => child.custom_id == int.Parse(selectValue)))
                    {
                        model.Menu.CustomMenuSettings = menuSetting.Where(child => child.custom_id == int.Parse(selectValue)).ToList();
                        model.Menu.ButtonCount = model.Menu.CustomMenuSettings.Count;
                    }
                }

                // The maintenance check runs after the copy source is loaded. A user without the
                // role gets the partial view with IsRoleError set.
                if (!Common.IsCustomMenuRoleMentenance())
                {
                    // 権限無し権限エラー
                    model.IsRoleError = true;
                    return PartialView(model);
                }

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムメニュー入力画面[Post]
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Input(CustomMenuInputModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                // Creates a new menu and its buttons in one transaction. The steps run in this
                // order: role check, menu-count limit, new custom_id, optional copy-source check,
                // menu row, copied group roles, then button rows. Any exception rolls back
                // everything written in this request.
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    command.Connection.Open();
                    using (DbTransaction t = cm.GetConnection().BeginTransaction())
                    {
                        command.Transaction = t;
                        try
                        {
                            CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );

                            // The early returns in this block leave the transaction without a
                            // Commit, so nothing from this request is kept.
                            if (!Common.IsCustomMenuRoleMentenance())
                            {
                                // 権限無し権限エラー
                                model.ErrorMessage = IRResource.RoleError;
                                return PartialView(model);
                            }


                            // The new menu is refused when 30 or more menus already exist; with 29
                            // the save goes ahead and creates the thirtieth.
                            if (30 <= biz.GetMenuCount(command))
                            {
                                model.ErrorMessage = IRResource.CustomMenuMaxError;
                                return PartialView(model);
                            }

                            CustomMenuParameter param = new CustomMenuParameter();
							param.UserId = Common.GetUserID(User.Identity.Name);
							param.Now = DateTime.Now;

                            CustomMenuData menu = new CustomMenuData();

                            // 最大カスタムメニュー値
                            int customId = biz.GetNewCustomId(command, 1);

                            // cooy holds the copy source. It stays empty when model.Menu.custom_id
                            // is 0 or less, or when that id returns no menu row; in both cases the
                            // menu is built from defaults below.
                            List<custom_menu> cooy = new List<custom_menu>();
                            if (model.Menu.custom_id > 0)
                            {
                                cooy = Cmr.SetCutomMenuData(model.Menu.custom_id);
                                // Even during the save, a copy source the user has no IsRole on is
                                // rejected before anything is written.
                                if (cooy.Count > 0 && !cooy[0].IsRole)
                                {
                                    // 権限無し権限エラー
                                    model.ErrorMessage = IRResource.RoleError;
                                    return PartialView(model);
                                }
                            }


                            // A copy takes the source's font size, logo type, colour, bold, button
                            // font size and remark, plus its menu-level image, which is fetched
                            // with a null button id. Title and layout always come from the form.
                            if (cooy.Count > 0)
                            {
                                menu.font_size = cooy[0].font_size;
                                menu.logo_type = cooy[0].logo_type;
                                menu.font_color = cooy[0].font_color;

                                menu.image_file = null;
                                string temp = string.Empty;
                                int imageType = 0;
                                byte[] image = biz.GetCustomMenuImage(ref  temp, ref  imageType, cooy[0].custom_id, null);
                                menu.image_file = image;

                                menu.remark = cooy[0].remark;
                                menu.bold = cooy[0].bold;
                                menu.button_font_size = cooy[0].button_font_size;

                            }
                            else
                            {
                                // Without a copy source the menu gets font size 50, logo type 0,
                                // the colour string "0,0,0", and the stored default button font
                                // size for the chosen layout_type. This is the same lookup
                                // SetDefaultButtonFontSize does for 6, 12 and 20.
                                menu.font_size = 50;
                                menu.button_font_size = biz.GetDefaultButtonSize(command, model.Menu.layout_type);
                                menu.logo_type = 0;
                                menu.font_color = "0,0,0";
                            }

                            menu.menu_title = model.Menu.menu_title;
                            menu.layout_type = model.Menu.layout_type;
                            menu.custom_id = customId;                     
                            // customize_type 0 and a display number from GetMenuDisplayNumber are
                            // set for every new menu, whether it is copied or not.
                            menu.customize_type = 0;
                            menu.menu_title = model.Menu.menu_title;
                            menu.layout_type = model.Menu.layout_type;
                            menu.display_number = biz.GetMenuDisplayNumber(command);

                            // The menu row is saved before the roles and buttons, which are all
                            // written with the new customId.
                            biz.SaveMenu(menu, param, command);

                            // Group roles are copied from the source only when a source id was
                            // posted.
                            if (model.Menu.custom_id > 0)
                                biz.CopyMenuRole(command, param, model.Menu.custom_id, menu.custom_id);

                            //ボタンの削除 今回はありえないがとりあえず入れておく
                            biz.DeleteAllButton(command, param, customId);

                            // button is reused across loop iterations in the copy path. Each
                            // iteration either overwrites the copied fields or replaces the object
                            // with a fresh default from SetDefaultButton.
                            CustomMenuSettingData button = new CustomMenuSettingData();

                            // Buttons are copied only when the form posted settings with at least
                            // one selected; otherwise ButtonCount default buttons are created.
                            if (model.Menu.CustomMenuSettings != null && model.Menu.CustomMenuSettings.Exists(child => child.isSelected))
                            {

                                List<custom_menu_setting> custom_menu_settings = Cmr.SetMenuSettings();

                                List<custom_menu_setting> custom_menu_settings_copy_list = new List<custom_menu_setting>();
                                if (custom_menu_settings.Exists(child => child.custom_id == model.Menu.custom_id))
                                {
                                    foreach (custom_menu_setting copy in model.Menu.CustomMenuSettings.Where(child => child.isSelected))
                                    {
                                        // Each selected button is looked up in the stored settings
                                        // of the source menu, not taken from the form. First
                                        // throws if a selected id is no longer stored, which rolls
                                        // back the whole creation.
                                        custom_menu_settings_copy_list.Add(
                                            custom_menu_settings.Where
                                            (child => child.custom_id == model.Menu.custom_id
                                                && child.custom_menu_id == copy.custom_menu_id).First());
                                    }
                                    // The selected buttons fill positions 1..k in selection order
                                    // and the remaining positions get defaults. With ButtonCount 6
                                    // and two selected, the copies become ids and display numbers
                                    // 1 and 2, followed by default buttons "button3" to "button6".
                                    // Selected buttons beyond ButtonCount are not copied.
                                    for (int i = 0; i < model.Menu.ButtonCount; i++)
                                    {
                                        int displayNumber = i + 1;

                                        if (custom_menu_settings_copy_list.Count > i)
                                        {
                                            button.custom_id = customId;
                                            button.logo_type = custom_menu_settings_copy_list[i].logo_type;
                                            button.customize_type = 0;
                                            button.menu_title = custom_menu_settings_copy_list[i].menu_title;
                                            button.font_size = custom_menu_settings_copy_list[i].font_size;
                                            button.bold = custom_menu_settings_copy_list[i].bold;
                                            button.font_color = custom_menu_settings_copy_list[i].font_color;
                                            button.mode = custom_menu_settings_copy_list[i].mode;
                                            // custom_menu_id is renumbered from 1 in the new menu
                                            // rather than kept from the source.
                                            button.custom_menu_id = i + 1;
                                            button.search_rule = custom_menu_settings_copy_list[i].search_rule;
                                            button.def_top_id = custom_menu_settings_copy_list[i].def_top_id;
                                            button.remark = custom_menu_settings_copy_list[i].remark;
                                            button.display_number = displayNumber;
                                            button.system_key1 = custom_menu_settings_copy_list[i].system_key1;
                                            button.system_key2 = custom_menu_settings_copy_list[i].system_key2;
                                            button.system_key3 = custom_menu_settings_copy_list[i].system_key3;
                                            button.system_key4 = custom_menu_settings_copy_list[i].system_key4;
                                            button.system_key5 = custom_menu_settings_copy_list[i].system_key5;
                                            button.device_type = custom_menu_settings_copy_list[i].device_type;
                                            button.decode_logic = custom_menu_settings_copy_list[i].decode_logic;
                                            button.encoding_type = custom_menu_settings_copy_list[i].encoding_type;

                                            button.uuid = custom_menu_settings_copy_list[i].uuid;

                                            // distance starts as the source's stored string, and
                                            // each true distance flag appends its digit, with ';'
                                            // between entries. For example, an empty distance with
                                            // distance0 and distance2 set gives "0;2", and "1"
                                            // with distance0 set gives "1;0".
                                            button.distance = custom_menu_settings_copy_list[i].distance;
                                            if (custom_menu_settings_copy_list[i].distance0)
                                            {
                                                if (!string.IsNullOrEmpty(button.distance))
                                                    button.distance += ";";
                                                button.distance += "0";                                                
                                            }
                                            if (custom_menu_settings_copy_list[i].distance1)
                                            {
                                                if (!string.IsNullOrEmpty(button.distance))
                                                    button.distance += ";";
                                                button.distance += "1";                                                
                                            }
                                            if (custom_menu_settings_copy_list[i].distance2)
                                            {
                                                if (!string.IsNullOrEmpty(button.distance))
                                                    button.distance += ";";
                                                button.distance += "2";                                                
                                            }

 
                                            button.nfc_use_field = custom_menu_settings_copy_list[i].nfc_use_field;

                                            button.device_menu_title = custom_menu_settings_copy_list[i].device_menu_title;
                                            button.device_font_size = custom_menu_settings_copy_list[i].device_font_size;
                                            button.device_bold = custom_menu_settings_copy_list[i].device_bold;
                                            button.device_font_color = custom_menu_settings_copy_list[i].device_font_color;

                                            string imageFileName = string.Empty;
                                            int imageType = 0;

                                            // The image is read from the source menu
                                            // (cooy[0].custom_id) with the source button id, then
                                            // saved with the new button.
                                            byte[] planImage = biz.GetCustomMenuImage(ref imageFileName, ref imageType, cooy[0].custom_id, custom_menu_settings_copy_list[i].custom_menu_id);

                                            button.image_file = planImage;
                                            button.image_file_name = imageFileName;

                                        }
                                        else
                                        {
                                            // 表示数分登録する
                                            button = SetDefaultButton(customId, i + 1, displayNumber);
                                        }
                                        // Each position is saved as soon as it is built, so
                                        // positions are written in display order.
                                        biz.SaveMenu(button, param, command);
                                    }
                                }
                           }
                            else
                            {
                                // 表示数分登録する
                                for (int i = 0; i < model.Menu.ButtonCount; i++)
                                {
                                    // Without copied buttons, positions 1..ButtonCount get default
                                    // buttons whose id and display number both equal the position.
                                    int displayNumber = i + 1;
                                    button = SetDefaultButton(customId, i + 1, displayNumber);
                                    biz.SaveMenu(button, param, command);
                                }
                            }

                            t.Commit();
                        }
                        catch (Exception ex)
                        {
                            t.Rollback();
                            throw ex;
                        }

                    }
                }
 
                // ConMasStatus 1 marks a successful save on the returned partial view.
                model.ConMasStatus = 1;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // On failure the plain view is returned without the posted model, with serverError
                // added to ModelState.
                return View();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムメニューボタン用デフォルト値
        /// </summary>
        /// <param name="customId"></param>
        /// <param name="customMenuId"></param>
        /// <param name="displayNumber"></param>
        /// <returns></returns>
    　　private CustomMenuSettingData SetDefaultButton(int customId,int customMenuId,int displayNumber)
        {
            // 表示数分登録する
            CustomMenuSettingData data = new CustomMenuSettingData();
            // Builds a default button for position displayNumber. Its title is "button" followed
            // by the number, so 3 gives "button3". It has font size 16, bold 0, colour "0,0,0",
            // mode 0, device_type 1, decode_logic 0, encoding_type 0 and system_key1 "1". Because
            // system_key1 is set, a default button passes the single-key rule in IsValidSystemKey.
            data.custom_id = customId;
            data.logo_type = 0;
            data.customize_type = 0;
            data.menu_title = "button" + displayNumber.ToString();
            data.font_size = 16;
            data.bold = 0;
            data.font_color = "0,0,0";
            data.mode = 0;
            data.custom_menu_id =customMenuId;
            data.display_number = displayNumber;
            //以下、デフォルトにて設定する値
            data.system_key1 = "1";
            data.device_type = 1;
            data.decode_logic = 0;//押下、領域外、領域内
            data.encoding_type = 0;//文字コード UTF8

            return data;
        }
        #endregion

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteMenu(CustomMenuIndexModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Deletes the menus whose ids are posted in IndexPostString as a comma-separated
                // list. For example, "3,x,5" deletes 3 and 5 and skips the entry that is not a
                // number.
                if (!Common.IsCustomMenuRoleMentenance())
                {
                    return View("RoleError");
                }
                // メニュー権限チェック
                int id = 0;
                CustomMenuParameter param = new CustomMenuParameter();
                param.UserId = User.Identity.Name;
                param.Now = DateTime.Now;
                param.Term = Request.UserHostName;
                // Every id is role-checked before any delete runs, so one menu without IsRole
                // returns the role error with nothing deleted. A null IndexPostString is treated
                // as empty here.
                foreach (string value in (model.IndexPostString ?? string.Empty).Split(','))
                {
                    if( int.TryParse( value , out id ) )
                    {
                        // An id that returns no menu row passes this check.
                        var menu = Cmr.SetCutomMenuData(int.Parse(value));
                        if (menu != null && menu.Count > 0)
                        {
                            if ( ! menu[0].IsRole )
                            {
                                return View("RoleError");
                            }
                        }
                    }
                }

                CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    // The connection is opened only when it is closed, because opening an open
                    // connection throws.
                    if (command.Connection.State == ConnectionState.Closed)
                        command.Connection.Open();
                    // The display numbers of the list are updated only after all deletes, and only
                    // when at least one id was posted.
                    if (!string.IsNullOrEmpty(model.IndexPostString))
                    {
                        foreach (string value in model.IndexPostString.Split(','))
                        {
                            if (int.TryParse(value, out id))
                            {
                                biz.DeleteMenu(command, id, param);
                            }
                        }
                        //カスタムメニュー一覧の表示値を更新
                        biz.UpdateMenuDisplayValue(command);
                    }
                }
                // After deleting, the browser goes back to the list, which reloads the updated
                // order.
                return RedirectToAction("Index");
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        #region カスタムボタン
        /// <summary>
        /// カスタムメニューボタン設定画面
        /// </summary>
        /// <returns></returns>
        public ActionResult Details(CustomMenuParameter.CustomMenuType menuType, ModelBase.ActionConMasType actionType, int? customId = null, int? customMenuId = null,string subActionType = "",string errorMessageBottonOperation = "")
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Renders the details screen for a menu or a button, with the permission rules
                // chosen by actionType and subActionType.
                CustomMenuModel model = new CustomMenuModel();

                // Refer mode needs the read or maintenance role, and Edit mode needs maintenance.
                // Other action types pass this check.
                bool isRead = Common.IsCustomMenuRoleRead();
                bool isEdit = Common.IsCustomMenuRoleMentenance();

                model.SubActionType = subActionType;

                if (actionType == ModelBase.ActionConMasType.ReferType && !isRead && !isEdit)
                    return View("RoleError");
                else if(actionType == ModelBase.ActionConMasType.EditType && !isEdit)
                {
                    return View("RoleError");
                }

                // The display-number sub-screen is limited to maintenance users, even in Refer
                // mode.
                if (model.SubActionType == "buttonDisplayValue")
                {
                    if (!isEdit)
                    {
                        return View("RoleError");
                    }
                }

                model.MenuMode = menuType;
                model.ActionCommonType = actionType;
                // An error from a button add or copy in DetailsButtons arrives here as a query
                // value and is shown on the model.
                model.ErrorMessageButtonOperation = errorMessageBottonOperation;

                // モデル作成
                MakeCustomMenuModel(model, customId, customMenuId);
                // Outside Menu mode, the first loaded menu must carry IsRole for the current user.
                // This reads CustomMenu[0], so an id with no menu row throws and ends in the
                // catch.
                if (model.MenuMode != CustomMenuParameter.CustomMenuType.Menu && ! model.CustomMenu[0].IsRole )
                    return View("RoleError");

                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View();
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムメニューボタン設定画面
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Details(CustomMenuModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");

                // Handles three kinds of post: a delete (of a whole menu or one button), a save of
                // menu-level fields, and a save of one button's settings. ActionCommonType and
                // MenuMode choose which one runs.
                bool isEdit = Common.IsCustomMenuRoleMentenance();
                if ( ! isEdit )
                    return View("RoleError");
                // The per-menu IsRole check is skipped when CustomId is 0, which
                // MakeCustomMenuModel sets for Menu mode.
                if (model.CustomId != 0)
                {
                    var currentMenu = Cmr.SetCutomMenuData(model.CustomId);
                    if (currentMenu.Count == 0 || !currentMenu[0].IsRole)
                        return View("RoleError");
                }

                CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );
                CustomMenuParameter param = new CustomMenuParameter();
                param.UserId = Common.GetUserID(User.Identity.Name);
                param.Term = Request.UserHostName;
                param.Now = DateTime.Now;

                // Deletes are handled before validation, so invalid form fields do not block a
                // delete.
                if (model.ActionCommonType == ModelBase.ActionConMasType.DeleteType)
                {
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();
                        if (command.Connection.State == ConnectionState.Closed)
                            command.Connection.Open();

                        // Without a button id, the whole menu is deleted and the list's display
                        // numbers are updated before the browser returns to the list. With a
                        // button id, only that button is deleted and the menu's button numbers are
                        // updated, then the details screen is shown in Refer mode.
                        if (!model.CustomMenuId.HasValue)
                        {
                            biz.DeleteMenu(command, model.CustomId.Value, param);
                            //カスタムメニュー一覧の表示値を更新
                            biz.UpdateMenuDisplayValue(command);
                            return RedirectToAction("Index");
                        }
                        biz.DeleteButton(command, param, model.CustomId.Value, model.CustomMenuId.Value);

                        biz.UpdateButtonDisplayValue(command, model.CustomId.Value);

                        return RedirectToAction("Details", new { menuType = model.MenuMode, actionType = ModelBase.ActionConMasType.ReferType, customId = model.CustomId });
                    }
                }

                // Both model binding and IsValid must pass. IsValid adds errors to ModelState and
                // FileErrorMessage, and can also change CustomMenuSetting.search_rule through
                // PatchModel.
                if (!ModelState.IsValid || !IsValid(model) )
                {
                    MakeCustomMenuModelPost(model, model.CustomId, model.CustomMenuId);
                    return View(model);
                }

                // Any mode other than ButtonDetail saves the menu-level fields from CustomMenu[0].
                if (model.MenuMode != CustomMenuParameter.CustomMenuType.ButtonDetail)
                {
                    CustomMenuData menu = new CustomMenuData();

                    menu.custom_id = model.CustomMenu[ 0 ].custom_id;
                    menu.customize_type = model.CustomMenu[ 0 ].customize_type;

                    menu.logo_type = model.CustomMenu[ 0 ].logo_type;

                    // ReplaceSystemString is applied to the title before saving, here and for the
                    // button title below.
                    menu.menu_title = ConMasUtility.ReplaceSystemString(model.CustomMenu[0].menu_title);
                    menu.remark = model.CustomMenu[ 0 ].remark;
                    menu.bold = model.CustomMenu[ 0 ].bold;
                    menu.font_color = model.CustomMenu[ 0 ].font_color;
                    menu.font_size = model.CustomMenu[ 0 ].font_size;
                    menu.display_number = model.CustomMenu[0].display_number;
                    menu.layout_type = model.CustomMenu[0].layout_type;
                    menu.button_font_size = model.CustomMenu[0].button_font_size;



                    // Image fields are set only when a non-empty first file is posted. The whole
                    // stream is read into memory, and only the file name part of the client path
                    // is kept.
                    if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0)
                    {
                        //画像ファイル
                        byte[] planImage = new BinaryReader(Request.Files[0].InputStream).ReadBytes((int)Request.Files[0].InputStream.Length);
                        menu.image_file = planImage;
                        menu.image_file_name = Path.GetFileName(Request.Files[0].FileName);
                    }
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();
                        command.Connection.Open();
                        // The save runs in its own transaction. A failure rolls back and rethrows
                        // to the outer catch, which shows the posted model with serverError.
                        using (DbTransaction t = cm.GetConnection().BeginTransaction())
                        {
                            command.Transaction = t;
                            try
                            {
                                biz.SaveMenu(menu, param, command);
                                t.Commit();
                            }
                            catch (Exception ex)
                            {
                                t.Rollback();
                                throw ex;
                            }
                        }
                    }
                }
                else
                {
                    // The role check uses the custom_id of the posted button, not model.CustomId.
                    // model.CustomId and CustomMenuId are then taken from the button, so the final
                    // redirect points at that button.
                    var buttonMenu = Cmr.SetCutomMenuData(model.CustomMenuSetting.custom_id);
                    if (buttonMenu.Count == 0 || !buttonMenu[0].IsRole)
                        return View("RoleError");
                    model.CustomId = model.CustomMenuSetting.custom_id;
                    model.CustomMenuId = model.CustomMenuSetting.custom_menu_id;

                    CustomMenuSettingData button = new CustomMenuSettingData();
                    button.custom_id = model.CustomMenuSetting.custom_id.Value;
                    button.custom_menu_id = model.CustomMenuSetting.custom_menu_id;
                    // タブボタン情報のセット
                    button.customize_type = model.CustomMenuSetting.customize_type;
                    button.menu_title = ConMasUtility.ReplaceSystemString(model.CustomMenuSetting.menu_title);
                    button.bold = model.CustomMenuSetting.bold;
                    button.font_color = model.CustomMenuSetting.font_color;
                    button.font_size = model.CustomMenuSetting.font_size;
                    button.mode = model.CustomMenuSetting.mode;
                    button.search_rule = model.CustomMenuSetting.search_rule;
                    button.def_top_id = model.CustomMenuSetting.def_top_id;
                    button.decode_logic = model.CustomMenuSetting.decode_logic;
                    button.encoding_type = model.CustomMenuSetting.encoding_type;
                    button.device_type = model.CustomMenuSetting.device_type;

                    button.uuid = model.CustomMenuSetting.uuid;

                    button.nfc_use_field = model.CustomMenuSetting.nfc_use_field;

                    string annotation = string.Empty;
                    // distance is built from the three flags, with annotation adding ';' before
                    // every entry after the first. distance0 and distance2 give "0;2", and all
                    // three give "0;1;2".
                    if (model.CustomMenuSetting.distance0)
                    {
                        button.distance = button.distance + annotation + "0";
                        annotation  = ";";
                    }
                    if (model.CustomMenuSetting.distance1)
                    {
                        button.distance = button.distance + annotation + "1";
                        annotation = ";";
                    }
                    if (model.CustomMenuSetting.distance2)
                    {
                        button.distance = button.distance + annotation + "2";
                        annotation = ";";
                    }

                    // With decode_logic 2, each system key is stored as "from,to", so from "10"
                    // and to "20" give "10,20". A key whose from value is empty is left unset.
                    // Otherwise the five single keys are copied as posted.
                    if (button.decode_logic == 2)
                    {
                        if (!string.IsNullOrEmpty(model.CustomMenuSetting.system_key1_from))
                            button.system_key1 = string.Join(",", new string[] { model.CustomMenuSetting.system_key1_from, model.CustomMenuSetting.system_key1_to });

                        if (!string.IsNullOrEmpty(model.CustomMenuSetting.system_key2_from))
                            button.system_key2 = string.Join(",", new string[] { model.CustomMenuSetting.system_key2_from, model.CustomMenuSetting.system_key2_to });

                        if (!string.IsNullOrEmpty(model.CustomMenuSetting.system_key3_from))
                            button.system_key3 = string.Join(",", new string[] { model.CustomMenuSetting.system_key3_from, model.CustomMenuSetting.system_key3_to });

                        if (!string.IsNullOrEmpty(model.CustomMenuSetting.system_key4_from))
                            button.system_key4 = string.Join(",", new string[] { model.CustomMenuSetting.system_key4_from, model.CustomMenuSetting.system_key4_to });

                        if (!string.IsNullOrEmpty(model.CustomMenuSetting.system_key5_from))
                            button.system_key5 = string.Join(",", new string[] { model.CustomMenuSetting.system_key5_from, model.CustomMenuSetting.system_key5_to });

                    }
                    else
                    {
                        button.system_key1 = model.CustomMenuSetting.system_key1;
                        button.system_key2 = model.CustomMenuSetting.system_key2;
                        button.system_key3 = model.CustomMenuSetting.system_key3;
                        button.system_key4 = model.CustomMenuSetting.system_key4;
                        button.system_key5 = model.CustomMenuSetting.system_key5;

                    }
                    
                    button.display_number = model.CustomMenuSetting.display_number;
                    button.remark = model.CustomMenuSetting.remark;


                    button.device_menu_title = model.CustomMenuSetting.device_menu_title;
                    button.device_font_color = model.CustomMenuSetting.device_font_color;
                    button.device_bold = model.CustomMenuSetting.device_bold;
                    button.device_font_size = model.CustomMenuSetting.device_font_size;
                    // As for the menu, an upload is read only when a non-empty first file is
                    // posted.
                    if (Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0)
                    {
                        //画像ファイル
                        byte[] planImage = new BinaryReader(Request.Files[0].InputStream).ReadBytes((int)Request.Files[0].InputStream.Length);

                        button.image_file = planImage;
                        button.image_file_name = Path.GetFileName(Request.Files[0].FileName);  
                    }


                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();
                        command.Connection.Open();
                        using (DbTransaction t = cm.GetConnection().BeginTransaction())
                        {
                            command.Transaction = t;
                            try
                            {
                                biz.SaveMenu(button, param, command);
                                t.Commit();
                            }
                            catch (Exception ex)
                            {
                                t.Rollback();
                                throw ex;
                            }
                        }
                    }

                }
                // The redirect reloads the details screen in Refer mode for the same menu and, in
                // button mode, the same button.
                return RedirectToAction("Details", new { menuType = model.MenuMode, actionType = ModelBase.ActionConMasType.ReferType, customId = model.CustomId, customMenuId = model.CustomMenuId });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        #endregion

        #region カスタムメニューボタン操作
        /// <summary>
        /// カスタムメニューボタン操作
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsButtons(CustomMenuModel model)
        {
            try
            {
                MvcApplication.logger.Info("start");
                // Runs one button operation chosen by SubActionMethod: "ButtonDelete",
                // "ButtonAdd", "ButtonCopy", or, for any other value, saving the posted button
                // display numbers.
                bool isEdit = Common.IsCustomMenuRoleMentenance();
                if (!isEdit)
                    return View("RoleError");
                // As in Details POST, the per-menu role check applies only to a nonzero CustomId.
                if (model.CustomId != 0)
                {
                    var currentMenu = Cmr.SetCutomMenuData(model.CustomId);
                    if (currentMenu.Count == 0 || !currentMenu[0].IsRole)
                        return View("RoleError");
                }

                CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );
                CustomMenuParameter param = new CustomMenuParameter();
                param.UserId = Common.GetUserID(User.Identity.Name);
                param.Now = DateTime.Now;
                param.Term = Request.UserHostName;

                // First throws when no menu matches CustomId. For a nonzero CustomId the check
                // above has already returned the role error when the list is empty.
                List<custom_menu> menus = Cmr.SetCutomMenuData(model.CustomId);
                custom_menu menu = menus.Where(child => child.custom_id == model.CustomId).First();

                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    command.Connection.Open();
                    using (DbTransaction t = cm.GetConnection().BeginTransaction())
                    {
                        switch (model.SubActionMethod)
                        {
                            case "ButtonDelete":
                                try
                                {
                                    // Every selected button is deleted, then
                                    // UpdateButtonDisplayValue updates the numbers of the
                                    // remaining buttons.
                                    foreach (custom_menu_setting data in model.CustomMenu[0].CustomMenuSettings.Where( child => child.isSelected ) )
                                    {
                                        biz.DeleteButton(command, param, model.CustomId.Value, data.custom_menu_id.Value);
                                    }
                                    //ボタンの表示値を更新
                                    biz.UpdateButtonDisplayValue(command, model.CustomId.Value);
                                    t.Commit();
                                }
                                catch (Exception ex)
                                {
                                    MvcApplication.logger.Error(ex);
                                    t.Rollback();
                                    throw ex;
                                }
                                break;
                            case "ButtonAdd":

                                try
                                {
                                    string errorMessage = string.Empty;
                                    // isAdd counts the button about to be added. When the layout
                                    // is full, the user is sent back with the message in
                                    // errorMessageBottonOperation, and the transaction ends
                                    // without a Commit.
                                    if (!ValidButton(ref errorMessage ,menu, biz, command, true))
                                         return RedirectToAction("Details", new { menuType = CustomMenuParameter.CustomMenuType.Button, actionType = ModelBase.ActionConMasType.ReferType, customId = model.CustomId, errorMessageBottonOperation = errorMessage });

                                    // The new button takes the next display number and the next
                                    // button id from CustomMenuBiz, and its other values from
                                    // SetDefaultButton.
                                    int displayNumber = biz.GetButtonDisplayNumber(command, model.CustomId.Value);
                                    CustomMenuSettingData button = SetDefaultButton(model.CustomId.Value, biz.GetButtonId(command, model.CustomId.Value), displayNumber);
                                    biz.SaveMenu(button, param, command);
                                    t.Commit();
                                }
                                catch (Exception ex)
                                {
                                    MvcApplication.logger.Error(ex);
                                    t.Rollback();
                                    throw ex;
                                }
                                break;

                            case "ButtonCopy":

                                try
                                {
                                    string errorMessage = string.Empty;
                                    // A copy adds one button, so it is checked against the
                                    // layout's capacity the same way as an add.
                                    if (!ValidButton(ref errorMessage,menu, biz, command, true))
                                        return RedirectToAction("Details", new { menuType = CustomMenuParameter.CustomMenuType.Button, actionType = ModelBase.ActionConMasType.ReferType, customId = model.CustomId, errorMessageBottonOperation = errorMessage });

                                    // Only the first selected button is copied. With nothing
                                    // selected, the transaction is committed with no changes.
                                    if (model.CustomMenu[0].CustomMenuSettings.Exists(child => child.isSelected))
                                    {
                                        int customMenuId = model.CustomMenu[0].CustomMenuSettings.Where(child => child.isSelected).First().custom_menu_id.Value;

                                        List<custom_menu_setting> settings = Cmr.SetMenuSettings();

                                        custom_menu_setting button = new custom_menu_setting();

                                        // The copy is read from the stored settings, not from the
                                        // posted form, and is given a new button id and the next
                                        // display number in the same menu.
                                        if (settings.Exists(child => child.custom_id == model.CustomId && child.custom_menu_id == customMenuId))
                                        {
                                            button = settings.Where(child => child.custom_id == model.CustomId && child.custom_menu_id == customMenuId).First();
                                            button.custom_id = model.CustomId;
                                            button.custom_menu_id = biz.GetButtonId(command, model.CustomId.Value);
                                            button.display_number = biz.GetButtonDisplayNumber(command, model.CustomId.Value);


                                            CustomMenuSettingData data = new CustomMenuSettingData();

                                            data.custom_id = button.custom_id.Value;
                                            data.logo_type = button.logo_type;
                                            data.customize_type = 0;
                                            data.menu_title = button.menu_title;
                                            data.font_size = button.font_size;
                                            data.bold = button.bold;
                                            data.font_color = button.font_color;
                                            data.mode = button.mode;
                                            data.custom_menu_id = button.custom_menu_id;
                                            data.display_number = button.display_number;
                                            data.system_key1 = button.system_key1;
                                            data.system_key2 = button.system_key2;
                                            data.system_key3 = button.system_key3;
                                            data.system_key4 = button.system_key4;
                                            data.system_key5 = button.system_key5;
                                            data.device_type = button.device_type;
                                            data.decode_logic = button.decode_logic;
                                            data.encoding_type = button.encoding_type;
                                            data.search_rule = button.search_rule;
                                            data.def_top_id = button.def_top_id;
                                            data.remark = button.remark;

                                            data.uuid = button.uuid;

                                            // The distance flags are appended with ';' separators,
                                            // as in Input, so distance0 and distance1 give "0;1".
                                            if (button.distance0)
                                            {
                                                if (!string.IsNullOrEmpty(data.distance))
                                                    data.distance += ";";
                                                data.distance += "0";
                                            }
                                            if (button.distance1)
                                            {
                                                if (!string.IsNullOrEmpty(data.distance))
                                                    data.distance += ";";
                                                data.distance += "1";
                                            }
                                            if (button.distance2)
                                            {
                                                if (!string.IsNullOrEmpty(data.distance))
                                                    data.distance += ";";
                                                data.distance += "2";
                                            }

                                            data.nfc_use_field = button.nfc_use_field;
                                    
                                            data.device_menu_title = button.device_menu_title;
                                            data.device_font_size = button.device_font_size;
                                            data.device_bold = button.device_bold;
                                            data.device_font_color = button.device_font_color;

                                            string imageFileName = string.Empty;
                                            int imageType = 0;

                                            // The image is read with the source button id
                                            // customMenuId and then saved under the new button id.
                                            byte[] planImage = biz.GetCustomMenuImage(ref imageFileName, ref imageType, menu.custom_id, customMenuId);

                                            data.image_file = planImage;
                                            data.image_file_name = imageFileName;


                                            biz.SaveMenu(data, param, command);
                                        }

                                    }
                                    t.Commit();
                                }
                                catch (Exception ex)
                                {
                                    MvcApplication.logger.Error(ex);
                                    t.Rollback();
                                    throw ex;
                                }
                                break;

                            default:
                                try
                                {
                                    // When the order is rejected, the details screen is rebuilt in
                                    // Button mode with the display-number sub-screen and the Refer
                                    // action type. The ErrorMessages set by ValidDisplayNuber are
                                    // kept.
                                    if (!ValidDisplayNuber(model))
                                    {
                                        MakeCustomMenuModel(model, model.CustomId);
                                        model.SubActionType = "buttonDisplayValue";
                                        model.MenuMode = CustomMenuParameter.CustomMenuType.Button;
                                        model.ActionCommonType = ModelBase.ActionConMasType.ReferType;
                                        return View("Details", model);
                                    }

                                    // display_number has a value here because ValidDisplayNuber
                                    // replaced missing ones with 0 and then rejected 0.
                                    foreach (custom_menu_setting data in model.CustomMenu[0].CustomMenuSettings)
                                    {
                                        command.Transaction = t;
                                        biz.SaveButtonDisplayNumber(command, param, model.CustomId.Value, data.custom_menu_id.Value, data.display_number.Value);
                                    }
                                    t.Commit();
                                }
                                catch (Exception ex)
                                {
                                    MvcApplication.logger.Error(ex);
                                    t.Rollback();
                                    throw ex;
                                }

                                break;
                        }
                    }
                }
                return RedirectToAction("Details", new { menuType = CustomMenuParameter.CustomMenuType.Button, actionType = ModelBase.ActionConMasType.ReferType, customId = model.CustomId });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                // Errors also send the user back to the button screen of the same menu.
                return RedirectToAction("Details", new { menuType = CustomMenuParameter.CustomMenuType.Button, actionType = ModelBase.ActionConMasType.ReferType, customId = model.CustomId });
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// ボタン数最大チェック
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="menu"></param>
        /// <param name="biz"></param>
        /// <param name="command"></param>
        /// <param name="isAdd"></param>
        /// <returns></returns>
        public bool ValidButton(ref string errorMessage, custom_menu menu, CustomMenuBiz biz,DbCommand command, bool isAdd = false)
        {
            bool result = true;

            // Compares the menu's layout_type, used here as its button capacity, with the stored
            // button count, plus one when adding. With layout 6 and 6 buttons, an add makes 7 > 6
            // and returns CustomMenuButtonOver1. With layout 20 and 20 buttons, an add returns
            // CustomMenuButtonOver2 because 20 is not below 20.
            int buttonCount = biz.GetButtonCount(command, menu.custom_id);

            if ( isAdd )
                buttonCount++;
            
            // Without isAdd, an equal count passes: 6 buttons in a layout of 6 are valid.
            if( menu.layout_type < buttonCount )
            {
                if (menu.layout_type < 20)
                    errorMessage = IRResource.CustomMenuButtonOver1;
                else
                    errorMessage = IRResource.CustomMenuButtonOver2;

                return false;
            }

            return result;
        }
        #endregion

        #region 権限一覧画面＋アクション

        /// <summary>
        /// カスタムメニュー権限設定画面(GET)
        /// </summary>
        /// <param name="customId">メニューID</param>
        /// <returns></returns>
        public ActionResult Role(int customId,CustomMenuRoleModel.DetailModeType detailsMode = CustomMenuRoleModel.DetailModeType.Search,string status = "")
        {

            // モデルを作成
            CustomMenuRoleModel model = new CustomMenuRoleModel();

            // Opening the role screen clears any pending role edits from Session, so edits from an
            // earlier visit or from another menu are not merged into this one.
            try
            {
                // Sessionのクリア
                ClearRoleInfoSession();

                bool isRoleRead = Common.IsCustomMenuRoleRead();
                bool isRoleEdit = Common.IsCustomMenuRoleMentenance();
                model.MenuId = customId;
                model.DetailsMode = detailsMode;

                // MakeRoleEditModel sets IsCurrentRoleNone from the repository. The checks below
                // can only set it to true, never back to false.
                MakeRoleEditModel(model);

                // Search mode needs the read or maintenance role, and Edit mode needs maintenance.
                // In both modes a nonzero customId must return a menu with IsRole.
                if (detailsMode == CustomMenuRoleModel.DetailModeType.Search)
                {
                    if (!isRoleEdit && !isRoleRead)
                        model.IsCurrentRoleNone = true;

                    if (customId != 0)
                    {
                        //表示している権限権限に現在ログインしている人の権限が無ければ権限なしとする
                        var menu = Cmr.SetCutomMenuData(customId);

                        if (menu.Count == 0 || !menu[0].IsRole)
                            model.IsCurrentRoleNone = true;
                    }
                }
                // 編集モード
                else if (detailsMode == CustomMenuRoleModel.DetailModeType.Edit)
                {
                    

                    if (!isRoleEdit)
                        model.IsCurrentRoleNone = true;

                    if (customId != 0)
                    {
                        //表示している権限権限に現在ログインしている人の権限が無ければ権限なしとする
                        var menu = Cmr.SetCutomMenuData(customId);

                        if (menu.Count == 0 || !menu[0].IsRole)
                            model.IsCurrentRoleNone = true;
                    }
                }

                // status comes from the redirect after a save, where "1" means the roles were
                // written.
                model.RoleStatus = status;

                return PartialView(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(ex);
                return PartialView(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
        /// <summary>
        /// カスタムメニュー権限設定画面(POST)
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Role(CustomMenuRoleModel model)
        {
               
            try
            {
                MvcApplication.logger.Debug("Start");

                // ステータスログ
                string status = string.Empty;
                 // 権限チェック
                 bool isRoleEdit = Common.IsCustomMenuRoleMentenance();

                 // Without the maintenance role, or without IsRole on a nonzero MenuId, the user
                 // is redirected to the search view and nothing is saved.
                 if ( ! isRoleEdit )
                     return RedirectToAction("Role",
                         new {
                             customId = model.MenuId,
                             detailsMode = CustomMasterEditModel.DetailModeType.Search,
                         });

                if(model.MenuId != 0)
                    {
                        //表示している権限権限に現在ログインしている人の権限が無ければ権限なしとする
                        var menu = Cmr.SetCutomMenuData( model.MenuId);

                        if (menu.Count == 0 || !menu[0].IsRole)
                            return RedirectToAction("Role",
                            new
                            {
                                customId = model.MenuId,
                                detailsMode = CustomMasterEditModel.DetailModeType.Search,
                            });
                    }


                // In Edit mode the posted page of group roles is merged into Session, except when
                // IsRoleNone is posted true.
                if (model.DetailsMode == CustomMenuRoleModel.DetailModeType.Edit)
                {
                    // 権限の設定のセッションの更新
                    if (!model.IsRoleNone)
                        SaveRoleInfoSession(model.GroupRolePage.ToList());
                }

                // PageType is a page change. The model is rebuilt for the requested page, with
                // Session edits laid over it by LoadRoleInfoSession, and the partial is returned
                // without saving.
                if (model.ActionCommonType2 == ModelBase.ActionConMasType.PageType)
                {
                    MakeRoleEditModel(model);
                    return PartialView(model);
                }
                else if (model.ActionCommonType2 == ModelBase.ActionConMasType.SaveType)
                {
                    // SaveType writes the merged roles (stored roles with Session edits applied)
                    // together with IsRoleNone and mode, and status "1" is passed on to the search
                    // view. Any other action type redirects with an empty status.
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();

                        Cmr.SaveMenuRole(command, GetCommitRoleInfo(model.MenuId), model.IsRoleNone, model.MenuId, Common.GetUserID(User.Identity.Name), DateTime.Now, model.mode);

                        status = "1";
                    }
                }

                MvcApplication.logger.Debug("Save End");

                // The redirect lands in Role GET, which clears the Session edits.
                return RedirectToAction("Role",
                      new
                      {
                          customId = model.MenuId,
                          detailsMode = CustomMasterEditModel.DetailModeType.Search,
                          status = status
                      });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }

        /// <summary>
        /// カスタムメニュー権限設定画面モデル作成メソッド
        /// </summary>
        /// <param name="model"></param>
        private void MakeRoleEditModel(CustomMenuRoleModel model)
        {
            string local = Common.getLocal(this.Session);

            // PageDataのセット
            model.PageData.UpdatePage(cm);
            // PageData is updated before the page query, because GetCustomMasterRolePage reads it
            // together with the group search values.
            model.GroupRolePage = Cmr.GetCustomMasterRolePage(model.MenuId, model.mode, model.PageData, model.GroupSearchData);
            model.IsRoleNone = Cmr.IsCustomMasterRoleNone(model.MenuId);
            model.IsCurrentRoleNone = Cmr.IsCurrentCustomMasterRoleNone(model.MenuId);
            SelectListData sld = new SelectListData(cm);
            model.SelectRoleListItem = sld.GetList(SelectListData.TargetOfSystem.SELECTED_LABEL_REFER_ROLE, false);

            // Sessionがあればロード
            LoadRoleInfoSession(model.GroupRolePage);
        }
        /// <summary>
        /// カスタムメニュー権限をセッションに保存するメソッド
        /// </summary>
        /// <param name="roleInfoList"></param>
        private void SaveRoleInfoSession(List<mst_group> roleInfoList)
        {
            // 権限の設定がすでにある場合、 設定済みの権限の
            if (Session[ CUSTOM_MENU_ROLE_SETTING_KEY ] != null)
            {
                // Merges by group_id: a group already in Session takes the posted IsReferRole, and
                // a new group is appended. Session {A:true} and posted {A:false, B:true} become
                // {A:false, B:true}. The first call stores the posted list itself.
                List<mst_group> sessionRoleInfoList = (List<mst_group>)Session[CUSTOM_MENU_ROLE_SETTING_KEY];

                foreach (mst_group role in roleInfoList)
                {
                    if (sessionRoleInfoList.Exists(child => child.group_id == role.group_id))
                    {
                        mst_group ses = 
                            sessionRoleInfoList.Where(child => child.group_id == role.group_id).First();

                        ses.IsReferRole = role.IsReferRole;
                    }
                    else
                    {
                        sessionRoleInfoList.Add(role);
                    }
                }

                // The merged list is written back under the same key.
                Session[CUSTOM_MENU_ROLE_SETTING_KEY] = sessionRoleInfoList;
            }
            else
            {
                Session.Add(CUSTOM_MENU_ROLE_SETTING_KEY, roleInfoList);
            }
        }


        /// <summary>
        /// カスタムメニュー文法権限設定のセッションクリアするメソッド
        /// </summary>
        private void ClearRoleInfoSession()
        {
            // Removes the pending role edits so that the next role screen starts from stored data.
            if (Session[CUSTOM_MENU_ROLE_SETTING_KEY] != null)
                Session.Remove(CUSTOM_MENU_ROLE_SETTING_KEY);
        }


        /// <summary>
        /// カスタムメニュー権限設定のセッションロードするメソッド
        /// </summary>
        /// <param name="roles"></param>
        private void LoadRoleInfoSession(PaginatedList<mst_group> roles)
        {
            // Lays Session edits over the loaded page by group_id, so a group changed earlier and
            // shown again displays its pending value. Groups not in Session keep their stored
            // value.
            if (Session[CUSTOM_MENU_ROLE_SETTING_KEY] != null)
            {
                List<mst_group> saveRoles = (List<mst_group>)Session[CUSTOM_MENU_ROLE_SETTING_KEY];

                for (int i = 0; i < roles.Count; i++)
                {
                    if (saveRoles.Exists(child => child.group_id == roles[i].group_id))
                    {
                        // 変更済みの権限より取得
                        mst_group ses = saveRoles.Where(child => child.group_id == roles[i].group_id).First();
                        roles[i].IsReferRole = ses.IsReferRole;
                    }
                }
            }
        }
        /// <summary>
        /// カスタムメニュー権限設定のセッションロードするメソッド
        /// </summary>
        /// <param name="customId"></param>
        private List<mst_group> GetCommitRoleInfo( int customId )
        {
            // Starts from the stored roles of the menu and applies Session edits by group_id.
            // Session groups with no stored role row are appended. Without Session edits, the
            // stored roles are returned unchanged.
            List<mst_group> commitRoles = new List<mst_group>();
            // 一旦、DBからマスタの権限をロードする
            commitRoles = Cmr.GetCustomMenuRole( customId );

            if (Session[CUSTOM_MENU_ROLE_SETTING_KEY] != null)
            {
                List<mst_group> saveRoles = (List<mst_group>)Session[CUSTOM_MENU_ROLE_SETTING_KEY];

                for (int i = 0; i < saveRoles.Count; i++)
                {
                    if (commitRoles.Exists(child => child.group_id == saveRoles[i].group_id))
                    {
                        mst_group ses = commitRoles.Where(child => child.group_id == saveRoles[i].group_id).First();

                        ses.IsReferRole = saveRoles[i].IsReferRole;
                    }
                    else
                    {
                        commitRoles.Add(saveRoles[i]);
                    }
                }
            }
            return commitRoles;
        }
        #endregion

        /// <summary>
        /// バリデーション
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsValid(CustomMenuModel model)
        {
            // Validates the details form for the current MenuMode: menu fields in any mode other
            // than ButtonDetail, and button fields in ButtonDetail. A failed rule sets result to
            // false and checking continues, so all errors are reported at once. Image errors go to
            // FileErrorMessage and the rest to ModelState under the field's key.
            bool result = true;
            CustomMenuBiz biz = new CustomMenuBiz(cm, CustomMenuBiz.DeviceType.EVO_F );
            if (model.MenuMode != CustomMenuParameter.CustomMenuType.ButtonDetail)
            {
                custom_menu cMenu = model.CustomMenu[0];
                string temp = string.Empty;
                int imageType = 0;

                // A logo_type above 0 needs an image: either a non-empty upload or an image
                // already stored for the menu.
                if (cMenu.logo_type > 0)
                {
                    // 既存のイメージを取得して、画像カスタマイズが指定されている場合、イメージを持っているかチェックする
                    byte[] image = biz.GetCustomMenuImage(ref temp, ref imageType, cMenu.custom_id );



                    if ((Request.Files == null || Request.Files.Count == 0 || Request.Files[0].ContentLength == 0) 
                        && (image == null || image.Length == 0) )
                    {
                        model.FileErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.SELECTED_CUSTOMIZE_TYPE_1);
                        result = false;
                    }
                }
                // Any upload must pass ConMasUtility.IsImage, whatever the logo_type.
                if ((Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0) && !ConMasUtility.IsImage(Request.Files[0].InputStream))
                {
                    model.FileErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.SELECTED_CUSTOMIZE_TYPE_1);
                    result = false;
                }


                // 新規登録ボタン画像チェック
                if (cMenu.custom_id == 0)
                {
                    // For a new menu (custom_id 0) with customize_type 1, the same image-or-upload
                    // rule applies.
                    if (cMenu.customize_type == 1)
                    {
                        // 既存のイメージを取得して、画像カスタマイズが指定されている場合、イメージを持っているかチェックする
                        byte[] image2 = biz.GetCustomMenuImage(ref temp, ref imageType, cMenu.custom_id);


                        //　存在しない画像をアップロードされなかったらエラー
                        if ((Request.Files == null || Request.Files.Count == 0 || Request.Files[0].ContentLength == 0)
                            && (image2 == null || image2.Length == 0) )
                        {
                            model.FileErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.SELECTED_CUSTOMIZE_TYPE_1);
                            result = false;
                        }
                    }
                    if ((Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0) && !ConMasUtility.IsImage(Request.Files[0].InputStream))
                    {
                        model.FileErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.SELECTED_CUSTOMIZE_TYPE_1);
                        result = false;
                    }
                }

                // font_size must be positive, except for a new menu with customize_type 1.
                if ( ! (cMenu.custom_id == 0 && cMenu.customize_type == 1) )
                    if (cMenu.font_size <= 0)
                    {
                        ModelState["CustomMenu[0].font_size"].Errors.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.font_size));
                        result = false;
                    }

                // For an existing menu, the button font size must be positive and the stored
                // button count must fit the posted layout_type. Changing the layout to 6 while 8
                // buttons exist gives 8 > 6 and an error on layout_type.
                if (model.CustomId > 0)
                {
                    if (cMenu.button_font_size <= 0)
                    {
                        ModelState["CustomMenu[0].button_font_size"].Errors.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.CutomMenuButtonFontSize));
                        result = false;
                    }

                    //　既存のボタン数を取得する
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();
                        // ボタンの数チェック
                        string errorMessage = string.Empty;
                        if (!ValidButton(ref errorMessage, cMenu, biz, command, false))
                        {
                            ModelState["CustomMenu[0].layout_type"].Errors.Add(
                                IRResource.CustomMenuButtonOver2);

                            result = false;
                        }
                    }
                }
            }
            else
            {
                // 既存のイメージを取得して、画像カスタマイズが指定されている場合、イメージを持っているかチェックする
                string temp = string.Empty;
                int imageType = 0;
                // With customize_type 1, a button needs an upload or an image already stored for
                // it.
                if (model.CustomMenuSetting.customize_type == 1)
                {
                    // 既存のイメージを取得して、画像カスタマイズが指定されている場合、イメージを持っているかチェックする
                    byte[] image = biz.GetCustomMenuImage(ref temp, ref imageType, model.CustomId, model.CustomMenuSetting.custom_menu_id);

                    //　存在しない画像をアップロードされなかったらエラー
                    if ((Request.Files == null || Request.Files.Count == 0 || Request.Files[0].ContentLength == 0)
                        && (image == null || image.Length == 0) )
                    {
                        model.FileErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.SELECTED_CUSTOMIZE_TYPE_1);
                        result = false;
                    }
                }


                // アップされている場合、画像ファイルかどうかチェックする
                if ((Request.Files != null && Request.Files.Count > 0 && Request.Files[0].ContentLength > 0) && !ConMasUtility.IsImage(Request.Files[0].InputStream))
                {
                    model.FileErrorMessage = string.Format(IRResource.MSG_REQUIRED, IRResource.SELECTED_CUSTOMIZE_TYPE_1);
                    result = false;
                }


                // デバイスが画面でない場合、検索回路以外の場合、デバイスタイトルが必須
                if (model.CustomMenuSetting.customize_type != 0
                    && model.CustomMenuSetting.search_rule == 0 
                    && model.CustomMenuSetting.device_type != 0
                    && model.CustomMenuSetting.device_type != 1
                    && string.IsNullOrEmpty(model.CustomMenuSetting.device_menu_title) )
                {
                    // A device title is required when customize_type is not 0, search_rule is 0,
                    // and device_type is neither 0 nor 1. The same condition governs the device
                    // font size below.
                    ModelState["CustomMenuSetting.device_menu_title"].Errors.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.menu_title));
                    result = false;
                }


                // デバイスが画面でない場合、検索回路以外の場合、フォントサイズが必須
                if (model.CustomMenuSetting.customize_type != 0
                    && model.CustomMenuSetting.search_rule == 0 
                    && model.CustomMenuSetting.device_type != 0
                    && model.CustomMenuSetting.device_type != 1
                    && model.CustomMenuSetting.device_font_size == 0 )
                {
                    ModelState["CustomMenuSetting.device_font_size"].Errors.Add(string.Format(IRResource.MSG_REQUIRED, IRResource.font_size));
                    result = false;
                }

                // 自動読込み以外で読込規則1、読取規則
                if (((model.CustomMenuSetting.mode == 1) && !IsValidSystemKey(model))
                    || (model.CustomMenuSetting.mode == 0 && model.CustomMenuSetting.search_rule == 0 && ! IsValidSystemKey(model)) )
                {
                    // Runs for mode 1, or for mode 0 with search_rule 0, when IsValidSystemKey
                    // fails. The error is placed on system_key1 and its range fields, whichever
                    // key was missing. In mode 1, IsValidSystemKey also sets search_rule to 0
                    // through PatchModel, so later checks and the saved button see 0, while the
                    // checks above saw the posted value.
                    ModelState["CustomMenuSetting.system_key1"].Errors.Add( 
                        string.Format(IRResource.MSG_REQUIRED,　string.Format( IRResource.system_key , 1 )));
                    //　ここは”必須”表示の出力
                    ModelState["CustomMenuSetting.system_key1_to"].Errors.Add(" ");
                    ModelState["CustomMenuSetting.system_key1_from"].Errors.Add(
                        string.Format(IRResource.MSG_REQUIRED, string.Format(IRResource.system_key, 1)));
                    result = false;
                }

                // With mode 0 and search_rule 1, def_top_id must be given.
                if (model.CustomMenuSetting.mode == 0 && model.CustomMenuSetting.search_rule == 1 && ! model.CustomMenuSetting.def_top_id.HasValue )
                {
                    ModelState["CustomMenuSetting.def_top_id"].Errors.Add( 
                        string.Format(IRResource.MSG_REQUIRED ,IRResource.def_top_id ) );
                    result = false;
                }

                if (model.CustomMenuSetting.mode == 0 && model.CustomMenuSetting.search_rule == 1 && model.CustomMenuSetting.def_top_id.HasValue )
                {
                    // オブジェクト照合で存在しないIDがある場合エラー
                    ConMasUtility util = new ConMasUtility(cm);
                    // A given def_top_id must match a stored entry; an empty result from
                    // GetDefLightInfo adds MSG_SPELL_MISS on def_top_id.
                    using (DbCommand command = DbFactory.CreateCommand())
                    {
                        command.Connection = cm.GetConnection();
                        command.Connection.Open();
                        if(util.GetDefLightInfo(command,model.CustomMenuSetting.def_top_id.Value,"").Rows.Count == 0)
                        {
                            ModelState["CustomMenuSetting.def_top_id"].Errors.Add(
                                string.Format(IRResource.MSG_SPELL_MISS, IRResource.def_top_id));
                            result = false;
                        }
                    }
                }

                // With search_rule 0, a device_type of 0 is treated as missing.
                if (model.CustomMenuSetting.search_rule == 0 && model.CustomMenuSetting.device_type == 0)
                {
                    ModelState["CustomMenuSetting.device_type"].Errors.Add(
                        string.Format(IRResource.MSG_REQUIRED, IRResource.Device));
                    result = false;
                }

                // device_type 3 requires a uuid.
                if (model.CustomMenuSetting.device_type == 3 && string.IsNullOrEmpty(model.CustomMenuSetting.uuid))
                {
                    ModelState["CustomMenuSetting.uuid"].Errors.Add(
                        string.Format(IRResource.MSG_REQUIRED,"UUID"));
                    result = false;
                }

                // The integer format checks run last and add their own field errors.
                if (!IsValidIntegerSystemKey(model))
                   result = false;
            }

            return result;
        }
        /// <summary>
        /// モデル調整
        /// </summary>
        /// <param name="model"></param>
        private void PatchModel(CustomMenuModel model)
        {

            //自動読込み
            if (model.CustomMenuSetting.mode == 1)
            {
                // In mode 1, search_rule is forced to 0. This changes the model that is saved
                // afterwards.
                model.CustomMenuSetting.search_rule = 0;
            }
            
        }
        /// <summary>
        /// システムキーチェック
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool IsValidSystemKey(CustomMenuModel model)
        {
            // Requires at least one system key. For decode_logic other than 2, one of the five
            // single keys must be non-empty. For decode_logic 2, at least one key must have both
            // from and to filled, and each key must be either fully empty or fully filled. Key1 10
            // to 20 with key2 from 5 and an empty to fails on key2.
            bool result = true;
            PatchModel(model);

            // 単一入力
            if (model.CustomMenuSetting.decode_logic != 2
                && string.IsNullOrEmpty(model.CustomMenuSetting.system_key1)
                && string.IsNullOrEmpty(model.CustomMenuSetting.system_key2)
                && string.IsNullOrEmpty(model.CustomMenuSetting.system_key3)
                && string.IsNullOrEmpty(model.CustomMenuSetting.system_key4)
                && string.IsNullOrEmpty(model.CustomMenuSetting.system_key5))
            {

                result = false;
            }
            // 範囲入力
            else if (model.CustomMenuSetting.decode_logic == 2
                && ((string.IsNullOrEmpty(model.CustomMenuSetting.system_key1_from) || string.IsNullOrEmpty(model.CustomMenuSetting.system_key1_to))
                 && (string.IsNullOrEmpty(model.CustomMenuSetting.system_key2_from) || string.IsNullOrEmpty(model.CustomMenuSetting.system_key2_to))
                 && (string.IsNullOrEmpty(model.CustomMenuSetting.system_key3_from) || string.IsNullOrEmpty(model.CustomMenuSetting.system_key3_to))
                 && (string.IsNullOrEmpty(model.CustomMenuSetting.system_key4_from) || string.IsNullOrEmpty(model.CustomMenuSetting.system_key4_to))
                 && (string.IsNullOrEmpty(model.CustomMenuSetting.system_key5_from) || string.IsNullOrEmpty(model.CustomMenuSetting.system_key5_to))))
            {
                result = false;
            }

            // The pair check runs for all five keys, so any half-filled pair fails even when
            // another pair is complete.
            if (model.CustomMenuSetting.decode_logic == 2)
            {
                if (!IsValidSystemKeyFromTo(model.CustomMenuSetting.system_key1_from, model.CustomMenuSetting.system_key1_to))
                {
                    result = false;
                }
                if (!IsValidSystemKeyFromTo(model.CustomMenuSetting.system_key2_from, model.CustomMenuSetting.system_key2_to))
                {
                    result = false;
                }
                if (!IsValidSystemKeyFromTo(model.CustomMenuSetting.system_key3_from, model.CustomMenuSetting.system_key3_to))
                {
                    result = false;
                }
                if (!IsValidSystemKeyFromTo(model.CustomMenuSetting.system_key4_from, model.CustomMenuSetting.system_key4_to))
                {
                    result = false;
                }
                if (!IsValidSystemKeyFromTo(model.CustomMenuSetting.system_key5_from, model.CustomMenuSetting.system_key5_to))
                {
                    result = false;
                }
                
            }
            return result;
        }
        /// <summary>
        /// 整数チェック
        /// </summary>
        /// <returns></returns>
        private bool IsValidIntegerSystemKey(CustomMenuModel model)
        {
            // When device_type is not 0, checks that the keys in use are integers: the five single
            // keys when decode_logic is not 2, or the ten from/to fields when it is 2. Empty keys
            // pass. "12" passes, and "12a" adds MSG_VALID_INTEGER on that field.
            bool result = true;

            // 検索回路以外
            if (model.CustomMenuSetting.device_type != 0
                && model.CustomMenuSetting.decode_logic != 2)
            {
                if (!IsValidInteger(model.CustomMenuSetting.system_key1))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key1"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 1)));
                }

                if (!IsValidInteger(model.CustomMenuSetting.system_key2))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key2"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 2)));
                }

                if (!IsValidInteger(model.CustomMenuSetting.system_key3))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key3"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 3)));
                }

                if (!IsValidInteger(model.CustomMenuSetting.system_key4))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key4"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 4)));
                }

                if (!IsValidInteger(model.CustomMenuSetting.system_key5))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key5"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 5)));
                }
 
            }

            // 検索回路
            if (model.CustomMenuSetting.device_type != 0
                && model.CustomMenuSetting.decode_logic == 2)
            {
                if (!IsValidInteger(model.CustomMenuSetting.system_key1_from))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key1_from"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 1)));
                }
                if (!IsValidInteger(model.CustomMenuSetting.system_key1_to))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key1_to"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 1)));
                }

                if (!IsValidInteger(model.CustomMenuSetting.system_key2_from))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key2_from"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 2)));
                }
                if (!IsValidInteger(model.CustomMenuSetting.system_key2_to))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key2_to"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 2)));
                }


                if (!IsValidInteger(model.CustomMenuSetting.system_key3_from))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key3_from"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 3)));
                }
                if (!IsValidInteger(model.CustomMenuSetting.system_key3_to))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key3_to"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 3)));
                }


                if (!IsValidInteger(model.CustomMenuSetting.system_key4_from))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key4_from"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 4)));
                }
                if (!IsValidInteger(model.CustomMenuSetting.system_key4_to))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key4_to"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 4)));
                }
                if (!IsValidInteger(model.CustomMenuSetting.system_key5_from))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key5_from"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 5)));
                }
                if (!IsValidInteger(model.CustomMenuSetting.system_key5_to))
                {
                    result = false;
                    ModelState["CustomMenuSetting.system_key5_to"].Errors.Add(
                        string.Format(IRResource.MSG_VALID_INTEGER, string.Format(IRResource.system_key, 5)));
                }

            }
            return result;

        }
        /// <summary>
        /// 整数チェック
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsValidInteger(string value)
        {
            // An empty or null value is valid. Otherwise the value must parse as a 32-bit int, so
            // "2147483648" and "1.5" both fail.
            bool result = true;
            if (!string.IsNullOrEmpty(value))
            {
                int _value = 0;
                if (!int.TryParse(value.ToString(), out _value))
                    result = false;
            }
            return result;
        }
        /// <summary>
        /// 範囲整数
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        private bool IsValidSystemKeyFromTo(string from, string to)
        {
            // A pair passes when both sides are empty or both are filled; "10" with "" fails in
            // either order. The two values are not compared with each other.
            bool result = true;

            if (string.IsNullOrEmpty(from) && !string.IsNullOrEmpty(to))
                result = false;

            if (!string.IsNullOrEmpty(from) && string.IsNullOrEmpty(to))
                result = false;

            return result;
        }

        public ActionResult GetMenuImage(int? customId = null, int? customMenuId = null, int? imageType = 1)
        {
            try
            {
            // Returns a menu or button image resized for display. The user needs the read role
            // and, for a nonzero customId, a menu row with IsRole.
            if ( ! Common.IsCustomMenuRoleRead())
            {
                return View("RoleError");
            }
            else
            {


            // A null or 0 customId skips the per-menu check and is passed to GetCustomMenuImage as
            // given.
            if (customId.HasValue && customId != 0)
            {
                // １−４　権限制御の確認を行う
                var menu = Cmr.SetCutomMenuData(customId, customMenuId);
                if (menu == null || (menu != null && menu.Count == 0) || !menu[0].IsRole)
                {
                    return View("RoleError");
                }
            }

            // イメージ作成
            CustomMenuBiz biz = new CustomMenuBiz(cm,CustomMenuBiz.DeviceType.EVO_F );
            string imageName = string.Empty;
            int imgaeType = 0;
            // imgaeType receives the stored image's type from GetCustomMenuImage. It is separate
            // from the imageType parameter, which picks the output size.
            byte[] image = biz.GetCustomMenuImage(ref imageName,ref imgaeType , customId, customMenuId);

                // 時点では固定値
            int width = 200;
            int height = 150;
            // imageType 1, the default, gives 200x150. imageType 0 gives 50x50 when the stored
            // type is 0 and 100x50 otherwise. imageType 2 returns the stored bytes without
            // resizing.
            if (imageType == 0)
            {
                if (imgaeType == 0)
                {
                    width = 50;
                    height = 50;
                }
                else
                {
                    width = 100;
                    height = 50;
                }
            }

            // 空でない場合はリサイズする
            if (image != null )
            {
                // Only a non-null image is resized, and the target rectangle always starts at 0,0.
                if( imageType != 2 )
                    image = ConMasUtility.ResizeImage(new Rectangle(0, 0, width, height), image);
            }

            // 空であればイメージ名をimageとする
            if (string.IsNullOrEmpty(imageName))
                imageName = "image";

            // An empty name falls back to "image", and the name is URL-encoded for use as the
            // download file name.
            imageName =  Url.Encode(imageName);

            // コントローラを終了
            if (cm != null)
                cm.Dispose();
            // A missing image returns 404. Otherwise the bytes are returned with the content type
            // "image" and imageName as the file name.
            if (image == null)
                return HttpNotFound();
            return File(image, "image", imageName);
        }
            }
            finally
            {
                if (cm != null)
                    cm.Dispose();
            }
        }
    }
}
