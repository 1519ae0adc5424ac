using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Ionic.Zip;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// カスタムマスタの取込 (004 ImportCustomMaster、007 のカスタムマスタ取込) とレコードの全削除 (004 DeleteMasterRecordAll)。
    /// CSV の行は先頭列で区別する (CustomMasterBiz の CSV 出力と同じ形、処理区分 A/U/D/M は行ごとに結果を返す)。
    ///   "master",処理区分,マスタキー,マスタ名,種別(0|1),端末保存,有効期限,キー名,値名,備考,列名1,列の型1,列名2,列の型2,…
    ///   "record",処理区分,マスタキー,レコードキー,レコード値,列1の値,列2の値,…
    /// 列の型は text / number / date / image。image 列の値は zip に同梱した画像ファイルの名前。
    /// </summary>
    public class ImportCustomMasterBiz : APIBiz
    {
        /// <summary>取込ファイルの種類</summary>
        public new enum FileType
        {
            Csv,
            CsvZip,
        }

        private static readonly string[] FieldTypes = { "text", "number", "date", CustomMasterBiz.FIELD_TYPE_IMAGE };

        /// <summary>取込む CSV ファイル (Import で一時フォルダに置いたもの、ImportXml で1つずつ取込む)</summary>
        public List<string> _csvSplitFiles;

        /// <summary>zip に同梱された画像 (ファイル名 → 一時ファイルのパス)</summary>
        public Dictionary<string, string> imageFiles = new Dictionary<string, string>();

        /// <summary>CSV の文字コード (コードページ、-1 は共通設定)</summary>
        public int _pageCode = -1;

        /// <summary>登録ユーザID</summary>
        public string UserId { get; set; }

        /// <summary>登録端末</summary>
        public string Terminal { get; set; }

        /// <summary>取込画面の「最下層」指定 (007 が設定する。取込の処理では使わない)</summary>
        public bool IsBottomLayer { get; set; }

        #region API (004)

        /// <summary>
        /// 取込 (type: csv | csvZip、encoding、file)。行ごとの結果を返す
        /// </summary>
        public XElement Import(ConMasHttpContext context)
        {
            this.httpContext = context;
            if (context.Request.Files.Count <= 0) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            int pageCode = -1;
            if (!string.IsNullOrEmpty(context.Request.Params["encoding"]) && !int.TryParse(context.Request.Params["encoding"], out pageCode))
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }
            XElement check = Import(context.Request.Params["type"] ?? "csv", context.Request.Files[0].InputStream, pageCode,
                context.UserInfo.UserId, context.Request.UserHostAddress, "WEBAPI");
            if (check.Element("error").Element("code").Value != "0") return check;

            var result = new XElement("conmas", new XElement("error", new XElement("code", 0)), new XElement("results"));
            try
            {
                foreach (string file in _csvSplitFiles)
                {
                    using (var stream = File.OpenRead(file))
                    {
                        XElement part = ImportXml("csv", stream);
                        result.Element("results").Add(part.Element("results").Elements());
                        if (result.Element("error").Element("code").Value == "0") result.Element("error").Element("code").Value = part.Element("error").Element("code").Value;
                    }
                }
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(_csvSplitFiles[0]), true);
            }
            return result;
        }

        /// <summary>
        /// マスタ (masterId または masterKey) のレコードを全て削除する
        /// </summary>
        public XElement DeleteMasterRecordAll(ConMasHttpContext context)
        {
            this.httpContext = context;
            var param = new CustomUserMasterParameter { UserId = context.UserInfo.UserId, IsRoleEnable = true, IgnoreExpire = true, MasterKey = context.Request.Params["masterKey"] };
            if (!string.IsNullOrEmpty(context.Request.Params["masterId"]))
            {
                if (!int.TryParse(context.Request.Params["masterId"], out int masterId)) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
                param.MasterId = masterId;
            }
            if (param.MasterId <= 0 && string.IsNullOrEmpty(param.MasterKey)) return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);

            var masters = new CustomMasterBiz(ConnectionManager).GetCumstomMasterListMain(param).Element("masters").Elements("master").ToList();
            if (masters.Count != 1) return CommonErrorGenerator.GenerateError((int)(masters.Count == 0 ? ResultCode.customMasterNotFound : ResultCode.customMasterNotUnique));
            DeleteCustomRecordAll((int)masters[0].Element("masterId"), string.Format(registTerminal, context.Request.UserHostAddress), context.UserInfo.UserId);
            return GenerateResult(ResultCode.success, string.Empty);
        }

        #endregion

        /// <summary>
        /// 取込の準備: ファイルを一時フォルダに置き (zip は展開して CSV と画像に分ける)、_csvSplitFiles に CSV を並べる
        /// </summary>
        public XElement Import(string fileType, Stream stream, int pageCode, string userId, string terminal, string appName)
        {
            UserId = userId;
            Terminal = appName + "/" + terminal;
            _pageCode = pageCode;
            if (!Enum.TryParse(fileType, true, out FileType type) || !Enum.IsDefined(typeof(FileType), type))
            {
                return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            }
            string folder = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], "temp", "importCustomMaster_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            _csvSplitFiles = new List<string>();
            imageFiles = new Dictionary<string, string>();
            if (type == FileType.Csv)
            {
                string path = Path.Combine(folder, "import.csv");
                using (var file = File.Create(path)) stream.CopyTo(file);
                _csvSplitFiles.Add(path);
            }
            else
            {
                try
                {
                    using (var zip = ZipFile.Read(stream))
                    {
                        foreach (ZipEntry entry in zip.Where(e => !e.IsDirectory))
                        {
                            string name = Path.GetFileName(entry.FileName);
                            string path = Path.Combine(folder, name);
                            using (var file = File.Create(path)) entry.Extract(file);
                            if (name.EndsWith(".csv", StringComparison.OrdinalIgnoreCase)) _csvSplitFiles.Add(path);
                            else imageFiles[name] = path;
                        }
                    }
                }
                catch (ZipException e)
                {
                    Global.logger.Error("Import custom master: zip error.", e);
                    Directory.Delete(folder, true);
                    return CommonErrorGenerator.GenerateError((int)ResultCode.fileOpenError);
                }
                _csvSplitFiles.Sort(StringComparer.Ordinal);
            }
            return CommonErrorGenerator.GenerateError((int)ResultCode.success);
        }

        /// <summary>
        /// CSV 1ファイルの取込 (行ごとに1トランザクション)。error/code は全行成功で 0、それ以外は 10000
        /// </summary>
        public XElement ImportXml(string type, Stream stream)
        {
            if (type != "csv") return CommonErrorGenerator.GenerateError((int)ResultCode.requestErrorValue);
            var resultList = new List<ItemRow>();
            foreach (var fields in ReadDataFromCsv(stream, GetEncoding(_pageCode)))
            {
                var row = new ImportRow(this) { UploadedFields = fields };
                using (var tran = ConnectionManager.GetConnection().BeginTransaction())
                using (var cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = tran.Connection;
                    cmd.Transaction = tran;
                    try
                    {
                        if (row.Valid(cmd)) row.Execute(cmd);
                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        Global.logger.Error("Import custom master Rollback.", e);
                        row.SetResult(ResultCode.recordErrorDb);
                    }
                }
                resultList.Add(row);
            }
            XElement result = GenerateResult(resultList);
            result.AddFirst(new XElement("error", new XElement("code", resultList.All(r => r.ErrorCode == ResultCode.success) ? 0 : (int)ResultCode.recordError)));
            return result;
        }

        /// <summary>
        /// マスタのレコードを全て削除する (削除したレコードは custom_record_delete に残す)。削除件数を返す
        /// </summary>
        public int DeleteCustomRecordAll(int masterId, string terminal, string userId)
        {
            using (var tran = ConnectionManager.GetConnection().BeginTransaction())
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = tran.Connection;
                cmd.Transaction = tran;
                try
                {
                    int count = DeleteRecords(cmd, masterId, null, terminal, userId, DateTime.Now);
                    TouchMaster(cmd, masterId, terminal, userId, DateTime.Now);
                    tran.Commit();
                    return count;
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// マスタを削除する (レコード・列定義・権限・帳票とラベルの紐付けも)。トランザクションは呼び出し側
        /// </summary>
        public static void DeleteMaster(int masterId, DbTransaction transaction, string terminal, string userId, DateTime time)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = transaction.Connection;
                cmd.Transaction = transaction;
                DeleteRecords(cmd, masterId, null, terminal, userId, time);
                foreach (string table in new[] { "mst_custom_table_field", "mst_custom_table_role", "def_report_custom_table", "rep_report_custom_table",
                    "common_custom_table_label", "report_custom_table_label", "mst_custom_table" })
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                    cmd.CommandText = "DELETE FROM " + table + " WHERE master_id = :master_id";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// マスタのレコード (recordKey が null なら全件) を custom_record_delete に移して削除する
        /// </summary>
        private static int DeleteRecords(DbCommand cmd, int masterId, string recordKey, string terminal, string userId, DateTime time)
        {
            string where = " WHERE master_id = :master_id" + (recordKey == null ? string.Empty : " AND record_key = :record_key");
            SetParams(cmd, terminal, userId, time, "master_id", masterId, "record_key", recordKey);
            cmd.CommandText = "INSERT INTO custom_record_delete (record_id, master_id, record_key, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " SELECT record_id, master_id, record_key, :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time FROM custom_record" + where;
            cmd.ExecuteNonQuery();
            cmd.CommandText = "DELETE FROM custom_record_field WHERE record_id IN (SELECT record_id FROM custom_record" + where + ")";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "DELETE FROM custom_record" + where;
            return cmd.ExecuteNonQuery();
        }

        /// <summary>マスタの更新日時を進める (端末がレコードの変更を知る)</summary>
        private static void TouchMaster(DbCommand cmd, int masterId, string terminal, string userId, DateTime time)
        {
            SetParams(cmd, terminal, userId, time, "master_id", masterId);
            cmd.CommandText = "UPDATE mst_custom_table SET sys_update_term = :sys_term, sys_update_user = :sys_user, sys_update_time = :sys_time WHERE master_id = :master_id";
            cmd.ExecuteNonQuery();
        }

        /// <summary>引数を設定する (名前と値の組、登録端末・ユーザ・日時は :sys_term, :sys_user, :sys_time)</summary>
        private static void SetParams(DbCommand cmd, string terminal, string userId, DateTime time, params object[] nameValues)
        {
            cmd.Parameters.Clear();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter((string)nameValues[i], nameValues[i + 1]));
            }
            cmd.Parameters.Add(DbFactory.CreateParameter("sys_term", terminal));
            cmd.Parameters.Add(DbFactory.CreateParameter("sys_user", userId));
            cmd.Parameters.Add(DbFactory.CreateParameter("sys_time", time));
        }

        #region 取込の行
        private class ImportRow : ItemRow
        {
            private readonly ImportCustomMasterBiz biz;
            private string action;
            private int masterId;
            private int recordId;
            private List<CustomMasterBiz.FieldInfo> fields;

            public ImportRow(ImportCustomMasterBiz parent)
                : base(parent)
            {
                biz = parent;
            }

            private bool IsMaster => UploadedFields[0] == "master";

            private string Field(int index) => index < UploadedFields.Count ? UploadedFields[index] : string.Empty;

            /// <summary>
            /// 入力チェック (行の種類、処理区分、キー、存在、各列)
            /// </summary>
            public bool Valid(DbCommand cmd)
            {
                if (UploadedFields.Count < 5 || (UploadedFields[0] != "master" && UploadedFields[0] != "record"))
                {
                    SetResult(ResultCode.recordErrorFormat);
                    return false;
                }
                action = UploadedFields[1];
                CheckAction("action", action);
                CheckString("masterKey", UploadedFields[2], true, false);
                if (ErrorCode != ResultCode.success) return false;

                masterId = Lookup(cmd, "SELECT master_id FROM mst_custom_table WHERE master_key = :key", UploadedFields[2]);
                if (IsMaster)
                {
                    if (!Exists(masterId, "masterKey")) return false;
                    if (action == "D") return true;
                    if (Field(4) != "0" && Field(4) != "1") SetResult(ResultCode.fieldErrorInput, "masterType");
                    else CheckInt("mobileSave", Field(5), false, false);
                    if (ErrorCode == ResultCode.success) CheckDateTime("expire", Field(6), false, false);
                    if (ErrorCode != ResultCode.success) return false;
                    if ((UploadedFields.Count - 10) % 2 != 0 || UploadedFields.Count < 10)
                    {
                        SetResult(ResultCode.recordErrorFormat);
                        return false;
                    }
                    for (int i = 11; i < UploadedFields.Count; i += 2)
                    {
                        if (!FieldTypes.Contains(UploadedFields[i]))
                        {
                            SetResult(ResultCode.fieldErrorInput, "fieldType" + ((i - 9) / 2));
                            return false;
                        }
                    }
                    return true;
                }

                // レコード: マスタが要る
                if (masterId < 0)
                {
                    SetResult(ResultCode.customMasterNotFound);
                    return false;
                }
                CheckString("recordKey", UploadedFields[3], true, false);
                if (ErrorCode != ResultCode.success) return false;
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                recordId = Lookup(cmd, "SELECT record_id FROM custom_record WHERE master_id = :master_id AND record_key = :key", UploadedFields[3]);
                if (!Exists(recordId, "recordKey")) return false;
                if (action == "D") return true;

                fields = CustomMasterBiz.GetFields(cmd, masterId);
                if (UploadedFields.Count - 5 > fields.Count)
                {
                    SetResult(ResultCode.recordErrorFormat);
                    return false;
                }
                for (int i = 0; i < UploadedFields.Count - 5 && ErrorCode == ResultCode.success; i++)
                {
                    string name = "field" + fields[i].No, value = UploadedFields[5 + i];
                    if (fields[i].Type == "number" && !string.IsNullOrEmpty(value) && !decimal.TryParse(value, out _)) SetResult(ResultCode.fieldErrorNumeric, name);
                    else if (fields[i].Type == "date") CheckDateTime(name, value, false, false);
                    else if (fields[i].Type == CustomMasterBiz.FIELD_TYPE_IMAGE && !string.IsNullOrEmpty(value) && !biz.imageFiles.ContainsKey(value)) SetResult(ResultCode.fieldDataNotFoundError, name);
                }
                return ErrorCode == ResultCode.success;
            }

            /// <summary>A は未登録、U/D は登録済みであること (M はどちらでも)</summary>
            private bool Exists(int id, string field)
            {
                if (action == "A" && id >= 0) SetResult(ResultCode.customMasterNotUnique);
                else if ((action == "U" || action == "D") && id < 0) SetResult(ResultCode.dataNotFound, field);
                return ErrorCode == ResultCode.success;
            }

            private static int Lookup(DbCommand cmd, string sql, string key)
            {
                cmd.Parameters.Add(DbFactory.CreateParameter("key", key));
                cmd.CommandText = sql;
                object id = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return id == null || id == DBNull.Value ? -1 : Convert.ToInt32(id);
            }

            public void Execute(DbCommand cmd)
            {
                DateTime now = biz.now;
                if (IsMaster) ExecuteMaster(cmd, now);
                else ExecuteRecord(cmd, now);
            }

            private void ExecuteMaster(DbCommand cmd, DateTime now)
            {
                if (action == "D")
                {
                    DeleteMaster(masterId, cmd.Transaction, biz.Terminal, biz.UserId, now);
                    return;
                }
                SetParams(cmd, biz.Terminal, biz.UserId, now, "master_id", masterId, "master_key", UploadedFields[2], "master_name", Field(3),
                    "master_type", int.Parse(Field(4)), "mobile_save", string.IsNullOrEmpty(Field(5)) ? 1 : int.Parse(Field(5)),
                    "expire", string.IsNullOrEmpty(Field(6)) ? null : (object)DateTime.Parse(Field(6)),
                    "record_key_name", Field(7), "record_value_name", Field(8), "remark", Field(9));
                cmd.CommandText = masterId < 0
                    ? "INSERT INTO mst_custom_table (master_key, master_name, master_type, mobile_save, expire, record_key_name, record_value_name, remark,"
                      + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                      + " VALUES (:master_key, :master_name, :master_type, :mobile_save, :expire, :record_key_name, :record_value_name, :remark,"
                      + " :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time) RETURNING master_id"
                    : "UPDATE mst_custom_table SET master_name = :master_name, master_type = :master_type, mobile_save = :mobile_save, expire = :expire,"
                      + " record_key_name = :record_key_name, record_value_name = :record_value_name, remark = :remark,"
                      + " sys_update_term = :sys_term, sys_update_user = :sys_user, sys_update_time = :sys_time WHERE master_id = :master_id RETURNING master_id";
                masterId = Convert.ToInt32(cmd.ExecuteScalar());

                // 列定義は行の列で置き換える
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                cmd.CommandText = "DELETE FROM mst_custom_table_field WHERE master_id = :master_id";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO mst_custom_table_field (master_id, field_no, field_name, field_type) VALUES (:master_id, :field_no, :field_name, :field_type)";
                for (int i = 10; i + 1 < UploadedFields.Count; i += 2)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("master_id", masterId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("field_no", (i - 8) / 2));
                    cmd.Parameters.Add(DbFactory.CreateParameter("field_name", UploadedFields[i]));
                    cmd.Parameters.Add(DbFactory.CreateParameter("field_type", UploadedFields[i + 1]));
                    cmd.ExecuteNonQuery();
                }
            }

            private void ExecuteRecord(DbCommand cmd, DateTime now)
            {
                if (action == "D")
                {
                    DeleteRecords(cmd, masterId, UploadedFields[3], biz.Terminal, biz.UserId, now);
                }
                else
                {
                    SetParams(cmd, biz.Terminal, biz.UserId, now, "master_id", masterId, "record_id", recordId, "record_key", UploadedFields[3], "record_value", UploadedFields[4]);
                    cmd.CommandText = recordId < 0
                        ? "INSERT INTO custom_record (master_id, record_key, record_value, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                          + " VALUES (:master_id, :record_key, :record_value, :sys_term, :sys_user, :sys_time, :sys_term, :sys_user, :sys_time) RETURNING record_id"
                        : "UPDATE custom_record SET record_value = :record_value, sys_update_term = :sys_term, sys_update_user = :sys_user, sys_update_time = :sys_time"
                          + " WHERE record_id = :record_id RETURNING record_id";
                    recordId = Convert.ToInt32(cmd.ExecuteScalar());

                    for (int i = 0; i < UploadedFields.Count - 5; i++)
                    {
                        string value = UploadedFields[5 + i];
                        bool isImage = fields[i].Type == CustomMasterBiz.FIELD_TYPE_IMAGE;
                        // 画像列が空なら登録済みの画像のまま
                        if (isImage && string.IsNullOrEmpty(value)) continue;
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("record_id", recordId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("field_no", fields[i].No));
                        cmd.CommandText = "DELETE FROM custom_record_field WHERE record_id = :record_id AND field_no = :field_no";
                        cmd.ExecuteNonQuery();
                        cmd.Parameters.Add(DbFactory.CreateParameter("field_value", value));
                        cmd.Parameters.Add(DbFactory.CreateParameter("image", isImage ? File.ReadAllBytes(biz.imageFiles[value]) : null));
                        cmd.CommandText = "INSERT INTO custom_record_field (record_id, field_no, field_value, image) VALUES (:record_id, :field_no, :field_value, :image)";
                        cmd.ExecuteNonQuery();
                    }
                }
                TouchMaster(cmd, masterId, biz.Terminal, biz.UserId, now);
            }
        }
        #endregion
    }
}
