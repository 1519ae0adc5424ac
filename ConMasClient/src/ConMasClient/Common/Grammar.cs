/*
 * Defines data-contract classes for voice-input settings and for rows of the grammar setting
 * lists. In Grammar only members marked DataMember take part in serialization, and its constructor
 * creates both word lists so a new instance never has them null. The three list-value classes hold
 * per-row fields such as cluster names, added words, answer-back text and error flags.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ConMasClient.Common
{
    [DataContract]
    public class Grammar
    {
        public Grammar()
        {
            this.MoveClusterWords = new List<MoveClusterWords>();
            this.SelectItemWords = new List<SelectItemWords>();
        }

        [DataMember]
        public int NumericReadingMode { get; set; }   // 0:指定時に文を読む 1:指定時にセルの値を読む  2:数値の入力時に読む     
        [DataMember]
        public int ZeroReadingMode { get; set; }      // 0:数値として読む   1:ゼロ以外として読む

        [DataMember]
        public List<MoveClusterWords> MoveClusterWords { get; set; }

        [DataMember]
        public List<SelectItemWords> SelectItemWords { get; set; }

        [DataMember]
        public int Clear { get; set; }//0:読まない　1:セル毎 2:表毎

    }

    [DataContract]
    public class GrammarCommonListValue
    {
        public GrammarCommonListValue(){}
        public string CommonKey { get; set; }    
        public string CommonAnswerBack { get; set; }
        public string VoiceValue { get; set; }
        public bool IsError { get; set; }
        public bool IsCommonGrammarError { get; set; }
    }

    [DataContract]
    public class GrammarMoveClusterListValue
    {
        public GrammarMoveClusterListValue() { }
        public int SheetNo { get; set; }        
        public int ClusterId { get; set; }
        /// <summary>
        /// Nullable, unlike the other integer fields here, so a row can leave it unset.
        /// </summary>
        public int? ListDisplay { get; set; }

        public string ClusterName { get; set; }
        public string ClusterType { get; set; }
        public string AddWords { get; set; }
        public string AnswerBack { get; set; }
        public bool InputAnswerBack { get; set; }
        public string Suffix { get; set; }
        public string InputAnswerBackSuffix { get; set; }


        /// <summary>
        /// A general IsError flag sits beside one flag per grammar kind. The move-cluster and
        /// select-item rows carry all three kinds, while the common row carries only its own.
        /// </summary>
        public bool IsError { get; set; }
        public bool IsMoveClusterError { get; set; }
        public bool IsSelectItemError { get; set; }
        public bool IsCommonGrammarError { get; set; }

    }

    [DataContract]
    public class GrammarSelectItemListValue
    {
        /// <summary>
        /// Creates the three lists empty so callers can add entries right away. Unlike the
        /// move-cluster row, which holds a single sheet number and cluster ID, one item here can
        /// hold several of each.
        /// </summary>
        public GrammarSelectItemListValue()
        {
            SheetNo = new List<int>();
            ClusterId = new List<int>();
            ClusterName = new List<string>();
        }
        public string Item { get; set; }        
        public string Label { get; set; }

        public List<int> SheetNo { get; set; }
        public List<int> ClusterId { get; set; }
        public List<string> ClusterName { get; set; }

        public string DisplayClusterName { get; set; }

        public string AddWords { get; set; }
        public string AnswerBack { get; set; }

        public bool IsError { get; set; }
        public bool IsMoveClusterError { get; set; }
        public bool IsSelectItemError { get; set; }
        public bool IsCommonGrammarError { get; set; }
    }
}
