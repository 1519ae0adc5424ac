using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスターのメール通知フィルター
    /// 設定はクラスターの management/mail にあります: filters/filter(type: keyword|range|select, value1～4, empty)、
    /// apply/approve/remand/change(テンプレートID)。条件の判定規則は ClusterWebhookFilter と共通です。
    /// </summary>
    [Serializable]
    public class ClusterMailFilter
    {
        /// <summary>
        /// 画面の操作モード
        /// </summary>
        public enum KeywordType
        {
            EDIT,
            CANCEL,
            REGIST
        }

        public string Mode { get; set; }

        /// <summary>フィルター入力の検証エラー(画面表示用)</summary>
        public string ErrorMessage { get; set; }

        public string Keyword01 { get; set; }
        public string Keyword02 { get; set; }
        public string Keyword03 { get; set; }
        public string Keyword04 { get; set; }
        public string Keyword05 { get; set; }
        public string Keyword06 { get; set; }
        public string Keyword07 { get; set; }
        public string Keyword08 { get; set; }
        public string Keyword09 { get; set; }
        public string Keyword10 { get; set; }

        /// <summary>範囲(From)の値と条件("0":一致 "1":より大きい "2":以上)</summary>
        public string FromValue { get; set; }
        public string FromCondition { get; set; }
        /// <summary>範囲(To)の値と条件("1":より小さい "2":以下)</summary>
        public string ToValue { get; set; }
        public string ToCondition { get; set; }
        public string FromValueDate { get; set; }
        public string ToValueDate { get; set; }
        public string FromValueTime { get; set; }
        public string ToValueTime { get; set; }

        /// <summary>選択値と条件("0":一致 "1":不一致、複数選択は "2":いずれか含む "3":含まない)</summary>
        public string SelectValue { get; set; }
        public string SelectCondition { get; set; }
        public string[] MultiSelectValue { get; set; }

        /// <summary>未入力(空)でも通知する</summary>
        public bool IsEmpty { get; set; }
        /// <summary>フィルターが設定されているか(false なら全ての値が通知対象)</summary>
        public bool IsFilter { get; set; }

        /// <summary>テンプレートID(承認クラスター: 入力/承認/差戻、その他: 変更)</summary>
        public string apply_mail { get; set; }
        public string approve_mail { get; set; }
        public string remand_mail { get; set; }
        public string change_mail { get; set; }

        private readonly Dictionary<Mail.Type, string> defaultTemplete = new Dictionary<Mail.Type, string>();

        /// <summary>
        /// フィルター条件を初期化します。
        /// </summary>
        public void Init()
        {
            Keyword01 = Keyword02 = Keyword03 = Keyword04 = Keyword05 = null;
            Keyword06 = Keyword07 = Keyword08 = Keyword09 = Keyword10 = null;
            FromValue = FromCondition = ToValue = ToCondition = null;
            FromValueDate = ToValueDate = FromValueTime = ToValueTime = null;
            SelectValue = SelectCondition = null;
            MultiSelectValue = null;
            IsEmpty = false;
            IsFilter = false;
            apply_mail = approve_mail = remand_mail = change_mail = null;
        }

        /// <summary>
        /// "True"/"true"/"1" を true とします。
        /// </summary>
        public bool ConvertToBoolean(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// クラスターの management/mail からフィルターとテンプレートIDを読み込みます。
        /// </summary>
        public void SetClusterMailFilter(XElement xCluster)
        {
            SetClusterFilter(xCluster, "mail");
        }

        /// <summary>
        /// クラスターの management/{kind} からフィルターとテンプレートIDを読み込みます。
        /// </summary>
        protected void SetClusterFilter(XElement xCluster, string kind)
        {
            XElement mail = xCluster?.Element("management")?.Element(kind);
            ReadFilter(xCluster, kind).CopyFilterTo(this);
            apply_mail = mail?.Element("apply")?.Value;
            approve_mail = mail?.Element("approve")?.Value;
            remand_mail = mail?.Element("remand")?.Value;
            change_mail = mail?.Element("change")?.Value;
        }

        /// <summary>
        /// クラスターの management/mail にフィルターとテンプレートIDを書き込み、そのクラスターを返します。
        /// </summary>
        public virtual XElement UpdateClusterFilter(XElement xCluster, ClusterMailFilter filter)
        {
            return UpdateClusterFilter(xCluster, filter, "mail");
        }

        /// <summary>
        /// クラスターの management/{kind} にフィルターとテンプレートIDを書き込み、そのクラスターを返します。
        /// </summary>
        protected XElement UpdateClusterFilter(XElement xCluster, ClusterMailFilter filter, string kind)
        {
            if (xCluster.Element("management") == null) xCluster.Add(new XElement("management"));
            if (xCluster.Element("management").Element(kind) == null) xCluster.Element("management").Add(new XElement(kind));
            XElement mail = xCluster.Element("management").Element(kind);
            // 書き込みは webhook と同じ形式なので、作業用の要素に書いて mail に移す
            var work = new XElement("cluster", xCluster.Element("type"), new XElement("management", new XElement("webhook", mail.Elements())));
            new ClusterWebhookFilter().UpdateClusterFilter(work, filter);
            mail.ReplaceNodes(work.Element("management").Element("webhook").Elements());
            return xCluster;
        }

        /// <summary>
        /// クラスターの management/{kind}(mail, direct …)のフィルター条件を読み込みます。形式は webhook と同じなので、その読み込みを使います。
        /// </summary>
        internal static ClusterWebhookFilter ReadFilter(XElement xCluster, string kind)
        {
            XElement settings = xCluster?.Element("management")?.Element(kind);
            var reader = new ClusterWebhookFilter();
            reader.SetClusterWebhookFilter(settings == null ? null : new XElement("cluster", xCluster.Element("type"),
                new XElement("management", new XElement("webhook", settings.Elements()))));
            return reader;
        }

        /// <summary>
        /// 条件をコピーします。
        /// </summary>
        internal void CopyFilterTo(ClusterMailFilter target)
        {
            foreach (var p in typeof(ClusterMailFilter).GetProperties())
            {
                if (p.CanWrite) p.SetValue(target, p.GetValue(this));
            }
        }

        /// <summary>
        /// 既定テンプレートID(承認・差戻・入力・変更)を読み込みます。クラスターにテンプレートの設定が無い場合に使います。
        /// </summary>
        public void GetDefaultTemplete()
        {
            foreach (Mail.Type type in new[] { Mail.Type.Apply, Mail.Type.Approve, Mail.Type.Remand, Mail.Type.Change })
            {
                defaultTemplete[type] = Mail.GetDefaultTempleteId(type);
            }
        }

        /// <summary>
        /// 値が変わったクラスターの通知を送信待ちリストに追加します。
        /// 承認クラスターは値の設定で承認通知、値の取消で差戻通知、その他は変更通知で、フィルター条件に合う場合だけです。
        /// テンプレートIDはクラスターの設定(設定要素が無ければ既定、空なら通知しない)です。
        /// </summary>
        public void AppendMailSendData(string beforeValue, string currentValue, int topId, int sheetId, XElement xCluster, ref List<MailSendData> mailSendDatas)
        {
            if ((beforeValue ?? string.Empty) == (currentValue ?? string.Empty)) return;

            SetClusterMailFilter(xCluster);
            Mail.Type type;
            string templeteId;
            if (xCluster.Element("type")?.Value == "Approve")
            {
                type = string.IsNullOrEmpty(currentValue) ? Mail.Type.Remand : Mail.Type.Approve;
                templeteId = type == Mail.Type.Remand ? remand_mail : approve_mail;
            }
            else
            {
                type = Mail.Type.Change;
                templeteId = change_mail;
            }
            if (templeteId == null) defaultTemplete.TryGetValue(type, out templeteId);
            if (string.IsNullOrEmpty(templeteId)) return;

            var matcher = new ClusterWebhookFilter();
            CopyFilterTo(matcher);
            if (!matcher.IsCoincidence(xCluster, currentValue ?? string.Empty, beforeValue)) return;

            mailSendDatas.Add(new MailSendData(type, topId, sheetId, int.Parse(xCluster.Element("clusterId").Value), templeteId));
        }
    }
}
