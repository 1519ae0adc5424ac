/*
 * Carries the current license, a newly uploaded license and a flag recording whether a file was
 * uploaded; all three are plain settable properties.
 */
using System;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models
{
    [Serializable]
    public class UploadLicenseModel : SystemModel
    {
        /// <summary>現在のライセンスファイルの情報です。 </summary>
        public License CurrentLicenseInfo { get; set; }

        /// <summary>アップロードされたライセンスファイルの情報です。 </summary>
        public License UploadLicenseInfo { get; set; }

        /// <summary>ライセンスファイルがアップロードされたかどうかの値です。 </summary>
        public bool FileHasUploaded { get; set; }
    }
}
