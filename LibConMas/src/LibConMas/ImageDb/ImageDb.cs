/*
 * Keeps a local SQLite database file and folders of PNG images under one root directory. Open
 * connects, reads the schema version and database UUID from the Registry table, and seeds a
 * built-in template with id 0. Templates (BlankReport, BlankCluster, BlankReportNote rows) and
 * scanned reports (Report, Cluster rows) are written with SQL built by string formatting, and
 * every image is saved as an original, a large and a small PNG. All writes share one connection
 * and one `transaction` flag, so any Commit or Rollback ends the transaction for every caller on
 * that instance. Rows in the Locker table stop two writers from changing templates at once, and
 * Setup and Upgrade build or step the schema from script folders.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using Mono.Data.Sqlite;

using LibConMas;
using LibConMas.Imaging;
using LibConMas.Utility;

namespace LibConMas.ImageDb {
    /// <summary>
    /// One instance owns one SqliteConnection and one ImageProcessor, and Dispose releases both.
    /// Call Open, OpenDb or IsValid before any query, because every helper dereferences `sqlite`
    /// and builds paths from `rootDirectory`.
    /// </summary>
    public class ImageDb: IDisposable {
        /// <summary>
        /// Set by OpenDb once the connection opens, and by IsValid. Every image path and the
        /// BlankReportTemporary folder are built from this value.
        /// </summary>
        private string rootDirectory = "";
        private string userName = "";

        /// <summary>
        /// Taken from the Registry row 'DatabaseUUID' in Open, or made and stored there when that
        /// row is missing. Setup writes a new one for a fresh database.
        /// </summary>
        private Guid uuid;
        /// <summary>
        /// -1 means no user. Authorized is true only when this is 0 or more.
        /// </summary>
        private int userId = -1;
        private int groupId = -1;
        /// <summary>
        /// Stays "2011.06", the last and oldest entry of DbVersions, when Registry has no
        /// LocalDbVersion row. Such a database is treated as the oldest schema, so Upgrade runs
        /// every later script folder on it.
        /// </summary>
        private string version = "2011.06";
        /// <summary>
        /// -1 means not loaded yet. SetupImageSize reads the Registry value the first time a size
        /// is needed, and the setter can preset it so the Registry is never read.
        /// </summary>
        private int smallImageSize = -1;
        private int largeImageSize = -1;

        /// <summary>
        /// Null until OpenDb runs, and Opened tests only this. Dispose closes it but leaves the
        /// reference in place, so Opened stays true after Dispose.
        /// </summary>
        private SqliteConnection sqlite;
        /// <summary>
        /// True from a successful BEGIN IMMEDIATE until Commit or Rollback. Transaction does
        /// nothing while it is true, so nested calls join the open transaction, and the first
        /// Commit or Rollback from any method ends it for all of them.
        /// </summary>
        private bool transaction;

        /// <summary>
        /// Makes the small and large thumbnails in UpdateReportImage and UpdateBlankReportImage.
        /// Dispose releases it.
        /// </summary>
        private ImageProcessor processor = new ImageProcessor();

        /// <summary>
        /// Log category used by almost every log call in this class.
        /// </summary>
        public static readonly string Section = "ImageDb";
        /// <summary>
        /// Ordered newest first. Element 0 is the schema this code targets, and Upgrade walks the
        /// array from the last element back to the first. Entries compare ordinally character by
        /// character, so "2011.06" &lt; "2011.0900" because at the sixth character '6' &lt; '9',
        /// and "2011.0820" &lt; "2011.0900" because '8' &lt; '9'.
        /// </summary>
        public static readonly string[] DbVersions = new string[] {
            "2011.0900",
            "2011.0820",
            "2011.0810",
            "2011.0800",
            "2011.0710",
            "2011.0700",
            "2011.06"
        };

        /// <summary>
        /// Used when the Registry has no value under RegistryKey.SmallImageSize or LargeImageSize.
        /// The number is passed as both width and height of the ResizeOperation.
        /// </summary>
        private static readonly int DefaultSmallImageSize = 256;
        private static readonly int DefaultLargeImageSize = 756;

        /// <summary>
        /// Names of subfolders under rootDirectory. The R* folders hold report images and the B*
        /// folders hold template images, in small, large and original size.
        /// </summary>
        public static readonly string ReportSmallImageDirectory = "RS";
        public static readonly string ReportLargeImageDirectory = "RL";
        public static readonly string ReportOriginalImageDirectory = "RO";

        public static readonly string BlankReportSmallImageDirectory = "BS";
        public static readonly string BlankReportLargeImageDirectory = "BL";
        public static readonly string BlankReportOriginalImageDirectory = "BO";

        /// <summary>
        /// Database file name joined to the root directory by OpenDb, IsValid and Upgrade.
        /// </summary>
        public static readonly string SqliteFileName = "ConMasLocal.db";
        public static readonly string PdfWorkDirectory = "PdfWork";
        public static readonly string ReturnText = "<br/>";
        /// <summary>
        /// Value written to Locker.I_LockerTarget for template locks. Every lock and unlock method
        /// in the locker region filters or writes with it.
        /// </summary>
        public static readonly int LockerBlankReportId = 10;
        public static readonly int LockerReportId = 20;

        /// <summary>
        /// Returns the same element as CurrentDbVersion: the first and newest entry of DbVersions.
        /// </summary>
        public static string SupportedDbVersioin {
            get {
                return DbVersions[0];
            }
        }

        public static string CurrentDbVersion {
            get {
                return DbVersions[0];
            }
        }

        // begin
        //  transaction started
        //   do something
        // rescue
        //  error raised
        // ensure
        //  rollback  if transaction
        private void Transaction() {
            // BEGIN IMMEDIATE takes SQLite's write lock at the start rather than at the first
            // write, so another connection trying to write waits or gets a busy error at once. The
            // flag is set only after the statement succeeds, so a failed BEGIN leaves no
            // transaction recorded.
            if (!this.transaction) {
                SqliteCommand command = this.sqlite.CreateCommand();
                command.CommandText = "BEGIN IMMEDIATE";
				command.ExecuteNonQuery();
                this.transaction = true;
            }
        }

        /// <summary>
        /// The flag is cleared even when ROLLBACK fails, and that failure is only logged. The next
        /// Transaction call therefore always issues a new BEGIN.
        /// </summary>
        private void Rollback() {
            if (transaction) {
                try {
                    SqliteCommand command = this.sqlite.CreateCommand();
                    command.CommandText = "ROLLBACK";
					command.ExecuteNonQuery();
                }
                catch(Exception e) {
                    Log.Exception(ImageDb.Section, e);
                }
                transaction = false;
            }
        }

        /// <summary>
        /// A failing COMMIT is logged and thrown again, and the flag stays set so that a later
        /// Rollback can end the transaction. Without an open transaction this does
        /// nothing and earlier statements have already autocommitted.
        /// </summary>
        private void Commit() {
            if (this.transaction) {
                try {
                    SqliteCommand command = this.sqlite.CreateCommand();
                    command.CommandText = "COMMIT";
					command.ExecuteNonQuery();
                }
                catch(Exception e) {
                    Log.Exception(ImageDb.Section, e);
                    throw e;
                }
                this.transaction = false;
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query gives no rows. The SQL
        /// is logged at Debug level first. On failure the SQL and the exception are logged and the
        /// exception is thrown again.
        /// </summary>
        private object ExecuteScaler(string sql) {
            object ret = null;

            using(SqliteCommand command = this.sqlite.CreateCommand()) {
                if (command == null)
                    throw new Exception("ExecuteScaler");
                command.CommandText = sql;
                Log.Debug("Query", "* ExecuteScaler" + Environment.NewLine + sql);
                try {
                    ret = command.ExecuteScalar();
                }
                catch(Exception e) {
                    Log.Error(ImageDb.Section, "{0}", sql);
                    Log.Exception(ImageDb.Section, e);
                    throw e;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the affected row count reported by the provider. Callers such as
        /// RemoveUserFromGroup, RemoveRegistry and LockBlankReport turn it into their bool result.
        /// </summary>
        private int ExecuteNonQuery(string sql) {
            int ret = 0;

            using(SqliteCommand command = this.sqlite.CreateCommand()) {
                if (command == null)
                    throw new Exception("ExecuteScaler");
                command.CommandText = sql;
                Log.Debug("Query", "* ExecuteNonQuery" + Environment.NewLine + sql);
                try {
                    ret = command.ExecuteNonQuery();
                }
                catch(Exception e) {
                    Log.Error(ImageDb.Section, "{0}", sql);
                    Log.Exception(ImageDb.Section, e);
                    throw e;
                }
            }

            return ret;
        }

        /// <summary>
        /// After the insert this reads last_insert_rowid() on the same connection and narrows it to int.
        /// Unlike the other helpers it logs the SQL only after it has run. InsertReport, AddUser
        /// and InsertOrUpdateBlankReport take new ids from here.
        /// </summary>
        private int ExecuteNonQueryWithInsertedId(string sql) {
            int ret = 0;

            using(SqliteCommand command = this.sqlite.CreateCommand()) {
                if (command == null)
                    throw new Exception("ExecuteScaler");

                command.CommandText = sql;
                try {
                    command.ExecuteNonQuery();
                    Log.Debug("Query", "* ExecuteNonQueryWithInsertedId" + Environment.NewLine + sql);
                    command.CommandText = "select last_insert_rowid()";
                    ret = Convert.ToInt32(command.ExecuteScalar());
                }
                catch(Exception e) {
                    Log.Error(ImageDb.Section, "{0}", sql);
                    Log.Exception(ImageDb.Section, e);
                    throw e;
                }
            }

            return ret;
        }

        /// <summary>
        /// No logging or error handling here. The caller owns the returned reader and should close
        /// it before the next statement that needs the connection.
        /// </summary>
        private SqliteDataReader ExecuteReader(string sql) {
            SqliteCommand command = this.sqlite.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteReader();
        }
        #region setup
        /// <summary>
        /// Lazy loading: each size is read only while it is negative. int.Parse throws if the
        /// stored Registry value is not a whole number, and the call needs an open connection.
        /// </summary>
        private void SetupImageSize() {
            if (this.smallImageSize < 0)
                this.smallImageSize = int.Parse(GetRegistry(RegistryKey.SmallImageSize, DefaultSmallImageSize.ToString()));
            if (this.largeImageSize < 0)
                this.largeImageSize = int.Parse(GetRegistry(RegistryKey.LargeImageSize, DefaultLargeImageSize.ToString()));
        }
        #endregion


        #region public properties
        /// <summary>
        /// True when the database is older than DbVersions[0]. For example "2011.0810" against
        /// "2011.0900" compares '8' &lt; '9' at the eighth character, so this returns true. It
        /// reads only the in-memory version, which Open loads and Upgrade does not change.
        /// </summary>
        public bool NeedUpdate {
            get {
                Log.Info(Section, "Target Database Version:{0}       Local Database Version:{1}", CurrentDbVersion, DbVersion);
                return string.CompareOrdinal(DbVersion, CurrentDbVersion) < 0;
            }
        } // getter

        public bool Opened {
            get {
                return (this.sqlite != null);
            }
        } // getter

        public Guid Uuid {
            get {
                return this.uuid;
            }
        } // getter

        /// <summary>
        /// Reads four bytes of the GUID's byte array, indexes 5 to 8, as an Int32 in the machine's
        /// byte order. The value is only as stable as `uuid`, which Open loads from the Registry.
        /// </summary>
        public int DbId {
            get {
                return BitConverter.ToInt32(this.uuid.ToByteArray(), 5);
            }
        } // getter

        public string DbVersion {
            get {
                return this.version;
            }
        } // getter

        /// <summary>
        /// The getter may read the Registry on first use. The setter changes only this instance's
        /// value and writes nothing to the database.
        /// </summary>
        public int SmallImageSize {
            get {
                SetupImageSize();
                return this.smallImageSize;
            } // getter

            set {
                this.smallImageSize = value;
            } // setter
        }

        public int LargeImageSize {
            get {
                SetupImageSize();
                return this.largeImageSize;
            } // getter

            set {
                this.largeImageSize = value;
            } // setter
        }

        public bool Authorized {
            get {
                return 0 <= this.userId;
            }
        } // getter

        public int CurrentUserId {
            get {
                return this.userId;
            }
        } // getter

        public int CurrentGroupId {
            get {
                return this.groupId;
            }
        } // getter

        public string RootDirector {
            get {
                return rootDirectory;
            }
        }
        #endregion

        /// <summary>
        /// Closes any earlier connection, then deletes a zero-length database file so that it does
        /// not block opening. Any exception in that check is ignored, including FileInfo.Length
        /// failing for a missing file, so a missing file is not an error here.
        /// </summary>
        private void OpenDb(string rootDirectory) {
            if (this.sqlite != null)
                this.sqlite.Close();
            
            Log.Info(Section, "OpenDb : {0}", rootDirectory);

            string sqlFilePath = "";

            try {
                sqlFilePath = Path.Combine(rootDirectory, ImageDb.SqliteFileName);
                FileInfo fileInfo = new FileInfo(sqlFilePath);
                
                if (fileInfo.Length == 0)
                    File.Delete(sqlFilePath);
            }
            catch {}

            this.sqlite = new SqliteConnection(string.Format("Version=3;uri=file://{0}", sqlFilePath));
            this.sqlite.Open();
            // rootDirectory changes only after Open succeeds, so a failed open leaves the old
            // value in place.
            this.rootDirectory = rootDirectory;
        }

        /// <summary>
        /// Same as Open(string) with the directory from LibConMasConfig.
        /// </summary>
        public void Open() {
            Open(LibConMasConfig.Instance.DatabaseDirectory);
        }

        /// <summary>
        /// Order matters: the connection, then the schema version, then the UUID (created if
        /// absent), then the COMMON template. Setup calls OpenDb directly and skips all of this, so
        /// after Setup the version field keeps its default.
        /// </summary>
        public void Open(string rootDirectory) {
            try {
                OpenDb(rootDirectory);
            
                string sql = "";
                this.uuid = System.Guid.Empty;
                // If the LocalDbVersion row is missing, `version` keeps its current value: the
                // default, or whatever an earlier Open set.
                sql = "select T_RegistryValue from Registry where T_RegistryKey = 'LocalDbVersion';";
                using(SqliteDataReader reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        this.version = reader.GetString(0);
                    }

                }
                this.uuid = System.Guid.Empty;
                sql = "select T_RegistryValue from Registry where T_RegistryKey = 'DatabaseUUID';";
                using(SqliteDataReader reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        // Guid.Parse throws on a malformed stored value. That exception reaches
                        // the catch below and is thrown again to the caller.
                        this.uuid = System.Guid.Parse(reader.GetString(0));
                        Log.Info("Get DbId {0} -> {1}", reader.GetString(0), this.uuid);
                    }

                }
                // Runs when no DatabaseUUID row exists. The insert happens outside any explicit
                // transaction, so it autocommits at once.
                if (this.uuid == System.Guid.Empty) {
                    this.uuid = System.Guid.NewGuid();
                    Log.Info(Section, "DbId is empty. generated {0}", this.uuid.ToString());
                    sql = string.Format("insert into Registry(T_RegistryKey, T_RegistryValue) values ('DatabaseUUID', '{0}');", this.uuid.ToString());
                    this.ExecuteNonQuery(sql);
                }

                // ブランク定義COMMONの追加
                {
                    // count(*) always returns one row. The provider returns it as a long, hence
                    // the cast below.
                    sql = "select count(*) from BlankReport where I_BlankReportId = 0";
                    object result = ExecuteScaler(sql);

                    if (((result != null) ? (long)result : 0) == 0) {
                        // When no template with id 0 exists, a template named COMMON is built. Its
                        // single cluster covers the whole area from 0.0 to 1.0 on both axes and is
                        // marked for analysis, column use and tagging.
                        var blank = new BlankReport() {
                            BrId = 0,
                            Code = "system",
                            CreatedTime = DateTime.Now,
                            UpdatedTime = DateTime.Now,
                            Name = "COMMON",
                            Memo = "",
                            LeadTime = 2400
                        };

                        blank.Clusters.Add(new BlankCluster() {
                            Name = "All Region",
                            DoAnalyze = true,
                            UseColumn = true,
                            UseTagging = true,
                            Index = 0,
                            Left = 0.0f,
                            Right = 1.0f,
                            Top = 0.0f,
                            Bottom = 1.0f,
                            ClusterType = ClusterType.FreeText
                        });
                        
                        // The placeholder image comes from one of two relative candidate paths,
                        // chosen by Functions.SearchExistingFile. Image.Load needs a usable path,
                        // otherwise Open fails.
                        using (var image = new ConMasImage()) {
                            string naImage = Functions.SearchExistingFile(new string[] {
                            "..\\etc\\na.png",
                            "..\\..\\..\\package\\etc\\na.png"});

                            image.Load(naImage);

                            // update=false with keepBrId=true inserts the row with id 0 rather
                            // than a database-chosen id. The call takes the global template lock
                            // and runs its own transaction, so Open fails if that lock cannot be
                            // taken within the timeout.
                            this.InsertOrUpdateBlankReport(blank, image, false, true);
                        }
                    }
                }
            }
            catch (Exception e) {
                // Any failure in opening, reading the Registry or seeding COMMON is logged and
                // thrown again. The uuid and version log lines after the catch are reached only on
                // success.
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
            Log.Info(Section, "uuid   : " + this.uuid.ToString());
            Log.Info(Section, "version: " + this.version.ToString());
        }

        public UserProfile Authorize(string userName, string password) {
            this.userName = userName;

            throw new NotImplementedException();
        }
        
        /// <summary>
        /// The login name is stored as both login name and display name, with empty password and
        /// mail address. The new row id is returned, or the exception is logged and thrown again.
        /// </summary>
        public int AddUser(string loginName) {
            int ret = -1;

            try {
                string sql = string.Format(@"
                    insert into User (
                        I_UserId
                        ,T_UserLoginName
                        ,T_UserLoginPassword
                        ,T_UserDisplayName
                        ,T_UserMailAddress
                    ) values (
                        null
                        ,'{0}'
                        ,''
                        ,'{0}'
                        ,''
                    );
                    ", SqliteEscape.EscapeString(loginName));

                ret = this.ExecuteNonQueryWithInsertedId(sql);
            }
            catch(Exception e) {
                Log.Exception(Section, e);
                throw e;
            }

            return ret;
        }


        public void ChangePassword(int userId, string newPassword) {
        }

        /// <summary>
        /// A logical delete: the row stays and only I_UserDeleted becomes 1.
        /// </summary>
        public void DeleteUser(int userId) {
            try {
                string sql = string.Format(@"
                    update User set 
                        I_UserDeleted = 1
                    where
                        I_UserId = {0}
                    ", userId);
                this.ExecuteNonQuery(sql);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// The column stores the inverse of the argument: enabled=true writes 0 to I_UserDisabled,
        /// and false writes 1.
        /// </summary>
        public void SetUserEnabled(int userId, bool enabled) {
            try {
                string sql = string.Format(@"
                    update User set 
                        I_UserDisabled = {0}
                    where
                        I_UserId = {1}
                    ", enabled ? 0 : 1, userId);

                this.ExecuteNonQuery(sql);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Returns true when a row was inserted. `primary` is stored as 1 or 0. A failed insert is
        /// logged and thrown again, not reported as false.
        /// </summary>
        public bool AddUserToGroup(int userId, int groupId, bool primary) {
            bool ret = false;

            try {
                string sql = string.Format(@"
                    insert into GroupUser(
                        I_GroupUserGroupId
                        ,I_GroupUserUserId
                        ,I_GroupUserPrimary
                    ) values (
                        {0}
                        ,{1}
                        ,{2}
                    )
                    ", groupId, userId, primary ? 1 : 0);

                ret = this.ExecuteNonQuery(sql) > 0;
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Returns true when at least one membership row matching both ids was deleted, and false
        /// when none existed.
        /// </summary>
        public bool RemoveUserFromGroup(int userId, int groupId) {
            bool ret = false;

            try {
                string sql = string.Format(@"
                    delete from 
                        GroupUser
                    where
                            I_GroupUserGroupId = {0}
                        and I_GroupUserUserId = {1}
                    ", groupId, userId);
                ret = this.ExecuteNonQuery(sql) > 0;
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return ret;
        }

        public void UpdateUserProfile(UserProfile profile) {
        }

        /// <summary>
        /// Returns at most 100 ids of non-deleted reports with the status. With no order clause,
        /// which 100 come back is up to SQLite. Errors are logged and whatever was read so far is
        /// returned, so an empty array can also mean failure.
        /// </summary>
        public int[] GetReportIdByStatus(ReportStatus reportStatus) {
            List<int> rIdList = new List<int>();
            try {
                string sql = string.Format(@"
                    select 
                        I_ReportId
                    from
                        Report
                    where
                            I_ReportStatus = {0}
                        and I_ReportDeleted = 0
                    limit 100
                ", (int)reportStatus);
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        rIdList.Add(reader.GetInt32(0));
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
            }

            return rIdList.ToArray();
        }

        /// <summary>
        /// count always yields one row, so the limit has no effect. On error this returns 0 after
        /// logging, which looks the same as no matching reports.
        /// </summary>
        public int GetReportCountByStatus(ReportStatus reportStatus) {
            int count = 0;
            try {
                string sql = string.Format(@"
                    select 
                        count(I_ReportId)
                    from
                        Report
                    where
                            I_ReportStatus = {0}
                        and I_ReportDeleted = 0
                    limit 1
                ", (int)reportStatus);
                using(var reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        count = reader.GetInt32(0);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
            }

            return count;
        }

        /// <summary>
        /// Counts non-deleted reports made from template brId. Unlike the status queries, errors
        /// here are thrown again.
        /// </summary>
        public int GetReportCount(int brId) {
            int ret = 0;
            try {
                string sql = string.Format(@"
                    select 
                        count(*)
                    from
                        Report
                    where
                            I_ReportBlankReportId = {0}
                        and I_ReportDeleted = 0
                ", brId);
                using(var reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        ret = reader.GetInt32(0);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Returns null when no non-deleted report has this id. Fields are read by a counter that
        /// moves in step with the select list, so the column order and the initializer order must
        /// change together.
        /// </summary>
        public Report GetReport(int rId) {
            Report ret = null;

            try {
                StringBuilder sql = new StringBuilder();
                sql.AppendFormat(@"
                    select 
                        I_ReportBlankReportId
                        ,I_ReportOwner
                        ,T_ReportCode
                        ,D_ReportCreate
                        ,D_ReportUpdate
                        ,D_ReportAnalyzeStart
                        ,D_ReportAnalyzeFinish
                        ,I_ReportStatus
                        ,I_ReportIndex
                        ,T_ReportName
                        ,T_ReportMemo
                        ,I_ReportLeadTime
                        ,I_ReportPost
                        ,I_ReportFolderId
                    from
                        Report 
                        left outer join Folder on I_ReportFolderId = I_FolderId
                    where
                            I_ReportDeleted = 0
                        and I_ReportId = {0}
                    limit
                        1 
                    ", rId);
                using(var reader = ExecuteReader(sql.ToString()))
                if (reader.Read()) {
                    int field = 0;
                    var brId = reader.GetInt32(field++);
                    var uId = reader.GetInt32(field++);
                    ret = new Report(rId, brId, uId) {
                        Code = reader.GetString(field++),
                        CreatedTime = reader.GetDateTime(field++),
                        UpdatedTime = reader.GetDateTime(field++),
                        AnalyzeStartedTime = reader.GetDateTime(field++),
                        AnalyzeFinishedTime = reader.GetDateTime(field++),
                        Status = (ReportStatus)reader.GetInt32(field++),
                        Index = reader.GetInt32(field++),
                        Name = reader.GetString(field++),
                        Memo = reader.GetString(field++),
                        LeadTime = reader.GetInt32(field++),
                        Post = (ReportPost)reader.GetInt32(field++),
                        FId = reader.GetInt32(field++)
                    };
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Returns "" when the report is missing or deleted. The value is the one
        /// StartAnalyzeReport stores.
        /// </summary>
        public string GetReportInputName(int rId) {
            string ret = "";

            try {
                StringBuilder sql = new StringBuilder();
                sql.AppendFormat(@"
                    select 
                        T_ReportInputName
                    from
                        Report 
                    where
                            I_ReportDeleted = 0
                        and I_ReportId = {0}
                    limit
                        1 
                    ", rId);
                using(var reader = ExecuteReader(sql.ToString()))
                if (reader.Read()) {
                    ret = reader.GetString(0);
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Adds every non-deleted report of the template to `records` in ascending I_ReportIndex
        /// order. The list is not cleared first, so existing entries stay in front.
        /// </summary>
        public void GetReports<TList>(TList records, int brId)
            where TList: IList<Report>	{
            try {
                StringBuilder sql = new StringBuilder();
                sql.AppendFormat(@"
                    select 
                        I_ReportId
                        ,I_ReportOwner
                        ,T_ReportCode
                        ,D_ReportCreate
                        ,D_ReportUpdate
                        ,D_ReportAnalyzeStart
                        ,D_ReportAnalyzeFinish
                        ,I_ReportStatus
                        ,I_ReportIndex
                        ,T_ReportName
                        ,T_ReportMemo
                        ,I_ReportLeadTime
                        ,I_ReportPost
                        ,I_ReportFolderId
                        ,T_ReportInputName
                    from
                        Report
                    where
                            I_ReportDeleted = 0
                        and I_ReportBlankReportId = {0}
                    order by
                        I_ReportIndex asc
                    ", brId);
                using(var reader = ExecuteReader(sql.ToString()))
                while (reader.Read()) {
                    int field = 0;
                    int rId = reader.GetInt32(field++);
                    var uId = reader.GetInt32(field++);
                    var record = new Report(rId, brId, uId) {
                        Code = reader.GetString(field++),
                        CreatedTime = reader.GetDateTime(field++),
                        UpdatedTime = reader.GetDateTime(field++),
                        AnalyzeStartedTime = reader.GetDateTime(field++),
                        AnalyzeFinishedTime = reader.GetDateTime(field++),
                        Status = (ReportStatus)reader.GetInt32(field++),
                        Index = reader.GetInt32(field++),
                        Name = reader.GetString(field++),
                        Memo = reader.GetString(field++),
                        LeadTime = reader.GetInt32(field++),
                        Post = (ReportPost)reader.GetInt32(field++),
                        FId = reader.GetInt32(field++),
                        InputName = reader.GetString(field++)
                    };
                    records.Add(record);
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }


        /// <summary>
        /// Fills `clusters` keyed by the template cluster's I_BlankClusterIndex. The left join plus
        /// the I_BlankClusterDeleted = 0 filter drops report clusters whose template cluster is
        /// missing, because NULL = 0 is not true in SQL.
        /// </summary>
        public void GetClusters<TDictionary>(TDictionary clusters, int rId)
            where TDictionary: IDictionary<int, Cluster> {
            try {
                StringBuilder sql = new StringBuilder();
                sql.AppendFormat(@"
                    select 
                        I_BlankClusterIndex
                        ,I_ClusterBlankClusterId
                        ,T_ClusterText
                        ,R_ClusterL
                        ,R_ClusterR
                        ,R_ClusterT
                        ,R_ClusterB
                        ,I_BlankClusterAnalyze
                    from
                        Cluster
                        left join BlankCluster on I_ClusterBlankClusterId = I_BlankClusterId
                    where
                            I_ClusterDeleted = 0
                        and I_BlankClusterDeleted = 0
                        and I_ClusterReportId = {0}
                ", rId);
                using(var reader = ExecuteReader(sql.ToString())) {
                    while (reader.Read()) {
                        int field = 0;
                        int index = reader.GetInt32(field++);
                        // Keys already in the dictionary are skipped and their rows left unread,
                        // so the first row for an index wins over later duplicates and over
                        // entries the caller passed in.
                        if (!clusters.ContainsKey(index)) {
                            int bcId = reader.GetInt32(field++);
                            string text = reader.GetString(field++);
                            float L = reader.GetFloat(field++), R = reader.GetFloat(field++), T = reader.GetFloat(field++), B = reader.GetFloat(field++);
                            bool doAnalyze = (reader.GetInt32(field++) != 0);
                            clusters.Add(index, new Cluster(bcId, text, L, R, T, B, doAnalyze));
                        }
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Single-report form of the batch insert below.
        /// </summary>
        public void InsertReport(Report report, Cluster[] clusters, ConMasImage image) {
            InsertReport(new Report[] {report}, new Cluster[][] {clusters}, new ConMasImage[] {image});
        }

        /// <summary>
        /// Adds reports of one template in a single transaction. Each gets the next I_ReportIndex,
        /// status Created, its clusters and its three image files. Only after all are inserted is
        /// each switched to the status the caller set on the Report object.
        /// </summary>
        public void InsertReport(Report[] reports, Cluster[][] clustersList, ConMasImage[] images) {
            if (reports.Length == 0)
                return;

            var requestId = new Dictionary<int, int>();
            int brId = reports[0].BrId;
            foreach (Report record in reports) {
                // Every report must name the same template as the first one. The check runs before
                // the transaction, so a mismatch throws with nothing written.
                Except.True(record.BrId == brId, typeof(ArgumentException), "BlankReportId is not matched");
            }

            this.Transaction();
            try {   
                string sql = string.Format(@"
                    select 
                        max(I_ReportIndex)
                    from
                        Report
                    where
                        I_ReportBlankReportId = {0}
                    ", brId);
                object scalarResult = this.ExecuteScaler(sql);
                // New indexes continue after the template's current maximum, counting deleted
                // reports too. If the maximum is 4, the first report gets 5 and the next 6; the
                // cast expects a long from the provider.
                int reportIndex = scalarResult != null ? (int)(long)scalarResult + 1 : 0;


                // clustersList and images are indexed in parallel with reports and need at least
                // as many entries. The image files are written during the transaction and stay on
                // disk even if a later step rolls back.
                for (int recordIndex = 0; recordIndex < reports.Length; recordIndex++) {
                    var report = reports[recordIndex];
                    var clusters = clustersList[recordIndex];

                    sql = string.Format(@"
                            insert into Report(
                                I_ReportId
                                ,I_ReportDeleted
                                ,T_ReportCode
                                ,I_ReportBlankReportId
                                ,I_ReportOwner
                                ,D_ReportCreate
                                ,D_ReportUpdate
                                ,D_ReportAnalyzeStart
                                ,D_ReportAnalyzeFinish
                                ,I_ReportStatus
                                ,I_ReportExpress
                                ,I_ReportIndex
                                ,T_ReportName
                                ,T_ReportMemo
                                ,I_ReportLeadTime
                                ,I_ReportPost
                                ,I_ReportFolderId
                            ) values (
                                null
                                ,0
                                ,'{0}'
                                ,{1}
                                ,{2}
                                ,datetime('now', 'localtime')
                                ,datetime('now', 'localtime')
                                ,null
                                ,null
                                ,{3}
                                ,{4}
                                ,{5}
                                ,'{6}'
                                ,'{7}'
                                ,{8}
                                ,{9}
                                ,{10}
                            );
                            ", SqliteEscape.EscapeString(report.Code), report.BrId, report.UId, (int)ReportStatus.AnalyzeWaiting, (report.IsExpress ? 1 : 0), reportIndex++, SqliteEscape.EscapeString(report.Name), SqliteEscape.EscapeString(report.Memo), report.LeadTime, (int)report.Post, report.FId);
                    // The new row id is written back to the caller's Report object and kept with
                    // its wanted status. The id stays on the object even if the transaction later
                    // rolls back.
                    int rId = this.ExecuteNonQueryWithInsertedId(sql);

                    // レポートIDの確定
                    report.RId = rId;

                    // 依頼IDと状態をメモ
                    requestId.Add(rId, (int)report.Status);

                    // cluster.Trim() runs on the caller's Cluster object before its coordinates
                    // and text are written, so the caller sees the trimmed values afterwards.
                    foreach (Cluster cluster in clusters) {
                        cluster.Trim();
                        sql = string.Format(@"
                            insert into Cluster(
                                I_ClusterId
                                ,I_ClusterReportId
                                ,I_ClusterBlankClusterId
                                ,R_ClusterL
                                ,R_ClusterR
                                ,R_ClusterT
                                ,R_ClusterB
                                ,T_ClusterText
                            ) values (
                                null
                                ,{0}
                                ,{1}
                                ,{2}
                                ,{3}
                                ,{4}
                                ,{5}
                                ,'{6}'
                            )", rId, cluster.BcId, cluster.Left, cluster.Right, cluster.Top, cluster.Bottom, SqliteEscape.EscapeString(cluster.Text));
                        this.ExecuteNonQuery(sql);
                    }

                    // イメージファイルの出力
                    this.UpdateReportImage(rId, images[recordIndex]);
                }

                // 処理対象とするレポートへ更新
                foreach (var entry in requestId) {
                        // Final step: each new report gets the status the caller had set on it in
                        // place of Created. All of it becomes visible together at the Commit that
                        // follows.
                        sql = string.Format(@"
                        update 
                            Report 
                        set
                            I_ReportStatus = {0}
                        where
                            I_ReportId = {1}", entry.Value, entry.Key);
                    this.ExecuteNonQuery(sql);
                }
                // If anything failed above, the catch rolls the transaction back and throws again.
                // Image files already saved are not removed.
                this.Commit();
            }
            catch (Exception e) {
                this.Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        public void UpdateReport(Report record) {
            UpdateReport(new Report[] {record});
        }

        public void UpdateReport(Report[] records) {
            IDbTransaction transaction = this.sqlite.BeginTransaction();;
            try {
                foreach (Report record in records) {
                }             
                transaction.Commit();
            }
            catch (Exception e) {
                transaction.Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// レポートの状態変更 (待機中or文書解析ID)
        /// </summary>
        /// <param name="rId">レポートID</param>
        /// <param name="requestId">文書解析ID</param>
        /// <param name="status">状態</param>
        public void StartAnalyzeReport(int rId, int requestId, ReportStatus status, string inputName) {
            // Stores the request id, the new status, the start time and the input name together.
            // If a transaction is already open this Transaction call joins it, and the Commit
            // below then ends the caller's transaction as well.
            Transaction();
            try {
                string sql = string.Format(@"
                    update Report set
                        I_ReportStatus = {0}
                        ,I_ReportRequestId = {1}
                        ,D_ReportAnalyzeStart = datetime('now', 'localtime')
                        ,T_ReportInputName = '{2}'
                    where
                        I_ReportId = {3}
                        ", (int)status, requestId, SqliteEscape.EscapeString(inputName), rId);
                this.ExecuteNonQuery(sql);
                Commit();
            }
            catch (Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }
        
        /// <summary>
        /// Any status change also stamps D_ReportAnalyzeFinish with the local time, whatever the
        /// new status is. Pass useTransaction=false when called inside an open transaction, as
        /// AddAnalyzedResult does.
        /// </summary>
        public void ChangeReportStatus(int rId, ReportStatus status, bool useTransaction) {
            if (useTransaction)
                Transaction();
            try {
                string sql = string.Format(@"
                    update Report set
                        I_ReportStatus = {0}
                        ,D_ReportAnalyzeFinish = datetime('now', 'localtime')
                    where
                        I_ReportId = {1}
                        ", (int)status, rId);
                this.ExecuteNonQuery(sql);
                if (useTransaction)
                    Commit();
            }
            catch (Exception e) {
                if (useTransaction)
                    Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// `result` maps an analysis request id to (cluster key → recognized text). Each request is
        /// matched to its report through I_ReportRequestId, which StartAnalyzeReport stored. All
        /// work shares one transaction, so one failure rolls back every report in the batch.
        /// </summary>
        public void AddAnalyzedResult(Dictionary<int, Dictionary<int, string>> result, Dictionary<int, int> idMap = null) {
            try {
                string sql = "";

                Transaction();

                foreach(var reportResult in result) {
                    int requestId = reportResult.Key;
                    int rId = -1;
                    ReportPost reportPost = ReportPost.NothingToDo;

                    // Only the first matching report is used. brId is read but not needed here.
                    sql = string.Format(@"select I_ReportId,I_ReportBlankReportId,I_ReportPost from Report where I_ReportRequestId = {0}", requestId);
                    using(var reader = ExecuteReader(sql)) {
                        if (reader.Read()) {
                            rId = reader.GetInt32(0);
                            int brId = reader.GetInt32(1);
                            reportPost = (ReportPost)reader.GetInt32(2);
                        }
                    }

                    // A request id with no report is logged as a warning and skipped. The rest of
                    // the batch still goes on.
                    if (rId < 0) {
                        Log.Warn("ImageDb", "Unknown Request ID (requestId={0})", requestId);
                        continue;
                    }

                    // PhysicalDelete reports are removed with their rows and image files, and
                    // their text is not stored. The image files are deleted at once and stay
                    // deleted even if this transaction later rolls back.
                    if (reportPost == ReportPost.PhysicalDelete) {
                        DeleteReportComplete(rId, false);
                        continue;
                    }

                    // idMap, when given, records which report each stored request went to. Skipped
                    // and physically deleted requests are left out.
                    if (idMap != null)
                        idMap[requestId] = rId;


                    // 完了報告：文書解析済み
                    ChangeReportStatus(rId, ReportStatus.Analyzed, false);

                    // Each inner key is passed as UpdateAnalyzedText's bcId argument and matched
                    // against I_ClusterBlankClusterId. The status was set to Analyzed just before,
                    // inside the same transaction.
                    foreach(var clusterResult in reportResult.Value) {
                        int idx = clusterResult.Key;
                        string text = clusterResult.Value;
                        UpdateAnalyzedText(rId, idx, text, false);
                    }

                    // 後処理
                    if (reportPost == ReportPost.LogicalDelete){
                        // LogicalDelete reports keep their new text but are flagged deleted right
                        // after, inside the same transaction.
                        DeleteReport(rId, false);
                    }
                } // end of each result

                Commit();   
            }
            catch(Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Updates every Cluster row of the report that points at this template cluster. No
        /// matching row is not an error: zero rows change and nothing is reported.
        /// </summary>
        public void UpdateAnalyzedText(int rId, int bcId, string text, bool useTransaction = true) {
            try {
                if (useTransaction)
                    Transaction();

                string sql = String.Format(@"
                                    update Cluster set
                                        T_ClusterText = '{0}'
                                    where
                                            I_ClusterReportId = {1}
                                        and I_ClusterBlankClusterId = {2}
                                    ", SqliteEscape.EscapeString(text), rId, bcId);
                this.ExecuteNonQuery(sql);
                if (useTransaction)
                    Commit();
            }
            catch(Exception e) {
                if (useTransaction)
                    Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }


        /// <summary>
        /// Image paths are built by IndexedPath.ToIndexedPath from a size folder under
        /// rootDirectory and the id. The small, large and original variants differ only in folder.
        /// </summary>
        public string GetSmallReportImagePath(int rId) {
            return IndexedPath.ToIndexedPath(Path.Combine(rootDirectory, ReportSmallImageDirectory), rId);
        }

        public string GetLargeReportImagePath(int rId) {
            return IndexedPath.ToIndexedPath(Path.Combine(rootDirectory, ReportLargeImageDirectory), rId);
        }
        public string GetOriginalReportImagePath(int rId) {
            return IndexedPath.ToIndexedPath(Path.Combine(rootDirectory, ReportOriginalImageDirectory), rId);
        }


        public string GetSmallBlankReportImagePath(int brId) {
            return IndexedPath.ToIndexedPath(Path.Combine(rootDirectory, BlankReportSmallImageDirectory), brId);
        }
        public string GetLargeBlankReportImagePath(int brId) {
            return IndexedPath.ToIndexedPath(Path.Combine(rootDirectory, BlankReportLargeImageDirectory), brId);
        }
        public string GetOriginalBlankReportImagePath(int brId) {
            return IndexedPath.ToIndexedPath(Path.Combine(rootDirectory, BlankReportOriginalImageDirectory), brId);
        }
        
        /// <summary>
        /// Each loader reads the file at the matching path. The caller owns the returned image and
        /// must dispose it.
        /// </summary>
        public ConMasImage GetSmallReportImage(int rId) {
            return ConMasImage.FromFile(GetSmallReportImagePath(rId));
        }
        public ConMasImage GetLargeReportImage(int rId) {
            return ConMasImage.FromFile(GetLargeReportImagePath(rId));
        }
        public ConMasImage GetOriginalReportImage(int rId) {
            return ConMasImage.FromFile(GetOriginalReportImagePath(rId));
        }

        public ConMasImage GetSmallBlankReportImage(int brId) {
            return ConMasImage.FromFile(GetSmallBlankReportImagePath(brId));
        }
        public ConMasImage GetLargeBlankReportImage(int brId) {
            return ConMasImage.FromFile(GetLargeBlankReportImagePath(brId));
        }
        public ConMasImage GetOriginalBlankReportImage(int brId) {
            return ConMasImage.FromFile(GetOriginalBlankReportImagePath(brId));
        }

        /// <summary>
        /// Each of the three files is deleted on its own. A failure is logged and the next file is
        /// still tried, so this method never throws for file errors.
        /// </summary>
        public void DeleteReportImage(int rId) {
            string[] paths = {
                                 GetOriginalReportImagePath(rId),
                                 GetSmallReportImagePath(rId),
                                 GetLargeReportImagePath(rId)};
            foreach (var path in paths) {
                try {
                    File.Delete(path);
                }
                catch (Exception e) {
                    Log.Exception(ImageDb.Section, e);
                }
            }
        }

        public void DeleteBlankReportImage(int brId) {
            string[] paths = {
                                 GetOriginalBlankReportImagePath(brId),
                                 GetSmallBlankReportImagePath(brId),
                                 GetLargeBlankReportImagePath(brId)};
            foreach (var path in paths) {
                try {
                    File.Delete(path);
                }
                catch (Exception e) {
                    Log.Exception(ImageDb.Section, e);
                }
            }
        }

        /// <summary>
        /// Adds the ids of all non-deleted templates in ascending order, including the built-in
        /// COMMON template with id 0.
        /// </summary>
        public void GetBlankReportIdList<TList>(TList blankReportIdList)
            where TList: IList<int> {
            try {
                string sql = @"
                    select 
                        I_BlankReportId
                    from
                        BlankReport
                    where
                        I_BlankReportDeleted = 0
                    order by
                        I_BlankReportId
                ";
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        blankReportIdList.Add(reader.GetInt32(0));
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Adds every non-deleted template with its notes and DEF_TOP_ID, then loads each one's
        /// clusters in a second pass that starts after the reader is closed.
        /// </summary>
        public void GetBlankReportList<TList>(TList blankReportList)
            where TList: IList<BlankReport> {
            try {
                string sql = @"
                    select 
                        I_BlankReportId
                        ,T_BlankReportCode
                        ,T_BlankReportMemo
                        ,I_BlankReportOwner
                        ,I_BlankReportOwnerGroup
                        ,I_BlankReportPermission
                        ,T_BlankReportName
                        ,D_BlankReportCreate
                        ,D_BlankReportUpdate
                        ,I_BlankReportLeadTime
                        ,T_BlankReportNote0
                        ,T_BlankReportNote1
                        ,T_BlankReportNote2
                        ,T_BlankReportNote3
                        ,T_BlankReportNote4
                        ,T_BlankReportNote5
                        ,T_BlankReportNote6
                        ,T_BlankReportNote7
                        ,T_BlankReportNote8
                        ,T_BlankReportNote9
                        ,DEF_TOP_ID
                    from
                        BlankReport
                        left outer join BlankReportNote on I_BlankReportId = I_BlankReportNoteBlankReportId
                    where
                        I_BlankReportDeleted = 0
                    order by
                        I_BlankReportId
                ";
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        int brId = reader.GetInt32(field++);
                        var record = new BlankReport(brId) {
                            Code = reader.GetString(field++),
                            Memo = reader.GetString(field++),
                            UId = reader.GetInt32(field++),
                            GId = reader.GetInt32(field++),
                            Permission = new Permission(reader.GetInt32(field++)),
                            Name = reader.GetString(field++),
                            CreatedTime = reader.GetDateTime(field++),
                            UpdatedTime = reader.GetDateTime(field++),
                            LeadTime = reader.GetInt32(field++)
                        };
                        // The select lists ten note columns before DEF_TOP_ID. This loop and the
                        // DEF_TOP_ID read after it line up only while BlankReport.NotesCount is
                        // 10.
                        for (int i = 0; i < BlankReport.NotesCount; i++) {
                            record.Notes[i] = reader.GetString(field++);
                        }
                        blankReportList.Add(record);
                        record.Def_top_id = reader.GetInt32(field++);
                    }
                }

                // The pass covers every entry in the list, not just those added above. Templates
                // the caller already had in it get their clusters appended again.
                foreach(var blankReport in blankReportList) {
                    GetBlankClusters<List<BlankCluster>>(blankReport.Clusters, blankReport.BrId);
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Adds the non-deleted DEF_TOP rows in id order. Both time columns are read as strings,
        /// with no date parsing.
        /// </summary>
        public void topReport<TList>(TList topReportList)
            where TList: IList<TopReport> {
            try {                
                string sql = @"
                    select 
                        DEF_TOP_ID
                        ,DEF_TOP_NAME
                        ,USE_START_TIME
                        ,USE_END_TIME
                    from
                        DEF_TOP
                    where
                        Deleted = 0
                    order by
                        DEF_TOP_ID
                ";
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        int topId = reader.GetInt32(field++);
                        var record = new TopReport(topId) {
                            TopName = reader.GetString(field++),
                            RegistTime = reader.GetString(field++),
                            UpdatedTime = reader.GetString(field++)
                        };
                        topReportList.Add(record);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// group by gives each distinct MST_LABELID once, in ascending order.
        /// </summary>
        public void DefLabel<TList>(TList defLabelList)
            where TList: IList<DefLabel> {
            try {
                string sql = @"
                    select 
                        MST_LABELID
                    from
                        DEF_LABEL
                    group by
                        MST_LABELID
                    order by
                        MST_LABELID
                ";
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        var record = new DefLabel();
                        record.LabelId = reader.GetInt32(field++);
                        defLabelList.Add(record);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Returns true and fills mstLabelDefData only when the label exists and its
        /// MST_UPPER_LABELID is empty. It returns false when the label has an upper label or no row
        /// is found.
        /// </summary>
        public bool IsExistsUpperLabel(int labelId, ref MstLabelDef mstLabelDefData) {
            try {
                string sql = "";
                sql = string.Format(@"
                    select 
                        MST_UPPER_LABELID
                        ,MST_LABELID
                        ,MST_LABEL_NAME
                    from
                        MST_LABEL_DEF
                    where
                        MST_LABELID = {0}
                    ", labelId);
                using(var reader = ExecuteReader(sql))
                if (reader.Read()) {
                    int field = 0;
                    if (reader.GetString(field) == null || reader.GetString(field) == "") {
                        field += 1;
                        mstLabelDefData.Mst_labelId = reader.GetInt32(field++);
                        mstLabelDefData.LabelName = reader.GetString(field++);
                        return true;
                    }
                    else {
                        return false;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
            
            return false;
        }

        /// <summary>
        /// True when any DEF_LABEL row refers to the top id.
        /// </summary>
        public bool IsExistsTopIdInDefLabel(int topId) {
            try {
                string sql = "";
                sql = string.Format(@"
                    select 
                        DEF_TOP_ID
                    from
                        DEF_LABEL
                    where
                        DEF_TOP_ID = {0}
                    ", topId);
                using(var reader = ExecuteReader(sql))
                if (reader.Read()) {
                    return true;
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return false;
        }

        /// <summary>
        /// Adds the child labels whose MST_UPPER_LABELID equals labelId. The list is appended to
        /// and not cleared.
        /// </summary>
        public void GetLabelFromMst<TList>(string labelId, ref TList MstLabelData)
            where TList: IList<MstLabelDef> {
            try {
                string sql = "";  

                sql = string.Format(@"
                    select 
                        MST_LABELID
                        ,MST_LABEL_NAME
                    from
                        MST_LABEL_DEF
                    where
                        MST_UPPER_LABELID = '{0}'
                    ", SqliteEscape.EscapeString(labelId));
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        var record = new MstLabelDef();
                        record.Mst_labelId = reader.GetInt32(field++);
                        record.LabelName = reader.GetString(field++);
                        MstLabelData.Add(record);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Adds the DEF_TOP_ID of every DEF_LABEL row for the label, in ascending order.
        /// </summary>
        public void GetTopFromDefLabel<TList>(string labelId, ref TList DefLabelData)
            where TList: IList<DefLabel> {
            try {
                string sql = "";
                sql = string.Format(@"
                    select 
                        DEF_TOP_ID
                    from
                        DEF_LABEL
                    where
                        MST_LABELID = '{0}'
                    order by
                        DEF_TOP_ID
                    ", SqliteEscape.EscapeString(labelId));
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        var record = new DefLabel();
                        record.Def_top_id = reader.GetInt32(field++);
                        DefLabelData.Add(record);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Returns the templates changed at or after `from`, deleted ones included with their flag.
        /// The text comparison works because datetime('now','localtime') stores "YYYY-MM-DD
        /// HH:MM:SS", which sorts like the format used here. Errors are logged and a partial
        /// dictionary is returned.
        /// </summary>
        public Dictionary<int, bool> GetBlankReportListFrom(DateTime from) {
            Dictionary<int, bool> ret = new Dictionary<int, bool>();
            try {
                string sql = string.Format(@"
                    select 
                        I_BlankReportId
                        ,I_BlankReportDeleted
                    from
                        BlankReport
                    where
                        '{0}' <= D_BlankReportUpdate
                    ", from.ToString("yyyy-MM-dd HH:mm:ss"));
                using(SqliteDataReader reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        int brId = reader.GetInt32(field++);
                        bool deleted = (reader.GetInt32(field++) != 0);
                        ret.Add(brId, deleted);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
            }
            return ret;
        }

        /// <summary>
        /// Reads one template by id. Deleted templates are not filtered out. Returns null when it
        /// is not found or on any error, which is logged and not thrown.
        /// </summary>
        public BlankReport GetBlankReport(int brId, bool readClusters) {
            BlankReport ret = null;

            try {
                #region get BlankReport
                {   
                    string sql = string.Format(@"
                    select 
                        T_BlankReportCode
                        ,T_BlankReportMemo
                        ,I_BlankReportOwner
                        ,I_BlankReportOwnerGroup
                        ,I_BlankReportPermission
                        ,T_BlankReportName
                        ,D_BlankReportCreate
                        ,D_BlankReportUpdate
                        ,I_BlankReportLeadTime
                        ,T_BlankReportNote0
                        ,T_BlankReportNote1
                        ,T_BlankReportNote2
                        ,T_BlankReportNote3
                        ,T_BlankReportNote4
                        ,T_BlankReportNote5
                        ,T_BlankReportNote6
                        ,T_BlankReportNote7
                        ,T_BlankReportNote8
                        ,T_BlankReportNote9
                    from
                        BlankReport
                        left outer join BlankReportNote on I_BlankReportId = I_BlankReportNoteBlankReportId
                    where
                        I_BlankReportId = {0}
                    ", brId);
                    using(var reader = ExecuteReader(sql)) {
                        if (reader.Read()) {
                            int field = 0;
                            ret = new BlankReport(brId) {
                                Code = reader.GetString(field++),
                                Memo = reader.GetString(field++),
                                UId = reader.GetInt32(field++),
                                GId = reader.GetInt32(field++),
                                Permission = new Permission(reader.GetInt32(field++)),
                                Name = reader.GetString(field++),
                                CreatedTime = reader.GetDateTime(field++),
                                UpdatedTime = reader.GetDateTime(field++),
                                LeadTime = reader.GetInt32(field++)
                            };
                            // Notes are read in column order, so this loop holds only while
                            // NotesCount matches the ten note columns listed above.
                            for (int i = 0; i < BlankReport.NotesCount; i++) {
                                ret.Notes[i] = reader.GetString(field++);
                            }
                            
                            // Clusters load while this reader is still open, each through its own
                            // query.
                            if (readClusters) {
                                GetBlankClusters<List<BlankCluster>>(ret.Clusters, brId);
                            }
                        }
                    }
                }
                #endregion
                
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Adds the template's non-deleted clusters in ascending index order. Fields are read by
        /// position, so the select list and the read order must change together.
        /// </summary>
        public void GetBlankClusters<TList>(TList clusters, int brId)
            where TList: IList<BlankCluster> {
            try {
                string sql = string.Format(@"
                    select
                        I_BlankClusterId
                        ,T_BlankClusterCode
                        ,T_BlankClusterName
                        ,I_BlankClusterIndex
                        ,T_BlankClusterType
                        ,T_BlankClusterInputParameter
                        ,I_BlankClusterTagging
                        ,I_BlankClusterColumn
                        ,I_BlankClusterAnalyze
                        ,R_BlankClusterL
                        ,R_BlankClusterR
                        ,R_BlankclusterT
                        ,R_BlankclusterB
                    from
                        BlankCluster 
                    where
                            I_BlankClusterDeleted = 0
                        and I_BlankClusterBlankReportId = {0}
                    order by
                        I_BlankClusterIndex asc
                    ", brId);
                using(var reader = ExecuteReader(sql)) {
                    while (reader.Read()) {
                        int field = 0;
                        var cluster = new BlankCluster();
                        cluster.CId = reader.GetInt32(field++);
                        cluster.Code = reader.GetString(field++);
                        cluster.Name = reader.GetString(field++);
                        cluster.Index = reader.GetInt32(field++);
                        cluster.ClusterType = ClusterTypeUtility.ToClusterType(reader.GetString(field++));
                        cluster.InputParameter = reader.GetString(field++);
                        cluster.UseTagging = (reader.GetInt32(field++) != 0);
                        cluster.UseColumn = (reader.GetInt32(field++) != 0);
                        cluster.DoAnalyze = (reader.GetInt32(field++) != 0);
                        cluster.Left = reader.GetFloat(field++);
                        cluster.Right = reader.GetFloat(field++);
                        cluster.Top = reader.GetFloat(field++);
                        cluster.Bottom = reader.GetFloat(field++);

                        // Trim runs on every cluster read, the same as before each cluster write,
                        // so stored and loaded clusters go through the same step.
                        cluster.Trim();

                        clusters.Add(cluster);
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }


        /// <summary>
        /// 他のブランク定義に使われていないことをチェックしておくこと
        /// </summary>
        /// <param name="blankReportName"></param>
        public bool ExistsBlankReportByName(string blankReportName) {
            bool ret = false;
            try {
                string sql = string.Format(@"
                    select
                        1
                    from
                        BlankReport
                    where
                            I_BlankReportDeleted = 0
                        and T_BlankReportName = '{0}'
                    limit 1
                    ", SqliteEscape.EscapeString(blankReportName));
                using(var reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        ret = true;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
            }
            
            return ret;
        }

        /// <summary>
        /// Writes a template, its notes, its clusters and its images while holding the global
        /// template lock. update=false inserts, with the given id only when keepBrId is true.
        /// update=true overwrites the row with blankReport.BrId. Returns the template id.
        /// </summary>
        public int InsertOrUpdateBlankReport(BlankReport blankReport, ConMasImage image, bool update, bool keepBrId, bool useTransaction = true) {
            Except.NotNull(blankReport, typeof(ArgumentException), "blankReport");
            Log.Info("ImageDb", "updated = {0}", update ? 1 : 0);
            int lockTimeout = 30000;
            int blankReportId = -1;
            string sql;
            bool lockedFlag = false;
            StringBuilder note;
            LockInfo lockInfo = new LockInfo();
            try {
                // Retries the global lock every 1000 ms. With 30000 ms to start, that is 31
                // attempts, at 30000, 29000 and so on down to 0, before the timeout exception.
                // LockBlankReport commits its own Locker insert, which also ends any transaction
                // already open on this connection.
                while (!LockBlankReportGlobal(ref lockInfo)) {
                    if (lockTimeout <= 0) {
                        // The timeout comes before this method has begun its transaction. Clearing
                        // the flag stops the catch from rolling back a transaction this call did
                        // not start.
                        useTransaction = false;
                        throw new Exception("データベースのロックがタイムアウトしました。");
                    }
                    Thread.Sleep(1000);
                    lockTimeout -= 1000;
                }
                // Marks the lock as held, so the finally block releases it on every path after
                // this point.
                lockedFlag = true;

                if (useTransaction)
                    Transaction();

                // Insert path. With keepBrId false the id is null and the database assigns one,
                // read back through ExecuteNonQueryWithInsertedId. Owner, group and permission are
                // set only here; the update path keeps the stored ones.
                if (!update) {
                    // 新規
                    sql = string.Format(@"
                        insert into BlankReport (
                            I_BlankReportId
                            ,I_BlankReportDeleted
                            ,T_BlankReportCode 
                            ,I_BlankReportOwner
                            ,I_BlankreportOwnerGroup
                            ,I_BlankReportPermission
                            ,T_BlankReportName
                            ,T_BlankReportMemo
                            ,D_BlankReportCreate
                            ,D_BlankReportUpdate
                            ,I_BlankReportLeadTime
                        ) values (
                            {0}
                            ,0
                            ,'{1}'
                            ,{2}
                            ,{3}
                            ,{4}
                            ,'{5}'
                            ,'{6}'
                            ,datetime('now', 'localtime')
                            ,datetime('now', 'localtime')
                            ,{7}
                        ); ", keepBrId ? blankReport.BrId.ToString() : "null", SqliteEscape.EscapeString(blankReport.Code), blankReport.UId, blankReport.GId, blankReport.Permission.Value, SqliteEscape.EscapeString(blankReport.Name), SqliteEscape.EscapeString(blankReport.Memo), blankReport.LeadTime);
                    blankReportId = this.ExecuteNonQueryWithInsertedId(sql);

                    note = new StringBuilder();
                    note.AppendLine(@"
                        insert into BlankReportNote (
                            I_BlankreportNoteBlankReportId
                        ");
                    for (int i = 0; i < BlankReport.NotesCount; i++) {
                        note.Append(",T_BlankReportNote");
                        note.Append(i.ToString());
                    }
                    // For NotesCount 10 and new id 7 this builds "insert into BlankReportNote (
                    // I_BlankreportNoteBlankReportId ,T_BlankReportNote0 … ,T_BlankReportNote9 )
                    // values ( 7 ,'…' … );", one quoted value for each note.
                    note.AppendLine(" ) values ( " + blankReportId.ToString());
                    for (int i = 0; i < BlankReport.NotesCount; i++) {
                        note.Append(string.Format(",'{0}'", SqliteEscape.EscapeString(blankReport.Notes[i])));
                    }
                    note.AppendLine(" ); ");
                    this.ExecuteNonQuery(note.ToString());
                }
                else {
                    // 古い区画は無視
                    sql = string.Format(@"
                        update 
                            BlankReport 
                        set
                            T_BlankReportName = '{0}'
                            ,T_BlankReportCode = '{1}'
                            ,T_BlankReportMemo = '{2}'
                            ,D_BlankReportUpdate = datetime('now', 'localtime')
                            ,I_BlankReportLeadTime = {3}
                        where
                            I_BlankReportId = {4}
                        ", SqliteEscape.EscapeString(blankReport.Name), SqliteEscape.EscapeString(blankReport.Code), SqliteEscape.EscapeString(blankReport.Memo), blankReport.LeadTime, blankReport.BrId);
                    // Update path: only name, code, memo, lead time and update time change on the
                    // BlankReport row. blankReportId is the caller's BrId, with no check that such
                    // a row exists.
                    this.ExecuteNonQuery(sql);
                    blankReportId = blankReport.BrId;

                    note = new StringBuilder();
                    note.Append("update BlankReportNote set ");
                    for (int i = 0; i < BlankReport.NotesCount; i++) {
                        if (0 < i)
                            note.Append(",");
                        note.AppendFormat("T_BlankReportNote{0}='{1}'", i, SqliteEscape.EscapeString(blankReport.Notes[i]));
                    }
                    note.AppendFormat(" where I_BlankreportNoteBlankReportId = {0}", blankReportId);
                    this.ExecuteNonQuery(note.ToString());

                    // Every cluster of the template is flagged deleted first. The loop below
                    // revives those passed with a non-negative CId, so clusters left out of
                    // blankReport.Clusters stay deleted.
                    sql = string.Format(@"
                        update BlankCluster set 
                            I_BlankClusterDeleted = 1
                        where
                            I_BlankClusterBlankReportId = {0}", blankReportId);
                    this.ExecuteNonQuery(sql);
                }

                foreach (BlankCluster blankCluster in blankReport.Clusters) {
                    blankCluster.Trim();
                    // On insert every cluster becomes a new row whatever its CId. On update only
                    // clusters with a negative CId are inserted, and the rest are updated in place
                    // by their id. An inserted cluster takes its new id, so later saves update it.
                    if (blankCluster.CId < 0 || !update) {
                        sql = string.Format(@"
                            insert into BlankCluster (
                                I_BlankClusterId
                                ,I_BlankClusterDeleted
                                ,T_BlankClusterCode
                                ,I_BlankClusterBlankReportId
                                ,I_BlankClusterIndex
                                ,T_BlankClusterName
                                ,T_BlankClusterType
                                ,T_BlankClusterInputParameter
                                ,I_BlankClusterTagging
                                ,I_BlankClusterColumn
                                ,I_BlankClusterAnalyze
                                ,R_BlankClusterL
                                ,R_BlankClusterR
                                ,R_BlankClusterT
                                ,R_BlankClusterB
                            ) values (
                                null
                                ,0   
                                ,'{0}'
                                ,{1}   
                                ,{2} 
                                ,'{3}'
                                ,'{4}' 
                                ,'{5}' 
                                ,{6}
                                ,{7}
                                ,{8} 
                                ,{9}  
                                ,{10}   
                                ,{11}    
                                ,{12}    
                            )", SqliteEscape.EscapeString(blankCluster.Code), blankReportId, blankCluster.Index, SqliteEscape.EscapeString(blankCluster.Name), ClusterTypeUtility.ToString(blankCluster.ClusterType), SqliteEscape.EscapeString(blankCluster.InputParameter), (blankCluster.UseTagging ? 1 : 0), (blankCluster.UseColumn ? 1 : 0), (blankCluster.DoAnalyze ? 1 : 0), blankCluster.Left, blankCluster.Right, blankCluster.Top, blankCluster.Bottom);
                        blankCluster.CId = this.ExecuteNonQueryWithInsertedId(sql);
                    }
                    else {
                        // Sets I_BlankClusterDeleted back to 0 along with the new values, undoing
                        // the blanket delete above for this cluster.
                        sql = string.Format(@"
                            update BlankCluster set 
                                I_BlankClusterDeleted = 0
                                ,T_BlankClusterCode = '{0}'
                                ,I_BlankClusterIndex = {1}
                                ,T_BlankClusterName = '{2}'
                                ,T_BlankClusterType = '{3}'
                                ,T_BlankClusterInputParameter = '{4}'
                                ,I_BlankClusterTagging = {5}
                                ,I_BlankClusterColumn = {6}
                                ,I_BlankClusterAnalyze = {7}
                                ,R_BlankClusterL = {8}
                                ,R_BlankClusterR = {9}
                                ,R_BlankClusterT = {10}
                                ,R_BlankClusterB = {11}
                            where
                                I_BlankClusterId = {12}
                            ", SqliteEscape.EscapeString(blankCluster.Code), blankCluster.Index, SqliteEscape.EscapeString(blankCluster.Name), ClusterTypeUtility.ToString(blankCluster.ClusterType), SqliteEscape.EscapeString(blankCluster.InputParameter), (blankCluster.UseTagging ? 1 : 0), (blankCluster.UseColumn ? 1 : 0), (blankCluster.DoAnalyze ? 1 : 0), blankCluster.Left, blankCluster.Right, blankCluster.Top, blankCluster.Bottom, blankCluster.CId);
                        this.ExecuteNonQuery(sql);
                    }
                }

                // Image files are written before the commit. If the commit then fails, the files
                // stay on disk.
                UpdateBlankReportImage(blankReportId, image);
                
                if (useTransaction)
                    Commit();
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                if (useTransaction)
                    Rollback();
                blankReportId = -1;
                throw e;
            }
            finally {
                // Releasing the lock calls Commit. If useTransaction was false and the caller had
                // a transaction open, that transaction ends here.
                if (lockedFlag)
                    UnlockBlankReportGlobal();
            }

            return blankReportId;
        }

        /// <summary>
        /// A logical delete. D_BlankReportUpdate is bumped as well, so GetBlankReportListFrom
        /// reports the template with deleted=true.
        /// </summary>
        public void DeleteBlankReport(int brId) {
            Transaction();
            try {
                string sql = string.Format(@"
                    update BlankReport set
                        I_BlankReportDeleted = 1
                        ,D_BlankReportUpdate = datetime('now', 'localtime')
                    where
                        I_BlankReportId = {0}
                    ", brId);
                this.ExecuteNonQuery(sql);
                Commit();
            }
            catch(Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// レポートのイメージファイルを更新する
        /// </summary>
        /// <param name="rId">rId</param>
        /// <param name="image">元画像</param>
        public void UpdateReportImage(int rId, ConMasImage image) {
            // Files are written in the order small, large, original. A failure part way through
            // leaves the earlier files replaced and the later ones unchanged. The caller keeps
            // ownership of `image`.
            string smallPath = GetSmallReportImagePath(rId);
            string largePath = GetLargeReportImagePath(rId);
            string originalPath = GetOriginalReportImagePath(rId);

            try {
                // Needed because this method reads the fields directly rather than through the
                // SmallImageSize and LargeImageSize properties.
                SetupImageSize();

                // Both thumbnails use a square box of the configured size, with
                // ResizeAspect.KeepWithTrimming, Lanczos resampling and ObiColor set to black, and
                // are saved as PNG. The original is saved as PNG without resizing.
                using(ConMasImage small = processor.Operate(image,
                    new ResizeOperation(smallImageSize, smallImageSize, ResizeAspect.KeepWithTrimming) {
                        Algorithm = ResizeAlgorithm.Lanczos, ObiColor = Color.Black
                    }
                )) {
                    small.Save(smallPath, ImageFormat.Png);
                }

                using(ConMasImage large = processor.Operate(image,
                    new ResizeOperation(largeImageSize, largeImageSize, ResizeAspect.KeepWithTrimming) {
                        Algorithm = ResizeAlgorithm.Lanczos, ObiColor = Color.Black
                    }
                )) {
                    large.Save(largePath, ImageFormat.Png);
                }

                image.Save(originalPath, ImageFormat.Png);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// ブランク定義のイメージファイルを更新する
        /// </summary>
        /// <param name="brId">brId</param>
        /// <param name="image">元画像</param>
        public void UpdateBlankReportImage(int brId, ConMasImage image) {
            // Same steps and order as UpdateReportImage, only under the B* folders and keyed by
            // template id. Keep the two methods in step when changing either.
            string smallPath = GetSmallBlankReportImagePath(brId);
            string largePath = GetLargeBlankReportImagePath(brId);
            string originalPath = GetOriginalBlankReportImagePath(brId);

            try {
                SetupImageSize();

                using(ConMasImage small = processor.Operate(image,
                    new ResizeOperation(smallImageSize, smallImageSize, ResizeAspect.KeepWithTrimming) {
                        Algorithm = ResizeAlgorithm.Lanczos, ObiColor = Color.Black
                    }
                )) {
                    small.Save(smallPath, ImageFormat.Png);
                }

                using(ConMasImage large = processor.Operate(image,
                    new ResizeOperation(largeImageSize, largeImageSize, ResizeAspect.KeepWithTrimming) {
                        Algorithm = ResizeAlgorithm.Lanczos, ObiColor = Color.Black
                    }
                )) {
                    large.Save(largePath, ImageFormat.Png);
                }

                image.Save(originalPath, ImageFormat.Png);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Returns defaultValue when the key has no row, because ExecuteScaler gives null. Failures
        /// are thrown again without logging here, though ExecuteScaler has already logged them.
        /// </summary>
        public string GetRegistry(string key, string defaultValue) {
            string ret = defaultValue;

            try {
                string sql = string.Format(@"
                    select 
                        T_RegistryValue 
                    from 
                        Registry 
                    where 
                        T_RegistryKey = '{0}'
                        ", SqliteEscape.EscapeString(key));
                ret = (string)this.ExecuteScaler(sql) ?? defaultValue;
            }
            catch (Exception e) {
                throw e;
            }

            return ret;
        }
        public string GetRegistry(string key) {
            return GetRegistry(key, "");
        }

        /// <summary>
        /// 設定を書き込む
        /// </summary>
        /// <param name="key">設定キー</param>
        /// <param name="value">内容</param>
        public void SetRegistry(string key, object value) {
            // Every value is stored as text from value.ToString(). "insert or replace" overwrites
            // an existing row only when T_RegistryKey has a unique or primary-key constraint.
            try {
                string sql = string.Format(@"
                    insert or replace into Registry(
                        T_RegistryKey
                        ,T_RegistryValue
                    ) values (
                        '{0}'
                        ,'{1}'
                    );
                    ", SqliteEscape.EscapeString(key) , SqliteEscape.EscapeString(value.ToString()));
                this.ExecuteNonQuery(sql);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// True when a row with the key was deleted, false when none existed.
        /// </summary>
        public bool RemoveRegistry(string key) {
            bool ret = false;

            try {
                string sql = string.Format(@"
                    delete from 
                        Registry
                    where
                        T_RegistryKey = '{0}'
                    ", SqliteEscape.EscapeString(key));
                ret = this.ExecuteNonQuery(sql) > 0;
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return ret;
        }


        /// <summary>
        /// Builds a template from the child elements of one /ConMas/BlankReport node. Unknown
        /// element names are ignored and a repeated element overwrites the earlier one. It then
        /// saves the template through InsertOrUpdateBlankReport.
        /// </summary>
        private void LoadBlankReport(XmlNode node, string blankReportName = null) {
            BlankReport blankReport = new BlankReport();
            ImportCommand command = ImportCommand.Unknown;
            ConMasImage image = null;

            // A given name overrides the file: the Name element is then ignored by the check
            // below.
            if (blankReportName != null)
                blankReport.Name = blankReportName;

            for (int recordIndex = 0; recordIndex < node.ChildNodes.Count; recordIndex++) {
                string key = node.ChildNodes[recordIndex].Name;
                if (key == "BrId") {
                    blankReport.BrId = int.Parse(node.ChildNodes[recordIndex].InnerText);
                }
                else if (key == "Command") {
                    // Enum.Parse matches the command ignoring case and throws on an unknown name.
                    // Without a Command element the value stays Unknown, and the switch below
                    // saves nothing.
                    command = (ImportCommand)Enum.Parse(typeof(ImportCommand), node.ChildNodes[recordIndex].InnerText, true);
                }
                else if (key == "Name" && blankReportName == null) {
                    blankReport.Name = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Memo") {
                    blankReport.Memo = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Code") {
                    blankReport.Code = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "LeadTime") {
                    blankReport.LeadTime = int.Parse(node.ChildNodes[recordIndex].InnerText);
                }
                else if (key == "Note0") {
                    blankReport.Notes[0] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note1") {
                    blankReport.Notes[1] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note2") {
                    blankReport.Notes[2] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note3") {
                    blankReport.Notes[3] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note4") {
                    blankReport.Notes[4] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note5") {
                    blankReport.Notes[5] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note6") {
                    blankReport.Notes[6] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note7") {
                    blankReport.Notes[7] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note8") {
                    blankReport.Notes[8] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Note9") {
                    blankReport.Notes[9] = node.ChildNodes[recordIndex].InnerText;
                }
                else if (key == "Image") {
                    // The image is decoded from the element's Base64 text.
                    image = ConMasImage.FromBase64(node.ChildNodes[recordIndex].InnerText);
                }
                else if (key == "Clusters") {
                    XmlNode nn = node.ChildNodes[recordIndex];
                    // Each child of Clusters becomes one BlankCluster. Numbers are parsed with
                    // int.Parse and float.Parse under the current culture, and the booleans with
                    // Convert.ToBoolean, which accepts only "True" or "False" in any case, so "1"
                    // throws.
                    for (int ri = 0; ri < nn.ChildNodes.Count; ri++) {
                        XmlNode n = nn.ChildNodes[ri];
                        BlankCluster blankCluster = new BlankCluster();
                        for (int i = 0; i < n.ChildNodes.Count; i++) {
                            XmlNode nni = n.ChildNodes[i];
                            string k = nni.Name;
                            if (k == "CId") {
                                int.Parse(nni.InnerText);
                            }
                            else if (k == "Name") {
                                blankCluster.Name = nni.InnerText;
                            }
                            else if (k == "Type") {
                                blankCluster.ClusterType = ClusterTypeUtility.ToClusterType(nni.InnerText);
                            }
                            else if (k == "InputParameter") {
                                blankCluster.InputParameter = nni.InnerText;
                            }
                            else if (k == "Index") {
                                blankCluster.Index = int.Parse(nni.InnerText);
                            }
                            else if (k == "Left") {
                                blankCluster.Left = float.Parse(nni.InnerText);
                            }
                            else if (k == "Right") {
                                blankCluster.Right = float.Parse(nni.InnerText);
                            }
                            else if (k == "Top") {
                                blankCluster.Top = float.Parse(nni.InnerText);
                            }
                            else if (k == "Bottom") {
                                blankCluster.Bottom = float.Parse(nni.InnerText);
                            }
                            else if (k == "UseColumn") {
                                blankCluster.UseColumn = Convert.ToBoolean(nni.InnerText);
                            }
                            else if (k == "UseTagging") {
                                blankCluster.UseTagging = Convert.ToBoolean(nni.InnerText);
                            }
                            else if (k == "DoAnalyze") {
                                blankCluster.DoAnalyze = Convert.ToBoolean(nni.InnerText);
                            }
                        }
                        // The template starts with no clusters and each parsed cluster is
                        // appended. Its CId is never set from the file here, so it keeps the
                        // BlankCluster default.
                        blankCluster.Trim();
                        blankReport.Clusters.Add(blankCluster);
                    }
                }
            }

            // A template without an Image element is rejected before any database work.
            if (image == null)
                throw new Exception("画像がありません");

            try {
            switch (command) {
            // Add inserts with a database-assigned id, because keepBrId is false, so the BrId in
            // the file has no effect.
            case ImportCommand.Add: {
                    InsertOrUpdateBlankReport(blankReport, image, false, false);
                }
                break;
            // Update overwrites the template whose id is the BrId in the file. The
            // BlankReportTemporary copy and other tables are untouched.
            case ImportCommand.Update: {
                    InsertOrUpdateBlankReport(blankReport, image, true, false);
                }
                break;
            case ImportCommand.Delete: {
                    }
                    break;
            }

            }
            finally {
                // The image is disposed whether or not the save throws.
                if (image != null)
                    image.Dispose();
            }
        }

        private void LoadReport(XmlNode node) {
            // 今のところ受信専用なので、ここでは実装しない。
        }

        /// <summary>
        /// Reads the whole stream as XML and returns the first /ConMas/BlankReport/Name text, or
        /// "". With XmlResolver set to null no external resources are loaded. The stream is
        /// consumed, so reopen or rewind it before passing it to LoadFile.
        /// </summary>
        public string GetBlankReportNameFromFile(StreamReader reader)
        {
            string ret = "";

            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(reader);
                XmlNodeList list = document.SelectNodes("/ConMas/BlankReport/Name");
                
                if (list != null && 0 < list.Count)
                    ret = list[0].InnerText;
            }
            catch (Exception e)
            {
                Log.Exception(Section, e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Imports every /ConMas/BlankReport and then every /ConMas/Report element. It returns
        /// {templates processed, reports processed}. blankReportName, when given, is applied to
        /// every template in the file.
        /// </summary>
        public int[] LoadFile(StreamReader reader, string blankReportName = null) {
            int[] importedCount = new int[2];

            try {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(reader);

                XmlNodeList info = document.SelectNodes("/ConMas/Header");

                XmlNodeList list = document.SelectNodes("/ConMas/BlankReport");
                for (int i = 0; i < list.Count; i++) {
                    XmlNode node = list[i];
					// Transaction is a no-op while the flag is set. But the template save commits
					// through its lock and transaction calls, so each imported template is
					// committed on its own, and the Rollback below undoes only work since the last
					// commit.
					Transaction();
                    LoadBlankReport(node, blankReportName);
                    importedCount[0]++;
                }

                list = document.SelectNodes("/ConMas/Report");
                for (int i = 0; i < list.Count; i++) {
                    XmlNode node = list[i];
					Transaction();
                    LoadReport(node);
                    importedCount[1]++;
                }
                // Commits whatever is open after the last element. Without an open transaction it
                // does nothing.
                Commit();
            }
            catch (Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return importedCount;
        }


        /// <summary>
        /// 論理削除をはじめ、AI処理を行うモジュールに影響をあたえないためにDB操作のみ実装
        /// </summary>
        /// <param name="rId"></param>
        public void DeleteReport(int rId, bool transaction = true) {
            // Single-id form. Pass transaction=false when a transaction is already open, as
            // AddAnalyzedResult does.
            DeleteReport(new int[] { rId }, transaction);
        }

        /// <summary>
        /// 論理削除をはじめ、AI処理を行うモジュールに影響をあたえないためにDB操作のみ実装
        /// </summary>
        /// <param name="rIdList"></param>
        public void DeleteReport(int[] rIdList, bool transaction = true) {

            if (transaction)
                Transaction();
            try {
                // The id is appended straight after the text, for example "… where I_ReportId = "
                // plus whitespace plus "42". One update runs per id. An empty array only opens and
                // commits a transaction.
                string baseSql = @"
                    update Report set
                        I_ReportDeleted = 1
                    where
                        I_ReportId = 
                    ";

                foreach (int rId in rIdList) {
                    string sql = baseSql + rId.ToString();
                    this.ExecuteNonQuery(sql);
                }

                if (transaction)
                    Commit();
            }
            catch (Exception e) {
                if (transaction)
                    Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// レポート削除(データベースを含めて完全に削除)
        /// </summary>
        /// <param name="rId"></param>
        public void DeleteReportComplete(int rId, bool transaction = true) {
            DeleteReportComplete(new int[] { rId }, transaction);
        }

        /// <summary>
        /// レポート削除(データベースを含めて完全に削除)
        /// </summary>
        /// <param name="rIdList"></param>
        public void DeleteReportComplete(int[] rIdList, bool transaction = true) {
            try {
                string sql = "";
                if (transaction)
                    Transaction();

                // Both the Report row and its Cluster rows are removed for each id, with nothing
                // left flagged.
                foreach (int rId in rIdList) {
                    sql = string.Format(@"delete from Report where I_ReportId = {0}", rId);
                    this.ExecuteNonQuery(sql);
                    sql = string.Format(@"delete from Cluster where I_ClusterReportId = {0}", rId);
                    this.ExecuteNonQuery(sql);
                }

                if (transaction)
                    Commit();
            }
            catch (Exception e) {
                if (transaction)
                    Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            // Image files are deleted only after the database part ran without throwing. With
            // transaction=false that part has not been committed yet, so a later rollback in the
            // caller restores rows whose images are already gone.
            foreach (int rId in rIdList)
                DeleteReportImage(rId);
        }

        public ConMasImage[] ClipOutReportImageClusters(int reportId) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Names of all tables in the database file, read from sqlite_master.
        /// </summary>
        public string[] GetTableList() {
            string sql = "select name from sqlite_master where type='table'";
            using (SqliteDataReader reader = ExecuteReader(sql))
            {
                List<string> list = new List<string>();
                while (reader.Read())
                {
                    list.Add(reader.GetString(0));
                }

                return list.ToArray();
            }
        }

        /// <summary>
        /// Returns false when no database directory is configured, the database file is missing,
        /// the Registry table is absent or anything throws. It also sets rootDirectory and, if not
        /// yet open, calls Open, which may write a UUID and the COMMON template.
        /// </summary>
        public bool IsValid() {
            try {
                if (LibConMasConfig.Instance.DatabaseDirectory == "") {
                    return false;
                }

                rootDirectory = LibConMasConfig.Instance.DatabaseDirectory;

                if (!File.Exists(Path.Combine(this.rootDirectory, SqliteFileName))) {
                    return false;
                }

                if (!Opened) {
                    Open();
                }

                string[] tables = GetTableList();
                if (0 == Array.FindAll(tables, name => name == "Registry").Length) {
                    return false;
                }

            } catch{
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Runs every S*.sql file in the folder, in sorted name order, each file's whole text as
        /// one command. Sorting is by name, so S10.sql comes before S2.sql because '1' &lt; '2';
        /// keep the numbers equally wide.
        /// </summary>
        private void RunScripts(string scriptsDir) {
            if (!Directory.Exists(scriptsDir))
                throw new Exception("スクリプトフォルダーが存在しません。" + Environment.NewLine + scriptsDir);

            try {
                #region データベースの初期化
                string sql = "";

                // Directory.GetFiles returns full paths, and they share the folder prefix, so
                // sorting the paths sorts by file name.
                string[] scriptFiles = Directory.GetFiles(scriptsDir, "S*.sql");
                Array.Sort(scriptFiles);

                foreach (string scriptFile in scriptFiles) {
                    Log.Info(Section, string.Format("DbScript : {0}", scriptFile));
                    sql = File.ReadAllText(scriptFile);

                    this.ExecuteNonQuery(sql);
                }
                #endregion
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Tries two relative folders against the directory of LibConMas.ApplicationName, or of the
        /// executable when that is null or empty. The first folder that exists wins, and the getter
        /// throws when neither exists.
        /// </summary>
        private string InitDbScriptsDirectory {
            get {
                string[] paths = new string[] {
                                                  "..\\etc\\InitLocalDbScripts",
                                                  "..\\..\\..\\InitLocalDbScripts"
                                              };
                string ret = "";
                foreach (string path in paths) {
                    string appPath = (LibConMas.ApplicationName ?? System.Windows.Forms.Application.ExecutablePath);
                    if ("" == appPath) {
                        appPath = System.Windows.Forms.Application.ExecutablePath;
                    }
                    string full = Path.Combine(Path.GetDirectoryName(appPath), path);
                    if (Directory.Exists(full)) {
                        ret = full;
                        break;
                    }
                }

                if (ret == "") {
                    throw new Exception("スクリプトフォルダーが存在しません。");
                }
                return ret;
            }
        }
        
        /// <summary>
        /// Creates a database: opens the file without the checks in Open, runs the init scripts,
        /// stores a new UUID, commits, then upgrades. Because Open is not called, `version` keeps
        /// its "2011.06" default, and Upgrade runs every later version folder.
        /// </summary>
        public static void Setup(string directory = null) {
            if (directory == null) {
                directory = LibConMasConfig.Instance.DatabaseDirectory;
            }
            using(ImageDb client = new ImageDb()) {
                client.OpenDb(directory);

                try {
                    client.Transaction();

                    // The init scripts run inside the transaction started just above, together
                    // with the UUID insert.
                    client.RunScripts(client.InitDbScriptsDirectory);

                    Guid uuid = Guid.NewGuid();
                    string sql = string.Format(@"insert into Registry(T_RegistryKey, T_RegistryValue) values ('DatabaseUUID', '{0}');", uuid.ToString());
                    client.ExecuteNonQuery(sql);

                    client.Commit();

                    // The callback discards all progress text. Upgrade makes a backup copy of the
                    // new file and runs in its own transaction, committed or rolled back on its
                    // own.
                    client.Upgrade(delegate(string s) {
                        return;
                    });
                }
                catch (Exception e) {
                    // After a failure inside Upgrade, Upgrade has already rolled back, so this
                    // Rollback does nothing.
                    client.Rollback();
                    Log.Exception(ImageDb.Section, e);
                    throw e;
                }
                
            }
        }

        /// <summary>
        /// Receives each progress line Upgrade produces, in order.
        /// </summary>
        public delegate void UpgradingMessage(string message);

        /// <summary>
        /// データベースのバージョンが古い場合にアップグレードする。
        /// バージョンアップ時はバックアップが作成される。
        /// * バージョン番号は逆順で検索されるため、確定したバージョン番号以上の値をセットしてはならない。
        /// * この番号以上であることをチェックする必要がある
        /// </summary>
        public void Upgrade(UpgradingMessage upgradingMessage) {
            try {
                // Upgrade stops before making any change while IsLockedAnyBlankReport reports a
                // lock.
                if (IsLockedAnyBlankReport())
                    throw new Exception("ロックされている定義が存在します。");

                upgradingMessage("インデクスファイルのバックアップを行います");
                string sqliteFileName = Path.Combine(this.RootDirector, ImageDb.SqliteFileName);
                // The backup is named "<db file>.<current version>.backup". If that file exists,
                // ".0", ".1" and so on are tried until a free name is found, so
                // "ConMasLocal.db.2011.0800.backup" taken gives
                // "ConMasLocal.db.2011.0800.backup.0".
                string backupSqliteFileName = sqliteFileName + string.Format(".{0}.backup", DbVersion);
                if (File.Exists(backupSqliteFileName))
                {
                    for (int i = 0; ; i++)
                    {
                        if (!File.Exists(backupSqliteFileName + string.Format(".{0}", i)))
                        {
                            backupSqliteFileName = backupSqliteFileName + string.Format(".{0}", i);
                            break;
                        }
                    }
                }
                // The copy is made before the transaction, so it holds the database as it was
                // before any upgrade script. It stays in place whether or not the upgrade
                // succeeds.
                File.Copy(sqliteFileName, backupSqliteFileName);
                
                upgradingMessage(string.Format("    ... 正常に終了しました")); 

                upgradingMessage("トランザクションを開始します");
                // One transaction covers every version folder. A failure in any script rolls back
                // all folders together.
                Transaction();

                string version = DbVersion;
                bool upgrade = false;
                string fromVersion = version;

                // Array.Find returns null when the stored version is not in DbVersions. Unknown
                // versions are refused rather than guessed.
                if (string.IsNullOrEmpty(Array.Find(DbVersions, a => a==version)))
                    throw new Exception("不正なデータベースです。");

                // not 判定中   セット済
                // 2011.0810    セット済み
                // 2011.0800    判定中     セット済み
                // 2011.0710    判定中    アップグレード
                // 2011.0700    判定中    アップグレード

                for (int i = DbVersions.Length - 1; 0 <= i; i--) {
                    // The walk goes from the oldest entry to the newest. Matching the current
                    // version switches `upgrade` on, and every newer entry after it then runs its
                    // folder. From "2011.0800" (index 3) the folders 2011.0810, 2011.0820 and
                    // 2011.0900 run in that order.
                    if (DbVersions[i] == version) {
                        upgrade = true;
                    }
                    else
                    if (upgrade) {
                        upgradingMessage(string.Format("アップグレードの実行 : {0} ---> {1}", fromVersion, DbVersions[i]));
                        // Each version's scripts live in a subfolder named after the version
                        // inside the init scripts folder. A missing subfolder throws and rolls
                        // back the whole upgrade.
                        RunScripts(Path.Combine(InitDbScriptsDirectory, DbVersions[i]));
                        upgradingMessage(string.Format("    ... 正常に終了しました"));
                        fromVersion = DbVersions[i];
                    }
                }

                upgradingMessage("すべてのアップグレードが正常終了しました。変更をコミットします。");
                // The in-memory `version` is not changed here, so NeedUpdate and DbVersion keep
                // the old value until the database is opened again.
                this.Commit();
            }
            catch (Exception e) {
                upgradingMessage("エラーが発生しました。変更をロールバックします。");
                this.Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        public void Vacuum(string fileName) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 画像DBを指定したバックアップ名でコピーします。
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="backupName"></param>
        public void Backup(string fileName, string backupName) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Exposes the shared transaction to outside callers so several calls can run together. Any
        /// public method here that calls Commit or Rollback itself still ends it early.
        /// </summary>
        public void XBeginTransaction() {
            this.Transaction();
        }

        public void XCommit() {
            this.Commit();
        }

        public void XRollback() {
            this.Rollback();
        }
        
        /// <summary>
        /// Deletes every template, cluster and note row, including the COMMON template with id 0,
        /// which Open creates again the next time it runs. There is no own transaction here and
        /// image files are not removed.
        /// </summary>
        public void XClean() {
            try {
                string sql = "";

                #region 定義の削除
                sql = "delete from BlankReport";
                this.ExecuteNonQuery(sql);
                sql = "delete from BlankCluster";
                this.ExecuteNonQuery(sql);
                sql = "delete from BlankReportNote";
                this.ExecuteNonQuery(sql);
                #endregion
                
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// True when no other report with this memo value has status 0, 1 or 5. The memo is
        /// compared with the `guid` argument, and the report `thisId` is left out. Deleted reports
        /// are not filtered out.
        /// </summary>
        public bool XIsReportGroundAllEnded(string guid, int thisId)
        {
            bool ret = false;
            try
            {
                string sql = string.Format(@"
                    select
                        I_ReportId
                    from
                        Report
                    where
                            (I_ReportStatus = 0 or I_ReportStatus = 1 or I_ReportStatus = 5)
                        and I_ReportId <> {0}
                        and T_ReportMemo = '{1}'
                    limit 1
                    ", thisId, SqliteEscape.EscapeString(guid));
                ret = true;
                using(var reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        ret = false;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
            return ret;
        }

        #region BlankReport Temporary

        /// <summary>
        /// Path of the form RootDirector\BlankReportTemporary\&lt;brId&gt;.con. The id alone names
        /// the file, so saving again for the same template replaces the earlier copy.
        /// </summary>
        private string GetBlankReportTemporaryFileName(int brId) {
            return System.IO.Path.Combine(RootDirector, "BlankReportTemporary", string.Format("{0}.con", brId));
        }

        /// <summary>
        /// Writes the template and its image together through BlankReportFile to the temporary
        /// path. Failures are logged and thrown again.
        /// </summary>
        public void SaveBlankReportTemporary(BlankReport blankReport, ConMasImage image) {
            try {
                BlankReportFile file = new BlankReportFile(blankReport, image);
                string blankReportTemporaryFileName = GetBlankReportTemporaryFileName(blankReport.BrId);
                file.Save(blankReportTemporaryFileName);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        public bool ExistsBlankReportTemporary(int brId) {
            return System.IO.File.Exists(GetBlankReportTemporaryFileName(brId));
        }

        /// <summary>
        /// Reads the file written by SaveBlankReportTemporary and returns the template and image as
        /// a pair. The caller owns the image.
        /// </summary>
        public Pair<BlankReport, ConMasImage> LoadBlankReportTemporary(int brId) {
            try {
                BlankReportFile file = BlankReportFile.FromFile(GetBlankReportTemporaryFileName(brId));
                return new Pair<BlankReport, ConMasImage>(file.BlankReport, file.Image);
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// A missing file is not an error. Deletion happens only when the file exists.
        /// </summary>
        public void DeleteBlankReportTemporary(int brId) {
            string blankReportTemporaryFileName = GetBlankReportTemporaryFileName(brId);
            if(System.IO.File.Exists(blankReportTemporaryFileName))
                System.IO.File.Delete(blankReportTemporaryFileName);
        }
        #endregion

        #region locker
        /// <summary>
        /// Returns false and fills lockInfo with the time and host when a lock row exists for the
        /// template. Returns true when none exists. It also calls Rollback, which ends any
        /// transaction open on this connection.
        /// </summary>
        public bool IsLockedBlankReport(int brId, ref LockInfo lockInfo) {
            try {
                string sql = "";

                sql = string.Format(@"
                    select 
                        D_LockerTime
                        ,T_LockerHost
                    from
                        Locker
                    where
                            I_LockerTarget = {0}
                        and I_LockerTargetId = {1}
                    limit
                        1
                    ", LockerBlankReportId, brId);
                using(var reader = ExecuteReader(sql))
                {
                    if (reader.Read()) {
                        lockInfo.Id = brId;
                        lockInfo.Date = reader.GetDateTime(0);
                        lockInfo.HostName = reader.GetString(1);
                        reader.Close();
                        Rollback();
                        return false;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
            return true;
        }
        
        /// <summary>
        /// Returns true and fills lockInfo only when this machine, by Environment.MachineName,
        /// holds the lock on the template. Like the method above it calls Rollback when it finds
        /// the row.
        /// </summary>
        public bool IsLockedHostBlankReport(int brId, ref LockInfo lockInfo) {
            try {
                string sql = "";

                sql = string.Format(@"
                    select 
                        D_LockerTime
                        ,T_LockerHost
                    from
                        Locker
                    where
                            I_LockerTarget = {0}
                        and I_LockerTargetId = {1}
                        and T_LockerHost = ""{2}""
                    limit
                        1
                    ", LockerBlankReportId, brId, SqliteEscape.EscapeString(Environment.MachineName));
                using(var reader = ExecuteReader(sql))
                {
                    if (reader.Read()) {
                        lockInfo.Id = brId;
                        lockInfo.Date = reader.GetDateTime(0);
                        lockInfo.HostName = reader.GetString(1);
                        reader.Close();
                        Rollback();
                        return true;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
            return false;
        }


        /// <summary>
        /// Upgrade refuses to run while this returns true. It only reads and leaves any open
        /// transaction alone.
        /// </summary>
        public bool IsLockedAnyBlankReport() {
            try {
                string sql = "";

                sql = string.Format(@"
                    select 
                        D_LockerTime
                        ,T_LockerHost
                    from
                        Locker
                    where
                        I_LockerTarget = {0}
                    limit
                        1
                    ", LockerBlankReportId);
                using(var reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return false;
        }

        /// <summary>
        /// True when a global template lock, the row with I_LockerTargetId -1, exists.
        /// </summary>
        public bool IsLockedBlankReportGlobal() {
            try {
                string sql = "";

                sql = string.Format(@"
                    select 
                        D_LockerTime
                        ,T_LockerHost
                    from
                        Locker
                    where
                        I_LockerTargetId = -1
                    limit
                        1
                    ", LockerBlankReportId);
                using(var reader = ExecuteReader(sql)) {
                    if (reader.Read()) {
                        return true;
                    }
                }
            }
            catch (Exception e) {
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return false;
        }

        /// <summary>
        /// Returns false with lockInfo filled when the template, or the global lock, is already
        /// held. Otherwise it inserts a Locker row for this machine and commits. A lock on brId 7
        /// therefore blocks LockBlankReport(7), but not LockBlankReportGlobal, whose check with -1
        /// only finds the global row.
        /// </summary>
        public bool LockBlankReport(int brId, ref LockInfo lockInfo) {
            try {
                string sql = "";

                sql = string.Format(@"
                    select 
                        D_LockerTime
                        ,T_LockerHost
                    from
                        Locker
                    where
                            I_LockerTarget = {0}
                        and (I_LockerTargetId = {1} or I_LockerTargetId = -1)
                    limit
                        1
                    ", LockerBlankReportId, brId);
                using(var reader = ExecuteReader(sql))
                {
                    // Rollback here ends any transaction the caller had open on this connection,
                    // even though this method has not started one.
                    if (reader.Read()) {
                        lockInfo.Id = brId;
                        lockInfo.Date = reader.GetDateTime(0);
                        lockInfo.HostName = reader.GetString(1);
                        reader.Close();
                        Rollback();
                        return false;
                    }
                }
                // The check above runs before the transaction begins, so another writer can insert
                // between the check and this point.
                Transaction();

                // 0で問題なし
                int lockOwner = 0;

                sql = string.Format(@"
                    insert into Locker(                    
                        I_LockerId
                        ,I_LockerUserId
                        ,I_LockerTarget
                        ,I_LockerTargetId
                        ,D_LockerTime
                        ,T_LockerHost
                    ) values ( 
                        {0}
                        ,-1
                        ,{1}
                        ,{2}
                        ,datetime('now', 'localtime')
                        ,'{3}'
                    )
                    ", lockOwner, LockerBlankReportId, brId, SqliteEscape.EscapeString(Environment.MachineName));
                int result = this.ExecuteNonQuery(sql);
                // Zero inserted rows means no lock was taken: the transaction is rolled back and
                // false returned. Otherwise the lock row is committed at once.
                if (result == 0) {
                    Rollback();
                    return false;
                }
                else {
                    Commit();
                }
            }
            catch (Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }

            return true;
        }

        /// <summary>
        /// The global lock is the template lock with id -1, the same value the lock queries match
        /// as "global".
        /// </summary>
        public bool LockBlankReportGlobal(ref LockInfo lockInfo) {
            return LockBlankReport(-1, ref lockInfo);
        }

        /// <summary>
        /// Removes the template's lock rows from every host. The delete runs without its own BEGIN,
        /// and the Commit after it ends whatever transaction is open on this connection.
        /// </summary>
        public void UnlockBlankReport(int brId) {
            try {
                string sql = "";

                sql = string.Format(@"
                    delete from
                        Locker
                    where
                            I_LockerTarget = {0}
                        and I_LockerTargetId = {1}
                    ", LockerBlankReportId, brId);
                this.ExecuteNonQuery(sql);
                
                Commit();
            }
            catch (Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Like UnlockBlankReport, but removes only rows held by this machine, matched on
        /// Environment.MachineName.
        /// </summary>
        public void UnlockHostBlankReport(int brId) {
            try {
                string sql = "";

                sql = string.Format(@"
                    delete from
                        Locker
                    where
                            I_LockerTarget = {0}
                        and I_LockerTargetId = {1}
                        and T_LockerHost = ""{2}""
                    ", LockerBlankReportId, brId, SqliteEscape.EscapeString(Environment.MachineName));
                this.ExecuteNonQuery(sql);

                Commit();
            }
            catch (Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }

        /// <summary>
        /// Releases the lock taken by LockBlankReportGlobal. InsertOrUpdateBlankReport calls it
        /// from its finally block.
        /// </summary>
        public void UnlockBlankReportGlobal() {
            UnlockBlankReport(-1);
        }

        /// <summary>
        /// Removes every template lock of every host, the global one included, in its own
        /// transaction.
        /// </summary>
        public void UnlockAllBlankReport() {
            try {
                string sql = "";

                sql = string.Format(@"delete from Locker where I_LockerTarget={0}", LockerBlankReportId);
                Transaction();
                this.ExecuteNonQuery(sql);
                
                Commit();
            }
            catch (Exception e) {
                Rollback();
                Log.Exception(ImageDb.Section, e);
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// Closing the connection makes SQLite drop any transaction still open. `sqlite` is not set
        /// to null, so Opened still reports true afterwards.
        /// </summary>
        public void Dispose() {
            if (this.sqlite != null) {
                this.sqlite.Close();
                this.sqlite.Dispose();
            }
            if (this.processor != null)
                this.processor.Dispose();
        }

    }
}
