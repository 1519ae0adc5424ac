namespace LibConMas.Imaging
{
	#region publicEnum
	/// <summary>
	/// リサイズアスペクト比の取り扱い設定
	/// </summary>
	public enum ResizeAspect
	{
		/// <summary>無視</summary>
		Ignore = 0,
		/// <summary>余白</summary>
		KeepWithObi = 1,
		/// <summary>画像トリム</summary>
		KeepWithTrimming = 2
	}

	/// <summary>
	/// リサイズアルゴリズム
	/// </summary>
	public enum ResizeAlgorithm
	{
		/// <summary>ニアレストネイバー法</summary>
		Nearest = 0,
		/// <summary>バイリニア法</summary>
		BiLinear = 1,
		/// <summary>バイキュービック法</summary>
		BiCubic = 2,
		/// <summary>キュービック・コンボリューション法</summary>
		Cubic = 3,
		/// <summary>Lanczos補間法</summary>
		Lanczos = 4
	}

	/// <summary>
	/// 画像形式
	/// </summary>
	public enum ImageFormat
	{
		/// <summary>PNG</summary>
		Png = 0,
		/// <summary>JPEG</summary>
		Jpeg = 1,
		/// <summary>GIF</summary>
		Gif = 2,
		/// <summary>TIFF</summary>
		Tiff = 3,
		/// <summary>BMP</summary>
		Bmp = 4,
	}

	/// <summary>
	/// 画像操作2値演算子
	/// </summary>
	public enum BinaryOperator
	{
		/// <summary>Aに加算</summary>
		Add,
		/// <summary>定数値Aに加算</summary>
		AddConst,
		/// <summary>Aから減算</summary>
		Subtract,
		/// <summary>定数値を減算</summary>
		SubtractConst,
		/// <summary>Aに乗算</summary>
		Multiply,
		/// <summary>定数値を乗算</summary>
		MultiplyConst,
		/// <summary>Aを除算</summary>
		Division,
		/// <summary>定数値を除算</summary>
		DivisionConst,
		/// <summary>Aに論理和</summary>
		Or,
		/// <summary>定数値Aと論理和</summary>
		OrConst,
		/// <summary>Aと論理積</summary>
		And,
		/// <summary>定数値Aと論理積</summary>
		AndConst,
		/// <summary>Aと排他的論理和</summary>
		Xor,
		/// <summary>定数値Aと排他的論理和</summary>
		XorConst,
		/// <summary>AとNand</summary>
		Nand,
		/// <summary>定数値Aとのnand</summary>
		NandConst,
		/// <summary>Aとのnor</summary>
		Nor,
		/// <summary>定数値Aとのnor</summary>
		NorConst,
	}

	/// <summary>
	/// 操作種別
	/// </summary>
	public enum Operator
	{
		/// <summary>歪補正(※射影変換行列を引数とする)</summary>
		CorrectDistortion = 0,
		/// <summary>リサイズ</summary>
		Resize = 1,
		/// <summary>回転</summary>
		Rotate = 2,
		/// <summary>90度回転</summary>
		Rotate90 = 3,
		/// <summary>切り出し</summary>
		Clip = 4,
		/// <summary>メディアンフィルタ</summary>
		Median = 5,
		/// <summary>平均化</summary>
		Average = 6,
		/// <summary>シャープ</summary>
		Sharpen = 7,
		/// <summary>グレースケール変換</summary>
		Grayscale = 8,
		/// <summary>2値化</summary>
		Threshold = 9,
		/// <summary>自動2値化</summary>
		AutoThreshold = 10,

		/// <summary>輪郭検出</summary>
		FindContures = 11,
		/// <summary>反転</summary>
		ReverseTone = 12,
		/// <summary>膨張</summary>
		Dilate = 13,
		/// <summary>収縮</summary>
		Erode = 14,
		/// <summary>エッジ検出</summary>
		Canny = 15,
		/// <summary>角度検出</summary>
		TrackCorner = 16,
		/// <summary>位置検出</summary>
		AlignmentDetection = 17,
		/// <summary>ambit自動補正前のTIFFFAX4変換</summary>
		Ambit = 18,
		/// <summary>傾き検出ハフ変換を使用</summary>
		HoughLine = 19,
		/// <summary>帳票ノーマライズ 複合機用に帳票画像を補正する</summary>
		PrintedPaperNormalize = 20,
		/// <summary>RGB変換</summary>
		ToRgb = 21,
	}
	#endregion
}
