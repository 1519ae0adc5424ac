/*
 * Converts the settings of a stamp or sign field between key=value parameter text and properties:
 * Required, the sign type (0 stamp, 1 sign) and whether the sign shortcut is allowed. The
 * constructor and the ParameterText setter parse the text and silently ignore values that fail to
 * parse. The getter writes the text back, with a shorter key set for the stamp type.
 */
#pragma warning disable 1591

using System;

namespace LibConMas.ImageDb
{
   /// <summary>
   /// 作成者（印/サイン）
   /// クラスター情報を持つ
   /// </summary>
   public class CreateClusterParameter : ClusterParameter
   {
      public static readonly string ItemRequired = "Required";
      public static readonly string ItemSignType = "SignType";
      public static readonly string ItemSignShortcut = "SignShortcut";

      /// <summary>
      /// コンストラクタ
      /// </summary>
      /// <param name="inputParameter">クラスター情報</param>
      public CreateClusterParameter(string inputParameter)
      {
         if (inputParameter == "")
         {
            // デフォルト値
            this.Required = 0;
            this.CreateSignType = 0;
            this.SignShortcut = 0;
         }
         else
         {
            // Defaults are set before parsing so keys missing from non-empty text leave 0. A bad
            // number for a key is ignored and that property keeps its 0.
            this.Required = 0;
            this.CreateSignType = 0;
            this.SignShortcut = 0;
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in ParseParameterText(inputParameter))
            {
               try
               {
                  if (kvp.Key == ItemRequired)
                  {
                     this.Required = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemSignType)
                  {
                     this.CreateSignType = Int32.Parse(kvp.Value);
                  }
                  else if (kvp.Key == ItemSignShortcut)
                  {
                     this.SignShortcut = Int32.Parse(kvp.Value);
                  }
               }
               catch { }
            }
         }
      }

      /// <summary>
      /// クラスター種別を取得する
      /// </summary>
      public override ClusterType ClusterType
      {
         get { return ClusterType.Create; }
      }

      /// <summary>
      /// うけつけ印区分を表す
      /// 0:うけつけ印一般
      /// 1:サイン
      /// </summary>
      public int CreateSignType { get; set; }

      /// <summary>
      ///（クライアントに表示した状態で）Signキーを使えるか
      /// 0:禁止
      /// 1:許可
      /// </summary>
      public int SignShortcut { get; set; }

      /// <summary>
      /// うけつけ印区分のうち
      /// 0:うけつけ印一般
      /// を表す
      /// </summary>
      public bool IsCreateStamp
      {
         get { return (this.CreateSignType == 0); }
         // Setting false does nothing; only true changes CreateSignType, so IsCreateStamp and
         // IsCreateSign never both read true.
         set { if (value) { this.CreateSignType = 0; } }
      }

      /// <summary>
      /// うけつけ印区分のうち
      /// 1:サイン
      /// を表す
      /// </summary>
      public bool IsCreateSign
      {
         get { return (this.CreateSignType == 1); }
         set { if (value) { this.CreateSignType = 1; } }
      }

      /// <summary>
      /// クラスター情報を取得/設定します
      /// （設定時は適宜補正）
      /// </summary>
      public override string ParameterText
      {
         get
         {
            // SignShortcut is written only for sign type 1. Any other type, not just 0, writes
            // only Required and SignType.
            if (this.CreateSignType == 1)
            {
               return MakeParameterText(
                       ItemRequired, this.Required,
                       ItemSignType, this.CreateSignType,
                       ItemSignShortcut, this.SignShortcut
                       );
            }
            else
            {
               return MakeParameterText(
                       ItemRequired, this.Required,
                       ItemSignType, this.CreateSignType
                       );
            }
         }

         set
         {
            // SignShortcut is reset first so text without that key clears it. Required and
            // CreateSignType keep their current values when their keys are absent.
            this.SignShortcut = 0;
            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in ParseParameterText(value))
            {
               try
               {
                  if (kvp.Key == ItemRequired) { this.Required = int.Parse(kvp.Value); }
                  else if (kvp.Key == ItemSignType) { this.CreateSignType = int.Parse(kvp.Value); }
                  else if (kvp.Key == ItemSignShortcut) { this.SignShortcut = int.Parse(kvp.Value); }
               }
               catch { }
            }
         }
      }
   }
}
