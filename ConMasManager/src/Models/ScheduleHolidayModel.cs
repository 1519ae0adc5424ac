using Wellarix.BrilaTra.Biz.API;
using System.Collections.Generic;

namespace ConMasManager.Models
{
    /// <summary>
    /// Schedule Holiday Model
    /// </summary>
    [System.Serializable]
    public class ScheduleHolidayModel
    {
        /// <summary>
        /// Actions on the holiday maintenance screen. Values follow declaration order from 0, so
        /// inserting a member renumbers the ones after it.
        /// </summary>
        public enum ActionType
        {
            Delete = 0,     //削除
            CsvUpload,      //CSVアップロード
            CsvImport,      //CSVインポート
            CsvResult,      //CSVインポート結果
        }

        /// <summary>
        /// Calendar Action
        /// </summary>
        public ActionType CalAction { get; set; }

        /// <summary>
        /// Displayed year
        /// </summary>
        public int CurrentYear { get; set; }

        /// <summary>
        /// Holiday List
        /// </summary>
        public List<mst_holiday> HolidayList { get; set; }

        /// <summary>
        /// Holiday Import List
        /// CSVファイルから複数のHoliday情報を取込む用
        /// </summary>
        public List<HolidayBiz.HolidayData> ImportHolidayList { get; set; }

        /// <summary>
        /// Import error flag
        /// </summary>
        public bool IsImportError { get; set; }

        /// <summary>
        /// Retrun Year
        /// </summary>
        public int RetrunYear { get; set; }
        /// <summary>
        /// Retrun Month
        /// </summary>
        public int RetrunMonth { get; set; }
        /// <summary>
        /// Retrun Day
        /// </summary>
        public int RetrunDay { get; set; }
        /// <summary>
        /// Retrun User
        /// </summary>
        public string RetrunUser { get; set; }
        /// <summary>
        /// Retrun Group
        /// </summary>
        public string RetrunGroup { get; set; }
        /// <summary>
        /// Retrun Display
        /// </summary>
        public int RetrunDisplay { get; set; }

        /// <summary>
        /// エンコーディング
        /// </summary>
        public string EncodingCode { get; set; }

        /// <summary>
        /// エンコードリスト
        /// </summary>
        public SelectListEx EncodingList { get; set; }





        /// <summary>
        /// Constructor
        /// </summary>
        public ScheduleHolidayModel()
        {
            // Both lists start empty, so views can enumerate them without null checks. The Retrun*
            // fields default to 0 or null until set.
            HolidayList = new List<mst_holiday>();
            ImportHolidayList = new List<HolidayBiz.HolidayData>();
        }
    }
}
