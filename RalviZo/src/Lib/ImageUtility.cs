/*
 * Drives a spreadsheet application over COM to turn a workbook into a PDF, then rasterises one PDF
 * page with Ghostscript and scans its pixels for boxed areas. CanExportPdf creates a short-lived
 * application only to check that one of version 12 or later exists. Constructing an instance
 * starts one hidden application that every ExportPdf call shares until Dispose quits it.
 * GetClusterSize is static and needs no instance: it pipes the rendered page into Image,
 * GetAddress traces box corners and edges, and SortClusters orders the boxes row by row and drops
 * near-duplicates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace RalviZo.Lib
{
    public class ImageUtility : IDisposable
    {
        /// <summary>
        /// Late-bound application object created in the constructor; this instance owns it and
        /// releases it only in Dispose.
        /// </summary>
        private dynamic _application;
        /// <summary>
        /// Read once at construction in a form such as "14.0"; ExportPdf switches on this exact
        /// text.
        /// </summary>
        private string _version;
        const string EXCEL_PROG_ID = "Excel.Application";
        /// <summary>
        /// Tried in this order only when the version-independent ProgID does not resolve, so the
        /// newest listed version wins.
        /// </summary>
        private static readonly List<int> _supportedVersion = new List<int>() { 16, 15, 14, 12 };

        public string ExcelVersion
        {
            get
            {
                return _version;
            }
        }
        /// <summary>
        /// Returns null when neither the plain ProgID nor any listed versioned ProgID resolves; of
        /// the methods here, only CanExportPdf turns that into an error.
        /// </summary>
        public static Type GetExcelType()
        {

            Type type = Type.GetTypeFromProgID(EXCEL_PROG_ID);
            if (type != null)
            {
                return type;
            }
            else
            {
                foreach (int version in _supportedVersion)
                {
                    // Builds names such as "Excel.Application.16", stopping at the first one that
                    // resolves.
                    type = Type.GetTypeFromProgID(EXCEL_PROG_ID + "." + version.ToString());
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            return type;
        }
        /// <summary>
        /// Starts a hidden application; alerts and screen updating are switched off so opening and
        /// exporting do not stop on dialogs or spend time redrawing.
        /// </summary>
        public ImageUtility()
        {
            Type type = GetExcelType();
            _application = Activator.CreateInstance(type);
            _application.DisplayAlerts = false;
            _application.ScreenUpdating = false;
            _version = _application.Version.ToString();
        }
        /// <summary>
        /// Reports problems only by throwing ExcelControllerException with a message key. The probe
        /// instance is released in finally even when the version check throws.
        /// </summary>
        public static void CanExportPdf()
        {
            Type type = GetExcelType();
            if (type == null)
            {
                throw new ExcelControllerException("NoExcelInstalled");
            }

            dynamic applicationX = Activator.CreateInstance(type);
            try
            {

                // Version text such as "14.0" parses to 14; anything below 12 is refused.
                if (float.Parse(applicationX.Version.ToString()) < 12)
                {
                    throw new ExcelControllerException("InvalidExcelVersion");
                }
            }
            finally
            {
                ComRelease.FinalReleaseComObjects(applicationX);
            }
        }

        public void ExportPdf(String sourceXlsPath, String destPdfPath)
        {
            LogController.logger.Info("ExportPdf Start.");
            // Exact strings pick a routine; any other string is compared numerically, so "15.0" or
            // "16.0" also use ExportPdf2010, while "11.0" parses to 11, is not above 12, and is
            // rejected.
            switch (_version)
            {
                case "12.0":
                    ExportPdf2007(sourceXlsPath, destPdfPath);
                    break;
                case "14.0":
                    ExportPdf2010(sourceXlsPath, destPdfPath);
                    break;
                default:
                    if (float.Parse(_version) > 12)
                    {
                        ExportPdf2010(sourceXlsPath, destPdfPath);
                    }
                    else
                    {
                        throw new ExcelControllerException("InvalidExcelVersion");
                    }
                    break;
            }
            LogController.logger.Info("ExportPdf End.");
        }

        /// <summary>
        /// Opens the workbook in the shared application, writes it as PDF, then closes it without
        /// saving and releases the Workbooks and Workbook wrappers in finally, whether or not the
        /// export succeeded.
        /// </summary>
        private void ExportPdf2010(String sourceXlsPath, String destPdfPath)
        {
            // May throw an exception without indicating the error line, so we are surrounding with try-catch.
            // http://support2.microsoft.com/kb/320369/ja
            Microsoft.Office.Interop.Excel.Workbooks workbooks = null;
            Microsoft.Office.Interop.Excel.Workbook workbook = null;
            try
            {
                workbooks = _application.Workbooks;

                // Every optional Open argument is Missing.Value so the application's defaults
                // apply; the export after it writes the whole workbook as PDF at standard quality,
                // with document properties, honouring print areas and without opening the result.
                workbook = workbooks.Open(sourceXlsPath,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value,
                                                                      Missing.Value);

                ((Microsoft.Office.Interop.Excel._Workbook)workbook).ExportAsFixedFormat(Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF,
                                                                    destPdfPath,
                                                                    0,
                                                                    true,
                                                                    false,
                                                                    Missing.Value,
                                                                    Missing.Value,
                                                                    false,
                                                                    Missing.Value);
            }
            catch (Exception e)
            {
                LogController.logger.Error("Export PDF Error.", e);
                // Rethrown after logging so ExportPdf2007 can wrap it and ExportPdf sees the
                // failure.
                throw e;
            }
            finally
            {
                if (workbook != null)
                {
                    // Waits three seconds before closing; every call that opened a workbook pays
                    // this delay.
                    Thread.Sleep(3000);
                    // Closes without saving changes; any error from Close is ignored so the
                    // releases below still run.
                    try { ((Microsoft.Office.Interop.Excel._Workbook)workbook).Close(false, Missing.Value, Missing.Value); }
                    catch { }
                    Marshal.FinalReleaseComObject(workbook);
                }

                if (workbooks != null)
                {
                    Marshal.FinalReleaseComObject(workbooks);
                }
            }
        }

        /// <summary>
        /// Performs the same export as ExportPdf2010; any failure becomes a NoPDFAddin error that
        /// carries the original message as its argument.
        /// </summary>
        private void ExportPdf2007(String sourceXlsPath, String destPdfPath)
        {

            // May throw an exception without indicating the error line, so we are surrounding with try-catch.
            // http://support2.microsoft.com/kb/320369/ja
            try
            {
                ExportPdf2010(sourceXlsPath, destPdfPath);
            }
            catch (Exception e)
            {
                LogController.logger.Error("Export PDF Error.", e);
                throw new ExcelControllerException("NoPDFAddin", new string[] { e.Message });
            }
        }

        /// <summary>
        /// Renders one page of the PDF at 200 dpi as 24-bit colour PNG, reads it straight from
        /// Ghostscript's standard output, and returns the boxes found on it; clusterCount only sets
        /// the starting capacity of the result list.
        /// </summary>
        public static List<ClusterRect> GetClusterSize(string strPdfPath, int page, int clusterCount)
        {
            try
            {
                LogController.logger.Info("GetClusterSize Start.");

                // Ghostscript's console executable must sit in a Ghostscript\bin folder under the
                // application's base directory.
                string gsexe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ghostscript\\bin\\gswin32c.exe");
                // Holds the page number passed in: it becomes both -dFirstPage and -dLastPage, so
                // only that page is rendered.
                int nResolution = page;
                // At 200 dpi an A4 page of 8.27 by 11.69 inches comes out about 1654 by 2338
                // pixels, and the 6-pixel tolerances used later equal about 0.76 mm.
                int PixelPerInch = 200;
                string strOutDevice = "png16m";
                // Always null here, so the password argument below is never added.
                string strPassword = null;

                using (Process process = new Process())
                {
                    process.StartInfo.FileName = gsexe;
                    // -q keeps banner text off standard output, which must carry only image bytes;
                    // -dBATCH and -dNOPAUSE make Ghostscript finish without waiting for input.
                    process.StartInfo.Arguments = " -q";
                    process.StartInfo.Arguments += " -dSAFER";
                    process.StartInfo.Arguments += " -dBATCH";
                    process.StartInfo.Arguments += " -dNOPAUSE";
                    process.StartInfo.Arguments += " -sDEVICE=" + strOutDevice;
                    process.StartInfo.Arguments += " -r" + PixelPerInch;
                    // A dash sends the image to standard output, redirected below, so no temporary
                    // image file is written.
                    process.StartInfo.Arguments += " -sOutputFile=-";
                    process.StartInfo.Arguments += " -dFirstPage=" + nResolution;
                    process.StartInfo.Arguments += " -dLastPage=" + nResolution;
                    if (!String.IsNullOrEmpty(strPassword))
                    {
                        process.StartInfo.Arguments += "-sPDFPassword =" + strPassword;
                    }
                    // The path is quoted so spaces in it stay one argument.
                    process.StartInfo.Arguments += " \"" + strPdfPath + "\"";

                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    LogController.logger.Info("GhostScript Files:" + process.StartInfo.FileName);
                    LogController.logger.Info("GhostScript Args:" + process.StartInfo.Arguments);

                    process.Start();
                    using (Stream stream = process.StandardOutput.BaseStream)
                    {
                        // Image decodes the PNG from the process output, and the boxes are
                        // computed before the stream and process are disposed.
                        return GetAddress(new Image(stream), clusterCount);
                    }
                }
            }
            catch (Exception e)
            {
                LogController.logger.Error("GetClusterSize Error.", e);
                throw e;
            }
        }

        /// <summary>
        /// Scans rows top to bottom and each row left to right, starting at pixel (1,1) so left and
        /// upper neighbours always exist. A black pixel with exactly white pixels to its left and
        /// above is a candidate top-left corner; its right and bottom edges are traced, and boxes
        /// at least 6 pixels each way are kept as fractions of the image size.
        /// </summary>
        private static List<ClusterRect> GetAddress(Image image, int clusterCount)
        {
            LogController.logger.Info("GetAddress Start.");
            try
            {
                List<ClusterRect> clusterList = new List<ClusterRect>(clusterCount);
                for (int y = 1; y < image.Height; y++)
                {
                    for (int x = 1; x < image.Width; x++)
                    {
                        if (image.GetPixelColor(x, y) == Image.Color.Black)
                        {
                            if (image.GetPixelColor(x - 1, y) != Image.Color.White || image.GetPixelColor(x, y - 1) != Image.Color.White)
                            {
                                continue;
                            }
                            Boolean append = true;
                            // Rejects the candidate when all six pixels to its left, six rows
                            // lower, are non-white, meaning dark pixels continue leftwards below
                            // the corner. At x=100, y=50 this checks (99..94, 56). The test is
                            // skipped near the left or bottom border.
                            if (x > 6 && y + 6 < image.Height)
                            {
                                for (int xx = 1; xx <= 6; xx++)
                                {
                                    if (image.GetPixelColor(x - xx, y + 6) == Image.Color.White)
                                    {
                                        break;
                                    }
                                    else if (xx == 6)
                                    {
                                        append = false;
                                    }
                                }
                            }

                            // Same test turned upward: six pixels above the corner row in column
                            // x+6; it runs only when the first test did not already reject.
                            if (y > 6 && x + 6 < image.Width)
                            {
                                if (append)
                                {
                                    for (int yy = 1; yy <= 6; yy++)
                                    {
                                        if (image.GetPixelColor(x + 6, y - yy) == Image.Color.White)
                                        {
                                            break;
                                        }
                                        else if (yy == 6)
                                        {
                                            append = false;
                                        }
                                    }
                                }
                            }

                            if (append == false)
                            {
                                continue;
                            }
                            else
                            {
                                ClusterRect cluster = new ClusterRect();
                                // Positions are fractions of the image size, so x=400 on a
                                // 1654-pixel-wide image gives about 0.242.
                                cluster.Left = (float)x / image.Width;
                                cluster.Top = (float)y / image.Height;
                                // Right edge: walks along the top row to the first white pixel
                                // whose six pixels below hold no black, so a column crossed by a
                                // vertical line does not count.
                                for (int xx = x + 1; xx < image.Width - 1; xx++)
                                {
                                    if (image.GetPixelColor(xx, y) == Image.Color.White)
                                    {
                                        Boolean isEdge = true;
                                        for (int yy = 1; yy <= 6; yy++)
                                        {
                                            if (image.GetPixelColor(xx, y + yy) == Image.Color.Black)
                                            {
                                                isEdge = false;
                                                break;
                                            }
                                        }
                                        if (isEdge)
                                        {
                                            cluster.Right = (float)xx / image.Width;
                                            break;
                                        }
                                    }
                                }
                                // A Right still equal to -1 is taken as no edge found; the box
                                // then extends to the page edge, 1.
                                if (cluster.Right == -1)
                                {
                                    cluster.Right = 1;
                                }
                                // Bottom edge is found the same way down the corner's column,
                                // requiring six non-black pixels to the right.
                                for (int yy = y + 1; yy < image.Height - 1; yy++)
                                {
                                    if (image.GetPixelColor(x, yy) == Image.Color.White)
                                    {
                                        Boolean isEdge = true;
                                        for (int xx = 1; xx <= 6; xx++)
                                        {
                                            if (image.GetPixelColor(x + xx, yy) == Image.Color.Black)
                                            {
                                                isEdge = false;
                                                break;
                                            }
                                        }
                                        if (isEdge)
                                        {
                                            cluster.Bottom = (float)yy / image.Height;
                                            break;
                                        }
                                    }
                                }
                                if (cluster.Bottom == -1)
                                {
                                    cluster.Bottom = 1;
                                }
                                // Keeps only boxes at least six pixels tall and six pixels wide.
                                if (cluster.Bottom - cluster.Top >= (float)6 / image.Height && cluster.Right - cluster.Left >= (float)6 / image.Width)
                                {
                                    clusterList.Add(cluster);
                                }
                            }
                        }
                    }
                }
                // The same 6-pixel tolerance, as fractions of height and width, drives both row
                // grouping and duplicate removal.
                List<ClusterRect> lst = SortClusters(clusterList, (float)6 / image.Height, (float)6 / image.Width);
                LogController.logger.Info("GetAddress End.");
                return lst;
            }
            catch (Exception e)
            {
                LogController.logger.Error("GetAddress Error.", e);
                throw e;
            }
        }

        /// <summary>
        /// Groups boxes into rows by Top within topThreshold, orders each row with ClusterRect's
        /// own comparison, and returns them row after row; a box already placed by an earlier row
        /// is not added again. An empty input returns an empty list.
        /// </summary>
        private static List<ClusterRect> SortClusters(List<ClusterRect> clusterList, float topThreshold, float leftThreshold)
        {
            try
            {
                LogController.logger.Info("SortClusters Start.");
                List<ClusterRect> fetchedClusterList = new List<ClusterRect>(clusterList.Count);
                if (clusterList.Count == 0)
                {
                    return fetchedClusterList;
                }

                // Distinct Top values in scan order; only consecutive repeats are collapsed, which
                // is enough because the scan adds boxes in rising y, so equal Tops sit together.
                List<float> upUniqueTopList = new List<float>(clusterList.Count);
                foreach (ClusterRect cr in clusterList)
                {
                    if (upUniqueTopList.Count == 0 || cr.Top != upUniqueTopList[upUniqueTopList.Count - 1])
                    {
                        upUniqueTopList.Add(cr.Top);
                    }
                }
                while (upUniqueTopList.Count > 0)
                {
                    float top = upUniqueTopList[0];
                    List<ClusterRect> tempClusterList;
                    // A row takes every box whose Top lies within the threshold of this Top, so a
                    // box can fall into two overlapping rows; the IndexOf check keeps its first
                    // placement. With a threshold of 6/2338, about 0.00257, Tops of 0.100 and
                    // 0.102 share a row.
                    tempClusterList = clusterList.FindAll(cluster => ((top - topThreshold) <= cluster.Top) && (cluster.Top <= (top + topThreshold)));
                    tempClusterList.Sort();
                    foreach (ClusterRect cr in tempClusterList)
                    {
                        if (fetchedClusterList.IndexOf(cr) < 0)
                        {
                            fetchedClusterList.Add(cr);

                        }
                    }
                    upUniqueTopList.RemoveAt(0);
                }

                // Walks backwards so RemoveAt never shifts an entry still to be visited. A box is
                // dropped when all four edges lie within the thresholds of the box just before it,
                // so boxes traced from neighbouring corner pixels collapse into one.
                for (int i = fetchedClusterList.Count - 1; i > 0; i--)
                {
                    if (Math.Abs(fetchedClusterList[i].Left - fetchedClusterList[i - 1].Left) <= leftThreshold &&
                        Math.Abs(fetchedClusterList[i].Right - fetchedClusterList[i - 1].Right) <= leftThreshold &&
                        Math.Abs(fetchedClusterList[i].Top - fetchedClusterList[i - 1].Top) <= topThreshold &&
                        Math.Abs(fetchedClusterList[i].Bottom - fetchedClusterList[i - 1].Bottom) <= topThreshold)
                    {
                        fetchedClusterList.RemoveAt(i);
                    }
                }
                LogController.logger.Info("SortClusters End.");
                return fetchedClusterList;
            }
            catch (Exception e)
            {
                LogController.logger.Error("SortClusters Error.", e);
                throw e;
            }
        }

        /// <summary>
        /// Quits the application, ignoring any error from Quit, then releases the COM object so the
        /// application process is not held open by this wrapper.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_application != null)
            {
                try
                {
                    _application.Quit();
                }
                catch { }
            }
            Marshal.FinalReleaseComObject(_application);
        }
    }

}
