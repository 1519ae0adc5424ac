/*
 * Holds the free-drawing and camera settings of a form field and converts them to and from
 * parameter text through ParameterText. The getter builds an alternating key/value array in
 * GetParametersArray and passes it to MakeParameterText. The setter and the constructor, when
 * given non-empty text, both go through ParseParameter. There are two image-size groups, the area
 * image and the whole image. Each group has three mode flags, four preset flags and a custom
 * long-edge size. When IsFreeDrawDefault or IsFreeDrawDefaultWhole is 1, that group is copied from
 * _topValue, which SetTopValue and SetTopValueWhole fill. Every size setter raises
 * OnPropertyChanged so that bound views follow the changes.
 */
namespace LibConMas.ImageDb;

using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 自由書き込みパラメータオブジェクト
/// </summary>
public class FreeDrawClusterParameter : TextClusterParameter
{
	private LanguageFile La = new LanguageFile();

	/// <summary>
	/// 自由書き込みの線幅初期値
	/// </summary>
	public int FreeDrawWidthValue { get; set; }

	/// <summary>
	/// 自由書き込みの文字色初期値
	/// </summary>
	public string FreeDrawColorValue { get; set; }

	/// <summary>
	/// カメラ撮影／自由書き込みのホットキー利用
	/// </summary>
	public int IsShortcutCameraFreeDraw { get; set; }

	/// <summary>
	/// カメラ撮影／自由書き込みの自動起動
	/// </summary>
	public int IsAutoStartCameraFreeDraw { get; set; }

	/// <summary>
	/// カメラ撮影／自由書き込みの最終チェック
	/// </summary>
	public int PickViewValue { get; set; }

	/// <summary>
	/// カメラ撮影／自由書き込みの撮影日
	/// </summary>
	public int PhotoDateFreeDrawValue { get; set; }

	/// <summary>
	/// カメラ撮影／自由書き込みの撮影時
	/// </summary>
	public int PhotoDateFreeDrawValue2 { get; set; }

	/// <summary>
	/// 自由書き込みの画像形式　png
	/// </summary>
	public int ImageFormatPng { get; set; }

	/// <summary>
	/// 自由書き込みの画像形式　jpeg
	/// </summary>
	public int ImageFormatJpeg { get; set; }

	/// <summary>
	/// Kept as text and checked as a number only when the parameter text is built. It is written
	/// out only while Required is 1 and MinimumEditTop is 0.
	/// </summary>
	public string MinimumEditSize { get; set; }
	public int MinimumEditTop { get; set; }

	/// <summary>
	/// URL to open
	/// </summary>
	public string URLValue { get; set; }

	private int _isFreeDrawDefault;
	/// <summary>
	/// デフォルト設定を利用
	/// </summary>
	public int IsFreeDrawDefault
	{
		get { return _isFreeDrawDefault; }
		// Setting 1 overwrites all eight area-image size properties from _topValue, and each of
		// them raises its own change notification. Any other value keeps the current selection.
		// The copy runs before the IsFreeDrawDefault notification, so listeners already see the
		// new sizes when it fires.
		set {
			_isFreeDrawDefault = value;
			if (value == 1)
			{
				ImageSizeMode0 = _topValue.ImageSizeMode0;
				ImageSizeMode1 = _topValue.ImageSizeMode1;
				ImageSizeMode2 = _topValue.ImageSizeMode2;
				ImageSize0 = _topValue.ImageSize0;
				ImageSize1 = _topValue.ImageSize1;
				ImageSize2 = _topValue.ImageSize2;
				ImageSize3 = _topValue.ImageSize3;
				ImageCustomSize = _topValue.ImageCustomSize;
			}
			OnPropertyChanged("IsFreeDrawDefault");
		}
	}

	private bool _imageSizeMode0;
	/// <summary>
	/// ［画像保存サイズのオリジナル］を使用する。
	/// </summary>
	public bool ImageSizeMode0
	{
		get { return _imageSizeMode0; }
		set { _imageSizeMode0 = value; OnPropertyChanged("ImageSizeMode0"); }
	}
	private bool _imageSizeMode1;
	/// <summary>
	/// ［画像保存サイズのオリジナルのサムネイル］を使用する。
	/// </summary>
	public bool ImageSizeMode1
	{
		get { return _imageSizeMode1; }
		set { _imageSizeMode1 = value; OnPropertyChanged("ImageSizeMode1"); }
	}
	private bool _imageSizeMode2;
	/// <summary>
	/// ［カスタム利用］を使用する。
	/// </summary>
	public bool ImageSizeMode2
	{
		get { return _imageSizeMode2; }
		set
		{
			_imageSizeMode2 = value;
			OnPropertyChanged("ImageSizeMode2");
			// Runs on every assignment, true or false. If no preset flag is on, it switches on the
			// 1280 preset through the field, which bypasses ImageSize0's setter but still
			// announces the change. This means the custom group always has a selection.
			if (_imageSize0 == false && _imageSize1 == false && _imageSize2 == false && _imageSize3 == false)
			{
				_imageSize0 = true;
				OnPropertyChanged("ImageSize0");
			}
		}
	}

	private bool _imageSize0;
	/// <summary>
	/// ［カスタム利用］で選択された画像　1280 × 1280 px
	/// </summary>
	public bool ImageSize0 
	{ 
		get { return _imageSize0; }
		set { _imageSize0 = value; OnPropertyChanged("ImageSize0"); }
	}

	private bool _imageSize1;
	/// <summary>
	/// ［カスタム利用］で選択された画像　640 × 640 px
	/// </summary>
	public bool ImageSize1 
	{ 
		get { return _imageSize1; }
		set { _imageSize1 = value; OnPropertyChanged("ImageSize1"); }
	}

	private bool _imageSize2;
	/// <summary>
	/// ［カスタム利用］で選択された画像　320 × 320 px
	/// </summary>
	public bool ImageSize2 
	{ 
		get { return _imageSize2; }
		set { _imageSize2 = value; OnPropertyChanged("ImageSize2"); }
	}

	private bool _imageSize3;
	/// <summary>
	/// ［カスタム利用］で選択された画像　任意 × 任意 px
	/// </summary>
	public bool ImageSize3 
	{ 
		get { return _imageSize3; }
		set { _imageSize3 = value; OnPropertyChanged("ImageSize3"); }
	}

	private int _imageCustomSize;
	/// <summary>
	/// ［カスタム利用］で使用する画像の長辺のサイズ　1 px 以上に制限する。
	/// </summary>
	public int ImageCustomSize 
	{
		get { return _imageCustomSize; }
		set { _imageCustomSize = value; OnPropertyChanged("ImageCustomSize"); }
	}
	/// <summary>
	/// These key names are written into stored parameter text and matched when it is read back.
	/// Renaming one stops older text from being read for that setting.
	/// </summary>
	public static readonly string ItemWidth = "Width";
	public static readonly string ItemColor = "Color";

	public static readonly string ItemIsOriginal = "IsOriginal";
	public static readonly string ItemImageSize = "ImageSize";
	public static readonly string ItemEnableShortcut = "EnableShortcut";
	public static readonly string ItemPhotoDate = "PhotoDate";
	public static readonly string ItemAutoStartCamera = "AutoStartCamera";
	public static readonly string ItemPickView = "PickView";
	public static readonly string ItemIsOriginalWhole = "IsOriginalWhole";
	public static readonly string ItemWholeImageSize = "WholeImageSize";

	public static readonly string ItemInternalImageFormat = "InternalImageFormat";

	public static readonly string ItemMinimumEditSize = "MinimumEditSize";
	public static readonly string ItemMinimumEditTop = "MinimumEditTop";

	/// <summary>
	/// URL to open
	/// </summary>
	public static readonly string ItemURLToOpen = "URLToOpen";

	private int _isFreeDrawDefaultWhole;
	/// <summary>
	/// 全体画像のデフォルト設定を利用
	/// </summary>
	public int IsFreeDrawDefaultWhole
	{
		get { return _isFreeDrawDefaultWhole; }
		set {
			_isFreeDrawDefaultWhole = value;
			if (value == 1)
			{
				ImageSizeModeWhole0 = _topValue.ImageSizeModeWhole0;
				ImageSizeModeWhole1 = _topValue.ImageSizeModeWhole1;
				ImageSizeModeWhole2 = _topValue.ImageSizeModeWhole2;
				ImageSizeWhole0 = _topValue.ImageSizeWhole0;
				ImageSizeWhole1 = _topValue.ImageSizeWhole1;
				ImageSizeWhole2 = _topValue.ImageSizeWhole2;
				ImageSizeWhole3 = _topValue.ImageSizeWhole3;
				ImageCustomSizeWhole = _topValue.ImageCustomSizeWhole;
			}
			OnPropertyChanged("IsFreeDrawDefaultWhole");
		}
	}

	/// <summary>
	/// 初期値として使用するデータ
	/// </summary>
	public struct TopValue
	{
		/// <summary>
		/// Area-image values copied into the live properties whenever IsFreeDrawDefault is set to
		/// 1.
		/// </summary>
		public bool ImageSizeMode0;
		public bool ImageSizeMode1;
		public bool ImageSizeMode2;
		public bool ImageSize0;
		public bool ImageSize1;
		public bool ImageSize2;
		public bool ImageSize3;
		public int ImageCustomSize;

		/// <summary>
		/// Whole-image values copied into the live properties whenever IsFreeDrawDefaultWhole is
		/// set to 1.
		/// </summary>
		public bool ImageSizeModeWhole0;
		public bool ImageSizeModeWhole1;
		public bool ImageSizeModeWhole2;
		public bool ImageSizeWhole0;
		public bool ImageSizeWhole1;
		public bool ImageSizeWhole2;
		public bool ImageSizeWhole3;
		public int ImageCustomSizeWhole;
	}
	/// <summary>
	/// 初期値として使用するデータ
	/// </summary>
	public TopValue _topValue;

	/// <summary>
	/// 初期値の設定
	/// </summary>
	public void SetTopValue(bool imageSizeMode0, bool imageSizeMode1, bool imageSizeMode2, bool imageSize0, bool imageSize1, bool imageSize2, bool imageSize3,int imageCustomSize)
	{
		_topValue.ImageSizeMode0 = imageSizeMode0;
		_topValue.ImageSizeMode1 = imageSizeMode1;
		_topValue.ImageSizeMode2 = imageSizeMode2;
		_topValue.ImageSize0 = imageSize0;
		_topValue.ImageSize1 = imageSize1;
		_topValue.ImageSize2 = imageSize2;
		_topValue.ImageSize3 = imageSize3;
		_topValue.ImageCustomSize = imageCustomSize;
		// Assigning IsFreeDrawDefault to itself reruns its setter. If the default is in use (1),
		// the new top values reach the live properties at once. Otherwise only a notification is
		// raised.
		this.IsFreeDrawDefault = this.IsFreeDrawDefault;
	}

	/// <summary>
	/// 初期値の設定
	/// </summary>
	public void SetTopValueWhole(bool imageSizeModeWhole0, bool imageSizeModeWhole1, bool imageSizeModeWhole2, bool imageSizeWhole0, bool imageSizeWhole1, bool imageSizeWhole2, bool imageSizeWhole3, int imageCustomSizeWhole)
	{
		_topValue.ImageSizeModeWhole0 = imageSizeModeWhole0;
		_topValue.ImageSizeModeWhole1 = imageSizeModeWhole1;
		_topValue.ImageSizeModeWhole2 = imageSizeModeWhole2;
		_topValue.ImageSizeWhole0 = imageSizeWhole0;
		_topValue.ImageSizeWhole1 = imageSizeWhole1;
		_topValue.ImageSizeWhole2 = imageSizeWhole2;
		_topValue.ImageSizeWhole3 = imageSizeWhole3;
		_topValue.ImageCustomSizeWhole = imageCustomSizeWhole;
		// Same rerun for the whole-image group, so new top values apply at once only while
		// IsFreeDrawDefaultWhole is 1.
		this.IsFreeDrawDefaultWhole = this.IsFreeDrawDefaultWhole;
	}

	private bool _imageSizeModeWhole0;
	/// <summary>
	/// ［全体画像保存サイズのオリジナル］を使用する。
	/// </summary>
	public bool ImageSizeModeWhole0
	{
		get { return _imageSizeModeWhole0; }
		set { _imageSizeModeWhole0 = value; OnPropertyChanged("ImageSizeModeWhole0"); }
	}
	private bool _imageSizeModeWhole1;
	/// <summary>
	/// ［全体画像保存サイズのオリジナルのサムネイル］を使用する。
	/// </summary>
	public bool ImageSizeModeWhole1 
	{ 
		get { return _imageSizeModeWhole1; }
		set { _imageSizeModeWhole1 = value; OnPropertyChanged("ImageSizeModeWhole1"); }
	}
	private bool _imageSizeModeWhole2;
	/// <summary>
	/// ［全体画像カスタム利用］を使用する。
	/// </summary>
	public bool ImageSizeModeWhole2
	{
		get { return _imageSizeModeWhole2; }
		set
		{
			_imageSizeModeWhole2 = value;
			OnPropertyChanged("ImageSizeModeWhole2");
			// Here the fallback writes the incoming value into _imageSizeWhole0. Setting custom
			// mode true with no preset on selects the 1280 preset. Setting it false leaves that
			// preset false.
			if (_imageSizeWhole0 == false && _imageSizeWhole1 == false && _imageSizeWhole2 == false && _imageSizeWhole3 == false)
			{
				_imageSizeWhole0 = value;
				OnPropertyChanged("ImageSizeWhole0");
			}
		}
	}

	private bool _imageSizeWhole0;
	/// <summary>
	/// ［画像全体カスタム利用］で選択された画像　1280 × 1280 px
	/// </summary>
	public bool ImageSizeWhole0 
	{ 
		get { return _imageSizeWhole0; }
		set { _imageSizeWhole0 = value; OnPropertyChanged("ImageSizeWhole0"); }
	}

	private bool _imageSizeWhole1;
	/// <summary>
	/// ［画像全体カスタム利用］で選択された画像　640 × 640 px
	/// </summary>
	public bool ImageSizeWhole1
	{
		get { return _imageSizeWhole1; }
		set { _imageSizeWhole1 = value; OnPropertyChanged("ImageSizeWhole1"); }
	}

	private bool _imageSizeWhole2;
	/// <summary>
	/// ［画像全体カスタム利用］で選択された画像　320 × 320 px
	/// </summary>
	public bool ImageSizeWhole2
	{
		get { return _imageSizeWhole2; }
		set { _imageSizeWhole2 = value; OnPropertyChanged("ImageSizeWhole2"); }
	}

	private bool _imageSizeWhole3;
	/// <summary>
	/// ［画像全体カスタム利用］で選択された画像　任意 × 任意 px
	/// </summary>
	public bool ImageSizeWhole3
	{
		get { return _imageSizeWhole3; }
		set { _imageSizeWhole3 = value; OnPropertyChanged("ImageSizeWhole3"); }
	}

	private int _imageCustomSizeWhole;
	/// <summary>
	/// ［全体画像カスタム利用］で使用する画像の長辺のサイズ　1 px 以上に制限する。
	/// </summary>
	public int ImageCustomSizeWhole 
	{
		get { return _imageCustomSizeWhole; }
		set { _imageCustomSizeWhole = value; OnPropertyChanged("ImageCustomSizeWhole"); }
	}

	/// <summary>
	/// パラメータ文字列作成
	/// </summary>
	/// <returns>パラメータ文字列</returns>
	private object[] GetParametersArray()
	{
		// PNG is written only when ImageFormatPng is exactly 1. Every other value writes "jpeg",
		// whatever ImageFormatJpeg holds.
		string imageFormat = "jpeg";
		if (this.ImageFormatPng == 1)
		{
			imageFormat = "png";
		}

		// The date flags fold into one digit: "1" when PhotoDateFreeDrawValue is 1, otherwise "2"
		// when PhotoDateFreeDrawValue2 is 1, otherwise "0". If both flags are 1, the first wins
		// and "1" is written.
		string photoDate = "0";
		if (this.PhotoDateFreeDrawValue == 1)
		{
			photoDate = "1";
		}
		else if (this.PhotoDateFreeDrawValue2 == 1)
		{
			photoDate = "2";
		}

		// The list alternates key, value, key, value. Every later Add must come in such a pair, or
		// MakeParameterText receives keys and values out of step.
		List<object> strParamTxt =new List<object>()
		{
			TextClusterParameter.ItemRequired,
			Required,
			ItemWidth,
			FreeDrawWidthValue,
			ItemPhotoDate,
			photoDate,
			ItemAutoStartCamera,
			IsAutoStartCameraFreeDraw,
			ItemPickView,
			PickViewValue,
			ItemColor,
			FreeDrawColorValue,
			ItemEnableShortcut,
			IsShortcutCameraFreeDraw,
			ItemInternalImageFormat,
			imageFormat,
			ItemURLToOpen,
			URLValue
		};
		// Minimum-edit keys are written only for required fields. With MinimumEditTop 0, the size
		// must be non-empty and parse under NumberStyles.Any with the current culture. For
		// example, "12.5" is written as MinimumEditSize. An empty value or "abc" instead sets
		// MinimumEditTop to 1 on this object, so reading ParameterText can change this property.
		if (Required == 1)
		{
			if (MinimumEditTop == 0)
			{
				if (!string.IsNullOrEmpty(MinimumEditSize))
				{
					Double chkDbl;
					if (Double.TryParse(MinimumEditSize, System.Globalization.NumberStyles.Any, null, out chkDbl))
					{
						strParamTxt.Add(ItemMinimumEditSize);
						strParamTxt.Add(MinimumEditSize);
					}
					else
					{
						MinimumEditTop = 1;
					}
				}
				else
				{
					MinimumEditTop = 1;
				}
			}
			strParamTxt.Add(ItemMinimumEditTop);
			strParamTxt.Add(MinimumEditTop);
		}
		// Area sizes are written only when the default is off. Leaving out the IsOriginal key is
		// what later lets ParseParameter, on a newly constructed object, treat the group as
		// default again.
		if (this.IsFreeDrawDefault != 1)
		{
			var ImageSizeModeParam = 0;
			var ImageSizeParam = 0;
			// The mode flags are tested in order 0, 1, 2 and the first true one wins. If none is
			// true, mode 0 is still written. ImageSize is added only in custom mode with a
			// positive size. For example, ImageSize1 writes 640, while ImageSize3 with
			// ImageCustomSize 0 leaves the key out.
			if (this.ImageSizeMode0)
			{
				ImageSizeModeParam = 0;
			}
			else if (this.ImageSizeMode1)
			{
				ImageSizeModeParam = 1;
			}
			else if (this.ImageSizeMode2)
			{
				ImageSizeModeParam = 2;
				if (this.ImageSize0)
				{
					ImageSizeParam = 1280;
				}
				else if (this.ImageSize1)
				{
					ImageSizeParam = 640;
				}
				else if (this.ImageSize2)
				{
					ImageSizeParam = 320;
				}
				else if (this.ImageSize3)
				{
					ImageSizeParam = this.ImageCustomSize;
				}
			}
			strParamTxt.Add(ItemIsOriginal);
			strParamTxt.Add(ImageSizeModeParam);
			if (ImageSizeParam > 0)
			{
				strParamTxt.Add(ItemImageSize);
				strParamTxt.Add(ImageSizeParam);
			}
		}
		// Whole-image counterpart of the block above, written under IsOriginalWhole and
		// WholeImageSize and only while IsFreeDrawDefaultWhole is not 1.
		if (this.IsFreeDrawDefaultWhole != 1)
		{
			var ImageSizeModeParam = 0;
			var ImageSizeParam = 0;
			if (this.ImageSizeModeWhole0)
			{
				ImageSizeModeParam = 0;
			}
			else if (this.ImageSizeModeWhole1)
			{
				ImageSizeModeParam = 1;
			}
			else if (this.ImageSizeModeWhole2)
			{
				ImageSizeModeParam = 2;
				if (this.ImageSizeWhole0)
				{
					ImageSizeParam = 1280;
				}
				else if (this.ImageSizeWhole1)
				{
					ImageSizeParam = 640;
				}
				else if (this.ImageSizeWhole2)
				{
					ImageSizeParam = 320;
				}
				else if (this.ImageSizeWhole3)
				{
					ImageSizeParam = this.ImageCustomSizeWhole;
				}
			}
			strParamTxt.Add(ItemIsOriginalWhole);
			strParamTxt.Add(ImageSizeModeParam);
			if (ImageSizeParam > 0)
			{
				strParamTxt.Add(ItemWholeImageSize);
				strParamTxt.Add(ImageSizeParam);
			}
		}
		return strParamTxt.ToArray();
	}
	/// <summary>
	/// パラメータにセットする値を解析
	/// </summary>
	/// <param name="value">パラメータ文字列</param>
	private void ParseParameter(string value)
	{
		// Each key is handled inside its own try. A value that int.Parse rejects leaves that
		// property unchanged, and reading continues with the next key. Unknown keys are ignored.
		foreach (var item in ParseParameterText(value))
		{
			try
			{
				if (item.Key == TextClusterParameter.ItemRequired)
				{
					this.Required = int.Parse(item.Value);
				}
				else if (item.Key == ItemWidth)
				{
					FreeDrawWidthValue = int.Parse(item.Value);
				}
				else if (item.Key == ItemColor)
				{
					FreeDrawColorValue = ColorToString(item.Value);
				}
				else if (item.Key == ItemEnableShortcut)
				{
					IsShortcutCameraFreeDraw = int.Parse(item.Value);
				}
				else if (item.Key == ItemPhotoDate)
				{
					string date = item.Value;
					// Only "1" and "2" set one of the two date flags. Any other text clears both.
					if (date == "1")
					{
						PhotoDateFreeDrawValue = 1;
						PhotoDateFreeDrawValue2 = 0;
					}
					else if (date == "2")
					{
						PhotoDateFreeDrawValue = 0;
						PhotoDateFreeDrawValue2 = 1;
					}
					else
					{
						PhotoDateFreeDrawValue = 0;
						PhotoDateFreeDrawValue2 = 0;
					}
				}
				else if (item.Key == ItemAutoStartCamera)
				{
					IsAutoStartCameraFreeDraw = int.Parse(item.Value);
				}
				else if (item.Key == ItemPickView)
				{
					PickViewValue = int.Parse(item.Value);
				}
				else if (item.Key == ItemMinimumEditTop)
				{
					MinimumEditTop = int.Parse(item.Value);
				}
				else if (item.Key == ItemMinimumEditSize)
				{
					MinimumEditSize = item.Value;
				}
				else if (item.Key == ItemInternalImageFormat)
				{
					// Only the exact text "png" selects PNG. Anything else, including an empty
					// value, selects JPEG.
					if (item.Value == "png")
					{
						this.ImageFormatPng = 1;
						this.ImageFormatJpeg = 0;
					}
					else
					{
						this.ImageFormatPng = 0;
						this.ImageFormatJpeg = 1;
					}
				}
				else if (item.Key == ItemIsOriginal)
				{
					// Mode numbers other than 0, 1 and 2 leave the three flags as they were.
					// Setting ImageSizeMode2 true runs its setter, which may switch on the 1280
					// preset if no preset is on yet.
					var ImageSizeMode = int.Parse(item.Value);
					if (ImageSizeMode == 0)
					{
						this.ImageSizeMode0 = true;
						this.ImageSizeMode1 = false;
						this.ImageSizeMode2 = false;
					}
					else if (ImageSizeMode == 1)
					{
						this.ImageSizeMode0 = false;
						this.ImageSizeMode1 = true;
						this.ImageSizeMode2 = false;
					}
					else if (ImageSizeMode == 2)
					{
						this.ImageSizeMode0 = false;
						this.ImageSizeMode1 = false;
						this.ImageSizeMode2 = true;
					}
				}
				else if (item.Key == ItemIsOriginalWhole)
				{
					var ImageSizeModeWhole = int.Parse(item.Value);
					if (ImageSizeModeWhole == 0)
					{
						this.ImageSizeModeWhole0 = true;
						this.ImageSizeModeWhole1 = false;
						this.ImageSizeModeWhole2 = false;
					}
					else if (ImageSizeModeWhole == 1)
					{
						this.ImageSizeModeWhole0 = false;
						this.ImageSizeModeWhole1 = true;
						this.ImageSizeModeWhole2 = false;
					}
					else if (ImageSizeModeWhole == 2)
					{
						this.ImageSizeModeWhole0 = false;
						this.ImageSizeModeWhole1 = false;
						this.ImageSizeModeWhole2 = true;
					}
				}
				else if (item.Key == ItemURLToOpen)
				{
					URLValue = item.Value;
				}
			}
			catch
			{
			}
		}
		// This runs after all keys are read, so only the presence of a mode key decides the group.
		// With no mode flag set, IsFreeDrawDefault goes through 0 to 1, and the second assignment
		// copies the area sizes from _topValue.
		this.IsFreeDrawDefault = 0;
		if (this.ImageSizeMode0 == false && this.ImageSizeMode1 == false && this.ImageSizeMode2 == false)
		{
			this.IsFreeDrawDefault = 1;
		}
		this.IsFreeDrawDefaultWhole = 0;
		if (this.ImageSizeModeWhole0 == false && this.ImageSizeModeWhole1 == false && this.ImageSizeModeWhole2 == false)
		{
			this.IsFreeDrawDefaultWhole = 1;
		}

		// Both custom sizes are reset to 800 here, which also replaces any custom size just copied
		// from _topValue. The text is then parsed a second time to look up the size keys. These
		// lines are outside the try, so a size value that isn't a number throws out of
		// ParseParameter.
		ImageCustomSize = 800;
		ImageCustomSizeWhole = 800;
		var strParamDic = ParseParameterText(value);
		if (this.ImageSizeMode2)
		{ // カスタム利用
			string imageSize = string.Empty;
			if (strParamDic.TryGetValue(ItemImageSize, out imageSize))
			{

				// A size equal to a preset turns that preset on and puts the custom size back to
				// 800. For example, 640 sets ImageSize1. Any other number, such as 1000, sets
				// ImageSize3 and keeps 1000 as ImageCustomSize.
				this.ImageCustomSize = int.Parse(imageSize);
				this.ImageSize0 = false;
				this.ImageSize1 = false;
				this.ImageSize2 = false;
				this.ImageSize3 = false;
				if (this.ImageCustomSize == 1280)
				{
					this.ImageSize0 = true;
					this.ImageCustomSize = 800;
				}
				else if (this.ImageCustomSize == 640)
				{
					this.ImageSize1 = true;
					this.ImageCustomSize = 800;
				}
				else if (this.ImageCustomSize == 320)
				{
					this.ImageSize2 = true;
					this.ImageCustomSize = 800;
				}
				else
				{
					this.ImageSize3 = true;
				}
			}
		}
		if (this.ImageSizeModeWhole2)
		{ // カスタム利用
			string imageSizeWhole = string.Empty;
			if (strParamDic.TryGetValue(ItemWholeImageSize, out imageSizeWhole))
			{

				// Same mapping for the whole image. For example, WholeImageSize 320 sets
				// ImageSizeWhole2 and puts ImageCustomSizeWhole back to 800.
				this.ImageCustomSizeWhole = int.Parse(imageSizeWhole);
				this.ImageSizeWhole0 = false;
				this.ImageSizeWhole1 = false;
				this.ImageSizeWhole2 = false;
				this.ImageSizeWhole3 = false;
				if (this.ImageCustomSizeWhole == 1280)
				{
					this.ImageSizeWhole0 = true;
					this.ImageCustomSizeWhole = 800;
				}
				else if (this.ImageCustomSizeWhole == 640)
				{
					this.ImageSizeWhole1 = true;
					this.ImageCustomSizeWhole = 800;
				}
				else if (this.ImageCustomSizeWhole == 320)
				{
					this.ImageSizeWhole2 = true;
					this.ImageCustomSizeWhole = 800;
				}
				else
				{
					this.ImageSizeWhole3 = true;
				}
			}
		}
	}

	/// <summary>
	/// Each read rebuilds the text and may set MinimumEditTop as a side effect. Each write parses
	/// onto the current values. Keys missing from the text keep what was there, except the two
	/// default flags and the two custom sizes, which ParseParameter always recomputes.
	/// </summary>
	public override string ParameterText
	{
		set
		{
			ParseParameter(value);
		}
		get
		{
			return MakeParameterText(GetParametersArray());
		}
	}

	public FreeDrawClusterParameter(string inputParameter)
	{
		// Empty text gives a full set of defaults: the area group uses the original size
		// (ImageSizeMode0) and the whole group the thumbnail (ImageSizeModeWhole1). Setting
		// IsFreeDrawDefault to 1 here copies _topValue before anything fills it. The lines that
		// follow then set the flags and the 800 size explicitly.
		if (inputParameter == "")
		{
			Required                   = 0;
			MinimumEditSize            = "0";
			MinimumEditTop             = 1;
			FreeDrawWidthValue         = 8;
			FreeDrawColorValue         = "Black";
			IsShortcutCameraFreeDraw   = 0;
			IsFreeDrawDefault          = 1;
			ImageSizeMode0             = true;
			ImageSize0                 = false;
			ImageSize1                 = false;
			ImageSize2                 = false;
			ImageSize3                 = false;
			ImageCustomSize            = 800;
			PhotoDateFreeDrawValue     = 0;
			PhotoDateFreeDrawValue2    = 0;
			IsAutoStartCameraFreeDraw  = 0;
			PickViewValue              = 1;

			IsFreeDrawDefaultWhole           = 1;
			ImageSizeModeWhole1              = true;
			ImageSizeWhole0                  = false;
			ImageSizeWhole1                  = false;
			ImageSizeWhole2                  = false;
			ImageSizeWhole3                  = false;
			ImageCustomSizeWhole             = 800;


			ImageFormatPng             = 0;
			ImageFormatJpeg            = 1;
		}
		else
		{
			// Non-empty text first sets only these fallbacks and then parses. Width, colour,
			// shortcut and the date flags stay at 0 or null when their keys are absent.
			MinimumEditSize            = "0";
			MinimumEditTop             = 1;
			IsAutoStartCameraFreeDraw  = 0;
			PickViewValue              = 1;
			ImageFormatPng             = 0;
			ImageFormatJpeg            = 1;
			ParseParameter(inputParameter);
		}
	}
	public override ClusterType ClusterType
	{
		get { return ClusterType.FreeDraw; }
	}
}
