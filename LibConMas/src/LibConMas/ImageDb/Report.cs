/*
 * Models one report record: numeric ids, code, name, memo, timestamps, analysis status, lead time,
 * post, note slots and input name, each kept in a private field behind a property. String
 * properties return an empty string instead of null, and ids start at -1. ReportStatusToString
 * maps a status to its display label.
 */
using System;

namespace LibConMas.ImageDb
{
    public class Report
    {
        /// <summary>
        /// Fixes the length of the Notes array and the bounds of the note loops in ReportFile, so
        /// changing it changes how many NoteN elements are written and read.
        /// </summary>
        public static readonly int NotesCount = 10;

        /// <summary>
        /// Only BrId is set here; RId and UId keep their initial -1 until assigned.
        /// </summary>
        public Report(int brId)
        {
            this.brId = brId;
        }

        public Report(int rId, int brId, int uId)
        {
            this.rId = rId;
            this.brId = brId;
            this.uId = uId;
        }

        /// <summary>
        /// All three ids and FId start at -1, which is what a record built with the one-argument
        /// constructor reports until a setter changes them.
        /// </summary>
        private int rId = -1;
        public int RId { get { return rId; } set { rId = value; } }

        private int brId = -1;
        public int BrId { get { return brId; } set { brId = value; } }

        private int uId = -1;
        public int UId { get { return uId; } set { uId = value; } }

        private string code;
        /// <summary>
        /// A null backing field reads back as "", so callers never see null from Code, Name, Memo
        /// or InputName.
        /// </summary>
        public string Code { get { return code ?? ""; } set { code = value; } }

        private DateTime createdTime;
        public DateTime CreatedTime { get { return createdTime; } set { createdTime = value; } }

        private DateTime updatedTime;
        public DateTime UpdatedTime { get { return updatedTime; } set { updatedTime = value; } }

        private DateTime analyzeStartedTime;
        public DateTime AnalyzeStartedTime { get { return analyzeStartedTime; } set { analyzeStartedTime = value; } }

        private DateTime analyzeFinishedTime;
        public DateTime AnalyzeFinishedTime { get { return analyzeFinishedTime; } set { analyzeFinishedTime = value; } }

        private string name;
        public string Name { get { return name ?? ""; } set { name = value; } }

        private string memo;
        public string Memo { get { return memo ?? ""; } set { memo = value; } }

        private ReportStatus status = ReportStatus.NoAnalyze;
        public ReportStatus Status { get { return status; } set { status = value; } }

        /// <summary>
        /// Derived from LeadTime with no stored flag of its own. With the default 2400 it is false;
        /// a LeadTime of 99 gives true and 100 gives false.
        /// </summary>
        public bool IsExpress { get { return leadTime < 100; } }

        private int leadTime = 2400;
        public int LeadTime { get { return leadTime; } set { leadTime = value; } }

        private int index;
        public int Index { get { return index; } set { index = value; } }

        private ReportPost post;
        public ReportPost Post { get { return post; } set { post = value; } }

        private int fId = -1;
        public int FId { get { return fId; } set { fId = value; } }

        /// <summary>
        /// The array is created once with NotesCount slots, and every slot is null until assigned.
        /// There is no setter, but callers change entries through the returned array, as
        /// ReadReportFileFormat does.
        /// </summary>
        private string[] notes = new string[NotesCount];
        public string[] Notes { get { return notes; } }

        private string inputName;
        public string InputName { get { return inputName ?? ""; } set { inputName = value; } }

        /// <summary>
        /// Any status outside the five listed cases yields an empty string rather than an
        /// exception.
        /// </summary>
        public static string ReportStatusToString(ReportStatus status)
        {
            switch (status)
            {
            case ReportStatus.Analyzing:
                return "解析中";
            case ReportStatus.AnalyzeWaiting:
                return "解析依頼順番待ち";
            case ReportStatus.Analyzed:
                return "解析済";
            case ReportStatus.Complete:
                return "出力済";
            case ReportStatus.NoAnalyze:
                return "解析しない";
            default:
                return "";
            }
        }
        
    }
}
