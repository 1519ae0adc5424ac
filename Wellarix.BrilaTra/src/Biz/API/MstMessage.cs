using System;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// お知らせメッセージ (mst_message) と、その帳票定義・帳票(組織ID)での使用 (mst_message_link)
    /// </summary>
    [Serializable]
    public class MstMessage
    {
        /// <summary>
        /// 種別
        /// </summary>
        public enum MessageType
        {
            DEF = 0,
            REP = 1,
        }

        public MessageType Type { get; set; }
        public int? MessageId { get; set; }
        public int? Icon { get; set; }
        public string MessageHearder { get; set; }
        public string MessageBody { get; set; }
        public string ImageHearder { get; set; }
        public string Url { get; set; }
        public DateTime? UseStartDate { get; set; }
        public DateTime? UseEndDate { get; set; }
        public string ImageFileName { get; set; }
        public byte[] ImageFile { get; set; }
        /// <summary>画像の変更有無（true のときだけ image_file を書き換える）</summary>
        public bool IsImageUpdate { get; set; }
        public string Remarks { get; set; }
        /// <summary>表示対象組織ID (def_top_org / rep_top_org)</summary>
        public int? TopOrgId { get; set; }
        public string UserId { get; set; }
        public string Term { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
