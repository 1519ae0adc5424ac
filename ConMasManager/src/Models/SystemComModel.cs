/*
 * Models for the system-common settings screens: the index model holds the list of mst_common
 * rows, the selected com_key and its dropdown, plus two static lists that other code reads. One
 * list says which key/name pairs to hide, and the other says which keys are allowed in
 * free-drawing-only mode. The edit model wraps a single mst_common row and checks it through
 * IValidatableObject. When the license reports FreeDrawOnly, it rejects any com_key not in the
 * index model's FreeDrawOnlyKeys, so that list drives both screens.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace ConMasManager.Models
{
    [Serializable]
    public class SystemComIndexModel : SystemModel
    {
        /// <summary>
        /// The rows shown in the list; the model does not create it, so it is null until the caller
        /// assigns it.
        /// </summary>
        public List<mst_common> mst_commons { get; set; }
        public string com_key { get; set; }
        /// <summary>
        /// Left null by the model, like mst_commons, until the caller fills it.
        /// </summary>
        public SelectListEx comKeyList { get; set; }

        /// <summary>
        /// 一覧から除外するキー/名前（複数のKeyAndName構造体指定可）
        /// </summary>
        public static readonly KeyAndName[] HiddenKeyNames = new KeyAndName[]
        {
            new KeyAndName { Key = "CLOUD_SETTING" },
            new KeyAndName { Name = "PASSWORD_ENCRYPTION" },
            new KeyAndName { Key = "LIBRARY", Name = "FILE_LOCATION" },
            new KeyAndName { Key = "SYSTEM", Name = "LICENSE_UPLOADING_IS_ENABLED" },
            new KeyAndName { Key = "CSV_DOWNLOAD_SETTING", Name = "LIMIT_OF_DOWNLOAD_COUNT" },
            new KeyAndName { Key = "CONMAS_FUNCTION", Name = "INPUTREPORT_LABEL_INIT_LOAD" },
            new KeyAndName { Key = "CONMAS_FUNCTION", Name = "INPUTREPORT_LABEL_ALL_DISPLAY" },
            new KeyAndName { Key = "CUSTOM_MASTER", Name = "SYNC_TERMINAL_LIMIT" },
            new KeyAndName { Key = "CUSTOM_MASTER", Name = "SYNC_LIMIT_TIME" },
            new KeyAndName { Key = "LOGIN_SETTING", Name = "ENABLE_MEID" },
        };
        /// <summary>
        /// フリー帳票メイン稼働時に利用可能なキー（データアップロードプログラム動作時）
        /// </summary>
        public static readonly List<string> FreeDrawOnlyKeys = new List<string>
        {
            "LIBRARY", "LOG_SETTING", "PASSWORD_SETTING", "TERMINAL_SETTING"
        };
    }

    [Serializable]
    public class SystemComEditModel : SystemModel, IValidatableObject
    {
        public mst_common mst_common { get; set; }

        public SystemComEditModel()
            : base()
        {
            // Created here so a freshly built edit model never starts with a null row for Validate
            // to read.
            mst_common = new mst_common();
        }

        public IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> Validate(ValidationContext validationContext)
        {
            // The license is read inside Validate itself instead of being stored on the model.
            License licence = new License();
            if (licence.LicenseBase.FreeDrawOnly)
            {
                // An empty or null key produces no error here, so a missing key passes this check.
                if (!string.IsNullOrEmpty(mst_common.com_key))
                {
                    // List<string>.Contains compares ordinally and case-sensitively, so "LIBRARY"
                    // passes but "library" is rejected.
                    if (!(SystemComIndexModel.FreeDrawOnlyKeys.Contains(mst_common.com_key)))
                    {
                        // The member name "mst_common.com_key" attaches the message to that bound
                        // field instead of to the model as a whole.
                        yield return new ValidationResult(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageNotAllowedSetting, new[] { "mst_common.com_key" });
                    }
                }
            }
        }
    }

    /// <summary>
    /// システム共通マスタの除外キー/名前指定用構造
    /// </summary>
    [Serializable]
    public class KeyAndName
    {
        /// <summary>
        /// Either field may be left null, as several HiddenKeyNames entries set only Key or only
        /// Name.
        /// </summary>
        public string Key;
        public string Name;
    }
}
