/*
 * Models one form page: its ids, name, memo, code, notes, lead time, images and size, the input
 * fields placed on it, a hidden-field list, a network and an undo network, and child sheets. Two
 * lookups find a field by id or by index with a linear scan of Clusters. Two writers serialize the
 * page to XML through a caller-supplied XmlTextWriter. Export emits a header and a top block that
 * holds one sheet element per entry in Sheets, as the server's definition registration reads it.
 * ExportForIReporter emits a header carrying a target list and a single BlankReport element. Both
 * read the original background image from the ImageDb by BrId and may shrink it before writing it
 * as text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Mono.Data.Sqlite;

using LibConMas;
using LibConMas.Utility;
using LibConMas.Imaging;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Besides its own fields, a page owns child pages in Sheets. The clusters, hidden clusters and
    /// sheets lists are get-only and are created with the instance, so these references are never
    /// null from this class.
    /// </summary>
    public class BlankReport
    {
        /// <summary>
        /// BlankReportに含まれる要素とそのメソッド
        /// </summary>

        #region 変数の定義

        public static readonly int NotesCount = 10;
        /// <summary>
        /// -1 means no stored page; BlankReport(int) replaces it.
        /// </summary>
        private int brId = -1;
        private int def_top_id = -1; // 2015/09/08 BlankReport構成要素からのTopId同期要求に対応
        /// <summary>
        /// No initializer, so both times are DateTime.MinValue until assigned.
        /// </summary>
        private DateTime createdTime;
        private DateTime updatedTime;
        /// <summary>
        /// uId, gId and sheetNo have no initializer and start at 0.
        /// </summary>
        private int uId;
        private int gId;
        private int autoSelectGen = 0;
        private string name = "";
        private string memo = "";
        private int sheetNo;
        private string code = "";
        private int importImage = 0;
        /// <summary>
        /// Both note arrays have NotesCount (10) slots with null entries. Notes and NotesName have
        /// no setter, so the array instances never change, but their elements can be written
        /// through the getters.
        /// </summary>
        private string[] notes = new string[NotesCount];
        private string[] notesName = new string[NotesCount];
        /// <summary>
        /// Starts at 2400 and is written unchanged as LeadTime by ExportForIReporter.
        /// </summary>
        private int leadTime = 2400;
        private BitmapImage reportImage = null;
        private BitmapImage thumbnail = null;
        /// <summary>
        /// Both network collections can be replaced through their setters. Handlers attached to the
        /// previous collection stay on that old instance.
        /// </summary>
        private ObservableCollection<ClusterNetwork> clusterNetwork = new ObservableCollection<ClusterNetwork>();
        private ObservableCollection<ClusterNetwork> undoNetwork = new ObservableCollection<ClusterNetwork>();

        /// <summary>
        /// The order of this list is the order in which both writers emit Cluster elements.
        /// </summary>
        private List<BlankCluster> clusters = new List<BlankCluster>();
        private List<BlankCluster> hiddenClusters = new List<BlankCluster>();

        /// <summary>
        /// Child pages. Export writes one sheet element per entry, and an empty list gives an empty
        /// sheets element.
        /// </summary>
        private List<BlankReport> sheets = new List<BlankReport>();

        /// <summary>
        /// Width and height start at 0 and are not used by the writers.
        /// </summary>
        private float width;
        private float height;

        private int copyDisable = 0;
        private int sheetCopyCheck = 0;

        private Permission permission = new Permission(); // 2015/07/28 TopReport,BlankReport,BlankClusterを囲むPermiossionにactionRestrictionの権限管理ビットを増設
        /// <summary>
        /// Starts at -1; only FocusClusterIndex reads or writes it.
        /// </summary>
        private int focusClusterIndex = -1; // 2015/09/12 Focus cluster index. -1がFocusClusterなしの意味
        #endregion

        #region アクセサ
        public int Def_top_id // 2015/09/08 BlankReport構成要素からのTopId同期要求に対応
        {
            get { return def_top_id; }
            set { def_top_id = value; }
        }
        public int BrId // 20150601
        {
            get { return brId; }
            set { brId = value; }
        }
        public int UId
        {
            get { return uId; }
            set { uId = value; }
        }
        public int GId
        {
            get { return gId; }
            set { gId = value; }
        }
        public int SheetNo
        {
            get { return sheetNo; }
            set { sheetNo = value; }
        }
        public int AutoSelectGen
        {
            get { return autoSelectGen; }
            set { autoSelectGen = value; }
        }
        public Permission Permission
        {
            get { return permission; }
            set { permission = value; }
        }
        public string Memo
        {
            get { return memo; }
            set { memo = value; }
        }
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public DateTime CreatedTime
        {
            get { return createdTime; }
            set { createdTime = value; }
        }
        public DateTime UpdatedTime
        {
            get { return updatedTime; }
            set { updatedTime = value; }
        }
        public int LeadTime
        {
            get { return leadTime; }
            set { leadTime = value; }
        }
        /// <summary>
        /// Returns the live array, so callers fill notes by index from 0 to NotesCount - 1.
        /// </summary>
        public string[] Notes
        {
            get { return notes; }
        }
        // いったんsubmit、おもて面共通情報管理公開テスト終了後に項目順序を入力項目管理の市町村名、区名、地方名・・・とtopTreeの登録日時順にすることを検討中　2014/07/02
        public string[] NotesName // remarkから用語を変更 2014/01/30
        {
            get { return notesName; }
        }
        /// <summary>
        /// Callers add and remove fields through the returned list, since there is no setter.
        /// </summary>
        public List<BlankCluster> Clusters
        {
            get { return clusters; }
        }
        public List<BlankCluster> HiddenClusters
        {
            get { return hiddenClusters; }
        }
        public ObservableCollection<ClusterNetwork> Network
        {
            get { return clusterNetwork; }
            set { clusterNetwork = value; }
        }
        public ObservableCollection<ClusterNetwork> UndoNetwork
        {
            get { return undoNetwork; }
            set { undoNetwork = value; }
        }
        public List<BlankReport> Sheets
        {
            get { return sheets; }
        }
        public BitmapImage ReportImage
        {
            get { return reportImage; }
            set { reportImage = value; }
        }
        public int ImportImage
        {
            get { return importImage; }
            set { importImage = value; }
        }
        public BitmapImage Thumbnail
        {
            get { return thumbnail; }
            set { thumbnail = value; }
        }
        public float Width
        {
            get { return width; }
            set { width = value; }
        }
        public float Height
        {
            get { return height; }
            set { height = value; }
        }
        public int CopyDisable
        {
            get { return copyDisable; }
            set { copyDisable = value; }
        }
        public int SheetCopyCheck
        {
            get { return sheetCopyCheck; }
            set { sheetCopyCheck = value; }
        }
        public int FocusClusterIndex { // 2015/09/12 Focus cluster index. -1がFocusClusterなしの意味
            get { return focusClusterIndex; }
            set { focusClusterIndex = value; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 新規インスタンス
        /// </summary>
        public BlankReport()
        {
            // The field initializers already hold -1. These lines restate them for the
            // parameterless case.
            brId = -1; // 20150601 BlankReportのIDを有効にして、BlankClusterのIDを拡張で。BlankReportなしのIDはIDプロパティのコンストラクタの初期値にする  2015/06/24 今度はlongを見るのではだめでint
            def_top_id = -1; // 2015/09/08 BlankReport構成要素からのTopId同期要求に対応
        }

        /// <summary>
        /// 論理ID指定によるアクセス用インスタンスの新規作成
        /// </summary>
        /// <param name="brId">論理ID</param>
        public BlankReport(int brId)
        {
            // Only brId changes; def_top_id and every other field keep their initializer defaults.
            this.brId = brId; // 新規または定型帳表ID=uIdを入れておく 20150601
        }

        #endregion

        #region コンバータ

        /// <summary>
        /// 構成要素IDから構成要素インスタンスへの変換
        /// </summary>
        /// <param name="bcId">構成要素ID</param>
        /// <returns>構成要素インスタンス</returns>
        public BlankCluster GetBlankClusterById(int bcId)
        {
            // Scans in list order and returns the first field whose CId matches, so with duplicate
            // ids the earlier field wins. Null means no match.
            if (this.Clusters == null) return null;
            foreach (BlankCluster x in this.Clusters)
                if (x.CId == bcId) return x;
            return null;
        }

        /// <summary>
        /// 構成要素Indexから構成要素インスタンスへの変換
        /// </summary>
        /// <param name="index">構成要素Index</param>
        /// <returns>構成要素インスタンス</returns>
        public BlankCluster GetBlankClusterByIndex(int index)
        {
            // Matches on each field's Index property, not its position in the list; with
            // duplicates the first match wins, and null means none.
            if (this.Clusters == null) return null;
            foreach (BlankCluster x in this.Clusters)
                if (x.Index == index) return x;
            return null;
        }

        #endregion

        #region XML変換

        /// <summary>
        /// Element names used by Export for its header, top block and sheet list.
        /// </summary>
        public static readonly string HeaderElement = "header";
        public static readonly string TopElement = "top";
        public static readonly string SheetsElement = "sheets";
        public static readonly string SheetElement = "sheet";

        /// <summary>
        /// imageSize picks the image output: a value above 0 shrinks the page image to an
        /// imageSize-by-imageSize target, and 0 or less writes the original. The caller owns the
        /// writer and must have opened any enclosing element.
        /// </summary>
        public void Export(ImageDb imageDb, XmlTextWriter writer, ImportCommand command, int imageSize)
        {
            // The header takes its version from ImageDb.CurrentDbVersion. command, resultCode and
            // message are written as empty elements.
            writer.WriteStartElement(BlankReport.HeaderElement);
            writer.WriteElementString("version", ImageDb.CurrentDbVersion.ToString());
            writer.WriteElementString("command", "");
            writer.WriteElementString("resultCode", "");
            writer.WriteElementString("message", "");
            writer.WriteElementString("createTime", DateTime.Now.ToString(""));
            writer.WriteEndElement();
            // Every top-level value but the name and the public status is written empty; the server
            // reads the name as defTopName and parses publicStatus as a number. Remark elements are
            // numbered 1 to 10, while the sheet notes below are numbered from 0.
            writer.WriteStartElement(BlankReport.TopElement);
            writer.WriteElementString("topId", "");
            writer.WriteElementString("defTopName", this.Name);
            writer.WriteElementString("reportType", "");
            writer.WriteElementString("sheetCount", "");
            writer.WriteElementString("autoGen", "");
            writer.WriteElementString("mobileSave", "");
            writer.WriteElementString("readOnly", "");
            writer.WriteElementString("thumbnail", "");
            writer.WriteElementString("backgroundImage", "");
            writer.WriteElementString("editStatus", "");
            writer.WriteElementString("publicStatus", PublicStatus.Closed.ToString());
            writer.WriteElementString("remarksName1", "");
            writer.WriteElementString("remarksName2", "");
            writer.WriteElementString("remarksName3", "");
            writer.WriteElementString("remarksName4", "");
            writer.WriteElementString("remarksName5", "");
            writer.WriteElementString("remarksName6", "");
            writer.WriteElementString("remarksName7", "");
            writer.WriteElementString("remarksName8", "");
            writer.WriteElementString("remarksName9", "");
            writer.WriteElementString("remarksName10", "");
            writer.WriteElementString("remarksValue1", "");
            writer.WriteElementString("remarksValue2", "");
            writer.WriteElementString("remarksValue3", "");
            writer.WriteElementString("remarksValue4", "");
            writer.WriteElementString("remarksValue5", "");
            writer.WriteElementString("remarksValue6", "");
            writer.WriteElementString("remarksValue7", "");
            writer.WriteElementString("remarksValue8", "");
            writer.WriteElementString("remarksValue9", "");
            writer.WriteElementString("remarksValue10", "");
            writer.WriteElementString("registTime", "");
            writer.WriteElementString("registUser", "");
            writer.WriteElementString("updateTime", "");
            writer.WriteElementString("updateUser", "");
            // One sheet element per entry in Sheets, inside top. With no sheets, no image is read
            // and only the empty sheets element is written.
            writer.WriteStartElement(SheetsElement);
            int sheetNo = 0;
            foreach (BlankReport sheet in this.Sheets)
            {
                writer.WriteStartElement(SheetElement);
                writer.WriteElementString("updateUser", "");
                // Sheets are numbered from 1 in list order; the server gives defSheetId.
                writer.WriteElementString("sheetNo", (++sheetNo).ToString());
                writer.WriteElementString("defSheetId", "");
                writer.WriteElementString("thumbnail", "");
                // Each sheet element takes its id, name, notes, clusters and image from that sheet.
                writer.WriteElementString("BrId", sheet.BrId.ToString());
                writer.WriteElementString("sheetName", sheet.Name);
                // Writes Note0 through Note9 for the default NotesCount of 10.
                for (int noteIndex = 0; noteIndex < NotesCount; noteIndex++)
                {
                    writer.WriteElementString(string.Format("Note{0}", noteIndex), sheet.Notes[noteIndex]);
                }
                // The cluster elements are named as the server reads them (clusters/cluster with
                // clusterId, name, type and inputParameters).
                writer.WriteStartElement("clusters");
                foreach (BlankCluster x in sheet.Clusters)
                {
                    writer.WriteStartElement("cluster");
                    writer.WriteElementString("CId", x.CId.ToString());
                    writer.WriteElementString("clusterId", x.Index.ToString());
                    writer.WriteElementString("name", x.Name);
                    // The type is written through ClusterTypeUtility.ToString rather than the
                    // enum's own ToString.
                    writer.WriteElementString("type", ClusterTypeUtility.ToString(x.ClusterType));
                    writer.WriteElementString("inputParameters", x.InputParameter);
                    writer.WriteElementString("Left", x.Left.ToString());
                    writer.WriteElementString("Right", x.Right.ToString());
                    writer.WriteElementString("Top", x.Top.ToString());
                    writer.WriteElementString("Bottom", x.Bottom.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("backgroundImage");
                // The using block disposes the original image once its text has been written,
                // including when the resize path is taken.
                using (ConMasImage image = imageDb.GetOriginalBlankReportImage(sheet.BrId))
                {
                    // For example, imageSize 256 resizes with Lanczos to a 256 by 256 target using
                    // ResizeAspect.KeepWithTrimming. An imageSize of 0 skips resizing.
                    if (0 < imageSize)
                    {
                        using (ConMasImage processedImage = ImageProcessor.GetUnionInstance().Operate(image, new ResizeOperation() { Algorithm = ResizeAlgorithm.Lanczos, Aspect = ResizeAspect.KeepWithTrimming, Size = new System.Drawing.Size(imageSize, imageSize) }))
                        {
                            // The resized copy has its own using block, so it is disposed
                            // separately from the original.
                            writer.WriteString(processedImage.ToRequestData());
                        }
                    }
                    else
                    {
                        writer.WriteString(image.ToRequestData());
                    }
                }
                // Closes backgroundImage, then the sheet element, so clusters and backgroundImage
                // end up siblings inside each sheet.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Closes the sheets element opened before the loop, then top.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Element names used by ExportForIReporter.
        /// </summary>
        public static readonly string BlankReportElement = "BlankReport";
        public static readonly string ClustersElement = "Clusters";
        public static readonly string ClusterElement = "Cluster";

        /// <summary>
        /// thumbnail chooses between a 128-pixel resize and the original image. targetList fills
        /// the Header's Target element. Header and BlankReport are written as sibling elements, so
        /// the caller decides what encloses them.
        /// </summary>
        public void ExportForIReporter(ImageDb imageDb, XmlTextWriter writer, ImportCommand command, bool thumbnail, string[] targetList = null)
        {
            int imageSize = 128;
            writer.WriteStartElement("Header");
            writer.WriteElementString("Version", ImageDb.CurrentDbVersion.ToString());
            writer.WriteElementString("DbId", imageDb.DbId.ToString());
            writer.WriteElementString("CreatedDate", DateTime.Now.ToString(""));
            // Only a null list gets the fixed literal target; an empty array is non-null and goes
            // to the joined branch instead.
            if (targetList == null)
            {
                writer.WriteElementString("Target", "ff:aa:bb:cc:dd:ee");
            }
            else
            {
                // The list entries are passed with a comma separator to Functions.Implode, and the
                // result becomes the Target text.
                writer.WriteElementString("Target", Functions.Implode<string>(targetList, ","));
            }
            writer.WriteEndElement();
            writer.WriteStartElement(BlankReportElement);
            // The command argument appears here as its ToString text.
            writer.WriteElementString("Command", command.ToString());
            writer.WriteElementString("BrId", this.BrId.ToString());
            writer.WriteElementString("Name", this.Name);
            writer.WriteElementString("Memo", this.Memo);
            writer.WriteElementString("Code", this.Code);
            writer.WriteElementString("LeadTime", this.LeadTime.ToString());
            // Writes notes Note0 to Note9 from the live Notes array, in index order.
            for (int i = 0; i < NotesCount; i++)
            {
                writer.WriteElementString(string.Format("Note{0}", i), this.Notes[i]);
            }
            writer.WriteStartElement(ClustersElement);
            // Emits each field's id, index, name, type, input parameter and bounding edges, in
            // list order.
            foreach (BlankCluster x in this.Clusters)
            {
                writer.WriteStartElement(ClusterElement);
                writer.WriteElementString("CId", x.CId.ToString());
                writer.WriteElementString("Index", x.Index.ToString());
                writer.WriteElementString("Name", x.Name);
                writer.WriteElementString("Type", ClusterTypeUtility.ToString(x.ClusterType));
                writer.WriteElementString("InputParameter", x.InputParameter);
                writer.WriteElementString("Left", x.Left.ToString());
                writer.WriteElementString("Right", x.Right.ToString());
                writer.WriteElementString("Top", x.Top.ToString());
                writer.WriteElementString("Bottom", x.Bottom.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Image");
            // The original page image is read by BrId and disposed when the block ends.
            using (ConMasImage image = imageDb.GetOriginalBlankReportImage(this.BrId))
            {
                // With thumbnail set, the image is resized with Lanczos and KeepWithTrimming to
                // the fixed 128 by 128 target set at the start of the method.
                if (thumbnail)
                {
                    using (ConMasImage processedImage = ImageProcessor.GetUnionInstance().Operate(image, new ResizeOperation() { Algorithm = ResizeAlgorithm.Lanczos, Aspect = ResizeAspect.KeepWithTrimming, Size = new System.Drawing.Size(imageSize, imageSize) }))
                    {
                        writer.WriteString(processedImage.ToRequestData());
                    }
                }
                else
                {
                    writer.WriteString(image.ToRequestData());
                }
            }
            writer.WriteEndElement();
            // Closes the BlankReport element; the Image element was closed just before it.
            writer.WriteEndElement();
        }

        #endregion

    }
}
