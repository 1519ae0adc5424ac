/*
 * Holds the text settings of a GPS field (horizontal and vertical alignment, font, size, weight,
 * colour and automatic sizing) and converts them to and from parameter text. The constructor and
 * the ParameterText setter read the same keys with the same rules. The getter writes them back
 * through MakeParameterText. Vertical alignment is held as "Top", "Center", "Bottom" or "", and is
 * stored as "0", "1", "2" or an empty value.
 */
namespace LibConMas.ImageDb;


/// <summary>
/// GPSオブジェクトパラメータ
/// </summary>
public class GpsClusterParameter : ClusterParameter
{
	/// <summary>
	/// テキスト揃え
	/// </summary>
	public string GpsAlignValue { get; set; }

    /// <summary>
    /// 縦揃え
    /// </summary>
    public string GpsVerticalAlignValue { get; set; }

	/// <summary>
	/// 文字フォント
	/// </summary>
	public string GpsFontValue { get; set; }

	/// <summary>
	/// 文字サイズ
	/// </summary>
	public int GpsFontSizeValue { get; set; }

	/// <summary>
	/// フォントの太さ
	/// </summary>
	public string GpsWeightValue { get; set; }

	/// <summary>
	/// 文字色
	/// </summary>
	public string GpsColorValue { get; set; }

	/// <summary>
	/// 自動フォントサイズ調整を利用
	/// </summary>
	public int EnableAutoFontSize { get; set; }

	/// <summary>
	/// キーパラメータ:テキスト揃え
	/// </summary>
	public static readonly string ItemAlign = "Align";
	/// <summary>
	/// キーパラメータ:テキストの縦揃え
	/// </summary>
	public static readonly string ItemVerticalAlignment = "VerticalAlignment";
	/// <summary>
	/// キーパラメータ:文字フォント
	/// </summary>
	public static readonly string ItemFont = "Font";
	/// <summary>
	/// キーパラメータ:文字サイズ
	/// </summary>
	public static readonly string ItemFontSize = "FontSize";
	/// <summary>
	/// キーパラメータ:デフォルトフォントサイズ
	/// </summary>
	public static readonly string ItemDefaultFontSize = "DefaultFontSize";
	/// <summary>
	/// キーパラメータ:文字色
	/// </summary>
	public static readonly string ItemColor = "Color";
	/// <summary>
	/// キーパラメータ:自動調整
	/// </summary>
	public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
	/// <summary>
	/// キーパラメータ:フォント太さ
	/// </summary>
	public static readonly string ItemWeight = "Weight";
    /// <summary>
    /// GPSオブジェクトパラメータコンストラクタ
    /// </summary>
    /// <param name="inputParameter">パラメータ文字列</param>
    public GpsClusterParameter(string inputParameter)
	{
		// Automatic font sizing starts on for both paths. With empty text the fixed defaults below
		// apply. Otherwise any property whose key is missing stays at null or 0.
		this.EnableAutoFontSize = 1;
		if (inputParameter == "")
		{
			GpsAlignValue              = "Left";
            GpsVerticalAlignValue      = "";
			GpsFontValue               = "Arial";
			GpsFontSizeValue           = 30;
			GpsWeightValue             = "Normal";
			GpsColorValue              = "Black";
		}
		else
		{
            GpsVerticalAlignValue = "";
            // Each key has its own try, so a number that int.Parse rejects keeps the earlier value
            // and the remaining keys are still read. Unknown keys are ignored.
            foreach (var item in ParseParameterText(inputParameter))
			{
				try
				{
					if (item.Key == ItemAlign)
					{
						GpsAlignValue = item.Value;
					}
					else if (item.Key == ItemVerticalAlignment)
					{
                        // "0", "1" and "2" map to Top, Center and Bottom. Any other value gives
                        // "", which the getter writes back as an empty value.
                        if (item.Value == "0")
                        {
                            GpsVerticalAlignValue = "Top";
                        }
                        else if (item.Value == "2")
                        {
                            GpsVerticalAlignValue = "Bottom";
                        }
                        else if (item.Value == "1")
                        {
                            GpsVerticalAlignValue = "Center";
                        }
                        else
                        {
                            // 不要
                            GpsVerticalAlignValue = "";
                        }
                    }
					else if (item.Key == ItemFont)
					{
						GpsFontValue = item.Value;
					}
					else if (item.Key == ItemFontSize)
					{
						GpsFontSizeValue = int.Parse(item.Value);
					}
					else if (item.Key == ItemWeight)
					{
						GpsWeightValue = item.Value;
					}
					else if (item.Key == ItemColor)
					{
						GpsColorValue = ColorToString(item.Value);
					}
					else if (item.Key == ItemEnableAutoFontSize)
					{
						EnableAutoFontSize = int.Parse(item.Value);
					}
				}
				catch
				{
				}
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
			// Any vertical alignment other than the three names, including "", is written as an
			// empty value.
			var strVerticalAlign = "";
			if (GpsVerticalAlignValue == "Top")
			{
				strVerticalAlign = "0";
			}
			else if (GpsVerticalAlignValue == "Center")
			{
				strVerticalAlign = "1";
			}
			else if (GpsVerticalAlignValue == "Bottom")
			{
				strVerticalAlign = "2";
			}

			// GpsFontSizeValue is written twice, under FontSize and under DefaultFontSize. Only
			// FontSize is read back here.
			return MakeParameterText(
			    ItemAlign                  , GpsAlignValue,
			    ItemVerticalAlignment              , strVerticalAlign,
			    ItemFont                   , GpsFontValue,
			    ItemFontSize               , GpsFontSizeValue,
                ItemDefaultFontSize        , GpsFontSizeValue,
			    ItemWeight                 , GpsWeightValue,
			    ItemColor                  , GpsColorValue,
			    ItemEnableAutoFontSize     , EnableAutoFontSize
			);
		}
		set
		{
            // Only vertical alignment is reset before parsing. Every other property keeps its
            // current value when its key is absent, so assigning text to an existing object merges
            // with it rather than replacing it.
            GpsVerticalAlignValue = "";
			foreach (var item in ParseParameterText(value))
			{
				try
				{
					if (item.Key == ItemAlign)
					{
						GpsAlignValue = item.Value;
					}
					else if (item.Key == ItemVerticalAlignment)
					{
						if (item.Value == "0")
						{
							GpsVerticalAlignValue = "Top";
						}
						else if (item.Value == "2")
						{
							GpsVerticalAlignValue = "Bottom";
						}
						else if (item.Value == "1")
						{
							GpsVerticalAlignValue = "Center";
						}
						else
						{
							// 不要
							GpsVerticalAlignValue = "";
						}
					}
					else if (item.Key == ItemFont)
					{
						GpsFontValue = item.Value;
					}
					else if (item.Key == ItemFontSize)
					{
						GpsFontSizeValue = int.Parse(item.Value);
					}
					else if (item.Key == ItemWeight)
					{
						GpsWeightValue = item.Value;
					}
					else if (item.Key == ItemColor)
					{
						GpsColorValue = ColorToString(item.Value);
					}
					else if (item.Key == ItemEnableAutoFontSize)
					{
						EnableAutoFontSize = int.Parse(item.Value);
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
		get { return ClusterType.Gps; }
	}
}
