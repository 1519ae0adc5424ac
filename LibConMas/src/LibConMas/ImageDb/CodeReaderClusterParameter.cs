/*
 * Converts a code-reader field's settings between key=value parameter text and typed properties.
 * The settings are line count, horizontal and vertical alignment, font, size, weight, color, auto
 * font sizing and the Locked value. The constructor and the ParameterText setter parse text with
 * ParseParameterText, and the getter rebuilds it with MakeParameterText. Vertical alignment is
 * held as Top, Center or Bottom but written as 0, 1 or 2. A value that fails to parse is dropped
 * silently, and the remaining keys still load.
 */
#pragma warning disable 1591

using System;

namespace LibConMas.ImageDb
{
   /// <summary>
   /// コードリーダー
   /// クラスター情報を持つ
   /// </summary>
   public class CodeReaderClusterParameter : ClusterParameter
   {
      public static readonly string ItemRequired = "Required";
      public static readonly string ItemAlign = "Align";
      public static readonly string ItemVerticalAlignment = "VerticalAlignment";
      public static readonly string ItemFont = "Font";
      public static readonly string ItemFontSize = "FontSize";
      /// <summary>
      /// DefaultFontSize is written with the FontSize value on output and is never read back.
      /// </summary>
      public static readonly string ItemDefaultFontSize = "DefaultFontSize";
      public static readonly string ItemColor = "Color";
      public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
      public static readonly string ItemLine = "Lines";
      public static readonly string ItemWeight = "Weight";
      public static readonly string ItemLocked = "Locked";
      /// <summary>
      /// Holds the Locked text, passed through unchanged. It defaults to empty only for empty
      /// constructor input.
      /// </summary>
      public string LockedValue;

      /// <summary>
      /// コンストラクタ
      /// </summary>
      /// <param name="inputParameter">クラスター情報</param>
      public CodeReaderClusterParameter(string inputParameter)
      {
         // Auto font sizing is on unless the text sets EnableAutoFontSize.
         this.EnableAutoFontSize = 1;
         // Only empty text gets the defaults below. For other text, properties whose keys are
         // absent keep their type defaults, such as a null font name or zero lines.
         if (inputParameter == "")
         {
            // デフォルト値
            this.Required = 0;
            // Parsed Lines values are not range-checked, so any integer from the text is kept as
            // it is.
            this.CodeReaderLines = 1;
            this.CodeReaderAlignValue = "Left";

            this.CodeReaderVerticalAlignValue = "";
            this.CodeReaderFontValue = "Arial";
            this.CodeReaderFontSizeValue = 30;
            this.CodeReaderWeightValue = "Normal";
            this.CodeReaderColorValue = "Black";
            this.LockedValue = "";
         }
         else
         {
            // Starts empty, so text without a VerticalAlignment key leads the getter to write an
            // empty code.
            this.CodeReaderVerticalAlignValue = "";
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in ParseParameterText(inputParameter))
            {
               // Each key has its own try, so a bad value such as a non-numeric Lines loses only
               // that key. The empty catch records nothing, and the property keeps what it held
               // before.
               try
               {
                  if (kvp.Key == ItemRequired)
                  {
                     this.Required = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemLine)
                  {
                     this.CodeReaderLines = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemAlign)
                  {
                     this.CodeReaderAlignValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemVerticalAlignment)
                  {
                     // Codes 0, 1 and 2 map to Top, Center and Bottom. Any other value that is
                     // present is also taken as Center, while a missing key leaves the alignment
                     // empty.
                     if (kvp.Value == "0")
                     {
                        this.CodeReaderVerticalAlignValue = "Top";
                     }
                     else if (kvp.Value == "2")
                     {
                        this.CodeReaderVerticalAlignValue = "Bottom";
                     }
                     else if (kvp.Value == "1")
                     {
                        this.CodeReaderVerticalAlignValue = "Center";
                     }
                     else
                     {
                        this.CodeReaderVerticalAlignValue = "Center";
                     }
                  }
                  else if (kvp.Key == ItemFont)
                  {
                     this.CodeReaderFontValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemFontSize)
                  {
                     this.CodeReaderFontSizeValue = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemWeight)
                  {
                     this.CodeReaderWeightValue = kvp.Value;
                  }
                  else if (kvp.Key == ItemColor)
                  {
                     this.CodeReaderColorValue = ColorToString(kvp.Value);
                  }
                  else if (kvp.Key == ItemEnableAutoFontSize)
                  {
                     this.EnableAutoFontSize = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemLocked)
                  {
                     this.LockedValue = kvp.Value;
                  }
               }
               catch { }
            }
         }
      }

      /// <summary>
      /// 行数(0以上)
      /// </summary>
      public int CodeReaderLines { get; set; }

      /// <summary>
      /// 表示位置（横）
      /// </summary>
      public string CodeReaderAlignValue { get; set; }

      /// <summary>
      /// 表示位置（縦）
      /// </summary>
      public string CodeReaderVerticalAlignValue { get; set; }

      /// <summary>
      /// フォント名を表す
      /// </summary>
      public string CodeReaderFontValue { get; set; }

      /// <summary>
      /// 文字サイズ
      /// </summary>
      public int CodeReaderFontSizeValue { get; set; }

      /// <summary>
      /// 文字の太さ
      /// </summary>
      public string CodeReaderWeightValue { get; set; }

      /// <summary>
      /// 文字色を表す
      /// </summary>
      public string CodeReaderColorValue { get; set; }

      /// <summary>
      /// 枠内に収まるように文字サイズを自動調整する
      /// 0:false
      /// 1:true
      /// </summary>
      public int EnableAutoFontSize { get; set; }

      /// <summary>
      /// クラスター種別を取得する
      /// </summary>
      public override ClusterType ClusterType
      {
         get { return ClusterType.CodeReader; }
      }

      /// <summary>
      /// クラスター情報を取得/設定します
      /// （設定時は適宜補正）
      /// </summary>
      public override string ParameterText
      {
         get
         {
            // Maps the held alignment back to its code. A value other than Top, Center or Bottom,
            // including empty, writes an empty code.
            string vertical = "";
            if (this.CodeReaderVerticalAlignValue == "Top")
            {
               vertical = "0";
            }
            else if (this.CodeReaderVerticalAlignValue == "Center")
            {
               vertical = "1";
            }
            else if (this.CodeReaderVerticalAlignValue == "Bottom")
            {
               vertical = "2";
            }

            // Every key is always written, in this fixed order, whatever the values.
            return MakeParameterText(
                ItemRequired, this.Required,
                ItemLine, this.CodeReaderLines,
                ItemAlign, this.CodeReaderAlignValue,
                ItemVerticalAlignment, vertical,
                ItemFont, this.CodeReaderFontValue,
                ItemFontSize, this.CodeReaderFontSizeValue,
                ItemDefaultFontSize, this.CodeReaderFontSizeValue,
                ItemWeight, this.CodeReaderWeightValue,
                ItemColor, this.CodeReaderColorValue,
                ItemEnableAutoFontSize, this.EnableAutoFontSize,
                ItemLocked, this.LockedValue
                );
         }

         set
         {
            // Only vertical alignment is reset before parsing; all other properties keep their
            // current values when their keys are absent.
            this.CodeReaderVerticalAlignValue = "";
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in ParseParameterText(value))
            {
               try
               {
                  if (kvp.Key == ItemRequired) { this.Required = Int32.Parse(kvp.Value); }
                  else if (kvp.Key == ItemLine) { this.CodeReaderLines = Int32.Parse(kvp.Value); }
                  else if (kvp.Key == ItemAlign) { this.CodeReaderAlignValue = kvp.Value; }
                  else if (kvp.Key == ItemVerticalAlignment)
                  {
                     if (kvp.Value == "0")
                     {
                        this.CodeReaderVerticalAlignValue = "Top";
                     }
                     else if (kvp.Value == "2")
                     {
                        this.CodeReaderVerticalAlignValue = "Bottom";
                     }
                     else if (kvp.Value == "1")
                     {
                        this.CodeReaderVerticalAlignValue = "Center";
                     }
                     else
                     {
                        // Unknown codes become Center here, as they do in the constructor.
                        this.CodeReaderVerticalAlignValue = "Center";
                     }
                  }
                  else if (kvp.Key == ItemFont) { this.CodeReaderFontValue = kvp.Value; }
                  else if (kvp.Key == ItemFontSize) { this.CodeReaderFontSizeValue = Int32.Parse(kvp.Value); }
                  else if (kvp.Key == ItemWeight) { this.CodeReaderWeightValue = kvp.Value; }
                  else if (kvp.Key == ItemColor) { this.CodeReaderColorValue = ColorToString(kvp.Value); }
                  else if (kvp.Key == ItemEnableAutoFontSize) { this.EnableAutoFontSize = Int32.Parse(kvp.Value); }
                  else if (kvp.Key == ItemLocked) { this.LockedValue = kvp.Value; }
               }
               catch { }
            }
         }
      }
   }
}
