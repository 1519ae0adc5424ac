using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using Ionic.Zip;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// カスタムマスタ (mst_custom_table、列定義 mst_custom_table_field、レコード custom_record / custom_record_field) の取得。
    /// 004 GetMasterList / GetMasterRecordList / GetCustomMasterLabel / GetMasterImage / DownloadCustomMaster、009 の同名コマンド、
    /// 007 のカスタムマスタ画面が使う。CSV の形は ImportCustomMasterBiz の取込と同じ (処理区分 M で出力)。
    /// </summary>
    public class CustomMasterBiz : APIBiz
    {
        /// <summary>マスタ種別 (mst_custom_table.master_type: 0 共通マスタ、1 帳票マスタ)</summary>
        public enum CustomMasterType
        {
            UserType = 0,
            CustomTable = 1,
        }

        /// <summary>列の型</summary>
        public const string FIELD_TYPE_IMAGE = "image";

        public CustomMasterBiz()
            : base()
        {
        }

        public CustomMasterBiz(ConnectionManager cm)
            : base()
        {
            this.ConnectionManager = cm;
        }

        #region API (004 / 009)

        /// <summary>
        /// マスタ一覧 (masterType 0|1、defTopId、masterKey、masterId、isColumn)
        /// </summary>
        public XElement GetCustomMasterList(ConMasHttpContext context)
        {
            this.httpContext = context;
            var param = GetParameter(context);
            if (param == null) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            return GetCumstomMasterListMain(param);
        }

        /// <summary>
        /// レコード一覧 (masterId または masterKey、max)
        /// </summary>
        public XElement GetCustomRecordList(ConMasHttpContext context)
        {
            this.httpContext = context;
            var param = GetParameter(context);
            if (param == null || (param.MasterId <= 0 && string.IsNullOrEmpty(param.MasterKey))) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            return GetCumstomMasterRecordMain(param, false);
        }

        /// <summary>
        /// マスタのラベル一覧 (masterType 0: 共通、1: 帳票)
        /// </summary>
        public XElement GetCustomMasterLabelList(ConMasHttpContext context)
        {
            this.httpContext = context;
            string masterType = context.Request.Params["masterType"] ?? "0";
            if (masterType != "0" && masterType != "1") return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            string table = masterType == "0" ? "mst_label_common_custom_table" : "mst_label_report_custom_table";
            string roleTable = masterType == "0" ? "common_custom_table_label_role" : "report_custom_table_label_role";

            using (var cmd = CreateCommand(null))
            {
                cmd.CommandText = string.Format(
                    "SELECT l.mst_label_id, l.label_icon_id, l.label_name, l.upper_label_id, l.diplay_number,"
                    + " (SELECT string_agg(r.group_id::text, ',' ORDER BY r.group_id) FROM {1} r WHERE r.mst_label_id = l.mst_label_id) AS groups"
                    + " FROM {0} l ORDER BY l.diplay_number, l.mst_label_id", table, roleTable);
                var labels = new XElement("localLabels");
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        labels.Add(new XElement("localLabel",
                            new XElement("labelId", row["mst_label_id"]),
                            new XElement("iconId", row["label_icon_id"]),
                            new XElement("name", row["label_name"]),
                            new XElement("group", row["groups"]),
                            new XElement("upperLabelId", row["upper_label_id"]),
                            new XElement("displayNumber", row["diplay_number"])));
                    }
                }
                return new XElement("conmas", labels);
            }
        }

        /// <summary>
        /// レコードの画像 (recordId、fieldNo)。画像が無ければ null、引数不正はエラーXML
        /// </summary>
        public object GetCustomMasterImage(ConMasHttpContext context)
        {
            this.httpContext = context;
            if (!int.TryParse(context.Request.Params["recordId"], out int recordId) || !int.TryParse(context.Request.Params["fieldNo"], out int fieldNo))
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }
            return GetCustomMasterImageMain(new CustomUserMasterParameter { RecordId = recordId, FieldNo = fieldNo });
        }

        /// <summary>
        /// マスタのCSV (masterId: カンマ区切り、encoding、withImage)。ファイルのパスを返し、画像を含めて2ファイル以上なら zip にする
        /// </summary>
        public object GetCustomMasterCsv(ConMasHttpContext context, ref bool hasMaxFileCountOver)
        {
            this.httpContext = context;
            var param = new CustomUserMasterParameter
            {
                UserId = context.UserInfo.UserId,
                IsRoleEnable = true,
                IgnoreExpire = true,
                IsColumn = true,
                WithImage = context.Request.Params["withImage"] == "1" || context.Request.Params["withImage"] == "true",
                MasterIdList = new List<int>(),
            };
            foreach (string id in (context.Request.Params["masterId"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(id, out int masterId)) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
                param.MasterIdList.Add(masterId);
            }
            if (param.MasterIdList.Count == 0) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            param.PageCode = GetEncoding();
            return GetCumstomMasterCSVMain(param, ref hasMaxFileCountOver);
        }

        /// <summary>
        /// リクエスト引数を取得条件にする (不正な数値は null)
        /// </summary>
        private CustomUserMasterParameter GetParameter(ConMasHttpContext context)
        {
            var req = context.Request.Params;
            var param = new CustomUserMasterParameter { UserId = context.UserInfo.UserId, IsRoleEnable = true, MasterKey = req["masterKey"] };
            string masterType = string.IsNullOrEmpty(req["masterType"]) ? "0" : req["masterType"];
            if (masterType != "0" && masterType != "1") return null;
            param.MasterType = (CustomMasterType)int.Parse(masterType);
            int value;
            if (!string.IsNullOrEmpty(req["masterId"]))
            {
                if (!int.TryParse(req["masterId"], out value)) return null;
                param.MasterId = value;
            }
            if (!string.IsNullOrEmpty(req["defTopId"]))
            {
                if (!int.TryParse(req["defTopId"], out value)) return null;
                param.DefTopId = value;
            }
            if (!string.IsNullOrEmpty(req["max"]))
            {
                if (!int.TryParse(req["max"], out value) || value < 0) return null;
                param.Max = value;
            }
            param.IsColumn = req["isColumn"] == "true" || req["isColumn"] == "1";
            return param;
        }

        #endregion

        #region 取得 (007 と共通)

        /// <summary>
        /// マスタ一覧XML (conmas/masters/master)
        /// </summary>
        public XElement GetCumstomMasterListMain(CustomUserMasterParameter param)
        {
            using (var cmd = CreateCommand(null))
            using (DataTable dt = GetMasterDataTable(cmd, GetMasterWhere(cmd, param)))
            {
                var masters = new XElement("masters");
                foreach (DataRow row in dt.Rows)
                {
                    int masterId = (int)row["master_id"];
                    var master = new XElement("master",
                        new XElement("masterId", masterId),
                        new XElement("key", row["master_key"]),
                        new XElement("masterName", row["master_name"]),
                        new XElement("masterType", row["master_type"]),
                        new XElement("mobileSave", row["mobile_save"]),
                        new XElement("downloadType", row["download_type"]),
                        new XElement("lifeTime", row["life_time"]),
                        new XElement("expire", FormatTime(row["expire"])),
                        new XElement("keyName", row["record_key_name"]),
                        new XElement("valueName", row["record_value_name"]),
                        new XElement("remark", row["remark"]),
                        new XElement("registTime", FormatTime(row["sys_regist_time"])),
                        new XElement("registUser", row["sys_regist_user"]),
                        new XElement("updateTime", FormatTime(row["sys_update_time"])),
                        new XElement("updateUser", row["sys_update_user"]),
                        new XElement("labelId", row["label_ids"]),
                        new XElement("group", row["group_ids"]),
                        new XElement("recordCount", GetRecordCount(cmd, masterId)));
                    if (param.IsColumn)
                    {
                        var fields = GetFields(cmd, masterId);
                        master.Add(new XElement("fields", fields.Where(f => f.Type != FIELD_TYPE_IMAGE).Select(f => f.ToXml())));
                        master.Add(new XElement("imageFields", fields.Where(f => f.Type == FIELD_TYPE_IMAGE).Select(f => f.ToXml())));
                    }
                    masters.Add(master);
                }
                return new XElement("conmas", masters);
            }
        }

        /// <summary>
        /// レコード一覧XML (conmas/records/record)。ignoreRole は参照権限を確認済みの呼び出し (管理サイト)
        /// </summary>
        public XElement GetCumstomMasterRecordMain(CustomUserMasterParameter param, bool ignoreRole)
        {
            bool roleEnable = param.IsRoleEnable;
            param.IsRoleEnable = roleEnable && !ignoreRole;
            try
            {
                using (var cmd = CreateCommand(null))
                {
                    int masterId;
                    using (DataTable master = GetMasterDataTable(cmd, GetMasterWhere(cmd, param)))
                    {
                        if (master.Rows.Count != 1) return CommonErrorGenerator.GenerateError((int)(master.Rows.Count == 0 ? ResultCode.customMasterNotFound : ResultCode.customMasterNotUnique));
                        masterId = (int)master.Rows[0]["master_id"];
                    }
                    var fields = GetFields(cmd, masterId);

                    var where = new StringBuilder();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                    foreach (var search in param.FieldSearchDic ?? new Dictionary<int, string>())
                    {
                        string name = "search" + (search.Key + 1);
                        string op = param.IsExactMatchSearch ? " = :" + name : " ILIKE :" + name;
                        if (search.Key == -1) where.Append(" AND r.record_key" + op);
                        else if (search.Key == 0) where.Append(" AND r.record_value" + op);
                        else where.Append(" AND EXISTS (SELECT 1 FROM custom_record_field s WHERE s.record_id = r.record_id AND s.field_no = " + search.Key + " AND s.field_value" + op + ")");
                        cmd.Parameters.Add(DbFactory.CreateParameter(name, param.IsExactMatchSearch ? search.Value : "%" + EscapeLike(search.Value) + "%"));
                    }
                    cmd.CommandText = "SELECT r.record_id, r.record_key, r.record_value, r.sys_update_time FROM custom_record r WHERE r.master_id = :master_id"
                        + where + " ORDER BY r.record_id" + (param.Max > 0 ? " LIMIT " + param.Max : string.Empty);
                    var records = new XElement("records");
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        var values = GetFieldValues(cmd, masterId);
                        foreach (DataRow row in dt.Rows)
                        {
                            int recordId = (int)row["record_id"];
                            records.Add(new XElement("record",
                                new XElement("recordId", recordId),
                                new XElement("masterId", masterId),
                                new XElement("key", row["record_key"]),
                                new XElement("value", row["record_value"]),
                                new XElement("updateTime", FormatTime(row["sys_update_time"])),
                                new XElement("fields", fields.Select(f => new XElement("field",
                                    new XElement("fieldNo", f.No),
                                    new XElement("value", f.Type == FIELD_TYPE_IMAGE ? string.Empty : values.TryGetValue(recordId + "_" + f.No, out string v) ? v : string.Empty))))));
                        }
                    }
                    return new XElement("conmas", records);
                }
            }
            finally
            {
                param.IsRoleEnable = roleEnable;
            }
        }

        /// <summary>
        /// レコードの画像 (無ければ null)
        /// </summary>
        public byte[] GetCustomMasterImageMain(CustomUserMasterParameter param)
        {
            using (var cmd = CreateCommand(null))
            {
                cmd.CommandText = "SELECT image FROM custom_record_field WHERE record_id = :record_id AND field_no = :field_no";
                cmd.Parameters.Add(DbFactory.CreateParameter("record_id", param.RecordId));
                cmd.Parameters.Add(DbFactory.CreateParameter("field_no", param.FieldNo));
                return cmd.ExecuteScalar() as byte[];
            }
        }

        /// <summary>
        /// マスタとレコードをCSVにしてファイルのパスを返す。画像ファイルを含めて2ファイル以上なら zip (isZip = true)
        /// </summary>
        public string GetCumstomMasterCSVMain(CustomUserMasterParameter param, ref bool isZip)
        {
            string folder = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "temp", "userCustomMaster_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var files = new List<string>();
            var csv = new StringBuilder();
            param.IsColumn = true;
            using (var cmd = CreateCommand(null))
            {
                foreach (XElement master in GetCumstomMasterListMain(param).Element("masters").Elements("master"))
                {
                    int masterId = (int)master.Element("masterId");
                    string key = master.Element("key").Value;
                    var fields = GetFields(cmd, masterId);
                    var line = new List<string> { "master", "M", key, master.Element("masterName").Value, master.Element("masterType").Value,
                        master.Element("mobileSave").Value, master.Element("expire").Value, master.Element("keyName").Value, master.Element("valueName").Value, master.Element("remark").Value };
                    foreach (var field in fields) line.AddRange(new[] { field.Name, field.Type });
                    AppendCsv(csv, line);

                    var values = GetFieldValues(cmd, masterId);
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                    cmd.CommandText = "SELECT record_id, record_key, record_value FROM custom_record WHERE master_id = :master_id ORDER BY record_id";
                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            int recordId = (int)row["record_id"];
                            line = new List<string> { "record", "M", key, row["record_key"].ToString(), row["record_value"].ToString() };
                            foreach (var field in fields)
                            {
                                string value = string.Empty;
                                if (field.Type != FIELD_TYPE_IMAGE)
                                {
                                    values.TryGetValue(recordId + "_" + field.No, out value);
                                }
                                else if (param.WithImage)
                                {
                                    byte[] image = GetCustomMasterImageMain(new CustomUserMasterParameter { RecordId = recordId, FieldNo = field.No });
                                    if (image != null)
                                    {
                                        value = string.Format("image_{0}_{1}", recordId, field.No);
                                        File.WriteAllBytes(Path.Combine(folder, value), image);
                                        files.Add(Path.Combine(folder, value));
                                    }
                                }
                                line.Add(value ?? string.Empty);
                            }
                            AppendCsv(csv, line);
                        }
                    }
                }
            }
            string csvPath = Path.Combine(folder, "userCustomMaster.csv");
            File.WriteAllText(csvPath, csv.ToString(), param.PageCode ?? Encoding.UTF8);
            files.Insert(0, csvPath);

            isZip = files.Count > 1;
            if (!isZip) return csvPath;
            string zipPath = Path.Combine(folder, "userCustomMaster.zip");
            using (var zip = new ZipFile())
            {
                foreach (string file in files) zip.AddFile(file, string.Empty);
                zip.Save(zipPath);
            }
            return zipPath;
        }

        /// <summary>
        /// マスタ (mst) の行。sqlWhere は " AND mst.…" の条件 (引数は cmd に設定済み)
        /// </summary>
        public DataTable GetMasterDataTable(DbCommand cmd, string sqlWhere)
        {
            SetConnection(cmd);
            cmd.CommandText = "SELECT mst.master_id, mst.master_key, mst.master_name, COALESCE(mst.master_type, 0) AS master_type,"
                + " COALESCE(mst.mobile_save, 1) AS mobile_save, COALESCE(mst.download_type, 0) AS download_type, mst.life_time, mst.expire,"
                + " mst.record_key_name, mst.record_value_name, mst.remark,"
                + " mst.sys_regist_term, mst.sys_regist_user, mst.sys_regist_time, mst.sys_update_term, mst.sys_update_user, mst.sys_update_time,"
                + " (SELECT string_agg(l.mst_label_id::text, ',' ORDER BY l.mst_label_id) FROM"
                + "   (SELECT master_id, mst_label_id FROM common_custom_table_label WHERE COALESCE(mst.master_type, 0) = 0"
                + "    UNION ALL SELECT master_id, mst_label_id FROM report_custom_table_label WHERE mst.master_type = 1) l WHERE l.master_id = mst.master_id) AS label_ids,"
                + " (SELECT string_agg(r.group_id::text, ',' ORDER BY r.group_id) FROM mst_custom_table_role r WHERE r.master_id = mst.master_id) AS group_ids"
                + " FROM mst_custom_table mst WHERE 1 = 1" + sqlWhere + " ORDER BY mst.master_id";
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// マスタに紐付く請負帳票 (rep_top_id, add_rep)。sqlWhere は " AND mst.master_id = …"
        /// </summary>
        public DataTable GetRepCustomMasterDt(DbCommand cmd, string sqlWhere)
        {
            SetConnection(cmd);
            cmd.CommandText = "SELECT mst.rep_top_id, mst.master_id, mst.add_rep FROM rep_report_custom_table mst WHERE 1 = 1" + sqlWhere + " ORDER BY mst.rep_top_id";
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// マスタに紐付く定型帳票 (def_top_id)。sqlWhere は " AND mst.master_id = …"
        /// </summary>
        public DataTable GetDefCustomMasterDt(DbCommand cmd, string sqlWhere)
        {
            SetConnection(cmd);
            cmd.CommandText = "SELECT mst.def_top_id, mst.master_id FROM def_report_custom_table mst WHERE 1 = 1" + sqlWhere + " ORDER BY mst.def_top_id";
            return CommandUtility.GetDataSet(cmd).Tables[0];
        }

        /// <summary>
        /// マスタのレコード件数
        /// </summary>
        public int GetRecordCount(DbCommand cmd, int masterId)
        {
            SetConnection(cmd);
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
            cmd.CommandText = "SELECT COUNT(*) FROM custom_record WHERE master_id = :master_id";
            return Convert.ToInt32(cmd.ExecuteScalar());
        }

        /// <summary>
        /// 帳票 (type "def" | "rep") に有効期限内のマスタが紐付いているか
        /// </summary>
        public bool ExistReport(DbCommand cmd, string type, int topId, DateTime now)
        {
            SetConnection(cmd);
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            cmd.Parameters.Add(DbFactory.CreateParameter("now", now));
            cmd.CommandText = string.Format("SELECT COUNT(*) FROM {0}_report_custom_table t JOIN mst_custom_table mst ON mst.master_id = t.master_id"
                + " WHERE t.{0}_top_id = :top_id AND (mst.expire IS NULL OR mst.expire >= :now)", type == "def" ? "def" : "rep");
            return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// シートのクラスター (SelectMaster) の入力パラメータ MasterTableId のマスタ (master_id, master_key, master_name)
        /// </summary>
        public static DataTable GetClusterMasterName(XElement clusters, int clusterId, DbCommand command)
        {
            string masterId = "-1";
            XElement cluster = clusters?.Element("clusters")?.Elements("cluster").FirstOrDefault(c => c.Element("clusterId")?.Value == clusterId.ToString());
            foreach (string part in (cluster?.Element("inputParameters")?.Value ?? string.Empty).Split(';'))
            {
                string[] kv = part.Split(new[] { '=' }, 2);
                if (kv.Length == 2 && kv[0] == "MasterTableId" && int.TryParse(kv[1], out int id)) masterId = id.ToString();
            }
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("master_id", int.Parse(masterId)));
            command.CommandText = "SELECT master_id, master_key, master_name FROM mst_custom_table WHERE master_id = :master_id";
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        #endregion

        #region private

        /// <summary>列定義</summary>
        internal class FieldInfo
        {
            public int No;
            public string Name;
            public string Type;
            public XElement ToXml() => new XElement("field", new XElement("fieldNo", No), new XElement("fieldName", Name), new XElement("type", Type));
        }

        internal static List<FieldInfo> GetFields(DbCommand cmd, int masterId)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
            cmd.CommandText = "SELECT field_no, field_name, field_type FROM mst_custom_table_field WHERE master_id = :master_id ORDER BY field_no";
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                return dt.Rows.Cast<DataRow>().Select(r => new FieldInfo { No = (int)r["field_no"], Name = r["field_name"].ToString(), Type = r["field_type"].ToString() }).ToList();
            }
        }

        /// <summary>マスタの全レコードの列の値 ("recordId_fieldNo" → 値)</summary>
        private static Dictionary<string, string> GetFieldValues(DbCommand cmd, int masterId)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
            cmd.CommandText = "SELECT f.record_id, f.field_no, f.field_value FROM custom_record_field f JOIN custom_record r ON r.record_id = f.record_id WHERE r.master_id = :master_id";
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                return dt.Rows.Cast<DataRow>().ToDictionary(r => r["record_id"] + "_" + r["field_no"], r => r["field_value"].ToString());
            }
        }

        /// <summary>
        /// 取得条件の WHERE (引数を cmd に設定する)
        /// </summary>
        private string GetMasterWhere(DbCommand cmd, CustomUserMasterParameter param)
        {
            var where = new StringBuilder();
            cmd.Parameters.Clear();
            if (param.MasterId > 0)
            {
                where.Append(" AND mst.master_id = :master_id");
                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", param.MasterId));
            }
            else if (!string.IsNullOrEmpty(param.MasterKey))
            {
                where.Append(" AND mst.master_key = :master_key");
                cmd.Parameters.Add(DbFactory.CreateParameter("master_key", param.MasterKey));
            }
            else if (param.MasterIdList != null)
            {
                where.Append(" AND mst.master_id IN (" + (param.MasterIdList.Count == 0 ? "NULL" : string.Join(",", param.MasterIdList)) + ")");
            }
            else
            {
                where.Append(" AND COALESCE(mst.master_type, 0) = " + (int)param.MasterType);
                if (param.DefTopId > 0)
                {
                    where.Append(" AND EXISTS (SELECT 1 FROM def_report_custom_table d WHERE d.master_id = mst.master_id AND d.def_top_id = :def_top_id)");
                    cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", param.DefTopId));
                }
            }
            if (!param.IgnoreExpire)
            {
                where.Append(" AND (mst.expire IS NULL OR mst.expire >= :now)");
                cmd.Parameters.Add(DbFactory.CreateParameter("now", DateTime.Now));
            }
            if (param.IsRoleEnable && param.UserId != ConMasUtility.GetConmasAdminUserId())
            {
                // ロールの無いマスタは全グループが参照できる
                where.Append(" AND (NOT EXISTS (SELECT 1 FROM mst_custom_table_role rl WHERE rl.master_id = mst.master_id)"
                    + " OR EXISTS (SELECT 1 FROM mst_custom_table_role rl WHERE rl.master_id = mst.master_id"
                    + " AND rl.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)))");
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", param.UserId));
            }
            return where.ToString();
        }

        private DbCommand CreateCommand(DbCommand cmd)
        {
            cmd = cmd ?? DbFactory.CreateCommand();
            SetConnection(cmd);
            return cmd;
        }

        private void SetConnection(DbCommand cmd)
        {
            if (cmd.Connection == null) cmd.Connection = ConnectionManager.GetConnection();
        }

        private static string FormatTime(object value)
        {
            return value is DateTime time ? time.ToString("yyyy/MM/dd HH:mm:ss") : string.Empty;
        }

        private static string EscapeLike(string value)
        {
            return value.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }

        private static void AppendCsv(StringBuilder csv, IEnumerable<string> values)
        {
            csv.Append(string.Join(",", values.Select(v => "\"" + (v ?? string.Empty).Replace("\"", "\"\"") + "\"")));
            csv.Append("\r\n");
        }

        #endregion
    }
}
