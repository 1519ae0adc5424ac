/*
 * Adds nothing to LogExternalOutputModel; it gives this upload log screen its own model type while
 * sharing every field.
 */
using System;

namespace ConMasManager.Models
{
    [Serializable]
    public class LogBim360UploadModel : LogExternalOutputModel
    {
        //継承のみ
    }
}
