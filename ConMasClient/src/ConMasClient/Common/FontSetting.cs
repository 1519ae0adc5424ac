/*
 * Keeps a font name and size, raises PropertyChanged on every assignment so bound views refresh,
 * and round-trips both through one "name##size" string via ToString and FromString.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace ConMasClient.Common
{
    /// <summary>
    /// フォント設定（フォント名とサイズ）
    /// </summary>
    public class FontSetting : INotifyPropertyChanged
    {
        private string name = "";
        private int size = 12;

        public FontSetting()
        {
            // Assigns through the properties, so the field defaults of an empty name and 12 become
            // "Meiryo" and 12 before any handler can be attached.
            Name = "Meiryo";
            Size = 12;
        }

        /// <summary>
        /// フォント名
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
                OnPropertyChanged("FontFamily");
            }
        }

        /// <summary>
        /// フォント名から生成したフォントファミリ
        /// </summary>
        public FontFamily FontFamily
        {
            // Builds a new FontFamily on every read, and the Name setter raises PropertyChanged for
            // this property, so a binding to it is told when Name changes.
            get { return new FontFamily(Name); }
        }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public int Size
        {
            get { return size; }
            set
            {
                // No range check: zero or negative sizes are stored as given.
                size = value;
                OnPropertyChanged("Size");
            }
        }

        /// <summary>
        /// "名前##サイズ" 形式の文字列にする
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A name of "Meiryo" with size 12 gives "Meiryo##12".
            return string.Format("{0}##{1}", Name, Size);
        }

        /// <summary>
        /// "名前##サイズ" 形式の文字列から設定する
        /// </summary>
        /// <param name="s"></param>
        public void FromString(string s)
        {
            // Empty pieces are kept so the index decides the field, so "##14" yields two pieces
            // and sets the name to "" and the size to 14. An empty string (no stored setting)
            // changes nothing. A missing size keeps the current size, pieces after
            // the second are ignored, and a non-numeric size makes int.Parse throw after Name has
            // already changed.
            if (s == "")
            {
                return;
            }
            string[] values = s.Split(new string[] { "##" }, StringSplitOptions.None);
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i];
                switch (i)
                {
                    case 0:
                        Name = value;
                        break;
                    case 1:
                        Size = int.Parse(value);
                        break;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
