using System;
using System.Collections.Generic;
using System.Linq;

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

        // 以下は管理画面の文法一覧の検索条件
        /// <summary>検索: シート番号("1,3-5" の形)</summary>
        public string SearchSheetNo { get; set; }
        /// <summary>検索: SearchSheetNo のシート番号(読めなければ null)</summary>
        public List<int> SearchDefTopIdList
        {
            get
            {
                bool isValid = false;
                List<int> pages = DataOutput.GetPrintPage(SearchSheetNo, ref isValid);
                return isValid ? pages : null;
            }
        }
        /// <summary>検索: クラスター番号</summary>
        public int? SearchClusterIndex { get; set; }
        /// <summary>検索: クラスター名(部分一致)</summary>
        public string SearchClusterName { get; set; }
        /// <summary>検索: クラスター種別</summary>
        public string SearchClusterType { get; set; }
        /// <summary>検索: 言葉(部分一致)</summary>
        public string SearchClusterVoiceValue { get; set; }
        /// <summary>検索: 応答文(部分一致)</summary>
        public string SearchAnswerBack { get; set; }
        /// <summary>検索: モバイル表示(MobileDisplay と同じ値)</summary>
        public string SearchDisplayValue { get; set; }
        /// <summary>検索: "1" ならモバイルの表示順に並べる</summary>
        public string SearchSort { get; set; }
        /// <summary>検索: 選択肢(部分一致)</summary>
        public string SearchSelectItemValue { get; set; }
        /// <summary>検索: ボタンラベル(部分一致)</summary>
        public string SearchSelectLabelValue { get; set; }

        /// <summary>カンマ区切りの言葉を1語ずつにします(空白を除き、空の語は除く)。</summary>
        protected static List<string> SplitVoiceValue(string value)
        {
            return (value ?? string.Empty).Split(',').Select(word => word.Trim()).Where(word => word.Length > 0).ToList();
        }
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
        /// <summary>クラスター名</summary>
        public string ClusterName { get; set; }
        /// <summary>クラスター種別</summary>
        public string ClusterType { get; set; }
        /// <summary>モバイルに表示するか("1" 表示、"0" 非表示)</summary>
        public string MobileDisplay { get; set; }
        /// <summary>モバイルの一覧での表示順(シートの上から、左から)</summary>
        public string MobileListDisplayNo { get; set; }

        /// <summary>画面から送られた言葉(カンマ区切り)を ClusterVoiceValues に分けます。</summary>
        public void SplitPostClusterValue()
        {
            ClusterVoiceValues = SplitVoiceValue(ClusterVoiceValue);
        }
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
        /// <summary>言葉(1語ずつ)</summary>
        public List<string> ClusterVoiceValues { get; set; } = new List<string>();
        /// <summary>この選択肢を持つクラスター(SheetNo, ClusterIndex, ClusterName)</summary>
        public List<AmiVoiceMoveData> ClusterInfo { get; set; } = new List<AmiVoiceMoveData>();

        /// <summary>画面から送られた言葉(カンマ区切り)を ClusterVoiceValues に分けます。</summary>
        public void SplitPostClusterValue()
        {
            ClusterVoiceValues = SplitVoiceValue(VoiceValue);
        }
    }
}
