using System.Collections.Generic;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 共通処理(帳票のクラスター通知フィルターの選択肢)
    /// </summary>
    public partial class Common
    {
        /// <summary>
        /// チェッククラスターのフィルター値の選択肢(チェックボックスの値 true / false)
        /// </summary>
        public static List<SelectListExItem> GetCheckList()
        {
            return new List<SelectListExItem>
            {
                new SelectListExItem { Value = "true", Text = IRResource.YES_NO_STATE_YES },
                new SelectListExItem { Value = "false", Text = IRResource.YES_NO_STATE_NO },
            };
        }

        /// <summary>
        /// 選択クラスターのフィルター条件の選択肢("0": 一致、"1": 不一致、複数選択では "2": 含む、"3": 含まない)
        /// </summary>
        /// <param name="isMultiSelect">複数選択クラスターの条件</param>
        public static List<SelectListExItem> GetSelectConditionList(bool isMultiSelect)
        {
            var list = new List<SelectListExItem>
            {
                new SelectListExItem { Value = "0", Text = IRResource.SelectCondiitonEqual },
                new SelectListExItem { Value = "1", Text = IRResource.SelectCondiitonNotEqual },
            };
            if (isMultiSelect)
            {
                list.Add(new SelectListExItem { Value = "2", Text = IRResource.SelectCondiitonInclude });
                list.Add(new SelectListExItem { Value = "3", Text = IRResource.SelectCondiitonNotInclude });
            }
            return list;
        }
    }
}
