using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.API.Xml.ReportXmlData
{
    /// <summary>
    /// <para>This class serializes 'autoNumbering' element in report definition XML (top/autoNumbering),</para>
    /// <para>and represents them as attributes.</para>
    /// </summary>
    public class AutoNumberingXmlData
    {
        /// <summary>
        /// 要素名定義
        /// </summary>
        public static class ElementName
        {
            /// <summary>開始値</summary>
            public static readonly string StartValue = "startValue";
            /// <summary>増分</summary>
            public static readonly string Increment = "increment";
            /// <summary>桁数</summary>
            public static readonly string Digit = "digit";
            /// <summary>ゼロ埋め</summary>
            public static readonly string ZeroPadding = "zeroPadding";
            /// <summary>採番タイミング</summary>
            public static readonly string NumberingTiming = "numberingTiming";
            /// <summary>保存回数を使用する</summary>
            public static readonly string UseSaveCount = "useSaveCount";
            /// <summary>保存回数</summary>
            public static readonly string SaveCount = "saveCount";
            /// <summary>完了からの再編集時の採番</summary>
            public static readonly string NumberingForReeditFromComplete = "numberingForReeditFromComplete";
            /// <summary>桁あふれ時に開始値に戻す</summary>
            public static readonly string NumberingCyclicEnabled = "numberingCyclicEnabled";
            /// <summary>採番ルール</summary>
            public static readonly string Parts = "parts";
            /// <summary>リセット</summary>
            public static readonly string Reset = "reset";
        }

        /// <summary>
        /// 採番タイミング
        /// </summary>
        public enum NumberingTimingOption : int
        {
            NA = 0,
            /// <summary>初回保存時</summary>
            FirstSave = 1,
            /// <summary>完了保存時</summary>
            FinalSave = 2,
            /// <summary>自動生成時</summary>
            AutoGenerate = 3,
            /// <summary>保存時(完了保存時と同じ)</summary>
            OnSave = FinalSave,
        }

        /// <summary>
        /// 完了からの再編集時の採番
        /// </summary>
        public enum NumberingForReeditFromCompleteOption : int
        {
            /// <summary>完了時の番号を引き継ぐ</summary>
            InheritFromCompletedRep = 0,
            /// <summary>採番し直す</summary>
            Renumber = 1,
        }

        private readonly XElement xAutoNumbering;

        /// <summary>
        /// Constructor
        /// <para>requirements: Parameter is 'autoNumbering' element and not null.</para>
        /// </summary>
        public AutoNumberingXmlData(XElement xAutoNumbering)
        {
            if (xAutoNumbering == null)
                throw new ArgumentNullException(nameof(xAutoNumbering));
            if (xAutoNumbering.Name.LocalName != "autoNumbering")
                throw new ArgumentException("This is not 'autoNumbering' element.", nameof(xAutoNumbering));

            this.xAutoNumbering = xAutoNumbering;
        }

        private string ValueOf(string name)
        {
            return (string)xAutoNumbering.Element(name) ?? string.Empty;
        }

        private int IntOf(string name, int defaultValue)
        {
            int value;
            return int.TryParse(ValueOf(name), out value) ? value : defaultValue;
        }

        /// <summary>開始値(既定 1)</summary>
        public int StartValue { get { return IntOf(ElementName.StartValue, 1); } }

        /// <summary>増分(既定 1)</summary>
        public int Increment { get { return IntOf(ElementName.Increment, 1); } }

        /// <summary>桁数(既定 5)</summary>
        public int Digit { get { return IntOf(ElementName.Digit, 5); } }

        /// <summary>ゼロ埋め</summary>
        public bool ZeroPadding { get { return ValueOf(ElementName.ZeroPadding) == "1"; } }

        /// <summary>桁あふれ時に開始値に戻す</summary>
        public bool NumberingCyclicEnabled { get { return ValueOf(ElementName.NumberingCyclicEnabled) == "1"; } }

        /// <summary>採番タイミング</summary>
        public NumberingTimingOption NumberingTiming { get { return (NumberingTimingOption)IntOf(ElementName.NumberingTiming, 0); } }

        /// <summary>保存回数を使用する</summary>
        public bool UseSaveCount { get { return ValueOf(ElementName.UseSaveCount) == "1"; } }

        /// <summary>保存回数の設定(要素がなければ null)</summary>
        public AutoNumberingSaveCountXmlData SaveCountSetting
        {
            get
            {
                var xSaveCount = xAutoNumbering.Element(ElementName.SaveCount);
                return xSaveCount == null ? null : new AutoNumberingSaveCountXmlData(xSaveCount);
            }
        }

        /// <summary>完了からの再編集時の採番</summary>
        public NumberingForReeditFromCompleteOption NumberingForReeditFromComplete
        {
            get { return (NumberingForReeditFromCompleteOption)IntOf(ElementName.NumberingForReeditFromComplete, 0); }
        }

        /// <summary>採番ルール(parts/part)</summary>
        public IEnumerable<AutoNumberingPartXmlData> Parts
        {
            get
            {
                return xAutoNumbering.Elements(ElementName.Parts).Elements(AutoNumberingPartXmlData.ElementName.Part)
                    .Select(p => new AutoNumberingPartXmlData(p)).ToList();
            }
        }

        /// <summary>リセット設定(要素がない、または値が空のときは null)</summary>
        public AutoNumberingResetXmlData ResetSetting
        {
            get
            {
                var xReset = xAutoNumbering.Element(ElementName.Reset);
                if (xReset == null || string.IsNullOrEmpty((string)xReset.Element(AutoNumberingResetXmlData.ElementName.TermType))
                    || (string)xReset.Element(AutoNumberingResetXmlData.ElementName.TermType) == "0")
                    return null;
                return new AutoNumberingResetXmlData(xReset);
            }
        }

        /// <summary>設定XML文字列(ログ用)</summary>
        public string XmlString { get { return xAutoNumbering.ToString(SaveOptions.DisableFormatting); } }
    }

    /// <summary>
    /// <para>This class serializes 'part' element of autoNumbering/parts (one piece of the numbering rule).</para>
    /// </summary>
    public class AutoNumberingPartXmlData
    {
        /// <summary>
        /// 要素名定義
        /// </summary>
        public static class ElementName
        {
            public static readonly string Part = "part";
            public static readonly string PartId = "partId";
            public static readonly string Type = "type";
            public static readonly string Value = "value";
        }

        /// <summary>
        /// 部品の種類
        /// </summary>
        public enum TypeOption : int
        {
            NA = 0,
            /// <summary>帳票情報(top 要素名)</summary>
            ReportInfo = 1,
            /// <summary>作成日(書式)</summary>
            CreateDate = 2,
            /// <summary>作成日時(書式)</summary>
            CreateDateTime = 3,
            /// <summary>作成時刻(書式)</summary>
            CreateTime = 4,
            /// <summary>作成者("id" または "name")</summary>
            UserInfo = 5,
            /// <summary>クラスターの値("シート番号,クラスターID")</summary>
            ClusterValue = 6,
            /// <summary>クラスターの表示値("シート番号,クラスターID")</summary>
            ClusterDisplayValue = 7,
            /// <summary>任意の文字</summary>
            AnyString = 8,
            /// <summary>連番</summary>
            SerialNumber = 9,
            /// <summary>保存回数</summary>
            SaveCount = 10,
        }

        private readonly XElement xPart;

        public AutoNumberingPartXmlData(XElement xPart)
        {
            this.xPart = xPart ?? throw new ArgumentNullException(nameof(xPart));
        }

        /// <summary>並び順</summary>
        public int PartId
        {
            get
            {
                int partId;
                return int.TryParse((string)xPart.Element(ElementName.PartId), out partId) ? partId : 0;
            }
        }

        /// <summary>種類</summary>
        public TypeOption Type
        {
            get
            {
                int type;
                return int.TryParse((string)xPart.Element(ElementName.Type), out type) ? (TypeOption)type : TypeOption.NA;
            }
        }

        /// <summary>値</summary>
        public string Value { get { return (string)xPart.Element(ElementName.Value) ?? string.Empty; } }
    }
}
