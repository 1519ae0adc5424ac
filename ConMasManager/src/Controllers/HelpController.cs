/*
 * Serves the help pages. Every GET action renders the view named after the action with no model,
 * and every POST action redirects to Index without reading the posted form.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using ConMasManager.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    [SessionExpireFilter]
    public class HelpController : Controller
    {
        /// <summary>
        /// ヘルプ
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // MVC resolves the view from the action name, looking in the Help folder and then in
            // the shared views.
            return View();
        }

        /// <summary>
        /// 詳細
        /// </summary>
        /// <returns></returns>
        public ActionResult Details(int id)
        {
            // The same Details view is rendered with no model for any id.
            return View();
        }

        /// <summary>
        /// 作成
        /// </summary>
        /// <returns></returns>
        public ActionResult Create()
        {
            return View();
        }

        /// <summary>
        /// 作成
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Create(FormCollection collection)
        {
            try
            {
                // Redirecting makes the browser issue a GET for Index, so refreshing the page does
                // not post the form again.
                return RedirectToAction("Index");
            }
            catch
            {
                // This is reached only if building the redirect throws; the Create view is then
                // shown again with no model.
                return View();
            }
        }

        /// <summary>
        /// 編集
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit(int id)
        {
            return View();
        }

        /// <summary>
        /// 編集
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Edit(int id, FormCollection collection)
        {
            try
            {
                // Edit uses the same redirect-after-post pattern as Create.
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <returns></returns>
        public ActionResult Delete(int id)
        {
            return View();
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Delete(int id, FormCollection collection)
        {
            try
            {
                // Delete also redirects after the post, and it falls back to its own view only if
                // the redirect throws.
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }
    }
}
