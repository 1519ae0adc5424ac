/*
 * A label node for the master data label tree, with an icon chosen by IconId and a lazily created
 * child list. Children, IsExpanded, IsSelected and Uid are left out of XML serialization. Only
 * IsExpanded raises a change notification.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Entities
{
    public class LocalLabelNode : System.ComponentModel.INotifyPropertyChanged, IHasGroupCanUse
    {
        public string LabelId { get; set; }

        public int IconId { get; set; }

        /// <summary>
        /// 表示に使われない。表示に使われるのは　LocalData.MasterList
        /// </summary>
        public int DisplayNumber { get; set; } = -1;

        /// <summary>
        /// Caches the loaded icon, so changing IconId later does not reload it.
        /// </summary>
        private System.Windows.Media.ImageSource _icon;
        /// <summary>
        /// IconIdにより取得する
        /// </summary>
        public System.Windows.Media.ImageSource Icon
        {
            get
            {
                // A null result is not cached, so a node with no valid icon path tries again on
                // every read.
                return _icon ?? (_icon = _getIcon());
            }
        }
        /// <summary>
        /// パスを返す。画像が利用できない場合は string.Emptyを返す。
        /// </summary>
        public string IconPath
        {
            get
            {
                // IconId is 1-based: 1 maps to the first table entry, and 0, negative values or
                // values past the table length give an empty path.
                if (0 < IconId &&
                    IconId - 1 < ValueDefinitions.EdgeOCRValueDefinition.MasterTableLabelIcon.Length)
                {
                    return ValueDefinitions.EdgeOCRValueDefinition.MasterTableLabelIcon[IconId - 1];
                }
                return string.Empty;
            }
        }

        private System.Windows.Media.ImageSource _getIcon()
        {
            if (!string.IsNullOrEmpty(IconPath))
            {
                // Called only when a path exists, so an invalid IconId yields a null icon.
                return Helpers.CommonHelperMethods.GenerateIcon(IconPath);
            }
            return null;
        }

        public string Name { get; set; }

        public List<int> Group { get; set; }

        private List<LocalLabelNode> _children;
        /// <summary>
        /// シリアライズを無視する対象
        /// </summary>
        [XmlIgnore]
        public List<LocalLabelNode> Children
        {
            get
            {
                // Never returns null; reading the property creates and keeps an empty list.
                if (_children == null)
                {
                    _children = new List<LocalLabelNode>();
                }
                return _children;
            }
            set
            {
                _children = value;
            }
        }

        /// <summary>
        /// New nodes start expanded.
        /// </summary>
        private bool _isExpanded = true;
        /// <summary>
        /// シリアライズを無視する対象
        /// </summary>
        [XmlIgnore]
        public bool IsExpanded
        {
            get
            {
                    return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>
        /// シリアライズを無視する対象
        /// </summary>
        [XmlIgnore]
        public bool IsSelected { get; set; }

        public string UpperLabelId { get; set; }

        private string _uid = null;
        [XmlIgnore]
        public string Uid
        {
            get
            {
                // Falls back to LabelId until set; assigning null brings the fallback back.
                return _uid ?? LabelId;
            }
            set
            {
                _uid = value;
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string name = null)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }

}
