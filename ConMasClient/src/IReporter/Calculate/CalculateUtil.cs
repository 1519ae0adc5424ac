/*
 * Converts one cell formula into a JSON calculation definition. ParseAndGenerateJsonCore stores
 * the call's context in fields, then lexes and parses the formula. It lets the tree rewrite each
 * cell reference through ConvertCellToCluster and serializes the tree's JSON object with
 * DynamicJson. Range arguments are expanded through four callbacks that the constructor installs
 * as static hooks on AbstractNode; they read the range from the Excel parser, filter its cells by
 * function, and turn each cell into a number, string or identifier node. Sheet names resolve to
 * sheet numbers through the Excel parser first, then through the edited report's sheets. Failures
 * come back as the marker strings "#REF" or "#AllRange" instead of exceptions.
 */
using IReporter.Calculate.Node;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Codeplex.Data;
using ConMasClient.Calculate;
using ConMasClient.Data;
using ConMasClient.Common;
using LibConMas;
using LibConMas.ImageDb;
using TopReport = ConMasClient.Data.TopReport;

namespace IReporter.Calculate
{
    public class CalculateUtil
    {
        /// <summary>
        /// Matches R1C1-style text such as "R2C3"; both digit runs are optional, so "RC" also
        /// matches. It is checked only after the bracketed relative form has been ruled out.
        /// </summary>
        private static Regex rcRegex = new Regex("^[rR][0-9]*[cC][0-9]*$");
        /// <summary>
        /// Each end of a range, with "$" removed, must contain letters followed by digits, as in
        /// "B12"; a column-only end such as "B" fails this check.
        /// </summary>
        private static Regex a1Regex = new Regex("[a-zA-z]+[0-9]+");
        /// <summary>
        /// These fields hold the current formula's context. Each ParseAndGenerateJsonCore call sets
        /// them, and the conversion and range callbacks read them later while the tree is
        /// processed.
        /// </summary>
        private AnalyzeExcelFunction _aef = null;
        private ClusterType _clusterType;
        private string _sheetName = null;
        private string _cell = null;
        private string _cellFunc = null;
        /// <summary>
        /// Supplies sheet numbers, merged-cell checks and range contents. It starts as a parser
        /// built from an empty string and can be replaced through ExcelParser.
        /// </summary>
        private CalculateExcelParser _excelParser = null;
        private LanguageFile La = new LanguageFile();


        public CalculateUtil()
        {
            _excelParser = new CalculateExcelParser("");
            // The hooks are static, so every node calls back into the most recently constructed
            // CalculateUtil. That instance's fields must therefore hold the context of the formula
            // being converted.
            AbstractNode.CreateRangedNodeListCallBack = CreateRangedNodeListCallBack;
            AbstractNode.CreateRangedLeftNodeListCallBack = CreateRangedLeftNodeListCallBack;
            AbstractNode.CreateRangedRightNodeListCallBack = CreateRangedRightNodeListCallBack;
            AbstractNode.CreateRangedSquareNodeListCallBack = CreateRangedSquareNodeListCallBack;
        }
        public CalculateExcelParser ExcelParser
        {
            get { return _excelParser; }
            set { this._excelParser = value; }
        }

        public string ExcelFullPath
        {
            // This class only builds the path: a fixed file under the user config directory.
            get { return Path.Combine(LibConMas.LibConMas.UserConfigDirectory, "temp\\CopyTemp.xlsx"); }
        }

        /// <summary>
        /// Returns the serialized JSON. It returns "#AllRange" when a range end is not a plain cell
        /// address and "#REF" for any other failure. This outer catch also covers exceptions raised
        /// outside the inner try, such as while the lexer is constructed.
        /// </summary>
        public string ParseAndGenerateJson( string cellFunc, string cell, AnalyzeExcelFunction aef, ClusterType clusterType, string sheetName)
        {
            try
            {
                return ParseAndGenerateJsonCore( cellFunc, cell, aef, clusterType, sheetName);
            }
            catch (AllRangeException)
            {
                return "#AllRange";
            }
            catch (Exception)
            {
                return "#REF";
            }
        }

        private string ParseAndGenerateJsonCore( string cellFunc, string cell, AnalyzeExcelFunction aef, ClusterType clusterType, string sheetName)
        {
            // Stays "default" only when the parser returns a null root.
            string ret = "default";
            // These must be set before parsing and conversion, because ConvertCellToCluster and
            // the range callbacks read them.
            this._aef = aef;
            this._clusterType = clusterType;
            this._cell = cell;
            this._cellFunc = cellFunc;
            this._sheetName = sheetName;

            IParser parser = new CalculateParser();
            ILexer lexer = new CalculateLexer(cellFunc);
            try
            {
                // 計算式のトークン情報デバッグ表示
                parser.DebugOutLexicalInformation(cellFunc);
                INode root = parser.Parse(lexer);
                if (root != null)
                {
                    // Rewrites every cell reference in the tree through ConvertCellToCluster,
                    // relative to the formula's own cell. Range functions call back into the
                    // Create...CallBack methods below during this step.
                    root.ConvertCellToCluster(cell, ConvertCellToCluster, "", 0);
                    dynamic jsonObject = root.CreateJsonObject();
                    ret = DynamicJson.Serialize(jsonObject);
                    // 計算式の解析情報デバッグ表示
                    parser.DebugOutParsingInformation(root, cellFunc);
                }
            }
            catch (AllRangeException)
            {
                ret = "#AllRange";
            }
            catch (Exception)
            {
                ret = "#REF";
            }

            return ret;
        }

        /// <summary>
        /// Conversion callback handed to the tree; it maps a reference id to the form's cluster
        /// identifier. For lookup and conditional-aggregate functions, a sheet name unknown to the
        /// edited report leaves isValid false, and the id is returned unchanged. An empty
        /// conversion result is accepted only for merged cells (outside FOUR_OPERATIONS) or for
        /// those same lookup functions. Any other empty result throws ParseException, which the
        /// caller reports as "#REF".
        /// </summary>
        private string ConvertCellToCluster(string id, string cell, string funcName, int argument)
        {
            string sheetName;
            string cellName;
            SplitSheetAndCell(id, out sheetName, out cellName);
            // Relative R[..]C[..] and absolute R1C1 forms become A1 form first, so every lookup
            // below receives an A1 address.
            string convertCellName = ConverCellToA1Type(cellName, cell);
            // 他のシートを参照しているかどうか判定する。
            int sheetNo = _aef.EditSheetNo;
            bool isValid = true;
            if (string.IsNullOrEmpty(sheetName) == false)
            {
                if (funcName == "VLOOKUP" || funcName == "LOOKUP"
                    || funcName == "SUMIFS" || funcName == "SUMIF" || funcName == "COUNTIF" || funcName == "AVERAGEIFS" || funcName == "AVERAGEIF")
                {
                    sheetNo = SearchSheetNo(sheetName);
                    // A sheet missing from the edited report makes the reference invalid, so it
                    // skips conversion and keeps its original id.
                    if (SearchSheetNoByAEF(sheetName) == -1)
                    {
                        isValid = false;
                    }
                    else
                    {
                        sheetNo = SearchSheetNoByAEF(sheetName);
                    }
                }
                else
                {
                    // Other functions take the report's number as is, which is -1 when the sheet
                    // is not found.
                    sheetNo = SearchSheetNoByAEF(sheetName);
                }
            }
            string newId = id;
            if (isValid)
            {
                // EDATE and POWER also pass the argument position (1 or 2) from their nodes, so
                // each argument can be converted according to its role.
                if (funcName == "EDATE" || funcName == "POWER")
                {
                    newId = _aef.ChangeStringForCalculateArgument(convertCellName, sheetNo, _clusterType, funcName, argument);
                }
                else
                {
                    newId = _aef.ChangeStringForCalculate(convertCellName, sheetNo, _clusterType);
                }
                // The conversion can return one of these two localized messages instead of an id.
                // Only inside FOUR_OPERATIONS do they abort; elsewhere the message text is kept as
                // newId.
                if (newId == La.MainMessageEdit30 || newId == La.MainMessageEdit31)
                {
                    if (funcName == "FOUR_OPERATIONS")
                    {
                        throw new ParseException(string.Format("クラスタ情報への変換に失敗しました。（{0}）", id));
                    }
                }
                // An empty result means no cluster matched the address.
                if (string.IsNullOrEmpty(newId))
                {
                    // For the merged-cell check, a reference without a sheet name uses the edited
                    // sheet's name, resolved through the parser first.
                    if (string.IsNullOrEmpty(sheetName))
                    {
                        sheetNo = SearchSheetNo(_sheetName);
                    }
                    else
                    {
                        sheetNo = SearchSheetNo(sheetName);
                    }
                    if (_excelParser.IsMergedCell(sheetNo, convertCellName))
                    {
                        // マージセルを避けて編集することはできない
                        if (funcName == "FOUR_OPERATIONS")
                        {
                            throw new ParseException(string.Format("クラスタ情報への変換に失敗しました。（{0}）", id));
                        }
                        newId = id;
                    }
                    else if (IsClusterTypeValidClusterAndValueRange(funcName) == true)
                    {
                        newId = id;
                    }
                    else
                    {
                        throw new ParseException(string.Format("クラスタ情報への変換に失敗しました。（{0}）", id));
                    }
                }
            }
            return newId;
        }

        /// <summary>
        /// A parser number below 1 counts as not found, and the report lookup decides instead; that
        /// lookup can itself return -1.
        /// </summary>
        private int SearchSheetNo(string sheetName)
        {
            int sheetNo = _excelParser.GetSheetNoBySheetName(sheetName);
            if (sheetNo < 1)
            {
                sheetNo = SearchSheetNoByAEF(sheetName);
            }

            return sheetNo;
        }

        /// <summary>
        /// Returns the number of the sheet with this name among the sheets of the report whose
        /// TopId equals EditTopReportId, or -1 when none matches. A quoted name is unwrapped and
        /// its doubled quotes collapsed, so "'A''s'" becomes "A's" before it is compared with
        /// BlankReport.Name. An empty name starts from EditSheetNo, and that stays the result
        /// unless a sheet has an empty name.
        /// </summary>
        private int SearchSheetNoByAEF(string sheetName)
        {
            int ret = -1;
            if (string.IsNullOrEmpty(sheetName))
            {
                ret = _aef.EditSheetNo;
            }
            foreach (TopReport report in _aef.TopReports)
            {
                if (report.TopId == _aef.EditTopReportId)
                {
                    foreach (BlankReport blankReport in report.Sheets)
                    {
                        string sheetCmp = sheetName;
                        // At least three characters are needed so that something remains between
                        // the quotes.
                        if(3 <= sheetName.Length && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                        {
                            sheetCmp = sheetName.Substring(1, sheetName.Length - 2);
                        }
                        if (blankReport.Name == sheetCmp.Replace("''", "'"))
                        {
                            // The result is SheetNo plus 1, matching SearchSheetNo, which treats
                            // numbers below 1 as not found.
                            ret = blankReport.SheetNo + 1;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        private void SplitSheetAndCell(string id, out string sheetName, out string cellName)
        {
            CalculateLexer.SplitSheetAndCell(id, out sheetName, out cellName);
        }

        /// <summary>
        /// Bracketed relative forms are resolved against cell, the formula's own cell. Absolute
        /// R1C1 text is converted without it. Anything else, including A1 text, is returned
        /// unchanged.
        /// </summary>
        private string ConverCellToA1Type(string cellName, string cell)
        {
            string ret = cellName;
            if (cellName.Contains("R[") || cellName.Contains("C["))
            {
                ret = _aef.ChangeRCparentToAlphabet(cellName, cell);
            }
            else if (rcRegex.IsMatch(cellName) == true)
            {
                ret = _aef.ChangeRCtoAlphabet(cellName);
            }
            return ret;
        }

        /// <summary>
        /// Returns the number of the id's sheet, defaulting to the sheet being edited when the id
        /// has no sheet name. sheetName is passed back with that default applied.
        /// </summary>
        private int GetSheetNo(string id, out string sheetName, out string cellName)
        {
            SplitSheetAndCell(id, out sheetName, out cellName);
            int sheetNo = _aef.EditSheetNo;
            if (string.IsNullOrEmpty(sheetName))
            {
                sheetName = _sheetName;//編集対象のシート名を入れる
            }
            return SearchSheetNo(sheetName);
        }


        /// <summary>
        /// Reads the cells between arg1 and arg2 and filters them for funcName. Only arg1
        /// determines the sheet; arg2 contributes just its end cell. Both ends must look like A1
        /// addresses after conversion. A column-only end such as "A" throws AllRangeException, and
        /// the whole formula then becomes "#AllRange".
        /// </summary>
        private IList<IList<IDictionary<string, Object>>> GetSpecifiedRangeInformation(string arg1, string arg2, string funcName)
        {
            string sheetName;
            string cellName;
            string endCellName;
            int sheetNo = GetSheetNo(arg1, out sheetName, out cellName);
            GetSheetNo(arg2, out sheetName, out endCellName);
            cellName = ConverCellToA1Type(cellName, _cell);
            endCellName = ConverCellToA1Type(endCellName, _cell);
            // A null end becomes an empty string so Replace and IsMatch below receive text; an
            // empty end then fails the A1 check.
            if (string.IsNullOrEmpty(cellName))
            {
                cellName = "";
            }
            if (string.IsNullOrEmpty(endCellName))
            {
                endCellName = "";
            }
            if (a1Regex.IsMatch(cellName.Replace("$", "")) == false || a1Regex.IsMatch(endCellName.Replace("$", "")) == false)
            {
                throw new AllRangeException(string.Format("{0}:{1}", cellName, endCellName));
            }
            // For example, "B2" and "D5" give "B2:D5".
            string range = string.Format("{0}:{1}", cellName, endCellName);

            if (_excelParser != null)
            {
                // The parser returns a list of lists of cell dictionaries, each carrying a "key"
                // type and a "value".
                IList<IList<IDictionary<string, Object>>> rowColumnList = _excelParser.GetSpecifiedRangeInformation(sheetNo, range);
                rowColumnList = CreateValidRangeInformation(rowColumnList, funcName);
                return rowColumnList;
            }
            else
            {
                throw new Exception("エクセルパーサがセットされていません。");
            }
        }


        /// <summary>
        /// Lookup and conditional-aggregate functions keep every typed cell, with empty cells
        /// turned into empty strings. All other functions keep only cells that map to clusters.
        /// </summary>
        private IList<IList<IDictionary<string, Object>>> CreateValidRangeInformation(IList<IList<IDictionary<string, Object>>> rowColumnList, string funcName)
        {
            IList<IList<IDictionary<string, Object>>> ret = rowColumnList;
            if (IsClusterTypeValidClusterAndValueRange(funcName) == true)
            {
                ret = CreateValidClusterAndValueRangeInformation(rowColumnList);
            }
            else
            {
                ret = CreateValidClusterRangeInformation(rowColumnList);
            }
            return ret;
        }


        /// <summary>
        /// Case-insensitive match on the functions whose ranges may hold plain values as well as
        /// clusters. ConvertCellToCluster checks the same names, but case-sensitively.
        /// </summary>
        private bool IsClusterTypeValidClusterAndValueRange(string funcName)
        {
            bool ret;
            switch (funcName.ToUpper())
            {
                case "VLOOKUP":
                case "LOOKUP":
                case "SUMIFS":
                case "SUMIF":
                case "COUNTIF":
                case "AVERAGEIFS":
                case "AVERAGEIF":
                    ret = true;
                    break;

                default:
                    ret = false;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Every inner list is kept, even one that ends up empty, so positions still line up with
        /// the range. Cells without a "key" are dropped. "empty" cells are edited in place, so the
        /// parser's dictionaries change as well.
        /// </summary>
        private IList<IList<IDictionary<string, Object>>> CreateValidClusterAndValueRangeInformation(IList<IList<IDictionary<string, Object>>> rowColumnList)
        {
            List<IList<IDictionary<string, Object>>> ret = new List<IList<IDictionary<string, Object>>>();

            foreach (IList<IDictionary<string, Object>> columnList in rowColumnList)
            {
                List<IDictionary<string, Object>> row = new List<IDictionary<string, Object>>();
                foreach (IDictionary<string, Object> cell in columnList)
                {
                    if (cell.ContainsKey("key"))
                    {
                        if ((string)cell["key"] == "empty")
                        {
                            cell["key"] = "string";
                            cell["value"] = "";
                        }
                        row.Add(cell);
                    }
                }
                ret.Add(row);
            }
            return ret;
        }

        /// <summary>
        /// Only cells whose key is "cluster" survive; numbers, strings and empty cells are dropped.
        /// An inner list that loses all its cells is still kept.
        /// </summary>
        private IList<IList<IDictionary<string, Object>>> CreateValidClusterRangeInformation(IList<IList<IDictionary<string, Object>>> rowColumnList)
        {
            List<IList<IDictionary<string, Object>>> ret = new List<IList<IDictionary<string, Object>>>();

            foreach (IList<IDictionary<string, Object>> columnList in rowColumnList)
            {
                List<IDictionary<string, Object>> row = new List<IDictionary<string, Object>>();
                foreach (IDictionary<string, Object> cell in columnList)
                {
                    if (cell.ContainsKey("key"))
                    {
                        if ((string)cell["key"] == "cluster")
                        {
                            row.Add(cell);
                        }
                    }
                }
                ret.Add(row);
            }
            return ret;
        }

        /// <summary>
        /// Builds a node from the cell's "key". "number" requires a decimal value and "string" a
        /// string value, otherwise the cast throws. Cluster cells go through ConvertCellToCluster
        /// with a function name that matches none of its special cases. An address with no cluster
        /// therefore throws ParseException unless the cell is merged. An unknown key becomes an
        /// empty string node.
        /// </summary>
        private INode ConverExcelInfoToNode(IDictionary<string, Object> cell)
        {
            INode node;
            switch (cell["key"] as string)
            {
                case "number":
                    {
                        node = new NumberNode((decimal)cell["value"]);
                        break;
                    }
                case "string":
                    {
                        node = new StringNode((string)cell["value"]);
                        break;
                    }
                case "cluster":
                    {
                        string id = (string)cell["value"];
                        id = ConvertCellToCluster(id, _cell, "IREPO_DUMMY_FUNCTION", 0);
                        node = new IdentifierNode(id);
                        break;
                    }
                default:
                    {
                        node = new StringNode("");
                        break;
                    }
            }
            return node;
        }


        /// <summary>
        /// Flattens the whole filtered range into one list in the parser's order, outer list first.
        /// </summary>
        private IList<INode> CreateRangedNodeListCallBack(string arg1, string arg2, string funcName)
        {
            IList<IList<IDictionary<string, Object>>> rowColumnList = GetSpecifiedRangeInformation(arg1, arg2, funcName);
            List<INode> retNodeData = new List<INode>();
            foreach (IList<IDictionary<string, Object>> columnList in rowColumnList)
            {
                foreach (IDictionary<string, Object> cell in columnList)
                {
                    INode node = ConverExcelInfoToNode(cell);
                    retNodeData.Add(node);
                }
            }
            return retNodeData;
        }

        /// <summary>
        /// Uses only the first entry of the outer list; an empty range gives an empty list.
        /// </summary>
        private IList<INode> CreateRangedLeftNodeListCallBack(string arg1, string arg2, string funcName)
        {
            IList<IList<IDictionary<string, Object>>> rowColumnList = GetSpecifiedRangeInformation(arg1, arg2, funcName);
            List<INode> retNodeData = new List<INode>();
            if (rowColumnList.Count >= 1)
            {
                IList<IDictionary<string, Object>> tmp = (IList<IDictionary<string, Object>>)rowColumnList[0];
                foreach (IDictionary<string, Object> cell in tmp)
                {
                    INode node = ConverExcelInfoToNode(cell);
                    retNodeData.Add(node);
                }
            }
            return retNodeData;
        }
        /// <summary>
        /// Uses only the last entry of the outer list; when the range has a single entry, this
        /// matches the left callback.
        /// </summary>
        private IList<INode> CreateRangedRightNodeListCallBack(string arg1, string arg2, string funcName)
        {
            IList<IList<IDictionary<string, Object>>> rowColumnList = GetSpecifiedRangeInformation(arg1, arg2, funcName);
            List<INode> retNodeData = new List<INode>();
            if (rowColumnList.Count >= 1)
            {
                int index = rowColumnList.Count - 1;
                IList<IDictionary<string, Object>> tmp = (IList<IDictionary<string, Object>>)rowColumnList[index];
                foreach (IDictionary<string, Object> cell in tmp)
                {
                    INode node = ConverExcelInfoToNode(cell);
                    retNodeData.Add(node);
                }
            }
            return retNodeData;
        }
        /// <summary>
        /// Keeps the two-level shape, with one node list per outer entry, including entries that
        /// are empty.
        /// </summary>
        private IList<IList<INode>> CreateRangedSquareNodeListCallBack(string arg1, string arg2, string funcName)
        {
            IList<IList<IDictionary<string, Object>>> rowColumnList = GetSpecifiedRangeInformation(arg1, arg2, funcName);
            List<IList<INode>> retNodeData = new List<IList<INode>>();
            foreach (IList<IDictionary<string, Object>> columnList in rowColumnList)
            {
                List<INode> nodeRow = new List<INode>();
                foreach (IDictionary<string, Object> cell in columnList)
                {
                    INode node = ConverExcelInfoToNode(cell);
                    nodeRow.Add(node);
                }
                retNodeData.Add(nodeRow);
            }
            return retNodeData;
        }
    }
}
