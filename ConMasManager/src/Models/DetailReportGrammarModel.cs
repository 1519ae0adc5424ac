/*
 * Carries the state for a voice-grammar screen on a report detail: the focus-based voice type,
 * move data list, search and select-search info, def and rep top and sheet data, a role manager
 * and the confirmation text and user type spoken on recognition. The action and error fields come
 * from ModelBase. The constructor creates the role manager and sets SearchInfo to an
 * AmiVoiceMoveData, so this property is declared as AmiVoiceBaseData but starts as that subtype.
 * VoiceMoveDataList, SelectSearchInfo and the sheet lists start null.
 */
using System.Collections.Generic;

using Wellarix.BrilaTra.Common;

namespace ConMasManager.Models
{
    public class DetailReportGrammarModel : ModelBase
    {
        /// <summary>
        /// 音声認識の処理タイプ
        /// </summary>
        public VoiceTypeEnum VoiceType { get; set; }

        /// <summary>
        /// 音声認識の移動用データ
        /// </summary>
        public List<AmiVoiceMoveData> VoiceMoveDataList { get; set; }

        /// <summary>
        /// 音声認識の移動用データ
        /// </summary>
        public AmiVoiceBaseData SearchInfo { get; set; }

        /// <summary>
        /// 音声認識の選択検索用
        /// </summary>
        public AmiVoiceSelectItemData SelectSearchInfo { get; set; }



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
        /// グラマーで発生した
        /// </summary>
        public bool IsReportGrammar { get; set; }

        /// <summary>
        /// 認識した時に確認用に発声するメッセージ
        /// </summary>
        public string ConfirmVoiceMessage { get; set; }
        /// <summary>
        /// 認識した時に確認用に発声するユーザータイプ
        /// </summary>
        public string ConfirmVoiceUserType { get; set; }


        public DetailReportGrammarModel()
        {
            RoleManager = new GroupRoleManager();
            SearchInfo = new AmiVoiceMoveData();
        }

        /// <summary>
        /// ClusterForcus is the first member and has value 0, so a new model's VoiceType reads
        /// ClusterForcus until it is assigned.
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
            SelectItem

        }
    }
}
