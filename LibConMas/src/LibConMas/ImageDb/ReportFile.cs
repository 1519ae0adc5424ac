/*
 * Reads and writes a report definition kept as XML: a Report, a list of field regions (clusters)
 * with a parallel list of their types, and a page image held as element text. Loading runs through
 * FromFile or FromStream into FromReader. FromReader parses the document and picks one of two
 * layouts by the Generator header, and each layout has its own reader that fills a new Report and
 * builds the cluster and type arrays in document order. Saving runs through SaveToWriter and
 * always writes the ReportFile layout, whose element names must match the XPath strings
 * ReadReportFileFormat queries.
 */
using LibConMas.Imaging;
using LibConMas.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// Clusters and ClusterTypes are parallel: entry i of ClusterTypes is the type of entry i of
    /// Clusters.
    /// </summary>
    public class ReportFile
    {
        public Cluster[] Clusters { get; private set; }
        public ClusterType[] ClusterTypes { get; private set; }
        public Report Report { get; private set; }
        public ConMasImage Image { get; private set; }

        /// <summary>
        /// Stores the given arrays as they are. SaveToWriter indexes ClusterTypes by every index of
        /// Clusters, so ClusterTypes must be at least as long, or saving throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ReportFile(Report report, Cluster[] clusters, ClusterType[] clusterTypes, ConMasImage image = null)
        {
            this.Report = report;
            this.Clusters = clusters;
            this.ClusterTypes = clusterTypes;
            this.Image = image;
        }

        /// <summary>
        /// The section name under which FromReader logs parse failures.
        /// </summary>
        public static readonly string Section = "ReportFile";

        /// <summary>
        /// Opens the file as UTF-8 and disposes the reader once parsing ends. Errors from
        /// FromReader are logged there and then reach the caller.
        /// </summary>
        public static ReportFile FromFile(ImageDb imageDb, string fileName)
        {
            ReportFile reportFile = null;
            using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8))
            {
                reportFile = ReportFile.FromReader(reader);
            }
            return reportFile;
        }

        /// <summary>
        /// Disposing the StreamReader also closes the stream passed in, so the caller cannot use it
        /// after this returns.
        /// </summary>
        public static ReportFile FromStream(Stream stream)
        {
            ReportFile reportFile = null;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                reportFile = ReportFile.FromReader(reader);
            }
            return reportFile;
        }

        /// <summary>
        /// The StreamWriter is never disposed here. SaveToWriter closes the XmlTextWriter, which
        /// closes this writer and with it the caller's stream.
        /// </summary>
        public void Save(Stream stream)
        {
            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            this.SaveToWriter(writer);
        }

        /// <summary>
        /// Passing false for append overwrites any existing file rather than adding to it.
        /// </summary>
        public void Save(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                this.SaveToWriter(writer);
            }
        }

        /// <summary>
        /// Takes the first node matching xpath. A missing node throws FileFormatException when
        /// required and otherwise returns defaultValue. A present node has its InnerText converted
        /// by the TypeDescriptor converter for T, so "&lt;RId&gt;12&lt;/RId&gt;" read as int gives
        /// 12.
        /// </summary>
        private static T GetData<T>(XmlDocument xml, string xpath, bool required, T defaultValue = default(T))
        {
            XmlNode node = xml.SelectSingleNode(xpath);
            if (node == null)
            {
                if (required)
                    throw new FileFormatException(string.Format("XML Tag is not found : {0}", xpath));
                else
                    return defaultValue;
            }
            else
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(node.InnerText);
            }
        }

        /// <summary>
        /// Reads the layout found under /ConMas. Only BrId and Image are required; RId falls back
        /// to -1 and CreatedTime to the current time.
        /// </summary>
        private static ReportFile ReadIReporterFormat(XmlDocument xml)
        {
            Report report = new Report(-1);
            ConMasImage image = null;
            List<Cluster> clusters = new List<Cluster>();
            List<ClusterType> clusterTypes = new List<ClusterType>();

            report.RId = GetData<int>(xml, "/ConMas/Header/RId", false, -1);
            report.CreatedTime = GetData<DateTime>(xml, "/ConMas/Header/CreatedDate", false, DateTime.Now);
            report.BrId = GetData<int>(xml, "/ConMas/Report/BrId", true);

            image = ConMasImage.FromBase64( GetData<string>(xml, "/ConMas/Report/Image", true) );

            // Every cluster is marked for analysis, because this layout carries no DoAnalyze
            // element. A missing Type leaves FixedText, and the Value element becomes the
            // cluster's Text.
            foreach (XmlNode n in xml.SelectNodes("/ConMas/Report/Clusters/Cluster"))
            {
                Cluster cluster = new Cluster();
                ClusterType type = ClusterType.FixedText;

                cluster.DoAnalyze = true;

                // Child elements are matched by name in any order. Unknown names are skipped, and
                // a repeated name overwrites the earlier value. int.Parse and float.Parse use the
                // current culture.
                for (int j = 0; j < n.ChildNodes.Count; j++)
                {
                    string key = n.ChildNodes[j].Name;
                    string val = n.ChildNodes[j].InnerText;
                    if (key == "BcId")
                    {
                        cluster.BcId = int.Parse(val);
                    }
                    else if (key == "Left")
                    {
                        cluster.Left = float.Parse(val);
                    }
                    else if (key == "Right")
                    {
                        cluster.Right = float.Parse(val);
                    }
                    else if (key == "Top")
                    {
                        cluster.Top = float.Parse(val);
                    }
                    else if (key == "Bottom")
                    {
                        cluster.Bottom = float.Parse(val);
                    }
                    else if (key == "Type")
                    {
                        type = ClusterTypeUtility.ToClusterType(val);
                    }
                    else if (key == "Value")
                    {
                        cluster.Text = val;
                    }
                }
                clusters.Add(cluster);
                clusterTypes.Add(type);
            }

            return new ReportFile(report, clusters.ToArray(), clusterTypes.ToArray(), image);
        }

        /// <summary>
        /// Reads the layout SaveToWriter writes. Every header and report field is required, so any
        /// missing one throws FileFormatException, while each NoteN falls back to "".
        /// </summary>
        private static ReportFile ReadReportFileFormat(XmlDocument xml)
        {
            Report report = new Report(-1);
            ConMasImage image = null;
            List<Cluster> clusters = new List<Cluster>();
            List<ClusterType> clusterTypes = new List<ClusterType>();

            report.RId = GetData<int>(xml, "/ReportFile/Header/RId", true);
            // ExportedDate is the save time written by SaveToWriter, so after a save and reload
            // CreatedTime holds when the file was written.
            report.CreatedTime = GetData<DateTime>(xml, "/ReportFile/Header/ExportedDate", true);
            report.BrId = GetData<int>(xml, "/ReportFile/Report/BrId", true);
            report.Name = GetData<string>(xml, "/ReportFile/Report/Name", true);
            report.Memo = GetData<string>(xml, "/ReportFile/Report/Memo", true);
            report.Code = GetData<string>(xml, "/ReportFile/Report/Code", true);
            for (int i = 0; i < Report.NotesCount; ++i)
            {
                report.Notes[i] = GetData<string>(xml, "/ReportFile/Report/Note" + i.ToString(), false, "");
            }

            // SaveToWriter nests the image text in a Value child, and InnerText of Image
            // concatenates its descendants' text, so this yields that Value text.
            string imageData = GetData<string>(xml, "/ReportFile/Image", false, null);
            image = imageData == null ? null : ConMasImage.FromBase64(imageData);

            foreach (XmlNode n in xml.SelectNodes("/ReportFile/Clusters/Cluster"))
            {
                Cluster cluster = new Cluster();
                ClusterType type = ClusterType.FixedText;
                // Unlike the i-Reporter reader, DoAnalyze comes from the file, and a cluster
                // without that element keeps whatever new Cluster() set. Value is not read.
                for (int j = 0; j < n.ChildNodes.Count; j++)
                {
                    string key = n.ChildNodes[j].Name;
                    string val = n.ChildNodes[j].InnerText;
                    if (key == "BcId")
                    {
                        cluster.BcId = int.Parse(val);
                    }
                    else if (key == "Left")
                    {
                        cluster.Left = float.Parse(val);
                    }
                    else if (key == "Right")
                    {
                        cluster.Right = float.Parse(val);
                    }
                    else if (key == "Top")
                    {
                        cluster.Top = float.Parse(val);
                    }
                    else if (key == "Bottom")
                    {
                        cluster.Bottom = float.Parse(val);
                    }
                    else if (key == "Type")
                    {
                        type = ClusterTypeUtility.ToClusterType(val);
                    }
                    else if (key == "DoAnalyze")
                    {
                        cluster.DoAnalyze = bool.Parse(val);
                    }
                }
                clusters.Add(cluster);
                clusterTypes.Add(type);
            }

            return new ReportFile(report, clusters.ToArray(), clusterTypes.ToArray(), image);
        }

        /// <summary>
        /// Loads the whole document first, then dispatches on its layout. Any failure is logged
        /// under Section and passed on to the caller.
        /// </summary>
        private static ReportFile FromReader(StreamReader reader)
        {
            ReportFile ret = null;
            try
            {
                XmlDocument xml = new XmlDocument();

                // クラスター情報の取得
                xml.Load(reader);

                // A missing Generator gives "", so anything that lacks an ordinal, case-sensitive
                // "i-Reporter" match goes to ReadReportFileFormat. There a document without
                // /ReportFile/Header/RId fails as a FileFormatException.
                if (GetData<string>(xml, "/ConMas/Header/Generator", false, "").Contains("i-Reporter"))
                {
                    // i-Reporterの出力するデータ（XML）
                    ret = ReadIReporterFormat(xml);
                }
                else
                {
                    // ReportFileの出力するデータ（XML）
                    ret = ReadReportFileFormat(xml);
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ReportFile.Section, ex);
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Writes indented XML, two spaces per level, with standalone="yes". ReportFile is the
        /// root, holding Header, Report, Clusters and an optional Image in that order.
        /// </summary>
        private void SaveToWriter(StreamWriter writer)
        {
            XmlTextWriter xmlWriter = new XmlTextWriter(writer);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.Indentation = 2;
            xmlWriter.WriteStartDocument(true);

            // File
            using (XmlTextWriterScope _ = new XmlTextWriterScope(xmlWriter, "ReportFile"))
            {
                // Header
                using (XmlTextWriterScope header = new XmlTextWriterScope(xmlWriter, "Header"))
                {
                    header.Write("Version", "100");
                    header.Write("RId", this.Report.RId);
                    // Written at save time and read back into Report.CreatedTime.
                    header.Write("ExportedDate", DateTime.Now);
                }

                // Report
                using (XmlTextWriterScope rpt = new XmlTextWriterScope(xmlWriter, "Report"))
                {
                    rpt.Write("BrId", this.Report.BrId);
                    rpt.Write("Name", this.Report.Name);
                    rpt.Write("Memo", this.Report.Memo);
                    rpt.Write("Code", this.Report.Code);
                    // Writes Note0 to Note9, the names ReadReportFileFormat looks up.
                    for (int i = 0; i < Report.NotesCount; ++i)
                    {
                        rpt.Write(string.Format("Note{0}", i), this.Report.Notes[i]);
                    }                    
                }

                // クラスター情報（調整前）
                using (XmlTextWriterScope clusters = new XmlTextWriterScope(xmlWriter, "Clusters"))
                {
                    // The loop length comes from Clusters alone and the same index is used for
                    // ClusterTypes, which keeps the pairing on reload.
                    for (int i = 0; i < this.Clusters.Length; ++i)
                    {
                        var c = this.Clusters[i];
                        var t = this.ClusterTypes[i];
                        using (XmlTextWriterScope cluster = new XmlTextWriterScope(xmlWriter, "Cluster"))
                        {
                            cluster.Write("BcId", c.BcId);
                            // ClusterTypeUtility.ToString and ToClusterType must map to each
                            // other, or a reloaded type differs from the saved one.
                            cluster.Write("Type", ClusterTypeUtility.ToString(t));
                            cluster.Write("Left", c.Left);
                            cluster.Write("Right", c.Right);
                            cluster.Write("Top", c.Top);
                            cluster.Write("Bottom", c.Bottom);
                            // Written as a bool and read back with bool.Parse in
                            // ReadReportFileFormat.
                            cluster.Write("DoAnalyze", c.DoAnalyze);
                        }
                    }
                }

                // 画像データ
                if (this.Image != null)
                {
                    using (XmlTextWriterScope img = new XmlTextWriterScope(xmlWriter, "Image"))
                    {
                        // The image text goes into a Value child of Image, which
                        // ReadReportFileFormat reads through Image's InnerText.
                        img.Write("Value", this.Image.ToRequestData());
                    }
                }
            }

            // Close
            xmlWriter.WriteEndDocument();
            // Flush pushes buffered output through. Close then closes the XmlTextWriter together
            // with the StreamWriter beneath it and that writer's file or stream.
            xmlWriter.Flush();
            xmlWriter.Close();
        }

    }
}
