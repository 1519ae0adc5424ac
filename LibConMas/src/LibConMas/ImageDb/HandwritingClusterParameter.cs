/*
 * Holds the settings of a handwriting field and converts them to and from parameter text. These
 * cover the required flag, the text mode, the line count, alignment, font, size, weight, colour,
 * automatic sizing and the lock value. TextMode0, TextMode1 and TextMode2 act as a one-of-three
 * choice: font priority, font and size, or line count. In the text they are stored as FontPriority
 * 1, 2 or 0, together with Lines. The constructor sets defaults and then parses. The ParameterText
 * setter parses onto the current values, and the getter writes every key.
 */
namespace LibConMas.ImageDb;


/// <summary>
/// 手書きパラメータオブジェクト
/// </summary>
public class HandwritingClusterParameter : ClusterParameter
{
	/// <summary>
	/// ロック状態（ユーザ入力により変動する項目：文字入力／手書き入力）
	/// </summary>
	public string LockedValue;

	/// <summary>
	/// 行数
	/// </summary>
	public int HandwritingLines { get; set; }

	/// <summary>
	/// モード：フォント優先
	/// </summary>
	public int TextMode0 { get; set; }

	/// <summary>
	/// モード：フォントとサイズ
	/// </summary>
	public int TextMode1 { get; set; }

	/// <summary>
	/// モード：行
	/// </summary>
	public int TextMode2 { get; set; }

	/// <summary>
	/// テキスト揃え
	/// </summary>
	public string HandwritingAlignValue { get; set; }

    /// <summary>
    /// 縦揃え
    /// </summary>
    public string HandwritingVerticalAlignValue { get; set; }

	/// <summary>
	/// 文字フォント
	/// </summary>
	public string HandwritingFontValue { get; set; }

	/// <summary>
	/// 文字サイズ
	/// </summary>
	public int HandwritingFontSizeValue { get; set; }

	/// <summary>
	/// 文字色
	/// </summary>
	public string HandwritingColorValue { get; set; }

	/// <summary>
	/// フォントの太さ
	/// </summary>
	public string HandwritingWeightValue { get; set; }

	/// <summary>
	/// 自動フォントサイズ調整を利用
	/// </summary>
	public int EnableAutoFontSize { get; set; }

	/// <summary>
	/// キーパラメータ：テキスト揃え
	/// </summary>
	public static readonly string ItemAlign = "Align";
	/// <summary>
	/// キーパラメータ：テキストの縦揃え
	/// </summary>
	public static readonly string ItemVerticalAlignment = "VerticalAlignment";
	/// <summary>
	/// キーパラメータ：文字フォント
	/// </summary>
	public static readonly string ItemFont = "Font";
	/// <summary>
	/// キーパラメータ：文字サイズ
	/// </summary>
	public static readonly string ItemFontSize = "FontSize";
	/// <summary>
	/// キーパラメータ：フォントデフォルトサイズ
	/// </summary>
	public static readonly string ItemDefaultFontSize = "DefaultFontSize";
	/// <summary>
	/// キーパラメータ：フォント太さ
	/// </summary>
	public static readonly string ItemWeight = "Weight";
	/// <summary>
	/// キーパラメータ：文字色
	/// </summary>
	public static readonly string ItemColor = "Color";
	/// <summary>
	/// キーパラメータ：行数
	/// </summary>
	public static readonly string ItemLine = "Lines";
    /// <summary>
    /// キーパラメータ：未入力時エラー
    /// </summary>
    public static readonly string ItemRequired = "Required";
	/// <summary>
	/// キーパラメータ：ロック
	/// </summary>
	public static readonly string ItemLocked = "Locked";
	/// <summary>
	/// キーパラメータ：文字入力／手書き入力
	/// </summary>
	public static readonly string ItemFontPriority = "FontPriority";
	/// <summary>
	/// キーパラメータ：自動調整
	/// </summary>
	public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";

	/// <summary>
	/// 手書きパラメータコンストラクタ
	/// </summary>
	/// <param name="inputParameter">パラメータ文字列</param>
	public HandwritingClusterParameter(string inputParameter)
	{
		// Defaults are set before parsing, so any key that is missing, or whose number int.Parse
		// rejects, keeps its default. The default mode is font priority (TextMode0).
		EnableAutoFontSize = 1;
		Required = 0;
		HandwritingLines           = 1;
		HandwritingAlignValue      = "Left";
        HandwritingVerticalAlignValue = "";
		HandwritingFontValue       = "Arial";
		HandwritingFontSizeValue   = 30;
		HandwritingColorValue      = "Black";
		HandwritingWeightValue     = "Normal";

		LockedValue                = "";

		TextMode0                  = 1;
		TextMode1                  = 0;
		TextMode2                  = 0;

		HandwritingVerticalAlignValue = "";
		// Each key is handled inside its own try, so one bad value does not stop the rest from
		// being read. Unknown keys are ignored.
		foreach (var item in ParseParameterText(inputParameter))
		{
			try
			{
				if (item.Key == ItemRequired)
				{
					Required = int.Parse(item.Value);
				}
				else if (item.Key == ItemLine)
				{
					// A Lines key turns TextMode2 on without clearing the other two flags. If it
					// is handled after FontPriority 1, both TextMode0 and TextMode2 end up on. The
					// getter tests TextMode2 first, so line mode is what gets written.
					HandwritingLines = int.Parse(item.Value);
					TextMode2        = 1;
				}
				else if (item.Key == ItemFontPriority)
				{
					// FontPriority 1 and 2 select the first two modes. Any other number, including
					// 0, selects line mode.
					var mode = int.Parse(item.Value);
					if (mode == 1)
					{
						TextMode0 = 1;
						TextMode1 = 0;
						TextMode2 = 0;
					}
					else if (mode == 2)
					{
						TextMode0 = 0;
						TextMode1 = 1;
						TextMode2 = 0;
					}
					else
					{
						TextMode0 = 0;
						TextMode1 = 0;
						TextMode2 = 1;
					}
				}
				else if (item.Key == ItemAlign)
				{
					HandwritingAlignValue = item.Value;
				}
				else if (item.Key == ItemVerticalAlignment)
				{
                    // "0", "1" and "2" map to Top, Center and Bottom. Anything else gives "",
                    // which is written back as an empty value.
                    if (item.Value == "0")
                    {
                        HandwritingVerticalAlignValue = "Top";
                    }
                    else if (item.Value == "2")
                    {
                        HandwritingVerticalAlignValue = "Bottom";
                    }
                    else if (item.Value == "1")
                    {
                        HandwritingVerticalAlignValue = "Center";
                    }
                    else
					{
						// 不要
						HandwritingVerticalAlignValue = "";
					}
				}
				else if (item.Key == ItemFont)
				{
					HandwritingFontValue = item.Value;
				}
				else if (item.Key == ItemFontSize)
				{
					HandwritingFontSizeValue = int.Parse(item.Value);
				}
				else if (item.Key == ItemWeight)
				{
					HandwritingWeightValue = item.Value;
				}
				else if (item.Key == ItemColor)
				{
					HandwritingColorValue = ColorToString(item.Value);
				}
				else if (item.Key == ItemEnableAutoFontSize)
				{
					EnableAutoFontSize = int.Parse(item.Value);
				}
				else if (item.Key == ItemLocked)
				{
					// The lock value is kept as raw text and written back unchanged.
					LockedValue             = item.Value;
				}
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// パラメータ文字列
	/// </summary>
	public override string ParameterText
	{
		get
		{
			// TextMode2 is tested first. Line mode writes FontPriority 0 with Lines as the count,
			// so 3 lines gives Lines=3. Otherwise Lines is empty, and FontPriority is 2 for
			// TextMode1 and 1 for TextMode0 or when no flag is set.
			var Lines      = "";
			var Mode       = 1;
			if (TextMode2 == 1)
			{
				Lines      = HandwritingLines.ToString();
				Mode       = 0;
			}
			else if (TextMode0 == 1)
			{
				Mode       = 1;
			}
			else if (TextMode1 == 1)
			{
				Mode       = 2;
			}

            // Any vertical alignment other than the three names is written as an empty value.
            var strVerticalAlign = "";
            if (HandwritingVerticalAlignValue == "Top")
            {
                strVerticalAlign = "0";
            }
            else if (HandwritingVerticalAlignValue == "Center")
            {
                strVerticalAlign = "1";
            }
            else if (HandwritingVerticalAlignValue == "Bottom")
            {
                strVerticalAlign = "2";
            }

            // HandwritingFontSizeValue is written both as FontSize and as DefaultFontSize. Only
            // FontSize is read back.
            return MakeParameterText( 
			    ItemRequired         , Required,
			    ItemFontPriority     , Mode,
			    ItemLine             , Lines,
			    ItemAlign            , HandwritingAlignValue,
                ItemVerticalAlignment, strVerticalAlign,
                ItemFont             , HandwritingFontValue,
			    ItemFontSize         , HandwritingFontSizeValue,
                ItemDefaultFontSize  , HandwritingFontSizeValue,
			    ItemWeight           , HandwritingWeightValue,
			    ItemColor            , HandwritingColorValue,
			    ItemEnableAutoFontSize      , EnableAutoFontSize,
                ItemLocked           , LockedValue
            );

        }
		set
		{
            // Only vertical alignment is reset before parsing. The other properties keep their
            // current values when their keys are absent, so the text merges onto the existing
            // settings.
            HandwritingVerticalAlignValue = "";
			foreach (var item in ParseParameterText(value))
			{
				try
				{
					if (item.Key == ItemRequired)
					{
						this.Required = int.Parse(item.Value);
					}
					else if (item.Key == ItemLine)
					{
						HandwritingLines = int.Parse(item.Value);
						TextMode2        = 1;
					}
					else if (item.Key == ItemFontPriority)
					{
						// Same mode mapping as in the constructor: 1 selects font priority, 2
						// selects font and size, and any other number selects line mode.
						var mode         = int.Parse(item.Value);
						if (mode == 1)
						{
							TextMode0    = 1;
							TextMode1    = 0;
							TextMode2    = 0;
						}
						else if (mode == 2)
						{
							TextMode0    = 0;
							TextMode1    = 1;
							TextMode2    = 0;
						}
						else
						{
							TextMode0    = 0;
							TextMode1    = 0;
							TextMode2    = 1;
						}
					}
					else if (item.Key == ItemAlign)
					{
						HandwritingAlignValue = item.Value;
					}
					else if (item.Key == ItemVerticalAlignment)
					{
						if (item.Value == "0")
						{
							HandwritingVerticalAlignValue = "Top";
						}
						else if (item.Value == "2")
						{
							HandwritingVerticalAlignValue = "Bottom";
						}
						else if (item.Value == "1")
						{
							HandwritingVerticalAlignValue = "Center";
						}
						else
						{
							// 不要
							HandwritingVerticalAlignValue = "";
						}
					}
					else if (item.Key == ItemFont)
					{
						HandwritingFontValue = item.Value;
					}
					else if (item.Key == ItemFontSize)
					{
						HandwritingFontSizeValue = int.Parse(item.Value);
					}
					else if (item.Key == ItemWeight)
					{
						HandwritingWeightValue = item.Value;
					}
					else if (item.Key == ItemColor)
					{
						HandwritingColorValue = ColorToString(item.Value);
					}
					else if (item.Key == ItemEnableAutoFontSize)
					{
						EnableAutoFontSize = int.Parse(item.Value);
					}
					else if (item.Key == ItemLocked)
					{
						LockedValue             = item.Value;
					}
				}
				catch
				{
				}
			}
		}
	}
	/// <summary>
	/// クラスタ種類
	/// </summary>
	public override ClusterType ClusterType
	{
		get { return ClusterType.Handwriting; }
	}
}
