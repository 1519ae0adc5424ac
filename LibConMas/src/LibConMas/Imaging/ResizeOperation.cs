/*
 * Resizes an image to a target width and height, each of which the setters keep within 1 to 9999,
 * using the chosen interpolation. Aspect decides the geometry. KeepWithObi keeps the source
 * proportions and centres the scaled picture on an ObiColor-filled canvas of the full target size.
 * KeepWithTrimming keeps the proportions and shrinks the output to the scaled size. Any other
 * value stretches the image to exactly the target size.
 */
using System;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class ResizeOperation : IOperation
    {
        private int width;
        private int height;
        private ResizeAspect aspect;
        /// <summary>
        /// Lanczos is used unless Algorithm is set to something else.
        /// </summary>
        private ResizeAlgorithm algorithm = ResizeAlgorithm.Lanczos;
        private System.Drawing.Color obiColor = System.Drawing.Color.Black;
        /// <summary>
        /// Width and Height must stay inside this inclusive range.
        /// </summary>
        private readonly int maxSize = 9999;
        private readonly int minSize = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public ResizeOperation()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public ResizeOperation(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="size"></param>
        public ResizeOperation(System.Drawing.Size size)
        {
            Size = size;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public ResizeOperation(int width, int height, ResizeAspect aspect)
        {
            Width = width;
            Height = height;
            Aspect = aspect;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="size"></param>
        public ResizeOperation(System.Drawing.Size size, ResizeAspect aspect)
        {
            Size = size;
            Aspect = aspect;
        }

        /// <summary>
        /// Aspect
        /// </summary>
        public ResizeAspect Aspect
        {
            get { return aspect; }
            set { aspect = value; }
        }

        /// <summary>
        /// ObiColor
        /// </summary>
        public System.Drawing.Color ObiColor
        {
            get { return obiColor; }
            set { obiColor = value; }
        }

        /// <summary>
        /// ResizeAlgorithm
        /// </summary>
        public ResizeAlgorithm Algorithm
        {
            get { return algorithm; }
            set { algorithm = value; }
        }

        /// <summary>
        /// Size
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return new System.Drawing.Size(width, height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Width
        /// </summary>
        public int Width
        {
            get { return width; }
            set
            {
                // Clamping a value into 1 to 9999 leaves it unchanged only when it is already
                // inside that range. For example, 0 clamps to 1 and is rejected, and 10000 clamps
                // to 9999 and is rejected.
                Except.True(Math.Min(Math.Max(value, minSize), maxSize) == value
                    , typeof(ArgumentOutOfRangeException), "width");
                width = value;
            }
        }

        /// <summary>
        /// Height
        /// </summary>
        public int Height
        {
            get { return height; }
            set
            {
                Except.True(Math.Min(Math.Max(value, minSize), maxSize) == value
                    , typeof(ArgumentOutOfRangeException), "height");
                height = value;
            }
        }

        /// <summary>
        /// Operator
        /// </summary>
        public Operator Operator
        {
            get { return Operator.Resize; }
        }

        /// <summary>
        /// Operate
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public ConMasImage Operate(ConMasImage image)
        {
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");
            // These checks only catch a size that was never set, which happens when the
            // parameterless constructor is used, because the setters never store 0.
            Except.NotZero(width, typeof(ArgumentOutOfRangeException), "width");
            Except.NotZero(height, typeof(ArgumentOutOfRangeException), "height");

            int ResultHeight = height;
            int ResultWidth = width;
            int OutputHeight = height;
            int OutputWidth = width;
            Interpolation ip = Interpolation.NearestNeighbor ;
            // This is the source aspect ratio divided by the target aspect ratio, written as a
            // cross product. A value above 1 means the source is relatively wider than the target.
            // For example, a 2000x1000 source and a 1000x1000 target give 2000*1000/(1000*1000) =
            // 2.0.
            double rate = (image.Width * height) / (double)(image.Height * width);
            switch(algorithm)
            {
                case ResizeAlgorithm.Nearest:
                    ip = Interpolation.NearestNeighbor;
                    break;
                case ResizeAlgorithm.BiLinear:
                    ip = Interpolation.Linear;
                    break;
                case ResizeAlgorithm.BiCubic:
                    ip = Interpolation.Cubic;
                    break;
                case ResizeAlgorithm.Cubic:
                    // ResizeAlgorithm.Cubic selects area resampling here, while BiCubic is the
                    // value that selects cubic interpolation.
                    ip = Interpolation.Area;
                    break;
                case ResizeAlgorithm.Lanczos:
                    ip = Interpolation.Lanczos4;
                    break;
            }

            if (aspect == ResizeAspect.KeepWithObi || aspect == ResizeAspect.KeepWithTrimming)
            {
                if (rate > 1.0)     // widthをheightに合わせる場合
                {
                    // The target width is kept and the height follows the source proportions,
                    // using integer division. For example, 1000 * 1000 / 2000 gives 500 for a
                    // 2000x1000 source.
                    ResultHeight = width * image.Height / image.Width;
                    // Very flat sources can round the height down to 0. For example, a 3000x1
                    // source into a width of 1000 gives 1000*1/3000 = 0, which is rejected here.
                    Except.NotZero(ResultHeight, typeof(ArgumentException), "widthの値が小さすぎます");
                }
                else if (rate < 1.0)  // heightをwidthに合わせる場合 
                {
                    ResultWidth = height * image.Width / image.Height;
                    Except.NotZero(ResultWidth, typeof(ArgumentException), "heightの値が小さすぎます");
                }

                // With trimming, the canvas shrinks to the scaled size. In the 2000x1000 example
                // the output is 1000x500 and there are no bars.
                if (aspect == ResizeAspect.KeepWithTrimming)
                {
                    if (rate > 1.0)
                    {
                        OutputHeight = ResultHeight;
                    }
                    else if (rate < 1.0)
                    {
                        OutputWidth = ResultWidth;
                    }
                }
            }
            IplImage dest = Cv.CreateImage(new CvSize(OutputWidth, OutputHeight), image.IplImage.Depth, image.IplImage.NChannels);
            // The canvas is filled with ObiColor (in BGR channel order) so that any bar left
            // around the scaled picture takes that color.
            Cv.Set(dest, new CvScalar(obiColor.B, obiColor.G, obiColor.R));

            if (aspect == ResizeAspect.KeepWithObi)
            {
                CvRect rext = new CvRect();
                // The scaled picture is centred on the canvas. For example, a 1000x1000 canvas
                // holding 1000x500 gets X = 0 and Y = round(500*0.5) = 250.
                rext.X = (int)Math.Round((OutputWidth - ResultWidth) * 0.5);
                rext.Y = (int)Math.Round((OutputHeight - ResultHeight) * 0.5);
                rext.Width = ResultWidth;
                rext.Height = ResultHeight;
                Cv.SetImageROI(dest, rext);
            }

            // When an ROI is set, Resize scales the source into that region only, so the bars
            // around it keep their ObiColor fill.
            Cv.Resize(image.IplImage, dest, ip);

            if (aspect == ResizeAspect.KeepWithObi)
            {
                // The ROI is cleared so that the returned image covers the whole canvas.
                Cv.ResetImageROI(dest);
            }
            return ConMasImage.FromIplImage(dest);
        }
    }
}
