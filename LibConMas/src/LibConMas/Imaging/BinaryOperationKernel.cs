/*
 * Applies per-byte arithmetic and bitwise operations to 8-bit image buffers, either between two
 * images or between one image and a constant. Each Operate overload allocates an output IplImage
 * with imageA's size, depth and channel count. It then dispatches on the operator to a Do method
 * and wraps the result with ConMasImage.FromIplImage. The Do methods walk raw buffers row by row
 * with Parallel.For, taking the row length from the output's WidthStep. That means every byte of a
 * row, including padding up to the stride, is processed. Arithmetic results are clamped to 0..255;
 * bitwise results keep the low byte.
 */
using OpenCvSharp;
using System;
using System.Threading.Tasks;

namespace LibConMas.Imaging
{
    public class BinaryOperationKernel
    {
        public BinaryOperationKernel()
        {

        }

        /// <summary>
        /// Uses Except.True to throw ArgumentException unless width, height, bits per pixel and
        /// channel count all match. These are the conditions under which two images can be indexed
        /// with the same offsets.
        /// </summary>
        private void CheckImages(ConMasImage imageA, ConMasImage imageB)
        {
            Except.True(imageA.Width == imageB.Width, 
                typeof(ArgumentException), "Width are not match ({0},{1})", imageA.Width, imageB.Width);
            Except.True(imageA.Height == imageB.Height,
                typeof(ArgumentException), "Height are not match ({0},{1})", imageA.Height, imageB.Height);
            Except.True(imageA.BitsPerPixel == imageB.BitsPerPixel,
                typeof(ArgumentException), "BitsPerPixel are not match ({0},{1})", imageA.BitsPerPixel, imageB.BitsPerPixel);
            Except.True(imageA.Channels == imageB.Channels,
                typeof(ArgumentException), "Channels are not match ({0},{1})", imageA.Channels, imageB.Channels);
        }

        /// <summary>
        /// Sums are computed in int before clamping, so 200 + 100 = 300 becomes 255 instead of
        /// wrapping to 44.
        /// </summary>
        public unsafe void DoAdd(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            var dB = (byte*)imageB.IplImage.ImageData.ToPointer();
            // The row stride in bytes is taken from the output and also used to offset both
            // inputs, so all three buffers are expected to share one stride.
            int width = outputImage.WidthStep;

            // Rows are independent, so each parallel iteration reads and writes only its own row.
            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lB = dB + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)Math.Max(0, Math.Min(255, lA[x] + lB[x]));
                }
            });
        }

        /// <summary>
        /// Adds a possibly fractional constant and rounds with Math.Round's default to-even rule,
        /// then clamps. For example, 10 + 2.5 = 12.5 becomes 12. A negative constant subtracts.
        /// </summary>
        public unsafe void DoAddConst(IplImage outputImage, ConMasImage imageA, double value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)Math.Max(0, Math.Min(255, (int)Math.Round(lA[x] + value)));
                }
            });
        }

        /// <summary>
        /// Negative differences clamp to 0; for example, 50 - 80 = -30 becomes 0.
        /// </summary>
        public unsafe void DoSubtract(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            var dB = (byte*)imageB.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lB = dB + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)Math.Max(0, Math.Min(255, lA[x] - lB[x]));
                }
            });
        }

        /// <summary>
        /// Same as DoAddConst with the constant subtracted. For example, 100 - 2.5 = 97.5 rounds to
        /// the even 98.
        /// </summary>
        public unsafe void DoSubtractConst(IplImage outputImage, ConMasImage imageA, double value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)Math.Max(0, Math.Min(255, (int)Math.Round(lA[x] - value)));
                }
            });
        }

        /// <summary>
        /// Products of two bytes reach at most 65025 and are clamped. Any pair whose product
        /// exceeds 255, such as 16 * 16, gives 255.
        /// </summary>
        public unsafe void DoMultiply(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            var dB = (byte*)imageB.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lB = dB + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)Math.Max(0, Math.Min(255, lA[x] * lB[x]));
                }
            });
        }

        /// <summary>
        /// Scales by a constant and clamps: 100 * 0.5 = 50, while 100 * 3 = 300 becomes 255.
        /// Negative constants give 0.
        /// </summary>
        public unsafe void DoMultiplyConst(IplImage outputImage, ConMasImage imageA, double value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)Math.Max(0, Math.Min(255, (int)Math.Round(lA[x] * value)));
                }
            });
        }

        /// <summary>
        /// Integer division truncates, so 7 / 2 = 3. A zero byte in imageB yields 0 for that byte
        /// instead of throwing.
        /// </summary>
        public unsafe void DoDivide(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            var dB = (byte*)imageB.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * width;
                var lB = dB + y * width;
                var lO = dO + y * width;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = lB[x] == 0 ? (byte)0 : (byte)Math.Max(0, Math.Min(255, lA[x] / lB[x]));
                }
            });
        }

        /// <summary>
        /// Uses floating division. The clamped double is truncated by the byte cast, so 7 / 2.0 =
        /// 3.5 becomes 3. A zero constant skips the division and fills the output with 0 through
        /// Set.
        /// </summary>
        public unsafe void DoDivideConst(IplImage outputImage, ConMasImage imageA, double value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            if (value != 0)
            {
                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * width;
                    var lO = dO + y * width;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = (byte)Math.Max(0, Math.Min(255, lA[x] / value));
                    }
                });
            }
            else
            {
                outputImage.Set(0);
            }
        }

        /// <summary>
        /// When the stride is a multiple of four, rows are processed as 32-bit words, four bytes
        /// per AND. Bitwise AND gives the same bytes whichever width is used.
        /// </summary>
        public unsafe void DoAnd(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            int width = outputImage.WidthStep;
            if (width % sizeof(uint) == 0)
            {
                var dO = (uint*)outputImage.ImageData.ToPointer();
                var dA = (uint*)imageA.IplImage.ImageData.ToPointer();
                var dB = (uint*)imageB.IplImage.ImageData.ToPointer();

                // The stride becomes a count of uint words; for example, 640 bytes becomes 160
                // words, used both for row offsets and loop length.
                width /= sizeof(uint);
                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * width;
                    var lB = dB + y * width;
                    var lO = dO + y * width;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = lA[x] & lB[x];
                    }
                });
            }
            else
            {
                // Byte fallback for strides that are not word multiples. The loop length stays the
                // output stride in bytes, while each buffer's row start uses its own WidthStep.
                var dO = (byte*)outputImage.ImageData.ToPointer();
                var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
                var dB = (byte*)imageB.IplImage.ImageData.ToPointer();

                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * imageA.IplImage.WidthStep;
                    var lB = dB + y * imageB.IplImage.WidthStep;
                    var lO = dO + y * outputImage.WidthStep;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = (byte)(lA[x] & lB[x]);
                    }
                });
            }
        }

        /// <summary>
        /// The byte is ANDed with the constant converted to uint, so only the constant's low byte
        /// matters. For example, 256 + 15 acts like 15.
        /// </summary>
        public unsafe void DoAndConst(IplImage outputImage, ConMasImage imageA, int value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            var cvalue = (uint)value;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * imageA.IplImage.WidthStep;
                var lO = dO + y * outputImage.WidthStep;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)(lA[x] & cvalue);
                }
            });
        }

        /// <summary>
        /// Same word-or-byte strategy as DoAnd, combining with bitwise OR.
        /// </summary>
        public unsafe void DoOr(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            int width = outputImage.WidthStep;
            if (width % sizeof(uint) == 0)
            {
                var dO = (uint*)outputImage.ImageData.ToPointer();
                var dA = (uint*)imageA.IplImage.ImageData.ToPointer();
                var dB = (uint*)imageB.IplImage.ImageData.ToPointer();

                width /= sizeof(uint);
                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * width;
                    var lB = dB + y * width;
                    var lO = dO + y * width;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = lA[x] | lB[x];
                    }
                });
            }
            else
            {
                var dO = (byte*)outputImage.ImageData.ToPointer();
                var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
                var dB = (byte*)imageB.IplImage.ImageData.ToPointer();

                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * imageA.IplImage.WidthStep;
                    var lB = dB + y * imageB.IplImage.WidthStep;
                    var lO = dO + y * outputImage.WidthStep;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = (byte)(lA[x] | lB[x]);
                    }
                });
            }
        }

        /// <summary>
        /// value is truncated toward zero by the uint conversion, then its low byte is ORed into
        /// every byte of each row, including padding.
        /// </summary>
        public unsafe void DoOrConst(IplImage outputImage, ConMasImage imageA, double value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            var cvalue = (uint)value;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * imageA.IplImage.WidthStep;
                var lO = dO + y * outputImage.WidthStep;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)(lA[x] | cvalue);
                }
            });
        }

        /// <summary>
        /// Same word-or-byte strategy as DoAnd, with XOR; XOR of an image with itself gives all
        /// zeros.
        /// </summary>
        public unsafe void DoXor(IplImage outputImage, ConMasImage imageA, ConMasImage imageB)
        {
            int width = outputImage.WidthStep;
            if (width % sizeof(uint) == 0)
            {
                var dO = (uint*)outputImage.ImageData.ToPointer();
                var dA = (uint*)imageA.IplImage.ImageData.ToPointer();
                var dB = (uint*)imageB.IplImage.ImageData.ToPointer();

                width /= sizeof(uint);
                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * width;
                    var lB = dB + y * width;
                    var lO = dO + y * width;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = lA[x] ^ lB[x];
                    }
                });
            }
            else
            {
                var dO = (byte*)outputImage.ImageData.ToPointer();
                var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
                var dB = (byte*)imageB.IplImage.ImageData.ToPointer();

                Parallel.For(0, imageA.Height, delegate (int y)
                {
                    var lA = dA + y * imageA.IplImage.WidthStep;
                    var lB = dB + y * imageB.IplImage.WidthStep;
                    var lO = dO + y * outputImage.WidthStep;
                    for (int x = 0; x < width; ++x)
                    {
                        lO[x] = (byte)(lA[x] ^ lB[x]);
                    }
                });
            }
        }

        /// <summary>
        /// XOR with the low byte of the truncated constant; for example, 255 inverts every byte.
        /// </summary>
        public unsafe void DoXorConst(IplImage outputImage, ConMasImage imageA, double value)
        {
            var dO = (byte*)outputImage.ImageData.ToPointer();
            var dA = (byte*)imageA.IplImage.ImageData.ToPointer();
            int width = outputImage.WidthStep;

            var cvalue = (uint)value;

            Parallel.For(0, imageA.Height, delegate (int y)
            {
                var lA = dA + y * imageA.IplImage.WidthStep;
                var lO = dO + y * outputImage.WidthStep;
                for (int x = 0; x < width; ++x)
                {
                    lO[x] = (byte)(lA[x] ^ cvalue);
                }
            });
        }


        /// <summary>
        /// 2入力演算を適用します。
        /// </summary>
        /// <param name="ope">演算子</param>
        /// <param name="imageA">画像A</param>
        /// <param name="value">定数</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(BinaryOperator ope, ConMasImage imageA, double value)
        {
            // The output takes imageA's layout and receives all results; imageA is only read.
            var output = new IplImage(imageA.Width, imageA.Height, imageA.IplImage.Depth, imageA.IplImage.NChannels);
            switch (ope)
            {
                case BinaryOperator.AddConst: DoAddConst(output, imageA, value); break;
                case BinaryOperator.SubtractConst: DoSubtractConst(output, imageA, value); break;
                case BinaryOperator.MultiplyConst: DoMultiplyConst(output, imageA, value); break;
                case BinaryOperator.DivisionConst: DoDivideConst(output, imageA, value); break;
                // Bitwise constants are rounded to the nearest integer first, with ties to even,
                // so 15.6 becomes 16 and 2.5 becomes 2.
                case BinaryOperator.AndConst: DoAndConst(output, imageA, (int)Math.Round(value)); break;
                case BinaryOperator.OrConst: DoOrConst(output, imageA, (int)Math.Round(value)); break;
                case BinaryOperator.XorConst: DoXorConst(output, imageA, (int)Math.Round(value)); break;
                // Two-image operators are rejected here; they go through the image-and-image
                // overload.
                default: throw new ArgumentException($"Invalid Operator {ope}");
            }
            return ConMasImage.FromIplImage(output);
        }

        /// <summary>
        /// 2入力演算を適用します。
        /// </summary>
        /// <param name="ope">演算子</param>
        /// <param name="imageA">画像A</param>
        /// <param name="value">定数</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(BinaryOperator ope, ConMasImage imageA, int value)
        {
            // Arithmetic constants pass as exact doubles. AndConst takes the int directly, while
            // Or and Xor widen it back to double for their parameter.
            var output = new IplImage(imageA.Width, imageA.Height, imageA.IplImage.Depth, imageA.IplImage.NChannels);
            switch (ope)
            {
                case BinaryOperator.AddConst: DoAddConst(output, imageA, value); break;
                case BinaryOperator.SubtractConst: DoSubtractConst(output, imageA, value); break;
                case BinaryOperator.MultiplyConst: DoMultiplyConst(output, imageA, value); break;
                case BinaryOperator.DivisionConst: DoDivideConst(output, imageA, value); break;
                case BinaryOperator.AndConst: DoAndConst(output, imageA, value); break;
                case BinaryOperator.OrConst: DoOrConst(output, imageA, value); break;
                case BinaryOperator.XorConst: DoXorConst(output, imageA, value); break;
                default: throw new ArgumentException($"Invalid Operator {ope}");
            }
            return ConMasImage.FromIplImage(output);
        }

        /// <summary>
        /// 2入力演算を適用します。
        /// </summary>
        /// <param name="ope">演算子</param>
        /// <param name="imageA">画像A</param>
        /// <param name="imageB">画像B</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(BinaryOperator ope, ConMasImage imageA, ConMasImage imageB)
        {
            CheckImages(imageA, imageB);
            // imageB is read with the output's stride and row count, so it is expected to have the
            // same layout as imageA.
            var output = new IplImage(imageA.Width, imageA.Height, imageA.IplImage.Depth, imageA.IplImage.NChannels);
            switch (ope)
            {
                case BinaryOperator.Add: DoAdd(output, imageA, imageB); break;
                case BinaryOperator.Subtract: DoSubtract(output, imageA, imageB); break;
                case BinaryOperator.Multiply: DoMultiply(output, imageA, imageB); break;
                case BinaryOperator.Division: DoDivide(output, imageA, imageB); break;
                case BinaryOperator.And: DoAnd(output, imageA, imageB); break;
                case BinaryOperator.Or: DoOr(output, imageA, imageB); break;
                case BinaryOperator.Xor: DoXor(output, imageA, imageB); break;
                // Constant operators are rejected here; they go through the constant overloads.
                default: throw new ArgumentException($"Invalid Operator {ope}");
            }
            return ConMasImage.FromIplImage(output);
        }
    }

}
