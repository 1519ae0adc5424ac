/*
 * Writes binder definitions, with their source, destination and mapping rows, to the database, and
 * prepares the validation results and XML files that binder report generation needs. Upsert,
 * UpdateWithoutMapping, CopyBinder and DeleteBinder each open the shared connection from cm if it
 * is not open. Each then runs its writes on one command inside one transaction and commits only at
 * the end. The two PrepareGenerate overloads first run CheckRepCreateRole and the
 * required-selection checks. They then save auto-generation XML to temporary files and record the
 * paths on the BinderAutoGenerateData passed in. On failure they return the messages instead.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    public partial class BinderRepository
    {
        #region DB操作系

        //目次情報の新規登録および更新
        public void Upsert(BinderMasterEditModel model, string userId, string termId)
        {
            //コネクションを開く
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            //トランザクションを開始
            using (DbTransaction transaction = cm.GetConnection().BeginTransaction())
            {
                //DBコマンド作成
                using (DbCommand dbCmd = DbFactory.CreateCommand())
                {
                    //DBコマンドの設定
                    dbCmd.Connection = cm.GetConnection();

                    //更新日時
                    var now = DateTime.Now;

                    //目次情報のエンティティを作る
                    var binderDef = new BinderDef()
                    {
                        BinderDefId = model.BinderDefId > 0 ? model.BinderDefId : BinderDefManager.GetNextBinderDefIdSeq(dbCmd),
                        BinderName = model.BinderName,
                        BinderType = model.BinderType,
                        EditStatusType = model.EditStatusType,
                        WarningFlg = (short)BinderWarningFlg.WarningNo,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    };

                    //コピー元定義体リスト
                    var srcDefTops = new List<BinderDefSrc>();
                    //エンティティに格納する
                    foreach (def_top defTop in model.SrcDefTops)
                    {
                        // One source row is built per selected source definition, all keyed by the
                        // id chosen above, so a newly numbered binder and its children share the
                        // same id. An empty SrcDefTops list yields no source rows.
                        srcDefTops.Add(new BinderDefSrc()
                        {
                            BinderDefId = binderDef.BinderDefId,
                            DefTopOrg = defTop.def_top_org,
                            SysRegistTerm = termId,
                            SysRegistUser = userId,
                            SysRegistTime = now,
                            SysUpdateTerm = termId,
                            SysUpdateUser = userId,
                            SysUpdateTime = now
                        });
                    }

                    //目次情報の保存先定義体
                    var destDefTops = new BinderDefDest()
                    {
                        BinderDefId = binderDef.BinderDefId,
                        DefTopOrg = model.DestDefTops[0].def_top_org,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    };

                    //クラスターのマッピングリスト
                    var destClusterDefTops = new List<BinderDefMappingCluster>();
                    //エンティティに格納する
                    foreach (var mapping in model.BinderMapping.Where(m => m.SrcDefTopOrg > 0 && m.DestDefSheetNo > 0))
                    {
                        // A mapping row becomes a cluster mapping only when both its source
                        // definition and its destination sheet number are positive. For example,
                        // SrcDefTopOrg 3 with DestDefSheetNo 2 is kept, while DestDefSheetNo 0 is
                        // skipped here. The same row may also pass the table filter below and so
                        // produce both a cluster and a table mapping.
                        destClusterDefTops.Add(new BinderDefMappingCluster()
                        {
                            BinderDefId = binderDef.BinderDefId,
                            SrcDefTopOrg = mapping.SrcDefTopOrg,
                            SrcDefSheetNo = mapping.SrcDefSheetNo,
                            SrcDefClusterId = mapping.SrcDefClusterId,
                            DestDefTopOrg = mapping.DestDefTopOrg,
                            DestDefSheetNo = mapping.DestDefSheetNo,
                            DestDefClusterId = mapping.DestDefClusterId,
                            ReadOnly = mapping.ReadOnly,
                            SysRegistTerm = termId,
                            SysRegistUser = userId,
                            SysRegistTime = now,
                            SysUpdateTerm = termId,
                            SysUpdateUser = userId,
                            SysUpdateTime = now
                        });
                    }

                    //テーブルのマッピングリスト
                    var destTableDefTops = new List<BinderDefMappingTable>();

                    //エンティティに格納する
                    foreach (var mapping in model.BinderMapping.Where(m => m.SrcDefTopOrg > 0 && m.DestTableNo > 0))
                    {
                        // Table mappings are selected by destination table number instead of sheet
                        // number. A row with SrcDefTopOrg 3, DestDefSheetNo 0 and DestTableNo 1
                        // lands only here. A row whose source definition is zero or below is
                        // dropped from both lists.
                        destTableDefTops.Add(new BinderDefMappingTable()
                        {
                            BinderDefId = binderDef.BinderDefId,
                            SrcDefTopOrg = mapping.SrcDefTopOrg,
                            SrcDefSheetNo = mapping.SrcDefSheetNo,
                            SrcDefClusterId = mapping.SrcDefClusterId,
                            DestDefTopOrg = mapping.DestDefTopOrg,
                            DestTableNo = mapping.DestTableNo,
                            DestColumnKey = mapping.DestColumnKey,
                            ReadOnly = mapping.ReadOnly,
                            SysRegistTerm = termId,
                            SysRegistUser = userId,
                            SysRegistTime = now,
                            SysUpdateTerm = termId,
                            SysUpdateUser = userId,
                            SysUpdateTime = now
                        });
                    }

                    //新規挿入か更新を判定
                    if (model.BinderDefId > 0)
                    {
                        //目次情報の更新
                        BinderDefManager.Update(dbCmd, binderDef.BinderDefId,
                            new System.Collections.Generic.Dictionary<string, object>()
                            {
                                { BinderDefManager.FieldName.BinderName, binderDef.BinderName },
                                { BinderDefManager.FieldName.BinderType, binderDef.BinderType },
                                { BinderDefManager.FieldName.EditStatusType, binderDef.EditStatusType },
                                { BinderDefManager.FieldName.WarningFlg, binderDef.WarningFlg },
                                { BinderDefManager.FieldName.SysUpdateTerm, binderDef.SysUpdateTerm },
                                { BinderDefManager.FieldName.SysUpdateUser, binderDef.SysUpdateUser },
                                { BinderDefManager.FieldName.SysUpdateTime, binderDef.SysUpdateTime }
                            });

                        //コピー元定義体の更新のため、一旦とりこんだハサミ入れデータを削除する
                        BinderDefSrcManager.Delete(dbCmd, binderDef.BinderDefId);
                        // The destination row is cleared too, because the single destination row
                        // is inserted again below, whichever branch runs.
                        BinderDefDestManager.Delete(dbCmd, binderDef.BinderDefId);
                        // Cluster mappings are removed so that the inserts below replace the whole
                        // set rather than adding to it; mappings no longer in the model disappear.
                        BinderDefMappingClusterManager.Delete(dbCmd, binderDef.BinderDefId);
                        // Table mappings are cleared for the same reason. All four child deletes
                        // run before any insert, so the inserts never meet the binder's old rows.
                        BinderDefMappingTableManager.Delete(dbCmd, binderDef.BinderDefId);
                    }
                    else
                    {
                        //目次情報を登録
                        BinderDefManager.Insert(dbCmd, binderDef);
                    }

                    //ソースのコピー元定義体を登録
                    BinderDefSrcManager.Insert(dbCmd, srcDefTops);

                    //コピー先定義体の登録
                    BinderDefDestManager.Insert(dbCmd, destDefTops);

                    //マッピングの登録
                    BinderDefMappingClusterManager.Insert(dbCmd, destClusterDefTops);
                    // Every child insert runs on the same command and transaction as the parent
                    // write, so nothing is committed until all of them succeed. An exception
                    // before Commit leaves the transaction to be disposed uncommitted.
                    BinderDefMappingTableManager.Insert(dbCmd, destTableDefTops);

                    //トランザクションコミット
                    transaction.Commit();
                }
            }
        }

        //目次情報の更新
        public void UpdateWithoutMapping(BinderMasterEditModel model, string userId, string termId)
        {
            //目次定義体IDが設定されていない場合は処理を中止
            if (model.BinderDefId <= 0) return;

            //コネクションを開く
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            //トランザクションを開始
            using (DbTransaction transaction = cm.GetConnection().BeginTransaction())
            {
                //DBコマンド作成
                using (DbCommand dbCmd = DbFactory.CreateCommand())
                {
                    //DBコマンドの設定
                    dbCmd.Connection = cm.GetConnection();

                    //更新日時
                    var now = DateTime.Now;

                    //目次情報の更新
                    BinderDefManager.Update(dbCmd, model.BinderDefId,
                        new System.Collections.Generic.Dictionary<string, object>()
                        {
                            { BinderDefManager.FieldName.BinderName, model.BinderName },
                            { BinderDefManager.FieldName.BinderType, model.BinderType },
                            { BinderDefManager.FieldName.EditStatusType, model.EditStatusType },
                            { BinderDefManager.FieldName.SysUpdateTerm, termId },
                            { BinderDefManager.FieldName.SysUpdateUser, userId },
                            { BinderDefManager.FieldName.SysUpdateTime, now }
                        });

                    //コピー元定義体の更新のため、一旦とりこんだハサミ入れデータを削除する
                    BinderDefSrcManager.Delete(dbCmd, model.BinderDefId);
                    // Unlike Upsert, this path rewrites only the source and destination rows,
                    // leaves both mapping tables untouched and does not reset the warning flag.
                    // The source rows are built lazily from SrcDefTops and are produced when
                    // Insert enumerates them.
                    BinderDefSrcManager.Insert(dbCmd, model.SrcDefTops.Select(defTop => new BinderDefSrc()
                    {
                        BinderDefId = model.BinderDefId,
                        DefTopOrg = defTop.def_top_org,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    }));
                    // The old destination row is removed before the new one is inserted, so the
                    // binder keeps a single destination.
                    BinderDefDestManager.Delete(dbCmd, model.BinderDefId);
                    // As in Upsert, only the first entry of DestDefTops is stored, and any further
                    // destinations in the model are ignored.
                    BinderDefDestManager.Insert(dbCmd, new BinderDefDest()
                    {
                        BinderDefId = model.BinderDefId,
                        DefTopOrg = model.DestDefTops[0].def_top_org,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    });

                    //トランザクションコミット
                    transaction.Commit();
                }
            }
        }

        //目次情報のコピー
        public void CopyBinder(int binderDefId, string userId, string termId)
        {
            //コネクションを開く
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            //トランザクションを開始
            using (DbTransaction transaction = cm.GetConnection().BeginTransaction())
            {
                //DBコマンド作成
                using (DbCommand dbCmd = DbFactory.CreateCommand())
                {
                    //DBコマンドの設定
                    dbCmd.Connection = cm.GetConnection();

                    //更新日時
                    var now = DateTime.Now;

                    //コピー元の目次情報を取得
                    var srcBinderDef = BinderDefManager.SelectById(dbCmd, binderDefId);

                    //コピー元の目次情報エンティティがnullなら処理を中断
                    if (srcBinderDef == null) return;

                    //採番したID
                    var newBinderDefId = BinderDefManager.GetNextBinderDefIdSeq(dbCmd);

                    //目次情報を登録
                    BinderDefManager.Insert(dbCmd, new BinderDef()
                    {
                        BinderDefId = newBinderDefId,
                        BinderName = srcBinderDef.BinderName + IRResource.Copy,
                        BinderType = srcBinderDef.BinderType,
                        EditStatusType = srcBinderDef.EditStatusType,
                        WarningFlg = (short)BinderWarningFlg.WarningNo,
                        BinderCreateCondition = null,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    });

                    //目次情報のハサミ入れを登録
                    BinderDefSrcManager.Insert(dbCmd, BinderDefSrcManager.SelectByBinderDefId(dbCmd, binderDefId).Select(r => new BinderDefSrc()
                    {
                        BinderDefId = newBinderDefId,
                        DefTopOrg = r.DefTopOrg,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    }));

                    //目次情報のハサミ入れを登録
                    BinderDefDestManager.Insert(dbCmd, BinderDefDestManager.SelectByBinderDefId(dbCmd, binderDefId).Select(r => new BinderDefDest()
                    {
                        BinderDefId = newBinderDefId,
                        DefTopOrg = r.DefTopOrg,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    }).FirstOrDefault());

                    //マッピングを登録
                    BinderDefMappingClusterManager.Insert(dbCmd, BinderDefMappingClusterManager.SelectByBinderDefId(dbCmd, binderDefId).Select(r => new BinderDefMappingCluster()
                    {
                        BinderDefId = newBinderDefId,
                        SrcDefTopOrg = r.SrcDefTopOrg,
                        SrcDefSheetNo = r.SrcDefSheetNo,
                        SrcDefClusterId = r.SrcDefClusterId,
                        DestDefTopOrg = r.DestDefTopOrg,
                        DestDefSheetNo = r.DestDefSheetNo,
                        DestDefClusterId = r.DestDefClusterId,
                        ReadOnly = r.ReadOnly,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    }));
                    // Each child set of the source binder is read and re-keyed to the newly
                    // numbered id. Mapping coordinates and ReadOnly are kept, but fresh
                    // registration and update stamps are written. The destination copy above takes
                    // only the first destination row, through FirstOrDefault. When the source
                    // binder is missing, the method returns before any insert, so the transaction
                    // is disposed without Commit and nothing is written.
                    BinderDefMappingTableManager.Insert(dbCmd, BinderDefMappingTableManager.SelectByBinderDefId(dbCmd, binderDefId).Select(r => new BinderDefMappingTable()
                    {
                        BinderDefId = newBinderDefId,
                        SrcDefTopOrg = r.SrcDefTopOrg,
                        SrcDefSheetNo = r.SrcDefSheetNo,
                        SrcDefClusterId = r.SrcDefClusterId,
                        DestDefTopOrg = r.DestDefTopOrg,
                        DestTableNo = r.DestTableNo,
                        DestColumnKey = r.DestColumnKey,
                        ReadOnly = r.ReadOnly,
                        SysRegistTerm = termId,
                        SysRegistUser = userId,
                        SysRegistTime = now,
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = now
                    }));

                    //トランザクションコミット
                    transaction.Commit();
                }
            }
        }

        //目次情報の削除
        public void DeleteBinder(int binderDefId)
        {
            //コネクションを開く
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            //トランザクションを開始
            using (DbTransaction transaction = cm.GetConnection().BeginTransaction())
            {
                //DBコマンド作成
                using (DbCommand dbCmd = DbFactory.CreateCommand())
                {
                    //DBコマンドの設定
                    dbCmd.Connection = cm.GetConnection();

                    //目次定義体IDに紐づくすべての目次レポートのIDを取得
                    var binderRepIds = BinderRepManager.Select(dbCmd, binderDefId).Select(b => b.BinderRepId);

                    //目次情報の削除
                    foreach (var binderRepId in binderRepIds)
                    {
                        // Each report of the binder has its child rows deleted before the report
                        // row itself, starting with its cluster mappings.
                        BinderRepMappingClusterManager.Delete(dbCmd, binderRepId);
                        // Table mappings of the same report go next.
                        BinderRepMappingTableManager.Delete(dbCmd, binderRepId);
                        // Then come the report's source rows.
                        BinderRepSrcManager.Delete(dbCmd, binderRepId);
                        // Then comes its destination row.
                        BinderRepDestManager.Delete(dbCmd, binderRepId);
                        // The report row goes last, after every row keyed by its id is gone.
                        BinderRepManager.Delete(dbCmd, binderRepId);
                    }
                    // Once all reports are removed, the definition-level rows follow the same
                    // child-before-parent order.
                    BinderDefMappingClusterManager.Delete(dbCmd, binderDefId);
                    BinderDefMappingTableManager.Delete(dbCmd, binderDefId);
                    // Source rows of the definition are removed after both mapping sets.
                    BinderDefSrcManager.Delete(dbCmd, binderDefId);
                    BinderDefDestManager.Delete(dbCmd, binderDefId);
                    // The binder definition itself is deleted last, and the whole cascade commits
                    // together in the Commit below.
                    BinderDefManager.Delete(dbCmd, binderDefId);

                    //トランザクションコミット
                    transaction.Commit();
                }
            }
        }

        //レポート作成情報の保存
        public List<string> PrepareGenerate(
            ConMasHttpContext httpContext,
            BinderReportCreateModel model,
            BinderAutoGenerateData generateData)
        {
            //元定義体のロール権限チェックを行う
            IEnumerable<string> vErrors = CheckRepCreateRole(model, httpContext.UserInfo.UserId);

            // CheckRepCreateRole is a lazy iterator. Count() runs all of its role queries, and
            // ToList() on the next line runs them again to build the returned list.
            if (vErrors.Count() > 0)
            {
                return vErrors.ToList();
            }
            else if (model.SrcDefTops == null || model.SrcDefTops.Count() == 0)
            {
                // Source definitions are required, so a null or empty list yields a single message
                // naming the source definition.
                return new List<string>() { string.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.SrcDefinition) };
            }
            else if (model.DestDefTops == null || model.DestDefTops.Count() == 0)
            {
                // The same check is made for destination definitions, and it is reached only when
                // the role check and the source check pass.
                return new List<string>() { string.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.DestDefinition) };
            }
            else
            {
                //コネクションを開く
                if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

                //自動生成バリデーション
                AutoGenerateBiz autoGenerateBiz = new AutoGenerateBiz(httpContext);
                // Initialize receives this repository's connection manager before ValidGenerate is
                // called, so validation works through the connection opened just above.
                autoGenerateBiz.Initialize(this.cm);
                // The original uploaded file is opened and its stream is handed to the validator.
                // The reader closes it when the block ends, including on the early returns inside.
                using (StreamReader reader = new StreamReader(generateData.SrcGenerateData.FileManager.OriginalFilePath))
                {
                    // The validator is given the file type, the page code and the default mode
                    // along with the stream. It returns an XML element holding the results.
                    XElement errors = autoGenerateBiz.ValidGenerate(
                        generateData.SrcGenerateData.Type,
                        reader.BaseStream,
                        generateData.SrcGenerateData.PageCode,
                        generateData.SrcGenerateData.DefaultMode
                    );
                    // A null result is reported as a generic server error instead of being passed
                    // to GetValidateErrors.
                    if (errors == null) return new List<string>() { IRResource.serverError };
                    // GetValidateErrors turns the XML into messages and also outputs the business
                    // dates at which the source is divided. Those dates are stored on generateData
                    // even when errors are returned on the next line.
                    vErrors = GetValidateErrors(errors, model, out List<DateTime> divideDateList);
                    // 分割業務日
                    generateData.DividFileDateList = divideDateList;

                    // Any validation message stops preparation before divided files or XML files
                    // are written.
                    if (vErrors.Count() > 0) return vErrors.ToList();
                }

                //分割ファイルを準備する
                generateData.SrcGenerateData.FileManager.PrepareDividedFiles(
                    generateData.SrcGenerateData.Type,
                    generateData.SrcGenerateData.PageCode,
                    this.cm,
                    autoGenerateBiz);

                // ReportBinderの生成
                for (int i = 0; i < int.Parse(model.BinderSetCount); i++)
                {
                    // BinderSetCount is parsed as an integer, and that many empty ReportBinders
                    // are appended to whatever the list already holds; for example "3" adds three.
                    // A non-numeric value makes int.Parse throw.
                    model.ReportBinders.Add(new ReportBinder());
                }

                // Simple binders get one destination XML per destination definition, and Daily and
                // Weekly binders get one per report binder. Any other type writes no destination
                // file.
                if (model.BinderType == (short)BinderType.Simple)
                {
                    // 保存先定義体ごとに目次自動作成用XMLファイルを保存
                    for (var i = 0; i < model.DestDefTops.Count(); i++)
                    {
                        // 目次自動作成用XMLファイル生成
                        var binderDestXmlFileStream = new MemoryStream(
                            System.Text.Encoding.UTF8.GetBytes(CreateAutoGenerateXml(model.DestDefTops[i]))
                        );

                        // File names count from 1, so destination index 0 is saved as
                        // binderDestFile1.
                        var destStrageFileName = string.Format("binderDestFile{0}", i + 1);
                        // The source file manager saves the UTF-8 stream and returns its path.
                        string destAddFilePath = generateData.SrcGenerateData.FileManager.SaveBinderFile(binderDestXmlFileStream, destStrageFileName);
                        // Paths are appended in loop order, so DestFilePaths[i] belongs to
                        // DestDefTops[i].
                        generateData.DestFilePaths.Add(destAddFilePath);
                    }
                }
                else if (model.BinderType == (short)BinderType.Daily || model.BinderType == (short)BinderType.Weekly)
                {
                    // binderごとに目次自動作成用XMLファイルを保存
                    for (var i = 0; i < model.ReportBinders.Count; i++)
                    {
                        // 日付が設定された作業日報を取得
                        var workReports = model.WorkReports.Where(wr => wr.Dates != null).ToList();
                        // 目次自動作成用XMLファイル生成
                        var binderDestXmlFileStream = new MemoryStream(
                            System.Text.Encoding.UTF8.GetBytes(CreateAutoGenerateXml(model.DestDefTops[0], workReports[i].Dates, model.DailyReporDestClusters))
                        );

                        // Here the index follows the report binder, so binder 0 uses the dates of
                        // the first dated work report and is saved as binderDestFile1. There must
                        // be at least as many dated work reports as binders, or workReports[i]
                        // throws. Every binder uses the first destination definition together with
                        // DailyReporDestClusters.
                        var destStrageFileName = string.Format("binderDestFile{0}", i + 1);
                        string destAddFilePath = generateData.SrcGenerateData.FileManager.SaveBinderFile(binderDestXmlFileStream, destStrageFileName);
                        // DestFilePaths[i] belongs to the i-th report binder here.
                        generateData.DestFilePaths.Add(destAddFilePath);
                    }
                }

                // Reaching this point means every check passed, and the empty list tells the
                // caller there are no errors.
                vErrors = new List<string>();
            }

            // Only the success path falls through to this return, because every error path has
            // already returned.
            return vErrors.ToList();
        }

        //レポート作成情報の保存
        public List<string> PrepareGenerate(
            ConMasHttpContext httpContext,
            BinderReportCreateModel model,
            BinderAutoGenerateData generateData,
            TemporaryFileManager fileManager)
        {
            //元定義体のロール権限チェックを行う
            IEnumerable<string> vErrors = CheckRepCreateRole(model, httpContext.UserInfo.UserId);

            // This overload makes the same role and selection checks as the one above. It skips
            // source file validation and divided files, and it saves its XML through the
            // fileManager passed in.
            if (vErrors.Count() > 0)
            {
                return vErrors.ToList();
            }
            else if (model.SrcDefTops == null || model.SrcDefTops.Count() == 0)
            {
                // Missing source definitions produce a single required-selection message.
                return new List<string>() { string.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.SrcDefinition) };
            }
            else if (model.DestDefTops == null || model.DestDefTops.Count() == 0)
            {
                return new List<string>() { string.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.DestDefinition) };
            }
            else
            {
                // ReportBinderの生成
                for (int i = 0; i < int.Parse(model.BinderSetCount); i++)
                {
                    // Binders are appended before the report checks below, so an early error
                    // return still leaves them on the model.
                    model.ReportBinders.Add(new ReportBinder());
                }

                // When building from existing reports, each chosen report is checked and attached
                // to the binders. Otherwise, source XML files are generated from the source
                // definitions.
                if (model.CreateType == (short)CreateType.FromRep)
                {
                    foreach (var srcRepTop in model.SrcRepTops)
                    {
                        // Each report is read through the connection manager, asking only for its
                        // definition id, definition org, report org and edit status.
                        var repTop = RepTopManager.Select(cm, srcRepTop.rep_top_id,
                            RepTopManager.FieldName.DefTopId, RepTopManager.FieldName.DefTopOrg, RepTopManager.FieldName.RepTopOrg,
                            RepTopManager.FieldName.EditReferStatus);

                        if (repTop == null)
                        {
                            // The first failing report ends the method with one message carrying
                            // its id, and later reports are not checked.
                            return new List<string>() { string.Format(IRResource.MessageNotExistFor, IRResource.Report) + "ID:" + srcRepTop.rep_top_id.ToString() };
                        }
                        // A report is accepted only if its definition org is among the selected
                        // source definitions. For example, a report with DefTopOrg 7 is rejected
                        // when the selection holds only 5 and 6.
                        if (!model.SrcDefTops.Select(d => d.def_top_org).Contains((int)repTop.DefTopOrg))
                        {
                            return new List<string>() { Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageNotSelectRepNotIncludeSrcDef + "ID:" + srcRepTop.rep_top_id.ToString() };
                        }
                        // Reports whose edit status is completed cannot be used as sources.
                        if (repTop.EditReferStatus == (int)COND_REP_STATUS.Status.COMPLETED)
                        {
                            return new List<string>() { IRResource.MessageNotSelectCompletedRep + "ID:" + srcRepTop.rep_top_id.ToString() };
                        }

                        // 作成したReportBinderにrepTopを入れる
                        foreach (var reportBinder in model.ReportBinders)
                        {
                            // Every binder receives the same report entry, so with three binders
                            // and two reports each binder lists both reports.
                            reportBinder.SrcRepTops.Add(new rep_top()
                            {
                                rep_top_id = srcRepTop.rep_top_id,
                                def_top_id = (int)repTop.DefTopId,
                                def_top_org = (int)repTop.DefTopOrg,
                                rep_top_org = (int)repTop.RepTopOrg,
                            });
                        }
                    }
                }
                else
                {
                    // XMLの中身の一時ファイル作成
                    for (var i = 0; i < model.SrcDefTops.Count(); i++)
                    {
                        // Each source definition is written as XML that includes the daily report
                        // cluster, encoded as UTF-8 into an in-memory stream for saving.
                        var binderSrcXmlFileStream = new MemoryStream(
                        System.Text.Encoding.UTF8.GetBytes(CreateAutoGenerateXml(model.SrcDefTops[i], model.DailyReportCluster))
                        );

                        // Names count from 1, so the first source definition is saved as
                        // binderSrcFile1.
                        var srcStrageFileName = string.Format("binderSrcFile{0}", i + 1);
                        string srcAddFilePath = fileManager.SaveBinderFile(binderSrcXmlFileStream, srcStrageFileName);
                        // Paths are kept in source-definition order, so SrcFilePaths[i] belongs to
                        // SrcDefTops[i].
                        generateData.SrcFilePaths.Add(srcAddFilePath);
                    }
                }

                // Destination XML follows the same split by binder type as in the first overload,
                // but the files are saved through fileManager.
                if (model.BinderType == (short)BinderType.Simple)
                {
                    // 保存先定義体ごとに目次自動作成用XMLファイルを保存
                    for (var i = 0; i < model.DestDefTops.Count(); i++)
                    {
                        // 目次自動作成用XMLファイル生成
                        var binderDestXmlFileStream = new MemoryStream(
                            System.Text.Encoding.UTF8.GetBytes(CreateAutoGenerateXml(model.DestDefTops[i]))
                        );

                        var destStrageFileName = string.Format("binderDestFile{0}", i + 1);
                        string destAddFilePath = fileManager.SaveBinderFile(binderDestXmlFileStream, destStrageFileName);
                        // DestFilePaths[i] matches DestDefTops[i] for Simple binders.
                        generateData.DestFilePaths.Add(destAddFilePath);
                    }
                }
                else if (model.BinderType == (short)BinderType.Daily || model.BinderType == (short)BinderType.Weekly)
                {
                    // binderごとに目次自動作成用XMLファイルを保存
                    for (var i = 0; i < model.ReportBinders.Count; i++)
                    {
                        // 日付が設定された作業日報を取得
                        var workReports = model.WorkReports.Where(wr => wr.Dates != null).ToList();
                        // 目次自動作成用XMLファイル生成
                        var binderDestXmlFileStream = new MemoryStream(
                            System.Text.Encoding.UTF8.GetBytes(CreateAutoGenerateXml(model.DestDefTops[0], workReports[i].Dates, model.DailyReporDestClusters))
                        );

                        // Dated work reports are matched to binders by position, so the list needs
                        // at least one dated entry per binder; binder index 1 becomes
                        // binderDestFile2.
                        var destStrageFileName = string.Format("binderDestFile{0}", i + 1);
                        string destAddFilePath = fileManager.SaveBinderFile(binderDestXmlFileStream, destStrageFileName);
                        generateData.DestFilePaths.Add(destAddFilePath);
                    }
                }

                // All checks passed, and the empty list signals success.
                vErrors = new List<string>();
            }
            return vErrors.ToList();
        }


        /// <summary>
        /// ジョブ起動権限とロール権限チェックを行う
        /// エラーがあればエラーを返却する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        private IEnumerable<string> CheckRepCreateRole(BinderReportCreateModel model, string userId)
        {
            // Source definitions are checked only for this create type. Creation from existing
            // reports goes straight to the destination check.
            if (model.CreateType == (short)CreateType.FromDef) // 下書きから作成時のみチェック
            {
                foreach (var defTop in model.SrcDefTops)
                {
                    // Roles from every affiliation of the user are merged, and the highest
                    // RoleRepCreate wins. If the user has no role row for the definition, the
                    // level falls to the lowest value and an error message is yielded.
                    var roleIds = DefRoleManager.Select(cm, defTop.def_top_id
                        , SystemUtil.GetAffiliationIds(cm, userId)
                        , DefRoleManager.FieldName.RoleRepCreate)
                        .Max(role => (decimal?)role.RoleRepCreate) ?? decimal.MinValue;

                    // The best role found must reach APPROVED. Any lower level, including the
                    // decimal.MinValue fallback used when no role rows exist, yields one message
                    // for that definition.
                    if (roleIds < (decimal)COND_DEF_ROLE.RoleRepCreate.APPROVED)
                    {
                        // Messages are yielded one per failing definition, so callers see every
                        // failing id, not just the first.
                        yield return IRResource.ErrorRoleCreate + " ID:" + defTop.def_top_id.ToString();
                    }
                }
            }

            // Without destination definitions the check ends here, and PrepareGenerate reports the
            // empty selection separately.
            if (model.DestDefTops == null) yield break;
            foreach (var defTop in model.DestDefTops)
            {
                // Destination definitions are checked for every create type, using the same
                // highest-role rule as the source loop. Affiliation ids are fetched again for each
                // definition.
                var roleIds = DefRoleManager.Select(cm, defTop.def_top_id
                    , SystemUtil.GetAffiliationIds(cm, userId)
                    , DefRoleManager.FieldName.RoleRepCreate)
                    .Max(role => (decimal?)role.RoleRepCreate) ?? decimal.MinValue;

                // For example, a user whose affiliations give only roles below APPROVED on one
                // destination gets one message naming that definition's id.
                if (roleIds < (decimal)COND_DEF_ROLE.RoleRepCreate.APPROVED)
                {
                    yield return IRResource.ErrorRoleCreate + " ID:" + defTop.def_top_id.ToString();
                }
            }
        }

        #endregion DB操作系

    }
}
