/*
 * Saves a form template (a BlankReport with its clusters) and an optional background ConMasImage
 * as one UTF-8 XML document, and reads it back. Loading goes from FromFile or FromStream into
 * FromReader, which reads header and report fields through GetData and builds each BlankCluster by
 * matching child element names. Saving goes from Save into SaveToWriter, which nests
 * XmlTextWriterScope blocks in the same tree shape. Both sides rely on the same fixed element
 * paths under the BlankReportFile root, so a name changed on one side must change on the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;

using LibConMas.Imaging;
using LibConMas.Utility;

namespace LibConMas.ImageDb
{
    public class BlankReportFile
    {
        /// <summary>
        /// Finds the node at xpath and converts its inner text with the TypeDescriptor converter
        /// for T. A missing node returns defaultValue when not required and throws
        /// FileFormatException when required; text that is present but cannot be converted lets the
        /// converter's exception through. Example: "&lt;BrId&gt;12&lt;/BrId&gt;" with T as int
        /// gives 12.
        /// </summary>
        private static T GetData<T>(XmlDocument xml, string xpath
            , bool required, T defaultValue = default(T))
        {
            XmlNode node = xml.SelectSingleNode(xpath);
            if (node == null)
            {
                if (!required)
                {
                    return defaultValue;
                }
                throw new FileFormatException(
                    string.Format("XML Tag is not found : {0}", xpath));
            }

            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(node.InnerText);
        }

        /// <summary>
        /// Section name passed to Log.Exception when loading fails.
        /// </summary>
        public static readonly string Section = "BlankReportFile";


        public BlankReport BlankReport
        {
            get;
            set;
        }

        public ConMasImage Image
        {
            get;
            set;
        }

        public BlankReportFile(BlankReport blankReport, ConMasImage image)
        {
            BlankReport = blankReport;
            Image = image;
        }

        /// <summary>
        /// Everything is built into locals and wrapped in a BlankReportFile only at the end, so a
        /// failure such as a missing required tag or a bad number leaves no partial result. The
        /// exception is logged under Section and thrown again.
        /// </summary>
        private static BlankReportFile FromReader(StreamReader reader)
        {
            BlankReportFile reportFile = null;
            try
            {
                XmlDocument docXml = new XmlDocument();
                BlankReport blankReport = new BlankReport();
                ConMasImage image = null;
                List<BlankCluster> list = new List<BlankCluster>();

                docXml.Load(reader);

                // ヘッダー
                blankReport.BrId = GetData<int>(docXml, "/BlankReportFile/Header/BrId", true);
                // The header BrId must be present, but its value is replaced by the
                // BlankReport/BrId read next. CreatedTime takes the ExportedDate that SaveToWriter
                // stamped with DateTime.Now.
                blankReport.CreatedTime = GetData<DateTime>(docXml, "/BlankReportFile/Header/ExportedDate", true);

                // 帳票
                blankReport.BrId = GetData<int>(docXml, "/BlankReportFile/BlankReport/BrId", true);
                blankReport.Name = GetData<string>(docXml, "/BlankReportFile/BlankReport/Name", true);
                blankReport.Memo = GetData<string>(docXml, "/BlankReportFile/BlankReport/Memo", true);
                blankReport.Code = GetData<string>(docXml, "/BlankReportFile/BlankReport/Code", true);
                // Reads Note0 to Note{NotesCount-1}. A missing note becomes "" instead of failing,
                // so a document with fewer notes still loads.
                for (int i = 0; i < Report.NotesCount; ++i)
                {
                    blankReport.Notes[i] = GetData<string>(docXml, "/BlankReportFile/BlankReport/Note" + i, false, "");
                }

                // 背景イメージ(Optional)
                string imageValue = GetData<string>(docXml, "/BlankReportFile/Image", false);
                // GetData returns null when the Image element is absent, which leaves image null.
                // When the element is present, its inner text (filled by the writer's Value child)
                // is decoded with ConMasImage.FromBase64.
                if (imageValue != null)
                {
                    image = ConMasImage.FromBase64(imageValue);
                }

                // クラスター
                XmlNodeList clusters = docXml.SelectNodes("/BlankReportFile/BlankClusters/BlankCluster");
                {
                    // Each BlankCluster element becomes one BlankCluster, in document order.
                    // Children are matched by element name, so their order is free: unknown names
                    // are skipped, and a missing child leaves the BlankCluster default for that
                    // field.
                    foreach (XmlNode node in docXml.SelectNodes(
                        "/BlankReportFile/BlankClusters/BlankCluster"))
                    {
                        BlankCluster cluster = new BlankCluster();
                        // 属性番号ではなくXMLによって判別する
                        for (int i = 0; i < node.ChildNodes.Count; ++i)
                        {
                            string name = node.ChildNodes[i].Name;
                            string value = node.ChildNodes[i].InnerText;

                            if (name == "BcId")
                            {
                                // int.Parse and float.Parse read with the current culture and
                                // throw on malformed text, which aborts the whole load through the
                                // catch below.
                                cluster.CId = int.Parse(value);
                            }
                            else if (name == "Left")
                            {
                                cluster.Left = float.Parse(value);
                            }
                            else if (name == "Right")
                            {
                                cluster.Right = float.Parse(value);
                            }
                            else if (name == "Top")
                            {
                                cluster.Top = float.Parse(value);
                            }
                            else if (name == "Bottom")
                            {
                                cluster.Bottom = float.Parse(value);
                            }
                            else if (name == "Index")
                            {
                                cluster.Index = int.Parse(value);
                            }
                            else if (name == "Name")
                            {
                                cluster.Name = value;
                            }
                            else if (name == "Code")
                            {
                                cluster.Code = value;
                            }
                            else if (name == "Type")
                            {
                                // ClusterTypeUtility turns the Type text into a ClusterType; it is
                                // the counterpart of the ToString used when saving.
                                cluster.ClusterType = ClusterTypeUtility.ToClusterType(value);
                            }
                            else if (name == "InputParameter")
                            {
                                cluster.InputParameter = value;
                            }
                            else if (name == "DoAnalyze")
                            {
                                cluster.DoAnalyze = bool.Parse(value);
                            }
                            else if (name == "UseColumn")
                            {
                                cluster.UseColumn = bool.Parse(value);
                            }
                            else if (name == "UseTagging")
                            {
                                cluster.UseTagging = bool.Parse(value);
                            }
                        }
                        // Clusters are appended to the list that the new BlankReport already
                        // holds.
                        blankReport.Clusters.Add(cluster);
                    }
                }
                reportFile = new BlankReportFile(blankReport, image);
            }
            catch (Exception ex)
            {
                Log.Exception(Section, ex);
                throw ex;
            }
            return reportFile;
        }

        /// <summary>
        /// Writes the document in a fixed order: header, report fields, clusters, then the optional
        /// image. Closing the XmlTextWriter at the end also closes the StreamWriter and the stream
        /// under it, so both Save overloads leave their target closed.
        /// </summary>
        private void SaveToWriter(StreamWriter writer)
        {
            XmlTextWriter x = new XmlTextWriter(writer);
            x.Formatting = Formatting.Indented;
            x.Indentation = 2;

            // XML宣言文を書きこむのに使う.
            x.WriteStartDocument(true);

            // Root
            using (var root = new XmlTextWriterScope(x, "BlankReportFile"))
            {
                // ヘッダー
                using (var header = new XmlTextWriterScope(x, "Header"))
                {
                    // Version is written as a constant and FromReader does not read it. BrId is
                    // written both here and under BlankReport because the reader requires both
                    // tags.
                    header.Write("Version", "100");
                    header.Write("BrId", BlankReport.BrId);
                    // ExportedDate is the save time, which FromReader loads into CreatedTime.
                    header.Write("ExportedDate", DateTime.Now);
                }

                // 帳票
                using (var report = new XmlTextWriterScope(x, "BlankReport"))
                {
                    report.Write("BrId", BlankReport.BrId);
                    report.Write("Name", BlankReport.Name);
                    report.Write("Memo", BlankReport.Memo);
                    report.Write("Code", BlankReport.Code);
                    // Writes exactly NotesCount notes named Note0, Note1 and so on, matching the
                    // paths FromReader looks up.
                    for (int i = 0; i < Report.NotesCount; ++i)
                    {
                        report.Write(string.Format("Note{0}", i), BlankReport.Notes[i]);
                    }
                }

                // クラスター
                using (new XmlTextWriterScope(x, "BlankClusters"))
                {
                    foreach (BlankCluster cluster in BlankReport.Clusters)
                    {
                        using (var node = new XmlTextWriterScope(x, "BlankCluster"))
                        {
                            // These element names must match the names FromReader tests. The
                            // writing order differs from the reading order, which works because
                            // reading matches by name.
                            node.Write("BcId", cluster.CId);
                            node.Write("Index", cluster.Index);
                            node.Write("Name", cluster.Name);
                            node.Write("Code", cluster.Code);
                            node.Write("DoAnalyze", cluster.DoAnalyze);
                            node.Write("UseColumn", cluster.UseColumn);
                            node.Write("UseTagging", cluster.UseTagging);
                            node.Write("Type", ClusterTypeUtility.ToString(cluster.ClusterType));
                            node.Write("InputParameter", cluster.InputParameter);
                            node.Write("Left", cluster.Left);
                            node.Write("Right", cluster.Right);
                            node.Write("Top", cluster.Top);
                            node.Write("Bottom", cluster.Bottom);
                        }
                    }
                }

                // 背景イメージ(Optional)
                if (Image != null)
                {
                    using (var node = new XmlTextWriterScope(x, "Image"))
                    {
                        // The image goes into a Value child. FromReader reads the inner text of
                        // Image and passes it to ConMasImage.FromBase64, so the ToRequestData text
                        // must be in a form that method accepts.
                        node.Write("Value", Image.ToRequestData());
                    }
                }
            }

            // XML終了
            x.WriteEndDocument();
            x.Flush();
            x.Close();
        }

        public static BlankReportFile FromFile(string fileName)
        {
            // The reader is disposed after loading, which closes the file.
            using (StreamReader reader = new StreamReader(fileName, Encoding.UTF8))
            {
                return FromReader(reader);
            }
        }

        public static BlankReportFile FromStream(Stream stream)
        {
            // The StreamReader is not disposed, so the caller's stream stays open after loading.
            return FromReader(new StreamReader(stream, Encoding.UTF8));
        }


        public void Save(Stream stream)
        {
            // The caller's stream is closed when saving finishes, because SaveToWriter closes its
            // writer.
            SaveToWriter(new StreamWriter(stream, Encoding.UTF8));
        }

        public void Save(string fileName)
        {
            // Creates the target folder first when fileName has a directory part. An existing
            // file is overwritten because append is false.
            string directory = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            SaveToWriter(new StreamWriter(fileName, false, Encoding.UTF8));
        }
    }
}
