/*
 * Base for format-specific workbook loaders: Load runs the derived LoadCore and then drops every
 * sheet that is not a regular worksheet. While loading, it keeps a shared string table and routes
 * named references into the workbook's visible or hidden collections. It also pulls custom view
 * data (hidden rows and columns, print areas and titles) out of specially named hidden names.
 * Other helpers resolve and open linked files or URLs, convert grouped shape coordinates to
 * absolute twips, and copy table area formats from styles and differential formats.
 * OnAfterLoadGlobalSettings then fixes up the selected sheets and the default formats.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization
{
    #region Using Directives
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO; 
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    using Infragistics.Documents.Core;
    using Infragistics.Documents.Excel.FormulaUtilities;
    using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
    using Infragistics.Documents.Excel.Serialization.Excel97Xls;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using System.Drawing;

    #endregion // Using Directives

    internal abstract class WorkbookLoadManager : WorkbookSerializationManager
    {
        #region Constructor
        public WorkbookLoadManager(Workbook workbook, string filePath)
            : base(workbook, filePath)
        {
            // Starts empty; it is exposed as a mutable list so it can be filled and indexed during
            // loading.
            this._sharedStringTable = new List<StringElement>();
        } 
        #endregion Constructor

        #region Members
        private readonly List<StringElement> _sharedStringTable;
        #endregion Members

        #region Properties

        #region Internal

        #region SharedStringTable

        public List<StringElement> SharedStringTable
        {
            get { return this._sharedStringTable; }
        }
        #endregion SharedStringTable

        #endregion Internal

        #region Private/Internal

        /// <summary>
        /// ThreadStatic gives each thread its own lazily created Regex. The field is null on the
        /// first access in each thread, and the getter handles that case.
        /// </summary>
        [ThreadStatic]
        private static Regex _customViewInfoName;

        private static Regex CustomViewInfoName
        {
            get
            {
                if (_customViewInfoName == null)
                {
                    // Matches, at the start of the name, "Z_" followed by groups of 8, 4, 4, 4 and
                    // 12 letters or digits, each group followed by an underscore, and then
                    // ".wvu.", ignoring case. The 36 characters after "Z_" encode a custom view
                    // GUID, with underscores in place of dashes.
                    _customViewInfoName = new Regex(@"\GZ_[0-9A-Z]{8}_([0-9A-Z]{4}_){3}[0-9A-Z]{12}_\.wvu\.", Utilities.RegexOptionsCompiled | RegexOptions.IgnoreCase);
                }
                return _customViewInfoName;
            }
        }
        #endregion Private/Internal

        #endregion Properties

        #region Methods

        #region Internal

        #region AddInternalNamedReference
        /// <summary>
        /// Macro names are dropped entirely. Hidden names that encode custom view data are consumed
        /// by TryExtractCustomViewInfo and are not stored as names. Other hidden names go to
        /// HiddenNamedReferences, and visible ones go to NamedReferences.
        /// </summary>
        public void AddInternalNamedReference(NamedReference reference, bool isHidden)
        {
            if (reference.IsMacroName)
                return;

            if (isHidden)
            {
                if (this.TryExtractCustomViewInfo(reference))
                {
                    return;
                }

                this.Workbook.HiddenNamedReferences.Add(reference);
            }
            else
            {
                this.Workbook.NamedReferences.Add(reference);
            }
        }
        #endregion AddInternalNamedReference

        #region GetAbsoluteShapeBoundsInTwips
        /// <summary>
        /// Maps a shape inside a group from the group's child coordinate space to absolute twips.
        /// Child offsets and extents are scaled by the ratio of the group's bounds to its child
        /// extents, then shifted by the group's position. Example: group X=1000, W=4000, child
        /// extent CX=2000 and child offset X=0 give a scale of 2, so a shape at offset 500 with
        /// width 300 lands at x=2000 with width 600.
        /// </summary>
        public Rectangle GetAbsoluteShapeBoundsInTwips(CT_Transform2D shapeTransform, float childRotation, CT_GroupTransform2D groupTransform, Rectangle groupBoundsInTwips)
        {
            double scaleFactorWidth = groupBoundsInTwips.Width / groupTransform.ChildExtents.CX.GetTwips();
            double scaleFactorHeight = groupBoundsInTwips.Height / groupTransform.ChildExtents.CY.GetTwips();

            double xOffset = (shapeTransform.Offset.X.GetTwips() - groupTransform.ChildOffset.X.GetTwips()) * scaleFactorWidth;
            double yOffset = (shapeTransform.Offset.Y.GetTwips() - groupTransform.ChildOffset.Y.GetTwips()) * scaleFactorHeight;

            int x = (int)MathUtilities.MidpointRoundingAwayFromZero(groupBoundsInTwips.X + xOffset);
            int y = (int)MathUtilities.MidpointRoundingAwayFromZero(groupBoundsInTwips.Y + yOffset);
            int width = (int)MathUtilities.MidpointRoundingAwayFromZero(scaleFactorWidth * shapeTransform.Extents.CX.GetTwips());
            int height = (int)MathUtilities.MidpointRoundingAwayFromZero(scaleFactorHeight * shapeTransform.Extents.CY.GetTwips());

            // Normalizes the rotation into [0, 360); for example, -30 becomes 330 and 400 becomes
            // 40.
            childRotation %= 360;
            if (childRotation < 0.0f)
                childRotation += 360;

            // Floating point rounding can produce a value outside the int range,
            // which the cast turns into int.MinValue. Treat such values as 0.
            //
            if (x == int.MinValue)
                x = 0;

            if (y == int.MinValue)
                y = 0;

            // In the 2003 format, or when the rotation is within 45 degrees of 0 or 180, the
            // scaled rectangle is returned as is. The exact values 45, 135, 225 and 315 fall
            // through to the rotated branch below.
            if (Utilities.Is2003Format(this.Workbook.CurrentFormat) || childRotation < 45 || (childRotation > 135 && childRotation < 225) || childRotation > 315)
            {
                if (width == int.MinValue)
                    width = 0;

                if (height == int.MinValue)
                    height = 0;

                return new Rectangle(x, y, width, height);
            }

            // Near 90 or 270 degrees, the two scale factors are swapped between the axes and the
            // result is centered on the unrotated box. Example: width scale 2, height scale 1,
            // CX=1000 and CY=500 give an unrotated box of 2000 by 500. Here the result is 1000 by
            // 1000, offset by (500, -250).
            int resultWidth = (int)MathUtilities.MidpointRoundingAwayFromZero(scaleFactorHeight * shapeTransform.Extents.CX.GetTwips());
            int resultHeight = (int)MathUtilities.MidpointRoundingAwayFromZero(scaleFactorWidth * shapeTransform.Extents.CY.GetTwips());

            int resultX = (width - resultWidth) / 2;
            int resultY = (height - resultHeight) / 2;

            if (resultWidth == int.MinValue)
                resultWidth = 0;

            if (resultHeight == int.MinValue)
                resultHeight = 0;

            return new Rectangle(x + resultX, y + resultY, resultWidth, resultHeight);
        }
        #endregion GetAbsoluteShapeBoundsInTwips

        #region GetResolvedPath
        /// <summary>
        /// Turns a link URI into a path string. Absolute URIs are unescaped and returned directly.
        /// Relative ones are combined with a base taken from the workbook's loading path; if there
        /// is no base, or the combined string fails to parse as a URI, the relative string is
        /// returned unchanged.
        /// </summary>
        private string GetResolvedPath(Uri uri)
        {
            if (uri.IsAbsoluteUri)
            {
                return Uri.UnescapeDataString(uri.AbsoluteUri);
            }

            string docPath = this.Workbook.LoadingPath;

            string relativeUri = uri.OriginalString;
            string basePath;

            // A leading '/' is resolved against a path root: the root of the loading path, or the
            // root of the current directory when there is no loading path. If that lookup throws,
            // "C:" is used instead.
            if (relativeUri.StartsWith("/", StringComparison.Ordinal))
            {
                if (docPath == null)
                {
                    basePath = "C:";

                    try
                    {
                        basePath = Path.GetPathRoot(Environment.CurrentDirectory);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    basePath = Path.GetPathRoot(docPath);
                }
            }
            else
            {
                basePath = docPath ?? String.Empty;
            }

            if (String.IsNullOrEmpty(basePath))
            {
                return relativeUri;
            }

            Uri result;
            if (Uri.TryCreate(Path.Combine(basePath, relativeUri), UriKind.RelativeOrAbsolute, out result))
            {
                // The combined path is unescaped, so sequences such as %20 become plain
                // characters.
                return Uri.UnescapeDataString(result.LocalPath);
            }

            return relativeUri;
        }
        #endregion GetResolvedPath

        #region GetStream

        /// <summary>
        /// Returns null when no path could be resolved. Any path starting with "http" in any case,
        /// which includes https, is downloaded completely into a MemoryStream. Everything else is
        /// opened as a local file for reading, which throws if the file does not exist. The caller
        /// owns the returned stream and must dispose it.
        /// </summary>
        public Stream GetStream(Uri uri)
        {
            string path = this.GetResolvedPath(uri);
            if (string.IsNullOrEmpty(path))
                return null;
            if(path.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                // The client is disposed on return, but the MemoryStream holds its own copy of the
                // bytes and stays usable.
                using (WebClient client = new WebClient())
                {
                    return new MemoryStream(client.DownloadData(path));
                }
            }

            return new FileStream(path, FileMode.Open, FileAccess.Read);
        }
        #endregion GetStream

        #region GetWorksheetReference
        public WorksheetReference GetWorksheetReference(int externalSheetIndex)
        {
            List<WorksheetReference> worksheetReferences = WorksheetReferences;
            // Out-of-range indices return null instead of throwing. With 3 references, -1 and 3
            // both give null, while 0 to 2 index the list.
            if (externalSheetIndex < 0 || worksheetReferences.Count <= externalSheetIndex)
                return null;

            return worksheetReferences[externalSheetIndex];
        }
        #endregion GetWorksheetReference

        #region Load
        public void Load()
        {
            // The derived format does its actual reading here, and the filtering below runs only
            // after it finishes.
            this.LoadCore();

            // Remove all loaded sheets which are not regular worksheets.
            //
            for (int i = this.Workbook.Worksheets.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that RemoveAt does not shift indices still to be
                // visited.
                if (this.Workbook.Worksheets[i].Type != WorksheetType.Worksheet)
                    this.Workbook.Worksheets.RemoveAt(i);
            }
        }
        #endregion Load

        #region OnAfterLoadGlobalSettings
        /// <summary>
        /// Indexes into loaded worksheets, custom views, cell formats and fonts, so it can only run
        /// after all of them have been read.
        /// </summary>
        public virtual void OnAfterLoadGlobalSettings()
        {
            Workbook workbook = this.Workbook;
            WorkbookWindowOptions options = workbook.WindowOptions;
            // SelectedWorksheetIndex must be a valid index here, because the indexer is used
            // without a range check.
            options.SelectedWorksheet = workbook.Worksheets[options.SelectedWorksheetIndex];

            if (workbook.HasCustomViews)
            {
                foreach (CustomView cv in workbook.CustomViews)
                {
                    int sheetId = cv.WindowOptions.SelectedWorksheetTabId;

                    // Negative tab ids are skipped. Ids that match no worksheet leave the view's
                    // selection as it was.
                    if (sheetId >= 0)
                    {
                        Worksheet worksheet = workbook.GetWorksheetById((ushort)sheetId);

                        if (worksheet != null)
                            cv.WindowOptions.SelectedWorksheet = worksheet;
                    }
                }
            }

            // we can't have a null default cell format, but the load of a 
            // cellxf may have be substituted with an alternate format. in that case we 
            // want to make sure we set the default format to the xf and not the alternate format
            // rather then to check in GetFormat every single time, we'll just correct it here
            workbook.CellFormats.DefaultElement = this.GetLoadedDefaultCellFormat();

            // BuiltInStyles will typically add a font so do not check for null
            // first.
            workbook.Fonts.DefaultElement = Fonts[0];
        }

        /// <summary>
        /// Supplied by each derived loader; its result becomes the workbook's default cell format
        /// in OnAfterLoadGlobalSettings.
        /// </summary>
        public abstract WorksheetCellFormatData GetLoadedDefaultCellFormat();

        #endregion OnAfterLoadGlobalSettings

        #region SetAreaFormatInfo

        /// <summary>
        /// Sets the area format.
        /// </summary>
        /// <param name="areaFormats">The AreaFormats collection</param>
        /// <param name="area">The enumerable for which to get the format information</param>
        /// <param name="canAreaFormatValueBeSetCallback">Indicates whether the current format value can 
        /// be set on the target object from the table area format.</param>
        /// <param name="style">The style instance.</param>
        /// <param name="dxf">The differential format instance.</param>
        public void SetAreaFormatInfo<T>(
            WorksheetTableAreaFormatsCollection<T> areaFormats,
            T area,
            Func<T, CellFormatValue, bool> canAreaFormatValueBeSetCallback,
            WorkbookStyle style,
            WorksheetCellFormatData dxf)
        {
            // Passes no border dxf, so the params array is empty and no borders are copied.
            this.SetAreaFormatInfo<T>(
                areaFormats,
                area,
                canAreaFormatValueBeSetCallback,
                style,
                dxf,
                null);
        }

        /// <summary>
        /// Sets the area format.
        /// </summary>
        /// <param name="areaFormats">The AreaFormats collection</param>
        /// <param name="area">The enumerable for which to get the format information</param>
        /// <param name="canAreaFormatValueBeSetCallback">Indicates whether the current format value can 
        /// be set on the target object from the table area format.</param>
        /// <param name="style">The style instance.</param>
        /// <param name="dxf">The differential format instance.</param>
        /// <param name="dxfBorders">The dxf containing the border information.</param>
        /// <param name="borderValues">The cell format values indicating which values on the dxf borders indicate
        /// that a specific border should be formatted.</param>
        public void SetAreaFormatInfo<T>(
            WorksheetTableAreaFormatsCollection<T> areaFormats,
            T area,
            Func<T, CellFormatValue, bool> canAreaFormatValueBeSetCallback,
            WorkbookStyle style,
            WorksheetCellFormatData dxf,
            WorksheetCellFormatData dxfBorders,
            params CellFormatValue[] borderValues)
        {
            // With nothing to apply, the area format is left untouched.
            if (style == null && dxf == null && dxfBorders == null)
                return;

            if (dxf == null)
            {
                // A fresh differential format is used when only a style or a border dxf was given.
                // A dxf supplied by the caller is modified in place by the steps below.
                dxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            }

            if (style == null)
                style = this.Workbook.Styles.NormalStyle;

            dxf.SetStyleInternal(style);

            // Do not apply the borders if the flags have not been set because the dxfs may have a different border 
            // format than indicated by the flags.
            //
            if (dxfBorders != null &&
                borderValues.Length > 0 &&
                (dxfBorders.FormatOptions & WorksheetCellFormatOptions.ApplyBorderFormatting) != 0)
            {
                for (int i = 0; i < borderValues.Length; i++)
                {
                    Utilities.CopyCellFormatValue(dxfBorders, dxf, borderValues[i]);
                }
            }

            WorksheetTableAreaFormatProxy<T> areaFormatProxy = areaFormats.GetFormatProxy(this.Workbook, area);

            // Only values the callback accepts for this area are copied; the proxy keeps its
            // current value for all the rest.
            foreach (CellFormatValue formatValue in WorksheetCellFormatData.AllCellFormatValues)
            {
                if (canAreaFormatValueBeSetCallback.Invoke(area, formatValue))
                {
                    Utilities.CopyCellFormatValue(dxf, areaFormatProxy, formatValue);
                }
            }
        }
        #endregion SetAreaFormatInfo


        #endregion Internal

        #region Private/Internal

        /// <summary>
        /// Adds every column covered by the formula's ranges to the view's hidden columns for this
        /// worksheet; for example, a range spanning columns 2 to 4 adds columns 2, 3 and 4. Nothing
        /// happens when the view has no hidden column collection for the sheet.
        /// </summary>
        private static void ParseHiddenColumnsFromFormula(Worksheet worksheet, CustomView customView, Formula formula)
        {
            HiddenColumnCollection hiddenColumns = customView.GetHiddenColumns(worksheet);

            if (hiddenColumns == null)
                return;

            List<CellAddressRange> ranges = Utilities.GetRangesFromFormula(formula);

            for (int i = 0; i < ranges.Count; i++)
            {
                CellAddressRange range = ranges[i];
                for (int col = range.TopLeftCellAddress.Column; col <= range.BottomRightCellAddress.Column; col++)
                {
                    hiddenColumns.Add(worksheet.Columns[col]);
                }
            }
        }

        /// <summary>
        /// Works like the column version, but walks each range's rows, both ends included, into the
        /// view's hidden rows.
        /// </summary>
        private static void ParseHiddenRowsFromFormula(Worksheet worksheet, CustomView customView, Formula formula)
        {
            HiddenRowCollection hiddenRows = customView.GetHiddenRows(worksheet);

            if (hiddenRows == null)
                return;

            List<CellAddressRange> ranges = Utilities.GetRangesFromFormula(formula);

            for (int i = 0; i < ranges.Count; i++)
            {
                CellAddressRange range = ranges[i];
                for (int row = range.TopLeftCellAddress.Row; row <= range.BottomRightCellAddress.Row; row++)
                {
                    hiddenRows.Add(worksheet.Rows[row]);
                }
            }
        }

        /// <summary>
        /// Returns true when the name belongs to a custom view and has been consumed. It requires a
        /// worksheet scope, a name matching the custom view pattern, and an existing view with the
        /// encoded GUID; otherwise it returns false and the caller keeps the name as an ordinary
        /// hidden name.
        /// </summary>
        private bool TryExtractCustomViewInfo(NamedReference reference)
        {
            Worksheet scope = reference.Scope as Worksheet;
            if (scope == null)
                return false;

            Match match = CustomViewInfoName.Match(reference.Name);
            if (!match.Success)
                return false;

            // Skips "Z_" and takes the 36 characters of the GUID; removing the 4 underscores
            // leaves the 32 digits that the Guid constructor accepts.
            string guidString = match.Value.Substring(2, 36).Replace("_", "");
            Guid guidValue = new Guid(guidString);

            CustomView customView = this.Workbook.CustomViews[guidValue];

            if (customView == null)
                return false;

            int startIndex = match.Length;
            int length = reference.Name.Length - startIndex;
            // The text after the matched prefix names the kind of data; it is lowered with the
            // invariant culture so the comparison ignores case.
            string referenceName = reference.Name.Substring(startIndex, length).ToLower(CultureInfo.InvariantCulture);

            switch (referenceName)
            {
                case "cols":
                    ParseHiddenColumnsFromFormula(scope, customView, reference.FormulaInternal);
                    break;
                case "rows":
                    ParseHiddenRowsFromFormula(scope, customView, reference.FormulaInternal);
                    break;
                case "printarea":
                    PrintOptions printOptions = customView.GetPrintOptions(scope);
                    NamedReferenceBase.LoadPrintAreas(reference, printOptions);
                    break;
                case "printtitles":
                    NamedReferenceBase.LoadPrintTitles(reference, customView.GetPrintOptions(scope));
                    break;
            }

            // Returns true even for suffixes not handled above, so such names are neither applied
            // to the view nor added to the workbook.
            return true;
        }
        #endregion Private/Internal

        #region Abstract


        /// <summary>
        /// Implemented by each file format to read the workbook; Load calls it before filtering the
        /// sheets.
        /// </summary>
        protected abstract void LoadCore();
        #endregion Abstract

        #endregion Methods
    }
}
