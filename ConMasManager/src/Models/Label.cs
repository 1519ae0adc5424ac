/*
 * Serializable model for one label in a label list or tree. A label can nest other labels through
 * child, with Level giving its depth relative to its parent and UpperID naming the parent. Several
 * properties carry display-name resources for form fields, and PageNo keeps the list page the
 * label was shown on. The full constructor fills eight properties and leaves UpperID,
 * DisplayNumber, AutoLabelName and PageNo at their defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models {

    /// <summary>
    /// ラベルに対してのモデル
    /// </summary>
    [Serializable]
    public class Label {

        /// <summary>
        /// 「チェックボックス」のバインド先
        /// </summary>
		public bool Chk { get; set; }

        /// <summary>
        /// 「ラベルＩＤ」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.labelId))]
        public string ID { get; set; }

        /// <summary>
        /// 上位のラベルＩＤ
        /// </summary>
        public string UpperID { get; set; }

        /// <summary>
        /// 「ラベルＩＤパス」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.labelIdPath))]
        public string IdPath { get; set; }

        /// <summary>
        /// 「ラベル名」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.labelName))]
        public string Name { get; set; }

        /// <summary>
        /// 「ラベル名パス」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.labelNamePath))]
        public string NamePath { get; set; }

        /// <summary>
        /// 「アイコン」のバインド先
        /// </summary>
        public int IconId { get; set; }

        /// <summary>
        /// 「備考」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.labelRemark))]
        public string Remarks { get; set; }

        /// <summary>
        /// 親に対しての階層
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 「表示番号」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.labelDisplayNumber))]
        public int DisplayNumber { get; set; }

        /// <summary>
        /// 「自動採番ラベル名」のバインド先
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = nameof(Wellarix.BrilaTra.Properties.IRResources.IRResource.auto_label_name))]
        public string AutoLabelName { get; set; }

        /// <summary>
        /// 一覧画面で表示しているページ番号
        /// </summary>
        public int PageNo { get; set; }

        /// <summary>
        /// Public field rather than a property. Its initializer runs for both constructors, so a
        /// new label always starts with an empty, non-null child list.
        /// </summary>
        public List<Label> child = new List<Label>();


        /// <summary>
        /// Leaves every property at its default, so strings are null and numbers are 0. Only child
        /// gets a value, from its field initializer.
        /// </summary>
        public Label() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Chk">チェックボックス</param>
        /// <param name="ID">ラベルＩＤ</param>
        /// <param name="NamePath">ラベル名パス</param>
        /// <param name="Name">ラベル名</param>
        /// <param name="Level">親に対しての階層</param>
        public Label(bool Chk, string ID, string IdPath, string Name, string NamePath, int IconId, string Remarks, int Level) {
            // Copies the arguments one-to-one. UpperID, DisplayNumber, AutoLabelName and PageNo
            // are not parameters, so callers must set them afterwards if they need them.
            this.Chk = Chk;
            this.ID = ID;
            this.IdPath = IdPath;
            this.Name = Name;
            this.NamePath = NamePath;
            this.IconId = IconId;
            this.Remarks = Remarks;
            this.Level = Level;
        }
    }
}
