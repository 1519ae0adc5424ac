/*
 * Stores a floating-point rectangle as position plus size; Left, Top, Right, Bottom and Area are
 * computed on every read, and only Width and Height are checked, while X and Y accept any value.
 */
using System;

namespace LibConMas.Imaging
{
    public class ConMasRect
    {
        float x = 0;

        float y = 0;

        float width = 0;

        float height = 0;

        public ConMasRect()
        {}


        public ConMasRect(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }


        public float Left => X;

        public float Top => Y;

        public float Right => X + Width;

        public float Bottom => Y + Height;

        public float Width
        {
            get { return width; }
            set
            {
                // Zero is accepted, so an empty rectangle is valid; a negative value throws
                // ArgumentException.
                if (value < 0)
                {
                    throw new ArgumentException("Width is not allowed negative number");
                }

                width = value;
            }
        }

        public float Height
        {
            get { return height; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException("Height is not allowed negative number");
                }

                height = value;
            }
        }

        public float Area => Width * Height;

        public float X
        {
            get { return x; }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get { return y; }
            set
            {
                y = value;
            }
        }

        /// <summary>
        /// Turns edges into size: left 2 and right 10 give width 8, while right 1 gives width -1
        /// and the Width setter throws.
        /// </summary>
        public static ConMasRect FromLtrb(float left, float top, float right, float bottom) => new ConMasRect(left, top, right - left, bottom - top);


    }
}
