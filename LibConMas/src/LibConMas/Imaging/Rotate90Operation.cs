/*
 * Rotates an image clockwise by a multiple of 90 degrees using System.Drawing's RotateFlip. The
 * image is converted to a Bitmap, rotated in place, and turned back into a new ConMasImage. The
 * Angle setter accepts any multiple of 90 and normalises it to 0, 90, 180 or 270.
 */
using System;
using OpenCvSharp;
namespace LibConMas.Imaging
{
    /// <summary>
    /// ９０度ごとの回転
    /// </summary>
    public class Rotate90Operation : IOperation
    {
        /// <summary>
        /// The angle stays 0 when the parameterless constructor is used, so Operate then returns an
        /// unrotated copy.
        /// </summary>
        private int angle;

        /// <summary>
        /// Constructor
        /// </summary>
        public Rotate90Operation()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="angle"></param>
        public Rotate90Operation(int angle)
        {
            Angle = angle;
        }

        /// <summary>
        /// 角度（０、９０、１８０、２７０)
        /// </summary>
        public int Angle
        {
            get { return angle; }
            set
            {
                // A value that is not a multiple of 90, such as 45, is rejected. Negative values
                // wrap around: -90 % 360 is -90, which becomes 270, and 450 becomes 90.
                Except.True(value % 90 == 0, typeof(ArgumentException), "angle");
                angle = value % 360;
                if (angle < 0)
                {
                    angle += 360;
                }
            }
        }

        /// <summary>
        /// オペレーション
        /// </summary>
        public Operator Operator
        {
            get { return Operator.Rotate90; }
        }

        /// <summary>
        /// オペレート
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public ConMasImage Operate(ConMasImage image)
        {
            ConMasImage result = null;
            using (System.Drawing.Bitmap srcBmp = image.ToBitmap())
            {
                switch (angle)
                {
                    case 90:
                        // Rotations of 90 and 270 swap the bitmap's width and height.
                        srcBmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        break;
                    case 180:
                        srcBmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        break;
                    case 270:
                        srcBmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                        break;
                    case 0:
                    default:
                        break;
                }
                // The conversion happens before the using block disposes the rotated bitmap.
                result = ConMasImage.FromBitmap(srcBmp);
            }
            return result;
        }
    }
}
