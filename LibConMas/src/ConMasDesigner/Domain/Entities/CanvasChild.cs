/*
 * Models the items drawn on the page canvas: a page image and movable, resizable reading
 * rectangles. Positions and sizes are fractions of the canvas from 0 to 1, and every property
 * change is announced through PropertyChanged for binding. A Rect holds a reference to the source
 * rectangle of a reading condition. After every Move or Extend it writes its edges back to that
 * rectangle, so the canvas and the source data stay in step.
 */
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using ConMasDesigner.Domain.Enums;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConMasDesigner.Domain.Entities
{
    public class CanvasChild : INotifyPropertyChanged
    {
        /// <summary>
        /// 元データが管理する全体に対する左上の位置(0～1)
        /// </summary>
        private double _left;
        /// <summary>
        /// 元データが管理する全体に対する左上の位置(0～1)
        /// </summary>
        private double _top;


        /// <summary>
        /// 左端キャンバスに対する位置(0～1)
        /// </summary>
        public double Left
        {
            get { return _left; }
            // Raises PropertyChanged only when the value actually changes; no range check is made
            // here.
            set
            {
                if (!value.Equals(_left))
                {
                    _left = value;
                    OnPropertyChanged(nameof(Left));
                }
            }
        }

        /// <summary>
        /// 上端キャンバスに対する位置(0～1)
        /// </summary>
        public double Top
        {
            get { return _top; }
            set
            {
                if (!value.Equals(_top))
                {
                    _top = value;
                    OnPropertyChanged(nameof(Top));
                }
            }
        }


        /// <summary>
        /// Returns the runtime type, for example CanvasChild.Rect, not the declared base type.
        /// </summary>
        public Type Type { get => GetType(); }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when no name is passed.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The initializer sets the base backing field directly, so a Rect, which overrides Index
        /// with its own field, starts at 0 rather than -1.
        /// </summary>
        public virtual int Index { get; set; } = -1;


        /// <summary>
        /// Carries only an image source and uses the inherited position.
        /// </summary>
        public class Image : CanvasChild
        {
            public System.Windows.Media.ImageSource ImageSrc { get; set; }
            public Image(System.Windows.Media.ImageSource source) : base()
            {
                ImageSrc = source;
            }
        }

        /// <summary>
        /// A reading area on the canvas whose Left, Top, Width and Height start at 0 until set.
        /// They are not copied from the source rectangle by the constructor.
        /// </summary>
        public class Rect : CanvasChild
        {
            public Guid ReadingConditionId { get; set; }

            /// <summary>
            /// Must be non-null before Move, Extend or UpdateSourceRectangle is called, because all
            /// three write into it.
            /// </summary>
            private ReadingCondition.Rectangle _srcRect;

            private double _width;

            private double _height;

            private bool _isSelected;
            /// <summary>
            /// 領域指定値が固定かどうかのフラグ。
            /// 定型枠でない場合は、読取領域は元データの矩形になり、
            /// サイズ変更不可、移動不可になる。
            /// </summary>
            private bool _fixed;

            private int _index;
            public override int Index
            {
                get { return _index; }
                set
                {
                    if (value != _index)
                    {
                        _index = value;
                        OnPropertyChanged(nameof(Index));
                    }
                }
            }

            /// <summary>
            /// ソース上の矩形(ReadingCondition.Rectangle )
            /// ソースの座標を変更すると、親のReadingCondition.Rectangleの座標も変更される。
            /// </summary>
            /// <param name="src"></param>
            public Rect(ReadingCondition.Rectangle src) : base()
            {
                // Only the reference is stored; no coordinates are read from it here.
                this._srcRect = src;
            }

            /// <summary>
            /// 位置を更新する。
            /// 矩形の座標を渡されていなければ動かせず、
            /// 渡されていれば元データのソース矩形の座標も更新する。
            /// </summary>
            /// <param name="deltaX">横の移動量</param>
            /// <param name="deltaY">縦の移動量</param>
            public void Move(double deltaX, double deltaY)
            {
                // Each axis is checked on its own. With Left 0.7, Width 0.2 and deltaX 0.15, x is
                // 0.85 and 0.85 + 0.2 = 1.05 exceeds 1, so Left stays put while Top may still
                // move.
                double x = Left + deltaX;
                double y = Top + deltaY;
                if (0 <= x && x + Width <= 1)
                {
                    Left = x;
                }
                if (0 <= y && y + Height <= 1)
                {
                    Top = y;
                }
                // Runs even when neither axis moved, so the source rectangle is always rewritten
                // from the current values.
                UpdateSourceRectangle();
            }

            /// <summary>
            /// Converts position and size into edge coordinates. For example, Left 0.1 with Width
            /// 0.3 gives Right 0.4.
            /// </summary>
            public void UpdateSourceRectangle()
            {
                _srcRect.Left = Left;
                _srcRect.Top = Top;
                _srcRect.Right = Left + Width;
                _srcRect.Bottom = Top + Height;
            }

            /// <summary>
            /// 大きさを更新する。
            /// 矩形の座標を渡されていなければ動かせず、
            /// 渡されていれば元データのソース矩形の座標も更新する。
            /// </summary>
            /// <param name="edgePosition"></param>
            /// <param name="deltaX">横の拡大量</param>
            /// <param name="deltaY">縦の拡大量</param>
            public void Extend(RectEdgePosition edgePosition, double deltaX, double deltaY, double canvasW, double canvasH)
            {
                // Edge flags can be combined for a corner, such as Left with Top. The candidate
                // values are worked on locals so that a rejected resize leaves the rectangle
                // untouched.
                double width = Width;
                double height = Height;

                double left = Left;
                double top = Top;

                if (edgePosition.HasFlag(RectEdgePosition.Left))
                {
                    // Moving the left edge shifts Left and shrinks Width by the same amount, so
                    // the right edge stays fixed; the Top edge does the same vertically.
                    left += deltaX;
                    width -= deltaX;
                }
                if (edgePosition.HasFlag(RectEdgePosition.Right))
                {
                    width += deltaX;
                }
                if (edgePosition.HasFlag(RectEdgePosition.Top))
                {
                    top += deltaY;
                    height -= deltaY;
                }
                if (edgePosition.HasFlag(RectEdgePosition.Bottom))
                {
                    height += deltaY;
                }
                // All or nothing. Each side must be at least 20 canvas units long, and the
                // rectangle must stay within 0 to 1. With canvasW 1000, a width of 0.015 gives 15,
                // which is below 20, so none of the four values change.
                if (20 <= width * canvasW &&
                    20 <= height * canvasH &&
                    0 <= left && left + width <= 1 &&
                    0 <= top && top + height <= 1)
                {
                    Left = left;
                    Top = top;
                    Width = width;
                    Height = height;
                }
                // Called whether or not the resize was accepted.
                UpdateSourceRectangle();
            }

            public double Width
            {
                get { return _width; }
                set
                {
                    if (!value.Equals(_width))
                    {
                        _width = value;
                        OnPropertyChanged(nameof(Width));
                    }
                }
            }

            public double Height
            {
                get { return _height; }
                set
                {
                    if (!value.Equals(_height))
                    {
                        _height = value;
                        OnPropertyChanged(nameof(Height));
                    }
                }
            }
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    // Unlike the other setters, this one notifies even when the value is
                    // unchanged.
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }

            /// <summary>
            /// 領域指定値が固定かどうかのフラグ。
            /// 定型帳票と浮遊帳票とでは表示方法が異なるので分けるために存在する。
            /// 定型枠でない場合は、読取領域は元データの矩形になり、
            /// サイズ変更不可、移動不可になる。
            /// </summary>
            public bool Fixed
            {
                get { return _fixed; }
                set
                {
                    // Notifies only on an actual change, like the position and size setters.
                    if (!value.Equals(_fixed))
                    {
                        _fixed = value;
                        OnPropertyChanged(nameof(Fixed));
                    }
                }
            }
        }
    }
}
