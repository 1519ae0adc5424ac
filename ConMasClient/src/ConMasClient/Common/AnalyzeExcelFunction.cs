/*
 * Translates a spreadsheet formula string into the app's formula syntax, in which each input field
 * is written S<sheet>C<cluster index> and is resolved against the clusters of the report in
 * TopReports whose TopId equals EditTopReportId. ChangeCalculation is the entry point. It cuts the
 * formula into operand tokens and sends SUM, MAX, MIN, AVERAGE, STDEVP and ROUND tokens to their
 * own converters. Plain cell tokens go to ChangeStringForCalculate, and each result is substituted
 * back into the formula text. Addresses may be A1, absolute ($A$1), R1C1, relative R[n]C[n]
 * measured from the formula's own cell, or sheet-qualified; the helpers at the end convert between
 * column letters and numbers. CreateDisplayCalculation and ChangeIfFunction are separate character
 * scanners that produce display text and IF conditions. TopReports, EditTopReportId and
 * EditSheetNo must be set before any conversion, and NoMessage latches so that a rejected
 * TimeCalculate formula reports its error only once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ConMasClient.Data;


using LibConMas.ImageDb;
using TopReport = ConMasClient.Data.TopReport;

namespace ConMasClient.Common
{
    /// <summary>
    /// Excelの関数に従って、cat.mobileの関数に変換する関数
    /// </summary>
    public class AnalyzeExcelFunction
    {
        #region 言語ファイル
        private LibConMas.LanguageFile La = new LibConMas.LanguageFile();
        #endregion

        #region 独自宣言属性
        //トップレポート
        private ObservableCollection<TopReport> topReports;

        //編集トップレポートID
        private int editTopReportId;

        //編集シートIndex
        private int editSheetNo;

        //POWER関数で参照可能なクラスタ種別
        private ClusterType[] _powerSupportedCluster;

        // 数式をパースできないメッセージを出したかあ
        public bool NoMessage { get; set; }

        //=========
        #endregion
        #region 独自宣言プロパティ

        public ObservableCollection<TopReport> TopReports
        {
            // Every lookup in this class enumerates this collection with foreach, so it must be
            // non-null before any conversion method is called.
            get { return topReports; }
            set { topReports = value; }
        }

        /// <summary>
        /// Lookups use only the report whose TopId equals this value. If no report matches, every
        /// sheet and cluster search finds nothing, and conversions fall back to their not-found
        /// results: empty text, the raw literal, or #REF.
        /// </summary>
        public int EditTopReportId
        {
            get { return editTopReportId; }
            set { editTopReportId = value; }
        }

        /// <summary>
        /// One-based sheet number that applies whenever a reference has no sheet name. Lookups read
        /// Sheets[EditSheetNo - 1], so the value must lie between 1 and that report's sheet count.
        /// </summary>
        public int EditSheetNo
        {
            get { return editSheetNo; }
            set { editSheetNo = value; }
        }
        #endregion

        #region Excelの関数→cat.mobileの関数に変換する関数
        /// <summary>
        /// Returns a CalculateFunction whose Function holds the converted formula and whose
        /// DisplayFunction holds the form shown to users. stExcelCal may start with '=', and
        /// stMyCell is the A1 address of the formula's own cell, which serves as the origin for
        /// R[n]C[n] references. type selects which cluster kinds may be referenced and, for
        /// TimeCalculate, applies the extra shape checks first.
        /// </summary>
        public CalculateFunction ChangeCalculation(string stExcelCal, string stMyCell, ClusterType type)
        {
            // Both text fields start empty, so an early rejection hands back an object whose
            // Function and DisplayFunction are both "", and callers can detect the rejection that
            // way.
            CalculateFunction calculateFunction = new CalculateFunction();
            // =========初期化=========
            calculateFunction.Function = "";
            calculateFunction.DisplayFunction = "";

            //計算式
            List<string> calF = new List<string>();
            //ダブルクリテーション計算式
            List<string> doubleF = new List<string>();

            //計算式を元に戻す
            //以外を初期化
            string topCal = stExcelCal.Trim('=');


            //========事前チェック１==========
            //計算式に「SUM」が含んでいるかチェック
            //具体
            //SUM(),SUM()以外(+,-,*,/)
            //======制御式のとき======
            if (type == ClusterType.TimeCalculate)
            {


                //Excelの合計の箇所をチェックする
                if (topCal.Contains("SUM"))
                {
                    //指定するセルに演算子のチェック
                    if (!NoMessage)
                    {
                        // The message appears only while NoMessage is false. The flag is then left
                        // true, so later rejected formulas stay silent until the caller resets it.
                        MessageBox.Error(La.MainMessageEdit63);

                        NoMessage = true;
                    }

                    // Any TimeCalculate formula that contains SUM is refused outright, and the result
                    // keeps its empty Function.
                    return calculateFunction;
                }



                //計算式に「+,*,/」が含んでいるかチェック
                //含んでいる場合、メッセージ出して終了
                if (topCal.Contains("+") || topCal.Contains("*") || topCal.Contains("/"))
                {
                    //指定するセルに演算子のチェック
                    if (!NoMessage)
                    {
                        // TimeCalculate formulas may not use +, * or /. Together with the two minus
                        // checks that follow, only a single subtraction such as "B2-B1" is
                        // accepted.
                        MessageBox.Error(La.MainMessageEdit63);

                        NoMessage = true;
                    }

                    return calculateFunction;
                }


                //「-」を含んでいるかチェック
                if (!topCal.Contains("-"))
                {
                    //  含んでいない場合、メッセージ出して
                    //指定するセルに演算子のチェック
                    if (!NoMessage)
                    {
                        // A TimeCalculate formula without any minus sign, for example a bare "B2", is
                        // refused the same way.
                        MessageBox.Error(La.MainMessageEdit63);

                        NoMessage = true;
                    }

                    return calculateFunction;
                }

                //計算式に「-」のチェック
                //含んでいない場合、メッセージ出して終了
                if (topCal.Split('-').Count() != 2)
                {
                    //  含んでいない場合、メッセージ出して
                    //指定するセルに演算子のチェック
                    if (!NoMessage)
                    {
                        // Split('-') yields exactly two parts only when there is exactly one
                        // minus. "B2-B1" passes, but "B2-B1-B0" (three parts) and "-B2-B1" (parts
                        // "", "B2" and "B1") are refused.
                        MessageBox.Error(La.MainMessageEdit63);

                        NoMessage = true;
                    }

                    return calculateFunction;
                }

            }
            //=======================
            //========事前チェック１終わり==========


            //計算式にダブルクリテーション除外
            bool addd = false;
            // kasn numbers the quoted segments. Each pair of single quotes, taken together with
            // the text between them, is stored in doubleF. Every occurrence of it in topCal then
            // becomes @46wellarix10_<kasn>@, so operators and parentheses inside quoted sheet names
            // survive the splitting below. Example: "'A-B'!C1+D1" becomes "@46wellarix10_0@!C1+D1",
            // with doubleF[0] = "'A-B'".
            int kasn = 0;
            string addstr = "";
            // The scan walks checkCal, an unchanged copy, so its indices stay valid while topCal
            // is being rewritten.
            string checkCal = topCal;
            for (int i = 0; i <= checkCal.Length - 1; i++)
            {
                // Quotes alternate between opening and closing a segment; characters are collected
                // only while a segment is open, and text outside quotes is left alone.
                if (checkCal[i] == '\'')
                {
                    if (addd == false)
                    {
                        addd = true;
                        addstr += checkCal[i];
                    }
                    else
                    {
                        addstr += checkCal[i];
                        doubleF.Add(addstr);
                        // Replace rewrites every occurrence, so a sheet name quoted twice in the
                        // formula is tokenized under the first index. The later duplicate entry in
                        // doubleF then finds no text left to replace.
                        topCal = topCal.Replace(addstr, "@46wellarix10_" + kasn.ToString() + "@");
                        kasn++;
                        addd = false;
                        addstr = "";
                    }
                }
                else
                {
                    if (addd)
                    {
                        addstr += checkCal[i];
                    }
                }
            }

            //空白除外
            topCal = topCal.Replace(" ", "");


            //======関数チェックリスト作成始め=======
            //SUMのチェック
            //一旦「SUM@」に変換する
            topCal = topCal.Replace("SUM(", "SUM@");

            //MAXのチェック
            //一旦「MAX@」に変換する
            topCal = topCal.Replace("MAX(", "MAX@");


            //MINのチェック
            //一旦「MIN@」に変換する
            topCal = topCal.Replace("MIN(", "MIN@");


            //AVERAGEのチェック
            //一旦「AVERAGE@」に変換する
            topCal = topCal.Replace("AVERAGE(", "AVERAGE@");


            //STDEVPのチェック
            //一旦「STDEVP@」に変換する
            topCal = topCal.Replace("STDEVP(", "STDEVP@");

            //ROUNDのチェック
            //一旦「ROUND@」に変換する
            topCal = topCal.Replace("ROUND(", "ROUND@");

            //=======================================

            // 特殊ケース の　@- と　,- 一時 変換　するx
            topCal = topCal.Replace("@-", "#kminus#");
            // A minus right after a function opening (now "@") or after a comma is a sign, not a
            // subtraction. Hiding such minuses as #kminus# and #cminus# keeps "MAX(-A1,-B1)" as
            // one MAX token instead of splitting it at each '-'. The opening parentheses of SUM,
            // MAX, MIN, AVERAGE, STDEVP and ROUND were turned into '@' just above so that those
            // parentheses are not split points either.
            topCal = topCal.Replace(",-", "#cminus#");
            topCal = topCal.Replace("[-", "#bminus#");

            //チェックリスト作成
            foreach (string cal1 in topCal.Split('+'))
            {
                // The nested splits cut topCal at every + - * / ( and ), so each remaining piece
                // is one operand. Because function openings are now NAME@, a call such as
                // "SUM@A1:A3)" yields the piece "SUM@A1:A3" followed by an empty piece.
                foreach (string cal2 in cal1.Split('-'))
                {
                    foreach (string cal3 in cal2.Split('*'))
                    {
                        foreach (string cal4 in cal3.Split('/'))
                        {
                            foreach (string cal5 in cal4.Split('('))
                            {
                                foreach (string cal in cal5.Split(')'))
                                {
                                    // Adjacent separators and a trailing ')' leave empty pieces,
                                    // and these are skipped along with a lone "=".
                                    if (cal != "" && cal != "=")
                                    {
                                        string addStr = cal;

                                        // The protected signs are restored inside each token so
                                        // that the token text matches the argument text the
                                        // converters will parse.
                                        addStr = addStr.Replace("#kminus#", "@-");
                                        addStr = addStr.Replace("#cminus#", ",-");
                                        addStr = addStr.Replace("#bminus#", "[-");

                                        // A piece that still holds NAME@ is rebuilt into a
                                        // complete call: the '(' is restored and the ')' removed
                                        // by the split is appended. For example, "SUM@A1:A3"
                                        // becomes "SUM(A1:A3)", and the converters below parse
                                        // these rebuilt strings.
                                        if (addStr.Contains("SUM@"))
                                        {
                                            //「SUM@」を「SUM(」変換に変換
                                            addStr = addStr.Replace("SUM@", "SUM(") + ")";
                                        }

                                        if (addStr.Contains("MAX@"))
                                        {
                                            //「MAX@」を「MAX(」変換に変換
                                            addStr = addStr.Replace("MAX@", "MAX(") + ")";
                                        }

                                        if (addStr.Contains("MIN@"))
                                        {
                                            //「MIN@」を「MIN(」変換に変換
                                            addStr = addStr.Replace("MIN@", "MIN(") + ")";
                                        }

                                        if (addStr.Contains("AVERAGE@"))
                                        {
                                            //「AVERAGE@」を「AVERAGE(」変換に変換
                                            addStr = addStr.Replace("AVERAGE@", "AVERAGE(") + ")";
                                        }

                                        if (addStr.Contains("STDEVP@"))
                                        {
                                            //「STDEVP@」を「STDEVP(」変換に変換
                                            addStr = addStr.Replace("STDEVP@", "STDEVP(") + ")";
                                        }

                                        if (addStr.Contains("ROUND@"))
                                        {
                                            //「ROUND@」を「ROUND」変換に変換
                                            addStr = addStr.Replace("ROUND@", "ROUND(") + ")";
                                        }

                                        // calF keeps tokens in order of appearance, duplicates
                                        // included. A duplicate is still counted by the loop
                                        // below, but the first Replace has already rewritten every
                                        // copy of it in topCal.
                                        calF.Add(addStr);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // topCal gets its signs back so that tokens, which already had them restored, can be
            // found in it by plain text search.
            topCal = topCal.Replace("#kminus#", "@-");
            topCal = topCal.Replace("#cminus#", ",-");
            topCal = topCal.Replace("#bminus#", "[-");

            //ダブルクリテーション原点に戻す
            int kasizu = 0;
            // Quoted segments are restored by index in both the token list and topCal. Later
            // topCal.Replace(token, ...) calls then find each token exactly as it now appears in
            // topCal.
            foreach (string va in doubleF)
            {
                for (int s = 0; s < calF.Count; s++)
                {

                    if (calF[s].Contains("@46wellarix10_" + kasizu.ToString() + "@"))
                    {
                        calF[s] = calF[s].Replace("@46wellarix10_" + kasizu.ToString() + "@", va);
                        topCal = topCal.Replace("@46wellarix10_" + kasizu.ToString() + "@", va);
                    }
                }
                kasizu++;
            }

            // calF2 starts as a copy of all tokens. On each pass it is refilled with only the
            // tokens shorter than the length handled in that pass, and it decides the next pass's
            // length.
            List<string> calF2 = new List<string>();
            //countとcalcListのデータを順番に変換
            int count = 0;
            foreach (string s in calF)
            {
                calF2.Add(s);
            }



            // Every pass handles all tokens of the current greatest length, so calF.Count passes
            // always suffice. lastCount = n*n + 1 (10 for 3 tokens) is a looser cap on rapCount
            // that ends the loop even if count never reaches calF.Count.
            int lastCount = (calF.Count * calF.Count) + 1;
            int rapCount = 0;




            // Tokens are substituted from longest to shortest because Replace rewrites every
            // occurrence. If A1 were handled before A12 and A1 is cluster 3, A12 would become the
            // text S1C3 followed by 2. With tokens A12 and A1, the first pass takes longFC = 3 and
            // replaces A12; the second takes longFC = 2 and replaces A1.
            while (count < calF.Count)
            {
                if (lastCount < rapCount)
                {
                    break;
                }

                // longFC is the greatest length among the tokens still waiting, which on the first
                // pass means all tokens.
                int longFC = 0;

                foreach (string s in calF2)
                {
                    int i = s.Length;
                    if (longFC < i)
                    {
                        longFC = i;
                    }
                }

                calF2.Clear();


                // Tokens longer than longFC were converted in an earlier pass and are dropped.
                // Shorter ones go back into calF2 for a later pass, and only tokens of exactly
                // longFC length are converted now.
                foreach (string s in calF)
                {
                    //文字が最大文字数じゃなかったら、計算できないので飛ばす
                    if (longFC != s.Length)
                    {
                        if (s.Length < longFC)
                        {
                            calF2.Add(s);
                        }
                        continue;
                    }

                    // count grows once per converted token, duplicates included; the while
                    // condition compares it with calF.Count.
                    count++;

                    //作業シート番号
                    int mySheetNo = EditSheetNo;

                    // parentCell will hold the address part of the token after any sheet prefix is
                    // removed.
                    string parentCell = "";

                    //関数のチェック
                    string wa = CheckExcelFunction(s);
                    if (wa != "")
                    {
                        string changeStr = "";

                        // The "=" is added because ChangeCalculationSum accepts only text
                        // beginning with "=SUM(".
                        if (wa == "sum")
                        {
                            //合計sum
                            changeStr = ChangeCalculationSum("=" + s, stMyCell, type);
                            if (changeStr.Contains("+"))
                            {
                                changeStr = "(" + changeStr + ")";
                            }
                        }
                        else if (wa == "max" || wa == "min" || wa == "average" || wa == "stdevp")
                        {
                            //max,min,average,stdevp
                            changeStr = ChangeExccelFunctionMain(s, stMyCell);
                        }
                        else if (wa == "round")
                        {
                            //ROUND
                            //ROUND(45.678,2) --> 45.68
                            changeStr = ChangeRoundFunction(s, stMyCell);
                        }

                        // A converter result of "nest" aborts the whole conversion. The caller
                        // then receives Function = "nest" while DisplayFunction stays empty.
                        if (changeStr == "nest")
                        {
                            calculateFunction.Function = "nest";
                            return calculateFunction;
                        }

                        // Every S and C in the converted text is masked so that later, shorter
                        // tokens cannot match inside it. After A12 has become S1C3, a later token
                        // C3 would otherwise replace the tail of S1C3. The masks are removed only
                        // after the loop ends.
                        changeStr = changeStr.Replace("S", "@cimtSops@");
                        changeStr = changeStr.Replace("C", "@cimtCops@");


                        // topCal still holds the function openings as NAME@, so the token is
                        // turned back into that form before it is searched for and replaced.
                        string str = s.Replace("SUM(", "SUM@");
                        str = str.Replace("MAX(", "MAX@");
                        str = str.Replace("MIN(", "MIN@");
                        str = str.Replace("AVERAGE(", "AVERAGE@");
                        str = str.Replace("STDEVP(", "STDEVP@");
                        str = str.Replace("ROUND(", "ROUND@");

                        //topCalに置き換えて保持しておく
                        topCal = topCal.Replace(str, changeStr);
                    }
                    else
                    {
                        //SheetNameを取得
                        if (s.Contains("!"))
                        {
                            // ParseCellReference cuts at the first '!' outside quotes. The sheet
                            // name is compared with each sheet's Name after surrounding quotes are
                            // removed and doubled quotes '' are collapsed to one. A match sets
                            // mySheetNo to SheetNo + 1 because lookups use one-based numbers, and
                            // an unknown name leaves mySheetNo at EditSheetNo.
                            var (sheetName, cellAddress) = ParseCellReference(s);

                            parentCell = cellAddress; foreach (TopReport tr in topReports)
                            {
                                if (tr.TopId == EditTopReportId)
                                {
                                    foreach (var sheet in tr.Sheets)
                                    {
                                        string sheetN = sheetName;
                                        // ParseCellReference has already removed one outer pair of
                                        // quotes. This check strips another pair only if the name
                                        // still starts and ends with a quote and is at least 3
                                        // characters long.
                                        if (sheetName.Length >= 3 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                                        {
                                            sheetN = sheetName.Substring(1, sheetName.Length - 2);
                                        }

                                        if (sheet.Name == sheetN.Replace("''", "'"))
                                        {
                                            mySheetNo = sheet.SheetNo + 1;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            parentCell = s;
                        }

                        string dd = parentCell;
                        // Relative references are first turned into an A1 address counted from
                        // stMyCell, because cluster matching compares A1 text.
                        if (parentCell.Contains("R[") || parentCell.Contains("C["))
                        {
                            dd = ChangeRCparentToAlphabet(parentCell, stMyCell);
                        }

                        //R123C123 --> A123
                        string errorString = ChangeStringForCalculate(dd, mySheetNo, type);

                        // An empty result means the address is a number or names no cluster. The
                        // test parses the raw token s, so a literal such as "2.5" stays as
                        // written, and any other unresolved operand becomes #REF.
                        if (errorString == "" || errorString == La.MainMessageEdit30 || errorString == La.MainMessageEdit31)
                        {
                            //ダブルクリテーション計算式だったら、
                            double d = -1;
                            if (double.TryParse(s, out d))
                            {
                                errorString = s;
                            }
                            else
                            {
                                errorString = "#REF";
                            }
                        }
                        else
                        {
                            // Resolved references are masked for the same reason as the function
                            // results above: they must not be touched when shorter tokens are
                            // replaced later.
                            errorString = errorString.Replace("S", "@cimtSops@");
                            errorString = errorString.Replace("C", "@cimtCops@");
                        }

                        //topCalに置き換えて保持しておく
                        topCal = topCal.Replace(s, errorString);
                    }
                }

                // rapCount counts passes, not tokens, and is what the lastCount guard checks.
                rapCount++;
            }
            //=================

            //「@ceimtSops@」「@cimtCops@」を「S」「C」に戻す
            topCal = topCal.Replace("@cimtSops@", "S");
            // With every token substituted, the masks are turned back into the plain letters S and
            // C.
            topCal = topCal.Replace("@cimtCops@", "C");


            calculateFunction.Function = topCal;

            // A ROUND conversion produces FUNCTION(x,'round:',n). The display form renames the
            // call and drops the marker argument, so FUNCTION(S1C2,'round:',2) is shown as
            // round(S1C2,2), while Function keeps the marked form.
            if (topCal.Contains("FUNCTION(") && topCal.Contains(",'round:'"))
            {

                calculateFunction.DisplayFunction = topCal.Replace("FUNCTION(", "round(").Replace(",'round:'", "");
            }
            else
            {
                calculateFunction.DisplayFunction = topCal;
            }

            return calculateFunction;
        }


        /// <summary>
        /// Each single quote toggles inQuote, so a doubled '' inside a quoted name toggles twice
        /// and leaves the state unchanged; a '!' inside the quotes is therefore not taken as the
        /// separator. Example: "'Q1!Data'!B3" returns ("Q1!Data", "B3"), and "B3" returns ("",
        /// "B3").
        /// </summary>
        public (string SheetName, string CellAddress) ParseCellReference(string cellReference)
        {
            int separatorIndex = -1;
            bool inQuote = false;

            for (int i = 0; i < cellReference.Length; i++)
            {
                if (cellReference[i] == '\'')
                {
                    inQuote = !inQuote;
                }
                else if (cellReference[i] == '!' && !inQuote)
                {
                    separatorIndex = i;
                    break;
                }
            }

            if (separatorIndex == -1)
            {
                return (string.Empty, cellReference);
            }

            // Text before the separator is the sheet name, and the text after it is the address,
            // which can still be a range such as "B3:C4".
            string sheetName = cellReference.Substring(0, separatorIndex);
            string address = cellReference.Substring(separatorIndex + 1);

            // Only a name that both begins and ends with a quote is unwrapped, and only one pair
            // is removed. Doubled quotes inside it are left for the caller to collapse.
            if (sheetName.StartsWith("'") && sheetName.EndsWith("'"))
            {
                sheetName = sheetName.Substring(1, sheetName.Length - 2);
            }

            return (sheetName, address);
        }

        /// <summary>
        /// Scans the formula one character at a time and writes display text in which each
        /// recognised cell reference is replaced by its S&lt;sheet&gt;C&lt;index&gt; form.
        /// Everything else (operators, numbers, quoted text, unmatched names) is copied through.
        /// mySheetNo is the one-based sheet used for references without a sheet prefix.
        /// </summary>
        public string CreateDisplayCalculation(string stExcelCal, string stMyCell, ClusterType type, int mySheetNo)
        {
            //excelの数式を保持
            string displayFormula = "";
            //編集中のトップレポートから検索（シートNoを取得したいため）
            //作業シート番号
            //parsedStFunction
            string pf = stExcelCal.Replace("$", "");
            // '$' is removed first so absolute and relative addresses scan the same way.
            int allLength = pf.Length;
            // A value of -1 means no sheet prefix is pending. After "Name!" it holds that sheet's
            // zero-based SheetNo, and the next converted reference uses beforeSheet + 1.
            int beforeSheet = -1;

            //""を考慮フラグ
            bool doubleQuotationFlag = false;

            //''を考慮フラグ
            bool quateFlag = false;

            //クラスタ候補にチェックフラグ
            bool clusterFlag = false;

            //保持文字
            string keepStr = "";

            for (int i = 0; i < allLength; i++)
            {
                // Letters, full-width digits, '_' and '.' start or extend a candidate reference in
                // keepStr. Starting a new candidate outside quotes discards whatever keepStr held.
                if (char.IsLetter(pf[i]) == true
                    || pf[i] == '１'
                    || pf[i] == '２'
                    || pf[i] == '３'
                    || pf[i] == '４'
                    || pf[i] == '５'
                    || pf[i] == '６'
                    || pf[i] == '７'
                    || pf[i] == '８'
                    || pf[i] == '９'
                    || pf[i] == '０'
                    || pf[i] == '_'
                    || pf[i] == '.'
                    )
                {
                    // clusterFlag stays true from the first letter of a candidate until it is
                    // converted, or until an operator or '!' closes it.
                    if (clusterFlag == false)
                    {
                        //""でなかった時
                        if (doubleQuotationFlag == false && quateFlag == false)
                        {
                            keepStr = "";
                        }
                        clusterFlag = true;
                    }
                    keepStr += pf[i].ToString();
                }
                else if ((pf[i] == '1' || pf[i] == '2' || pf[i] == '3' || pf[i] == '4' || pf[i] == '5' || pf[i] == '6' || pf[i] == '7' || pf[i] == '8' || pf[i] == '9' || pf[i] == '0')
                    )
                {
                    // An ASCII digit extends a candidate only when one is open. Otherwise it is
                    // part of a number and goes straight to the output, or into keepStr inside
                    // quoted text.
                    if (clusterFlag == true)
                    {
                        if (i != allLength - 1)
                        {
                            keepStr += pf[i].ToString();

                            // A reference ends at the first character that is not a digit, '!' or
                            // quote. Only then, and only outside quotes, is keepStr converted. In
                            // "A12+B1" the conversion is tried at '2', because '+' follows it.
                            if (pf[i + 1] != '1'
                                && pf[i + 1] != '2'
                                && pf[i + 1] != '3'
                                && pf[i + 1] != '4'
                                && pf[i + 1] != '5'
                                && pf[i + 1] != '6'
                                && pf[i + 1] != '7'
                                && pf[i + 1] != '8'
                                && pf[i + 1] != '9'
                                && pf[i + 1] != '0'
                                && pf[i + 1] != '!'
                                && pf[i + 1] != '\''
                                )
                            {

                                //""でなかった時
                                if (doubleQuotationFlag == false && quateFlag == false)
                                {
                                    int topSheetNo = -1;
                                    if (beforeSheet == -1)
                                    {
                                        topSheetNo = mySheetNo;
                                    }
                                    else
                                    {
                                        topSheetNo = beforeSheet + 1;
                                    }

                                    // Example: "=A1+Sheet2!B3" with A1 as cluster 4 on sheet 1.
                                    // "=" is copied, "A1" becomes S1C4, and '+' is copied.
                                    // "Sheet2" is consumed at '!' to set beforeSheet, and B3 is
                                    // converted on that sheet at the end of the text.
                                    string successStr = ChangeStringForCalculate(keepStr, topSheetNo, type);

                                    // An empty result, or either of the two La messages that
                                    // CheckClusterString returns for half-formed S/C text, means
                                    // no cluster matched. keepStr then stays open and is written
                                    // out unchanged when the next operator arrives.
                                    if (successStr != "" && successStr != La.MainMessageEdit30 && successStr != La.MainMessageEdit31)
                                    {
                                        displayFormula += successStr;
                                        clusterFlag = false;
                                        keepStr = "";
                                        beforeSheet = -1;
                                    }
                                }
                            }
                        }
                        //一番最後だったら
                        else
                        {
                            // At the last character the candidate is always flushed: it is
                            // converted if possible, otherwise written as the raw text.
                            int topSheetNo = -1;
                            if (beforeSheet == -1)
                            {
                                topSheetNo = mySheetNo;

                            }
                            else
                            {
                                topSheetNo = beforeSheet + 1;

                            }

                            keepStr += pf[i].ToString();
                            string successStr = ChangeStringForCalculate(keepStr, topSheetNo, type);

                            if (successStr == "" || successStr == La.MainMessageEdit30 || successStr == La.MainMessageEdit31)
                            {
                                successStr = keepStr;
                            }

                            displayFormula += successStr;
                            clusterFlag = false;
                            keepStr = "";
                            beforeSheet = -1;
                        }
                    }
                    else
                    {
                        //""でなかった時
                        if (doubleQuotationFlag || quateFlag)
                        {
                            // Inside quoted text, digits belong to the quoted string or sheet name
                            // and are collected rather than emitted.
                            keepStr += pf[i].ToString();
                        }
                        else
                        {
                            displayFormula += pf[i].ToString();
                        }
                    }
                }
                else if (pf[i] == '\'' && doubleQuotationFlag == false)
                {
                    // Single quotes outside double-quoted text toggle quateFlag and are kept in
                    // keepStr. A closing quote writes keepStr out as literal text, except when the
                    // next character is '!' (a sheet name ends) or another quote, or when the
                    // previous character was a quote (a doubled '' inside a name).
                    keepStr += pf[i].ToString();
                    if (quateFlag == false)
                    {
                        quateFlag = true;
                    }
                    else
                    {
                        quateFlag = false;
                        if ((i == allLength - 1 || (pf[i + 1] != '!' && pf[i + 1] != '\''))
                            && (i == 0 || pf[i - 1] != '\'')
                            )
                        {
                            displayFormula += keepStr;
                            keepStr = "";
                        }
                    }
                }
                else if (pf[i] == '"' && quateFlag == false)
                {
                    // Double quotes mark string literals and are handled like single quotes. A
                    // closing quote writes the whole literal out unless it is part of a doubled ""
                    // pair.
                    keepStr += pf[i].ToString();
                    if (doubleQuotationFlag == false)
                    {
                        doubleQuotationFlag = true;
                    }
                    else
                    {
                        doubleQuotationFlag = false;
                        if ((i == allLength - 1 || pf[i + 1] != '"')
                            && (i == 0 || pf[i - 1] != '\"')
                            )
                        {
                            displayFormula += keepStr;
                            keepStr = "";
                        }
                    }
                }
                else if (pf[i] == '!')
                {
                    //""でなかった時
                    if (quateFlag || doubleQuotationFlag)
                    {
                        keepStr += pf[i].ToString();
                    }
                    else
                    {
                        // The sheet name is normalised: doubled quotes are parked under a marker,
                        // single quotes are removed, and the marker becomes one quote again.
                        // "'Q''1'" therefore becomes "Q'1", which is compared with the sheet
                        // names.
                        keepStr = keepStr.Replace("''", "@singlewellarix@");
                        keepStr = keepStr.Replace("'", "");
                        keepStr = keepStr.Replace("@singlewellarix@", "'");
                        // Only the edited report is searched. An unmatched name leaves beforeSheet
                        // as it was, normally -1, so the next reference falls back to mySheetNo.
                        // The sheet name text itself is never written to the output.
                        foreach (TopReport tr in topReports)
                        {
                            if (tr.TopId == EditTopReportId)
                            {
                                //sheetName
                                foreach (var sheet in tr.Sheets)
                                {
                                    if (sheet.Name == keepStr)
                                    {
                                        beforeSheet = sheet.SheetNo;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        clusterFlag = false;
                        keepStr = "";
                    }
                }
                else
                {
                    //""でなかった時
                    if (quateFlag || doubleQuotationFlag)
                    {
                        // Any other character, typically an operator or parenthesis, closes an
                        // open candidate. The candidate is written unconverted, followed by the
                        // character.
                        keepStr += pf[i].ToString();
                    }
                    else
                    {
                        displayFormula += keepStr + pf[i].ToString();
                        keepStr = "";
                        clusterFlag = false;
                    }
                }
            }
            //==========
            if (displayFormula == "" && keepStr != "")
            {
                // If nothing was ever written, for example when the formula is a single name that
                // matched nothing, the pending keepStr is returned instead of an empty string.
                displayFormula = keepStr;
            }
            return displayFormula;
        }


        /// <summary>
        /// スタート
        /// 合計を命令する
        /// </summary>
        /// <returns></returns>
        public string ChangeCalculationSum(string stExcelCal, string stMyCell, ClusterType type)
        {
            //数式を保持
            string formula = "";

            // Expects text of the form =SUM(args); anything without "=SUM(" shows
            // La.ExcelMessage22 and returns "". Arguments are single cells or ranges, each
            // optionally sheet-qualified, and the matching cluster references are joined with '+'.
            // For example, =SUM(A1,B2:B3) gives S1C4+S1C7+S1C8 when those cells hold clusters 4, 7
            // and 8 on sheet 1.
            if (!stExcelCal.Contains("=SUM("))
            {
                MessageBox.Error(La.ExcelMessage22);
                return "";
            }

            //SUM関数だけを = 保持
            string sumStr = stExcelCal.Substring(5, stExcelCal.Length - 6);
            // Substring(5, Length - 6) drops the five characters "=SUM(" and the final character,
            // which must be ')'. "=SUM(A1:A3)" gives "A1:A3".
            if (sumStr != "")
            {
                // Every comma separates arguments, and each argument gets its own sheet number: it
                // starts at EditSheetNo and is replaced when its sheet name is found.
                string[] sumD = sumStr.Split(',');
                for (int k1 = 0; k1 < sumD.Count(); k1++)
                {
                    //作業シート番号
                    int mySheetNo = EditSheetNo;
                    string parentCell = "";

                    //SheetNameを取得
                    if (sumD[k1].Contains("!"))
                    {
                        var (sheetName, cellAddress) = ParseCellReference(sumD[k1]);

                        parentCell = cellAddress; foreach (TopReport tr in topReports)
                        {
                            if (tr.TopId == EditTopReportId)
                            {
                                foreach (var sheet in tr.Sheets)
                                {
                                    string sheetN = sheetName;
                                    if (sheetName.Length >= 3 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                                    {
                                        sheetN = sheetName.Substring(1, sheetName.Length - 2);
                                    }

                                    if (sheet.Name == sheetN.Replace("''", "'"))
                                    {
                                        mySheetNo = sheet.SheetNo + 1;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        parentCell = sumD[k1];
                    }

                    //セル分けを文字にして取得
                    string[] sumCell = parentCell.Split(':');

                    //計算セルが1つの場合
                    if (sumCell.Count() == 1)
                    {
                        // A single cell is resolved like any plain operand, after a relative form
                        // has been turned into an A1 address measured from stMyCell.
                        string dd = sumCell[0];
                        if (parentCell.Contains("R[") || parentCell.Contains("C["))
                        {
                            dd = ChangeRCparentToAlphabet(parentCell, stMyCell);
                        }
                        string sumClusterNo = ChangeStringForCalculate(dd, mySheetNo, type);
                        if (formula != "")
                        {
                            formula += "+";
                        }
                        formula += sumClusterNo;
                    }
                    //セルが範囲指定される時
                    else if (sumCell.Count() == 2)
                    {
                        // Both ends of a range are split into letter and digit parts, so "B2:D10"
                        // gives startColumn = "B", startRow = 2, endColumn = "D" and endRow = 10.
                        // Every cluster of an accepted type on the target sheet whose top-left
                        // cell falls in that rectangle is then added.
                        string sumCell1 = sumCell[0];
                        string sumCell2 = sumCell[1];

                        if (sumCell1.Contains("R[") || sumCell1.Contains("C["))
                        {
                            sumCell1 = ChangeRCparentToAlphabet(sumCell1, stMyCell);
                        }

                        if (sumCell2.Contains("R[") || sumCell2.Contains("C["))
                        {
                            sumCell2 = ChangeRCparentToAlphabet(sumCell2, stMyCell);
                        }

                        string startColumn = "";
                        string startRowText = "";

                        int startRow = 0;
                        for (int k2 = 0; k2 < sumCell1.Length; k2++)
                        {
                            if (char.IsNumber(sumCell1[k2]) == false)
                            {
                                startColumn += sumCell1[k2].ToString();
                            }
                            else
                            {
                                startRowText += sumCell1[k2].ToString();
                            }
                        }
                        try
                        {
                            startRow = int.Parse(startRowText);
                        }
                        catch
                        {
                            MessageBox.Error(La.ExcelMessage23);
                        }

                        string endColumn = "";
                        string endRowText = "";

                        int endRow = 0;
                        for (int k3 = 0; k3 < sumCell2.Length; k3++)
                        {
                            if (char.IsNumber(sumCell2[k3]) == false)
                            {
                                endColumn += sumCell2[k3].ToString();
                            }
                            else
                            {
                                endRowText += sumCell2[k3].ToString();
                            }
                        }
                        // An end cell with no digits shows La.ExcelMessage23 and ends the whole
                        // SUM conversion with "".
                        try
                        {
                            endRow = int.Parse(endRowText);
                        }
                        catch
                        {
                            MessageBox.Error(La.ExcelMessage23);
                            return "";
                        }
                        // Ranges are searched on one sheet only, the one-based mySheetNo, which is
                        // why the index is mySheetNo - 1.
                        foreach (TopReport tr in topReports)
                        {
                            if (tr.TopId == EditTopReportId)
                            {
                                BlankReport blankReport = tr.Sheets[mySheetNo - 1];
                                for (int ee = 0; ee < blankReport.Clusters.Count(); ee++)
                                {
                                    // Only these cluster kinds are picked up by a range; clusters
                                    // of other kinds inside the rectangle are left out of the sum.
                                    if (blankReport.Clusters[ee].ClusterType == ClusterType.CHA_INPUT
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.IMAGE_INPUT
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.Calculate
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.BAR_GRAPH
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.LINE_GRAPH
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.COMBINATION_GRAPH
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.TimeCalculate
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.CHECKMARK_INPUT
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.DONUT_GRAPH

                                        )
                                    {
                                        // Only the top-left cell of a cluster's CellAddress
                                        // counts. A $-form such as "$C$5" splits into "C" and "5".
                                        // Any other form goes through ChangeRCtoAlphabet (R5C3
                                        // becomes C5) and is then separated into letters and
                                        // digits.
                                        string[] cellString = blankReport.Clusters[ee].CellAddress.Split(':');

                                        //alphabetに戻す（Alphabet）
                                        string cellpabet = "";

                                        //Number
                                        string cellnumber = "";

                                        //alphabetに戻す
                                        if (cellString[0].Contains("$"))
                                        {
                                            string[] cellStringD = cellString[0].Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
                                            cellpabet = cellStringD[0];
                                            cellnumber = cellStringD[1];
                                        }
                                        else
                                        {
                                            string alphabet = ChangeRCtoAlphabet(cellString[0]);

                                            //変換できない場合
                                            if (alphabet == "")
                                            {
                                                // An empty conversion result stops the whole SUM
                                                // with La.ExcelMessage25 and an empty formula.
                                                MessageBox.Error(La.ExcelMessage25);
                                                return "";
                                            }

                                            for (int sn1C = 0; sn1C < alphabet.Length; sn1C++)
                                            {
                                                if (char.IsNumber(alphabet[sn1C]) == false)
                                                {
                                                    cellpabet += alphabet[sn1C].ToString();
                                                }
                                                else
                                                {
                                                    cellnumber += alphabet[sn1C].ToString();
                                                }
                                            }
                                        }

                                        //このクラスタ算出用かのチェック
                                        bool oke = false;

                                        //①１つ目のフォーマットは、アルファベット以上で大丈夫なのかのチェック
                                        if (startColumn.Length < cellpabet.Length)
                                        {
                                            //②２つ目のフォーマットは、アルファベット以下で大丈夫なのかのチェック
                                            if (cellpabet.Length < endColumn.Length)
                                            {
                                                // Columns are compared by length first: a longer
                                                // column name lies further right. Equal lengths fall
                                                // back to String.Compare. For range B:AA, column Z
                                                // passes (same length as B and not before it,
                                                // shorter than AA). Column AB fails, because it has
                                                // the same length as AA but sorts after it.
                                                oke = true;
                                            }
                                            //②２つ目のフォーマットは、アルファベット同じ場合
                                            else if (endColumn.Length == cellpabet.Length)
                                            {
                                                //②②指定のアルファベットの文字比較 5文字まで
                                                int t = String.Compare(endColumn, cellpabet);

                                                //両方同じ文字列の場合や、②が上の場合
                                                if (t >= 0)
                                                {
                                                    oke = true;
                                                }
                                            }
                                        }
                                        //①１つ目のフォーマットは、アルファベット同じ場合
                                        else if (startColumn.Length == cellpabet.Length)
                                        {
                                            //①①左の文字の比較
                                            int ff = String.Compare(cellpabet, startColumn);

                                            //両方同じ文字列の場合や、②が上の場合
                                            if (ff >= 0)
                                            {
                                                //②②指定のアルファベットの文字比較 5文字まで
                                                //②２つ目のフォーマットは、アルファベット以下で大丈夫なのかのチェック
                                                if (cellpabet.Length < endColumn.Length)
                                                {
                                                    oke = true;
                                                }
                                                //②２つ目のフォーマットは、アルファベット同じ場合
                                                else if (endColumn.Length == cellpabet.Length)
                                                {
                                                    //②②指定のアルファベットの文字比較 5文字まで
                                                    int t = String.Compare(endColumn, cellpabet);

                                                    //両方同じ文字列の場合や、②が上の場合
                                                    if (t >= 0)
                                                    {
                                                        oke = true;
                                                    }
                                                }
                                            }
                                        }

                                        // The column test alone never adds a cluster; its row must
                                        // also lie in the range.
                                        if (oke)
                                        {
                                            int celX = 0;
                                            try
                                            {
                                                celX = int.Parse(cellnumber);
                                            }
                                            catch
                                            {
                                                MessageBox.Error(La.ExcelMessage24);
                                                return "";
                                            }

                                            // 指定のセルリアアルファベットの比較
                                            if (startRow <= celX && celX <= endRow)
                                            {
                                                // Matches are appended in the order of the cluster
                                                // list, not in cell order, each written as
                                                // S<sheet>C<Index>.
                                                string clusterSun = "S" + mySheetNo.ToString() + "C" + blankReport.Clusters[ee].Index.ToString();
                                                if (formula != "")
                                                {
                                                    formula += "+";
                                                }
                                                formula += clusterSun;
                                            }
                                        }
                                    }
                                }
                                // Only the edited report is searched; the loop stops after it.
                                break;
                            }
                        }
                    }
                }
            }
            return formula;
        }

        /// <summary>
        /// R[-1]C[-1] -> ABC3
        /// </summary>
        /// <param name="stCalculateBef"></param>
        /// <param name="stMyCell"></param>
        /// <returns></returns>
        public string ChangeRCparentToAlphabet(string stCalculateBef, string stMyCell)
        {
            // Turns a relative R[r]C[c] reference into an A1 address by offsetting the formula's
            // own cell stMyCell. With stMyCell = "C5" (column 3, row 5), "R[-1]C[2]" gives row 4
            // and column 5, which ChangeRCtoAlphabet writes as "E4". A part without brackets keeps
            // stMyCell's row or column; text containing neither R[ nor C[ returns "".
            string parentCell = "";

            //Alphabet
            string myCellA = "";

            //Number
            string myCellN = "";

            for (int i = 0; i < stMyCell.Length; i++)
            {
                if (char.IsNumber(stMyCell[i]) == false)
                {
                    myCellA += stMyCell[i].ToString();
                }
                else
                {
                    myCellN += stMyCell[i].ToString();
                }
            }

            //アルファベットを数字に変換
            int myCellAN = ChangeAlphabetToNum(myCellA);

            //文字列を数字に(numeric)
            int myCellNN = 0;
            // A cell address with no digits leaves the base row at 0.
            try
            {
                myCellNN = int.Parse(myCellN);
            }
            catch
            {
            }

            if (stCalculateBef.Contains("R[") && stCalculateBef.Contains("C["))
            {
                //数値
                int lastN_C = 0;
                int lastN_R = 0;

                // "R[-1]C[2]" trims to "-1]C[2". Splitting on 'C' gives "-1]" and "[2", which the
                // next trims turn into -1 and 2. If parsing fails, both offsets stay 0.
                stCalculateBef = stCalculateBef.Trim('R');
                stCalculateBef = stCalculateBef.Trim('[');
                stCalculateBef = stCalculateBef.Trim(']');

                string[] sub_R_C = stCalculateBef.Split(new[] { 'C' }, StringSplitOptions.RemoveEmptyEntries);

                try
                {
                    lastN_R = int.Parse(sub_R_C[0].Trim(']'));
                    lastN_C = int.Parse(sub_R_C[1].Trim('['));
                }
                catch
                {

                }

                //最終チェック
                myCellAN = myCellAN + lastN_C;
                // The offsets are added to the base column and row. The result goes through
                // ChangeRCtoAlphabet, which returns only the row text for a column outside
                // 1..16384.
                myCellNN = myCellNN + lastN_R;

                parentCell = ChangeRCtoAlphabet("R" + myCellNN.ToString() + "C" + myCellAN.ToString());
            }
            else if (!stCalculateBef.Contains("R[") && stCalculateBef.Contains("C["))
            {
                //数値
                int lastN_C = 0;

                // "RC[2]" loses its R, C and brackets and leaves "2", so only the column moves.
                stCalculateBef = stCalculateBef.Trim('R').Trim('C').Trim('[').Trim(']');

                try
                {
                    lastN_C = int.Parse(stCalculateBef);
                }
                catch
                {

                }

                //最終チェック
                myCellAN = myCellAN + lastN_C;

                parentCell = ChangeRCtoAlphabet("R" + myCellNN.ToString() + "C" + myCellAN.ToString());
            }
            else if (stCalculateBef.Contains("R[") && !stCalculateBef.Contains("C["))
            {
                //数値
                int lastN_R = 0;

                // "R[3]C" trims to "3" in the same way, so only the row moves.
                stCalculateBef = stCalculateBef.Trim('R').Trim('C').Trim('[').Trim(']');

                try
                {
                    lastN_R = int.Parse(stCalculateBef);
                }
                catch
                {

                }

                //最終チェック
                myCellNN = myCellNN + lastN_R;

                parentCell = ChangeRCtoAlphabet("R" + myCellNN.ToString() + "C" + myCellAN.ToString());
            }

            return parentCell;
        }




        /// <summary>
        /// Excelのセル名をアプリケーションのクラスタ名に変換
        /// </summary>
        /// <param name="stCell"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string ChangeStringForCalculate(string stCell, int sheetNo, ClusterType type)
        {
            // Resolves one A1 address, or text already written as S<n>C<m>, on the one-based sheet
            // sheetNo into S<sheetNo>C<Index> by scanning that sheet's clusters. type decides
            // which cluster kinds may be referenced. Returns "" for empty input, for numbers, and
            // when nothing matches; the CheckClusterString fallback can also return one of two La
            // messages.
            if (stCell == "")
            {
                return "";
            }

            // "$B$3" becomes "B3", because cluster addresses are compared with their '$' signs
            // removed.
            if (stCell.Contains("$"))
            {
                stCell = stCell.Replace("$", "");
            }

            //数値だったら決定
            double d = -1;
            // NumberStyles.Any with the current culture accepts forms such as "12", "-3.5" or
            // "1e3". Literal constants therefore never map to clusters, and the empty result tells
            // callers to keep them as written.
            if (double.TryParse(stCell, System.Globalization.NumberStyles.Any, null, out d))
            {
                return "";
            }

            //編集中のトップレポートから検索（シートNoを取得したいため）
            foreach (TopReport tr in topReports)
            {
                if (tr.TopId == EditTopReportId)
                {
                    //作業シート
                    BlankReport mySheet = tr.Sheets[sheetNo - 1];
                    for (int i = 0; i < mySheet.Clusters.Count(); i++)
                    {
                        // For Calculate only the listed kinds can be referenced, and any other
                        // cluster at the same address is passed over.
                        if (type == ClusterType.Calculate)
                        {
                            if (mySheet.Clusters[i].ClusterType != ClusterType.SCATTER_CHART
                                 && mySheet.Clusters[i].ClusterType != ClusterType.BUBBLE_CHART
                                 && mySheet.Clusters[i].ClusterType != ClusterType.CHA_INPUT
                                 && mySheet.Clusters[i].ClusterType != ClusterType.IMAGE_INPUT
                                 && mySheet.Clusters[i].ClusterType != ClusterType.Calculate
                                 && mySheet.Clusters[i].ClusterType != ClusterType.COMBINATION_GRAPH
                                 && mySheet.Clusters[i].ClusterType != ClusterType.CHECKMARK_INPUT
                                 && mySheet.Clusters[i].ClusterType != ClusterType.PIE_GRAPH
                                 && mySheet.Clusters[i].ClusterType != ClusterType.INPUT_SELECT
                                 && mySheet.Clusters[i].ClusterType != ClusterType.POWER_INPUT
                                  && mySheet.Clusters[i].ClusterType != ClusterType.Time
                                  && mySheet.Clusters[i].ClusterType != ClusterType.PLOT_GRAPH
                                  && mySheet.Clusters[i].ClusterType != ClusterType.DONUT_GRAPH
                                  && mySheet.Clusters[i].ClusterType != ClusterType.LINE_GRAPH
                                  && mySheet.Clusters[i].ClusterType != ClusterType.BAR_GRAPH
                                  && mySheet.Clusters[i].ClusterType != ClusterType.GANTT_CHART
                                  && mySheet.Clusters[i].ClusterType != ClusterType.TimeCalculate
                                  && mySheet.Clusters[i].ClusterType != ClusterType.REFLECTION
                                  && mySheet.Clusters[i].ClusterType != ClusterType.RADAR_CHART
                                  && mySheet.Clusters[i].ClusterType != ClusterType.POWER_SUM
                                  && mySheet.Clusters[i].ClusterType != ClusterType.FUNNEL_CHART
                                  && mySheet.Clusters[i].ClusterType != ClusterType.POWER_SUM_PERCENTAGE
                                  && mySheet.Clusters[i].ClusterType != ClusterType.IP_FREE_INPUT
                                  && mySheet.Clusters[i].ClusterType != ClusterType.WIDE_IMAGE_INPUT
                                 )
                            {
                                continue;
                            }

                            // Only the first cell of a CellAddress such as "B3:D5" is compared,
                            // with '$' removed. The second comparison lets a cluster stored in
                            // R1C1 form match an A1 token.
                            string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                            cellAddress = cellAddress.Replace("$", "");

                            if (cellAddress != "")
                            {
                                if (cellAddress == stCell)
                                {
                                    return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                }
                                else if (ChangeRCtoAlphabet(cellAddress) == stCell)
                                {
                                    return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                }
                            }
                        }
                        else if (type == ClusterType.TimeCalculate)
                        {
                            // For TimeCalculate only Time clusters can be referenced.
                            if (mySheet.Clusters[i].ClusterType != ClusterType.Time)
                            {
                                continue;
                            }

                            string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                            cellAddress = cellAddress.Replace("$", "");
                            if (cellAddress == stCell)
                            {
                                return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                            }
                            else if (ChangeRCtoAlphabet(cellAddress) == stCell)
                            {
                                return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                            }
                        }
                        else if (type == ClusterType.IfFunction)
                        {
                            // For type value 150 the first cluster at the address decides. A
                            // listed kind gives the reference; any other kind gives #REF, and the
                            // search does not continue.
                            string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                            cellAddress = cellAddress.Replace("$", "");

                            if (cellAddress == stCell)
                            {
                                if (mySheet.Clusters[i].ClusterType == ClusterType.SCATTER_CHART
                                     || mySheet.Clusters[i].ClusterType == ClusterType.BUBBLE_CHART
                                     || mySheet.Clusters[i].ClusterType == ClusterType.CHA_INPUT
                                     || mySheet.Clusters[i].ClusterType == ClusterType.IMAGE_INPUT
                                     || mySheet.Clusters[i].ClusterType == ClusterType.Calculate
                                     || mySheet.Clusters[i].ClusterType == ClusterType.COMBINATION_GRAPH
                                     || mySheet.Clusters[i].ClusterType == ClusterType.CHECKMARK_INPUT
                                    || mySheet.Clusters[i].ClusterType == ClusterType.PIE_GRAPH
                                     || mySheet.Clusters[i].ClusterType == ClusterType.INPUT_SELECT
                                     || mySheet.Clusters[i].ClusterType == ClusterType.POWER_INPUT
                                      || mySheet.Clusters[i].ClusterType == ClusterType.Time
                                      || mySheet.Clusters[i].ClusterType == ClusterType.PLOT_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.DONUT_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.LINE_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.BAR_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.GANTT_CHART
                                      || mySheet.Clusters[i].ClusterType == ClusterType.TimeCalculate
                                      || mySheet.Clusters[i].ClusterType == ClusterType.REFLECTION
                                      || mySheet.Clusters[i].ClusterType == ClusterType.RADAR_CHART
                                      || mySheet.Clusters[i].ClusterType == ClusterType.POWER_SUM
                                      || mySheet.Clusters[i].ClusterType == ClusterType.FUNNEL_CHART
                                      || mySheet.Clusters[i].ClusterType == ClusterType.POWER_SUM_PERCENTAGE
                                      || mySheet.Clusters[i].ClusterType == ClusterType.IP_FREE_INPUT
                                      || mySheet.Clusters[i].ClusterType == ClusterType.WIDE_IMAGE_INPUT
                                    )
                                {
                                    return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                }

                                return "#REF";


                            }
                            // The same decision applies when the cluster's address matches only
                            // after R1C1 conversion.
                            if (ChangeRCtoAlphabet(cellAddress) == stCell)
                            {
                                if (mySheet.Clusters[i].ClusterType == ClusterType.SCATTER_CHART
                                     || mySheet.Clusters[i].ClusterType == ClusterType.BUBBLE_CHART
                                     || mySheet.Clusters[i].ClusterType == ClusterType.CHA_INPUT
                                     || mySheet.Clusters[i].ClusterType == ClusterType.IMAGE_INPUT
                                     || mySheet.Clusters[i].ClusterType == ClusterType.Calculate
                                     || mySheet.Clusters[i].ClusterType == ClusterType.TimeCalculate
                                     || mySheet.Clusters[i].ClusterType == ClusterType.COMBINATION_GRAPH
                                     || mySheet.Clusters[i].ClusterType == ClusterType.CHECKMARK_INPUT
                                    || mySheet.Clusters[i].ClusterType == ClusterType.PIE_GRAPH
                                     || mySheet.Clusters[i].ClusterType == ClusterType.INPUT_SELECT
                                     || mySheet.Clusters[i].ClusterType == ClusterType.POWER_INPUT
                                      || mySheet.Clusters[i].ClusterType == ClusterType.Time
                                      || mySheet.Clusters[i].ClusterType == ClusterType.PLOT_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.DONUT_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.LINE_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.BAR_GRAPH
                                      || mySheet.Clusters[i].ClusterType == ClusterType.GANTT_CHART
                                      || mySheet.Clusters[i].ClusterType == ClusterType.TimeCalculate
                                      || mySheet.Clusters[i].ClusterType == ClusterType.REFLECTION
                                      || mySheet.Clusters[i].ClusterType == ClusterType.RADAR_CHART
                                      || mySheet.Clusters[i].ClusterType == ClusterType.POWER_SUM
                                      || mySheet.Clusters[i].ClusterType == ClusterType.FUNNEL_CHART
                                      || mySheet.Clusters[i].ClusterType == ClusterType.POWER_SUM_PERCENTAGE
                                      || mySheet.Clusters[i].ClusterType == ClusterType.IP_FREE_INPUT
                                      || mySheet.Clusters[i].ClusterType == ClusterType.WIDE_IMAGE_INPUT
                                    )
                                {
                                    return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                }
                                return "#REF";
                            }
                        }
                        else
                        {
                            //Dia以外
                            if (mySheet.Clusters[i].ClusterType == ClusterType.Calculate
                                || mySheet.Clusters[i].ClusterType == ClusterType.TimeCalculate
                                || mySheet.Clusters[i].ClusterType == ClusterType.RADAR_CHART
                                || mySheet.Clusters[i].ClusterType == ClusterType.POWER_SUM
                                 || mySheet.Clusters[i].ClusterType == ClusterType.FUNNEL_CHART
                                 || mySheet.Clusters[i].ClusterType == ClusterType.POWER_SUM_PERCENTAGE
                                 || mySheet.Clusters[i].ClusterType == ClusterType.IP_FREE_INPUT
                                 || mySheet.Clusters[i].ClusterType == ClusterType.DIAGNOSIS_SEQ
                                 || mySheet.Clusters[i].ClusterType == ClusterType.DrawingImage
                                    || mySheet.Clusters[i].ClusterType == ClusterType.DrawingPinNo
                                    || mySheet.Clusters[i].ClusterType == ClusterType.PinItemTableNo
                                 )
                            {
                                continue;
                            }


                            string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                            cellAddress = cellAddress.Replace("$", "");

                            if (cellAddress == stCell)
                            {
                                return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                            }
                            else if (ChangeRCtoAlphabet(cellAddress) == stCell)
                            {
                                return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                            }
                        }
                    }
                    // Only the edited report is searched; once its sheet has been scanned, the
                    // outer loop ends.
                    break;
                }
            }

            // When no address matched, the text may already be in S<n>C<m> form;
            // CheckClusterString returns it if that cluster exists.
            return CheckClusterString(stCell);
        }



        /// <summary>
        /// strCells内要素か、文字中の引数文字の状態をString型で返す関数
        /// （Add()に使いたい 数値型誤⇒計算関係の命令が無くする）
        /// </summary>
        /// <param name="stCell"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string ChangeStringForCalculateArgument(string stCell, int sheetNo, ClusterType type, string funcName, int argument)
        {
            // Works like ChangeStringForCalculate, but the allowed cluster kinds depend on the
            // function name and the argument position. Only type Calculate is handled; any other
            // type, function or position falls through to CheckClusterString. For EDATE argument
            // 1, only Calculate, INPUT_SELECT, POWER_INPUT, POWER_SUM and POWER_SUM_PERCENTAGE
            // clusters match.
            if (stCell == "")
            {
                return "";
            }

            if (stCell.Contains("$"))
            {
                stCell = stCell.Replace("$", "");
            }

            //数値だったら決定
            double d = -1;
            if (double.TryParse(stCell, System.Globalization.NumberStyles.Any, null, out d))
            {
                return "";
            }

            //編集中のトップレポートから検索（シートNoを取得したいため）
            foreach (TopReport tr in topReports)
            {
                if (tr.TopId == EditTopReportId)
                {
                    //作業シート
                    BlankReport mySheet = tr.Sheets[sheetNo - 1];
                    for (int i = 0; i < mySheet.Clusters.Count(); i++)
                    {
                        if (type == ClusterType.Calculate)
                        {
                            if (funcName == "EDATE")
                            {
                                if (argument == 1)
                                {
                                    if (mySheet.Clusters[i].ClusterType != ClusterType.Calculate
                                     && mySheet.Clusters[i].ClusterType != ClusterType.INPUT_SELECT
                                     && mySheet.Clusters[i].ClusterType != ClusterType.POWER_INPUT
                                     && mySheet.Clusters[i].ClusterType != ClusterType.POWER_SUM
                                     && mySheet.Clusters[i].ClusterType != ClusterType.POWER_SUM_PERCENTAGE
                                     )
                                    {
                                        continue;
                                    }

                                    string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                                    cellAddress = cellAddress.Replace("$", "");

                                    if (cellAddress != "")
                                    {
                                        if (cellAddress == stCell)
                                        {
                                            return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                        }
                                        else if (ChangeRCtoAlphabet(cellAddress) == stCell)
                                        {
                                            return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                        }
                                    }
                                }
                                else if (argument == 2)
                                {
                                    //セレクト以外
                                    if (mySheet.Clusters[i].ClusterType != ClusterType.CHA_INPUT
                                    && mySheet.Clusters[i].ClusterType != ClusterType.IMAGE_INPUT
                                    && mySheet.Clusters[i].ClusterType != ClusterType.Calculate
                                    && mySheet.Clusters[i].ClusterType != ClusterType.CHECKMARK_INPUT
                                    && mySheet.Clusters[i].ClusterType != ClusterType.DONUT_GRAPH
                                    && mySheet.Clusters[i].ClusterType != ClusterType.LINE_GRAPH
                                    && mySheet.Clusters[i].ClusterType != ClusterType.BAR_GRAPH
                                    )
                                    {
                                        continue;
                                    }

                                    string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                                    cellAddress = cellAddress.Replace("$", "");

                                    if (cellAddress != "")
                                    {
                                        if (cellAddress == stCell)
                                        {
                                            return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                        }
                                        else if (ChangeRCtoAlphabet(cellAddress) == stCell)
                                        {
                                            return "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                        }
                                    }
                                }
                            }
                            else if(funcName == "POWER")
                            {
                                // Both POWER arguments accept the kinds in _powerSupportedCluster.
                                // The first cluster found at the address decides: if its kind is
                                // not in that array, the result is #REF and the search stops.
                                string cellAddress = mySheet.Clusters[i].CellAddress.Split(':')[0].Trim('$');
                                cellAddress = cellAddress.Replace("$", "");
                                bool powerType = false;

                                if (argument == 1)
                                {
                                    powerType = Array.Exists(_powerSupportedCluster, elem => elem == mySheet.Clusters[i].ClusterType);
                                }
                                else if (argument == 2)
                                {
                                    powerType = Array.Exists(_powerSupportedCluster, elem => elem == mySheet.Clusters[i].ClusterType);
                                }

                                if (cellAddress != "")
                                {
                                    var returnValue = "#REF";
                                    if (cellAddress == stCell)
                                    {
                                        if (powerType)
                                        {
                                            returnValue = "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                        }

                                        return returnValue;
                                    }
                                    else if (ChangeRCtoAlphabet(cellAddress) == stCell)
                                    {
                                        if (powerType)
                                        {
                                            returnValue = "S" + sheetNo.ToString() + "C" + mySheet.Clusters[i].Index.ToString();
                                        }
                                        return returnValue;
                                    }
                                }
                            }

                        }
                    }
                    // Only the edited report is searched; the loop stops after it.
                    break;
                }
            }

            return CheckClusterString(stCell);
        }



        /// <summary>
        /// 文字が計算可能文字だったら、計算は導ける文字になるが
        /// 範囲外未登録の文字とかだったら「""」とか登録されていない「S1C1」とか
        /// ありそうな計算できる文字列に置き換える
        /// </summary>
        /// <param name="textCheck"></param>
        /// <returns></returns>
        public string CheckClusterString(string textCheck)
        {
            // Accepts text already written as S<sheet>C<index> and returns it whole, but only if
            // that sheet exists in the edited report and has a cluster with that Index; otherwise
            // it returns "". For "S2C15", the digits 2 and 1 are collected while scanning, the
            // final 5 is added at the end, and sheet 2 is checked for cluster 15.
            int iAllLengh = textCheck.Length;

            //cluster状にあるかのチェック
            bool S_check = false;
            bool C_check = false;

            //シート番号
            string stSheet = "";

            //クラスタ番号
            string stCluster = "";

            for (int i = 0; i < iAllLengh; i++)
            {
                // After an 'S', every character up to the next 'C' is collected as the sheet
                // number, even letters, and int.TryParse below reads it as an integer, leaving 0
                // when it is not one.
                if (textCheck[i] == 'S')
                {
                    S_check = true;
                }
                else if (S_check == true && textCheck[i] != 'C')
                {
                    stSheet += textCheck[i].ToString();
                }
                else if (textCheck[i] == 'C')
                {
                    S_check = false;
                    C_check = true;
                }
                else if (C_check == true && char.IsNumber(textCheck[i]) && i + 1 != iAllLengh)
                {
                    stCluster += textCheck[i].ToString();
                }
                else if ((C_check == true && !char.IsNumber(textCheck[i])) || (C_check == true && i + 1 == iAllLengh))
                {
                    // Evaluation happens at the first non-digit after the C, or at the end of the
                    // text.
                    if (i + 1 == iAllLengh && char.IsNumber(textCheck[i]))
                    {
                        stCluster += textCheck[i].ToString();
                    }

                    //整数変換
                    int sheetNo, clusterNo;

                    //初期化
                    sheetNo = 0;
                    clusterNo = 0;


                    if (stSheet != "")
                    {
                        int.TryParse(stSheet, out sheetNo);
                    }
                    else if (C_check == true)
                    {
                        // A C with no sheet digits before it, as in an ordinary address like "C3",
                        // returns La.MainMessageEdit31.
                        return La.MainMessageEdit31;
                    }

                    if (stCluster != "")
                    {
                        clusterNo = int.Parse(stCluster);
                    }
                    else if (C_check == true)
                    {
                        // An S<n>C with no digits after the C returns La.MainMessageEdit30.
                        return La.MainMessageEdit30;
                    }

                    //初期化
                    stSheet = "";
                    stCluster = "";

                    //検索して範囲内or範囲外のチェック
                    foreach (TopReport tr in topReports)
                    {
                        if (tr.TopId == EditTopReportId)
                        {
                            //最大文字数取得
                            int maxSheet = tr.Sheets.Count;

                            // Sheet numbers are one-based, so 0 or any number above Sheets.Count
                            // returns "".
                            if (sheetNo <= 0 || maxSheet < sheetNo)
                            {
                                return "";
                            }

                            foreach (BlankCluster bc in tr.Sheets[sheetNo - 1].Clusters)
                            {
                                if (bc.Index == clusterNo)
                                {
                                    // The whole input text is returned, not only the matched
                                    // S<n>C<m> part.
                                    return textCheck;
                                }
                            }
                            // If the cluster was not found, scanning goes on, so a later S...C
                            // sequence in the same text can still match.
                            break;
                        }
                    }
                }
            }

            //ここに来るときは、合致するものが無いということ
            return "";
        }


        /// <summary>
        /// [R1C2], [R1C2:R5C2]形式を「B1」とか「B1:B5」とか変換
        /// </summary>
        /// <param name="stRC"></param>
        /// <returns></returns>
        public string ChangeRCtoAlphabet(string stRC)
        {
            // Converts an absolute R<row>C<col> address to A1 form. Text lacking R or C, or
            // containing "RC" or "CR", comes back unchanged, so ordinary addresses like "B3" pass
            // through. "R3C28" trims to "3C28", splits into row "3" and column 28, and returns
            // "AB3".
            if (stRC.Contains("R") && stRC.Contains("C") && !stRC.Contains("RC") && !stRC.Contains("CR"))
            {
                string[] asub_R_C = stRC.Trim('R').Split(new[] { 'C' }, StringSplitOptions.RemoveEmptyEntries);
                string firstCell = asub_R_C[0];
                string columnLetters = "";
                int mycellAN = 0;
                // If the column cannot be parsed it stays 0, no letters are produced, and only the
                // row text is returned.
                try
                {
                    mycellAN = int.Parse(asub_R_C[1]);
                }
                catch
                {

                }

                // Columns 1..26 are one letter, so column 3 gives "C".
                if (0 < mycellAN && mycellAN <= 26)
                {
                    columnLetters = ToAlphabet(mycellAN);
                }
                else if (26 < mycellAN && mycellAN <= 702)
                {
                    string columnLetter1 = "";
                    string columnLetter2 = "";

                    //アルファベットO~Zまである場合
                    int mycellANO = (int)Math.Floor(mycellAN / 26d);
                    // Columns 27..702 take two letters. The first is floor(n/26), lowered by one
                    // when n is a multiple of 26, because such a column ends in Z. Column 52 gives
                    // floor 2 and remainder 0, so the letters are A then Z (AZ); column 28 gives A
                    // then B (AB).
                    if (mycellANO <= 27)
                    {
                        if ((mycellAN % 26) == 0)
                        {
                            mycellANO = mycellANO - 1;
                        }
                        columnLetter1 = ToAlphabet(mycellANO);
                    }

                    //アルファベットYが始めから数えて1~26が「Z」になるので「A」の初期化しておく
                    int mycellNN = mycellAN % 26;

                    //余りが0だったら、mycellAmodは26にする
                    if (mycellNN == 0)
                    {
                        // A remainder of 0 means the last letter is Z, not a letter for 0; 702
                        // therefore gives ZZ.
                        mycellNN = 26;
                    }

                    // アルファベットに変化
                    columnLetter2 = ToAlphabet(mycellNN);


                    columnLetters = columnLetter1 + columnLetter2;
                }
                else if (702 < mycellAN && mycellAN <= 16384)
                {
                    string columnLetter1 = "";
                    string columnLetter2 = "";
                    string columnLetter3 = "";

                    //アルファベットZZ~ZZZより優先させる
                    //AAまで終わったら、
                    int unitN = (int)Math.Floor((mycellAN - 27) / 676d);
                    // Columns 703..16384 take three letters. For 703, unitN = floor(676/676) = 1
                    // gives A and lastCell = 27, which then gives A and A, so the result is AAA.
                    columnLetter1 = ToAlphabet(unitN);

                    int lastCell = mycellAN - unitN * 676;

                    //アルファベットO~Zまである場合
                    int mycellANO = (int)Math.Floor(lastCell / 26d);
                    if (mycellANO <= 27)
                    {
                        if ((lastCell % 26) == 0)
                        {
                            mycellANO = mycellANO - 1;
                        }
                        columnLetter2 = ToAlphabet(mycellANO);
                    }

                    //アルファベットYが始めから数えて1~26が「Z」になるので「A」の初期化しておく
                    int mycellNN = lastCell % 26;

                    //余りが0だったら、mycellAmodは26にする
                    if (mycellNN == 0)
                    {
                        mycellNN = 26;
                    }

                    // アルファベットに変化
                    columnLetter3 = ToAlphabet(mycellNN);


                    columnLetters = columnLetter1 + columnLetter2 + columnLetter3;
                }

                // Column letters are followed by the original row text, so "R10C2" gives "B10".
                return columnLetters + firstCell;
            }
            else
            {
                return stRC;
            }
        }



        /// <summary>
        /// 列のアルファベットを数字に変換する
        /// </summary>
        /// <param name="stAlphabets"></param>
        /// <returns></returns>
        public int ChangeAlphabetToNum(string stAlphabets)
        {
            //アルファベットを数字に変換(prime)
            int primeMyCellAN = 0;

            //アルファベットを数字に変換(result)
            int myCellAN = 0;

            //文字計算
            for (int i = 1; i <= stAlphabets.Length; i++)
            {
                //一文字目は1の位
                if (i == 1)
                {
                    // Column letters are read from the right: the last letter counts 1, the one
                    // before it 26, the third from the right 676. "AB" = 2 + 1*26 = 28 and "AAA" =
                    // 1 + 26 + 676 = 703. Letters further left are ignored, an empty string gives
                    // 0, and characters AlphabetToNum does not map add 0.
                    if (stAlphabets.Length >= 1)
                    {
                        primeMyCellAN = this.AlphabetToNum(stAlphabets[stAlphabets.Length - 1].ToString());
                        myCellAN = primeMyCellAN;
                    }
                }
                //2文字目は26文字
                else if (i == 2)
                {
                    if (stAlphabets.Length >= 2)
                    {
                        primeMyCellAN = this.AlphabetToNum(stAlphabets[stAlphabets.Length - 2].ToString());
                        myCellAN = myCellAN + primeMyCellAN * 26;
                    }
                }
                //3文字目は26×26文字
                else if (i == 3)
                {
                    if (stAlphabets.Length >= 3)
                    {
                        primeMyCellAN = this.AlphabetToNum(stAlphabets[stAlphabets.Length - 3].ToString());
                        myCellAN = myCellAN + primeMyCellAN * 676;
                    }
                }
            }

            return myCellAN;
        }
        #endregion

        #region Excelの関数を返す関数
        /// <summary>
        /// 数式に含まれるExcel関数の種類を返す
        /// </summary>
        /// <param name="stFunction"></param>
        /// <returns></returns>
        public string CheckExcelFunction(string stFunction)
        {
            //Resultのstring
            string resultStr = "";
            //init3文字
            string init3Str = "";

            //excel数式以外チェック
            if (3 < stFunction.Length)
            {
                // Classifies a token by the first function name found, testing IF, SUM, MAX, MIN,
                // AVERAGE, STDEVP and ROUND in that order, so "ROUND(SUM(A1:A2),1)" is reported as
                // sum. IF counts only as the first three characters of a token longer than three
                // characters. A token with none of these names returns "".
                init3Str = stFunction.Substring(0, 3);
            }

            //「IF」の場合
            if (init3Str == "IF(")
            {
                resultStr = "if";
            }
            //「sum」の場合
            else if (stFunction.Contains("SUM("))
            {
                resultStr = "sum";
            }

            //「max」の場合
            else if (stFunction.Contains("MAX("))
            {
                resultStr = "max";
            }

            //「min」の場合
            else if (stFunction.Contains("MIN("))
            {
                resultStr = "min";
            }

            //「average」の場合
            else if (stFunction.Contains("AVERAGE("))
            {
                resultStr = "average";
            }

            //「stdevp」の場合
            else if (stFunction.Contains("STDEVP("))
            {
                resultStr = "stdevp";
            }

            //「ROUND」の場合
            else if (stFunction.Contains("ROUND("))
            {
                resultStr = "round";
            }


            return resultStr;
        }

        /// <summary>
        /// IF(A140>13,"#FF0000","")を変換する
        /// </summary>
        /// <param name="stFunction"></param>
        /// <returns></returns>
        public string ChangeIfFunction(string stFunction, string stMyCell)
        {
            // Converts IF(condition,then,else) into if(left<op>right,then,else). The outer IF( and
            // the last character are removed, quoted text is hidden behind placeholders, and the
            // comparison becomes an extra comma so both sides are resolved like ordinary
            // arguments. The placeholders are restored at the end. Text without IF(, or with
            // nothing between the parentheses, returns "false".
            if (stFunction.Contains("IF("))
            {
                string ifStr = "if(";
                //if文字なし
                string conditionfStr = "";
                //もともと
                string afternoonStr = stFunction.Substring(3, stFunction.Length - 4);


                if (afternoonStr != "")
                {
                    // doubleQuDate collects "..." literals and quDate collects '...' segments.
                    // Their list positions are the numbers in the @cimtDoubleops<n>@ and
                    // @cimtSingleops<n>@ placeholders.
                    List<string> doubleQuDate = new List<string>();
                    List<string> quDate = new List<string>();

                    //''除外作成
                    string tempStr = "";
                    bool doubleDate = false;

                    //””除外作成
                    string singleTempStr = "";
                    bool singleDate = false;


                    string ss = afternoonStr;
                    for (int i = 0; i < ss.Length; i++)
                    {
                        // Each complete "..." literal, quotes included, is replaced everywhere in
                        // afternoonStr by its placeholder, so commas and comparison signs inside
                        // it are not parsed.
                        if (ss[i] == '\"')
                        {
                            if (doubleDate == false)
                            {
                                //StartQu除外
                                doubleDate = true;
                                tempStr += ss[i];
                            }
                            else
                            {
                                doubleDate = false;
                                tempStr += ss[i];
                                doubleQuDate.Add(tempStr);
                                afternoonStr = afternoonStr.Replace(tempStr, "@cimtDoubleops" + (doubleQuDate.Count - 1).ToString() + "@");

                                //初期化
                                tempStr = "";
                            }
                        }
                        else if (ss[i] == '\'' && doubleDate == false)
                        {
                            //「'sheetname'!計算」で分けるのを対策
                            if (0 < i && i < ss.Length - 1)
                            {
                                // A single quote next to another single quote is an escaped quote
                                // inside a name. It is copied into the pending name but neither
                                // opens nor closes it.
                                if (ss[i - 1] == '\'' || ss[i + 1] == '\'')
                                {
                                    if (singleDate)
                                    {
                                        singleTempStr += ss[i];
                                    }
                                    continue;
                                }
                            }

                            if (singleDate == false)
                            {
                                //StartQu除外
                                singleDate = true;
                                singleTempStr += ss[i];
                            }
                            else
                            {
                                //2018/06/04
                                //'''SNY1'C2!'''だったら、最後の'まで回収する
                                singleDate = false;
                                // A closing quote followed by '!' ends a sheet name. That text
                                // stays in afternoonStr unreplaced, so the sheet lookup below can
                                // still read it.
                                if (i == ss.Length - 1 || ss[i + 1] != '!')
                                {
                                    singleTempStr += ss[i];
                                    quDate.Add(singleTempStr);
                                    afternoonStr = afternoonStr.Replace(singleTempStr, "@cimtSingleops" + (quDate.Count - 1).ToString() + "@");

                                    //初期化
                                    singleTempStr = "";
                                }
                            }
                        }
                        else
                        {
                            if (doubleDate)
                            {
                                tempStr += ss[i];
                            }

                            if (singleDate)
                            {
                                singleTempStr += ss[i];
                            }
                        }
                    }




                    //IF関数を開く

                    string[] aFuncParse = afternoonStr.Split(',');
                    // Two-character operators are tested before their one-character parts, so
                    // "A1>=3" is read as >= rather than >.
                    if (0 < aFuncParse.Count())
                    {
                        //IF関数分かりやすく
                        if (aFuncParse[0].Contains("<>"))
                        {
                            conditionfStr = "<>";
                        }
                        else if (aFuncParse[0].Contains(">="))
                        {
                            conditionfStr = ">=";
                        }
                        else if (aFuncParse[0].Contains("<="))
                        {
                            conditionfStr = "<=";
                        }
                        else if (aFuncParse[0].Contains(">"))
                        {
                            conditionfStr = ">";
                        }
                        else if (aFuncParse[0].Contains("<"))
                        {
                            conditionfStr = "<";
                        }
                        else if (aFuncParse[0].Contains("="))
                        {
                            conditionfStr = "=";
                        }


                        if (conditionfStr != "")
                        {
                            afternoonStr = "";
                            // Replacing the operator with a comma splits the condition's two sides
                            // into separate elements: "A1>=3,x,y" becomes "A1,3,x,y". The operator
                            // is kept in conditionfStr and written back between elements 0 and 1,
                            // with <> written as !=.
                            aFuncParse[0] = aFuncParse[0].Replace(conditionfStr, ",");
                            //cat.mobileの形に
                            if (conditionfStr == "<>")
                            {
                                conditionfStr = "!=";
                            }

                            for (int j = 0; j < aFuncParse.Count(); j++)
                            {
                                if (afternoonStr == "")
                                {
                                    afternoonStr += aFuncParse[j];
                                }
                                else
                                {
                                    afternoonStr = afternoonStr + "," + aFuncParse[j];
                                }
                            }
                        }



                    }


                    //再度配列にいれる
                    string[] bFuncParse = afternoonStr.Split(',');

                    for (int j = 0; j < bFuncParse.Count(); j++)
                    {
                        if (j == 0)
                        {
                            // Only the spaces next to the removed operator are trimmed, so "A1 >
                            // 3" gives "A1" and "3".
                            int delCount = 0;
                            for (int c1 = 1; c1 <= bFuncParse[0].Length; c1++)
                            {
                                if (bFuncParse[0][bFuncParse[0].Length - c1] == ' ')
                                {
                                    delCount++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            bFuncParse[0] = bFuncParse[0].Substring(0, bFuncParse[0].Length - delCount);
                        }
                        else if (j == 1)
                        {
                            int delCount = 0;
                            for (int c2 = 0; c2 < bFuncParse[1].Length; c2++)
                            {
                                if (bFuncParse[1][c2] == ' ')
                                {
                                    delCount++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            bFuncParse[1] = bFuncParse[1].Substring(delCount, bFuncParse[1].Length - delCount);
                        }


                        // Each element starts on the edited sheet, and a sheet-qualified element
                        // moves to the sheet it names.
                        int sheetNo = EditSheetNo;
                        string parentCell = "";

                        //SheetNameを取得
                        if (bFuncParse[j].Contains("!"))
                        {
                            var (sheetName, cellAddress) = ParseCellReference(bFuncParse[j]);

                            parentCell = cellAddress; foreach (TopReport tr in topReports)
                            {
                                if (tr.TopId == EditTopReportId)
                                {
                                    foreach (var sheet in tr.Sheets)
                                    {
                                        string sheetN = sheetName;
                                        if (sheetName.Length >= 3 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                                        {
                                            sheetN = sheetName.Substring(1, sheetName.Length - 2);
                                        }


                                        if (sheet.Name == sheetN.Replace("''", "'"))
                                        {
                                            sheetNo = sheet.SheetNo + 1;

                                            break;
                                        }

                                        //2018/06/03
                                        else
                                        {
                                            // A sheet name hidden as @cimtSingleops<n>@ is looked
                                            // up in quDate, so quoted names still resolve to their
                                            // sheet.
                                            if (sheetName.Contains("@cimtSingleops"))
                                            {
                                                bool check1 = false;
                                                for (int i = 0; i < quDate.Count; i++)
                                                {
                                                    if (sheetName == "@cimtSingleops" + i + "@")
                                                    {
                                                        string sheetN1 = quDate[i];
                                                        if (quDate[i].Length >= 3 && quDate[i][0] == '\'' && quDate[i][quDate[i].Length - 1] == '\'')
                                                        {
                                                            sheetN1 = quDate[i].Substring(1, quDate[i].Length - 2);
                                                        }

                                                        if (sheet.Name == sheetN1.Replace("''", "'"))
                                                        {
                                                            sheetNo = sheet.SheetNo + 1;
                                                            check1 = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (check1)
                                                {
                                                    break;
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        else
                        {
                            parentCell = bFuncParse[j];
                        }

                        //再変換


                        string rapCell = bFuncParse[j];
                        // Elements holding a placeholder, such as a quoted literal, are copied as
                        // they are.
                        if (!parentCell.Contains("@"))
                        {
                            string dd = parentCell;
                            if (parentCell.Contains("R[") || parentCell.Contains("C["))
                            {
                                dd = ChangeRCparentToAlphabet(parentCell, stMyCell);
                            }

                            //R123C123 --> A123
                            string errorString = ChangeStringForCalculate(dd, sheetNo, ClusterType.IfFunction);

                            // Type value 150 lets whichever cluster sits at the address resolve,
                            // or give #REF. Numbers stay as literals, and other unresolved
                            // elements become #REF.
                            if (errorString == "")
                            {
                                //ダブルクリテーション計算式だったら、

                                double me1;
                                if (double.TryParse(bFuncParse[j], System.Globalization.NumberStyles.Any, null, out me1))
                                {
                                    errorString = bFuncParse[j];
                                }
                                else
                                {
                                    errorString = "#REF";
                                }
                            }

                            rapCell = errorString;
                        }

                        // Assembly: for IF(B2<>0,"x","y") with B2 as cluster 6 on sheet 1, the
                        // text becomes if(S1C6!=0, then the two placeholders, and they are
                        // restored to "x" and "y" below.
                        if (j == 0)
                        {
                            ifStr += rapCell;
                        }
                        else if (j == 1)
                        {
                            ifStr = ifStr + conditionfStr + rapCell;
                        }
                        else
                        {
                            ifStr = ifStr + "," + rapCell;
                        }
                    }
                    ifStr += ")";

                    //一重や二重クリテーションを元に戻す
                    for (int i = 0; i < doubleQuDate.Count; i++)
                    {
                        // Placeholders are restored by list index, putting back the exact quoted
                        // text that was hidden.
                        ifStr = ifStr.Replace("@cimtDoubleops" + i + "@", doubleQuDate[i]);
                    }

                    for (int i = 0; i < quDate.Count; i++)
                    {
                        ifStr = ifStr.Replace("@cimtSingleops" + i + "@", quDate[i]);
                    }

                    return ifStr;
                }
            }
            return "false";
        }

        /// <summary>
        /// Excelの計算式をシステムの計算式に変換する
        /// </summary>
        /// <param name="stFunction"></param>
        /// <param name="stMyCell"></param>
        /// <returns></returns>
        public string ChangeExccelFunctionMain(string stFunction, string stMyCell)
        {
            //各リスト
            string ccListStr = "";

            //追加分
            string tempCal = stFunction;

            // Converts one MAX, MIN, AVERAGE or STDEVP call into name({list}), writing stddev for
            // STDEVP. The prefix lengths removed (4, 4, 8, 7) match each name plus '(', and the
            // last character is taken to be ')'. "MAX(A1,B2:B3)" becomes "max({S1C4,S1C7,S1C8})"
            // when those cells hold clusters 4, 7 and 8 on sheet 1. Other text returns "false".
            if (stFunction.Contains("MAX("))
            {
                ccListStr = "max({";
                tempCal = stFunction.Substring(4, stFunction.Length - 5);
            }
            else if (stFunction.Contains("MIN("))
            {
                ccListStr = "min({";
                tempCal = stFunction.Substring(4, stFunction.Length - 5);
            }
            else if (stFunction.Contains("AVERAGE("))
            {
                ccListStr = "average({";
                tempCal = stFunction.Substring(8, stFunction.Length - 9);
            }
            else if (stFunction.Contains("STDEVP("))
            {
                ccListStr = "stddev({";
                tempCal = stFunction.Substring(7, stFunction.Length - 8);
            }
            else
            {
                return "false";
            }

            // Braces are removed so that an array constant such as {1,2} turns into ordinary
            // comma-separated arguments.
            tempCal = tempCal.Replace("{", "");
            tempCal = tempCal.Replace("}", "");

            string[] subtempCal = tempCal.Split(',');

            //並び替え作成
            bool checkFT = true;
            for (int i = 0; i < subtempCal.Count(); i++)
            {
                //作業シート番号
                int mySheetNo = EditSheetNo;
                string parentCell = "";

                //SheetNameを取得
                if (subtempCal[i].Contains("!"))
                {
                    var (sheetName, cellAddress) = ParseCellReference(subtempCal[i]);

                    parentCell = cellAddress; foreach (TopReport tr in topReports)
                    {
                        if (tr.TopId == EditTopReportId)
                        {
                            foreach (var sheet in tr.Sheets)
                            {
                                string sheetN = sheetName;
                                if (sheetName.Length >= 3 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                                {
                                    sheetN = sheetName.Substring(1, sheetName.Length - 2);
                                }


                                if (sheet.Name == sheetN.Replace("''", "'"))
                                {
                                    mySheetNo = sheet.SheetNo + 1;

                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    parentCell = subtempCal[i];
                }


                string rapCell = subtempCal[i];
                if (!parentCell.Contains("@"))
                {
                    //セル分けを文字にして取得
                    string[] sumCell = parentCell.Split(':');

                    //計算セルが1つの場合
                    if (sumCell.Count() == 1)
                    {
                        var parsedCell = sumCell[0];
                        if (parentCell.Contains("R[") || parentCell.Contains("C["))
                        {
                            parsedCell = ChangeRCparentToAlphabet(parentCell, stMyCell);
                        }
                        // A single cell is resolved with the Calculate rule. An empty result (a
                        // number, or no cluster at that address) keeps the argument as written, so
                        // "5" stays 5.
                        var sumClusterNo = ChangeStringForCalculate(parsedCell, mySheetNo, ClusterType.Calculate);

                        if (sumClusterNo == "")
                        {
                            sumClusterNo = subtempCal[i];
                        }
                        // checkFT is true until the first element is written, which keeps the list
                        // free of a leading comma.
                        if (checkFT)
                        {
                            ccListStr = ccListStr + sumClusterNo;
                            checkFT = false;
                        }
                        else
                        {
                            ccListStr = ccListStr + "," + sumClusterNo;
                        }
                    }
                    //セルが範囲指定される時
                    else if (sumCell.Count() == 2)
                    {
                        // Ranges are expanded exactly as in ChangeCalculationSum: columns are
                        // compared by length and then by String.Compare, and rows are compared
                        // inclusively.
                        string sumCell1 = sumCell[0];
                        string sumCell2 = sumCell[1];

                        if (sumCell1.Contains("R[") || sumCell1.Contains("C["))
                        {
                            sumCell1 = ChangeRCparentToAlphabet(sumCell1, stMyCell);
                        }

                        if (sumCell2.Contains("R[") || sumCell2.Contains("C["))
                        {
                            sumCell2 = ChangeRCparentToAlphabet(sumCell2, stMyCell);
                        }

                        string startColumn = "";
                        string startRowText = "";

                        int startRow = 0;
                        for (int k2 = 0; k2 < sumCell1.Length; k2++)
                        {
                            if (char.IsNumber(sumCell1[k2]) == false)
                            {
                                startColumn += sumCell1[k2].ToString();
                            }
                            else
                            {
                                startRowText += sumCell1[k2].ToString();
                            }
                        }
                        try
                        {
                            startRow = int.Parse(startRowText);
                        }
                        catch
                        {
                            MessageBox.Error(La.ExcelMessage23);
                        }

                        string endColumn = "";
                        string endRowText = "";

                        int endRow = 0;
                        for (int k3 = 0; k3 < sumCell2.Length; k3++)
                        {
                            if (char.IsNumber(sumCell2[k3]) == false)
                            {
                                endColumn += sumCell2[k3].ToString();
                            }
                            else
                            {
                                endRowText += sumCell2[k3].ToString();
                            }
                        }
                        try
                        {
                            endRow = int.Parse(endRowText);
                        }
                        catch
                        {
                            MessageBox.Error(La.ExcelMessage23);
                            // An end cell with no digits stops the whole conversion with
                            // La.ExcelMessage23 and "".
                            return "";
                        }
                        foreach (TopReport tr in topReports)
                        {
                            if (tr.TopId == EditTopReportId)
                            {
                                BlankReport blankReport = tr.Sheets[mySheetNo - 1];
                                for (int ee = 0; ee < blankReport.Clusters.Count(); ee++)
                                {
                                    if (blankReport.Clusters[ee].ClusterType == ClusterType.CHA_INPUT
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.IMAGE_INPUT || blankReport.Clusters[ee].ClusterType == ClusterType.Calculate
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.BAR_GRAPH || blankReport.Clusters[ee].ClusterType == ClusterType.LINE_GRAPH || blankReport.Clusters[ee].ClusterType == ClusterType.COMBINATION_GRAPH
                                         || blankReport.Clusters[ee].ClusterType == ClusterType.TimeCalculate
                                          || blankReport.Clusters[ee].ClusterType == ClusterType.DONUT_GRAPH
                                        || blankReport.Clusters[ee].ClusterType == ClusterType.CHECKMARK_INPUT
                                        )
                                    {
                                        string[] cellString = blankReport.Clusters[ee].CellAddress.Split(':');

                                        //alphabetに戻す（Alphabet）
                                        string cellpabet = "";

                                        //Number
                                        string cellnumber = "";

                                        //alphabetに戻す
                                        if (cellString[0].Contains("$"))
                                        {
                                            string[] cellStringD = cellString[0].Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
                                            cellpabet = cellStringD[0];
                                            cellnumber = cellStringD[1];
                                        }
                                        else
                                        {
                                            string alphabet = ChangeRCtoAlphabet(cellString[0]);

                                            //変換できない場合
                                            if (alphabet == "")
                                            {
                                                MessageBox.Error(La.ExcelMessage25);
                                                return "";
                                            }

                                            for (int sn1C = 0; sn1C < alphabet.Length; sn1C++)
                                            {
                                                if (char.IsNumber(alphabet[sn1C]) == false)
                                                {
                                                    cellpabet += alphabet[sn1C].ToString();
                                                }
                                                else
                                                {
                                                    cellnumber += alphabet[sn1C].ToString();
                                                }
                                            }
                                        }

                                        //このクラスタ算出用かのチェック
                                        bool oke = false;

                                        //①１つ目のフォーマットは、アルファベット以上で大丈夫なのかのチェック
                                        if (startColumn.Length < cellpabet.Length)
                                        {
                                            //②２つ目のフォーマットは、アルファベット以下で大丈夫なのかのチェック
                                            if (cellpabet.Length < endColumn.Length)
                                            {
                                                oke = true;
                                            }
                                            //②２つ目のフォーマットは、アルファベット同じ場合
                                            else if (endColumn.Length == cellpabet.Length)
                                            {
                                                //②②指定のアルファベットの文字比較 5文字まで
                                                int t = String.Compare(endColumn, cellpabet);

                                                //両方同じ文字列の場合や、②が上の場合
                                                if (t >= 0)
                                                {
                                                    oke = true;
                                                }
                                            }
                                        }
                                        //①１つ目のフォーマットは、アルファベット同じ場合
                                        else if (startColumn.Length == cellpabet.Length)
                                        {
                                            //①①左の文字の比較
                                            int ff = String.Compare(cellpabet, startColumn);

                                            //両方同じ文字列の場合や、②が上の場合
                                            if (ff >= 0)
                                            {
                                                //②②指定のアルファベットの文字比較 5文字まで
                                                //②２つ目のフォーマットは、アルファベット以下で大丈夫なのかのチェック
                                                if (cellpabet.Length < endColumn.Length)
                                                {
                                                    oke = true;
                                                }
                                                //②２つ目のフォーマットは、アルファベット同じ場合
                                                else if (endColumn.Length == cellpabet.Length)
                                                {
                                                    //②②指定のアルファベットの文字比較 5文字まで
                                                    int t = String.Compare(endColumn, cellpabet);

                                                    //両方同じ文字列の場合や、②が上の場合
                                                    if (t >= 0)
                                                    {
                                                        oke = true;
                                                    }
                                                }
                                            }
                                        }

                                        if (oke)
                                        {
                                            int celX = 0;
                                            try
                                            {
                                                celX = int.Parse(cellnumber);
                                            }
                                            catch
                                            {
                                                MessageBox.Error(La.ExcelMessage24);
                                                return "";
                                            }

                                            // 指定のセルリアアルファベットの比較
                                            if (startRow <= celX && celX <= endRow)
                                            {
                                                // Each cluster inside the range adds one list
                                                // element, in cluster list order.
                                                string clusterSun = "S" + mySheetNo.ToString() + "C" + blankReport.Clusters[ee].Index.ToString();
                                                if (checkFT)
                                                {
                                                    ccListStr = ccListStr + clusterSun;
                                                    checkFT = false;
                                                }
                                                else
                                                {
                                                    ccListStr = ccListStr + "," + clusterSun;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // An argument holding a placeholder is copied into the list unchanged.
                    if (checkFT)
                    {
                        ccListStr = ccListStr + rapCell;
                        checkFT = false;
                    }
                    else
                    {
                        ccListStr = ccListStr + "," + rapCell;
                    }

                }
            }

            ccListStr = ccListStr + "})";

            return ccListStr;
        }

        /// <summary>
        /// 四捨五入を数式に加える
        /// </summary>
        /// <param name="stFunction"></param>
        /// <returns></returns>
        public string ChangeRoundFunction(string stFunction, string stMyCell)
        {
            //変数初期化
            string ccListStr = "";

            // Converts ROUND(x,n) into FUNCTION(x,'round:',n). Substring(6, Length - 7) removes
            // "ROUND(" and the final ')', and each argument is resolved like a plain operand.
            // "ROUND(A1,2)" gives "FUNCTION(S1C4,'round:',2)" when A1 holds cluster 4, and
            // ChangeCalculation later shows it as round(S1C4,2). Text without ROUND( returns
            // "false".
            if (stFunction.Contains("ROUND("))
            {
                ccListStr = "FUNCTION(";
                string tempCal = stFunction.Substring(6, stFunction.Length - 7);

                tempCal = tempCal.Replace("{", "");
                tempCal = tempCal.Replace("}", "");

                string[] subtempCal = tempCal.Split(',');

                for (int i = 0; i < subtempCal.Count(); i++)
                {
                    //作業シート番号
                    int mySheetNo = EditSheetNo;
                    string parentCell = "";

                    //SheetNameを取得
                    if (subtempCal[i].Contains("!"))
                    {
                        var (sheetName, cellAddress) = ParseCellReference(subtempCal[i]);

                        parentCell = cellAddress; foreach (TopReport tr in topReports)
                        {
                            if (tr.TopId == EditTopReportId)
                            {
                                foreach (var sheet in tr.Sheets)
                                {
                                    string sheetN = sheetName;
                                    if (sheetName.Length >= 3 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                                    {
                                        sheetN = sheetName.Substring(1, sheetName.Length - 2);
                                    }

                                    if (sheet.Name == sheetN.Replace("''", "'"))
                                    {
                                        mySheetNo = sheet.SheetNo + 1;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        parentCell = subtempCal[i];
                    }


                    string rapCell = subtempCal[i];
                    // Arguments that do not resolve, such as the digit count 2, are kept as
                    // written.
                    if (!parentCell.Contains("@"))
                    {
                        string dd = parentCell;
                        if (parentCell.Contains("R[") || parentCell.Contains("C["))
                        {
                            dd = ChangeRCparentToAlphabet(parentCell, stMyCell);
                        }

                        //R123C123 --> A123
                        string errorString = ChangeStringForCalculate(dd, mySheetNo, ClusterType.Calculate);

                        if (errorString == "")
                        {
                            //ダブルクリテーション計算式だったら、

                            rapCell = subtempCal[i];
                        }
                        else
                        {
                            rapCell = errorString;
                        }
                    }

                    if (i == 0)
                    {
                        ccListStr += rapCell;
                    }
                    else if (i == 1)
                    {
                        // The 'round:' marker is inserted just before the second argument;
                        // ChangeCalculation removes exactly this ",'round:'" text when it builds
                        // the display form.
                        ccListStr = ccListStr + ",\'round:\'," + rapCell;
                    }
                    else
                    {
                        ccListStr = ccListStr + "," + rapCell;
                    }
                }

                ccListStr = ccListStr + ")";

                return ccListStr;
            }
            return "false";

        }



        public string ToAlphabet(int iNumeric)
        {
            // 数字をアルファベットに変換
            string Alphabet;
            // Maps 1..26 to A..Z. Any other value, including 0 and negative numbers, gives "", so
            // ChangeRCtoAlphabet produces no letter for it.
            switch (iNumeric)
            {
                case 1:
                    Alphabet = "A";
                    break;
                case 2:
                    Alphabet = "B";
                    break;
                case 3:
                    Alphabet = "C";
                    break;
                case 4:
                    Alphabet = "D";
                    break;
                case 5:
                    Alphabet = "E";
                    break;
                case 6:
                    Alphabet = "F";
                    break;
                case 7:
                    Alphabet = "G";
                    break;
                case 8:
                    Alphabet = "H";
                    break;
                case 9:
                    Alphabet = "I";
                    break;
                case 10:
                    Alphabet = "J";
                    break;
                case 11:
                    Alphabet = "K";
                    break;
                case 12:
                    Alphabet = "L";
                    break;
                case 13:
                    Alphabet = "M";
                    break;
                case 14:
                    Alphabet = "N";
                    break;
                case 15:
                    Alphabet = "O";
                    break;
                case 16:
                    Alphabet = "P";
                    break;
                case 17:
                    Alphabet = "Q";
                    break;
                case 18:
                    Alphabet = "R";
                    break;
                case 19:
                    Alphabet = "S";
                    break;
                case 20:
                    Alphabet = "T";
                    break;
                case 21:
                    Alphabet = "U";
                    break;
                case 22:
                    Alphabet = "V";
                    break;
                case 23:
                    Alphabet = "W";
                    break;
                case 24:
                    Alphabet = "X";
                    break;
                case 25:
                    Alphabet = "Y";
                    break;
                case 26:
                    Alphabet = "Z";
                    break;
                default:
                    Alphabet = "";
                    break;
            }
            return Alphabet;
        }


        /// <summary>
        /// アルファベットを数字に変換する
        /// </summary>
        /// <param name="stAlphabet"></param>
        /// <returns></returns>
        public int AlphabetToNum(string stAlphabet)
        {
            // Reverses ToAlphabet for one upper-case letter. Lower-case letters, multi-character
            // strings and anything else give 0.
            int result = 0;
            switch (stAlphabet)
            {
                case "A":
                    result = 1;
                    break;
                case "B":
                    result = 2;
                    break;
                case "C":
                    result = 3;
                    break;
                case "D":
                    result = 4;
                    break;
                case "E":
                    result = 5;
                    break;
                case "F":
                    result = 6;
                    break;
                case "G":
                    result = 7;
                    break;
                case "H":
                    result = 8;
                    break;
                case "I":
                    result = 9;
                    break;
                case "J":
                    result = 10;
                    break;
                case "K":
                    result = 11;
                    break;
                case "L":
                    result = 12;
                    break;
                case "M":
                    result = 13;
                    break;
                case "N":
                    result = 14;
                    break;
                case "O":
                    result = 15;
                    break;
                case "P":
                    result = 16;
                    break;
                case "Q":
                    result = 17;
                    break;
                case "R":
                    result = 18;
                    break;
                case "S":
                    result = 19;
                    break;
                case "T":
                    result = 20;
                    break;
                case "U":
                    result = 21;
                    break;
                case "V":
                    result = 22;
                    break;
                case "W":
                    result = 23;
                    break;
                case "X":
                    result = 24;
                    break;
                case "Y":
                    result = 25;
                    break;
                case "Z":
                    result = 26;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        #endregion

    }
}
