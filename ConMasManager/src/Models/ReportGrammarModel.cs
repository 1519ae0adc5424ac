/*
 * Carries the state for the report voice-grammar screen: a requested input-type change, the
 * current voice type, keyword info, move and select search info, a mst_message search condition,
 * def and rep top and sheet data, a role manager, confirmation speech, and AmiVoice error details.
 * Compared with DetailReportGrammarModel, it adds the keyword info, message, change request and
 * error list, and its enum has a third member. The constructor creates the role manager, sets
 * SearchInfo to an AmiVoiceMoveData and creates an empty ErrorDetails list. AmiVoiceInfo, Message,
 * SelectSearchInfo and the sheet lists start null.
 */
using System;
using System.Collections.Generic;

using Wellarix.BrilaTra.Common;


namespace ConMasManager.Models
{
    [Serializable]
    public class ReportGrammarModel : ModelBase
    {
        /// <summary>
        /// 音声入力切り替え変更
        /// </summary>
        public string ChangeVoiceType { get; set; }

        /// <summary>
        /// 音声認識の処理タイプ
        /// </summary>
        public VoiceTypeEnum VoiceType { get; set; }

        /// <summary>
        /// 音声認識のキーワードリスト
        /// </summary>
        public AmiVoiceInfoData AmiVoiceInfo { get; set; }

        /// <summary>
        /// 音声認識の移動用データ
        /// </summary>
        public AmiVoiceBaseData SearchInfo { get; set; }

        /// <summary>
        /// 音声認識の選択検索用
        /// </summary>
        public AmiVoiceSelectItemData SelectSearchInfo { get; set; }

        /// <summary>
        /// 検索条件(伝言)
        /// </summary>
        public mst_message Message { get; set; }

        public string BackControllerName { get; set; }
        public string TitleKey { get; set; }
        public LabelList.ReportMode ReportType { get; set; }
        public int ReportTopId { get; set; }

        public def_top DefTopData { get; set; }
        public rep_top RepTopData { get; set; }

        public List<def_sheet> DefSheetsData { get; set; }
        public List<rep_sheet> RepSheetsData { get; set; }

        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// 認識した時に確認用に発声するメッセージ
        /// </summary>
        public string ConfirmVoiceMessage { get; set; }
        /// <summary>
        /// 認識した時に確認用に発声するユーザータイプ
        /// </summary>
        public string ConfirmVoiceUserType { get; set; }
        /// <summary>
        /// 音声の重複などのエラー
        /// </summary>
        public List<AmiVoice.ErrorInfo> ErrorDetails { get; set; }

        public ReportGrammarModel()
        {
            RoleManager = new GroupRoleManager();
            SearchInfo = new AmiVoiceMoveData();
            ErrorDetails = new List<AmiVoice.ErrorInfo>();
        }

        /// <summary>
        /// Nested in this class and distinct from DetailReportGrammarModel.VoiceTypeEnum, so values
        /// cannot pass between the two models without a cast, even for the shared names
        /// ClusterForcus and SelectItem. NumericReading has value 2.
        /// </summary>
        public enum VoiceTypeEnum
        {
            /// <summary>
            /// クラスタにフォーカスがある
            /// </summary>
            ClusterForcus,

            /// <summary>
            /// 選択項目にフォーカスがある
            /// </summary>
            SelectItem,

            /// <summary>
            /// 数値読み上げ
            /// </summary>
            NumericReading
        }
    }
}
