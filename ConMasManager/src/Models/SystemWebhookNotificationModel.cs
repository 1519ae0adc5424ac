using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Web;
using System.Web.Mvc;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム設定Webhook通知用モデル
    /// </summary>
    [Serializable]
    public class SystemWebhookNotificationModel
    {
        //-------------------------------
        // クラス変数宣言
        //-------------------------------
        /// <summary>WebhookID</summary>
        public int webhook_id { get; set; }

        /// <summary>申請通知</summary>
        public bool apply { get; set; }

        /// <summary>差戻通知</summary>
        public bool remand { get; set; }

        /// <summary>承認通知</summary>
        public bool approve { get; set; }

        /// <summary>更新通知</summary>
        public bool edit { get; set; }

        /// <summary>完了通知</summary>
        public bool complete { get; set; }

        /// <summary>変更通知</summary>
        public bool change { get; set; }

        /// <summary>ターミナル処理申込通知</summary>
        public bool terminal { get; set; }

        /// <summary>ターミナル処理承認通知</summary>
        public bool terminalapprove { get; set; }

        /// <summary>デフォルト端末申請通知/端末設定画面改善</summary>
        public bool defapply { get; set; }

        /// <summary>デフォルト端末差戻通知/端末設定画面改善</summary>
        public bool defremand { get; set; }

        /// <summary>デフォルト端末承認通知/端末設定画面改善</summary>
        public bool defapprove { get; set; }

        /// <summary>配信予約通知</summary>
        public bool schedule { get; set; }

        /// <summary>キャンセル情報</summary>
        public string isCanceled { get; set; }

        //---------------------------------
        // SystemModel初期化
        //---------------------------------
        public SystemWebhookNotificationModel()
        {
        }
    }
}
