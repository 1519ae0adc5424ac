using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ConMasDesigner.Domain.Helpers;
using LibConMas.ImageDb;
using LibConMas.Imaging;
using Xunit;

namespace LibConMas.Tests
{
    public class ImagingAndTableTests
    {
        private static ConMasImage Image(int width, int height, Color color, bool alpha = false)
        {
            var format = alpha ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : System.Drawing.Imaging.PixelFormat.Format24bppRgb;
            using (var bmp = new Bitmap(width, height, format))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(color);
                return ConMasImage.FromBitmap(bmp);
            }
        }

        private static Color Pixel(ConMasImage image, int x, int y)
        {
            using (var bmp = image.ToBitmap()) return bmp.GetPixel(x, y);
        }

        [Fact]
        public void Rotate_TrimmedOutputHoldsTheWholePicture()
        {
            using (var image = Image(200, 100, Color.Black))
            using (var result = new RotateOperation { Angle = 90 }.Operate(image))
            {
                Assert.Equal(new Size(100, 200), result.Size);
                Assert.Equal(0, Pixel(result, 2, 2).R);
                Assert.Equal(0, Pixel(result, 97, 197).R);
            }
        }

        [Fact]
        public void Resize_BarsTakeTheObiColor()
        {
            using (var image = Image(200, 100, Color.Black))
            using (var result = new ResizeOperation(100, 100, ResizeAspect.KeepWithObi) { ObiColor = Color.White }.Operate(image))
            {
                Assert.Equal(Color.White.ToArgb(), Pixel(result, 50, 5).ToArgb());
                Assert.Equal(0, Pixel(result, 50, 50).R);
            }
        }

        [Fact]
        public void ToRgb_KeepsTheColoursOfAFourChannelPicture()
        {
            using (var image = Image(10, 10, Color.Blue, alpha: true))
            using (var result = new ToRgbOperation().Operate(image))
            {
                Assert.Equal(4, image.Channels);
                var c = Pixel(result, 5, 5);
                Assert.Equal(new[] { 0, 0, 255 }, new[] { (int)c.R, c.G, c.B });
            }
        }

        [Fact]
        public void Sharpen_LeavesAFlatPictureUnchanged()
        {
            using (var image = Image(20, 20, Color.FromArgb(100, 100, 100), alpha: true))
            using (var result = new SharpenOperation { Volume = 1, Range = 3, Threshold = 50 }.Operate(image))
            {
                Assert.Equal(100, Pixel(result, 10, 10).R);
            }
        }

        [Fact]
        public void CorrectDistortion_AcceptsPointsInOrderAroundTheQuadrilateral()
        {
            var points = new[] { new Point(0, 0), new Point(300, 0), new Point(300, 300), new Point(0, 300) };
            using (var image = Image(400, 400, Color.Gray))
            using (var result = new CorrectDistortion(points).Operate(image))
            {
                Assert.Equal(new Size(400, 400), result.Size);
            }
        }

        [Fact]
        public void CorrectDistortion_LeavesTheCallersPointsInTheirOrder()
        {
            var points = new[] { new Point(0, 0), new Point(300, 0), new Point(0, 300), new Point(300, 300) };
            using (var image = Image(400, 400, Color.Gray))
            using (new CorrectDistortion(points).Operate(image))
            {
                Assert.Equal(new Point(0, 300), points[2]);
            }
        }

        private class InputKept : IOperation
        {
            public ConMasImage Input;
            public Operator Operator => Operator.Grayscale;
            public ConMasImage Operate(ConMasImage image)
            {
                Input = image;
                return new GrayscaleOperation().Operate(image);
            }
        }

        [Fact]
        public void Processor_ReleasesTheImagesBetweenSteps()
        {
            var kept = new InputKept();
            using (var image = Image(20, 20, Color.Gray))
            using (var result = new ImageProcessor().Operate(image, new IOperation[] { new ResizeOperation(10, 10, ResizeAspect.Ignore), kept }))
            {
                Assert.Null(kept.Input.IplImage);
                Assert.NotNull(image.IplImage);
                Assert.NotNull(result.IplImage);
            }
        }

        [Fact]
        public void Composite_DefaultOpacityDrawsTheOverlay()
        {
            using (var image = Image(100, 100, Color.Black))
            using (var overlay = Image(100, 100, Color.White))
            using (var result = new CompositeOperation(overlay).Operate(image))
            {
                Assert.Equal(255, Pixel(result, 50, 50).R);
            }
        }

        [Fact]
        public void Composite_AreaPastTheRightEdgeBlendsTheClippedPart()
        {
            using (var image = Image(100, 100, Color.Black))
            using (var overlay = Image(50, 50, Color.White))
            using (var result = new CompositeOperation(overlay, new Point(80, 80), 1f).Operate(image))
            {
                Assert.Equal(255, Pixel(result, 90, 90).R);
                Assert.Equal(0, Pixel(result, 50, 50).R);
            }
        }

        [Fact]
        public void Composite_ReusedAfterAnAreaLeftOfTheImageStillBlends()
        {
            using (var image = Image(100, 100, Color.Black))
            using (var overlay = Image(50, 50, Color.White))
            {
                var op = new CompositeOperation(overlay, new Point(-20, 0), 1f);
                op.Operate(image).Dispose();
                op.Area = new Rectangle(0, 0, 50, 50);
                using (var result = op.Operate(image)) Assert.Equal(255, Pixel(result, 45, 10).R);
            }
        }

        [Fact]
        public void EdgeOcr_TableColumnWithoutRowsHasNoClusters()
        {
            var data = new TableData { No = 1, Name = "表1" };
            data.Columns.Add(new TableColumn { No = 1, Name = "A" });
            var tables = EdgeOCRMethods.ConvertClusterTables(new List<TableData> { data }, new Dictionary<int, Dictionary<int, BlankCluster>>());
            Assert.Empty(EdgeOCRMethods.GetOfClusterIdsFromTableColumn(tables[1], 1).ToList());
        }
    }
}
