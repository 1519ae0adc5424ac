/*
 * Runs chains of IOperation steps over ConMasImage objects and locates the paper's outline in an
 * image. Operate feeds each step's result into the next step and returns the last result,
 * disposing each intermediate image once the next step has used it. When dumping is requested and
 * the dump folder already exists, it saves each intermediate image as PNG. CalculateBoundary
 * rotates and shrinks the image, runs an edge and contour chain that ends in corner tracking, and
 * turns the corners into a rectangle measured in fractions of the image size.
 */
using System;

namespace LibConMas.Imaging
{
    public class ImageProcessor : IDisposable
    {
        public static readonly string Section = "ImageProcessor";

        /// <summary>
        /// This is the instance shared through GetUnionInstance. It is created on the first call
        /// and returned unchanged by every later call.
        /// </summary>
        static ImageProcessor unionInstance = null;

        public ImageProcessor()
        {
            DumpPrefix = "";
        }
        public static ImageProcessor GetUnionInstance()
        {
            if (unionInstance == null)
            {
                unionInstance = new ImageProcessor();
            }
            return unionInstance;
        }

        public string DumpPrefix { get; set; }

        /// <summary>
        /// 画像を加工処理する
        /// </summary>
        /// <param name="image"></param>
        /// <param name="operations"></param>
        /// <returns></returns>
        public ConMasImage Operate(ConMasImage image, IOperation[] operations)
        {
            return Operate(image, operations, false);
        }

        public ConMasImage Operate(ConMasImage image, IOperation[] operations, bool dump)
        {
            ConMasImage current = image;
            int dumpCounter = 0;
            string dumpFolder = @"c:\conmas.dump";

            foreach (IOperation ope in operations)
            {
                // Steps run in array order, and each step receives the previous step's output. An
                // empty array returns the input object itself. The previous output is disposed
                // unless it is the caller's input or the step returned it unchanged.
                ConMasImage next = ope.Operate(current);
                if (current != image && current != next)
                {
                    current.Dispose();
                }
                current = next;
                try
                {
                    // The non-short-circuit & always checks that the folder exists, even when dump
                    // is false. Files are written only when both conditions hold, and this code
                    // never creates the folder.
                    if (System.IO.Directory.Exists(dumpFolder) & dump)
                    {
                        // For example, with DumpPrefix "a" the fourth step is saved as
                        // operate_a_003_ followed by that operation's ToString() text and ".png".
                        current.Save(System.IO.Path.Combine(dumpFolder,
                            string.Format("operate_{0}_{1:000}_{2}.png",
                            DumpPrefix, dumpCounter, ope.ToString())), ImageFormat.Png);
                    }
                }
                catch
                {
                }
                // The counter advances whether or not a file was saved, so the dump numbers always
                // match the step positions.
                dumpCounter++;
            }
            return current;
        }

        /// <summary>
        /// 画像を加工処理する
        /// </summary>
        /// <param name="image"></param>
        /// <param name="operation"></param>
        /// <returns></returns>
        public ConMasImage Operate(ConMasImage image, IOperation operation)
        {
            return Operate(image, new IOperation[] { operation });
        }

        public ConMasImage BinaryOperate(BinaryOperator ope, ConMasImage imageA, ConMasImage imageB)
        {
            return new BinaryOperationKernel().Operate(ope, imageA, imageB);
        }
        public ConMasImage BinaryOperate(BinaryOperator ope, ConMasImage imageA, double value)
        {
            return new BinaryOperationKernel().Operate(ope, imageA, value);
        }
        public ConMasImage BinaryOperate(BinaryOperator ope, ConMasImage imageA, int value)
        {
            return new BinaryOperationKernel().Operate(ope, imageA, value);
        }
        /// <summary>
        /// Imageの領域を自動計算
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public ConMasRect CalculateBoundary(ConMasImage targetImage, int angle = 0)
        {
            ConMasRect result = new ConMasRect();
            try
            {
                ConMasImage rotated = null;
                if (angle != 0)
                {
                    // The angle must be a multiple of 90, because Rotate90Operation's setter
                    // rejects anything else.
                    rotated = Operate(targetImage, new Rotate90Operation(angle));
                    targetImage = rotated;
                }
                // Trimming keeps the proportions within a 1000x1000 limit, so the fractions
                // computed below also apply to the rotated image at full size. For example, a
                // 2000x1000 page becomes 1000x500.
                ConMasImage orgImage = Operate(targetImage, new ResizeOperation(1000, 1000, ResizeAspect.KeepWithTrimming) { Algorithm = ResizeAlgorithm.BiCubic });
                ///
                /// Get Boundary
                /// 
                TrackCornerOperation trackCOP = new TrackCornerOperation();
                // The chain converts to gray, binarizes with Otsu, finds edges and cleans them up
                // with dilation, median and erosion. It then draws the filled contours on
                // orgImage, binarizes again, and finally tracks the corners.
                Operate(orgImage, new IOperation[]
                {
                        new GrayscaleOperation(),
                        new ThresholdOperation(){OtsuMethod=true},
                        new CannyOperation(),
                        new AmbitOperation(10),
                        new DilateOperation(1),
                        new MedianOperation(3),
                        new MedianOperation(3),
                        new ErodeOperation(1),
                        new FindContouresOperation(){BasedImage=orgImage,Tickness=0,FillRectangle=true},
                        new GrayscaleOperation(),
                        new ThresholdOperation(){OtsuMethod=true},
                        trackCOP,
                }, true).Dispose();
                // If no corners are found, the whole image (0, 0, 1, 1) is returned.
                if (trackCOP.Corners.Length != 0)
                {
                    // The result is the axis-aligned bounding box of all the corners. For example,
                    // corners (100,50), (900,60), (890,480) and (110,470) on a 1000x500 image give
                    // X 0.1, Y 0.1, Width 0.8 and Height 0.86.
                    int minX = int.MaxValue;
                    int minY = int.MaxValue;
                    int maxX = int.MinValue;
                    int maxY = int.MinValue;
                    foreach (Xy xy in trackCOP.Corners)
                    {
                        minX = (int)Math.Min(minX, xy.X);
                        minY = (int)Math.Min(minY, xy.Y);
                        maxX = (int)Math.Max(maxX, xy.X);
                        maxY = (int)Math.Max(maxY, xy.Y);
                    }
                    result.X = minX / (float)orgImage.Width;
                    result.Y = minY / (float)orgImage.Height;
                    result.Width = (maxX - minX) / (float)orgImage.Width;
                    result.Height = (maxY - minY) / (float)orgImage.Height;
                }
                else
                {
                    result.X = 0f;
                    result.Y = 0f;
                    result.Width = 1f;
                    result.Height = 1f;
                }
                orgImage.Dispose();
                // The rotated copy is disposed here, but the input image belongs to the caller and
                // is not disposed.
                if (rotated != null)
                {
                    rotated.Dispose();
                }
            }
            catch (Exception e)
            {
                // The exception is logged under Section and then thrown again to the caller.
                Log.Exception(Section, e);
                throw e;
            }
            return result;
        }

        // IDisposable メンバ
        public void Dispose()
        {
        }
    }
}
