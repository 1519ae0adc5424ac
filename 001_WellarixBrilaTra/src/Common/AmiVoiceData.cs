using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// AmiVoice 文法データ(帳票定義・帳票ごと)
    /// </summary>
    public interface IAmiVoice
    {
        /// <summary>クラスター移動の文法</summary>
        List<AmiVoiceMoveData> AmiDataMoveList { get; set; }
        /// <summary>選択項目の文法</summary>
        List<AmiVoiceSelectItemData> AmiDataSelectList { get; set; }
        /// <summary>数値の読み上げモード</summary>
        int NumericReadingMode { get; set; }
        /// <summary>「0」の読み方</summary>
        int ZeroReadingMode { get; set; }
    }

    /// <summary>
    /// 文法1件の共通部分
    /// </summary>
    [Serializable]
    public class AmiVoiceBaseData
    {
        /// <summary>応答(読み上げ)文</summary>
        public string AnswerBack { get; set; }
        /// <summary>入力エラーあり</summary>
        public bool HasError { get; set; }
    }

    /// <summary>
    /// クラスター移動の文法：発話した言葉(カンマ区切り)でシート sheetNo のクラスター clusterId へ移動します
    /// </summary>
    [Serializable]
    public class AmiVoiceMoveData : AmiVoiceBaseData
    {
        public AmiVoiceMoveData()
        {
            ClusterVoiceValues = new List<string>();
        }

        public int SheetNo { get; set; }
        public int ClusterIndex { get; set; }
        /// <summary>言葉(カンマ区切り)</summary>
        public string ClusterVoiceValue { get; set; }
        /// <summary>言葉(1語ずつ)</summary>
        public List<string> ClusterVoiceValues { get; set; }
        /// <summary>入力値を応答する</summary>
        public bool IsAnswerBackInputValue { get; set; }
        /// <summary>入力値の応答を変更しない(API の無視値)</summary>
        public bool IsAnswerBackInputValueIGNORE { get; set; }
        /// <summary>入力値の応答に付ける接尾語</summary>
        public string AnswerBackSuffix { get; set; }
    }

    /// <summary>
    /// 選択項目の文法：発話した言葉で選択肢 Item を選びます
    /// </summary>
    [Serializable]
    public class AmiVoiceSelectItemData : AmiVoiceBaseData
    {
        public string Item { get; set; }
        public string Label { get; set; }
        /// <summary>言葉(カンマ区切り)</summary>
        public string VoiceValue { get; set; }
    }
}
