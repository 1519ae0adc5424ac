/*
 * Builds and saves the ten-row document reference list edited for one sheet of a top, using def_
 * records in Def mode and rep_ records otherwise, and writes message, top-timestamp and lock
 * records to the database. EditLibraryReferenceControl assembles the screen model, either fresh
 * from the database or from the copy kept in the session under SESSION_EditLibrary. It then merges
 * any documents chosen in a selection stored under SESSION_LIBRARY_DEF_REP_SELECT and writes the
 * model back to the session. SaveReferenceController reorders and renumbers the edited rows before
 * handing them to SaveReference. GetMessage and SaveMessage read and write one message record
 * through MessageBiz, and SaveMessage calls UpdateTopDate inside its transaction so the top's
 * embedded XML and update columns change together with the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Diagnostics;

using Wellarix.Standard;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Biz;
using System.Web;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.API.Data;
using System.Web.Configuration;
using log4net;
using System.Web.Routing;
using System.Xml.Linq;
using System.Security.Cryptography;

namespace ConMasManager.Models
{
    public partial class DefReportRepository
    {
        /// <summary>
        ///  参照資料追加画面で使用するLibraryを取得して返す
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="pageIndex"></param>
        /// <param name="mode"></param>
        /// <param name="Session"></param>
        /// <param name="userId"></param>
        /// <param name="stEdit"></param>
        /// <returns></returns>
        public DefReportEditReferenceModel EditLibraryReferenceControl(int topId, int pageIndex, LabelList.ReportMode mode, HttpSessionStateBase Session, string userId, string stEdit = "")
        {
            //モデルの作成
            DefReportEditReferenceModel model = new DefReportEditReferenceModel();
            // The report-side lookups (sheets, references, top) go through InputReportRepository,
            // while Def mode uses this class's own FindSheet, FindReference and FindTop; both read
            // through the same cm.
            InputReportRepository reposit = new InputReportRepository(cm);
            //モード設定
            model.mode = mode;

            //sheet情報を取得
            if (mode == LabelList.ReportMode.Def)
            {
                // The page size is 1, so each page holds one sheet, and the code below reads
                // def_sheets[0] as the current sheet without a check; pageIndex must therefore
                // point at an existing sheet.
                model.def_sheets = new PaginatedList<def_sheet>(FindSheet(topId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);
            }
            else
            {
                // Report sheets use the same one-sheet-per-page paging, read through
                // InputReportRepository.
                model.rep_sheets = new PaginatedList<rep_sheet>(reposit.FindSheet(topId, -1, false, false).AsQueryable(), pageIndex, 1);
            }

            //初期遷移の場合
            if (stEdit == "EDIT" || Session["SESSION_EditLibrary"] == null)
            {
                //参照情報を取得
                Session["SESSION_EditLibrary"] = null;
                // A fresh load happens when the caller passes "EDIT" or nothing is cached. The
                // cached model has just been dropped, so references and clusters are reread for
                // the current sheet and anything held in the session copy is discarded.
                if (mode == LabelList.ReportMode.Def)
                {
                    // References are read only for the sheet shown on this page.
                    model.def_references = FindReference(model.def_sheets[0].def_sheet_id);
                    // If fewer than ten references are stored, the stored rows are kept and
                    // blank rows are added until there are ten rows numbered up to 10.
                    if (model.def_references == null || model.def_references.Count < 10)
                    {
                        // A null result is replaced by an empty list, so the padding below yields
                        // ten blank rows.
                        if (model.def_references == null)
                            model.def_references = new List<def_reference>();
                        if (model.def_references.Count < 10)
                        {
                            //initialize ten lines
                            for (int i = model.def_references.Count; i < 10; i++)
                            {
                                def_reference tmp = new def_reference();
                                // Padding starts at the current count. For example, with 3 stored
                                // rows the new rows get diplay_number 4 through 10, and a list of
                                // ten or more rows is left untouched.
                                tmp.diplay_number = i + 1;
                                model.def_references.Add(tmp);
                            }
                        }
                    }
                    //cluster情報を取得
                    model.DefClusters = FindCluster(model.def_sheets[0].def_sheet_id, userId, true);
                }
                else
                {
                    // The report side mirrors Def mode: references for the current report sheet,
                    // padded to ten rows, then clusters through FindRepActionCluster instead of
                    // FindCluster.
                    model.rep_references = reposit.FindReference(model.rep_sheets[0].rep_sheet_id);
                    // If fewer than ten references are stored, the stored rows are kept and
                    // blank rows are added until there are ten rows numbered up to 10.
                    if (model.rep_references == null || model.rep_references.Count < 10)
                    {
                        if (model.rep_references == null)
                            model.rep_references = new List<rep_reference>();
                        if (model.rep_references.Count < 10)
                        {
                            //initialize ten lines
                            for (int i = model.rep_references.Count; i < 10; i++)
                            {
                                rep_reference tmp = new rep_reference();
                                tmp.diplay_number = i + 1;
                                model.rep_references.Add(tmp);
                            }
                        }
                    }
                    //cluster情報を取得
                    model.DefClusters = FindRepActionCluster(model.rep_sheets[0].rep_sheet_id, userId);
                }
            }
            else
            {
                // Later calls reuse the model cached in the session, so reference rows, clusters
                // and fields such as updateReferenceIndex and ConMasObjectType come from the
                // stored model. Only the sheet list is refetched for the new pageIndex; references
                // are not reloaded for the sheet now shown.
                model = (DefReportEditReferenceModel)Session["SESSION_EditLibrary"];
                if (mode == LabelList.ReportMode.Def)
                {
                    // Refreshing only the sheets keeps def_sheets[0] in step with pageIndex for
                    // the top and sheet_id lookups below.
                    model.def_sheets = new PaginatedList<def_sheet>(FindSheet(topId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);
                }
                else
                {
                    model.rep_sheets = new PaginatedList<rep_sheet>(reposit.FindSheet(topId, -1, false, false).AsQueryable(), pageIndex, 1);
                }
            }
            //ページ番号
            model.sheet_rownum = pageIndex;

            //----------------------------document Clusterにシートの情報を当てはめておく処理
            //TOP情報を取得
            if (mode == LabelList.ReportMode.Def)
            {
                // Top and sheet_id are refreshed on every call from the current page's sheet, and
                // sheet_id is later copied into rows filled from the selection.
                model.defTop = FindTop(topId, userId, Common.getLocal(Session), false);
                model.sheet_id = model.def_sheets[0].def_sheet_id;
            }
            else
            {
                // The report top comes from InputReportRepository, and from here on sheet_id holds
                // a rep_sheet_id.
                model.repTop = reposit.FindTop(topId, userId, Common.getLocal(Session), false, false);
                model.sheet_id = model.rep_sheets[0].rep_sheet_id;
            }

            // A selection stored in the session under this key is consumed here. It is merged into
            // the model and cleared at the end of the block, so a later call does not apply it
            // twice.
            if (Session["SESSION_LIBRARY_DEF_REP_SELECT"] != null)
            {
                // DocumentLibrary is built with cm and the name mst_common_document; both
                // GetDocumentInfo and GetDocumentData below read through it.
                Wellarix.BrilaTra.Common.DocumentLibrary DocLib = new Wellarix.BrilaTra.Common.DocumentLibrary(cm, "mst_common_document");
                // SelectListData holds the chosen document numbers as strings.
                CommonSelectListInfo SelInfo = (CommonSelectListInfo)Session["SESSION_LIBRARY_DEF_REP_SELECT"];
                // An empty selection skips the merge but still reaches the clearing step, so it
                // only removes the session entry.
                if (0 < SelInfo.SelectListData.Count)
                {
                    // ConMasObjectType "1" sends the selection to a cluster instead of a reference
                    // row. In that case updateReferenceIndex is compared with cluster_id rather
                    // than used as a row index.
                    if (model.ConMasObjectType == "1")
                    {
                        // Nothing happens unless a cluster whose cluster_id equals
                        // updateReferenceIndex exists, and only the first selected document is
                        // used for it.
                        if (SelInfo.SelectListData.Count > 0 && model.DefClusters != null && model.DefClusters.Count > 0 && model.DefClusters.Where(child => child.cluster_id == model.updateReferenceIndex).Count() > 0)
                        {
                            var clusdef = model.DefClusters.Where(child => child.cluster_id == model.updateReferenceIndex).First();
                            // The first selected entry is parsed with int.Parse, so it must be an
                            // integer string; the returned table is disposed when the block ends.
                            using (var docinfo = DocLib.GetDocumentInfo(int.Parse(SelInfo.SelectListData[0]), false, ""))
                            {
                                if (docinfo.Rows.Count > 0)
                                {
                                    // The cluster takes document_id, the display name and the
                                    // original file name from document_name_org. If the lookup
                                    // returns no row, the cluster is left unchanged.
                                    clusdef.DocumentId = docinfo.Rows[0]["document_id"].ToString();
                                    clusdef.DocumentName = docinfo.Rows[0]["document_name"].ToString();
                                    clusdef.DocumentFileName = docinfo.Rows[0]["document_name_org"].ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        // A negative updateReferenceIndex means a bulk add into free rows; zero or
                        // more means overwriting that one row.
                        if (model.updateReferenceIndex < 0)
                        {
                            //複数の場合
                            int count = SelInfo.SelectListData.Count;
                            // At most ten selections are processed, matching the ten reference
                            // rows. For example, 14 selected ids give 10 iterations, and ids 11 to
                            // 14 are ignored.
                            if (10 < count)
                                count = 10;
                            for (int i = 0; i < count; i++)
                            {
                                string docNo = SelInfo.SelectListData[i];
                                double test;		//お試し検証用
                                // Entries that do not parse as numbers are skipped without
                                // stopping the loop.
                                if (double.TryParse(docNo, System.Globalization.NumberStyles.Any, null, out test))
                                {
                                    int intDocNo = int.Parse(docNo);
                                    DataTable table = new DataTable();							//参照table作成
                                    // The table returned here replaces the empty one just created.
                                    // Its first row is read directly, so each selected id is
                                    // expected to return at least one row.
                                    table = DocLib.GetDocumentData(intDocNo, false, "", false);			//参照table
                                    if (table.Rows[0]["document_id"] != null)
                                    {
                                        // A null or blank document_id leaves this selection
                                        // unused.
                                        if (table.Rows[0]["document_id"].ToString() != "")
                                        {
                                            int docnum = int.Parse(table.Rows[0]["document_id"].ToString());

                                            // Duplicates are detected by document_id across every
                                            // row, so a document already referenced anywhere in
                                            // the list is not added a second time.
                                            bool exist = false;		//重複確認
                                            if (mode == LabelList.ReportMode.Def)
                                            {
                                                for (int j = 0; j < model.def_references.Count; j++)			//modelが持つreferencesを捜索
                                                {
                                                    if (model.def_references[j].document_id == docnum)		//重複している
                                                    {
                                                        exist = true;	//重複
                                                        break;
                                                    }
                                                }

                                                if (!exist)				//重複していなかったら
                                                {
                                                    // over stays true only when the scan below finds no
                                                    // empty row.
                                                    bool over = true;				//空拡張フラグ用
                                                    for (int j = 0; j < model.def_references.Count; j++)		//modelの参照に空があるか捜索
                                                    {
                                                        // A row counts as empty only when both
                                                        // reference_value and reference_name are null or
                                                        // blank. The first such row, scanning from the top,
                                                        // receives the document.
                                                        if ((model.def_references[j].reference_value == "" || model.def_references[j].reference_value == null) && (model.def_references[j].reference_name == "" || model.def_references[j].reference_name == null))
                                                        {
                                                            // The row takes the document's id, name, type and
                                                            // original file name, and is tied to this top, the
                                                            // current sheet_id and that sheet's def_sheet_no.
                                                            model.def_references[j].document_id = int.Parse(table.Rows[0]["document_id"].ToString());
                                                            model.def_references[j].reference_name = table.Rows[0]["document_name"].ToString();
                                                            model.def_references[j].reference_type = table.Rows[0]["document_type"].ToString();
                                                            model.def_references[j].reference_value = table.Rows[0]["document_name_org"].ToString();
                                                            model.def_references[j].def_top_id = topId;
                                                            model.def_references[j].def_sheet_id = model.sheet_id;
                                                            model.def_references[j].def_sheet_no = model.def_sheets[0].def_sheet_no;

                                                            over = false;
                                                            break;						//空あった
                                                        }
                                                    }
                                                    // With no empty row left, this break leaves the
                                                    // selection loop itself, not just the scan, so every
                                                    // later selected document is dropped. For example,
                                                    // with 8 filled rows and 4 new picks, picks 1 and 2
                                                    // fill rows 9 and 10, and picks 3 and 4 are
                                                    // discarded.
                                                    if (over)
                                                    {
                                                        break;						//空入ってない
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The report branch repeats the Def mode's duplicate
                                                // check, first-empty-row fill and early stop on
                                                // rep_references, setting rep_top_id, rep_sheet_id
                                                // and rep_sheet_no.
                                                for (int j = 0; j < model.rep_references.Count; j++)			//modelが持つreferencesを捜索
                                                {
                                                    if (model.rep_references[j].document_id == docnum)		//重複している
                                                    {
                                                        exist = true;	//重複
                                                        break;
                                                    }
                                                }

                                                if (!exist)				//重複していなかったら
                                                {
                                                    bool over = true;				//空拡張フラグ用
                                                    for (int j = 0; j < model.rep_references.Count; j++)		//modelの参照に空があるか捜索
                                                    {
                                                        if ((model.rep_references[j].reference_value == "" || model.rep_references[j].reference_value == null) && (model.rep_references[j].reference_name == "" || model.rep_references[j].reference_name == null))
                                                        {
                                                            model.rep_references[j].document_id = int.Parse(table.Rows[0]["document_id"].ToString());
                                                            model.rep_references[j].reference_name = table.Rows[0]["document_name"].ToString();
                                                            model.rep_references[j].reference_type = table.Rows[0]["document_type"].ToString();
                                                            model.rep_references[j].reference_value = table.Rows[0]["document_name_org"].ToString();
                                                            model.rep_references[j].rep_top_id = topId;
                                                            model.rep_references[j].rep_sheet_id = model.sheet_id;
                                                            model.rep_references[j].rep_sheet_no = model.rep_sheets[0].rep_sheet_no;
                                                            over = false;
                                                            break;						//空あった
                                                        }
                                                    }
                                                    if (over)
                                                    {
                                                        break;						//空入ってない
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //単数の場合
                            string docNo = SelInfo.SelectListData[0];
                            double test;		//お試し検証用
                            // Single mode uses only the first selected id and overwrites the row
                            // at updateReferenceIndex whatever it held, so that index must be
                            // below the row count.
                            if (double.TryParse(docNo, System.Globalization.NumberStyles.Any, null, out test))
                            {
                                int intDocNo = int.Parse(docNo);
                                DataTable table = new DataTable();							//参照table作成
                                table = DocLib.GetDocumentData(intDocNo, false, "", false);			//参照table
                                if (table.Rows[0]["document_id"] != null)
                                {
                                    if (table.Rows[0]["document_id"].ToString() != "")
                                    {
                                        int docnum = int.Parse(table.Rows[0]["document_id"].ToString());

                                        bool exist = false;		//重複確認
                                        if (mode == LabelList.ReportMode.Def)
                                        {
                                            for (int j = 0; j < model.def_references.Count; j++)			//modelが持つreferencesを捜索
                                            {
                                                // The duplicate scan includes the target row itself,
                                                // so choosing the document that row already holds
                                                // leaves it unchanged.
                                                if (model.def_references[j].document_id == docnum)		//重複している
                                                {
                                                    exist = true;	//重複
                                                    break;
                                                }
                                            }

                                            if (!exist)				//重複していなかったら
                                            {
                                                // Unlike bulk mode there is no emptiness check, so
                                                // the row's existing name, type and value are
                                                // replaced.
                                                model.def_references[model.updateReferenceIndex].document_id = int.Parse(table.Rows[0]["document_id"].ToString());
                                                model.def_references[model.updateReferenceIndex].reference_name = table.Rows[0]["document_name"].ToString();
                                                model.def_references[model.updateReferenceIndex].reference_type = table.Rows[0]["document_type"].ToString();
                                                model.def_references[model.updateReferenceIndex].reference_value = table.Rows[0]["document_name_org"].ToString();
                                                model.def_references[model.updateReferenceIndex].def_top_id = topId;
                                                model.def_references[model.updateReferenceIndex].def_sheet_id = model.sheet_id;
                                                model.def_references[model.updateReferenceIndex].def_sheet_no = model.def_sheets[0].def_sheet_no;
                                            }
                                        }
                                        else
                                        {
                                            for (int j = 0; j < model.rep_references.Count; j++)			//modelが持つreferencesを捜索
                                            {
                                                if (model.rep_references[j].document_id == docnum)		//重複している
                                                {
                                                    exist = true;	//重複
                                                    break;
                                                }
                                            }

                                            if (!exist)				//重複していなかったら
                                            {
                                                // Report rows are overwritten the same way and tied
                                                // to the report top and sheet.
                                                model.rep_references[model.updateReferenceIndex].document_id = int.Parse(table.Rows[0]["document_id"].ToString());
                                                model.rep_references[model.updateReferenceIndex].reference_name = table.Rows[0]["document_name"].ToString();
                                                model.rep_references[model.updateReferenceIndex].reference_type = table.Rows[0]["document_type"].ToString();
                                                model.rep_references[model.updateReferenceIndex].reference_value = table.Rows[0]["document_name_org"].ToString();
                                                model.rep_references[model.updateReferenceIndex].rep_top_id = topId;
                                                model.rep_references[model.updateReferenceIndex].rep_sheet_id = model.sheet_id;
                                                model.rep_references[model.updateReferenceIndex].rep_sheet_no = model.rep_sheets[0].rep_sheet_no;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Clearing after the merge keeps the same selection from being applied again on
                // the next call.
                Session["SESSION_LIBRARY_DEF_REP_SELECT"] = null;
            }
            // Each row whose display number text is not numeric, such as null or blank text, is
            // renumbered to its position; for example, row index 4 gets 5 and text "5". Rows with
            // numeric text keep their number. Exactly the first ten rows are visited, so the list
            // must hold at least ten.
            for (int i = 0; i < 10; i++)
            {
                if (mode == LabelList.ReportMode.Def)
                {
                    double test;
                    if (!double.TryParse(model.def_references[i].diplay_number_text, System.Globalization.NumberStyles.Any, null, out test))
                    {
                        model.def_references[i].diplay_number = i + 1;
                        model.def_references[i].diplay_number_text = model.def_references[i].diplay_number.ToString();
                    }
                }
                else
                {
                    double test;
                    if (!double.TryParse(model.rep_references[i].diplay_number_text, System.Globalization.NumberStyles.Any, null, out test))
                    {
                        model.rep_references[i].diplay_number = i + 1;
                        model.rep_references[i].diplay_number_text = model.rep_references[i].diplay_number.ToString();
                    }
                }
            }
            SelectListData listdata = new SelectListData(cm);
            // ReferenceTypeList is rebuilt on every call from ReferenceTypeOptions, and the true
            // argument is passed unchanged to GetList.
            model.ReferenceTypeList = listdata.GetList(typeof(ReferenceTypeOptions), true);
            // Caching the model here is what lets the next call take the session branch instead of
            // reloading.
            Session["SESSION_EditLibrary"] = model;
            return model;
        }
        /// <summary>
        /// Reorders the edited reference rows into ten fixed slots and renumbers them before
        /// SaveReference writes them. Rows with a reference value and a numeric display number come
        /// first in number order. Valued rows without a number follow in their current order, then
        /// rows without a value in their current order, and ties keep the earlier row first.
        /// </summary>
        public void SaveReferenceController(DefReportEditReferenceModel refModel, string userId)
        {
            MvcApplication.logger.Debug("Start");
            //10個の箱
            if (refModel.mode == LabelList.ReportMode.Def)
            {
                // The ten pre-made slots are filled by computed position. Any slot no row lands in
                // stays a new blank reference.
                List<def_reference> def_referenceList = new List<def_reference>();     //新しいリスト
                for (int i = 0; i < 10; i++)
                {
                    def_reference tmp = new def_reference();
                    def_referenceList.Add(tmp);
                }
                //表示番号が入っていないものは消しておく。変換できない値は削除
                for (int i = 0; i < refModel.def_references.Count; i++)
                {
                    double diplayNum;
                    // Non-numeric or null text becomes "", so the ranking below can test for ""
                    // alone. Numeric text is truncated toward zero, so "2.9" gives 2 and "-1.5"
                    // gives -1.
                    if (!double.TryParse(refModel.def_references[i].diplay_number_text, System.Globalization.NumberStyles.Any, null, out diplayNum))
                    {
                        refModel.def_references[i].diplay_number_text = "";
                    }
                    else
                    {
                        refModel.def_references[i].diplay_number = (int)double.Parse(refModel.def_references[i].diplay_number_text);
                    }
                }
                //並び替え
                for (int i = 0; i < refModel.def_references.Count; i++)
                {
                    // count is the number of rows that must come before row i. Every pair is
                    // decided one way only, so each row gets a distinct count from 0 to Count-1.
                    int count = 0;
                    for (int j = 0; j < refModel.def_references.Count; j++)
                    {
                        // The branch first tests whether row i has a display number; the inner
                        // tests then check value presence before comparing numbers.
                        if (refModel.def_references[i].diplay_number_text != "")	//iの表示番号が空であるか
                        {
                            //iが空でない
                            if (refModel.def_references[i].reference_value != "" && refModel.def_references[i].reference_value != null)	//i空でない
                            {
                                if (refModel.def_references[j].reference_value != "" && refModel.def_references[j].reference_value != null)	//j空でない
                                {
                                    if (refModel.def_references[j].diplay_number_text != "")		//jの表示番号が空であるか	//変更20160714
                                    {
                                        //j空でない
                                        if (refModel.def_references[i].diplay_number > refModel.def_references[j].diplay_number)		//iの表示番号がjよりも大きいかで
                                        {
                                            // For example, rows [value a, "3"], [value b, no
                                            // number], [value c, "1"] and [no value] get counts 1,
                                            // 2, 0 and 3. The order becomes c, a, b, then the
                                            // empty row.
                                            count++;
                                        }
                                        else if (refModel.def_references[i].diplay_number == refModel.def_references[j].diplay_number)
                                        {
                                            // Equal display numbers keep their incoming order,
                                            // because the later row counts the earlier one.
                                            if (i > j)	//同じ表示番号だったらiよりjが大きいかどうかで番号を決める
                                                count++;
                                        }
                                        //同じだったら他を見て決める
                                    }
                                    //else j空
                                }
                            }
                            else//iが空だったらjが空でなかったらjの後に、
                            {
                                // A row with a number but no value still goes after every valued
                                // row, since the number only sorts valued rows.
                                if (refModel.def_references[j].reference_value != "" && refModel.def_references[j].reference_value != null)	//j空でない
                                {
                                    //i空 j空でないならカウントアップ
                                    count++;
                                }
                                else
                                {
                                    //両方空なら順番
                                    if (i > j)
                                        count++;
                                }
                            }
                        }
                        else//iが空だったら	表示番号はない場合は上から入れていけばいいかな。まあ、それ以外要素を
                        {
                            //iが空です
                            if (refModel.def_references[i].reference_value != "" && refModel.def_references[i].reference_value != null)	//i空でない
                            {
                                if (refModel.def_references[j].reference_value != "" && refModel.def_references[j].reference_value != null)	//j空でない
                                {
                                    // A valued row without a number goes after every valued row
                                    // that has one, and after earlier valued rows without one.
                                    if (refModel.def_references[j].diplay_number_text != "")		//jの表示番号が空であるか
                                    {
                                        //結局jに勝つことはできないから
                                        count++;
                                    }
                                    else
                                    {
                                        //jも表示番号が空です両方参照されていない
                                        if (i > j)
                                            count++;
                                    }
                                }
                            }
                            else
                            {
                                // A row with neither value nor number goes after every valued row
                                // and keeps its incoming order among other empty rows. Only
                                // reference_value decides emptiness here, while the edit screen's
                                // empty-row test also checks reference_name.
                                if (refModel.def_references[j].reference_value != "" && refModel.def_references[j].reference_value != null)	//j空でない
                                {
                                    //jが参照ありならjの後
                                    count++;
                                }
                                else
                                {
                                    //jも空だったら
                                    if (i > j)
                                        count++;
                                }
                            }
                        }
                    }
                    // Placing each row by its count builds the sorted list in one pass without
                    // swapping. The target list has ten slots, so count must stay below ten.
                    def_referenceList[count] = refModel.def_references[i];

                }
                // The model's list is replaced rather than edited, so the sorted slots become the
                // only rows passed on.
                refModel.def_references = new List<def_reference>();        //リストの再生成
                //表示番号再挿入
                for (int i = 0; i < 10; i++)
                {
                    if (i < def_referenceList.Count)
                    {
                        // Both diplay_number and reference_id are rewritten from the final slot,
                        // so they run 1 to 10 in display order whatever values the rows came in
                        // with. diplay_number_text is not updated here.
                        def_referenceList[i].diplay_number = i + 1;
                        def_referenceList[i].reference_id = i + 1;
                        refModel.def_references.Add(def_referenceList[i]);
                    }
                    else
                    {
                        def_reference tmp = new def_reference();
                        tmp.diplay_number = i + 1;
                        tmp.reference_id = i + 1;
                        refModel.def_references.Add(tmp);
                    }
                }
            }
            else
            {
                // Report rows go through the same normalize, rank and renumber steps on
                // rep_references.
                List<rep_reference> rep_referenceList = new List<rep_reference>();     //新しいリスト
                for (int i = 0; i < 10; i++)
                {
                    rep_reference tmp = new rep_reference();
                    rep_referenceList.Add(tmp);
                }
                //表示番号が入っていないものは消しておく。変換できない値は削除
                for (int i = 0; i < refModel.rep_references.Count; i++)
                {
                    double diplayNum;
                    if (!double.TryParse(refModel.rep_references[i].diplay_number_text, System.Globalization.NumberStyles.Any, null, out diplayNum))
                    {
                        refModel.rep_references[i].diplay_number_text = "";
                    }
                    else
                    {
                        refModel.rep_references[i].diplay_number = (int)double.Parse(refModel.rep_references[i].diplay_number_text);
                    }
                }
                //並び替え
                for (int i = 0; i < refModel.rep_references.Count; i++)
                {
                    int count = 0;
                    for (int j = 0; j < refModel.rep_references.Count; j++)
                    {
                        if (refModel.rep_references[i].diplay_number_text != "")	//iの表示番号が空であるか
                        {
                            //iが空でない
                            if (refModel.rep_references[i].reference_value != "" && refModel.rep_references[i].reference_value != null)	//i空でない
                            {
                                if (refModel.rep_references[j].reference_value != "" && refModel.rep_references[j].reference_value != null)	//j空でない
                                {
                                    if (refModel.rep_references[j].diplay_number_text != "")		//jの表示番号が空であるか
                                    {
                                        //j空でない
                                        if (refModel.rep_references[i].diplay_number > refModel.rep_references[j].diplay_number)		//iの表示番号がjよりも大きいかで
                                        {
                                            count++;
                                        }
                                        else if (refModel.rep_references[i].diplay_number == refModel.rep_references[j].diplay_number)
                                        {
                                            if (i > j)	//同じ表示番号だったらiよりjが大きいかどうかで番号を決める
                                                count++;
                                        }
                                        //同じだったら他を見て決める
                                    }
                                    //else j空
                                }
                            }
                            else//iが空だったらjが空でなかったらjの後に、
                            {
                                if (refModel.rep_references[j].reference_value != "" && refModel.rep_references[j].reference_value != null)	//j空でない
                                {
                                    //i空 j空でないならカウントアップ
                                    count++;
                                }
                                else
                                {
                                    //両方空なら順番
                                    if (i > j)
                                        count++;
                                }
                            }
                        }
                        else//iが空だったら	表示番号はない場合は上から入れていけばいいかな。まあ、それ以外要素を
                        {
                            //iが空です
                            if (refModel.rep_references[i].reference_value != "" && refModel.rep_references[i].reference_value != null)	//i空でない
                            {
                                if (refModel.rep_references[j].reference_value != "" && refModel.rep_references[j].reference_value != null)	//j空でない
                                {
                                    if (refModel.rep_references[j].diplay_number_text != "")		//jの表示番号が空であるか
                                    {
                                        //結局jに勝つことはできないから
                                        count++;
                                    }
                                    else
                                    {
                                        //jも表示番号が空です両方参照されていない
                                        if (i > j)
                                            count++;
                                    }
                                }
                            }
                            else
                            {
                                if (refModel.rep_references[j].reference_value != "" && refModel.rep_references[j].reference_value != null)	//j空でない
                                {
                                    //jが参照ありならjの後
                                    count++;
                                }
                                else
                                {
                                    //jも空だったら
                                    if (i > j)
                                        count++;
                                }
                            }
                        }
                    }
                    // Report rows are placed by rank the same way.
                    rep_referenceList[count] = refModel.rep_references[i];

                }
                refModel.rep_references = new List<rep_reference>();        //リストの再生成
                //表示番号再挿入
                for (int i = 0; i < 10; i++)
                {
                    if (i < rep_referenceList.Count)
                    {
                        // Report slots are renumbered 1 to 10 for diplay_number and reference_id
                        // as well.
                        rep_referenceList[i].diplay_number = i + 1;
                        rep_referenceList[i].reference_id = i + 1;
                        refModel.rep_references.Add(rep_referenceList[i]);
                    }
                    else
                    {
                        rep_reference tmp = new rep_reference();
                        tmp.diplay_number = i + 1;
                        tmp.reference_id = i + 1;
                        refModel.rep_references.Add(tmp);
                    }
                }
            }
            //更新
            SaveReference(refModel, userId);
        }

        #region メッセージ制御

        /// <summary>
        /// メッセージ情報を取得する
        /// </summary>
        /// <param name="messageType">DEF:付番（関数コントロール）ページ REP：レポート起票（faq.action)ページ</param>
        /// <param name="topOrgId">topId</param>
        /// <returns></returns>
        public mst_message GetMessage(mst_message.MessageType messageType, int topOrgId)
        {
            // TopOrgId and Type are set whether or not a row is found, so the caller always gets
            // an object tied to the requested top and screen type.
            mst_message data = new mst_message();

            // トップ追加 
            data.TopOrgId = topOrgId;
            
            MessageBiz biz = new MessageBiz();

            using (DbCommand command = DbFactory.CreateCommand())
            {
                // A new command is given cm's connection and opened before MessageBiz reads
                // through it.
                command.Connection = cm.GetConnection();
                command.Connection.Open();

                data.Type = messageType;

                // The model's enum is mapped onto MstMessage's enum: REP maps to REP and every
                // other value to DEF.
                MstMessage.MessageType type = MstMessage.MessageType.DEF;
                if (data.Type == mst_message.MessageType.REP)
                    type = MstMessage.MessageType.REP;

                // メッセージ情報を取得
                using (DataTable table = biz.GetMessage(command, topOrgId, type))
                {
                    // With no row, the returned object carries only TopOrgId and Type; otherwise
                    // the first row is copied.
                    if (table.Rows.Count > 0)
                    {
                        // message_id is parsed with int.Parse, so the column must hold an integer
                        // string.
                        data.MessageId = int.Parse(table.Rows[0]["message_id"].ToString());
                        // アイコン
                        data.Icon = Common.ParseInt(table.Rows[0]["icon"].ToString(), "0");
                        // Common.ParseInt is given "0" as its second argument, and a null result
                        // is still forced to 0, so Icon is never null from here on.
                        if (data.Icon == null) data.Icon = 0;
                        // メッセージヘッダー
                        data.MessageHearder = table.Rows[0]["message_header"].ToString();
                        // メッセージ本文
                        data.MessageBody = table.Rows[0]["message_body"].ToString();
                        // 画像ヘッダー
                        data.ImageHearder = table.Rows[0]["image_header"].ToString();
                        // URL
                        data.Url = table.Rows[0]["url"].ToString();
                        // 使用開始日
                        if (!string.IsNullOrEmpty(table.Rows[0]["use_start_date"].ToString()))
                            data.UseStartDate = DateTime.Parse(table.Rows[0]["use_start_date"].ToString());
                        // 使用終了日
                        if (!string.IsNullOrEmpty(table.Rows[0]["use_end_date"].ToString()))
                            data.UseEndDate = DateTime.Parse(table.Rows[0]["use_end_date"].ToString());
                        // 画像ファイル名
                        data.ImageFileName = table.Rows[0]["image_file_name"].ToString();
                        // 備考
                        data.Remarks = table.Rows[0]["remarks"].ToString();
                        // 画像ファイルの存在確認
                        if (table.Rows[0]["exist_image"].ToString() == "1")
                            data.IsImage = true;
                    }
                }
            }
            // Start and end dates stay unset when their columns are blank, and IsImage is set only
            // when exist_image reads "1".
            return data;
        }

        /// <summary>
        /// メッセージ情報を保存する
        /// </summary>
        /// <param name="message">メッセージ情報</param>
        /// <param name="topId"></param>
        public void SaveMessage(mst_message message, int topId)
        {
            // The connection is opened only if it is not already open, so an open connection does
            // not get a second Open call.
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                if (command.Connection.State != ConnectionState.Open)
                    command.Connection.Open();

                // The transaction is begun on cm.GetConnection(), and the same command is passed
                // to MargeMessage, SaveLinkMessage and UpdateTopDate. The message, its link and
                // the top timestamp therefore commit or roll back together.
                using (DbTransaction tran = cm.GetConnection().BeginTransaction())
                {
                    try
                    {
                        MessageBiz biz = new MessageBiz();
                        MstMessage mstMsg = new MstMessage();

                        mstMsg.MessageId = message.MessageId;
                        mstMsg.Icon = message.Icon;
                        // The type mapping matches GetMessage: REP stays REP, and anything else is
                        // stored as DEF.
                        mstMsg.Type = MstMessage.MessageType.DEF;
                        if (message.Type == mst_message.MessageType.REP)
                            mstMsg.Type = MstMessage.MessageType.REP;
                        mstMsg.MessageHearder = message.MessageHearder;
                        mstMsg.MessageBody = message.MessageBody;
                        mstMsg.ImageHearder = message.ImageHearder;
                        mstMsg.Remarks = message.Remarks;
                        mstMsg.Url = message.Url;
                        mstMsg.ImageFile = message.ImageFile;
                        mstMsg.ImageFileName = message.ImageFileName;
                        mstMsg.IsImageUpdate = message.IsImageUpdate;
                        mstMsg.TopOrgId = message.TopOrgId;
                        mstMsg.UseStartDate = message.UseStartDate;
                        // The start date is rebuilt from its date part with time 00:00:00 and the
                        // end date with 23:59:59, so the range covers both whole days. For
                        // example, a start of 14:30 becomes midnight of that day.
                        if (mstMsg.UseStartDate.HasValue)
                            mstMsg.UseStartDate = DateTime.Parse(mstMsg.UseStartDate.Value.ToString("yyyy/MM/dd" + " 00:00:00"));
                        mstMsg.UseEndDate = message.UseEndDate;
                        if (mstMsg.UseEndDate.HasValue)
                            mstMsg.UseEndDate = DateTime.Parse(mstMsg.UseEndDate.Value.ToString("yyyy/MM/dd" + " 23:59:59"));

                        // The user id and host name come from the current HTTP request, so this
                        // method needs an HttpContext. The same UpdateDate is later passed to
                        // UpdateTopDate, so both records share one timestamp.
                        mstMsg.UserId = Common.GetUserID(HttpContext.Current.User.Identity.Name);
                        mstMsg.Term = HttpContext.Current.Request.UserHostName;
                        mstMsg.UpdateDate = DateTime.Now;
                        // メッセージ情報をマージ
                        biz.MargeMessage(tran, command, mstMsg);

                        // 対象画面で使用を登録する
                        biz.SaveLinkMessage(tran, command, mstMsg);

                        // TOP情報の更新日時を更新する
                        UpdateTopDate(command, message.Type.ToString(), topId, mstMsg.UserId, mstMsg.UpdateDate);

                        // Commit happens only after all three writes succeed; any exception rolls
                        // the transaction back and is rethrown to the caller.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        throw ex;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// TOP情報の更新日時更新<br />
        /// command：Open済のコネクション
        /// </summary>
        /// <param name="command"></param>
        /// <param name="defRepType"></param>
        /// <param name="TopId"></param>
        /// <param name="userId"></param>
        /// <param name="dateTime"></param>
        public void UpdateTopDate(
            DbCommand command
            , string defRepType
            , int TopId
            , string userId
            , DateTime dateTime
            )
        {
            // defRepType is formatted into table and column names, which cannot be bound as
            // parameters, so it is limited to ASCII letters; a null value becomes "" and fails the
            // match. SaveMessage passes the enum name, so REP gives table REP_top and column
            // REP_top_id.
            if (!System.Text.RegularExpressions.Regex.IsMatch(defRepType ?? "", "^[A-Za-z]+$"))
                throw new ArgumentException("defRepType");

            // The caller's command may still hold parameters from earlier statements, so they are
            // cleared first. Its connection must already be open.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_id", TopId));
            command.CommandText = string.Format(@"SELECT xml_data FROM {0}_top WHERE {0}_top_id = :top_id", defRepType);

            // The update runs only when the top row exists and its xml_data is non-empty;
            // otherwise the method returns without changing anything.
            using (DataTable table = CommandUtility.GetDataSet(command).Tables[0])
            {
                if (table.Rows.Count > 0 && !string.IsNullOrEmpty(table.Rows[0]["xml_data"].ToString()))
                {
                    // データ内の更新日時を更新
                    XElement doc = XElement.Parse(table.Rows[0]["xml_data"].ToString());
                    // The XML root must contain a top element with updateTime and updateUser
                    // children. Their text is replaced, with the time written as yyyy/MM/dd
                    // HH:mm:ss.
                    doc.Element("top").Element("updateTime").Value = dateTime.ToString("yyyy/MM/dd HH:mm:ss");
                    doc.Element("top").Element("updateUser").Value = userId;

                    StringBuilder sb = new StringBuilder();

                    sb.Clear();
                    // One UPDATE writes the edited XML and the audit columns. SYS_UPDATE_USER_NAME
                    // is looked up from mst_user in the same statement, so it follows the user_id
                    // given.
                    sb.Append(" UPDATE {0}_TOP SET");
                    sb.Append("    xml_data            = :xml_data");
                    sb.Append("  , SYS_UPDATE_TERM     = :SYS_UPDATE_TERM");
                    sb.Append("  , SYS_UPDATE_USER     = :SYS_UPDATE_USER");
                    sb.Append("  , SYS_UPDATE_USER_NAME = (SELECT user_name FROM mst_user WHERE user_id = :SYS_UPDATE_USER)");
                    sb.Append("  , SYS_UPDATE_TIME      = :SYS_UPDATE_TIME");
                    sb.Append("  WHERE {0}_TOP_ID = :top_id");
                    command.CommandText = string.Format(sb.ToString(), defRepType);

                    // 変更点の記入
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", TopId));
                    command.Parameters.Add(DbFactory.CreateParameter("xml_data", doc.ToString()));
                    // The terminal recorded here is the server's machine name, not the client host
                    // name that SaveMessage stores in Term.
                    command.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TERM", Environment.MachineName));
                    command.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_USER", userId));
                    command.Parameters.Add(DbFactory.CreateParameter("SYS_UPDATE_TIME", dateTime));
                    // UpdateTopDate itself neither commits nor rolls back; that is left to the
                    // caller.
                    command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 自動ロック
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="userId"></param>
        public void AutoLock(int topId, string userId)
        {
            // Inserts one def_lock row for the top and user inside a TransactionManager
            // transaction on cm.
            TransactionManager tranManager = new TransactionManager();
            tranManager.BeginTransaction(cm);
            try
            {
                DbCommand com = DbFactory.CreateCommand();
                com.Connection = cm.GetConnection();
                // GetNowSqlYYYYMMDDHHMISS returns SQL text that is concatenated into the
                // statement, so both registration and update times are computed by the database
                // rather than bound as parameters.
                string nowsql = Common.GetNowSqlYYYYMMDDHHMISS(cm);         // 共通関数
                StringBuilder stb = new StringBuilder();

                stb.Append(" INSERT INTO def_lock");
                stb.Append(" (");
                stb.Append("    def_top_id");
                stb.Append("  , user_id");
                stb.Append("  , sys_regist_term");
                stb.Append("  , sys_regist_user");
                stb.Append("  , sys_regist_time");
                stb.Append("  , sys_update_term");
                stb.Append("  , sys_update_user");
                stb.Append("  , sys_update_time");
                stb.Append(" )");
                stb.Append("  VALUES");
                stb.Append(" (");
                stb.Append("   :def_top_id");
                stb.Append("  ,:user_id");
                stb.Append("  ,:sys_regist_term");
                stb.Append("  ,:sys_regist_user");
                stb.Append("  ," + nowsql);
                stb.Append("  ,:sys_update_term");
                stb.Append("  ,:sys_update_user");
                stb.Append("  ," + nowsql);
                stb.Append(" )");
                com.CommandText = stb.ToString();
                com.Parameters.Clear();
                // The same user fills user_id and both audit user columns, and the server's
                // machine name fills both terminal columns.
                com.Parameters.Add(DbFactory.CreateParameter("def_top_id", topId));
                com.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                com.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                com.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                com.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                com.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                com.ExecuteNonQuery();

                tranManager.CommitTransaction(cm);
            }
            catch
            {
                // Any failure aborts the transaction and the exception is swallowed, so callers
                // cannot tell from this method whether the lock row was written.
                tranManager.AbortTransaction(cm);
            }
        }

    }
}
