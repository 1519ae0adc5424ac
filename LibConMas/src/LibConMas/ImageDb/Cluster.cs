/*
 * Holds one field's box as fractions of the image size, together with its text and an analysis
 * flag, and links it to a blank-form cluster by BcId. ClipOut.Clip turns these edges into pixels.
 */
using System;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// クラスター.
    /// </summary>
    /// <remarks>
    /// 切り出し済みイメージの帳票記入情報として利用されます.
    /// </remarks>
    public class Cluster
    {
        #region 公開メソッド

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public Cluster()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="bcId">空帳票クラスターID.</param>
        /// <param name="text">テキスト.</param>
        /// <param name="left">左辺.</param>
        /// <param name="right">右辺.</param>
        /// <param name="top">上辺.</param>
        /// <param name="bottom">底辺.</param>
        /// <param name="doAnalyze">解析フラグ.</param>
        public Cluster(int bcId, string text, float left, float right, float top, float bottom
            , bool doAnalyze)
        {
            BcId = bcId;
            Text = text;
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            DoAnalyze = doAnalyze;
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 空帳票クラスターIDを取得・設定します.
        /// </summary>
        public int BcId
        {
            get;
            set;
        }

        /// <summary>
        /// テキストを取得・設定します.
        /// </summary>
        public string Text
        {
            // Text never returns null. An assigned "" is stored as null and a stored null reads as
            // "", so assigning either "" or null reads back as "".
            get { return text ?? ""; }
            set { text = value != "" ? value : null; }
        }

        /// <summary>
        /// 左辺を取得・設定します.
        /// </summary>
        public float Left
        {
            get;
            set;
        }

        /// <summary>
        /// 右辺を取得・設定します.
        /// </summary>
        public float Right
        {
            get;
            set;
        }

        /// <summary>
        /// 上辺を取得・設定します.
        /// </summary>
        public float Top
        {
            get;
            set;
        }

        /// <summary>
        /// 底辺を取得・設定します.
        /// </summary>
        public float Bottom
        {
            get;
            set;
        }

        /// <summary>
        /// 解析済みフラグを取得・設定します.
        /// </summary>
        public bool DoAnalyze
        {
            get;
            set;
        }

        /// <summary>
        /// 外郭の値を画像内に収まるように調整します(0.0～1.0).
        /// </summary>
        public void Trim()
        {
            // Clamps only the outward side of each edge: Left and Top are raised to at least 0,
            // and Right and Bottom are lowered to at most 1. Example: Left -0.02 and Right 1.05
            // become 0 and 1. It does not reorder edges and does not limit Left or Top from above.
            Left = Math.Max(0, Left);
            Right = Math.Min(1, Right);
            Top = Math.Max(0, Top);
            Bottom = Math.Min(1, Bottom);
        }

        #endregion

        #region 変数

        /// <summary>
        /// Backing field for Text; holds null where Text reads as "".
        /// </summary>
        private string text;

        #endregion
    }
}
