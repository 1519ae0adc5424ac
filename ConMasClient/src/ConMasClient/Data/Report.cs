/*
 * Wraps a stored report record for display binding. It exposes the record's identifiers and times,
 * formatted time strings, a processing time, and images loaded from paths the global ImageDb gives
 * for the report's RId. Almost every setter throws InvalidOperationException, so bindings to these
 * properties must be one-way. Cluster data is loaded from ImageDb on first use by Clusters, the
 * indexer or GetClusterRegion, and is then cached in an array indexed by cluster key.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using LibConMas.ImageDb;
using LibConMas;
using System.Collections.Generic;
using ConMasClient.Common;

namespace ConMasClient.Data
{
    public class Report
    {
        // 報告書に記載する作成日などの format
        private static readonly string TimeFormat = @"yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// Highest cluster key loaded, or -1 when the report has none; valid array indexes run from
        /// 0 to clusterCount.
        /// </summary>
        private int clusterCount;
        private Cluster[] clusters;

        /// <summary>
        /// The global instance is read on every access, so paths come from whatever ImageDb is
        /// current at that moment.
        /// </summary>
        private ImageDb ImageDb
        {
            get { return Global.Instance.ImageDb; }
        }

        private LibConMas.ImageDb.Report ReportData { get; set; }
        public Report(LibConMas.ImageDb.Report report) { ReportData = report; }

        public int RId
        {
            get { return ReportData.RId; }
            set { throw new InvalidOperationException(); }
        }

        public int Index
        {
            get { return ReportData.Index; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Each get builds a new image from disk and nothing is cached, so every read of this
        /// property reads the file again; LargeImage and OriginalImage work the same way with their
        /// own paths.
        /// </summary>
        public BitmapImage SmallImage
        {
            get
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(ImageDb.GetSmallReportImagePath(ReportData.RId));
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();

                return image;
            }
            set { throw new InvalidOperationException(); }
        }
        public BitmapImage LargeImage
        {
            get
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(ImageDb.GetLargeReportImagePath(ReportData.RId));
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();

                return image;
            }
            set { throw new InvalidOperationException(); }
        }

        public BitmapImage OriginalImage
        {
            get
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(ImageDb.GetOriginalReportImagePath(ReportData.RId));
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();

                return image;
            }
            set { throw new InvalidOperationException(); }
        }

        public string Status
        {
            get { return LibConMas.ImageDb.Report.ReportStatusToString(ReportData.Status); }
        }
        public DateTime CreatedTime
        {
            get { return ReportData.CreatedTime; }
            set { throw new InvalidOperationException(); }
        }
        public DateTime UpdatedTime
        {
            get { return ReportData.UpdatedTime; }
            set { throw new InvalidOperationException(); }
        }

        public DateTime AnalyzeStartTime
        {
            get { return ReportData.AnalyzeStartedTime; }
            set { throw new InvalidOperationException(); }
        }
        public DateTime AnalyzeFinishTime
        {
            get { return ReportData.AnalyzeFinishedTime; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Puts the formatted update time, a colon and the report index into one line of text.
        /// </summary>
        public string Header
        {
            get { return String.Format("{0} : {1}", UpdatedTimeFormat, Index); }
            set { throw new InvalidOperationException(); }
        }
        public string CreatedTimeFormat
        {
            get
            {
                // In a custom format, "/" and ":" stand for the current culture's date and time
                // separators, so the output can differ between cultures.
                return CreatedTime.ToString(TimeFormat);
            }
            set { throw new InvalidOperationException("CreatedTileFormat"); }
        }
        public string UpdatedTimeFormat
        {
            get { return UpdatedTime.ToString(TimeFormat); }
            set { throw new InvalidOperationException("UpdatedTimeFormat"); }
        }
        public string AnalyzeStartTimeFormat
        {
            get { return AnalyzeStartTime.ToString(TimeFormat); }
            set { throw new InvalidOperationException("AnalyzeStartTimeFormat"); }
        }
        public string AnalyzeFinishTimeFormat
        {
            get { return AnalyzeFinishTime.ToString(TimeFormat); }
            set { throw new InvalidOperationException("AnalyzeFinishTimeFormat"); }
        }
        public bool IsExpress
        {
            get { return ReportData.IsExpress; }
            set { throw new InvalidOperationException("IsExpress"); }
        }
        public string ProcessingTime
        {
            get
            {
                // A negative span, such as a finish time earlier than the start, shows "-".
                // Otherwise hours are the total hours padded to three digits and minutes are the
                // remainder, so 1 day, 2 hours and 5 minutes gives "026:05"; seconds are dropped.
                var timeSpan = AnalyzeFinishTime - AnalyzeStartTime;
                if (timeSpan.TotalMilliseconds < 0)
                    return "-";

                return String.Format("{0:000}:{1:00}", (int)timeSpan.TotalHours, timeSpan.Minutes);
            }
        }

        public string InputName
        {
            get { return ReportData.InputName; }
            set { throw new InvalidOperationException("InputName"); }
        }

        /// <summary>
        /// Fills a temporary dictionary from ImageDb, then copies it into an array sized by the
        /// largest key. Missing keys leave null slots and negative keys are skipped: keys 0, 2 and
        /// 5 give a six-slot array with nulls at 1, 3 and 4.
        /// </summary>
        private void LoadClusters()
        {
            var clusters = new Dictionary<int, Cluster>();

            Global.Instance.ImageDb.GetClusters(clusters, ReportData.RId);

            // Starting at -1 makes a report with no clusters produce a zero-length array.
            clusterCount = -1;
            foreach (var cluster in clusters)
                clusterCount = Math.Max(cluster.Key, clusterCount);

            this.clusters = new Cluster[clusterCount + 1];
            foreach (var cluster in clusters)
            {
                if (0 <= cluster.Key && cluster.Key <= clusterCount)
                    this.clusters[cluster.Key] = cluster.Value;
            }
        }

        /// <summary>
        /// Slots for keys that ImageDb did not return hold null.
        /// </summary>
        public Cluster[] Clusters
        {
            get
            {
                if (clusters == null)
                    LoadClusters();
                return clusters;
            }
        }

        /// <summary>
        /// Returns the cluster's text, or an empty string for a negative index, an index past the
        /// highest key, or text longer than 5000 characters. A slot left null by a missing key
        /// also gives an empty string.
        /// </summary>
        public string this[int index]
        {
            get
            {
                if (index < 0)
                    return "";

                if (clusters == null)
                    LoadClusters();

                if (clusterCount < index)
                    return "";

                if (clusters[index] == null || clusters[index].Text.Length > 5000)
                    return "";

                return clusters[index].Text;
            }
        }

        /// <summary>
        /// Builds a Rect from the cluster's edges: Left 10, Top 20, Right 110 and Bottom 70 give X
        /// 10, Y 20, width 100 and height 50. An out-of-range index returns an empty Rect at the
        /// origin, and Right below Left makes the Width setter throw.
        /// </summary>
        public Rect GetClusterRegion(int index)
        {
            Rect region = new Rect();

            if (index < 0)
                return region;

            if (clusters == null)
                LoadClusters();

            if (clusterCount < index)
                return region;

            var cluster = clusters[index];
            if (cluster == null)
                return region;
            region.X = cluster.Left;
            region.Y = cluster.Top;
            region.Width = cluster.Right - cluster.Left;
            region.Height = cluster.Bottom - cluster.Top;

            return region;
        }
    }
}
