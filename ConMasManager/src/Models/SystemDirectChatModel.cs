using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;

namespace ConMasManager.Models
{
    /// <summary>
    /// Direct連携チャット通知設定のモデル
    /// </summary>
    [Serializable]
    public class SystemDirectChatModel : SystemModel
    {
        //-------------------------------
        // クラス変数宣言
        //-------------------------------
        /// <summary>Direct連携設定</summary>
        public DirectSetting directSetting { get; set; }
        /// <summary>Direct連携テンプレート設定</summary>
        public Dictionary<string, DirectTemplateSetting> templates = new Dictionary<string, DirectTemplateSetting>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemDirectChatModel()
        {
        }
    }
}
