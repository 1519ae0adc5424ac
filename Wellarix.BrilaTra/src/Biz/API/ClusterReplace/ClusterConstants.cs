namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// クラスター置換で使う定数(クラスター種別名、色キー、RGB値、線の太さ、チェックのマーカー)
    /// </summary>
    public static class ClusterConstants
    {
        // クラスター種別(帳票XMLの type)
        public const string KEYBOARD_TEXT = "KeyboardText";
        public const string NUMERIC = "Numeric";
        public const string INPUT_NUMERIC = "InputNumeric";
        public const string NUMBER_HOURS = "NumberHours";
        public const string TIME = "Time";
        public const string CHECK = "Check";
        public const string SELECT = "Select";
        public const string MULTI_SELECT = "MultiSelect";
        public const string IMAGE = "Image";
        public const string FREE_DRAW = "FreeDraw";

        // RGB形式で保存する色のキー
        public const string COLOR = "Color";
        public const string LINE_COLOR = "LineColor";
        public const string BRUSH_COLOR = "BrushColor";
        public const string BACKGROUND_COLOR = "BackgroundColor";
        public const string BUTTON_FONT_COLOR = "ButtonFontColor";
        public const string FONT_COLOR = "FontColor";
        public const string ALLOW_MIN_BACKGROUND_COLOR = "AllowMinBackgroundColor";
        public const string ALLOW_MIN_FONT_COLOR = "AllowMinFontColor";
        public const string ALLOW_MAX_BACKGROUND_COLOR = "AllowMaxBackgroundColor";
        public const string ALLOW_MAX_FONT_COLOR = "AllowMaxFontColor";

        // 色名に対応するRGB値
        public const string R255_G255_B255 = "255,255,255";
        public const string R125_G125_B125 = "125,125,125";
        public const string R0_G0_B0 = "0,0,0";
        public const string R255_G255_B153 = "255,255,153";
        public const string R255_G255_B0 = "255,255,0";
        public const string R255_G153_B0 = "255,153,0";
        public const string R255_G0_B0 = "255,0,0";
        public const string R255_G102_B153 = "255,102,153";
        public const string R204_G0_B255 = "204,0,255";
        public const string R102_G153_B255 = "102,153,255";
        public const string R0_G51_B255 = "0,51,255";
        public const string R153_G204_B255 = "153,204,255";
        public const string R102_G255_B0 = "102,255,0";
        public const string R0_G102_B0 = "0,102,0";
        public const string R153_G102_B0 = "153,102,0";

        // 配列の添字
        public const int ARRAY_ZERO = 0;
        public const int ARRAY_ONE = 1;
        public const int ARRAY_TWO = 2;

        // チェックの線の太さ
        public const int LINE_WIDTH_NO_LINE = 0;
        public const int LINE_WIDTH_1 = 1;
        public const int LINE_WIDTH_2 = 2;

        // 塗りつぶしのマーカー
        public const string FILL_OVAL = "FillOval";
        public const string FILL_RECT = "FillRect";
    }

    /// <summary>
    /// 色名
    /// </summary>
    public static class WellarixConstants
    {
        public const string WHITE = "White";
        public const string GRAY = "Gray";
        public const string BLACK = "Black";
        public const string LIGHT_YELLOW = "LightYellow";
        public const string YELLOW = "Yellow";
        public const string ORANGE = "Orange";
        public const string RED = "Red";
        public const string PINK = "Pink";
        public const string VIOLET_RED = "VioletRed";
        public const string PURPLE = "Purple";
        public const string BLUE = "Blue";
        public const string LIGHT_BLUE = "LightBlue";
        public const string LIGHT_GREEN = "LightGreen";
        public const string GREEN = "Green";
        public const string BROWN = "Brown";
        public const string NO_FILL = "NoFill";
    }

    /// <summary>
    /// クラスター種別(値はクライアントの ClusterType と同じ)
    /// </summary>
    public enum ClusterType
    {
        FreeDraw = 15,
        KeyboardText = 30,
        Time = 50,
        Numeric = 60,
        InputNumeric = 65,
        Select = 70,
        MultiSelect = 80,
        Check = 90,
        Image = 100,
        NumberHours = 110,
    }
}
