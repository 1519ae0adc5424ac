/*
 * Carries the label editing screen for one report: the report top id and record, its labels, and
 * the login user's role manager.
 */
using Wellarix.BrilaTra.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// ラベル編集画面 で使用するデータを保持するモデルです
    /// </summary>
    [Serializable]
    public class InputReportEditLabelModel
    {

        /// <summary>取消経由区分　Nullの場合は取消OFF</summary>
        public string isCanceled { get; set; }

        /// <summary>レポートトップID</summary>
        public int rep_top_id { get; set; }

        /// <summary>ラベル情報グループリスト</summary>
        public List<Label> labels { get; set; }

        /// <summary>レポートトップ情報</summary>
        public rep_top repTop { get; set; }

        /// <summary>ログインユーザーの組織名ロールと操作可能ユーザーロールのデータを保持する</summary>
        public GroupRoleManager RoleManager { get; set; }

        /// <summary>
        /// Only repTop and RoleManager are created here; labels stays null until the caller assigns
        /// it.
        /// </summary>
        public InputReportEditLabelModel()
        {
            repTop = new rep_top();
            RoleManager = new GroupRoleManager();
        }

    }

}
