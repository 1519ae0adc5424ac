/*
 * Resolves system-wide settings: the locale in use, the culture built from it, a user's group IDs
 * and a user's display name. Locale and CultureInfo are lazy per instance and cache their first
 * result. Because CultureInfo depends on Locale, both reflect the database and the current culture
 * as they were at the first read. The static methods query through the ConnectionManager passed to
 * them.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace Wellarix.BrilaTra.API.Utility
{
    /// <summary>
    /// システムのユーティリティです。
    /// </summary>
    public class SystemUtil
    {
        private readonly ConnectionManager connectionManager;
        /// <summary>
        /// Stays null until Locale is first read, and the cached value is never refreshed for this
        /// instance.
        /// </summary>
        private string locale;
        private CultureInfo cultureInfo;

        /// <summary>
        /// システム取得のためのユーティリティクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="connectionManager"></param>
        public SystemUtil(ConnectionManager connectionManager)
        {
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// ロケール文字列です。
        /// </summary>
        public string Locale
        {
            get
            {
                if (locale == null)
                {
                    locale = GetLocale(connectionManager);
                }
                return locale;
            }
        }

        /// <summary>
        /// カルチャー情報です。
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                if (cultureInfo == null)
                {
                    // GetCultureInfo throws CultureNotFoundException if the locale string names no
                    // known culture.
                    cultureInfo = CultureInfo.GetCultureInfo(Locale);
                }
                return cultureInfo;
            }
        }

        /// <summary>
        /// 所属グループの情報を取得します。
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="userId"></param>
        public static IEnumerable<int> GetAffiliationIds(ConnectionManager connectionManager, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = @"
                    SELECT group_id
                      FROM mst_group_affiation
                     WHERE user_id = :user_id
                ";
                // The user ID is bound as the :user_id parameter rather than being concatenated
                // into the SQL text.
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                return MstGroupAffiationManager.Select(command).Select(g => g.GroupId);
            }
        }

        /// <summary>
        /// ロケール文字列を取得します。
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <returns></returns>
        public static string GetLocale(ConnectionManager connectionManager)
        {
            // デフォルトでは英語表記を打ち返す
            string defLocale = ConfigurationManager.AppSettings["DefaultCulcure"] ?? "en-US";

            // mst_common.com_key='LOCALE'からコード種別を取得し、ロケールが存在すればそれを返す
            string currentLocale = CultureInfo.CurrentCulture.Name;
            // Only com_value is selected, and the current culture name must equal one of those
            // values exactly, with case-sensitive comparison. With current culture "ja-JP" and
            // rows "ja-JP" and "en-US", the result is "ja-JP". If only "en-US" is listed, the
            // configured default is returned.
            IEnumerable<MstCommon> MstCommonRecords = MstCommonManager.SelectByKey(connectionManager, "LOCALE", new[] { "com_value" });
            var locales = MstCommonRecords.Select(record => record.ComValue);

            return locales.Contains(currentLocale) ? currentLocale : defLocale;
        }

        /// <summary>
        /// ユーザ名を取得します。
        /// </summary>
        /// <param name="connectionManager"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static string GetUserName(ConnectionManager connectionManager, string userId)
        {
            MstUser user = MstUserManager.Select(connectionManager, userId, new[] { MstUserManager.FieldName.UserName });
            // An unknown user ID falls back to the ID itself, so the result is the raw ID rather
            // than null.
            if (user == null) return userId;
            return user.UserName;
        }
    }
}
