/*
 * Holds one FD sheet of a rep top for display: its RepTopId and branch number FdSheetNo, the image
 * and text IrfdData sequences, and a role manager. The constructor sets both sequences to empty
 * lists, so a view can enumerate them without a null check even when nothing has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Irfd;

namespace ConMasManager.Models
{
    [Serializable]
    public class InputReportFdSheetModel
    {
        /// <summary>
        /// 指示書作成ID
        /// </summary>
        public int RepTopId { get; set; }

        /// <summary>
        /// 指示書枝番
        /// </summary>
        public int FdSheetNo { get; set; }

        /// <summary>
        /// 指示書画像情報
        /// </summary>
        public IEnumerable<IrfdData> IrfdImageList { get; set; }

        /// <summary>
        /// 指示書テキスト情報
        /// </summary>
        public IEnumerable<IrfdData> IrfdTextList { get; set; }

        public GroupRoleManager RoleManager { get; set; }

        public InputReportFdSheetModel()
        {

            RoleManager = new GroupRoleManager();
            IrfdImageList = new List<IrfdData>();
            IrfdTextList = new List<IrfdData>();
        }

    }
}
