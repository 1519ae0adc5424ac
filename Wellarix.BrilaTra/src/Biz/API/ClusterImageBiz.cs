/*
 * Handles an upload of one image for a cluster on a report sheet. Regist requires the topId,
 * sheetNo and clusterId request parameters and a non-empty first uploaded file, re-encodes the
 * upload as a PNG Base64 string, and has PutDataRow validate and parse the four values. Inside a
 * transaction it reads the report's xml_data and finds the matching sheet and cluster. If the
 * image is larger than the cluster's box and the cluster is not flagged original, it redraws the
 * image into a bitmap of the box size and swaps in that PNG. PutDataRow.Update then runs the
 * update query, and the row is turned into the result XML.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using log4net;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;
using System.Linq;
using System.Drawing.Imaging;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// Relies on httpContext, queryXml, tran, ConnectionManager and GenerateResult, which are not
    /// declared here and so come from APIBiz.
    /// </summary>
    public class ClusterImageBiz : APIBiz
    {
        public ClusterImageBiz() : base()
        {
            xmlFileName = "ClusterImageBiz.xml";
            // The setting and the file name are joined as plain strings, so the ClientSettings
            // value must already end with a path separator.
            queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + xmlFileName);
            // Sets the shared static count to the number of Fields members, four, every time an
            // instance is built.
            PutDataRow.FIELDS_COUNT = Enum.GetValues(typeof(PutDataRow.Fields)).Length;
        }

        /// <summary>
        /// Reads Request.Files[0] through the httpContext field, so the field must be assigned
        /// first, as Regist does before calling this. The upload is decoded into a Bitmap and saved
        /// again in the requested format, so the result is always in that format whatever was
        /// uploaded. Decoding moves the stream position, which is why Regist sets it back to 0
        /// before reading the stream again.
        /// </summary>
        public string GetBase64FromStream(ImageFormat imgFormat)
        {
            string base64 = null;
            using (System.Drawing.Bitmap img = new System.Drawing.Bitmap(httpContext.Request.Files[0].InputStream))
            using (var memory = new MemoryStream())
            {
                img.Save(memory, imgFormat);
                base64 = Convert.ToBase64String(memory.ToArray());
            }

            return base64;
        }

        public XElement Regist(ConMasHttpContext httpContext)
        {
            int errorCode = 0;
            this.httpContext = httpContext;


            XElement result;

            // Each missing parameter and an empty file give the same error code 2, so the caller
            // cannot tell which input was missing.
            if (string.IsNullOrEmpty(httpContext.Request.Params["topId"]))
            {
                result = CommonErrorGenerator.GenerateError(2);

            }
            else if (string.IsNullOrEmpty(httpContext.Request.Params["sheetNo"]))
            {
                result = CommonErrorGenerator.GenerateError(2);
            }
            else if (string.IsNullOrEmpty(httpContext.Request.Params["clusterId"]))
            {
                result = CommonErrorGenerator.GenerateError(2);
            }
            else if (httpContext.Request.Files[0].InputStream.Length == 0)
            {
                result = CommonErrorGenerator.GenerateError(2);
            }
            else
            {
                // The order of this list has to match the Fields enum, because PutDataRow reads it
                // by index: topId 0, sheetNo 1, clusterId 2, file 3.
                List<string> fields = new List<string>() {
                    httpContext.Request.Params["topId"]
                    ,httpContext.Request.Params["sheetNo"]
                    ,httpContext.Request.Params["clusterId"]
                    ,GetBase64FromStream(ImageFormat.Png)
                };
                var items = new List<ItemRow>();
                var row = new PutDataRow(this);
                row.UploadedFields = fields;

                if (row.Valid())
                {
                    // トランザクション開始
                    using (tran = ConnectionManager.GetConnection().BeginTransaction())
                    {
                        using (var command = DbFactory.CreateCommand())
                        {
                            try
                            {
                                command.Connection = tran.Connection;
                                command.Transaction = tran;

                                // The sheet size read here is the reference size that PointWriter
                                // uses to turn the cluster's left, top, right and bottom values
                                // into a pixel box.
                                var pdfEditor = new PdfEditor(int.Parse(httpContext.Request.Params["topId"]), this.ConnectionManager, string.Empty, string.Empty);
                                var sourceSize = pdfEditor.GetSheetSize(int.Parse(httpContext.Request.Params["sheetNo"]));


                                // The parameter list is cleared here and again in Update, so each
                                // query sees only its own parameters.
                                command.Parameters.Clear();
                                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", httpContext.Request.Params["topId"].ToString()));


                                command.CommandText = queryXml.Element("baseQuery").Element("select").Value;
                                using (DataSet ds = CommandUtility.GetDataSet(command))
                                {
                                    // If the report has no row, or no sheet or cluster matches, no
                                    // resizing happens and Update still stores the PNG made from
                                    // the upload.
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        var xml_data = XElement.Parse(ds.Tables[0].Rows[0]["xml_data"].ToString());

                                        if (xml_data.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == httpContext.Request.Params["sheetNo"].ToString()).Count() > 0)
                                        {
                                            // Runs the same sheetNo filter a second time to take
                                            // the first match. The comparison is on strings, so
                                            // "01" would not match "1".
                                            XElement sheet = xml_data.Element("top").Element("sheets").Elements("sheet").Where(child => child.Element("sheetNo").Value == httpContext.Request.Params["sheetNo"].ToString()).First();

                                            var clusterReportList = new List<ClusterReportData>();
                                            foreach (XElement cluster in sheet.Element("clusters").Elements("cluster"))
                                            {
                                                if (cluster.Element("clusterId").Value == httpContext.Request.Params["clusterId"].ToString())
                                                {
                                                    // Rewinds the stream, because the earlier decode in
                                                    // GetBase64FromStream moved its position.
                                                    httpContext.Request.Files[0].InputStream.Position = 0;
                                                   
                                                    // Loads the image with embedded color management and
                                                    // image-data validation both turned off.
                                                    using (System.Drawing.Image fileImage = System.Drawing.Image.FromStream(httpContext.Request.Files[0].InputStream, false, false))
                                                    {
                                                        var pointWriter = new PointWriter(decimal.Parse(cluster.Element("left").Value),
                                                                                      decimal.Parse(cluster.Element("top").Value),
                                                                                      decimal.Parse(cluster.Element("right").Value),
                                                                                      decimal.Parse(cluster.Element("bottom").Value),
                                                                                      sourceSize.Width, sourceSize.Height);
                                                        var param = new ClusterParameter(cluster.Element("inputParameters").Value);

                                                        //オリジナルサイズの場合
                                                        if ((fileImage.Height <= pointWriter.size.Height &&
                                                            fileImage.Width <= pointWriter.size.Width) ||
                                                            param.IsOriginal)
                                                        {
                                                            // An image that fits inside the box in both
                                                            // dimensions, or a cluster whose inputParameters
                                                            // mark it original, keeps the PNG from the upload.
                                                            // For example, a 300x200 image in a 400x300 box is
                                                            // left as is, but a 500x200 image is redrawn.
                                                            continue;
                                                        }

                                                        // The new bitmap is exactly the box size, so any
                                                        // area the drawn image does not cover stays
                                                        // transparent.
                                                        using (Bitmap resizedBitmap = new Bitmap(pointWriter.size.Width, pointWriter.size.Height))
                                                        {
                                                            using (Graphics g = Graphics.FromImage(resizedBitmap))
                                                            {
                                                                float x = 0;
                                                                float y = 0;
                                                                float dstWidth = float.Parse(fileImage.Width.ToString());
                                                                float dstHeight = float.Parse(fileImage.Height.ToString());

                                                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                                                                // Starts from the image's own width and height at
                                                                // offset 0,0, and rewrites the offset and draw size
                                                                // in place from those values and the box size before
                                                                // drawing.
                                                                pointWriter.resizeImageKeep(ref x, ref y, ref dstWidth, ref dstHeight, pointWriter.size.Width, pointWriter.size.Height);
                                                                g.DrawImage(fileImage, x, y, dstWidth, dstHeight);

                                                                using (var memory = new MemoryStream())
                                                                {
                                                                    resizedBitmap.Save(memory, ImageFormat.Png);
                                                                    // File has to be set as well as UploadedFields[3],
                                                                    // because Valid has already copied the original
                                                                    // value into File and Update binds File, not the
                                                                    // list.
                                                                    row.UploadedFields[3] = Convert.ToBase64String(memory.ToArray());
                                                                    row.File = row.UploadedFields[3];
                                                                }

                                                            }
                                                        }
                                                    }
                                                
                                                }
                                            }
                                        }
                                    }
                                }

                                // Runs after the lookup whether or not a matching cluster was
                                // found.
                                row.Update(command);

                                // コミット
                                tran.Commit();
                            }
                            catch (Exception ex)
                            {
                                // The exception is logged and not rethrown. The transaction is
                                // rolled back and the row is marked recordErrorDb, so the caller
                                // gets a result row carrying that error instead of an exception.
                                tran.Rollback();
                                Global.logger.Error("Regist ClusterImage Rollback.", ex);
                                row.SetResult(ResultCode.recordErrorDb, string.Empty);
                            }
                        }
                    }
                }
                items.Add(row);

                if (errorCode != 0)
                {
                    result = CommonErrorGenerator.GenerateError(errorCode);
                }
                else
                {
                    result = GenerateResult(items);
                }

            }
            return result;
        }


        #region
        protected class PutDataRow : ItemRow
        {
            /// <summary>
            /// The order of the members is the index of each value in UploadedFields, and their
            /// names are also the field names passed to the checks in Valid.
            /// </summary>
            public enum Fields
            {
                topId,
                sheetNo,
                clusterId,
                file,
            }
            public static int FIELDS_COUNT;
            public bool IsFreeText { get; set; }
            public PutDataRow(ClusterImageBiz parent) : base(parent)
            {
                IsFreeText = false;
            }

            /// <summary>
            /// 図面のID
            /// </summary>
            public int TopId { get; set; }

            /// <summary>
            /// 図面出力対象のID
            /// </summary>
            public int SheetNo { get; set; }

            /// <summary>
            /// クラスタのID
            /// </summary>
            public int ClusterId { get; set; }

            /// <summary>
            /// ファイル
            /// </summary>
            public string File { get; set; }

            /// <summary>
            /// Checks the fields in enum order and stops at the first one that sets ErrorCode.
            /// Properties for later fields keep their defaults, and the returned false tells Regist
            /// to skip the database work.
            /// </summary>
            public override bool Valid()
            {
                CheckInt(Fields.topId.ToString(), UploadedFields[(int)Fields.topId], true, false);
                if ((int)ErrorCode != 0) return false;
                if (!IsIgnore(UploadedFields[(int)Fields.topId])) this.TopId = int.Parse(UploadedFields[(int)Fields.topId]);

                CheckInt(Fields.sheetNo.ToString(), UploadedFields[(int)Fields.sheetNo], true, false);
                if ((int)ErrorCode != 0) return false;
                if (!IsIgnore(UploadedFields[(int)Fields.sheetNo])) this.SheetNo = int.Parse(UploadedFields[(int)Fields.sheetNo]);

                CheckInt(Fields.clusterId.ToString(), UploadedFields[(int)Fields.clusterId], true, false);
                if ((int)ErrorCode != 0) return false;
                if (!IsIgnore(UploadedFields[(int)Fields.clusterId])) this.ClusterId = int.Parse(UploadedFields[(int)Fields.clusterId]);

                CheckString(Fields.file.ToString(), UploadedFields[(int)Fields.file], true, false);
                if ((int)ErrorCode != 0) return false;
                if (!IsIgnore(UploadedFields[(int)Fields.file])) this.File = UploadedFields[(int)Fields.file];

                return true;
            }

            /// <summary>
            /// img_base is bound as the bytes decoded from the Base64 string, so the database
            /// receives the raw PNG data and not its text form.
            /// </summary>
            private void AddCommandParam(DbCommand command)
            {
                Action<string, object> CommandParameter = delegate (string param, object value)
                {
                    command.Parameters.Add(DbFactory.CreateParameter(param, value));
                };

                CommandParameter("rep_top_id", this.TopId);
                CommandParameter("rep_sheet_no", this.SheetNo);
                CommandParameter("cluster_id", this.ClusterId);
                CommandParameter("img_base", Convert.FromBase64String(this.File));

            }

            /// <summary>
            /// Clears the parameters first, because the command still holds rep_top_id from the
            /// select in Regist. It then adds this row's values, adds the base class's update
            /// parameters, and runs the update query from the XML file inside the caller's
            /// transaction.
            /// </summary>
            public void Update(DbCommand command)
            {

                command.Parameters.Clear();

                this.AddCommandParam(command);
                this.AddCommandParamUpdate(command);
                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("update").Value;
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
    
}
