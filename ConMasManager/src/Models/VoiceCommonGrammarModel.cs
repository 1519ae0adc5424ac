/*
 * Holds the entries for a grammar definition file in VoiceCommonList, which the constructor
 * creates empty so a new model never starts with null.
 */
using Wellarix.BrilaTra.Common;
using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// AmiVoice文法定義ファイル作成
    /// </summary>
    [Serializable]
    public class VoiceCommonGrammarModel : SystemModel
    {
        /// <summary>
        /// 文法定義ファイルの内容
        /// </summary>
        public AmiVoiceCommonDataList VoiceCommonList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VoiceCommonGrammarModel()
        {
            VoiceCommonList = new AmiVoiceCommonDataList();
        }
    }
}
