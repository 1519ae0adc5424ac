using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System.Data;

namespace ConMasManager.Models {
    [Serializable]
    public class LogOnModel {

        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "errorMessage")]
        [Display(ResourceType = typeof(IRResource), Name = "userLabel")]
        public string UserName { get; set; }

        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "errorMessage")]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(IRResource), Name = "passwordLabel")]
        public string Password { get; set; }

    }
}

namespace ConMasManager.Models {
    [Serializable]
    public class PasswordChangeModel {
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "errorMessage")]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(IRResource), Name = "passwordLabel")]
        public string OldPassword { get; set; }

        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "errorMessage")]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(IRResource), Name = "passwordLabel")]
        public string NewPassword1 { get; set; }

        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "errorMessage")]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(IRResource), Name = "passwordLabel")]
        public string NewPassword2 { get; set; }

        public string ControllerName { get; set; }

        public string ActionName { get; set; }

        public bool IsPasswordChange { get; set; }

        public bool IsSave { get; set; }

        public string IsSaveString { get; set; }

        /// <summary>
        /// 指定したモデルかどうか確認する
        /// </summary>
        /// <param name="modelState"></param>
        /// <returns></returns>
        public bool IsValid(ConnectionManager connectionManager, string userId, ConMasUtility conmasUtil, ModelStateDictionary modelState, UserPasswordStrengthBiz upcBiz) {
            bool IsValid = true;

            using (DataTable dataTable = conmasUtil.GetUser(userId, false)) {
                if (dataTable.Rows.Count > 0) {
                    string oldPassworlTemp = ConMasUtility.GetUserPassDecryption(connectionManager, userId, dataTable.Rows[0]["password"].ToString());
                    if (oldPassworlTemp != this.OldPassword) {
                        modelState.AddModelError("OldPassword", IRResource.CurrentPasswordError);
                        IsValid = false;
                    }
                }
            }
            if (this.NewPassword1 != this.NewPassword2) {
                modelState.AddModelError("NewPassword1", IRResource.NewPasswordError);
                IsValid = false;
            }

            upcBiz.CheckPasswordStrength(userId, this.NewPassword1,this.OldPassword);

            if (upcBiz.IsMixedCase != "1"
                && upcBiz.IsNumbers != "1"
                && upcBiz.IsSymbols != "1"
                && upcBiz.IsLength != "1"
                && upcBiz.IsAllowSame != "1"
                && !(upcBiz.IsSimilar == "1")
                ) {
                // ok
            } else {
                if (upcBiz.IsMixedCase == "1") modelState.AddModelError("NewPassword1", IRResource.IncludeMixedCaseError);
                if (upcBiz.IsNumbers == "1") modelState.AddModelError("NewPassword1", IRResource.IncludeNumbersError);
                if (upcBiz.IsSymbols == "1") modelState.AddModelError("NewPassword1", IRResource.IncludeSymbolsError);
                if (upcBiz.IsLength == "1") modelState.AddModelError("NewPassword1", string.Format(IRResource.PasswordLengthError, upcBiz._pLength));
                if (upcBiz.IsAllowSame == "1") modelState.AddModelError("NewPassword1", IRResource.AllowSamePasswordError);
                if (upcBiz.IsSimilar == "1") {
                    modelState.AddModelError("NewPassword1", IRResource.SimilarPasswordError);
                    if (upcBiz.SimilarityType == "1") {
                        modelState.AddModelError("error_detail", IRResource.SimilarPasswordErrorMsg1);
                    } else if (upcBiz.SimilarityType == "2") {
                        modelState.AddModelError("error_detail", IRResource.SimilarPasswordErrorMsg2);
                    } else if (upcBiz.SimilarityType == "3") {
                        modelState.AddModelError("error_detail", IRResource.SimilarPasswordErrorMsg3);
                    }
                }
                IsValid = false;
            }

            return IsValid;
        }
    }
}
