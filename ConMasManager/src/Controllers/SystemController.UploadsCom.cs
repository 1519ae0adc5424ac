/*
 * Serves the system settings screens for four areas: per-user direct settings, user and group-talk
 * search, files in the reference upload directory, and common master records. The domain list is
 * stored in Session["DirectDomainList"] by DetailsUserDirect and read by both EditUserDirect
 * actions, which query again only when the entry is absent. Files are listed, deleted and saved
 * through the physical path from VirtualDirectory, and the virtual path builds each file's URL.
 * ComList keeps its filter model in Session["SystemCom"] and restores it when TempData["back"] is
 * set. Many actions answer non-Ajax requests with an EmptyResult and dispose cm in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard.Util;
using Wellarix.BrilaTra.Common;

namespace ConMasManager.Controllers{
	/// <summary>
	/// システム設定コントローラークラスです。
	/// </summary>
	public partial class SystemController : Controller {

		[UnavailableFreeDrawOnlyFilter]
		public ActionResult DetailsUserDirect(string id) {
			// The view is a partial that is loaded into a page already shown, so a plain browser
			// request gets an empty response.
			if (Request.IsAjaxRequest()) {
				SystemUserDirectEditModel model = new SystemUserDirectEditModel();

				try {
					model.user = sr.SelectUserDirect(id);

					// The list is kept in the session so the two EditUserDirect actions can build
					// their select list without another query.
					List<string[]> domainList = sr.GetDirectDomainList();
					model.domainList = sr.GetDirectDomainList();
					Session["DirectDomainList"] = domainList;

					return PartialView(model);
				} catch(Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			} else {
				return new EmptyResult();
			}
		}

		[UnavailableFreeDrawOnlyFilter]
		public ActionResult EditUserDirect(string id) {
			if (Request.IsAjaxRequest()) {
				SystemUserDirectEditModel model = new SystemUserDirectEditModel();

				try {
					model.user = sr.SelectUserDirect(id);

					// ユーザーIDはないことがある
					if (string.IsNullOrEmpty(model.user.directUser.user_id)) model.user.directUser.user_id = model.user.userId;

					// A fresh query is the fallback when the session holds no list, for example
					// when the session has expired or DetailsUserDirect has not run in it.
					if (Session["DirectDomainList"] != null) {
						model.SetDomainSelectList(Session["DirectDomainList"] as List<string[]>);
					} else {
						model.SetDomainSelectList(sr.GetDirectDomainList());
					}

					return PartialView(model);
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			} else {
				return new EmptyResult();
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		[UnavailableFreeDrawOnlyFilter]
		public ActionResult EditUserDirect(SystemUserDirectEditModel model) {
			// The posted form does not carry the select options, so they are rebuilt first and
			// every PartialView return below, including validation failures, renders with them.
			if (Session["DirectDomainList"] != null) {
				model.SetDomainSelectList(Session["DirectDomainList"] as List<string[]>);
			} else {
				model.SetDomainSelectList(sr.GetDirectDomainList());
			}

			if (ModelState.IsValid) {
				try {
					ConMasManager.MvcApplication.logger.Debug("Start");

					// Validate returns one dictionary per problem, with "key" naming the field and
					// "message" the text; any entry stops the save and re-shows the form with the
					// errors attached to those fields.
					List<Dictionary<string, string>> result = model.Validate();
					if (result.Count() > 0) {
						foreach (Dictionary<string, string> errorMessage in result) {
							ModelState.AddModelError(errorMessage["key"], errorMessage["message"]);
						}
						return PartialView(model);
					}

					// The model is saved together with the current user's ID, looked up from the
					// login name, and the client host name.
					sr.RegistUserDirect(model, Common.GetUserID(User.Identity.Name),
						Request.UserHostName);

					// The redirect reloads the saved user through DetailsUserDirect, which also
					// refreshes the session domain list.
					return RedirectToAction("DetailsUserDirect", new { id = model.user.userId });
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			}

			return PartialView(model);

		}

		/// <summary>
		/// ユーザー検索
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		[HttpPost]
		[UnavailableFreeDrawOnlyFilter]
		public ActionResult SearchDirectUser(SystemUserDirectEditModel model) {
			try {
				// The search result from sr is serialized as returned; DenyGet matches the
				// POST-only attribute.
				return Json(sr.SearchDirectUser(
					model.searchUserDomainId,
					model.searchUserName,
					model.searchMailAddress), JsonRequestBehavior.DenyGet);
			} catch (Exception ex) {
				ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
				ModelState.AddModelError("", IRResource.serverError);
				// The client receives status 500 and a JSON object whose "error" entry holds the
				// exception message.
				Response.StatusCode = 500;
				return Json(new Dictionary<string, string>() {{ "error", ex.Message }});
			}
		}

		[HttpPost]
		[UnavailableFreeDrawOnlyFilter]
		public ActionResult SearchDirectGroupTalk(SystemUserDirectEditModel model) {
			try {
				// Works the same way as SearchDirectUser, filtering group talks by domain id and
				// talk name.
				return Json(sr.SearchDirectGroupTalk(
					model.searchTalkDomainId,
					model.searchTalkName), JsonRequestBehavior.DenyGet);
			} catch (Exception ex) {
				ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
				ModelState.AddModelError("", IRResource.serverError);
				Response.StatusCode = 500;
				return Json(new Dictionary<string, string>() { { "error", ex.Message } });
			}
		}

		[UnavailableFreeDrawOnlyFilter]
		public ActionResult UploadList() {
			if (Request.IsAjaxRequest()) {
				ConMasManager.MvcApplication.logger.Debug("Start");

				SystemUploadIndexModel model = new SystemUploadIndexModel();

				try {
					// The physical path is used for file system access and the virtual path for
					// the download URL of each file.
					VirtualDirectory virtualDirecory = new VirtualDirectory(cm);
					string physicalDirectory = virtualDirecory.GetReferencePhysical();
					string virtualDirectory = virtualDirecory.GetReferenceVirtual();

					// A page size of 0 falls back to the first DEFAULT_PAGE_SIZE row of the common
					// master; a value that int.Parse cannot read throws and ends in the catch
					// below.
					model.pageSize = (model.pageSize != 0) ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
					SelectListData movSizeListData = new SelectListData(cm);
					List<SelectListExItem> sizeOptionList = movSizeListData.GetList(SelectListData.Target.PAGE_SIZE, true);
					model.pageSizeList = new SelectListEx(sizeOptionList, "Value", "Text", model.pageSize.ToString());

					List<Reference> allReferences = new List<Reference>();
					// A missing directory gives an empty list plus an error message instead of an
					// exception.
					if (Directory.Exists(physicalDirectory)) {
						foreach (string file in Directory.GetFiles(physicalDirectory)) {
							string referenceName = Path.GetFileName(file);
							// Only files directly in the directory are read. The filter is a
							// case-sensitive substring match, so searching "rep" keeps
							// "report.pdf" and skips "Report.pdf"; an empty search keeps every
							// file.
							if (!string.IsNullOrEmpty(model.searchFileName) &&
								referenceName.IndexOf(model.searchFileName) == -1) {
								continue;
							}
							Reference reference = new Reference();
							reference.FileName = referenceName;
							reference.Url = Common.UrlCombine(virtualDirectory, referenceName);
							FileInfo fi = new FileInfo(file);
							// The last write time is shown as the upload time.
							reference.DateTimeUpload = fi.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
							// Size is in KB, rounded up: 0 bytes gives 0, 1 byte and 1024 bytes
							// give 1, and 1025 bytes gives 2.
							reference.Size = Math.Ceiling(decimal.Parse(fi.Length.ToString()) / 1024).ToString();
							allReferences.Add(reference);
						}
					} else {
						ModelState.AddModelError("", IRResource.noneExsistUploadDirectory);
					}

					// Paging is applied to the whole filtered list, using pageIndex and pageSize.
					model.references = new PaginatedList<Reference>(allReferences.AsQueryable(), model.pageIndex, model.pageSize);
					model.mode = SystemModel.Manage.upload;

					return PartialView(model);
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			} else {
				return new EmptyResult();
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		[UnavailableFreeDrawOnlyFilter]
		public ActionResult UploadList(SystemUploadIndexModel model) {
			if (Request.IsAjaxRequest()) {
				try {
					ConMasManager.MvcApplication.logger.Debug("Start");

					VirtualDirectory virtualDirecory = new VirtualDirectory(cm);
					string physicalDirectory = virtualDirecory.GetReferencePhysical();
					string virtualDirectory = virtualDirecory.GetReferenceVirtual();

					// chkFiles holds the checked names separated by commas. The listing is rebuilt
					// after deleting, so the response shows the files that remain.
					if (model.act == "delete") {

                        // 削除権限のチェック
                        GroupRoleManager util = new GroupRoleManager();
                        // Without the delete role no file is touched; the role error goes to
                        // ViewBag.Message and the listing is still rendered.
                        if (util.IsDataManageDelete())
                        {
                            foreach (string file in model.chkFiles.Split((new char[] { ',' })))
                            {
                                // Each name must resolve to a file directly inside the reference
                                // directory. With base C:\ref, "a.txt" passes, while "..\a.txt",
                                // "sub\a.txt" and an empty entry left by a trailing comma are
                                // skipped.
                                if (!IsReferenceFilePath(physicalDirectory, file))
                                {
                                    continue;
                                }
                                // File.Delete does not throw for a missing file, but any other I/O
                                // error ends the loop and reaches the catch, leaving later names
                                // undeleted.
                                System.IO.File.Delete(Path.Combine(physicalDirectory, file));
                            }
                        }
                        else
                        {
                            ViewBag.Message = string.Format(IRResource.RoleError, IRResource.SystemResource_upload);
                        }
                    }

                    // From here the listing is built the same way as in the GET action, with the
                    // posted filter, page and page size.
                    model.pageSize = (model.pageSize != 0) ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
					SelectListData movSizeListData = new SelectListData(cm);
					List<SelectListExItem> sizeOptionList = movSizeListData.GetList(SelectListData.Target.PAGE_SIZE, true);
					model.pageSizeList = new SelectListEx(sizeOptionList, "Value", "Text", model.pageSize.ToString());

					List<Reference> allReferences = new List<Reference>();
					if (Directory.Exists(physicalDirectory)) {
						foreach (string file in Directory.GetFiles(physicalDirectory)) {
							string referenceName = Path.GetFileName(file);
							if (!string.IsNullOrEmpty(model.searchFileName) &&
								referenceName.IndexOf(model.searchFileName) == -1) {
								continue;
							}
							Reference reference = new Reference();
							reference.FileName = referenceName;
							reference.Url = Common.UrlCombine(virtualDirectory, referenceName);
							FileInfo fi = new FileInfo(file);
							reference.DateTimeUpload = fi.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
							reference.Size = Math.Ceiling(decimal.Parse(fi.Length.ToString()) / 1024).ToString();
							allReferences.Add(reference);
						}
					} else {
						ModelState.AddModelError("", IRResource.noneExsistUploadDirectory);
					}

					model.references = new PaginatedList<Reference>(allReferences.AsQueryable(), model.pageIndex, model.pageSize);
					model.mode = SystemModel.Manage.upload;

					return PartialView(model);
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			} else {
				return new EmptyResult();
			}
		}

		/// <summary>
		/// 指定ファイルが参照ファイルディレクトリ直下にあるかを判定します。
		/// </summary>
		private static bool IsReferenceFilePath(string directory, string fileName) {
			// An empty name is rejected, because combining it with the directory would return the
			// directory itself.
			if (string.IsNullOrEmpty(fileName)) return false;
			// An empty directory is treated as the current working directory.
			string baseDirectory = string.IsNullOrEmpty(directory) ? "." : directory;
			// GetFullPath resolves ".." segments and separators, and trimming trailing separators
			// makes "C:\ref\" and "C:\ref" compare equal. Invalid path characters make it throw,
			// which reaches the caller's catch.
			string basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			// A rooted fileName makes Path.Combine return fileName alone, so an absolute path
			// elsewhere gets its own parent directory and fails the comparison.
			string parentPath = Path.GetDirectoryName(Path.GetFullPath(Path.Combine(baseDirectory, fileName)));
			// GetDirectoryName returns null when the path is a root, such as "C:\".
			if (parentPath == null) return false;
			parentPath = parentPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			// The comparison ignores case, so "C:\Ref" and "c:\ref" count as the same directory.
			return string.Equals(basePath, parentPath, StringComparison.OrdinalIgnoreCase);
		}

		[UnavailableFreeDrawOnlyFilter]
		public ActionResult CreateUpload() {
			// The empty create form is rendered as a full view, not a partial.
			SystemUploadCreateModel model = new SystemUploadCreateModel();

			try {
				ConMasManager.MvcApplication.logger.Debug("Start");

				return View(model);
			} catch (Exception ex) {
				ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
				ModelState.AddModelError("", IRResource.serverError);
				return View(model);
			} finally {
				if (cm != null) cm.Dispose();
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		[UnavailableFreeDrawOnlyFilter]
		public ActionResult CreateUpload(SystemUploadCreateModel model) {
			if (ModelState.IsValid) {
				try {
					ConMasManager.MvcApplication.logger.Debug("Start");

					VirtualDirectory virtualDirecory = new VirtualDirectory(cm);
					string physicalDirectory = virtualDirecory.GetReferencePhysical();

					// Set when at least one posted file was skipped because of a name clash, so
					// the form is shown again with the per-file errors.
					bool isNotify = false;
					// ファイルを指定ディレクトリに保存する
					foreach (string file in Request.Files) {
						HttpPostedFileBase hpf = Request.Files[file] as HttpPostedFileBase;
						if (hpf.ContentLength == 0) {
							continue;
						}
						// Only the bare name is kept, dropping any directory part the client sent
						// with the file name.
						string fileName = Path.GetFileName(hpf.FileName);

						// An existing file is never overwritten; the clash is reported for that
						// name and the remaining files are still saved.
						if(System.IO.File.Exists(Path.Combine(physicalDirectory, fileName))) {
							ModelState.AddModelError("", string.Format(IRResource.MSG_FILE_EXISTS_NAME, fileName));
							isNotify = true;
							continue;
						}

						hpf.SaveAs(Path.Combine(physicalDirectory, fileName));
					}

					// The message is set even when some files were skipped, so the re-shown form
					// carries both the success message and the clash errors.
					ViewBag.Message = string.Format(IRResource.MSG_INSERT_SUCCESS, IRResource.SystemResource_upload);

					if(isNotify) {
						return View(model);
					}

					// With no clashes the browser returns to the settings index with the upload
					// screen selected.
					return RedirectToAction("Index", new { act = SystemModel.Manage.upload });
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", string.Format(IRResource.MSG_INSERT_FAILUED, IRResource.SystemResource_upload));
					return View(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			}
			return View(model);
		}

		public ActionResult ComList(SystemComIndexModel model) {
			if (Request.IsAjaxRequest()) {
				try {
					ConMasManager.MvcApplication.logger.Debug("Start");

					// When returning with TempData["back"] set, the filter saved earlier replaces
					// the posted one; otherwise the posted filter is saved for that later return.
					if (TempData["back"] != null && Session["SystemCom"] != null) {
						model = (SystemComIndexModel)Session["SystemCom"];
					} else {
						Session["SystemCom"] = model;
					}
					LicenseManager lm = new LicenseManager();
					// The license's FreeDrawOnly flag is passed to every common master query in
					// this file.
					model.mst_commons = sr.SelectCom(-1, model, lm.FreeDrawOnly);
					model.mode = SystemModel.Manage.com;
					SelectListData comKeyListData = new SelectListData(cm);
					List<SelectListExItem> comKeyOptionList = comKeyListData.GetList(SelectListData.Target.COM_KEY, true);

					// 選択肢では初期表示がないのでいったん除外する。最終的には全データから選択肢のデータを作る
					var displayKeys = sr.SelectCom(new SystemComIndexModel(), lm.FreeDrawOnly).Select(record => record.com_key)
						.Distinct();
					// Options whose key has no record in an unfiltered query are removed, while
					// the "-1" option is kept. With options A, B and C and records only for A and
					// C, B is dropped.
					comKeyOptionList.RemoveAll(comKeyOption => (comKeyOption.Value != "-1") && !displayKeys.Contains(comKeyOption.Value));

					// The current filter key stays selected in the rebuilt list.
					model.comKeyList = new SelectListEx(comKeyOptionList, "Value", "Text", model.com_key);

					return PartialView(model);

				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			} else {
				return new EmptyResult();
			}
		}

		public ActionResult DetailsCom(int id) {
			if (Request.IsAjaxRequest()) {
				SystemComEditModel model = new SystemComEditModel();
				LicenseManager lm = new LicenseManager();
				// Only the first record that SelectCom returns for the id is shown.
				model.mst_common = sr.SelectCom(id, lm.FreeDrawOnly).First();

				return PartialView(model);
			} else {
				return new EmptyResult();
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult DetailsCom(SystemComEditModel model) {
			if (Request.IsAjaxRequest()) {
				LicenseManager lm = new LicenseManager();
				// After a successful delete the "BackIndex" partial is returned. A missing role or
				// a failure falls through and re-shows the details with the message or the error.
				if (model.act == "delete") {
					try {
						ConMasManager.MvcApplication.logger.Debug("Start");

                        // 削除権限のチェック
                        GroupRoleManager util = new GroupRoleManager();
                        if (util.IsSystemSettingDelete())
                        {
                            sr.DeleteCom(model.mst_common.com_id, lm.FreeDrawOnly);
                            ViewBag.Message = string.Format(IRResource.MSG_DELETE_SUCCESS, IRResource.mstCommon);
                            return PartialView("BackIndex");
                        }
                        else
                        {
                            ViewBag.Message = string.Format(IRResource.RoleError, IRResource.mstCommon);
                        }


                    } catch (Exception ex) {
						ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
						ModelState.AddModelError("", string.Format(IRResource.MSG_DELETE_FAILUED, IRResource.mstCommon));
					} finally {
						if (cm != null) cm.Dispose();
					}
				}

				// The record is read again from the database, so the details show what is stored,
				// whatever was posted.
				model.mst_common = sr.SelectCom(model.mst_common.com_id, lm.FreeDrawOnly).First();

				// エラーの場合は画面表示
				return PartialView(model);
			} else {
				return new EmptyResult();
			}
		}

		public ActionResult CreateCom() {

			if (Request.IsAjaxRequest()) {
				SystemComEditModel model = new SystemComEditModel();

				SelectListData localeOptionListData = new SelectListData(cm);
				List<SelectListExItem> localeOptionList = localeOptionListData.GetList(SelectListData.Target.LOCALE, true);
				// This requires the new SystemComEditModel to already hold an mst_common instance
				// to receive the locale options.
				model.mst_common.localeList = new SelectListEx(localeOptionList, "Value", "Text");

				return PartialView(model);
			} else {
				return new EmptyResult();
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult CreateCom(SystemComEditModel model) {
			if (ModelState.IsValid) {
				try {
					ConMasManager.MvcApplication.logger.Debug("Start");

					long resultID = -1;
					// InsertCom writes the new record's ID into resultID by reference, and the
					// redirect opens the details for that ID.
					sr.InsertCom(model, Common.GetUserID(User.Identity.Name), ref resultID);

					ViewBag.Message = string.Format(IRResource.MSG_INSERT_SUCCESS, IRResource.mstCommon);
					return RedirectToAction("DetailsCom", new { id = resultID });
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", string.Format(IRResource.MSG_INSERT_FAILUED, IRResource.mstCommon));
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			}

			// The posted form does not carry the locale options, so they are rebuilt before the
			// form is shown again with its errors.
			SelectListData localeOptionListData = new SelectListData(cm);
			List<SelectListExItem> localeOptionList = localeOptionListData.GetList(SelectListData.Target.LOCALE, true);
			model.mst_common.localeList = new SelectListEx(localeOptionList, "Value", "Text");

			// エラーの場合は画面表示
			return PartialView(model);
		}

		public ActionResult EditCom(int id) {
			if (Request.IsAjaxRequest()) {
				SystemComEditModel model = new SystemComEditModel();

				try {
					ConMasManager.MvcApplication.logger.Debug("Start");

					LicenseManager lm = new LicenseManager();
					// The record is loaded the same way as in DetailsCom, and the locale options
					// are added for the edit form.
					model.mst_common = sr.SelectCom(id, lm.FreeDrawOnly).First();

					SelectListData localeOptionListData = new SelectListData(cm);
					List<SelectListExItem> localeOptionList = localeOptionListData.GetList(SelectListData.Target.LOCALE, true);
					model.mst_common.localeList = new SelectListEx(localeOptionList, "Value", "Text");

					return PartialView(model);
				} catch (Exception ex) {
					ConMasManager.MvcApplication.logger.Error(Request.UserHostName, ex);
					ModelState.AddModelError("", IRResource.serverError);
					return PartialView(model);
				} finally {
					if (cm != null) cm.Dispose();
				}
			} else {
				return new EmptyResult();
			}
		}

	}
}
