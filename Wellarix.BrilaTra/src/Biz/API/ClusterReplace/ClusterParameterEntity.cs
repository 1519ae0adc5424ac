namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// クラスター置換の入力パラメータ(キー名 Item* と、各クラスター種別の設定値)
    /// </summary>
    public class ClusterParameterEntity
    {
        // 入力パラメータのキー
        public string ItemAlign { get; } = "Align";
        public string ItemAllowMaxBackgroundColor { get; } = "AllowMaxBackgroundColor";
        public string ItemAllowMaxCanUse { get; } = "AllowMaxCanUse";
        public string ItemAllowMaxFontColor { get; } = "AllowMaxFontColor";
        public string ItemAllowMaxFontName { get; } = "AllowMaxFontName";
        public string ItemAllowMaxFontSize { get; } = "AllowMaxFontSize";
        public string ItemAllowMaxFontWeight { get; } = "AllowMaxFontWeight";
        public string ItemAllowMaxInvalidMessage { get; } = "AllowMaxInvalidMessage";
        public string ItemAllowMaxValue { get; } = "AllowMaxValue";
        public string ItemAllowMinBackgroundColor { get; } = "AllowMinBackgroundColor";
        public string ItemAllowMinCanUse { get; } = "AllowMinCanUse";
        public string ItemAllowMinFontColor { get; } = "AllowMinFontColor";
        public string ItemAllowMinFontName { get; } = "AllowMinFontName";
        public string ItemAllowMinFontSize { get; } = "AllowMinFontSize";
        public string ItemAllowMinFontWeight { get; } = "AllowMinFontWeight";
        public string ItemAllowMinInvalidMessage { get; } = "AllowMinInvalidMessage";
        public string ItemAllowMinValue { get; } = "AllowMinValue";
        public string ItemBrushColor { get; } = "BrushColor";
        public string ItemColor { get; } = "Color";
        public string ItemComma { get; } = "Comma";
        public string ItemCounterMode { get; } = "CounterMode";
        public string ItemDecimal { get; } = "Decimal";
        public string ItemDefault { get; } = "Default";
        public string ItemEnableShortcut { get; } = "EnableShortcut";
        public string ItemFont { get; } = "Font";
        public string ItemFontSize { get; } = "FontSize";
        public string ItemGroup { get; } = "Group";
        public string ItemImageSize { get; } = "ImageSize";
        public string ItemInputType { get; } = "InputType";
        public string ItemIsOriginal { get; } = "IsOriginal";
        public string ItemLineColor { get; } = "LineColor";
        public string ItemLineWidth { get; } = "LineWidth";
        public string ItemLocked { get; } = "Locked";
        public string ItemMarker { get; } = "Marker";
        public string ItemMaxInvalidMessage { get; } = "MaxInvalidMessage";
        public string ItemMaximum { get; } = "Maximum";
        public string ItemMinInvalidMessage { get; } = "MinInvalidMessage";
        public string ItemMinimum { get; } = "Minimum";
        public string ItemPhotoDate { get; } = "PhotoDate";
        public string ItemPrefix { get; } = "Prefix";
        public string ItemRequired { get; } = "Required";
        public string ItemSelectedNumeric { get; } = "Selected";
        public string ItemShowPercent { get; } = "ShowPercent";
        public string ItemStepping { get; } = "Stepping";
        public string ItemSuffix { get; } = "Suffix";
        public string ItemTimeUnit { get; } = "TimeUnit";
        public string ItemTimeformat { get; } = "TimeFormat";
        public string ItemVerticalAlignment { get; } = "VerticalAlignment";
        public string ItemWeight { get; } = "Weight";

        // 設定値
        public string AlignValue { get; set; }
        public string BackAllowMaxValue { get; set; }
        public string BackAllowMinValue { get; set; }
        public string BrushColorValue { get; set; }
        public string ColorAllowMaxValue { get; set; }
        public string ColorAllowMinValue { get; set; }
        public string ColorValue { get; set; }
        public string FontAllowMaxValue { get; set; }
        public string FontAllowMinValue { get; set; }
        public string FontValue { get; set; }
        public string LineColorValue { get; set; }
        public string LockedValue { get; set; }
        public string Marker { get; set; }
        public string MaxInvalidMessageValue { get; set; }
        public string MinInvalidMessageValue { get; set; }
        public string NumberHoursTypeValue { get; set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string TimeFormatValue { get; set; }
        public string TimeUnitValue { get; set; }
        public string VerticalAlignValue { get; set; }
        public string WeightAllowMaxValue { get; set; }
        public string WeightAllowMinValue { get; set; }
        public string WeightValue { get; set; }
        public int Comma { get; set; }
        public int CounterMode1 { get; set; }
        public int CounterMode2 { get; set; }
        public int Decimal { get; set; }
        public int Default { get; set; }
        public int DefaultUse { get; set; }
        public int FontSizeValue { get; set; }
        public int Group { get; set; }
        public int ImageCustomSize { get; set; }
        public int IsShortcutCamera { get; set; }
        public int LineWidthValue { get; set; }
        public int MessageAllowMaxValue { get; set; }
        public int MessageAllowMinValue { get; set; }
        public int PhotoDate { get; set; }
        public int Required { get; set; }
        public int ShowPercent { get; set; }
        public int SizeAllowMaxValue { get; set; }
        public int SizeAllowMinValue { get; set; }
        public int UseAllowMaxValue { get; set; }
        public int UseAllowMinValue { get; set; }
        public double AllowMaxValue { get; set; }
        public double AllowMinValue { get; set; }
        public double DefaultValue { get; set; }
        public double MaximumValue { get; set; }
        public double MinimumValue { get; set; }
        public double SelectedNumeric { get; set; }
        public double Stepping { get; set; }
        public bool ImageSize0 { get; set; }
        public bool ImageSize1 { get; set; }
        public bool ImageSize2 { get; set; }
        public bool ImageSize3 { get; set; }
        public bool ImageSizeMode0 { get; set; }
        public bool ImageSizeMode1 { get; set; }
        public bool ImageSizeMode2 { get; set; }
    }
}
