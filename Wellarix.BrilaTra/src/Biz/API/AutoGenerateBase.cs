/*
 * Provides shared groundwork for API business classes that create and update records. It reads
 * database sequence values, fills the audit parameters of writes, takes and releases a per-TOP
 * lock, keeps session-scoped temporary image files, and checks uploaded cluster XML before merging
 * it into a report. Database work runs through the tran field when one is set, otherwise through a
 * connection from ConnectionManager, with lock SQL taken from queryXml. Temporary files live under
 * a per-session folder, and a file counts as present only after its name is recorded in
 * TemporaryFileList. Uploaded XML passes through the Uploaded* classes, which collect error
 * messages instead of throwing, and the Report* wrappers copy valid pieces into the live report
 * element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Data.Common;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Data;
using System.Xml;
using System.IO;
using System.Configuration;
using System.Globalization;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;

using Wellarix.Standard.Db;




namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// Members such as tran, ConnectionManager, httpContext, queryXml, registTerminal and now come
    /// through APIBiz. queryXml must contain baseQuery/other/lock and baseQuery/other/unLock
    /// elements, because each Element call on a missing name yields null and the next access throws
    /// NullReferenceException.
    /// </summary>
    public class AutoGenerateBase : APIBiz
    {
        /// <summary>
        /// テンポラリフォルダにセットするキー
        /// Key to set in the temporary folder
        /// </summary>
        protected const string tempTopThumbnail = "tempTopThumbnail_{0}";
        /// <summary>
        /// Key formats filled by string.Format with one argument; for example
        /// string.Format(tempSheetThumbnail, 5) gives "tempSheetThumbnail_5".
        /// </summary>
        protected const string tempSheetThumbnail = "tempSheetThumbnail_{0}";
        protected const string tempSheetBackgroundImage = "tempSheetBackgroundImage_{0}";
        protected const string tempSheetInputImage = "tempSheetInputImage_{0}";
        /// <summary>
        /// These three take two arguments in order, so string.Format(tempClusterValueImage, 3, 7)
        /// gives "tempClusterValueImage_3_7"; passing only one argument throws FormatException.
        /// </summary>
        protected const string tempClusterValueImage = "tempClusterValueImage_{0}_{1}";
        protected const string tempClusterValueBinary = "tempClusterValueBinary_{0}_{1}";
        protected const string tempClusterValueBinaryWin = "tempClusterValueBinaryWindows_{0}_{1}";

        /// <summary>
        /// 位置情報プレイスホルダ
        /// </summary>
        protected const string IGNORE_VALUE = "{ignore}";

        protected const string VERIFIED_VALUE = "{verified}";

        /// <summary>
        /// TableXMLを教示するため 要素
        /// El elemento para enseñar TableXML
        /// </summary>
        protected XElement xInputReport;

        /// <summary>
        /// BookXML定義を教示するため
        /// Para enseñar la definición de BookXML
        /// </summary>
        protected XElement xDefinition;


        /// <summary>
        /// パスの差し替えの保持リスト
        /// Lista de retención de intercambio de rutas
        /// </summary>
        protected List<string> TemporaryFileList;

        public int OutputFileSetting { get; set; } = 1;

        /// <summary>
        /// Either this flag or a request parameter userMode equal to "1" lets AddCommandParamRegist
        /// and AddCommandParamUpdate record createUserId instead of the logged-in user, provided
        /// createUserId is not empty.
        /// </summary>
        public bool IsUserMode { get; set; }
        /// <summary>
        /// ボトムレイヤーの生成および更新を行っているかどうかの判別補助フラグ
        /// Bandera de asistencia de discriminación si la generación y la actualización de la capa inferior se están realizando o no
        /// </summary>
        public bool IsBottomLayer { get; set; }
        /// <summary>
        /// デフォルトモード(+, -, △)
        /// Modo predeterminado (+, -, △)
        /// </summary>
        public string defaultMode { get; set; }

        /// <summary>
        /// サムネイル画像の更新 有無
        /// </summary>
        public bool HasToUpdateThumbnail { get; set; }

        /// <summary>
        /// 再計算 有効 無効
        /// </summary>
        public bool IsCalculateEnable { get; set; }

        /// <summary>
        /// clusterステータスの依存関係 有効 無効
        /// Dependencia del estado del cluster Válido Inválido
        /// </summary>
        public bool IsClusterThreshold { get; set; }

        /// <summary>
        /// サーバーによるmaster参照
        /// Referencia maestra por el servidor
        /// </summary>
        public bool IsCustomMasterLinkage { get; set; }

        protected Wellarix.BrilaTra.Common.PdfReplace backgroundPdfReplace = new Wellarix.BrilaTra.Common.PdfReplace();

        /// <summary>
        /// IDX参照
        /// </summary>
        protected string[] referenceTypes = { "URL", "PDF", "EXCEL", "PowerPoint", "Word", "XVL", "PATH", "MOVIE", "PHOTO", "SOUND", "AIModel", "OTHERS", "ADD", "LIB" };
        /// <summary>
        /// list TOP
        /// list TOP
        /// </summary>
        protected string topIdSeqName = "";
        /// <summary>
        /// Together with topIdSeqName, this names the database sequence read by the Top and Sheet
        /// ID helpers. Both start empty and are placed unchanged into the SQL text, so a subclass
        /// has to set them before GetNextTopId, GetLastSheetId and the like are called.
        /// </summary>
        protected string sheetIdSeqName = "";

        /// <summary>
        /// userMode作成時の権限セット用
        /// userMode se usa al crear la información personal
        /// </summary>
        protected string createRoleMode = "0";
        /// <summary>
        /// When this is non-empty and user mode is on, the audit-parameter helpers write this ID as
        /// both the registering and the updating user. When it is left empty, those helpers fall
        /// back to the logged-in user even in user mode.
        /// </summary>
        protected string createUserId = "";


        /// <summary>
        /// 最終レコードのTOP_IDを取得
        /// Obtener la última grabación TOP_ID
        /// </summary>
        /// <returns>TOP_ID</returns>
        protected virtual int GetLastTopId()
        {
            // Reads currval, the value most recently returned by nextval for that sequence in the
            // current database session, so the sequence does not advance; GetNextTopId is the call
            // that reserves a new ID.
            return GetSequence(topIdSeqName, SequenceFunctionType.Last);
        }

        /// <summary>
        /// list TOPの次のIDを取得
        /// Obtener la siguiente ID te TOP
        /// </summary>
        /// <returns>TOP_ID</returns>
        protected virtual int GetNextTopId()
        {
            // Each call advances the sequence through nextval, so two calls yield two different
            // IDs even if the first is never stored.
            return GetSequence(topIdSeqName, SequenceFunctionType.Next);
        }
        /// <summary>
        /// 最終レコードのSHEET_IDを取得
        /// Obtener último registro SHEET_ID
        /// </summary>
        /// <returns>SHEET_ID</returns>
        protected virtual int GetLastSheetId()
        {
            return GetSequence(sheetIdSeqName, SequenceFunctionType.Last);
        }

        /// <summary>
        /// list SHEETの次のIDを取得
        /// El siguiente ID obtenido de list SHEET
        /// </summary>
        /// <returns>SHEET_ID</returns>
        protected virtual int GetNextSheetId()
        {
            return GetSequence(sheetIdSeqName, SequenceFunctionType.Next);
        }

        /// <summary>
        /// シーケンスを取得
        /// Obtener secuencia
        /// </summary>
        /// <param name="sequenceName">シーケンスの名称
        /// Nombre de secuencia</param>
        /// <param name="sequenceType">シーケンスの種類
        /// Tipo de secuencia</param>
        /// <returns></returns>
        protected int GetSequence(string sequenceName, SequenceFunctionType sequenceType)
        {
            // Starts at 0 but is overwritten by the query result; any failure inside throws, so 0
            // comes back only if the sequence itself returns 0.
            int sequence = 0;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                string sequenceFuncName = "currval";

                // Only Next switches to nextval; Last keeps currval.
                if (sequenceType == SequenceFunctionType.Next)
                {
                    sequenceFuncName = "nextval";
                }
                // Joining the open transaction keeps the sequence call inside the caller's unit of
                // work; without one, the command takes a connection from ConnectionManager
                // directly.
                if (tran != null)
                {
                    //トランザクションがセットされている
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                }
                else
                {
                    command.Connection = this.ConnectionManager.GetConnection();
                }
                command.Parameters.Clear();

                // Builds the call by formatting rather than with parameters: with Next and a
                // sequence named s the text is SELECT nextval('s'); and with Last it is SELECT
                // currval('s');
                command.CommandText = string.Format("SELECT {0}('{1}');", sequenceFuncName, sequenceName);
                using (DataSet ds = Wellarix.Standard.Db.CommandUtility.GetDataSet(command))
                {
                    // Takes the first column of the first row. int.Parse throws OverflowException
                    // for a value beyond the Int32 range and FormatException for a non-integer,
                    // and an empty result throws on the row index.
                    sequence = int.Parse(ds.Tables[0].Rows[0][0].ToString());
                }

            }
            return sequence;
        }

        /// <summary>
        /// 間借り生成ユーザーの場合「regist」「update」共に作成者を入れる
        /// En el caso de los usuarios de préstamos entre bibliotecas, también pondrá al autor en "regist" y "update"
        /// </summary>
        /// <param name="command"></param>
        protected void AddCommandParamSystem(DbCommand command)
        {
            // Adds six parameters, first the three sys_regist_* ones and then the three
            // sys_update_* ones, with the same terminal, time and user rules in both; Executelock
            // clears the collection before calling this.
            AddCommandParamRegist(command);
            AddCommandParamUpdate(command);
        }

        /// <summary>
        /// 間借り生成ユーザーの場合「regist」作成者を入れる
        /// En el caso de los usuarios de préstamos entre bibliotecas, "regist" pondrá al creador
        /// </summary>
        /// <param name="command"></param>
        protected void AddCommandParamRegist(DbCommand command)
        {
            // The terminal value is registTerminal formatted with the client's host address as
            // argument {0}, and the time is whatever now holds when the call is made.
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", string.Format(registTerminal, httpContext.Request.UserHostAddress)));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", now));
            // User substitution needs both a user-mode signal (request parameter userMode exactly
            // "1", or IsUserMode) and a non-empty createUserId. For example, userMode "1" with an
            // empty createUserId records httpContext.UserInfo.UserId instead.
            if ((httpContext.Request.Params["userMode"] == "1" || IsUserMode) && !string.IsNullOrEmpty(createUserId))
            {
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", createUserId));
            }
            else
            {
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", httpContext.UserInfo.UserId));
            }
        }

        /// <summary>
        /// 間借り生成ユーザーの場合「update」作成者を入れる
        /// En el caso de los usuarios de préstamos entre bibliotecas, "update" pondrá al creador
        /// </summary>
        /// <param name="command"></param>
        protected void AddCommandParamUpdate(DbCommand command)
        {
            // Mirrors AddCommandParamRegist with the sys_update_* names and the same user choice,
            // so both sets name the same terminal and user when called in the same request state.
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", string.Format(registTerminal, httpContext.Request.UserHostAddress)));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", now));

            if ((httpContext.Request.Params["userMode"] == "1" || IsUserMode) && !string.IsNullOrEmpty(createUserId))
            {
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", createUserId));
            }
            else
            {
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", httpContext.UserInfo.UserId));
            }
        }
        /// <summary>
        /// 排他ロック 
        /// Exclusión mutua
        /// </summary>
        /// <param name="topId"></param>
        /// <returns></returns>
        protected bool Executelock(int topId)
        {
            // Starts its own transaction on a connection from ConnectionManager rather than using
            // tran, and commits the unLock and lock statements together or rolls both back.
            using (DbTransaction tran = ConnectionManager.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        command.Connection = tran.Connection;
                        command.Transaction = tran;

                        // Runs the unLock statement for this topId and the current user first, on
                        // the same command and transaction, so it shares the outcome of the lock
                        // statement that follows.
                        ExecuteUnlock(command, topId);

                        // ExecuteUnlock leaves its top_id and user_id parameters on the command;
                        // clearing here keeps the lock statement from receiving them twice
                        // alongside the re-added ones.
                        command.Parameters.Clear();

                        command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                        AddCommandParamSystem(command);

                        // Unlike the unLock statement, the lock statement also receives the six
                        // audit parameters from AddCommandParamSystem.
                        command.CommandText = queryXml.Element("baseQuery").Element("other").Element("lock").Value;

                        command.ExecuteNonQuery();

                        tran.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from either statement undoes both, is logged at Info level
                        // and becomes a false result, so callers receive only the boolean.
                        tran.Rollback();
                        Global.logger.Info("Can not be Locked.", ex);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// 排他ロック解除　コマンドのみ。（システムとして行使中のため。）
        /// Desbloqueo exclusivo. Sólo comando. (Porque se está ejerciendo como sistema).
        /// </summary>
        /// <param name="command"></param>
        /// <param name="topId"></param>
        protected void ExecuteUnlock(DbCommand command, int topId)
        {
            // Runs on whatever connection and transaction the caller put on the command and does
            // not commit. The parameters are cleared first so that a reused command carries only
            // top_id and user_id.
            command.Parameters.Clear();

            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));

            command.CommandText = queryXml.Element("baseQuery").Element("other").Element("unLock").Value;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// 排他ロック解除　
        /// Desbloqueo exclusivo
        /// </summary>
        /// <param name="topId"></param>
        protected void ExecuteUnlock(int topId)
        {
            // Standalone counterpart of the command overload: it opens its own transaction, runs
            // the same unLock statement and commits. Unlike Executelock, on failure it rolls back,
            // logs at Error level and throws the caught exception again instead of returning a
            // flag.
            using (DbTransaction tran = ConnectionManager.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        command.Connection = tran.Connection;
                        command.Transaction = tran;
                        command.Parameters.Clear();

                        command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                        command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                        command.CommandText = queryXml.Element("baseQuery").Element("other").Element("unLock").Value;
                        command.ExecuteNonQuery();

                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        Global.logger.Error("Unlock　Error." + ex.ToString());
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// 権限付与
        /// Autorización
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="topId"></param>
        protected void SetAuth(string userId, int topId)
        {
        }

        /// <summary>
        /// 一時フォルダを生成
        /// Crear un directorio temporal
        /// </summary>
        protected void InitTemporaryImageDirectory()
        {
            try
            {
                // The folder is ClientSettings + "temp\" + session ID, joined by plain
                // concatenation, so the setting needs its own trailing separator; for a setting X\
                // and session abc, the image folder is X\temp\abc\image.
                string path = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}", httpContext.Session.SessionID);
                // Each call starts a fresh empty list. Files registered earlier in this object are
                // then no longer reported by GetTemporaryImageFile or ExistsTemporaryImageFile,
                // even though they stay on disk.
                TemporaryFileList = new List<string>();
                // CreateDirectory also makes any missing parent folders; the Exists check only
                // skips the call when the folder is already there.
                if (!Directory.Exists(path + @"\image")) Directory.CreateDirectory(path + @"\image");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 保持リストに追加
        /// Agregar a la lista
        /// </summary>
        /// <param name="fileName"></param>
        protected void AddTemporaryFileList(string fileName)
        {
            // Creates the list lazily, so registration works even without
            // InitTemporaryImageDirectory; a duplicate name is appended again rather than ignored.
            if (TemporaryFileList == null) TemporaryFileList = new List<string>();
            TemporaryFileList.Add(fileName);
        }
        /// <summary>
        /// Xml表示用テンポラリフォルダに画像ファイルを書き出す
        /// Escriba un archivo de imagen en la carpeta para mostrar el Xml
        /// </summary>
        /// <param name="val"></param>
        /// <param name="fileName"></param>
        protected void AddTemporaryImageFile(byte[] val, string fileName)
        {
            try
            {
                // A null array writes nothing and registers nothing; an empty array still creates
                // a zero-length file and registers the name.
                if (val != null)
                {
                    // This is the same session image folder that InitTemporaryImageDirectory
                    // builds, with a trailing separator. The folder is also created here, so this
                    // method works without that call.
                    string path = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", httpContext.Session.SessionID);
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    // FileMode.Create replaces an existing file of the same name in the session
                    // folder.
                    using (FileStream fs = new FileStream(Path.Combine(path, fileName), FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(val, 0, val.Length);
                        fs.Close();
                        // The name is recorded only after the bytes are written, so a write that
                        // throws leaves it unregistered.
                        AddTemporaryFileList(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Xml表示用テンポラリフォルダから画像ファイルを読み込む
        /// Lea un archivo de imagen de la carpeta temporal para el despliegue de Xml
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        protected byte[] GetTemporaryImageFile(string fileName)
        {
            try
            {
                string path = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", httpContext.Session.SessionID);
                // A file that exists on disk but was never registered in this object's list counts
                // as absent and yields null, the same as a missing file or folder.
                if (TemporaryFileList == null || !TemporaryFileList.Exists(child => child == fileName)) return null;
                if (!Directory.Exists(path) || !File.Exists(System.IO.Path.Combine(path, fileName))) return null;

                byte[] val = null;
                using (FileStream fs = new FileStream(Path.Combine(path, fileName), FileMode.Open, FileAccess.Read))
                {
                    // The buffer is sized from the file length so the whole file comes back as one
                    // array.
                    val = new byte[fs.Length];
                    fs.Read(val, 0, (int)fs.Length);
                    fs.Close();
                }
                return val;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Xml表示用テンポラリフォルダに画像ファイルが存在するのか
        /// ¿Existe el archivo de imagen en la carpeta temporal para mostrar el Xml?
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns></returns>
        protected bool ExistsTemporaryImageFile(string fileName)
        {
            try
            {
                string path = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", httpContext.Session.SessionID);
                // Checks the same three conditions as GetTemporaryImageFile (folder, file and
                // registration) and returns true only when all of them hold.
                if (!Directory.Exists(path)) return false;
                if (!File.Exists(System.IO.Path.Combine(path, fileName))) return false;
                if (TemporaryFileList == null || !TemporaryFileList.Exists(child => child == fileName)) return false;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// テンポラリのファイルパスを取得
        /// Obtener la ruta del archivo temporal
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        protected string GetTemporaryImageFilePath(string fileName)
        {
            try
            {
                // Builds the path without checking that the file exists or is registered.
                string path = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"temp\{0}\image\", httpContext.Session.SessionID);
                return Path.Combine(path, fileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// テンポラリフォルダ内のファイルを別名でコピー
        /// Copiar el archivo con otro nombre en la carpeta temporal
        /// </summary>
        /// <param name="basePath">こぴー元</param>
        /// <param name="copyPath">コピー先</param>
        protected void CopyTemporaryFile(string basePath, string copyPath)
        {
            try
            {
                // Takes full paths, not bare names, and overwrites an existing target. The copy is
                // not added to TemporaryFileList, so GetTemporaryImageFile returns null for it
                // until AddTemporaryFileList is called with its name.
                System.IO.File.Copy(basePath, copyPath, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //---------------------------UploadedResource-----------------------------

        /// <summary>
        /// サムネイルの必須判別表現。
        /// /Dsignificado del par/metro de actualización de la mini imagen.
        /// </summary>
        protected static class ThumbnailUpdateValue
        {
            /// <summary>
            /// Not required
            /// </summary>
            public static readonly String NotRequired = "0";
            /// <summary>
            /// Required
            /// </summary>
            public static readonly String Required = "1";

            /// <summary>
            /// 文字列がサムネイルの値か否かを確認します。
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static Boolean Containts(String value)
            {
                // A null value throws ArgumentNullException rather than returning false.
                if (value == null) throw new ArgumentNullException();
                // GetFields returns the public fields of this static class, here NotRequired and
                // Required, so a new public string field joins the accepted set with no further
                // change.
                var fieldInfos = typeof(ThumbnailUpdateValue).GetFields();
                // GetValue(null) reads each static field, and Contains compares exactly and
                // case-sensitively: "1" and "0" give true, while " 1" or "2" give false.
                var enumerable = fieldInfos.Select(f => f.GetValue(null).ToString());
                return enumerable.Contains(value);
            }
        }

        /// <summary>
        /// Base for all XML wrappers. It binds one XElement and rejects at construction any element
        /// whose name differs from the expected one, so each subclass can rely on holding the right
        /// element.
        /// </summary>
        protected abstract class ReportXmlParser
        {

            //======================
            // Fields
            //======================

            protected readonly XElement xElement;

            //=================================
            // Initializing
            //=================================

            protected ReportXmlParser(XElement xElement, String elementName)
            {
                if (xElement == null) throw new ArgumentNullException("xElement");
                if (elementName == null) throw new ArgumentNullException("elementName");
                if (String.IsNullOrWhiteSpace(elementName)) throw new ArgumentException();
                // The XName is compared with a plain string, so the name must match with no
                // namespace; passing a gps element to ReportLat throws ArgumentException with the
                // message Element name must be 'lat'.
                if (xElement.Name != elementName) throw new ArgumentException(String.Format("Element name must be '{0}'.", elementName));
                this.xElement = xElement;
            }

        }

        /// <summary>
        /// Adds read and write access to the wrapped element's text. The wrapper holds the live
        /// element, not a copy, so writes change the document it came from.
        /// </summary>
        protected abstract class ReportXmlEditor : ReportXmlParser
        {

            //===================================
            // Properties
            //===================================

            public String Value
            {
                get { return this.xElement.Value; }
                // Setting Value replaces all child nodes with one text node. On an element with
                // children, such as cluster or gps, this removes them and leaves the child
                // wrappers pointing at detached elements.
                set { this.xElement.Value = value; }
            }

            //===================================
            // Initializing
            //===================================

            protected ReportXmlEditor(XElement xElement, String elementName) : base(xElement, elementName) { }

        }

        /// <summary>
        /// Wraps a report's cluster element and exposes its optional editUser, editUserName,
        /// editTime and gps children. Each Import copies an uploaded child into the cluster and
        /// rebinds the matching property to the inserted copy.
        /// </summary>
        protected class ReportCluster : ReportXmlEditor
        {

            //==============================
            // Constants
            //==============================

            public static readonly String Name = "cluster";

            //=============================
            // Properties
            //=============================

            public ReportEditUser EditUser { get; private set; }

            public ReportEditUserName EditUserName { get; private set; }

            public ReportEditTime EditTime { get; private set; }

            public ReportGps Gps { get; private set; }

            //============================
            // Initializing
            //============================

            public ReportCluster(XElement xCluster)
                : base(xCluster, ReportCluster.Name)
            {
                // SingleOrDefault gives null when the child is absent and throws
                // InvalidOperationException when it appears more than once, so a report cluster
                // may hold at most one of each child.
                var xEditUser = xCluster.Elements(ReportEditUser.Name).SingleOrDefault();
                this.EditUser = xEditUser == null ? null : new ReportEditUser(xEditUser);

                var xEditUserName = xCluster.Elements(ReportEditUserName.Name).SingleOrDefault();
                this.EditUserName = xEditUserName == null ? null : new ReportEditUserName(xEditUserName);

                var xEditTime = xCluster.Elements(ReportEditTime.Name).SingleOrDefault();
                this.EditTime = xEditTime == null ? null : new ReportEditTime(xEditTime);

                var xGps = xCluster.Elements(ReportGps.Name).SingleOrDefault();
                this.Gps = xGps == null ? null : new ReportGps(xGps);
            }

            //==============================
            // Methods
            //==============================

            public void Import(UploadedEditUser srcEditUser)
            {
                // UploadedCluster leaves EditUser null when the uploaded child is missing or
                // equals {ignore}, and passing that null here throws ArgumentNullException.
                if (srcEditUser == null) throw new ArgumentNullException("srcEditUser");
                // AsXElement returns a deep copy, so inserting it here leaves the uploaded
                // document unchanged.
                var xElement = srcEditUser.AsXElement();
                // An absent child is appended after the cluster's existing content; an existing
                // one is replaced in place and keeps its position.
                if (this.EditUser == null)
                {
                    this.xElement.Add(xElement);
                }
                else
                {
                    this.xElement.Element(ReportEditUser.Name).ReplaceWith(xElement);
                }
                // The wrapper is rebuilt around the inserted copy, because the old wrapper still
                // points at the element that was just replaced.
                this.EditUser = new ReportEditUser(xElement);
            }

            public void Import(UploadedEditUserName srcEditUserName)
            {
                if (srcEditUserName == null) throw new ArgumentNullException("srcEditUserName");
                var xElement = srcEditUserName.AsXElement();
                if (this.EditUserName == null)
                {
                    this.xElement.Add(xElement);
                }
                else
                {
                    this.xElement.Element(ReportEditUserName.Name).ReplaceWith(xElement);
                }
                this.EditUserName = new ReportEditUserName(xElement);
            }

            public void Import(UploadedEditTime srcEditTime)
            {
                if (srcEditTime == null) throw new ArgumentNullException("srcEditTime");
                var xElement = srcEditTime.AsXElement();
                if (this.EditTime == null)
                {
                    this.xElement.Add(xElement);
                }
                else
                {
                    this.xElement.Element(ReportEditTime.Name).ReplaceWith(xElement);
                }
                this.EditTime = new ReportEditTime(xElement);
            }

            /// <summary>
            /// The copy is inserted first and then wrapped in ReportGps, which requires exactly one
            /// lat, lon and alt and blanks any {ignore} value. An UploadedGps with no error remarks
            /// meets that count rule; for example, a lat of {ignore} passes upload and arrives here
            /// as empty text.
            /// </summary>
            public void Import(UploadedGps srcGps)
            {
                if (srcGps == null) throw new ArgumentNullException("srcGps");
                var xElement = srcGps.AsXElement();
                if (this.Gps == null)
                {
                    this.xElement.Add(xElement);
                }
                else
                {
                    this.xElement.Element(ReportGps.Name).ReplaceWith(xElement);
                }
                this.Gps = new ReportGps(xElement);
            }

        }

        protected class ReportEditUser : ReportXmlEditor
        {

            //===============================
            // Constants
            //===============================

            public static readonly String Name = "editUser";

            //================================
            // Initializing
            //================================

            public ReportEditUser(XElement xEditUser)
                : base(xEditUser, ReportEditUser.Name) { }

        }

        protected class ReportEditUserName : ReportXmlEditor
        {


            //==================================
            // Constant
            //==================================

            public static readonly String Name = "editUserName";

            //================================
            // Initializing
            //================================

            public ReportEditUserName(XElement xEditUserName)
                : base(xEditUserName, ReportEditUserName.Name) { }

        }

        protected class ReportEditTime : ReportXmlEditor
        {


            //===============================
            // Constants
            //===============================

            public static readonly String Name = "editTime";

            //=================================
            // Properties
            //=================================

            public DateTime ValueAsDateTime
            {
                // Parses the text strictly in the yyyy/MM/dd HH:mm:ss form; empty text or any
                // other layout throws ArgumentException with the invalid-value message.
                get { return ClusterEditTime.Parse(this.Value).Value; }
                // Writes the same form and drops fractions of a second, so a value set here reads
                // back equal only if it held whole seconds.
                set { this.Value = ClusterEditTime.ConvertToString(value); }
            }

            //==================================
            // Initializing
            //==================================

            public ReportEditTime(XElement xEditTime)
                : base(xEditTime, ReportEditTime.Name) { }

        }

        /// <summary>
        /// Wraps a report gps element whose lat, lon and alt children are required, exactly one of
        /// each.
        /// </summary>
        protected class ReportGps : ReportXmlEditor
        {

            //=======================================
            // Constants
            //=======================================

            public static readonly String Name = "gps";

            //==================================
            // Fileds
            //==================================

            public readonly ReportLat Lat;

            public readonly ReportLon Lon;

            public readonly ReportAlt Alt;

            //==================================
            // Initializing
            //==================================

            public ReportGps(XElement xGps)
                : base(xGps, ReportGps.Name)
            {
                // Single throws InvalidOperationException when lat is missing or repeated; the
                // same holds for lon and alt below.
                var xLat = xGps.Elements(ReportLat.Name).Single();
                // The {ignore} placeholder is cleared in the report document itself, so after this
                // constructor the stored coordinate is empty text, not the placeholder.
                if (xLat.Value == IGNORE_VALUE) xLat.Value = string.Empty;
                this.Lat = new ReportLat(xLat);

                var xLon = xGps.Elements(ReportLon.Name).Single();
                if (xLon.Value == IGNORE_VALUE) xLon.Value = string.Empty;
                this.Lon = new ReportLon(xLon);

                var xAlt = xGps.Elements(ReportAlt.Name).Single();
                if (xAlt.Value == IGNORE_VALUE) xAlt.Value = string.Empty;
                this.Alt = new ReportAlt(xAlt);
            }

        }

        protected class ReportLat : ReportXmlEditor
        {

            //=====================================
            // Constants
            //=====================================

            public static readonly String Name = "lat";

            //====================================
            // Initializing
            //====================================

            public ReportLat(XElement xLat)
                : base(xLat, ReportLat.Name) { }

        }

        protected class ReportLon : ReportXmlEditor
        {

            //======================================
            // Constants
            //======================================

            public static readonly String Name = "lon";

            //=====================================
            // Initializing
            //====================================

            public ReportLon(XElement xLon)
                : base(xLon, ReportLon.Name) { }

        }

        protected class ReportAlt : ReportXmlEditor
        {

            //======================================
            // Constants
            //======================================

            public static readonly String Name = "alt";

            //======================================
            // Initializing
            //======================================

            public ReportAlt(XElement xAlt)
                : base(xAlt, ReportAlt.Name) { }

        }

        /// <summary>
        /// Base for uploaded pieces. Constructors record problems as messages in ErrorRemarks
        /// instead of throwing, so one pass can report every problem in a cluster; only a wrong
        /// element name still throws, from ReportXmlParser.
        /// </summary>
        protected abstract class UploadedXmlElementParser : ReportXmlParser
        {

            //===========================
            // Properties
            //===========================

            public Boolean IsInvalid
            {
                // Turns true as soon as any message is recorded, including messages copied up from
                // child parsers.
                get { return this.ErrorRemarks.Any(); }
            }

            public List<String> ErrorRemarks { get; protected set; }

            //===========================
            // Initializing
            //===========================

            protected UploadedXmlElementParser(XElement xSrcElement, String elementName)
                : base(xSrcElement, elementName)
            {
                this.ErrorRemarks = new List<String>();
            }

            //============================
            // Methods
            //===========================

            public XElement AsXElement()
            {
                // The XElement copy constructor copies the element with its attributes and
                // descendants, detached from any parent. The copy includes any values the Uploaded
                // constructors have already rewritten, such as normalized coordinates.
                return new XElement(xElement);
            }
        }

        /// <summary>
        /// Validates an uploaded cluster. For editUser, editUserName and editTime it accepts zero
        /// or one occurrence, skips a single occurrence whose text is exactly {ignore}, and
        /// otherwise wraps it; gps is wrapped whenever it occurs once, and {ignore} is handled per
        /// coordinate.
        /// </summary>
        protected class UploadedCluster : UploadedXmlElementParser
        {

            //========================
            // Constants
            //========================

            public static readonly String Name = "cluster";

            //===========================
            // Fields
            //===========================

            public readonly UploadedEditUser EditUser;

            public readonly UploadedEditUserName EditUserName;

            public readonly UploadedEditTime EditTime;

            public readonly UploadedGps Gps;

            //==========================
            // Iniltializing
            //========================

            public UploadedCluster(XElement xSrcCluster)
                : base(xSrcCluster, UploadedCluster.Name)
            {
                // More than one editUser adds a must-be-only-one message and leaves EditUser null.
                // Exactly one is wrapped unless it holds the {ignore} placeholder, and none leaves
                // EditUser null; the same three cases repeat for editUserName and editTime.
                var eleCountOfXEditUser = xSrcCluster.Elements(UploadedEditUser.Name).Count();
                if (eleCountOfXEditUser > 1)
                {
                    var errMsgFmt = Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat;
                    var targetName = Biz.API.APIResources.BrilaTraResouces.ClusterEditUserId;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else if (eleCountOfXEditUser == 1)
                {
                    var xSrcEditUser = xSrcCluster.Element(UploadedEditUser.Name);
                    // The comparison is exact: "{ignore}" is skipped, while " {ignore}" or
                    // "{IGNORE}" is wrapped and its text treated as a real value.
                    if (xSrcEditUser.Value != IGNORE_VALUE)
                    {
                        this.EditUser = new UploadedEditUser(xSrcEditUser);
                        if (this.EditUser.IsInvalid)
                        {
                            ErrorRemarks.AddRange(this.EditUser.ErrorRemarks);
                        }
                    }
                }
                else
                {
                    this.EditUser = null;
                }

                var eleCountOfXEditUserName = xSrcCluster.Elements(UploadedEditUserName.Name).Count();
                if (eleCountOfXEditUserName > 1)
                {
                    var errMsgFmt = Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat;
                    var targetName = Biz.API.APIResources.BrilaTraResouces.ClusterEditUserName;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else if (eleCountOfXEditUserName == 1)
                {
                    var xSrcEditUserName = xSrcCluster.Element(UploadedEditUserName.Name);
                    if (xSrcEditUserName.Value != IGNORE_VALUE)
                    {
                        this.EditUserName = new UploadedEditUserName(xSrcEditUserName);
                        if (this.EditUserName.IsInvalid)
                        {
                            ErrorRemarks.AddRange(this.EditUserName.ErrorRemarks);
                        }
                    }
                }
                else
                {
                    this.EditUserName = null;
                }

                var eleCountOfXEditTime = xSrcCluster.Elements(UploadedEditTime.Name).Count();
                if (eleCountOfXEditTime > 1)
                {
                    var errMsgFmt = Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat;
                    var targetName = Biz.API.APIResources.BrilaTraResouces.ClusterEditTime;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else if (eleCountOfXEditTime == 1)
                {
                    var xSrcEditTime = xSrcCluster.Element(UploadedEditTime.Name);
                    if (xSrcEditTime.Value != IGNORE_VALUE)
                    {
                        this.EditTime = new UploadedEditTime(xSrcEditTime);
                        if (this.EditTime.IsInvalid)
                        {
                            ErrorRemarks.AddRange(this.EditTime.ErrorRemarks);
                        }
                    }
                }
                else
                {
                    this.EditTime = null;
                }

                // Unlike the other three children, a single gps is wrapped even when its text is
                // {ignore}, because placeholders are checked on lat, lon and alt inside
                // UploadedGps.
                var eleCountOfXGps = xSrcCluster.Elements(UploadedGps.Name).Count();
                if (eleCountOfXGps > 1)
                {
                    String errMsgFmt = Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat, targetName = IRResource.BizBrilaTraResouces_GPS;
                    String errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else if (eleCountOfXGps == 1)
                {
                    var xSrcGps = xSrcCluster.Element(UploadedGps.Name);
                    this.Gps = new UploadedGps(xSrcGps);
                    // Errors from lat, lon and alt reach the cluster through the gps parser's
                    // ErrorRemarks, so a bad latitude appears in the cluster's own list.
                    if (this.Gps.IsInvalid)
                    {
                        ErrorRemarks.AddRange(this.Gps.ErrorRemarks);
                    }
                }
                else
                {
                    this.Gps = null;
                }
            }
        }

        /// <summary>
        /// Accepts any text for editUser, including empty text; only the element name is checked.
        /// </summary>
        protected class UploadedEditUser : UploadedXmlElementParser
        {

            //=================
            // Constants
            //=================

            public static readonly String Name = "editUser";

            //=========================
            // Initializing
            //========================

            public UploadedEditUser(XElement xSrcEditUser)
                : base(xSrcEditUser, Name)
            {
            }

        }

        /// <summary>
        /// Like UploadedEditUser, this does no check on the text beyond the element name.
        /// </summary>
        protected class UploadedEditUserName : UploadedXmlElementParser
        {

            //======================
            // Constants
            //======================

            public static readonly String Name = "editUserName";

            //=======================
            // Initializing
            //=======================

            public UploadedEditUserName(XElement xSrcEditUserName)
                : base(xSrcEditUserName, Name)
            {
            }

        }

        /// <summary>
        /// Checks editTime text against the exact yyyy/MM/dd HH:mm:ss form but leaves the text as
        /// it was, unlike the coordinate parsers.
        /// </summary>
        protected class UploadedEditTime : UploadedXmlElementParser
        {

            //==============
            // Constants
            //==============

            public static readonly String Name = "editTime";

            //==============================
            // Initializing
            //=============================

            public UploadedEditTime(XElement xSrcEditTime)
                : base(xSrcEditTime, Name)
            {
                // Empty or whitespace-only text is accepted without a message, so a blank editTime
                // passes validation.
                if (!String.IsNullOrWhiteSpace(xSrcEditTime.Value))
                {
                    ClusterEditTime value;
                    // A value with a single-digit month or day, a missing seconds part or
                    // surrounding spaces fails TryParse and records the invalid-value message.
                    if (!ClusterEditTime.TryParse(xSrcEditTime.Value, out value))
                    {
                        var errMsgFmt = IRResource.InvalidValueMessageFormat;
                        var targetName = Biz.API.APIResources.BrilaTraResouces.ClusterEditTime;
                        var errMsg = String.Format(errMsgFmt, targetName);
                        ErrorRemarks.Add(errMsg);
                    }
                }
            }

        }

        /// <summary>
        /// Validates an uploaded gps element and requires exactly one each of lat, lon and alt. A
        /// single child holding {ignore} is accepted and left unwrapped; the others are parsed, and
        /// their errors are gathered here.
        /// </summary>
        protected class UploadedGps : UploadedXmlElementParser
        {

            //======================
            // Constants
            //======================

            public static readonly String Name = "gps";

            //=====================
            // Fields
            //=====================

            public readonly UploadedLat Lat;

            public readonly UploadedLon Lon;

            public readonly UploadedAlt Alt;

            //=====================
            // Initializing
            //=====================

            public UploadedGps(XElement xSrcGps)
                : base(xSrcGps, UploadedGps.Name)
            {
                var eleCountOfXLat = xSrcGps.Elements(UploadedLat.Name).Count();
                if (eleCountOfXLat != 1)
                {
                    // Zero occurrences give the required-element message, and two or more give the
                    // must-be-only-one message; for example, two lat elements and no alt yield one
                    // message for latitude and one for altitude.
                    var errMsgFmt = eleCountOfXLat == 0 ? IRResource.RequiredElementMessageFormat : Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat;
                    var targetName = IRResource.Latitude;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else
                {
                    var xSrcLat = xSrcGps.Element(UploadedLat.Name);
                    // A lat of exactly {ignore} leaves Lat null and adds no message, so the
                    // coordinate stays unspecified.
                    if (xSrcLat.Value != IGNORE_VALUE)
                    {
                        this.Lat = new UploadedLat(xSrcLat);
                        if (this.Lat.IsInvalid)
                        {
                            ErrorRemarks.AddRange(this.Lat.ErrorRemarks);
                        }
                    }
                }

                var eleCountOfXLon = xSrcGps.Elements(UploadedLon.Name).Count();
                if (eleCountOfXLon != 1)
                {
                    var errMsgFmt = eleCountOfXLon == 0 ? IRResource.RequiredElementMessageFormat : Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat;
                    var targetName = IRResource.Longitude;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else
                {
                    var xSrcLon = xSrcGps.Element(UploadedLon.Name);
                    if (xSrcLon.Value != IGNORE_VALUE)
                    {
                        this.Lon = new UploadedLon(xSrcLon);
                        if (this.Lon.IsInvalid)
                        {
                            ErrorRemarks.AddRange(this.Lon.ErrorRemarks);
                        }
                    }
                }

                var eleCountOfXAlt = xSrcGps.Elements(UploadedAlt.Name).Count();
                if (eleCountOfXAlt != 1)
                {
                    String errMsgFmt = eleCountOfXAlt == 0 ? IRResource.RequiredElementMessageFormat : Biz.API.APIResources.BrilaTraResouces.MustBeOnlyOneElementMessageFormat, targetName = IRResource.Altitude;
                    String errMsg = String.Format(errMsgFmt, targetName);
                    ErrorRemarks.Add(errMsg);
                }
                else
                {
                    var xSrcAlt = xSrcGps.Element(UploadedAlt.Name);
                    if (xSrcAlt.Value != IGNORE_VALUE)
                    {
                        this.Alt = new UploadedAlt(xSrcAlt);
                        if (this.Alt.IsInvalid)
                        {
                            ErrorRemarks.AddRange(this.Alt.ErrorRemarks);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Checks and normalizes an uploaded latitude. Blank text passes untouched, text the
        /// Latitude rules reject records an invalid-value message, and a valid value is written
        /// back into the source element as the parsed decimal's string.
        /// </summary>
        protected class UploadedLat : UploadedXmlElementParser
        {

            //=============================
            // Constants
            //=============================

            public static readonly String Name = "lat";

            //==============================
            // Initializing
            //==============================

            public UploadedLat(XElement xSrcLat)
                : base(xSrcLat, UploadedLat.Name)
            {
                if (!String.IsNullOrWhiteSpace(xSrcLat.Value))
                {
                    Latitude value;
                    // Latitude.TryParse accepts invariant-culture numbers from -90 to 90
                    // inclusive. For example, " +12.50 " passes and is rewritten as 12.50 through
                    // Decimal.ToString, which follows the current culture, while 90.01 fails.
                    if (!Latitude.TryParse(xSrcLat.Value, out value))
                    {
                        var errMsgFmt = IRResource.InvalidValueMessageFormat;
                        var targetName = IRResource.Latitude;
                        var errMsg = String.Format(errMsgFmt, targetName);
                        ErrorRemarks.Add(errMsg);
                    }
                    else xSrcLat.Value = value.Value.ToString();
                }
            }

        }

        /// <summary>
        /// Follows the same pattern as UploadedLat with Longitude's inclusive range of -180 to 180;
        /// for example, 180 passes and -180.5 records an invalid-value message.
        /// </summary>
        protected class UploadedLon : UploadedXmlElementParser
        {

            //======================
            // Constants
            //=======================

            public static readonly String Name = "lon";

            //======================
            // Initializing
            //======================

            public UploadedLon(XElement xSrcLon)
                : base(xSrcLon, UploadedLon.Name)
            {
                if (!String.IsNullOrWhiteSpace(xSrcLon.Value))
                {
                    Longitude value;
                    if (!Longitude.TryParse(xSrcLon.Value, out value))
                    {
                        var errMsgFmt = IRResource.InvalidValueMessageFormat;
                        var targetName = IRResource.Longitude;
                        var errMsg = String.Format(errMsgFmt, targetName);
                        ErrorRemarks.Add(errMsg);
                    }
                    else xSrcLon.Value = value.Value.ToString();
                }
            }

        }

        /// <summary>
        /// Altitude has no range check; any decimal in invariant-culture number form is accepted
        /// and rewritten from the parsed value.
        /// </summary>
        protected class UploadedAlt : UploadedXmlElementParser
        {

            //=======================
            // Constants
            //=======================

            public static readonly String Name = "alt";

            //=========================
            // Initializing
            //========================

            public UploadedAlt(XElement xSrcAlt)
                : base(xSrcAlt, UploadedAlt.Name)
            {
                if (!String.IsNullOrWhiteSpace(xSrcAlt.Value))
                {
                    Decimal value;
                    // NumberStyles.Number allows a sign, a decimal point and thousands separators,
                    // so "1,234.5" becomes 1234.5, while an exponent form such as 1e3 fails and
                    // records the invalid-value message.
                    if (!Decimal.TryParse(xSrcAlt.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
                    {
                        var errMsgFmt = IRResource.InvalidValueMessageFormat;
                        var targetName = IRResource.Altitude;
                        var errMsg = String.Format(errMsgFmt, targetName);
                        ErrorRemarks.Add(errMsg);
                    }
                    else xSrcAlt.Value = value.ToString();
                }
            }

        }

        /// <summary>
        /// Holds a DateTime read from or written to the fixed yyyy/MM/dd HH:mm:ss layout of
        /// editTime elements. Because the constructor is private, instances come only from
        /// TryParse, Parse, ConvertToString or default(ClusterEditTime).
        /// </summary>
        protected struct ClusterEditTime
        {

            //==========================
            // Constants
            //==========================

            private const String Format = "yyyy/MM/dd HH:mm:ss";

            //==============================
            // Fields
            //=============================

            public readonly DateTime Value;

            //==============================
            // Initializing
            //===============================

            private ClusterEditTime(DateTime value)
            {
                this.Value = value;
            }

            //=============================
            // Methods
            //==============================

            public static Boolean TryParse(String s, out ClusterEditTime result)
            {
                DateTime value;
                // ParseExact with the invariant culture makes the pattern strict: two-digit month,
                // day, hour, minute and second, a 24-hour clock, literal "/" and ":", and no
                // surrounding spaces. Null or any deviation returns false with result set to
                // default.
                if (!DateTime.TryParseExact(s, Format, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out value))
                {
                    result = default(ClusterEditTime);
                    return false;
                }
                result = new ClusterEditTime(value);
                return true;
            }

            /// <summary>
            /// Throwing counterpart of TryParse: null gives ArgumentNullException, and any other
            /// failure gives an ArgumentException carrying the invalid-value message for the
            /// cluster edit time.
            /// </summary>
            public static ClusterEditTime Parse(String s)
            {
                if (s == null) throw new ArgumentNullException("s");
                ClusterEditTime result;
                if (!TryParse(s, out result))
                {
                    var errMsgFmt = IRResource.InvalidValueMessageFormat;
                    var targetName = Biz.API.APIResources.BrilaTraResouces.ClusterEditTime;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    throw new ArgumentException(errMsg);
                }
                return result;
            }

            /// <summary>
            /// The output carries no fractional seconds, so TryParse reads it back as the original
            /// value truncated to whole seconds.
            /// </summary>
            public override String ToString()
            {
                // Formats with the invariant culture, so the "/" and ":" separators always match
                // the parse format.
                return this.Value.ToString(Format, CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Formats a plain DateTime in the same layout without exposing the private
            /// constructor.
            /// </summary>
            public static String ConvertToString(DateTime value)
            {
                return new ClusterEditTime(value).ToString();
            }
        }

        /// <summary>
        /// A decimal latitude limited to -90 through 90; a valid instance can only be obtained
        /// through TryParse or Parse.
        /// </summary>
        protected struct Latitude
        {

            //==========================
            // Constants
            //=========================

            public static readonly Decimal MinValue = new Decimal(-90);

            public static readonly Decimal MaxValue = new Decimal(90);

            //============================
            // Fields
            //============================

            public readonly Decimal Value;

            //========================
            // Initializing
            //=========================

            private Latitude(Decimal value)
            {
                this.Value = value;
            }

            //======================
            // Methods
            //==========================

            public static Boolean TryParse(String s, out Latitude result)
            {
                Decimal value;
                // Parsing and the range test share one condition, so an unparseable string and an
                // out-of-range number both return false with result set to default; the bounds are
                // inclusive, so -90 and 90 pass.
                if (!Decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value < MinValue || MaxValue < value)
                {
                    result = default(Latitude);
                    return false;
                }
                result = new Latitude(value);
                return true;
            }

            /// <summary>
            /// Throws ArgumentNullException for null and ArgumentException with the invalid-value
            /// message for text that TryParse rejects.
            /// </summary>
            public static Latitude Parse(String s)
            {
                if (s == null) throw new ArgumentNullException("s");
                Latitude result;
                if (!TryParse(s, out result))
                {
                    var errMsgFmt = IRResource.InvalidValueMessageFormat;
                    var targetName = IRResource.Latitude;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    throw new ArgumentException(errMsg);
                }
                return result;
            }

        }

        /// <summary>
        /// Same shape as Latitude, with inclusive bounds -180 and 180.
        /// </summary>
        protected struct Longitude
        {

            //======================
            // Constants
            //======================

            public static readonly Decimal MinValue = new Decimal(-180);

            public static readonly Decimal MaxValue = new Decimal(180);

            //=========================
            // Fields
            //==========================

            public readonly Decimal Value;

            //==========================
            // Initializing
            //=========================

            private Longitude(Decimal value)
            {
                this.Value = value;
            }

            //==========================
            // Methods
            //==========================

            public static Boolean TryParse(String s, out Longitude result)
            {
                Decimal value;
                // For example, 179.999 passes, while 180.0001 fails on range and 1e2 fails on
                // parsing, since NumberStyles.Number excludes exponents.
                if (!Decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value < MinValue || MaxValue < value)
                {
                    result = default(Longitude);
                    return false;
                }
                result = new Longitude(value);
                return true;
            }

            public static Longitude Parse(String s)
            {
                if (s == null) throw new ArgumentNullException("s");
                Longitude result;
                if (!TryParse(s, out result))
                {
                    var errMsgFmt = IRResource.InvalidValueMessageFormat;
                    var targetName = IRResource.Longitude;
                    var errMsg = String.Format(errMsgFmt, targetName);
                    throw new ArgumentException(errMsg);
                }
                return result;
            }

        }

        /// <summary>
        /// Chooses the sequence function in GetSequence: Last maps to currval and Next to nextval.
        /// </summary>
        protected enum SequenceFunctionType
        {
            Last,
            Next
        }

        /// <summary>
        /// Its 22 members run from defTopId at 0 to systemKey5 at 21, with remarksValue1 through
        /// remarksValue10 at 2 through 11. Reordering or inserting members changes these numbers
        /// for any code that stores or compares them as integers.
        /// </summary>
        protected enum TopElement
        {
            defTopId,
            repTopName,
            remarksValue1,
            remarksValue2,
            remarksValue3,
            remarksValue4,
            remarksValue5,
            remarksValue6,
            remarksValue7,
            remarksValue8,
            remarksValue9,
            remarksValue10,
            addLabels,
            createRoleMode,
            createUserId,
            pdfReplacePage,
            pdfFileName,
            systemKey1,
            systemKey2,
            systemKey3,
            systemKey4,
            systemKey5
        }

    }
}
