using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// バインダーの作成 (004 CreateBinder)
    /// パラメータ: binderDefId (バインダー定義ID)、srcTopIds (転記元の報告書ID、カンマ区切り)、destTopId (転記先の報告書ID)、
    /// binderName (省略時はバインダー定義名)。
    /// バインダー定義の転記の対応を報告書に当てて登録し、転記元の値を転記先に写します。
    /// </summary>
    public class BinderBiz : APIBiz
    {
        public XElement Create(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            var request = httpContext.Request.Params;

            int binderDefId, destTopId = 0;
            var srcTopIds = new List<int>();
            if (!int.TryParse(request["binderDefId"], out binderDefId)
                || string.IsNullOrEmpty(request["srcTopIds"])
                || !request["srcTopIds"].Split(',').All(id => { int i; bool ok = int.TryParse(id.Trim(), out i); srcTopIds.Add(i); return ok; })
                || !string.IsNullOrEmpty(request["destTopId"]) && !int.TryParse(request["destTopId"], out destTopId))
            {
                return GenerateResult(ResultCode.requestErrorValue, "binderDefId, srcTopIds, destTopId");
            }

            var cm = ConnectionManager;
            if (cm.GetConnection().State != System.Data.ConnectionState.Open) cm.GetConnection().Open();
            string term = string.Format(registTerminal, httpContext.Request.UserHostAddress);
            string userId = httpContext.UserInfo.UserId;

            using (tran = cm.GetConnection().BeginTransaction())
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = tran.Connection;
                cmd.Transaction = tran;

                BinderDef binderDef = BinderDefManager.SelectById(cmd, binderDefId);
                var srcReports = srcTopIds.Select(id => SelectReport(cmd, id)).ToList();
                var destReport = destTopId > 0 ? SelectReport(cmd, destTopId) : null;
                // 定義が無い、報告書が無い、転記元/先の報告書がバインダー定義の帳票定義でない
                if (binderDef == null || srcReports.Any(r => r == null) || destTopId > 0 && destReport == null
                    || !srcReports.All(r => BinderDefSrcManager.SelectByBinderDefId(cmd, binderDefId).Any(d => d.DefTopOrg == r.Item2))
                    || destReport != null && !BinderDefDestManager.SelectByBinderDefId(cmd, binderDefId).ToList().Any(d => d.DefTopOrg == destReport.Item2))
                {
                    return GenerateResult(ResultCode.invalidBinderDataError, "binderDefId=" + binderDefId);
                }

                var binderRep = new BinderRep
                {
                    BinderRepId = BinderRepManager.GetNextBinderRepIdSeq(cmd),
                    BinderDefId = binderDefId,
                    BinderName = binderDef.BinderName,
                    BinderDisplayName = string.IsNullOrEmpty(request["binderName"]) ? binderDef.BinderName : request["binderName"],
                    BinderType = binderDef.BinderType,
                    EditStatusType = binderDef.EditStatusType,
                    SysRegistTerm = term, SysRegistUser = userId, SysRegistTime = now,
                    SysUpdateTerm = term, SysUpdateUser = userId, SysUpdateTime = now,
                };
                BinderRepManager.Insert(cmd, binderRep);
                BinderRepSrcManager.Insert(cmd, srcReports.Select(r => new BinderRepSrc
                {
                    BinderRepId = binderRep.BinderRepId, RepTopOrg = r.Item1,
                    SysRegistTerm = term, SysRegistUser = userId, SysRegistTime = now, SysUpdateTerm = term, SysUpdateUser = userId, SysUpdateTime = now,
                }));

                if (destReport != null)
                {
                    BinderRepDestManager.Insert(cmd, new BinderRepDest
                    {
                        BinderRepId = binderRep.BinderRepId, RepTopOrg = destReport.Item1,
                        SysRegistTerm = term, SysRegistUser = userId, SysRegistTime = now, SysUpdateTerm = term, SysUpdateUser = userId, SysUpdateTime = now,
                    });

                    // バインダー定義の転記の対応を、帳票定義が一致する転記元の報告書ごとに写す
                    var defClusters = BinderDefMappingClusterManager.SelectByBinderDefId(cmd, binderDefId).ToList();
                    var defTables = BinderDefMappingTableManager.SelectByBinderDefId(cmd, binderDefId).ToList();
                    var clusters = new List<BinderRepMappingCluster>();
                    var tables = new List<BinderRepMappingTable>();
                    int rowNo = 1;
                    foreach (var src in srcReports)
                    {
                        clusters.AddRange(defClusters.Where(m => m.SrcDefTopOrg == src.Item2 && m.DestDefTopOrg == destReport.Item2).Select(m => new BinderRepMappingCluster
                        {
                            BinderRepId = binderRep.BinderRepId, SrcRepTopOrg = src.Item1, SrcRepSheetNo = m.SrcDefSheetNo, SrcRepClusterId = m.SrcDefClusterId,
                            DestRepTopOrg = destReport.Item1, DestRepSheetNo = m.DestDefSheetNo, DestRepClusterId = m.DestDefClusterId, ReadOnly = m.ReadOnly,
                            SysRegistTerm = term, SysRegistUser = userId, SysRegistTime = now, SysUpdateTerm = term, SysUpdateUser = userId, SysUpdateTime = now,
                        }));
                        tables.AddRange(defTables.Where(m => m.SrcDefTopOrg == src.Item2 && m.DestDefTopOrg == destReport.Item2).Select(m => new BinderRepMappingTable
                        {
                            BinderRepId = binderRep.BinderRepId, SrcRepTopOrg = src.Item1, SrcRepSheetNo = m.SrcDefSheetNo, SrcRepClusterId = m.SrcDefClusterId,
                            DestRepTopOrg = destReport.Item1, DestTableNo = m.DestTableNo, DestColumnKey = m.DestColumnKey, DestRowNo = rowNo, ReadOnly = m.ReadOnly,
                            SysRegistTerm = term, SysRegistUser = userId, SysRegistTime = now, SysUpdateTerm = term, SysUpdateUser = userId, SysUpdateTime = now,
                        }));
                        rowNo++;
                    }
                    BinderRepMappingClusterManager.Insert(cmd, clusters);
                    BinderRepMappingTableManager.Insert(cmd, tables);

                    // 転記元の値を転記先の報告書に写す
                    var mapping = new BinderMappingOperator(cm, userId, term, null, false, "1");
                    foreach (int srcTopId in srcTopIds) mapping.ExecRepMapping(srcTopId);
                }

                tran.Commit();

                XElement result = GenerateResult(ResultCode.success, string.Empty);
                result.Element("results").Element("result").Add(new XElement("binderRepId", binderRep.BinderRepId));
                return result;
            }
        }

        /// <summary>報告書の (原本ID, 帳票定義の原本ID)。削除済み・無い報告書は null</summary>
        private static Tuple<int, int> SelectReport(DbCommand cmd, int repTopId)
        {
            cmd.CommandText = "SELECT r.rep_top_org, d.def_top_org FROM rep_top r INNER JOIN def_top d ON d.def_top_id = r.def_top_id"
                + " WHERE r.rep_top_id = :rep_top_id AND COALESCE(r.deleted, 0) = 0";
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            var dt = CommandUtility.GetDataSet(cmd).Tables[0];
            return dt.Rows.Count == 0 ? null : Tuple.Create(Convert.ToInt32(dt.Rows[0][0]), Convert.ToInt32(dt.Rows[0][1]));
        }
    }
}
