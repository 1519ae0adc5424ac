using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.Standard.Auth;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ラベルの管理クラス(管理サイトの帳票編集: 更新前後のクラスター値を比べて自動ラベルを付け替える)
    /// </summary>
    public partial class LabelManager
    {
        /// <summary>
        /// 更新前の値から変わったクラスターがあるか(SetChangedClusterValues で判定)
        /// </summary>
        public bool IsChangedPreviousClusterValues { get; private set; }

        /// <summary>
        /// 更新前のクラスター値を保持します(編集中のコマンドから)。
        /// </summary>
        public void SetPreviousClusterValues(XElement xReport, DbCommand command)
        {
            previousClusters = ClusterValues(xReport);
        }

        /// <summary>
        /// 更新後の報告書XMLのクラスター値を更新前の値と比べ、変わったものがあるかを IsChangedPreviousClusterValues に設定します。
        /// </summary>
        public void SetChangedClusterValues(XElement xReport)
        {
            Dictionary<string, XElement> current = ClusterValues(xReport);
            IsChangedPreviousClusterValues = current.Count != previousClusters.Count
                || current.Any(c => !previousClusters.TryGetValue(c.Key, out XElement previous)
                    || (string)previous.Element("value") != (string)c.Value.Element("value")
                    || (string)previous.Element("displayValue") != (string)c.Value.Element("displayValue"));
        }

        /// <summary>
        /// 更新した帳票の自動ラベルを付け替えます(旧ラベルは削除しません)。
        /// </summary>
        public void UpdateAutoLabel(DbCommand command, XElement xReport, BaseUserInfo userInfo, string termId, DateTime now)
        {
            UpdateAutoLabel(command, xReport, (UserInfo)userInfo, termId, now, false);
        }

        /// <summary>
        /// 更新した帳票の自動ラベルを付け替えます(ログインユーザーの情報で)。
        /// </summary>
        public void UpdateAutoLabel(DbCommand command, XElement xReport, BaseUserInfo userInfo, string termId, DateTime now, bool deleteEmptyLabel)
        {
            UpdateAutoLabel(command, xReport, (UserInfo)userInfo, termId, now, deleteEmptyLabel);
        }
    }
}
