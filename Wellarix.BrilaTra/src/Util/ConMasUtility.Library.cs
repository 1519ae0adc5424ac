using System;
using System.Data.Common;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// FreeDraw ライセンスを持つかを判定します。
        /// ライセンスに FreeDraw があり期限内で、ユーザーの irfd_enable が 1 のとき true。ライセンスが無い(読めない)ときは false。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        public bool HasFreeDrawLicence(string userId)
        {
            LicenseManager license = ReadLicense();
            if (license == null || !license.FreeDraw || IsExpired(license.FreeDrawExpireDate)) return false;

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT irfd_enable FROM mst_user WHERE user_id = :user_id";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                object value = command.ExecuteScalar();
                return value != null && value != DBNull.Value && Convert.ToInt32(value) == 1;
            }
        }

        /// <summary>
        /// FreeDraw(フルオプション無し)ライセンスを持つかを判定します。ライセンスが無い(読めない)ときは false。
        /// </summary>
        public bool HasFreeDrawOnlyLicence()
        {
            LicenseManager license = ReadLicense();
            return license != null && license.FreeDrawOnly && !IsExpired(license.FreeDrawOnlyExpire);
        }

        /// <summary>
        /// ライセンスを読み込みます。無い、または読めないときは null。
        /// </summary>
        private static LicenseManager ReadLicense()
        {
            try
            {
                return LicenseManager.ExistsLisence() ? new LicenseManager() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool IsExpired(DateTime? expireDate)
        {
            return expireDate.HasValue && expireDate.Value < DateTime.Today;
        }
    }
}
