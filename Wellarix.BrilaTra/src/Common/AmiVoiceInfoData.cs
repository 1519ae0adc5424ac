using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// AmiVoiceのデータクラス
    /// </summary>
    [Serializable]
    public class AmiVoiceInfoData : IAmiVoice
    {
        /// <summary>
        /// constructor
        /// </summary>
        public AmiVoiceInfoData()
        {
            // The lists start empty, not null, so callers can add to them without checks. This
            // also applies after deserialization when they are not overwritten.
            AmiDataMoveList = new List<AmiVoiceMoveData>();
            AmiDataSelectList = new List<AmiVoiceSelectItemData>();
            // Both reading modes start at 0. The license flag starts false and the user counts
            // start at 0.
            NumericReadingMode = 0;
            ZeroReadingMode = 0;
        }

        /// <summary>
        /// amivoice data move list
        /// </summary>
        public List<AmiVoiceMoveData> AmiDataMoveList { set; get; }

        /// <summary>
        /// amivoice data select list
        /// </summary>
        public List<AmiVoiceSelectItemData> AmiDataSelectList { set; get; }

        /// <summary>
        /// 数终位置
        /// </summary>
        public int NumericReadingMode { set; get; }

        /// <summary>
        /// 0的读音模式
        /// </summary>
        public int ZeroReadingMode { set; get; }

        /// <summary>
        /// AmiVoice的ライセンス持ってるかどうか
        /// </summary>
        public bool IsAmiVoiceLicense { set; get; }

        /// <summary>
        /// ライセンスによる、読み上げのユーザー数
        /// </summary>
        public int AmiVoiceUserLicense { set; get; }

        /// <summary>
        /// 使われている、読み上げのユーザー数
        /// </summary>
        public int AmiVoiceUserUseCount { set; get; }
    }
}
