using LibConMas;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using LibConMas.ImageDb;
using System.Text.RegularExpressions;
using LibConMas.Imaging;

namespace ConMasClient.Data
{
    public class ImportSource : INotifyPropertyChanged
    {
        private int index;
        public int Index
        {
            get { return index; }
            set { index = value; OnPropertyChanged("Index"); }
        }

        private bool enabledImport;
        public bool EnabledImport
        {
            get { return enabledImport; }
            set { enabledImport = value; OnPropertyChanged("EnabledImport"); }
        }

        private bool enabledAnalyze;
        public bool EnabledAnalyze
        {
            get { return enabledAnalyze; }
            set { enabledAnalyze = value; OnPropertyChanged("EnabledAnalyze"); }
        }

        private bool enabledExpress;
        public bool EnabledExpress
        {
            get { return enabledExpress; }
            set { enabledExpress = value; OnPropertyChanged("EnabledExpress"); }
        }

        private string targetName;
        public string TargetName
        {
            get { return targetName; }
            set { targetName = value; OnPropertyChanged("TargetName"); }
        }

        private string fileName;
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; OnPropertyChanged("FileName"); }
        }

        private Trimming trimming;
        public Trimming Trimming
        {
            get { return trimming; }
            set { trimming = value; OnPropertyChanged("Trimming"); }
        }

        private double rotation;
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; OnPropertyChanged("Rotation"); }
        }

        private int leadTime;
        public int LeadTime
        {
            get { return leadTime; }
            set { leadTime = value; OnPropertyChanged("LeadTime"); }
        }

        private IMultiPageImage multiPageImage;
        public IMultiPageImage MultiPageImage
        {
            get { return multiPageImage; }
            set { multiPageImage = value; OnPropertyChanged("MultiPageImage"); }
        }

        /// <summary>
        /// Both maps are keyed by an integer and start empty in the constructor; nothing in this
        /// class fills or reads them.
        /// </summary>
        public Dictionary<int, Cluster> Clusters { get; set; }
        public Dictionary<int, Cluster> OriginalClusters { get; set; }

        /// <summary>
        /// Starts unrotated and untrimmed, with empty cluster maps, so neither map is null after
        /// construction unless it is reassigned.
        /// </summary>
        public ImportSource()
        {
            Rotation = 0.0;

            Clusters = new Dictionary<int, Cluster>();
            OriginalClusters = new Dictionary<int, Cluster>();
            Trimming = Trimming.None;
        }

        /// <summary>
        /// Returns object so that one loader serves both result types; the public wrappers cast
        /// with as, so a result of the wrong type becomes null rather than an exception.
        /// </summary>
        private object GetImage(bool isBitmapImage)
        { 
            object result=null;
            Regex regex = new Regex("page://(\\d+)", RegexOptions.IgnoreCase);
            Match match = regex.Match(this.FileName);

            if (match.Success)
            {
                int i = int.Parse(match.Groups[1].Value);
                Except.True
                    (multiPageImage != null, typeof(InvalidOperationException), "Not MultiPageImage");

                if (isBitmapImage)
                {
                    // The page is disposed once it has been converted, because only the
                    // BitmapImage is returned. On the other branch the caller receives the page
                    // itself and is responsible for disposing it.
                    using (var conMasImage = multiPageImage.GetPage(i - 1))
                        result = conMasImage.ToBitmapImage();
                }
                else
                    result = multiPageImage.GetPage(i - 1);
            }
            else
            {
                if (isBitmapImage)
                {
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // new Uri needs an absolute path or URI; a relative file name throws
                    // UriFormatException.
                    bitmapImage.UriSource = new Uri(this.FileName);
                    // OnLoad reads the whole file during EndInit, so the file is not kept open,
                    // and Freeze lets the image be used from other threads.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                    bitmapImage.Freeze();
                    result = bitmapImage;
                }
                else
                {
                    try
                    {
                        result=ConMasImage.FromFile(this.FileName);
                    }
                    catch
                    {
                        // Any failure, including a missing file, is rethrown as a plain Exception
                        // with the file name in its message; the original exception is not
                        // attached as the inner exception.
                        throw new Exception(String.Format("画像の読み込みに失敗しました({0})", this.FileName));
                    }
                }
            }

           return result;
        }

        public BitmapImage GetBitmapImage()
        {
            return GetImage(true) as BitmapImage;
        }

        public ConMasImage GetConMasImage()
        {
            return GetImage(false) as ConMasImage;
        }

        #region INotifyPropertyChanged メンバ

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged メンバ
    }
}
