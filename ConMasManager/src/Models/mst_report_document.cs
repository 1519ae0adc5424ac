using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// ライブラリ文書マスタ(mst_report_document / mst_image_document)
    /// </summary>
    [Serializable]
    public class mst_report_document
    {
        [Display(ResourceType = typeof(IRResource), Name = "document_id")]
        public int document_id { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "document_name")]
        public string document_name { get; set; }
        public string document_name_org { get; set; }
        public string document_path { get; set; }
        /// <summary>保存区分（0:ファイル 1:URL 2:FreeDraw）</summary>
        public int document_save_kbn { get; set; }
        public string document_save_kbn_name { get; set; }
        public string document_type { get; set; }
        /// <summary>URL保存時の種類</summary>
        public string document_type_url { get; set; }
        public int document_mobile_save { get; set; }
        public string document_mobile_save_name { get; set; }
        public string content_type { get; set; }
        public DateTime? use_end_time { get; set; }
        /// <summary>保存期間（分）</summary>
        public int? document_life_time { get; set; }
        /// <summary>保存期間（画面入力：日・時間・分）</summary>
        public int? document_life_time_day { get; set; }
        public int? document_life_time_hour { get; set; }
        public int? document_life_time_minuite { get; set; }
        public bool document_manual_download { get; set; }
        public string IsOtherAppOpen { get; set; }
        public int? EditStatus { get; set; }
        public int? LockMode { get; set; }
        public string GpsLat { get; set; }
        public string GpsLon { get; set; }
        public string GpsAlt { get; set; }
        public string Remarks { get; set; }

        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_user")]
        public string sys_regist_user { get; set; }
        public string sys_regist_user_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_regist_time")]
        public DateTime sys_regist_time { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_user")]
        public string sys_update_user { get; set; }
        public string sys_update_user_name { get; set; }
        [Display(ResourceType = typeof(IRResource), Name = "sys_update_time")]
        public DateTime sys_update_time { get; set; }

        /// <summary>紐付く帳票定義・帳票</summary>
        public List<def_top> DefTop { get; set; }
        public List<rep_top> RepTop { get; set; }

        /// <summary>アップロード中のファイル</summary>
        public List<DocumentFiles> UploadFiles { get; set; }
        public string UploadError { get; set; }
        /// <summary>FreeDraw文書のirfdファイル</summary>
        public DocumentIrfdFile IrfdFile { get; set; }

        /// <summary>ロック情報</summary>
        public bool IsLocked { get; set; }
        public string LockUserName { get; set; }
        public string LockDate { get; set; }
        public bool IsEditable { get; set; }

        public mst_report_document()
        {
            DefTop = new List<def_top>();
            RepTop = new List<rep_top>();
            UploadFiles = new List<DocumentFiles>();
            IrfdFile = new DocumentIrfdFile();
        }

        /// <summary>
        /// 保存期間（分）を日・時間・分に分けます。
        /// </summary>
        public void SetLifeTimeDay()
        {
            if (!document_life_time.HasValue)
            {
                document_life_time_day = document_life_time_hour = document_life_time_minuite = null;
                return;
            }
            int minutes = document_life_time.Value;
            document_life_time_day = minutes / (24 * 60);
            document_life_time_hour = minutes % (24 * 60) / 60;
            document_life_time_minuite = minutes % 60;
        }

        /// <summary>
        /// 画面入力の日・時間・分から保存期間（分）を求めます。未入力の場合はnull。
        /// </summary>
        public void SetLifeTimeMinuite()
        {
            if (!document_life_time_day.HasValue && !document_life_time_hour.HasValue && !document_life_time_minuite.HasValue)
            {
                document_life_time = null;
                return;
            }
            document_life_time = (document_life_time_day ?? 0) * 24 * 60 + (document_life_time_hour ?? 0) * 60 + (document_life_time_minuite ?? 0);
        }

        /// <summary>
        /// アップロードファイル
        /// </summary>
        [Serializable]
        public class DocumentFiles
        {
            public string FileName { get; set; }
            /// <summary>一時保存先</summary>
            public string FilePath { get; set; }
            public string FileContentType { get; set; }
            public bool IsDelete { get; set; }
        }

        /// <summary>
        /// FreeDraw文書のirfdファイル
        /// </summary>
        [Serializable]
        public class DocumentIrfdFile
        {
            public int RevNo { get; set; }
            public string FileName { get; set; }
            /// <summary>一時保存先</summary>
            public string FilePath { get; set; }
        }
    }
}
