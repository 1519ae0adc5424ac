using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models {
    [Serializable]
    public class AutoGenerateIndexModel : SortableListModel, IValidatableObject {

        public string Act { get; set; }
        public string LabelID { get; set; }
        public List<Label> Labels { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public SelectListEx PageSizeList { get; set; }
        public PaginatedList<DefTopSelect> defTopSelect { get; set; }
        public string ChkDefTopID { get; set; }
        public ReportSearch SearchInfo { get; set; }
        public bool IsLabelUnderSearch { get; set; }
        public string PublicStatus { get; set; }
        public SelectListEx PublicStatusList { get; set; }
// >>> AutoGenerateIndexModel Acceptance of improvement customization
        [Display(ResourceType = typeof(IRResource), Name = "Sheet")]
        public bool ReportTypeSheet { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "Set")]
        public bool ReportTypeSet { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "Book")]
        public bool ReportTypeBook { get; set; }

        public SelectListEx CheckedStateDropList { get; set; }
        public string CheckedStateValue { get; set; }
        
        [Display(ResourceType = typeof(IRResource), Name = "IsAllRevision")]
        public bool IsAllRevision { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "serach")]
        public string SearchLabelName { get; set; }

        public List<Label> LinkLabels { get; set; }
        public string ChkLinkLabelID { get; set; }
        public string LinkLabelStatus { get; set; }
        // <<< AutoGenerateIndexModel Acceptance of improvement customization


        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_reportName")]
        public string SearchReportName { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_remark")]
        public string SearchRemarks { get; set; }

        // モデルバインダでのエラー確認用
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_reportName")]
        public string ReportName { get; set; }
        
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }


        public searchData CsvSearch { get; set; }

        public GroupRoleManager RoleManager { get; set; }

        public AutoGenerateIndexModel() {
            Labels = new List<Label>();
// >>> AutoGenerateIndexModel Acceptance of improvement customization
            this.ReportTypeSheet = true;
            this.ReportTypeSet = true;
            this.ReportTypeBook = true;
            this.CheckedStateValue = "-1";

// <<< AutoGenerateIndexModel Acceptance of improvement customization

            this.RoleManager = new GroupRoleManager();

            // 並び替えの設定
            AddSpecificSortableColumns(new string[] { 
                        "DEF_TOP_ID",
                        "DEF_TOP_NAME",
                        "DEF_TOP_ORG",
                        "REV_NO",
                        "AUTO_GEN",

            });
            DefaultSortColumn = "DEF_TOP_ORG";
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext) {
            // 日付の逆転を確認
            if (SearchRegistTimeFrom > SearchRegistTimeTo) {
                yield return 
                    new ValidationResult(IRResource.entryDateError,
                                         new string[] { "SearchRegistTimeFrom" });
            }
            if (SearchUpdateTimeFrom > SearchUpdateTimeTo) {
                yield return
                    new ValidationResult(IRResource.updateDateError,
                                         new string[] { "SearchUpdateTimeFrom" });
            }
        }
    }
}
