/*
 * Base for library API endpoints that forwards the request, connection manager and auth manager to
 * Api, and holds a request-parameter base with option enums and a licence validator. Each failed
 * CheckLicene call adds a remark, and Result turns any remark into error code 11050, so checks
 * must run before Result.
 */
using Wellarix.BrilaTra.API.Validation;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using System.Linq;
using System.Web;

namespace Wellarix.BrilaTra.API.Biz.Library
{
    public abstract class LibraryAPIBase : Api
    {
        protected LibraryAPIBase(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
        }

        protected abstract class LibraryRequestParameters : APIRequestParameters
        {
            public static readonly char LabelHierarchySeparator = '/';

            public enum DocumentTypeOptions { Common, Report, Image }
            public enum EditReferStatusOptions { InEditing = 1, Completed = 4 }
            public enum ManualDownloadOptions { Disable = 0, Enable = 1 }
            public enum MobileSaveOptions { Disable = 0, Enable = 1 }
            /// <summary>
            /// FD has no explicit value, so it follows URL and equals 2.
            /// </summary>
            public enum StorageModeOptions { File = 0, URL = 1, FD }
            public enum UseInOtherAppOptions { Disable = 0, Enable = 1 }

            public LibraryRequestParameters(HttpRequest request) : base(request)
            {
            }
        }

        protected class IrfdLicenceValidator : Validator
        {
            private readonly ConnectionManager connectionManager;

            public IrfdLicenceValidator(ConnectionManager connectionManager)
            {
                this.connectionManager = connectionManager;
                errorName = "i-Repo FreeDraw Licence Error";
            }

            public override ValidationResult Result()
            {
                // Recomputed from the remark list on every call, so one failed check among several
                // still gives 11050, and no remarks give 0.
                errorCode = errorRemarks.Any() ? 11050 : 0;
                return base.Result();
            }

            public bool CheckLicene(string userId)
            {
                ConMasUtility conMasUtility = new ConMasUtility(connectionManager);

                // Fails only when both checks are false; passing either one is enough.
                if (!conMasUtility.HasFreeDrawLicence(userId) && !conMasUtility.HasFreeDrawOnlyLicence())
                {
                    // Each failed call appends another copy of errorName.
                    errorRemarks.Add(errorName);
                    return false;
                }
                else return true;
            }
        }
    }
}
