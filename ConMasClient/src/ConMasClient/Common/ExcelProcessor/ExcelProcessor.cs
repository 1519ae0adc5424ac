/*
 * Turns spreadsheet cell comments into cluster definitions and keeps them sorted per sheet. A
 * comment is split into trimmed lines whose positions fix their meaning: name, type, item number,
 * flags, input condition, ten remarks, then table, column and row data. IsCluster and GetEnumName
 * decide whether a comment names a known Lib.ClusterType. The Set methods copy font size, formula,
 * style and alignment onto a Cluster, skipping values its Type does not use. Clusters sort by row
 * then column and rectangles by top then left within a pixel tolerance, and SheetInfo keeps its
 * clusters in a SortedSet built on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ConMasClient.Common.ExcelProcessor;
using Lib = RalviZo.Lib;

namespace ConMasClient.Common.ExcelProcessor
{
    /// <summary>
    /// Carries either a message or an ErrorCode; with the message constructor, Code keeps its
    /// default value.
    /// </summary>
    public class ExcelProcessorException : Exception
    {
        public ErrorCode Code
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts as an empty array, so readers can loop over it without a null check.
        /// </summary>
        public string[] Errors
        {
            get;
            private set;
        } = new string[] { };

        //The explanation for this exception.
        public ExcelProcessorException(string message)
                : base(message)
        {
        }
        public ExcelProcessorException(ErrorCode errorCode)
               : base("")
        {
            this.Code = errorCode;
        }
        public ExcelProcessorException(ErrorCode errorCode, params string[] errors)
               : base("")
        {
            this.Code = errorCode;
            this.Errors = errors;
        }
    }


    /// <summary>
    /// Values read from the comment are kept as strings; RowIndex and ColIndex alone decide sort
    /// order through CompareTo.
    /// </summary>
    public class Cluster : IComparable<Cluster>
    {
        public int RowIndex { get; private set; }
        public int ColIndex { get; private set; }
        public int SheetNo { get; private set; }
        public int ClusterId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string ReadOnly { get; set; }
        public string External { get; set; }
        public string InputParameters { get; set; }
        public string Function { get; set; }
        public string FontSize { get; set; }
        public string FontAlign { get; set; }
        public string FontVerticalAlign { get; set; }
        public string FontWeight { get; set; }
        public string[] RemarksValue { get; set; }
        public string TableNo { get; set; }
        public string TableName { get; set; }
        public string TableCooperationTable { get; set; }
        public string ColumnNo { get; set; }
        public string ColumnKey { get; set; }
        public string ColumnName { get; set; }
        public string ColumnType { get; set; }
        public string RowNo { get; set; }
        public string RowName { get; set; }
        public string CellAddress { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
        public double Top2 { get; set; }
        public double Bottom2 { get; set; }
        public double Left2 { get; set; }
        public double Right2 { get; set; }
        public string CarbonCopyCell { get; set; }

        public readonly string DefClusterType = "";

        /// <summary>
        /// シート番号・セル位置・セルアドレスとコメント文字列からクラスターを作る
        /// </summary>
        public Cluster(int sheetNo, int rowIndex, int colIndex, string cellAddress, string comment)
        {
            this.SheetNo = sheetNo;
            this.RowIndex = rowIndex;
            this.ColIndex = colIndex;
            this.CellAddress = cellAddress;
            this.RemarksValue = new string[10];
            ParseCommentText(comment);
        }

        private void ParseCommentText(String comment)
        {
            try
            {
                // Splitting on \n and removing \r handles both Windows and Unix line ends; spaces
                // around each line are trimmed as well.
                String[] items = Cluster.TrimArrayElements(comment.Split('\n'));

                for (int index = 0; index < items.Length; index++)
                {
                    switch (index)
                    {
                        case 0:
                            // A one-line comment is taken as the type when it matches a cluster
                            // type name, leaving Name empty; otherwise it is the name. For
                            // example, a comment of just "url" gives Type "URL" and an empty Name.
                            if (items.Length == 1)
                            {
                                //コメントの1行目がタイプ名ならコメントの1行目にタイプ名が指定された時はセル名はセット無し
                                string enumName = GetEnumName(items[0], true);

                                if (string.IsNullOrEmpty(enumName))
                                {
                                    this.Name = items[index];
                                }
                                else
                                {
                                    this.Name = string.Empty;
                                    this.Type = enumName;
                                }
                            }
                            else
                            {
                                this.Name = items[index];
                            }
                            break;
                        // Type becomes null when the second line is not a cluster type name.
                        case 1:
                            //並び順の2行目がタイプ名
                            this.Type = GetEnumName(items[1], true);
                            break;
                        case 2:
                            //詳細画面の項目番号
                            int wClusterId = -1;
                            // An empty line gives -1, while text that int.TryParse rejects gives
                            // 0, because TryParse sets its out value to 0 on failure. For example,
                            // "" becomes -1, "abc" becomes 0 and "12" becomes 12.
                            if (!string.IsNullOrEmpty(items[2]))
                            {
                                int.TryParse(items[2], out wClusterId);
                            }
                            this.ClusterId = wClusterId;
                            break;
                        case 3:
                            //入力不可フラグ
                            this.ReadOnly = items[index];
                            break;
                        case 4:
                            //外部出力項目フラグ
                            this.External = items[index];
                            break;
                        case 5:
                            //入力条件
                            this.InputParameters = items[index];
                            break;
                        // RemarksValue must already hold at least ten slots; otherwise the
                        // exception is caught below and all later lines are skipped.
                        case 6:
                            //備考1
                            this.RemarksValue[0] = items[index];
                            break;
                        case 7:
                            //備考2
                            this.RemarksValue[1] = items[index];
                            break;
                        case 8:
                            //備考3
                            this.RemarksValue[2] = items[index];
                            break;
                        case 9:
                            //備考4
                            this.RemarksValue[3] = items[index];
                            break;
                        case 10:
                            //備考5
                            this.RemarksValue[4] = items[index];
                            break;
                        case 11:
                            //備考6
                            this.RemarksValue[5] = items[index];
                            break;
                        case 12:
                            //備考7
                            this.RemarksValue[6] = items[index];
                            break;
                        case 13:
                            //備考8
                            this.RemarksValue[7] = items[index];
                            break;
                        case 14:
                            //備考9
                            this.RemarksValue[8] = items[index];
                            break;
                        case 15:
                            //備考10
                            this.RemarksValue[9] = items[index];
                            break;
                        case 16:
                            //表共通No
                            this.TableNo = items[index];
                            break;
                        case 17:
                            //表名称
                            this.TableName = items[index];
                            break;
                        case 18:
                            //表（結合用）
                            this.TableCooperationTable = items[index];
                            break;
                        case 19:
                            //列共通No
                            this.ColumnNo = items[index];
                            break;
                        case 20:
                            //列名称
                            this.ColumnName = items[index];
                            break;
                        case 21:
                            //列（ユーザー任意）
                            this.ColumnKey = items[index];
                            break;
                        case 22:
                            //列分類名称
                            this.ColumnType = items[index];
                            break;
                        case 23:
                            //行共通No
                            this.RowNo = items[index];
                            break;
                        case 24:
                            //行名称
                            this.RowName = items[index];
                            break;
                        // Any line after the 25th clears Name, while every other field already set
                        // keeps its value.
                        default:
                            this.Name = string.Empty;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                //途中で、配列エラーなどが発生しても、処理の継続をおこなう（
            }
        }

        /// <summary>
        /// 指定のテキストがクラスタ情報を含んだコメントであるかどうかを判定します。
        /// </summary>
        /// <param name="commentText">判定の対象となるコメント。</param>
        /// <returns>クラスタの指定が含まれていた場合は true、違う場合は false。</returns>
        public static bool IsCluster(string commentText)
        {
            // A null or empty comment is never a cluster.
            bool retIs = false;

            if (!string.IsNullOrEmpty(commentText))
            {
                string[] items = Cluster.TrimArrayElements(commentText.Split('\n'));
                string commentType = string.Empty;
                // A single line is read as the type. With more lines, the second line is the type
                // and the first the name, so "Total\nurl" counts as a cluster because its second
                // line matches URL.
                if (items.Length == 1)
                {
                    commentType = items[0];
                }
                else if (items.Length > 1)
                {
                    commentType = items[1];
                }

                retIs = !string.IsNullOrEmpty(Cluster.GetEnumName(commentType, true));
            }

            return retIs;
        }

        /// <summary>
        /// 配列の要素に対して Trim() を実施した結果を返す。
        /// また、改行コードの \r を除去する処理も実施。
        /// </summary>
        /// <param name="array">Trim() を実施する対象の文字列配列。</param>
        /// <returns>Trim() を実施した結果。</returns>
        private static string[] TrimArrayElements(string[] array)
        {
            // Trim already removes a trailing \r, so the Replace deals with any \r inside a line.
            return array.Select(s => s.Trim().Replace("\r", "")).ToArray();
        }

        /// <summary>
        /// 指定の文字列と等価な列挙型の値を返します。
        /// </summary>
        /// <param name="clusterType">判定の対象となる文字列。</param>
        /// <param name="ignoreWidth">全角/半角の差を無視するかどうか。無視する場合は、true。</param>
        /// <returns>判定の結果。一致したら、等価な列挙型の文字列表現。違うなら、string.Empty。</returns>
        public static string GetEnumName(string clusterType, bool ignoreWidth = true)
        {
            // Case is always ignored, and character width is ignored when ignoreWidth is true,
            // using the current culture. The enum's own spelling is returned, so full-width "ＵＲＬ"
            // gives "URL". No match, including null input, returns null.
            CompareOptions compOption = CompareOptions.IgnoreCase;
            if (ignoreWidth)
            {
                compOption |= CompareOptions.IgnoreWidth;
            }

            //列挙型で使用出来るもの。
            var names = Enum.GetNames(typeof(Lib.ClusterType)).
                Where(cType => 0 == string.Compare(cType, clusterType, CultureInfo.CurrentCulture, compOption));

            return names.FirstOrDefault();
        }

        //--------------------------------
        /// <summary>
        /// FontSize情報が保存されるべきであるか？
        /// </summary>
        /// <returns></returns>
        private bool IsFontSizeRequired()
        {
            //Fixed系, Free系、描く系、Image系ではフォントサイズ情報を持たない
            return (Type != "FixedText" && Type != "FreeText" && Type != "FreeDraw"
                 && Type != "Check" && Type != "Image" && Type != "Create" && Type != "Inspect" && Type != "Approve");
        }

        //--------------------

        public virtual void SetFontSize(string fontSize)
        {
            // Skipped when IsFontSizeRequired finds Type in its exclusion list. That check
            // compares exact, case-sensitive spellings, so it relies on Type holding the name
            // returned by GetEnumName. A null Type still stores the size.
            if (IsFontSizeRequired())
            {
                this.FontSize = fontSize;
            }
        }

        //--------------------

        public virtual void SetFunction(string formula)
        {
            //email, URLにも数式情報は記載する
            if ((Type == Enum.GetName(typeof(RalviZo.Lib.ClusterType), RalviZo.Lib.ClusterType.URL))
                || (Type == Enum.GetName(typeof(RalviZo.Lib.ClusterType), RalviZo.Lib.ClusterType.email)))
            {
                // For URL and email clusters the formula is kept as Function, whatever its form.
                this.Function = formula;
            }
            else
            {
                //数式があるけど、URLもemailも違う場合はセルコピーフォーミュラ
                if (formula.StartsWith("="))
                { 
                    // For other types only text starting with "=" is stored, as CarbonCopyCell,
                    // and anything else is dropped. formula must be non-null for these types,
                    // because StartsWith is called on it.
                    this.CarbonCopyCell = formula;
                }
            }
        }

        //--------------------

        public virtual void SetFontStyle(bool isItalic, bool isBold)
        {
            // Bold wins when both flags are set; with neither set, FontWeight keeps its previous
            // value.
            if (isBold)
            {
                this.FontWeight = "Bold";
            }
            else if (isItalic)
            {
                this.FontWeight = "Italic";
            }
        }

        //--------------------

        public virtual void SetFontAlignment(string xlHAlign, string xlVAlign)
        {
            // Null or empty alignments leave the current value in place, so the two axes can be
            // set separately.
            if (!string.IsNullOrEmpty(xlHAlign))
            {
                this.FontAlign = xlHAlign;
            }

            if (!string.IsNullOrEmpty(xlVAlign))
            {
                this.FontVerticalAlign = xlVAlign;
            }
        }

        #region IComparable ﾒﾝﾊﾞ
        /// <summary>
        /// 別クラスタの行列を比較した結果を返します。
        /// </summary>
        /// <param name="other">比較されるクラスタ</param>
        /// <returns>戻り値が１なら、後にくる/戻り値が０なら、順番変わらず/戻り値が-１なら、先にくる</returns>
        public int CompareTo(Cluster other)
        {
            // Orders by row, then by column within a row; for example, (2,5) sorts before (3,1),
            // and (2,1) before (2,5). The SortedSet in SheetInfo treats a result of 0 as a
            // duplicate, so a second cluster with the same row and column is not added.
            if (this.RowIndex == other.RowIndex)
            {
                return this.ColIndex.CompareTo(other.ColIndex);
            }
            else
            {
                return this.RowIndex.CompareTo(other.RowIndex);
            }
        }
        #endregion
    }


    /// <summary>
    /// Sorts rectangles into reading order while tolerating small vertical offsets between items
    /// that share a line.
    /// </summary>
    public class ClusterRect : IComparable<ClusterRect>
    {
        /// <summary>
        /// クラスタ情報を配置ソートするときのクラスタ情報な高さのマージン
        /// </summary>
        public float PixelThresholdHeight { get; set; }
        /// <summary>
        /// クラスタ情報を配置ソートするときのクラスタ情報な幅のマージン
        /// </summary>
        public float PixelThresholdWidth { get; set; }

        /// <summary>
        /// クラスタか直接重なるセルの左上
        /// </summary>
        public float Top { get; set; }
        public float Bottom { get; set; }
        public float Left { get; set; }
        public float Right { get; set; }

        /// <summary>
        /// クラスタから問いあわせる用のクラスタの位置情報だが
        /// 現在、クラスタ判定用には使われていない
        /// </summary>
        public float Top2 { get; set; }
        public float Bottom2 { get; set; }
        public float Left2 { get; set; }
        public float Right2 { get; set; }

        #region IComparable ﾒﾝﾊﾞ
        /// <summary>
        /// Tops within this rectangle's PixelThresholdHeight of each other count as one line and
        /// are ordered by Left. For example, with a threshold of 3, tops 100 and 102 compare by
        /// Left, while 100 and 104 compare by Top.
        /// </summary>
        public int CompareTo(ClusterRect other)
        {
            //ほぼ等値なときの比較
            if ((this.Top >= other.Top - PixelThresholdHeight)
                 && (this.Top <= other.Top + PixelThresholdHeight))
            {
                return this.Left.CompareTo(other.Left);
            }
            else
            {
                return this.Top.CompareTo(other.Top);
            }
        }
        #endregion
    }

    /// <summary>
    /// Describes one worksheet: its index, name, page count, print area and the clusters found on
    /// it.
    /// </summary>
    public class SheetInfo
    {
        //xlSheet.Index
        public int SheetIndex { get; set; }
        //xlSheet.Name
        public string SheetName { get; set; }
        //PageCount
        public int PageCount { get; set; }
        //印刷範囲
        public string PrintArea { get; set; }

        //外部クラスタ、内部クラスタ情報
        public SortedSet<Cluster> ListClusters { get; protected set; }
        /// <summary>
        /// True when any print area text is set; null and empty both mean there is none.
        /// </summary>
        public bool hasPrintArea()
        {
            return !string.IsNullOrEmpty(PrintArea);
        }

        /// <summary>
        /// ListClusters starts empty and stays ordered by Cluster.CompareTo, row first and then
        /// column.
        /// </summary>
        public SheetInfo() {
            ListClusters = new SortedSet<Cluster>();
        }
    }
}
