/*
 * Base class for the per-type settings of a form field, stored as a single text of key=value pairs
 * joined by ';'. ParseParameterText and the two MakeParameterText overloads convert between that
 * text and the pairs, writing a literal ';' as ";;". ColorToRGB and ColorToString convert colour
 * names to RGB text and back, so colours are stored as numbers. ToClusterParameter picks the
 * subclass for a ClusterType, builds it from a per-type default text, and then overlays the stored
 * text through the ParameterText setter. OnPropertyChanged raises PropertyChanged for any
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// クラスター属性.
    /// </summary>
    /// <remarks>
    /// 空帳票クラスター編集画面で利用されます.
    /// </remarks>
    public abstract class ClusterParameter : INotifyPropertyChanged
    {
        /// <summary>クラスター属性の数を取得します.</summary>
        public static readonly int ClusterTypeCount = 38;
        /// <summary>
        /// 入力パラメーターを取得・設定します.
        /// </summary>
        public abstract string ParameterText
        {
            get;
            set;
        }

        /// <summary>
        /// クラスター属性.
        /// </summary>
        public abstract ClusterType ClusterType
        {
            get;
        }

        #region 入力情報

        /// <summary>
        /// 入力パラメーター文字列を解析します.
        /// </summary>
        /// <param name="text">入力パラメーター文字列.</param>
        /// <returns>入力パラメーター一覧.</returns>
        protected Dictionary<string, string> ParseParameterText(string text)
        {
            Dictionary<string, string> uniqueParameters = new Dictionary<string, string>();
            List<string> parameters = new List<string>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; ++i)
            {
                char ch = text[i];
                if (ch == ';')
                {
                    // A ';' as the final character ends the scan, so "A=1;" parses the same as
                    // "A=1".
                    if (i == text.Length - 1)
                    {
                        break;
                    }
                    // Consumes both characters of ";;" as one literal ';', so the next character
                    // is read normally.
                    if (text[i + 1] == ';')
                    {
                        sb.Append(';');
                        ++i;
                    }
                    else
                    {
                        parameters.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(ch);
                }
            }
            // Keeps the last piece, which has no ';' after it; an empty remainder adds nothing.
            if (0 < sb.Length)
            {
                parameters.Add(sb.ToString());
            }
            foreach (string parameter in parameters)
            {
                int index = parameter.IndexOf('=');
                if (index == 0 || index == -1)
                {
                    // 変数名がない場合はない.
                    continue;
                }
                uniqueParameters[parameter.Substring(0, index)] = parameter.Substring(index + 1);
            }
            return uniqueParameters;
        }

        /// <summary>
        /// パラメーター一覧を文字列化します.
        /// </summary>
        /// <param name="parameters">パラメーター一覧.</param>
        /// <returns>パラメーター文字列.</returns>
        protected string MakeParameterText(Dictionary<string, string> parameters)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (KeyValuePair<string, string> item in parameters)
            {
                if (!first)
                {
                    sb.Append(";");
                }
                string name = item.Key.Replace(";", ";;");
                string value = item.Value.Replace(";", ";;");
                sb.AppendFormat("{0}={1}", name, value);
                first = false;
            }
            return sb.ToString();
        }

        /// <summary>
        /// パラメーター一覧を文字列化します.
        /// </summary>
        /// <param name="args">設定するパラメータ-.</param>
        /// <returns>パラメーター文字列.</returns>
        protected string MakeParameterText(params object[] args)
        {
            if (args.Length % 2 != 0)
            {
                throw new ArgumentException("MakeParamterText parameter must be even");
            }
            StringBuilder sb = new StringBuilder();
            bool first = true;
            for (int i = 0; i < args.Length; i += 2)
            {
                string name = args[i].ToString().Replace(";", ";;");
                string value = "";
                if (args[i + 1] != null)
                {
                    value = args[i + 1].ToString().Replace(";", ";;");
                }

                //カラー変数の場合はRGBに変換する
                if (name == "Color"
                    || name == "color"
                    || name == "LineColor"
                    || name == "BrushColor"
                    || name == "BackgroundColor"
                    || name == "ButtonFontColor"
                    || name == "FontColor"
                    || name == "AllowMinBackgroundColor"
                    || name == "AllowMinFontColor"
                    || name == "AllowMaxBackgroundColor"
                    || name == "AllowMaxFontColor"
                    || name == "PinDefaultColor"
                    || name == "RecordedColor"
                    || name == "RecordedBackgroundColor"
                    )
                {
                    // For the listed colour keys, the name is replaced by ColorToRGB's text, so
                    // LineColor=Red becomes LineColor=255,0,0. An empty colour stays empty and is
                    // then left out.
                    if (value != "")
                    {
                        value = ColorToRGB(value);
                    }
                }
                if (value != "")
                {
                    if (!first)
                    {
                        sb.Append(";");
                    }

                    sb.AppendFormat("{0}={1}", name, value);
                }
                // first becomes false even when the pair was skipped, so an empty first value
                // makes the text start with ';'. ParseParameterText drops that empty leading piece
                // because it contains no '='.
                first = false;
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Required間をを取得・設定します.
        /// </summary>
        public virtual int Required { get; set; }

        #region 公開メソッド

        /// <summary>
        /// 空帳票クラスターをクラスター属性に変換します.
        /// </summary>
        /// <param name="blankCluster">空帳票クラスター.</param>
        /// <returns>クラスター属性.</returns>
        public static ClusterParameter ToClusterParameter(BlankCluster blankCluster)
        {
            return ToClusterParameter(blankCluster.ClusterType, blankCluster.InputParameter, null);
        }

        /// <summary>
        /// 空帳票クラスターをクラスター属性に変換します.
        /// </summary>
        /// <param name="clusterType">クラスタータイプ.</param>
        /// <param name="parameterText">入力パラメーター.</param>
        /// <param name="stDefaultInputParameter">デフォルトの入力パラメーター.</param>
        /// <returns>クラスター属性.</returns>
        public static ClusterParameter ToClusterParameter(ClusterType clusterType,
            string parameterText, List<DefaultClusterSetting> stDefaultInputParameter)
        {
            ClusterParameter parameter = null;

            string[] stArInputParameter = new string[ClusterParameter.ClusterTypeCount];
            if (stDefaultInputParameter == null) //引数で指定されていない場合は空で初期化
            {
                for (int i = 0; i < ClusterParameter.ClusterTypeCount; i++)
                {
                    stArInputParameter[i] = "";
                }
            }
            else
            {
                for (int i = 0; i < ClusterParameter.ClusterTypeCount; i++)
                {
                    // Reads the list by index from 0 to 37, so a shorter list throws
                    // ArgumentOutOfRangeException.
                    stArInputParameter[i] = stDefaultInputParameter[i].InputParameter;
                }
            }

            switch (clusterType)
            {
                case ClusterType.KeyboardText:
                    parameter = new KeyboardClusterParameter(stArInputParameter[0]);
                    break;
                case ClusterType.Handwriting:
                    parameter = new HandwritingClusterParameter(stArInputParameter[1]);
                    break;
                case ClusterType.FixedText:
                    parameter = new FixedTextClusterParameter(stArInputParameter[2]);
                    break;
                case ClusterType.FreeText:
                    parameter = new FreeTextClusterParameter(stArInputParameter[3]);
                    break;
                case ClusterType.Numeric:
                    parameter = new NumericClusterParameter(stArInputParameter[4]);
                    break;
                case ClusterType.InputNumeric:
                    parameter = new InputNumericClusterParameter(stArInputParameter[5]);
                    break;
                case ClusterType.NumberHours:
                    parameter = new NumberHoursClusterParameter(stArInputParameter[6]);
                    break;
                case ClusterType.Calculate:
                    parameter = new CalculateClusterParameter(stArInputParameter[7]);
                    break;
                case ClusterType.Date:
                    parameter = new DateClusterParameter(stArInputParameter[8]);
                    break;
                case ClusterType.CalendarDate:
                    parameter = new CalendarDateClusterParameter(stArInputParameter[9]);
                    break;
                case ClusterType.Time:
                    parameter = new TimeClusterParameter(stArInputParameter[10]);
                    break;
                case ClusterType.Check:
                    parameter = new CheckClusterParameter(stArInputParameter[11]);
                    break;
                case ClusterType.MultipleChoiceNumber:
                    parameter = new MultipleChoiceNumberParameter(stArInputParameter[12]);
                    break;
                case ClusterType.MCNCalculate:
                    parameter = new MCNCalculateParameter(stArInputParameter[13]);
                    break;
                case ClusterType.Select:
                    parameter = new SelectClusterParameter(stArInputParameter[14]);
                    break;
                case ClusterType.MultiSelect:
                    parameter = new MultiSelectClusterParameter(stArInputParameter[15]);
                    break;
                case ClusterType.Image:
                    parameter = new ImageClusterParameter(stArInputParameter[16]);
                    break;
                case ClusterType.Create:
                    parameter = new CreateClusterParameter(stArInputParameter[17]);
                    break;
                case ClusterType.Inspect:
                    parameter = new InspectClusterParameter(stArInputParameter[18]);
                    break;
                case ClusterType.Approve:
                    parameter = new ApproveClusterParameter(stArInputParameter[19]);
                    break;
                case ClusterType.Registration:
                    parameter = new RegistrationClusterParameter(stArInputParameter[20]);
                    break;
                case ClusterType.RegistrationDate:
                    parameter = new RegistrationDateClusterParameter(stArInputParameter[21]);
                    break;
                case ClusterType.LatestUpdate:
                    parameter = new LatestUpdateClusterParameter(stArInputParameter[22]);
                    break;
                case ClusterType.LatestUpdateDate:
                    parameter = new LatestUpdateDateClusterParameter(stArInputParameter[23]);
                    break;
                case ClusterType.QRCode:
                    parameter = new QRCodeClusterParameter(stArInputParameter[24]);
                    break;
                case ClusterType.CodeReader:
                    parameter = new CodeReaderClusterParameter(stArInputParameter[25]);
                    break;
                case ClusterType.Gps:
                    parameter = new GpsClusterParameter(stArInputParameter[26]);
                    break;
                case ClusterType.FreeDraw:
                    parameter = new FreeDrawClusterParameter(stArInputParameter[27]);
                    break;
                case ClusterType.TimeCalculate:
                    parameter = new TimeCalculateClusterParameter(stArInputParameter[28]);
                    break;
                case ClusterType.SelectMaster:
                    parameter = new SelectMasterClusterParameter(stArInputParameter[29]);
                    break;
                case ClusterType.Action:
                    parameter = new ActionClusterParameter(stArInputParameter[30]);
                    break;
                case ClusterType.LoginUser:
                    parameter = new LoginUserClusterParameter(stArInputParameter[31]);
                    break;
                case ClusterType.DrawingImage:
                    parameter = new DrawingImageClusterParameter(stArInputParameter[32]);
                    break;
                case ClusterType.DrawingPinNo:
                    parameter = new DrawingPinNoClusterParameter(stArInputParameter[33]);
                    break;
                case ClusterType.PinItemTableNo:
                    parameter = new PinItemTableNoClusterParameter(stArInputParameter[34]);
                    break;
                case ClusterType.AudioRecording:
                    parameter = new AudioRecordingClusterParameter(stArInputParameter[35]);
                    break;
                case ClusterType.Scandit:
                    parameter = new ScanditClusterParameter(stArInputParameter[36]);
                    break;
                case ClusterType.EdgeOCR:
                    parameter = new EdgeOCRClusterParameter(stArInputParameter[37]);
                    break;
            }

            if (parameter != null)
            {
                // Only "" skips the overlay; the setter receives any other text, including text
                // whose keys it does not recognise.
                if (parameterText != "")
                {
                    parameter.ParameterText = parameterText;
                }
            }
            return parameter;
        }
        #endregion

        #region 保存色変換 TO RGB
        /// <summary>
        /// Maps the fifteen palette names to "R,G,B" text, and La.ItemBackgroundColorNoFill to
        /// "NoFill". Any other text, including text already in RGB form, yields "0,0,0". Example:
        /// "Orange" becomes "255,153,0", which ColorToString turns back into "Orange".
        /// </summary>
        public string ColorToRGB(string color)
        {
            if (color == "White")
            {
                return "255,255,255";
            }
            if (color == "Gray")
            {
                return "125,125,125";
            }
            if (color == "Black")
            {
                return "0,0,0";
            }

            if (color == "LightYellow")
            {
                return "255,255,153";
            }
            if (color == "Yellow")
            {
                return "255,255,0";
            }
            if (color == "Orange")
            {
                return "255,153,0";
            }

            if (color == "Red")
            {
                return "255,0,0";
            }
            if (color == "Pink")
            {
                return "255,102,153";
            }
            if (color == "VioletRed")
            {
                return "204,0,255";
            }

            if (color == "Purple")
            {
                return "102,153,255";
            }
            if (color == "Blue")
            {
                return "0,51,255";
            }
            if (color == "LightBlue")
            {
                return "153,204,255";
            }

            if (color == "LightGreen")
            {
                return "102,255,0";
            }
            if (color == "Green")
            {
                return "0,102,0";
            }
            if (color == "Brown")
            {
                return "153,102,0";
            }

            //色設定なし
            if (color == La.ItemBackgroundColorNoFill)
            {
                return "NoFill";
            }
            return "0,0,0";
        }

        //RGBTOString
        public string ColorToString(string stRGB)
        {
            // Accepts either stored RGB text or a palette name. Input with four comma-separated
            // parts is cut to the first three, so "255,0,0,255" is read as "255,0,0"; any other
            // count is compared as it is.
            string stColorValue = "0,0,0";
            string[] stArColor = stRGB.Split(',');
            if (stArColor.Count() == 4)//RGBとAで指定されている場合はRGBに変換
            {
                stColorValue = stArColor[0] + "," + stArColor[1] + "," + stArColor[2];
            }
            else
            {
                stColorValue = stRGB;
            }

            // Known RGB triples map back to names. The text must match exactly, so "255, 0, 0"
            // with spaces matches nothing and ends as "Black".
            if (stColorValue == "255,255,255")
            {
                return "White";
            }
            if (stColorValue == "125,125,125")
            {
                return "Gray";
            }
            if (stColorValue == "0,0,0")
            {
                return "Black";
            }

            if (stColorValue == "255,255,153")
            {
                return "LightYellow";
            }
            if (stColorValue == "255,255,0")
            {
                return "Yellow";
            }
            if (stColorValue == "255,153,0")
            {
                return "Orange";
            }

            if (stColorValue == "255,0,0")
            {
                return "Red";
            }
            if (stColorValue == "255,102,153")
            {
                return "Pink";
            }
            if (stColorValue == "204,0,255")
            {
                return "VioletRed";
            }

            if (stColorValue == "102,153,255")
            {
                return "Purple";
            }
            if (stColorValue == "0,51,255")
            {
                return "Blue";
            }
            if (stColorValue == "153,204,255")
            {
                return "LightBlue";
            }

            if (stColorValue == "102,255,0")
            {
                return "LightGreen";
            }
            if (stColorValue == "0,102,0")
            {
                return "Green";
            }
            if (stColorValue == "153,102,0")
            {
                return "Brown";
            }

            // "NoFill" returns La.ItemBackgroundColorNoFill, the value that ColorToRGB turns into
            // "NoFill".
            if (stColorValue == "NoFill")
            {
                return La.ItemBackgroundColorNoFill;
            }

            // A palette name passes through unchanged, so a value stored as a name reads the same
            // as its RGB form.
            if (stColorValue == "White")
            {
                return "White";
            }
            if (stColorValue == "Gray")
            {
                return "Gray";
            }
            if (stColorValue == "Black")
            {
                return "Black";
            }

            if (stColorValue == "LightYellow")
            {
                return "LightYellow";
            }
            if (stColorValue == "Yellow")
            {
                return "Yellow";
            }
            if (stColorValue == "Orange")
            {
                return "Orange";
            }

            if (stColorValue == "Red")
            {
                return "Red";
            }
            if (stColorValue == "Pink")
            {
                return "Pink";
            }
            if (stColorValue == "VioletRed")
            {
                return "VioletRed";
            }

            if (stColorValue == "Purple")
            {
                return "Purple";
            }
            if (stColorValue == "Blue")
            {
                return "Blue";
            }
            if (stColorValue == "LightBlue")
            {
                return "LightBlue";
            }

            if (stColorValue == "LightGreen")
            {
                return "LightGreen";
            }
            if (stColorValue == "Green")
            {
                return "Green";
            }
            if (stColorValue == "Brown")
            {
                return "Brown";
            }
            // Anything unmatched, including an RGB triple outside the palette, falls back to
            // "Black".
            return "Black";
        }
        #endregion

        #region INotifyPropertyChanged メンバ

        /// <summary>
        /// プロパティ変更イベントです.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更を通知します.
        /// </summary>
        /// <param name="propertyName">プロパティ名.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raises the event only when at least one handler is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Separate LanguageFile instance used for the NoFill text in both colour converters.
        /// </summary>
        private LanguageFile La = new LanguageFile();
    }

}
