/*
 * Rotates an image by any angle about its centre with an affine warp and linear interpolation.
 * Pixels not covered by the source are filled with 255 in every channel. With TrimSize on, the
 * output size is the bounding box of the source rectangle rotated by the angle; otherwise the
 * output keeps the source size. Only the parameterless constructor turns TrimSize on; the angle
 * constructor leaves it false.
 */
using System;
using OpenCvSharp;

namespace LibConMas.Imaging
{
	/// <summary>
	/// 画像の回転
	/// </summary>
	public class RotateOperation : IOperation
	{
		private float angle;

		/// <summary>
		/// Constructor
		/// </summary>
		public RotateOperation()
		{
            TrimSize = true;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public RotateOperation( float angle )
		{
            Angle = angle;
		}

		/// <summary>
		/// Angle
		/// </summary>
		public float Angle
		{
			get { return angle; }
			set { angle = value; }
        }

        /// <summary>
        /// Is Width & Height the same
        /// </summary>
        public bool TrimSize { get; set; }

		/// <summary>
		/// Operator
		/// </summary>
		public Operator Operator
		{
			get	{ return Operator.Rotate; }
		}

		/// <summary>
		/// Operate
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public ConMasImage Operate( ConMasImage image )
		{
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");

            // The angle is normalised into 0 to 360. For example, -30 becomes 330, and 370 becomes
            // 10.
            float ang = angle % 360;
            if (ang < 0)
            {
                ang += 360;
            }
            IplImage src = image.IplImage;
            int outW = src.Width;
            int outH = src.Height;
            if (TrimSize)
            {
                // The box covers the whole source and is turned by the angle. BoxPoints gives its
                // four corners, and their extremes measure the space the rotated picture needs.
                CvBox2D box = new CvBox2D(new CvPoint2D32f(src.Width / 2d, src.Height / 2d), new CvSize2D32f(src.Width, src.Height), ang);
                CvPoint2D32f[] points = box.BoxPoints();
                if (points != null && points.Length > 0)
                {
                    float minX = 0f;
                    float minY = 0f;
                    float maxX = 0f;
                    float maxY = 0f;
                    minX = maxX = points[0].X;
                    minY = maxY = points[0].Y;
                    for (int i = 1; i < points.Length; i++)
                    {
                        minX = Math.Min(minX, points[i].X);
                        maxX = Math.Max(maxX, points[i].X);
                        minY = Math.Min(minY, points[i].Y);
                        maxY = Math.Max(maxY, points[i].Y);
                    }
                    // For example, a 100x100 source at 45 degrees spans about 141.4 in each
                    // direction, so the output is 141x141. A 200x100 source at 90 degrees becomes
                    // 100x200.
                    outW = (int)Math.Round(maxX - minX);
                    outH = (int)Math.Round(maxY - minY);
                }
            }
            IplImage dest = new IplImage(outW, outH, src.Depth, src.NChannels);
            // In OpenCV, a positive angle in this matrix turns the image counter-clockwise as
            // displayed. The scale of 1.0 keeps the original size.
            CvMat mat = Cv.GetRotationMatrix2D(new CvPoint2D32f(src.Width / 2d, src.Height / 2d), ang, 1.0d);
            // The translation is shifted so that the source centre lands on the output centre.
            Cv.mSet(mat, 0, 2, Cv.mGet(mat, 0, 2) + (outW / 2d - src.Width / 2d));
            Cv.mSet(mat, 1, 2, Cv.mGet(mat, 1, 2) + (outH / 2d - src.Height / 2d));
            // FillOutliers writes the fill value of 255 wherever a destination pixel maps outside
            // the source.
            Cv.WarpAffine( image.IplImage, dest, mat ,Interpolation.Linear | Interpolation.FillOutliers , CvScalar.ScalarAll(255));
            return ConMasImage.FromIplImage(dest);
        }
    }
}
