/*
 * Reads and writes rows of the mst_google_credential table and maps each row to an
 * MstGoogleCredential and back. The credential, token and oauth_tmp_key columns go through
 * EncryptString on the way in and DecryptString on the way out, using the one shared key field.
 * Empty values are stored as NULL and read back as empty strings. Methods taking a
 * ConnectionManager open its connection if needed, build their own command, and where an overload
 * exists hand that command to the overload taking a DbCommand. The DbCommand overloads reset
 * CommandText and Parameters on every call, so one command can run several statements in turn.
 * UpsertAndToggleEnable combines these: it loads all rows, inserts or updates the row of the given
 * type, then marks every other row disabled.
 */
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;


namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// Data Mapper for mst_google_credential table.
    /// </summary>
    public static class MstGoogleCredentialManager
    {
        #region Private Static Fields

        /// <summary>
        /// Shared by every EncryptString and DecryptString call in this class, so a row written by
        /// Insert, Update or UpdateOAuthToken can only be read back with this same value.
        /// </summary>
        private static readonly string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Allow-list for ClearOAuthToken: only these three fixed names can reach its interpolated
        /// SQL text, and any other requested name is dropped.
        /// </summary>
        private static readonly string[] clearableColumnNames = { "credential", "token", "oauth_tmp_key" };

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects hopefully the only record of enabled MstGoogleCredential
        /// </summary>
        /// <returns>Instance of MstGoogleCredential</returns>
        /// <param name="cm">Connection manager</param>
        public static MstGoogleCredential SelectEnableCredential(ConnectionManager cm)
        {
            // Stays null when no row is enabled, or when mapping the first row throws and the
            // exception is logged.
            MstGoogleCredential result = null;

            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();

                // The connection belongs to cm and may already be open from an earlier call. It is
                // opened here only when needed, and this method never closes it.
                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }

                command.CommandText = @"
                    SELECT
                      credential_id
                      , credential_type
                      , credential
                      , token
                      , oauth_tmp_key
                      , enabled
                      , sys_regist_term
                      , sys_regist_user
                      , sys_regist_time
                      , sys_update_term
                      , sys_update_user
                      , sys_update_time
                    FROM mst_google_credential
                    WHERE enabled = 1";

                command.Parameters.Clear();

                // Only the first table of the returned DataSet, the result of this single SELECT,
                // is read.
                using (var dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // If several rows have enabled = 1, only the first row returned is mapped and
                    // the rest are ignored.
                    if (dt.Rows.Count > 0)
                    {
                        // The direct (string) and (DateTime?) casts throw InvalidCastException
                        // when an audit column holds NULL. Any exception from those casts or from
                        // DecryptString is caught here, logged, and turned into a null result
                        // instead of being thrown.
                        try {
                            // credential_type and enabled are converted through their text form
                            // with int.Parse, not by a direct unboxing cast. enabled is true only
                            // for exactly 1, so 0 and 2 both give false. NULL in any of the three
                            // secret columns becomes string.Empty.
                            result = new MstGoogleCredential
                            {
                                CredentialId = (int)dt.Rows[0]["credential_id"],
                                CredentialType = (GoogleCredentialType)int.Parse(dt.Rows[0]["credential_type"].ToString()),
                                Credential = dt.Rows[0]["credential"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dt.Rows[0]["credential"], encryptionKey) : string.Empty,
                                Token = dt.Rows[0]["token"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dt.Rows[0]["token"], encryptionKey) : string.Empty,
                                OauthTmpKey = dt.Rows[0]["oauth_tmp_key"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dt.Rows[0]["oauth_tmp_key"], encryptionKey) : string.Empty,
                                Enabled = int.Parse(dt.Rows[0]["enabled"].ToString()) == 1,
                                SysRegistTerm = (string)dt.Rows[0]["sys_regist_term"],
                                SysRegistUser = (string)dt.Rows[0]["sys_regist_user"],
                                SysRegistTime = (System.DateTime?)dt.Rows[0]["sys_regist_time"],
                                SysUpdateTerm = (string)dt.Rows[0]["sys_update_term"],
                                SysUpdateUser = (string)dt.Rows[0]["sys_update_user"],
                                SysUpdateTime = (System.DateTime?)dt.Rows[0]["sys_update_time"],
                            };
                        }
                        catch (Exception ex)
                        {
                            Global.logger.Error("select record from mst_google_credential failed.", ex);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Selects MstGoogleCredential by a given command.
        /// </summary>
        /// <returns>Enumerable of MstGoogleCredential</returns>
        /// <param name="command">Command.</param>
        public static IEnumerable<MstGoogleCredential> SelectAll(DbCommand command)
        {
            // As an iterator, this method runs nothing until the result is enumerated, and the SQL
            // then runs on the command as it is at that moment. Callers that reuse the command for
            // other statements must materialise the rows first, as UpsertAndToggleEnable does with
            // ToList.
            command.CommandText = @"
                    SELECT
                      credential_id
                      , credential_type
                      , credential
                      , token
                      , oauth_tmp_key
                      , enabled
                      , sys_regist_term
                      , sys_regist_user
                      , sys_regist_time
                      , sys_update_term
                      , sys_update_user
                      , sys_update_time
                    FROM mst_google_credential";

            // Cleared so that parameters left on a reused command by an earlier statement are not
            // sent with this parameterless query.
            command.Parameters.Clear();

            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                // Unlike SelectEnableCredential there is no try/catch here, so an exception from a
                // cast or from DecryptString reaches the caller and ends the enumeration.
                foreach (DataRow dr in dt.Rows)
                {
                    yield return new MstGoogleCredential
                    {
                        CredentialId = (int)dr["credential_id"],
                        CredentialType = (GoogleCredentialType)int.Parse(dr["credential_type"].ToString()),
                        Credential = dr["credential"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dr["credential"], encryptionKey) : string.Empty,
                        Token = dr["token"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dr["token"], encryptionKey) : string.Empty,
                        OauthTmpKey = dr["oauth_tmp_key"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dr["oauth_tmp_key"], encryptionKey) : string.Empty,
                        Enabled = int.Parse(dr["enabled"].ToString()) == 1,
                        SysRegistTerm = (string)dr["sys_regist_term"],
                        SysRegistUser = (string)dr["sys_regist_user"],
                        SysRegistTime = (DateTime?)dr["sys_regist_time"],
                        SysUpdateTerm = (string)dr["sys_update_term"],
                        SysUpdateUser = (string)dr["sys_update_user"],
                        SysUpdateTime = (DateTime?)dr["sys_update_time"],
                    };
                }
            }
        }

        /// <summary>
        /// Selects MstGoogleCredential
        /// </summary>
        /// <returns><c>Instance of MstGoogleCredential</c>.</returns>
        /// <param name="cm">Connection manager.</param>
        /// <param name="credentialType">Credential type.</param>
        public static MstGoogleCredential SelectByCredentialType(ConnectionManager cm, GoogleCredentialType credentialType)
        {
            // Creates and disposes its own command but leaves the connection to cm, opening it
            // only when it is not already open.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();

                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }

                // Returned from inside the using block, so the command is disposed only after the
                // overload has built its result.
                return SelectByCredentialType(command, credentialType);
            }
        }

        /// <summary>
        /// Selects MstGoogleCredential by credentialType.
        /// </summary>
        /// <returns>Instance of MstGoogleCredential</returns>
        /// <param name="command">Command.</param>
        /// <param name="credentialType">Credential type.</param>
        public static MstGoogleCredential SelectByCredentialType(DbCommand command, GoogleCredentialType credentialType)
        {
            // Stays null when no row has the requested type.
            MstGoogleCredential result = null;
            
            command.CommandText = @"
                    SELECT
                      credential_id
                      , credential_type
                      , credential
                      , token
                      , oauth_tmp_key
                      , enabled
                      , sys_regist_term
                      , sys_regist_user
                      , sys_regist_time
                      , sys_update_term
                      , sys_update_user
                      , sys_update_time
                    FROM mst_google_credential
                    WHERE credential_type = :credential_type";

            command.Parameters.Clear();
            // Added after Clear so that a command reused from an earlier statement carries only
            // this one parameter, bound to :credential_type.
            command.Parameters.Add(DbFactory.CreateParameter("credential_type", credentialType));

            using (var dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                // If more than one row has this type, the first row returned is used and no error
                // is raised. Cast or decrypt exceptions reach the caller.
                if (dt.Rows.Count > 0)
                {
                    result = new MstGoogleCredential
                    {
                        CredentialId = (int)dt.Rows[0]["credential_id"],
                        CredentialType = (GoogleCredentialType)int.Parse(dt.Rows[0]["credential_type"].ToString()),
                        Credential = dt.Rows[0]["credential"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dt.Rows[0]["credential"], encryptionKey) : string.Empty,
                        Token = dt.Rows[0]["token"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dt.Rows[0]["token"], encryptionKey) : string.Empty,
                        OauthTmpKey = dt.Rows[0]["oauth_tmp_key"] != DBNull.Value ? Wellarix.Standard.Util.Utility.DecryptString((string)dt.Rows[0]["oauth_tmp_key"], encryptionKey) : string.Empty,
                        Enabled = int.Parse(dt.Rows[0]["enabled"].ToString()) == 1,
                        SysRegistTerm = (string)dt.Rows[0]["sys_regist_term"],
                        SysRegistUser = (string)dt.Rows[0]["sys_regist_user"],
                        SysRegistTime = (DateTime?)dt.Rows[0]["sys_regist_time"],
                        SysUpdateTerm = (string)dt.Rows[0]["sys_update_term"],
                        SysUpdateUser = (string)dt.Rows[0]["sys_update_user"],
                        SysUpdateTime = (DateTime?)dt.Rows[0]["sys_update_time"],
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Writes either the token or the temporary OAuth key, never both, to every row whose
        /// credential_type is 1, and returns the number of rows affected. A non-empty Token selects
        /// the token column. Otherwise oauth_tmp_key is written: encrypted when OauthTmpKey is
        /// non-empty, NULL when it is empty. Example: Token "abc" gives SET token = :token; Token
        /// "" with OauthTmpKey "" sets oauth_tmp_key to NULL. The CredentialType of the argument
        /// plays no part in the WHERE clause.
        /// </summary>
        public static int UpdateOAuthToken(ConnectionManager cm, MstGoogleCredential mstGoogleCredential)
        {
            int result = 0;

            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                // The SET column is chosen by the same IsNullOrEmpty(Token) test as the parameter
                // branch below. The two tests must stay in step, or the placeholder in the SQL
                // will have no bound value.
                command.CommandText = $@"
                        UPDATE mst_google_credential SET
                            { (!string.IsNullOrEmpty(mstGoogleCredential.Token) ? "token = :token" : "oauth_tmp_key = :oauth_tmp_key")}
                          , sys_update_term = :sys_update_term
                          , sys_update_user = :sys_update_user
                          , sys_update_time = :sys_update_time
                        WHERE credential_type = 1";
                command.Parameters.Clear();

                if (!string.IsNullOrEmpty(mstGoogleCredential.Token))
                {
                    command.Parameters.Add(DbFactory.CreateParameter("token", !string.IsNullOrEmpty(mstGoogleCredential.Token) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.Token, encryptionKey) : null));
                }
                else
                {
                    command.Parameters.Add(DbFactory.CreateParameter("oauth_tmp_key", !string.IsNullOrEmpty(mstGoogleCredential.OauthTmpKey) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.OauthTmpKey, encryptionKey) : null));
                }

                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", mstGoogleCredential.SysUpdateTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", mstGoogleCredential.SysUpdateUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", mstGoogleCredential.SysUpdateTime));

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        /// Sets to NULL each requested column that appears in clearableColumnNames, on rows with
        /// credential_type 1, stamps the sys_update_* columns from mstGoogleCredential, and returns
        /// the number of rows affected. Example: ["token", "oauth_tmp_key", "enabled"] gives "token
        /// = null, oauth_tmp_key = null", and enabled is dropped. Callers must pass at least one
        /// allowed name, because the fixed update columns follow that list after a comma.
        /// </summary>
        public static int ClearOAuthToken(ConnectionManager cm, MstGoogleCredential mstGoogleCredential, List<string> columnNames)
        {
            int result = 0;

            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            using (DbCommand command = DbFactory.CreateCommand())
            {
                // Filtering against the allow-list before joining means only the three fixed names
                // are ever interpolated into the SQL. The order of columnNames is kept.
                var paramsString = string.Join(", ", columnNames.Where(c => clearableColumnNames.Contains(c)).Select(c => c + " = null"));

                command.Connection = cm.GetConnection();
                command.CommandText = $@"
                        UPDATE mst_google_credential SET
                            {paramsString}
                          , sys_update_term = :sys_update_term
                          , sys_update_user = :sys_update_user
                          , sys_update_time = :sys_update_time
                        WHERE credential_type = 1";
                command.Parameters.Clear();

                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", mstGoogleCredential.SysUpdateTerm));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", mstGoogleCredential.SysUpdateUser));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", mstGoogleCredential.SysUpdateTime));

                result = command.ExecuteNonQuery();
            }

            return result;
        }

        /// <summary>
        /// Loads every row, then inserts the given credential if no row has its CredentialType.
        /// Otherwise it copies that row's CredentialId onto the credential and updates it. Finally
        /// it sets Enabled to false on every other row, using the caller's update stamp. The return
        /// value counts only the insert or update, not the disabled rows. The given record is
        /// written with whatever Enabled value it already holds.
        /// </summary>
        public static int UpsertAndToggleEnable(ConnectionManager cm, MstGoogleCredential mstGoogleCredential)
        {
            int result = 0;

            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            // Begun on cm's connection. If anything throws before Commit, the transaction is
            // disposed without being committed.
            using (var transaction = cm.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    // ToList runs the deferred SelectAll query now, before Insert and Update
                    // overwrite CommandText and Parameters on this same command.
                    var currentRecords = SelectAll(command).ToList();
                    // SingleOrDefault throws InvalidOperationException if two rows share the type,
                    // which aborts the upsert before any write.
                    var existing = currentRecords.SingleOrDefault(m => m.CredentialType == mstGoogleCredential.CredentialType);

                    if (existing == null)
                    {
                        result = Insert(command, mstGoogleCredential);
                    }
                    else
                    {
                        // Changes the caller's object so that the WHERE credential_id clause in
                        // Update matches the existing row.
                        mstGoogleCredential.CredentialId = existing.CredentialId;
                        result = Update(command, mstGoogleCredential);
                    }

                    // After an insert, every previously loaded row is disabled; after an update,
                    // every row except the updated one. Example: with rows of types 0 and 1 and an
                    // incoming type of 1, row 1 is updated and row 0 is disabled.
                    var records = existing != null ? currentRecords.Where(m => m.CredentialId != existing.CredentialId) : currentRecords;

                    foreach (var record in records)
                    {
                        record.Enabled = false;
                        record.SysUpdateTerm = mstGoogleCredential.SysUpdateTerm;
                        record.SysUpdateUser = mstGoogleCredential.SysUpdateUser;
                        record.SysUpdateTime = mstGoogleCredential.SysUpdateTime;
                        // Update rewrites every column from the loaded record, so the decrypted
                        // secrets are encrypted again and written back. Only enabled and the
                        // update stamp change, and secrets that were read as empty are stored as
                        // NULL again.
                        Update(command, record);
                    }

                    // Commit is reached only when every write above has completed without
                    // throwing.
                    transaction.Commit();
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts a given Mst_Google_Credential.
        /// </summary>
        /// <returns>Number of Record inserted.</returns>
        /// <param name="command">Command.</param>
        /// <param name="mstGoogleCredential">Instance of Mst_Google_Credential to be inserted.</param>
        public static int Insert(DbCommand command, MstGoogleCredential mstGoogleCredential)
        {
            // Writes all twelve columns, including both audit pairs. Secrets are encrypted, empty
            // secrets are stored as NULL, and Enabled is stored as 1 or 0.
            command.CommandText = @"
                INSERT INTO mst_google_credential (
                    credential_id
                  , credential_type
                  , credential
                  , token
                  , oauth_tmp_key
                  , enabled
                  , sys_regist_term
                  , sys_regist_user
                  , sys_regist_time
                  , sys_update_term
                  , sys_update_user
                  , sys_update_time
                 ) VALUES (
                    :credential_id
                  , :credential_type
                  , :credential
                  , :token
                  , :oauth_tmp_key
                  , :enabled
                  , :sys_regist_term
                  , :sys_regist_user
                  , :sys_regist_time
                  , :sys_update_term
                  , :sys_update_user
                  , :sys_update_time
                )";

            command.Parameters.Clear();
            // credential_id is not taken from CredentialId; it is derived from CredentialType plus
            // one, so a type with value 1 gets id 2. Any CredentialId set by the caller is ignored
            // here.
            command.Parameters.Add(DbFactory.CreateParameter("credential_id", mstGoogleCredential.CredentialType + 1));
            command.Parameters.Add(DbFactory.CreateParameter("credential_type", mstGoogleCredential.CredentialType));
            command.Parameters.Add(DbFactory.CreateParameter("credential", !string.IsNullOrEmpty(mstGoogleCredential.Credential) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.Credential, encryptionKey) : null));
            command.Parameters.Add(DbFactory.CreateParameter("token", !string.IsNullOrEmpty(mstGoogleCredential.Token) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.Token, encryptionKey) : null));
            command.Parameters.Add(DbFactory.CreateParameter("oauth_tmp_key", !string.IsNullOrEmpty(mstGoogleCredential.OauthTmpKey) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.OauthTmpKey, encryptionKey) : null));
            command.Parameters.Add(DbFactory.CreateParameter("enabled", mstGoogleCredential.Enabled ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", mstGoogleCredential.SysRegistTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", mstGoogleCredential.SysRegistUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", mstGoogleCredential.SysRegistTime));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", mstGoogleCredential.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", mstGoogleCredential.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", mstGoogleCredential.SysUpdateTime));

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Updates a given Mst_Google_Credential
        /// </summary>
        /// <returns>Number of record updated.</returns>
        /// <param name="command">Command</param>
        /// <param name="mstGoogleCredential">Instance of Mst_Google_Credential to be updated.</param>
        public static int Update(DbCommand command, MstGoogleCredential mstGoogleCredential)
        {
            // Matches on credential_id alone and can change credential_type. The sys_regist_*
            // columns keep their stored values. Returns the number of rows affected, which is 0
            // when no row has that id.
            command.CommandText = @"
                UPDATE mst_google_credential SET                    
                    credential_type = :credential_type
                  , credential = :credential
                  , token = :token
                  , oauth_tmp_key = :oauth_tmp_key
                  , enabled = :enabled
                  , sys_update_term = :sys_update_term
                  , sys_update_user = :sys_update_user
                  , sys_update_time = :sys_update_time
                WHERE credential_id = :credential_id";

            // Cleared because the same command may come straight from SelectAll or Insert inside
            // UpsertAndToggleEnable, still carrying their parameters.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("credential_id", mstGoogleCredential.CredentialId));
            command.Parameters.Add(DbFactory.CreateParameter("credential_type", mstGoogleCredential.CredentialType));
            command.Parameters.Add(DbFactory.CreateParameter("credential", !string.IsNullOrEmpty(mstGoogleCredential.Credential) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.Credential, encryptionKey) : null));
            command.Parameters.Add(DbFactory.CreateParameter("token", !string.IsNullOrEmpty(mstGoogleCredential.Token) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.Token, encryptionKey) : null));
            command.Parameters.Add(DbFactory.CreateParameter("oauth_tmp_key", !string.IsNullOrEmpty(mstGoogleCredential.OauthTmpKey) ? Wellarix.Standard.Util.Utility.EncryptString(mstGoogleCredential.OauthTmpKey, encryptionKey) : null));
            command.Parameters.Add(DbFactory.CreateParameter("enabled", mstGoogleCredential.Enabled ? 1 : 0));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", mstGoogleCredential.SysUpdateTerm));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", mstGoogleCredential.SysUpdateUser));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", mstGoogleCredential.SysUpdateTime));

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Updates a given Mst_Google_Credential
        /// </summary>
        /// <returns>Number of record updated.</returns>
        /// <param name="cm">Connection manager.</param>
        /// <param name="mstGoogleCredential">Instance of Mst_Google_Credential to be updated.</param>

        public static int Update(ConnectionManager cm, MstGoogleCredential mstGoogleCredential)
        {
            // Same pattern as SelectByCredentialType: the command is owned and disposed here,
            // while the connection stays with cm.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();

                if (command.Connection.State != ConnectionState.Open)
                {
                    command.Connection.Open();
                }

                // The connection is left open after the update so that cm can reuse it for later
                // calls.
                return Update(command, mstGoogleCredential);
            }
        }
        #endregion
    }
}
