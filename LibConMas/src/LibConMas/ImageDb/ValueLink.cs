/*
 * Small data holders used by the image database code: a parent value paired with a selected value,
 * a selectable item with its value, label and checked flag, and a checked label used for toggle
 * display. None has behavior beyond auto-properties.
 */
using System.Security.Cryptography;
using System.Windows;

using OpenCvSharp;

using Mono.Data.Sqlite;

using LibConMas;
using LibConMas.Utility;
using LibConMas.Imaging;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// ImageDbが利用する定数やlinqの汎用クラスなど
    /// </summary>
    public class ValueLink
    {
        public ValueLink()
        {
        }
        /// <summary>
        /// Both sides start null, so a new link matches nothing until a caller assigns them.
        /// </summary>
        public string ParentValue { get; set; } = null;
        public string SelectValue { get; set; } = null;
    }
    public class ValueLinkSelect
    {
        public ValueLinkSelect()
        {
        }
        public bool Checked { get; set; } = false;
        public string ItemValue { get; set; } = null;
        public string ItemLabel { get; set; } = null;
    }
    public class ToggleSelectLabel
    { 
        //トグル表示連動表示用のData
        public ToggleSelectLabel()
        {
        }
        public bool Checked { get; set; }
        public string Label { get;set; } = null;
    }

}
