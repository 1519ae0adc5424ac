using System;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// ラベル(mst_label_rep / mst_label_def)のAPI Serviceクラス
    /// </summary>
    public class LabelBiz : APIBiz
    {
        public LabelBiz()
            : base()
        {
            // XML定義ファイル読み込み
            this.xmlFileName = "LabelBiz.xml";
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + this.xmlFileName);
        }

        /// <summary>
        /// ラベル削除(labelType=report|definition、labelId)。下位ラベルと、ラベル権限・帳票/定義へのラベル付けも消す。
        /// </summary>
        public XElement DeleteLabelAPI(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            string labelType = httpContext.Request.Params["labelType"];
            string queryName = labelType == "report" ? "deleteRep" : labelType == "definition" ? "deleteDef" : null;
            if (queryName == null || !int.TryParse(httpContext.Request.Params["labelId"], out int labelId))
            {
                // パラメータ不正なら400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            using (tran = ConnectionManager.GetConnection().BeginTransaction())
            {
                using (var cmd = DbFactory.CreateCommand())
                {
                    try
                    {
                        cmd.Connection = tran.Connection;
                        cmd.Transaction = tran;
                        cmd.Parameters.Add(DbFactory.CreateParameter("mst_label_id", labelId));
                        cmd.CommandText = queryXml.Element("baseQuery").Element(queryName).Value;
                        var deleted = Convert.ToInt32(cmd.ExecuteScalar());
                        tran.Commit();
                        var code = deleted > 0 ? ResultCode.success : ResultCode.dataNotFound;
                        return GenerateResult(code, GetResultMessage(code, "labelId"));
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        Global.logger.Error("Delete Label Rollback.", e);
                        return GenerateResult(ResultCode.recordErrorDb, GetResultMessage(ResultCode.recordErrorDb));
                    }
                }
            }
        }
    }
}
