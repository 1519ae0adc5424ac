/*
 * Holds the settings of one duration entry field and converts them to and from a key=value
 * settings text. The constructor and the ParameterText setter both split the text with
 * ClusterParameter.ParseParameterText and copy each recognised key into a property, silently
 * skipping keys or values they cannot read. The constructor fills defaults first, while the setter
 * keeps the current value of any key the text lacks. The ParameterText getter validates before it
 * builds the text: it normalises decimal places through restric, limits digit counts, requires
 * non-negative values and checks the allowed range against the maximum, returning the text "false"
 * when a check fails. The maximum and each allowed bound are either a literal value or a reference
 * cluster, chosen by the Check… flags, and only the chosen one is written; reading the getter can
 * itself change the object.
 */
using System;

namespace LibConMas.ImageDb
{
	/// <summary>
	/// 時間入力欄属性
	/// </summary>
	public class NumberHoursClusterParameter : ClusterParameter
	{
		/// <summary>
		/// These key names are matched exactly and case-sensitively by both parsers and written
		/// back by the getter, so renaming one stops saved settings text from being read under that
		/// key.
		/// </summary>
		public static readonly string ItemRequired = "Required";
		public static readonly string ItemInputType = "InputType";
		public static readonly string ItemMaximum = "Maximum";
		public static readonly string ItemMaxCluster = "MaxCluster";
		public static readonly string ItemDecimal = "Decimal";
		public static readonly string ItemTruncateZeroMode = "TruncateZeroMode";
		public static readonly string ItemTimeformat = "TimeFormat";
		public static readonly string ItemTimeUnit = "TimeUnit";
		public static readonly string ItemSuffix = "Suffix";
		public static readonly string ItemAlign = "Align";
		public static readonly string ItemVerticalAlignment = "VerticalAlignment";
		public static readonly string ItemFont = "Font";
		public static readonly string ItemFontSize = "FontSize";
		public static readonly string ItemDefaultFontSize = "DefaultFontSize";
		public static readonly string ItemWeight = "Weight";
		public static readonly string ItemColor = "Color";
		public static readonly string ItemEnableAutoFontSize = "EnableAutoFontSize";
		public static readonly string ItemLocked = "Locked";
		public static readonly string ItemAllowMinBackgroundColor = "AllowMinBackgroundColor";
		public static readonly string ItemAllowMinFontColor = "AllowMinFontColor";
		public static readonly string ItemAllowMinFontName = "AllowMinFontName";
		public static readonly string ItemAllowMinFontSize = "AllowMinFontSize";
		public static readonly string ItemAllowMinFontWeight = "AllowMinFontWeight";
		public static readonly string ItemAllowMinInvalidMessage = "AllowMinInvalidMessage";
		public static readonly string ItemAllowMinValue = "AllowMinValue";
		public static readonly string ItemAllowMinCluster = "AllowMinCluster";
		public static readonly string ItemAllowMinCanUse = "AllowMinCanUse";
		public static readonly string ItemAllowMaxBackgroundColor = "AllowMaxBackgroundColor";
		public static readonly string ItemAllowMaxFontColor = "AllowMaxFontColor";
		public static readonly string ItemAllowMaxFontName = "AllowMaxFontName";
		public static readonly string ItemAllowMaxFontSize = "AllowMaxFontSize";
		public static readonly string ItemAllowMaxFontWeight = "AllowMaxFontWeight";
		public static readonly string ItemAllowMaxInvalidMessage = "AllowMaxInvalidMessage";
		public static readonly string ItemAllowMaxValue = "AllowMaxValue";
		public static readonly string ItemAllowMaxCluster = "AllowMaxCluster";
		public static readonly string ItemAllowMaxCanUse = "AllowMaxCanUse";

		/// <summary>
		/// 数値/書式指定区分
		/// </summary>
		public enum NumberHoursType
		{
			/// <summary>
			/// The member names double as stored text: the parsers accept only "Numerical" or
			/// "Formatted" and the getter writes the same literals, so renaming a member breaks
			/// both directions.
			/// </summary>
			Numerical,  // 数値
			Formatted   // 書式指定
		}

		/// <summary>
		/// 時間単位
		/// </summary>
		public enum TimeUnit
		{
			/// <summary>
			/// As with NumberHoursType, "Hour" and "Minute" are the exact texts read and written
			/// for the TimeUnit key; the getter writes TimeUnit only for formatted fields.
			/// </summary>
			Hour,   // 時
			Minute  // 分
		}

		// 連携UPするかどうか
		public string LockedValue;

		// 言語
        LanguageFile La = new LanguageFile();

		// クラスター制限機能
		ClusterRestriction restric = new ClusterRestriction();

        /// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="inputParameter">入力欄属性</param>
		public NumberHoursClusterParameter(string inputParameter)
		{
			// 入力欄属性の初期値を設定
			this.EnableAutoFontSize = 1;
			this.Required = 0;
			// The default maximum "999" equals the default allowed maximum "999", so switching the
			// upper bound on without giving a value still passes the getter's rule that the
			// maximum may not be below it (999 < 999 is false).
			this.NumberHoursMaximumValue = "999";
			this.NumberHoursDecimalValue = 0;
			this.TruncateZeroMode = 0;
			this.MaxCluster = "";
			this.CheckMaxCluster = 0;
			this.NumberHoursTimeFormatValue = La.TxtNumberHoursFormat1;
			this.NumberHoursSuffixValue = "";
			this.NumberHoursAlignValue = "Left";
			this.NumberHoursFontValue = "Arial";
			this.NumberHoursVerticalAlignValue = "";
			this.NumberHoursFontSizeValue = 30;
			this.NumberHoursWeightValue = "Normal";
			this.NumberHoursColorValue = "Black";
			this.NumberHoursTypeValue = NumberHoursType.Numerical;
			this.NumberHoursTimeUnitValue = TimeUnit.Hour;
			this.NHUseAllowMinValue = 0;
			this.NHUseAllowMaxValue = 0;
			this.NHAllowMinValue = "0";
			this.NHAllowMaxValue = "999";
			this.AllowMinCluster = "";
			this.AllowMaxCluster = "";
			this.CheckAllowMaxCluster = 0;
			this.CheckAllowMinCluster = 0;
			this.NHBackAllowMinValue = "White";
			this.NHFontAllowMinValue = "Arial";
			this.NHSizeAllowMinValue = 30;
			this.NHWeightAllowMinValue = "Normal";
			this.NHColorAllowMinValue = "Black";
			this.NHMessageAllowMinValue = 0;
			this.NHBackAllowMaxValue = "White";
			this.NHFontAllowMaxValue = "Arial";
			this.NHSizeAllowMaxValue = 30;
			this.NHWeightAllowMaxValue = "Normal";
			this.NHColorAllowMaxValue = "Black";
			this.NHMessageAllowMaxValue = 0;
			this.LockedValue = "";

			// パラメータをパースする
			foreach (var kv in base.ParseParameterText(inputParameter))
			{
				// Each key is parsed inside its own try, and the empty catch below swallows any
				// failure, so a value such as FontSize=abc leaves that property at its default of
				// 30 and the loop goes on; keys matching no branch are ignored.
				try
				{
					if (kv.Key == ItemRequired)
					{
						this.Required = int.Parse(kv.Value);
					}
					else if (kv.Key == ItemInputType)
					{
						// Enum.Parse alone would also accept numeric text such as "1" or any other
						// integer, giving a value outside the two members; the explicit check
						// throws instead, and the catch turns that into keeping the current type.
						if (kv.Value != "Numerical" && kv.Value != "Formatted")
						{
							throw new FormatException(ItemInputType);
						}
						this.NumberHoursTypeValue = (NumberHoursType)Enum.Parse(typeof(NumberHoursType), kv.Value);
					}
					else if (kv.Key == ItemTimeUnit)
					{
						if (kv.Value != "Hour" && kv.Value != "Minute")
						{
							throw new FormatException(ItemTimeUnit);
						}
						this.NumberHoursTimeUnitValue = (TimeUnit)Enum.Parse(typeof(TimeUnit), kv.Value);
					}
					else if (kv.Key == ItemMaximum)
					{
						// Maximum and MaxCluster both keep their values, but whichever key is read
						// last sets CheckMaxCluster, and that flag alone decides which one the
						// getter writes.
						this.NumberHoursMaximumValue = kv.Value;
						this.CheckMaxCluster = 0;
					}
					else if (kv.Key == ItemMaxCluster)
					{
						this.MaxCluster = kv.Value;
						this.CheckMaxCluster = 1;
					}
					else if (kv.Key == ItemDecimal)
					{
						// The decimal count is not range-checked here; the getter passes it to
						// restric.NumericMax before building the text.
						this.NumberHoursDecimalValue = int.Parse(kv.Value);
					}
					else if (kv.Key == ItemTruncateZeroMode)
					{
						this.TruncateZeroMode = int.Parse(kv.Value);
					}
					else if (kv.Key == ItemTimeformat)
					{
						if (kv.Value == "時/分")
						{
							// データベースに時と分を入れ替えて保存されていても表記は"時間/分"になるように変更
							this.NumberHoursTimeFormatValue = "時間/分";
						}
						else
						{
							this.NumberHoursTimeFormatValue = kv.Value;
						}
					}
					else if (kv.Key == ItemSuffix)
					{
						this.NumberHoursSuffixValue = kv.Value;
					}
					else if (kv.Key == ItemAlign)
					{
						this.NumberHoursAlignValue = kv.Value;
					}
					else if (kv.Key == ItemVerticalAlignment)
					{
						// Stored alignment is a digit: "0" is Top, "1" Center, "2" Bottom; any
						// other text, including empty, means no vertical alignment, and the getter
						// maps the names back to the same digits.
						if (kv.Value == "0")
						{
							this.NumberHoursVerticalAlignValue = "Top";
						}
						else if (kv.Value == "2")
						{
							this.NumberHoursVerticalAlignValue = "Bottom";
						}
						else if (kv.Value == "1")
						{
							this.NumberHoursVerticalAlignValue = "Center";
						}
						else
						{
							this.NumberHoursVerticalAlignValue = "";
						}
					}
					else if (kv.Key == ItemFont)
					{
						this.NumberHoursFontValue = kv.Value;
					}
					else if (kv.Key == ItemFontSize)
					{
						this.NumberHoursFontSizeValue = int.Parse(kv.Value);
					}
					else if (kv.Key == ItemWeight)
					{
						this.NumberHoursWeightValue = kv.Value;
					}
					else if (kv.Key == ItemColor)
					{
						this.NumberHoursColorValue = base.ColorToString(kv.Value);
					}
					else if (kv.Key == ItemEnableAutoFontSize)
					{
						this.EnableAutoFontSize = int.Parse(kv.Value);
					}
					else if (kv.Key == ItemLocked)
					{
						this.LockedValue = kv.Value;
					}
					// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
					// 入力可能範囲設定を修正
					// 入力可能時間下限値設定
					else if (kv.Key == ItemAllowMinValue)
					{
						// A literal lower bound switches the bound on and selects literal mode;
						// because AllowMinCanUse also writes NHUseAllowMinValue, whichever of
						// these keys comes last in the text decides whether the bound is used.
						this.NHAllowMinValue = kv.Value;
						this.CheckAllowMinCluster = 0;
						this.NHUseAllowMinValue = 1;

					}
					// 入力可能時間下限値クラスター設定
					else if (kv.Key == ItemAllowMinCluster)
					{
						this.AllowMinCluster = kv.Value;
						this.CheckAllowMinCluster = 1;
						this.NHUseAllowMinValue = 1;

					}
					// 「入力可能時間下限値」の表示/非表示
					else if (kv.Key == ItemAllowMinCanUse)
					{
						// Taken as given, not limited to 0 or 1: the getter's checks test for
						// exactly 1 and the clearing of unused settings tests for exactly 0, so a
						// value such as 2 runs neither.
						this.NHUseAllowMinValue = int.Parse(kv.Value);

					}
					// 入力可能時間下限値背景色
					else if (kv.Key == ItemAllowMinBackgroundColor)
					{
						this.NHBackAllowMinValue = base.ColorToString(kv.Value);

					}
					// 入力可能時間下限値フォント名
					else if (kv.Key == ItemAllowMinFontName)
					{
						this.NHFontAllowMinValue = kv.Value;

					}
					// 入力可能時間下限値フォントサイズ
					else if (kv.Key == ItemAllowMinFontSize)
					{
						this.NHSizeAllowMinValue = int.Parse(kv.Value);

					}
					// 入力可能時間下限値フォントの太さ
					else if (kv.Key == ItemAllowMinFontWeight)
					{
						this.NHWeightAllowMinValue = kv.Value;

					}
					// 入力可能時間下限値フォントの色
					else if (kv.Key == ItemAllowMinFontColor)
					{
						this.NHColorAllowMinValue = base.ColorToString(kv.Value);

					}
					// 入力可能時間下限値ポップアップメッセージ
					else if (kv.Key == ItemAllowMinInvalidMessage)
					{
						// Accepts either the texts "True"/"False" or a number; the getter always
						// writes the number form, so both spellings read back as 1 or 0.
						if (kv.Value == "False")
						{
							this.NHMessageAllowMinValue = 0;
						}
						else if (kv.Value == "True")
						{
							this.NHMessageAllowMinValue = 1;
						}
						else
						{
							// Text that is neither boolean nor an integer gives 0 here instead of
							// reaching the outer catch, so an unreadable value turns the message
							// off.
							try
							{
								this.NHMessageAllowMinValue = int.Parse(kv.Value);
							}
							catch
							{
								this.NHMessageAllowMinValue = 0;
							}
						}
					}
					// 入力可能時間上限値設定
					else if (kv.Key == ItemAllowMaxValue)
					{
						// Mirrors the lower-bound handling: a literal upper bound or a cluster
						// reference each switch the bound on, and the last of AllowMaxValue,
						// AllowMaxCluster and AllowMaxCanUse read decides NHUseAllowMaxValue.
						this.NHAllowMaxValue = kv.Value;
						this.CheckAllowMaxCluster = 0;
						this.NHUseAllowMaxValue = 1;

					}
					// 入力可能時間上限値
					else if (kv.Key == ItemAllowMaxCluster)
					{
						this.AllowMaxCluster = kv.Value;
						this.CheckAllowMaxCluster = 1;
						this.NHUseAllowMaxValue = 1;

					}
					// 「入力可能時間上限値」の表示/非表示
					else if (kv.Key == ItemAllowMaxCanUse)
					{
						this.NHUseAllowMaxValue = int.Parse(kv.Value);

					}
					// 入力可能時間上限値背景色
					else if (kv.Key == ItemAllowMaxBackgroundColor)
					{
						this.NHBackAllowMaxValue = base.ColorToString(kv.Value);

					}
					// 入力可能時間上限値フォント名
					else if (kv.Key == ItemAllowMaxFontName)
					{
						this.NHFontAllowMaxValue = kv.Value;

					}
					// 入力可能時間上限値フォントサイズ
					else if (kv.Key == ItemAllowMaxFontSize)
					{
						this.NHSizeAllowMaxValue = int.Parse(kv.Value);

					}
					// 入力可能時間上限値フォントの太さ
					else if (kv.Key == ItemAllowMaxFontWeight)
					{
						this.NHWeightAllowMaxValue = kv.Value;

					}
					// 入力可能時間上限値フォントの色
					else if (kv.Key == ItemAllowMaxFontColor)
					{
						this.NHColorAllowMaxValue = base.ColorToString(kv.Value);

					}
					// 入力可能時間上限値ポップアップメッセージ
					else if (kv.Key == ItemAllowMaxInvalidMessage)
					{
						if (kv.Value == "False")
						{
							this.NHMessageAllowMaxValue = 0;
						}
						else if (kv.Value == "True")
						{
							this.NHMessageAllowMaxValue = 1;
						}
						else
						{
							try
							{
								this.NHMessageAllowMaxValue = int.Parse(kv.Value);
							}
							catch
							{
								this.NHMessageAllowMaxValue = 0;
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// 最大値の値
		/// </summary>
		public string NumberHoursMaximumValue { get; set; }

		/// <summary>
		/// 最大値のクラスタ参照
		/// </summary>
		public string MaxCluster { get; set; }

		/// <summary>
		/// 最大値にクラスタを使うかどうか
		/// </summary>
		public int CheckMaxCluster { get; set; }

		/// <summary>
		/// 小数点以下桁数
		/// </summary>
		public int NumberHoursDecimalValue { get; set; }

		/// <summary>
		/// 末尾の0が無い場合の補正入力区分
		/// </summary>
		public int TruncateZeroMode { get; set; }

		/// <summary>
		/// 書式
		/// </summary>
		public string NumberHoursTimeFormatValue { get; set; }

		/// <summary>
		/// 単位
		/// </summary>
		public string NumberHoursSuffixValue { get; set; }

		/// <summary>
		/// 横方向位置
		/// </summary>
		public string NumberHoursAlignValue { get; set; }

		/// <summary>
		/// 縦方向位置
		/// </summary>
		public string NumberHoursVerticalAlignValue { get; set; }

		/// <summary>
		/// フォントの指定
		/// </summary>
		public string NumberHoursFontValue { get; set; }

		/// <summary>
		/// フォントサイズの指定
		/// </summary>
		public int NumberHoursFontSizeValue { get; set; }

		/// <summary>
		/// フォントの太さの指定
		/// </summary>
		public string NumberHoursWeightValue { get; set; }

		/// <summary>
		/// フォントの色の指定
		/// </summary>
		public string NumberHoursColorValue { get; set; }

		/// <summary>
		/// フォントサイズを自動フィットさせるように指定されたか
		/// </summary>
		public int EnableAutoFontSize { get; set; }

		/// <summary>
		/// 数値/書式指定区分
		/// </summary>
		public NumberHoursType NumberHoursTypeValue { get; set; }

		/// <summary>
		/// 時間単位
		/// </summary>
		public TimeUnit NumberHoursTimeUnitValue { get; set; }

		// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
		// 入力可能範囲設定を修正

		// 入力可能時間下限値が使用可能かどうか
		public int NHUseAllowMinValue { get; set; }

		// 入力可能時間下限値
		public string NHAllowMinValue { get; set; }

		// 入力可能時間下限値クラスター
		public string AllowMinCluster { get; set; }

		// 入力可能時間下限値クラスター使用
		public int CheckAllowMinCluster { get; set; }

		// 入力可能時間下限値時刻表示フォーマット　背景色
		public string NHBackAllowMinValue { get; set; }

		// 入力可能時間下限値時刻表示フォーマット　フォント名
		public string NHFontAllowMinValue { get; set; }

		// 入力可能時間下限値時刻表示フォーマット　フォントサイズ
		public int NHSizeAllowMinValue { get; set; }

		// 入力可能時間下限値時刻表示フォーマット　フォントウェイト
		public string NHWeightAllowMinValue { get; set; }

		// 入力可能値Min 表示フォントカラー
		public string NHColorAllowMinValue { get; set; }

		// 入力可能時間下限値時刻表示フォーマット　ポップアップメッセージ
		public int NHMessageAllowMinValue { get; set; }

		// 「入力可能時間上限値」が使用可能かどうか
		public int NHUseAllowMaxValue { get; set; }

		// 入力可能時間上限値
		public string NHAllowMaxValue { get; set; }

		// 入力可能時間上限値クラスター
		public string AllowMaxCluster { get; set; }

		// 入力可能時間上限値クラスター使用
		public int CheckAllowMaxCluster { get; set; }

		// 入力可能時間上限値時刻表示フォーマット　背景色
		public string NHBackAllowMaxValue { get; set; }

		// 入力可能時間上限値時刻表示フォーマット　フォント名
		public string NHFontAllowMaxValue { get; set; }

		// 入力可能時間上限値時刻表示フォーマット　フォントサイズ
		public int NHSizeAllowMaxValue { get; set; }

		// 入力可能時間上限値時刻表示フォーマット　フォントウェイト
		public string NHWeightAllowMaxValue { get; set; }

		// 入力可能値Max 表示フォントカラー
		public string NHColorAllowMaxValue { get; set; }

		// 入力可能時間上限値時刻表示フォーマット　ポップアップメッセージ
		public int NHMessageAllowMaxValue { get; set; }

		/// <summary>
		/// 数値かどうか
		/// </summary>
		public bool IsNumerical
		{
			// Assigning false does nothing; the type changes only when true is assigned to this
			// property or to IsFormatted.
			get { return this.NumberHoursTypeValue == NumberHoursType.Numerical; }
			set { if (value) this.NumberHoursTypeValue = NumberHoursType.Numerical; }
		}

		/// <summary>
		/// 書式指定かどうか
		/// </summary>
		public bool IsFormatted
		{
			get { return this.NumberHoursTypeValue == NumberHoursType.Formatted; }
			set { if (value) this.NumberHoursTypeValue = NumberHoursType.Formatted; }
		}

		/// <summary>
		/// 時単位かどうか
		/// </summary>
		public bool IsHour
		{
			// Works like IsNumerical: only assigning true here or to IsMinute changes the unit.
			get { return this.NumberHoursTimeUnitValue == TimeUnit.Hour; }
			set { if (value) this.NumberHoursTimeUnitValue = TimeUnit.Hour; }
		}

		/// <summary>
		/// 分単位かどうか
		/// </summary>
		public bool IsMinute
		{
			get { return this.NumberHoursTimeUnitValue == TimeUnit.Minute; }
			set { if (value) this.NumberHoursTimeUnitValue = TimeUnit.Minute; }
		}

		/// <summary>
		/// クラスターの種別
		/// </summary>
		public override ClusterType ClusterType
		{
			get { return global::LibConMas.ImageDb.ClusterType.NumberHours; }
		}

		/// <summary>
		/// 入力欄属性
		/// </summary>
		public override string ParameterText
		{
			// Getter
			get
			{
				// 入力不要の項目は空で保存する

				string MaximumValue = this.NumberHoursMaximumValue;
				// Only the source named by CheckMaxCluster is written: in cluster mode the local
				// literal maximum is blanked, otherwise the cluster reference, and a blank maximum
				// also skips every maximum check below.
				string MaxClusterValue = this.MaxCluster;
				if (this.CheckMaxCluster == 1)
				{
					// 参照クラスターを使用のとき
					MaximumValue = "";
				}
				else
				{
					// 参照クラスターを使用しないとき
					MaxClusterValue = "";
				}

				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
				// 入力可能範囲設定を修正
				string NHAMaxlowValue = this.NHAllowMaxValue;
				string AMaxclusterValueV = this.AllowMaxCluster;
				// Same choice for the allowed maximum; a blank NHAMaxlowValue later skips every
				// check that uses it, so cluster-based bounds are not range-checked here.
				if (this.CheckAllowMaxCluster == 1)
				{
					// 参照クラスターを使用のとき
					NHAMaxlowValue = "";
				}
				else
				{
					// 参照クラスターを使用しないとき
					AMaxclusterValueV = "";
				}
				string NHAMinlowValue = this.NHAllowMinValue;
				string AMinclusterValueV = this.AllowMinCluster;
				// Same choice for the allowed minimum, made only in the local copies; the
				// properties keep both the value and the cluster reference.
				if (this.CheckAllowMinCluster == 1)
				{
					// 参照クラスターを使用のとき
					NHAMinlowValue = "";
				}
				else
				{
					// 参照クラスターを使用しないとき
					AMinclusterValueV = "";
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
				
				// 小数点以下桁数
				if (!restric.NumericMax(this.NumberHoursDecimalValue))
				{

					// Failure is reported by returning the literal text "false" in place of
					// settings text, with no message box shown by this line; callers must test for
					// it before storing the result.
					return "false";
				}
				// The stored maximum is replaced by the text restric.DecimalPlaces returns for the
				// current decimal count, so reading ParameterText changes NumberHoursMaximumValue;
				// double.Parse throws out of the getter if the maximum text is not a number.
				if (!string.IsNullOrEmpty(MaximumValue))
				{
					this.NumberHoursMaximumValue = restric.DecimalPlaces(this.NumberHoursDecimalValue, double.Parse(this.NumberHoursMaximumValue), La.LblMax);

					// 整数部の桁数を制限（pinの最大値+小数点以下桁数の数値が15文字を超えた場合、エラーとする）
					if (this.NumberHoursMaximumValue.Split('.')[0].Replace("-", "").Length + this.NumberHoursDecimalValue > 15)
					{
						// Digit-limit example: "-12.50" with 2 decimals counts "-12" without the
						// sign, 2 + 2 = 4, and passes, while a 14-digit integer part with 2
						// decimals gives 16 and shows this message.
						System.Windows.Forms.MessageBox.Show(string.Format("[" + La.LblMax + "]" + "\n\n" + La.NumCheckMessage13),
								La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
				// 入力可能範囲設定を修正
				if (this.NHUseAllowMaxValue == 1 && !string.IsNullOrEmpty(NHAMaxlowValue))
				{
					// Checked only when the upper bound is on and in literal mode; as with the
					// maximum, the property is overwritten by the DecimalPlaces result before the
					// 15-digit test.
					this.NHAllowMaxValue = restric.DecimalPlaces(this.NumberHoursDecimalValue, double.Parse(this.NHAllowMaxValue), La.LblAllowMaxValue);

					// 整数部の桁数を制限（pinの最大値+小数点以下桁数の数値が15文字を超えた場合、エラーとする）
					if (this.NHAllowMaxValue.Split('.')[0].Replace("-", "").Length + this.NumberHoursDecimalValue > 15)
					{
						System.Windows.Forms.MessageBox.Show(string.Format("[" + La.LblAllowMaxValue + "]" + "\n\n" + La.NumCheckMessage13),
								La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				if (this.NHUseAllowMinValue == 1 && !string.IsNullOrEmpty(NHAMinlowValue))
				{
					// Same rounding and 15-digit limit for the lower bound, under the same
					// conditions.
					this.NHAllowMinValue = restric.DecimalPlaces(this.NumberHoursDecimalValue, double.Parse(this.NHAllowMinValue), La.LblAllowMinValue);

					// 整数部の桁数を制限（pinの最大値+小数点以下桁数の数値が15文字を超えた場合、エラーとする）
					if (this.NHAllowMinValue.Split('.')[0].Replace("-", "").Length + this.NumberHoursDecimalValue > 15)
					{
						System.Windows.Forms.MessageBox.Show(string.Format("[" + La.LblAllowMinValue + "]" + "\n\n" + La.NumCheckMessage13),
								La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
				// 数値チェック
				if (!string.IsNullOrEmpty(MaximumValue) && !restric.NumericMoreEqualZero(double.Parse(this.NumberHoursMaximumValue), La.LblMax))
				{
					// The maximum, then each used literal bound, must pass
					// restric.NumericMoreEqualZero; these lines return "false" on failure without
					// showing a message box themselves.
					return "false";
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
				// 入力可能範囲設定を修正
				if (this.NHUseAllowMaxValue == 1 && !string.IsNullOrEmpty(NHAMaxlowValue) && !restric.NumericMoreEqualZero(double.Parse(this.NHAllowMaxValue), La.LblAllowMaxValue))
				{
					return "false";
				}
				if (this.NHUseAllowMinValue == 1 && !string.IsNullOrEmpty(NHAMinlowValue) && !restric.NumericMoreEqualZero(double.Parse(this.NHAllowMinValue), La.LblAllowMinValue))
				{
					return "false";
				}
				// With both bounds on and literal, a lower bound above the upper fails: min 10
				// with max 5 gives 5 < 10 and returns "false"; equal bounds pass.
				if (this.NHUseAllowMinValue == 1 && this.NHUseAllowMaxValue == 1 && !string.IsNullOrEmpty(NHAMaxlowValue) && !string.IsNullOrEmpty(NHAMinlowValue))
				{
					// 入力可能範囲「 MIN > MAX」
					if (double.Parse(this.NHAllowMaxValue) < double.Parse(this.NHAllowMinValue))
					{
						System.Windows.Forms.MessageBox.Show(string.Format(this.La.ClusterMessage25),
							  this.La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				// A negative literal lower bound gets its own message, for example -1 gives -1 <
				// 0.
				if (this.NHUseAllowMinValue == 1 && !string.IsNullOrEmpty(NHAMinlowValue))
				{
					// 入力可能範囲「 Min値 < 0」
					if (double.Parse(this.NHAllowMinValue) < 0)
					{
						System.Windows.Forms.MessageBox.Show(string.Format(this.La.ClusterMessage26),
							  this.La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				// The allowed maximum may not exceed the field's maximum: maximum 999 with allowed
				// maximum 1000 fails, 999 with 999 passes; skipped when either is in cluster mode.
				if (this.NHUseAllowMaxValue == 1 && !string.IsNullOrEmpty(MaximumValue) && !string.IsNullOrEmpty(NHAMaxlowValue))
				{
					// 「 max値 < 入力可能時間上限値」
					if (double.Parse(this.NumberHoursMaximumValue) < double.Parse(this.NHAllowMaxValue))
					{
						System.Windows.Forms.MessageBox.Show(string.Format(this.La.ClusterMessage28),
							  this.La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				// Runs only when NHUseAllowMaxValue is exactly 0, comparing the lower bound with
				// the maximum instead: maximum 100 with lower bound 120 fails.
				if (this.NHUseAllowMinValue == 1 && this.NHUseAllowMaxValue == 0 && !string.IsNullOrEmpty(MaximumValue) && !string.IsNullOrEmpty(NHAMinlowValue))
				{
					// 「 max値 < 入力可能時間下限値」
					if (double.Parse(this.NumberHoursMaximumValue) < double.Parse(this.NHAllowMinValue))
					{
						System.Windows.Forms.MessageBox.Show(string.Format(this.La.ClusterMessage52),
							  this.La.ClusterMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						return "false";
					}
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
				// 990-007 20230222 色指定をなしにした場合、入力可能値を使用しているパラメータにString.Emptyではなく、
				// デフォルト値が入っていたための修正 ---------->
				string NHSizeAMinString;
				// The integer settings are turned into text so they can be written empty below,
				// which the int properties themselves cannot hold.
				string NHSizeAMString;
				int tmp;
				tmp = this.NHSizeAllowMinValue;
				NHSizeAMinString = tmp.ToString();
				tmp = this.NHMessageAllowMinValue;
				string NHMessageAMinString = tmp.ToString();
				tmp = this.NHSizeAllowMaxValue;
				NHSizeAMString = tmp.ToString();
				tmp = this.NHMessageAllowMaxValue;
				string NHMessageAMString = tmp.ToString();
				string NHBackAMinString = this.NHBackAllowMinValue;
				string NHFontAMinString = this.NHFontAllowMinValue;
				string NHWeightAMinString = this.NHWeightAllowMinValue;
				string NHColorAMinString = this.NHColorAllowMinValue;
				string NHBackAMString = this.NHBackAllowMaxValue;
				string NHFontAMString = this.NHFontAllowMaxValue;
				string NHWeightAMString = this.NHWeightAllowMaxValue;
				string NHColorAMString = this.NHColorAllowMaxValue;
				// With the lower bound off, its value, cluster and display settings are written
				// empty. All of these are local copies, so the properties on the object keep
				// their values if the bound is switched on afterwards.
				if (NHUseAllowMinValue == 0)
				{
					NHAMinlowValue = "";
					AMinclusterValueV = "";
					NHSizeAMinString = "";
					NHMessageAMinString = "";
					NHBackAMinString = "";
					NHFontAMinString = "";
					NHWeightAMinString = "";
					NHColorAMinString = "";
				}
				// Same for the upper bound, again using local copies only.
				if (NHUseAllowMaxValue == 0)
				{
					NHAMaxlowValue = "";
					AMaxclusterValueV = "";
					NHSizeAMString = "";
					NHMessageAMString = "";
					NHBackAMString = "";
					NHFontAMString = "";
					NHWeightAMString = "";
					NHColorAMString = "";
				}

				// 990-007 20230222 色指定をなしにした場合、入力可能値を使用しているパラメータにString.Emptyではなく、
				//	デフォルト値が入っていたための修正 ----------<
				// Grand Danger以降修正対応　----------<
				string verticalAlign = "";
				// Grand Level以降修正対応 ---------->
				if (NumberHoursVerticalAlignValue == "Top")
				{
					// Inverse of the parsers' digit mapping; an empty or unknown alignment name
					// writes an empty value.
					verticalAlign = "0";
				}
				else if (NumberHoursVerticalAlignValue == "Center")
				{
					verticalAlign = "1";
				}
				else if (NumberHoursVerticalAlignValue == "Bottom")
				{
					verticalAlign = "2";
				}
				// Grand Level以降修正対応 ----------<
				if (this.NumberHoursTypeValue == NumberHoursType.Numerical)
				{
					// 数値入力の場合
					return MakeParameterText(
						ItemRequired, this.Required,
						ItemInputType, "Numerical",
						ItemMaximum, MaximumValue,
						ItemMaxCluster, MaxClusterValue,
						ItemDecimal, this.NumberHoursDecimalValue,
						ItemTruncateZeroMode, this.TruncateZeroMode,
						ItemSuffix, this.NumberHoursSuffixValue,
						ItemAlign, this.NumberHoursAlignValue,
						ItemVerticalAlignment, verticalAlign,
						// Grand Dnager以降対応 ---------->
						ItemFont, this.NumberHoursFontValue,
						ItemFontSize, this.NumberHoursFontSizeValue,
						ItemDefaultFontSize, this.NumberHoursFontSizeValue,
						ItemWeight, this.NumberHoursWeightValue,
						ItemColor, this.NumberHoursColorValue,
						// フォント自動調整機能対応
						ItemEnableAutoFontSize, this.EnableAutoFontSize,
						ItemLocked,this.LockedValue,
						// Grand Dnager以降修正対応 ----------<
						// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
						ItemAllowMinCanUse, this.NHUseAllowMinValue,
						ItemAllowMinValue, NHAMinlowValue,
						ItemAllowMinCluster, AMinclusterValueV,
						ItemAllowMinBackgroundColor, NHBackAMinString,
						ItemAllowMinFontName, NHFontAMinString,
						ItemAllowMinFontSize, NHSizeAMinString,
						ItemAllowMinFontWeight, NHWeightAMinString,
						ItemAllowMinFontColor, NHColorAMinString,
						ItemAllowMinInvalidMessage, NHMessageAMinString,
						ItemAllowMaxCanUse, this.NHUseAllowMaxValue,
						ItemAllowMaxValue, NHAMaxlowValue,
						ItemAllowMaxCluster, AMaxclusterValueV,
						ItemAllowMaxBackgroundColor, NHBackAMString,
						ItemAllowMaxFontName, NHFontAMString,
						ItemAllowMaxFontSize, NHSizeAMString,
						ItemAllowMaxFontWeight, NHWeightAMString,
						ItemAllowMaxFontColor, NHColorAMString,
						ItemAllowMaxInvalidMessage, NHMessageAMString
						// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
					);
				}
				else
				{
					// 書式指定の場合
					string srtRegMin = "Hour";
					// Formatted fields write TimeUnit and TimeFormat but not Decimal or Suffix,
					// while numerical fields do the reverse; the decimal count still shapes the
					// validation above in both cases. Any unit other than Minute is written as
					// Hour.
					if (this.NumberHoursTimeUnitValue == TimeUnit.Minute)
						srtRegMin = "Minute";

					// Grand Level修正 ---------->
					return MakeParameterText(
						ItemRequired, this.Required,
						ItemInputType, "Formatted",
						ItemMaximum, MaximumValue,
						ItemMaxCluster, MaxClusterValue,
						ItemTimeformat, this.NumberHoursTimeFormatValue,
						ItemTruncateZeroMode, this.TruncateZeroMode,
						ItemAlign, this.NumberHoursAlignValue,
						ItemVerticalAlignment, verticalAlign,
						// Grand Dnager以降対応 ---------->
						ItemFont, this.NumberHoursFontValue,
						ItemFontSize, this.NumberHoursFontSizeValue,
						ItemDefaultFontSize, this.NumberHoursFontSizeValue,
						ItemWeight, this.NumberHoursWeightValue,
						ItemColor, this.NumberHoursColorValue,
						// フォント自動調整機能対応
						ItemEnableAutoFontSize, this.EnableAutoFontSize,
						ItemLocked, this.LockedValue,
						ItemTimeUnit, srtRegMin,
						// Grand Dnager以降修正対応 ----------<
						ItemAllowMinCanUse, this.NHUseAllowMinValue,
						ItemAllowMinValue, NHAMinlowValue,
						ItemAllowMinCluster, AMinclusterValueV,
						ItemAllowMinBackgroundColor, NHBackAMinString,
						ItemAllowMinFontName, NHFontAMinString,
						ItemAllowMinFontSize, NHSizeAMinString,
						ItemAllowMinFontWeight, NHWeightAMinString,
						ItemAllowMinFontColor, NHColorAMinString,
						ItemAllowMinInvalidMessage, NHMessageAMinString,
						ItemAllowMaxCanUse, this.NHUseAllowMaxValue,
						ItemAllowMaxValue, NHAMaxlowValue,
						ItemAllowMaxCluster, AMaxclusterValueV,
						ItemAllowMaxBackgroundColor, NHBackAMString,
						ItemAllowMaxFontName, NHFontAMString,
						ItemAllowMaxFontSize, NHSizeAMString,
						ItemAllowMaxFontWeight, NHWeightAMString,
						ItemAllowMaxFontColor, NHColorAMString,
						ItemAllowMaxInvalidMessage, NHMessageAMString
						// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
					);
					// Grand Level修正 ----------<
				}
			}
			// Setter
			set
			{
				// The parsers set the vertical alignment only when its key is present, so it is
				// reset first to make a missing key mean no alignment; every other property absent
				// from the text keeps its current value.
				this.NumberHoursVerticalAlignValue = "";
				// パラメータをパースする
				foreach (var kv in base.ParseParameterText(value))
				{
					// Same per-key try and silent catch as the constructor; the branches below
					// must stay in step with the constructor's, since both read the same keys.
					try
					{
						if (kv.Key == ItemRequired)
						{
							this.Required = int.Parse(kv.Value);
						}
						else if (kv.Key == ItemInputType)
						{
							if (kv.Value != "Numerical" && kv.Value != "Formatted")
							{
								throw new FormatException(ItemInputType);
							}
							this.NumberHoursTypeValue = (NumberHoursType)Enum.Parse(typeof(NumberHoursType), kv.Value);
						}
						else if (kv.Key == ItemTimeUnit)
						{
							if (kv.Value != "Hour" && kv.Value != "Minute")
							{
								throw new FormatException(ItemTimeUnit);
							}
							this.NumberHoursTimeUnitValue = (TimeUnit)Enum.Parse(typeof(TimeUnit), kv.Value);
						}
						else if (kv.Key == ItemMaximum)
						{
							// As in the constructor, the last of Maximum and MaxCluster read picks
							// the mode.
							this.NumberHoursMaximumValue = kv.Value;
							this.CheckMaxCluster = 0;
						}
						else if (kv.Key == ItemMaxCluster)
						{
							this.MaxCluster = kv.Value;
							this.CheckMaxCluster = 1;
						}
						else if (kv.Key == ItemDecimal)
						{
							this.NumberHoursDecimalValue = int.Parse(kv.Value);
						}
						else if (kv.Key == ItemTruncateZeroMode)
						{
							this.TruncateZeroMode = int.Parse(kv.Value);
						}
						else if (kv.Key == ItemTimeformat)
						{
							if (kv.Value == "時/分")
							{
								// データベースに時と分を入れ替えて保存されていても表記は"時間/分"になるように変更
								this.NumberHoursTimeFormatValue = "時間/分";
							}
							else
							{
								this.NumberHoursTimeFormatValue = kv.Value;
							}
						}
						else if (kv.Key == ItemSuffix)
						{
							this.NumberHoursSuffixValue = kv.Value;
						}
						else if (kv.Key == ItemAlign)
						{
							this.NumberHoursAlignValue = kv.Value;
						}
						else if (kv.Key == ItemVerticalAlignment)
						{
							if (kv.Value == "0")
							{
								this.NumberHoursVerticalAlignValue = "Top";
							}
							else if (kv.Value == "2")
							{
								this.NumberHoursVerticalAlignValue = "Bottom";
							}
							else if (kv.Value == "1")
							{
								this.NumberHoursVerticalAlignValue = "Center";
							}
							else
							{
								this.NumberHoursVerticalAlignValue = "";
							}
						}
						else if (kv.Key == ItemFont)
						{
							this.NumberHoursFontValue = kv.Value;
						}
						else if (kv.Key == ItemFontSize)
						{
							this.NumberHoursFontSizeValue = int.Parse(kv.Value);
						}
						else if (kv.Key == ItemWeight)
						{
							this.NumberHoursWeightValue = kv.Value;
						}
						else if (kv.Key == ItemColor)
						{
							this.NumberHoursColorValue = base.ColorToString(kv.Value);
						}
						else if (kv.Key == ItemEnableAutoFontSize)
						{
							this.EnableAutoFontSize = int.Parse(kv.Value);
						}
						else if (kv.Key == ItemLocked)
						{
							this.LockedValue = kv.Value;
						}
						// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
						// 入力可能範囲設定を修正
						// 入力可能時間下限値設定
						else if (kv.Key == ItemAllowMinValue)
						{
							this.NHAllowMinValue = kv.Value;
							this.CheckAllowMinCluster = 0;
							this.NHUseAllowMinValue = 1;
							
						}
						// 入力可能時間下限値クラスター設定
						else if (kv.Key == ItemAllowMinCluster)
						{
							this.AllowMinCluster = kv.Value;
							this.CheckAllowMinCluster = 1;
							this.NHUseAllowMinValue = 1;
							
						}
						// 「入力可能時間下限値」の表示/非表示
						else if (kv.Key == ItemAllowMinCanUse)
						{
							this.NHUseAllowMinValue = int.Parse(kv.Value);
							
						}
						// 入力可能時間下限値背景色
						else if (kv.Key == ItemAllowMinBackgroundColor)
						{
							this.NHBackAllowMinValue = base.ColorToString(kv.Value);
							
						}
						// 入力可能時間下限値フォント名
						else if (kv.Key == ItemAllowMinFontName)
						{
							this.NHFontAllowMinValue = kv.Value;
							
						}
						// 入力可能時間下限値フォントサイズ
						else if (kv.Key == ItemAllowMinFontSize)
						{
							this.NHSizeAllowMinValue = int.Parse(kv.Value);
							
						}
						// 入力可能時間下限値フォントの太さ
						else if (kv.Key == ItemAllowMinFontWeight)
						{
							this.NHWeightAllowMinValue = kv.Value;
							
						}
						// 入力可能時間下限値フォントの色
						else if (kv.Key == ItemAllowMinFontColor)
						{
							this.NHColorAllowMinValue = base.ColorToString(kv.Value);
							
						}
						// 入力可能時間下限値ポップアップメッセージ
						else if (kv.Key == ItemAllowMinInvalidMessage)
						{
							if (kv.Value == "False")
							{
								this.NHMessageAllowMinValue = 0;
							}
							else if (kv.Value == "True")
							{
								this.NHMessageAllowMinValue = 1;
							}
							else
							{
								// Unlike the constructor, where the default is already 0, falling
								// back to 0 here overwrites whatever message setting the object
								// held before.
								try
								{
									this.NHMessageAllowMinValue = int.Parse(kv.Value);
								}
								catch
								{
									this.NHMessageAllowMinValue = 0;
								}
							}
						}
						// 入力可能時間上限値設定
						else if (kv.Key == ItemAllowMaxValue)
						{
							this.NHAllowMaxValue = kv.Value;
							this.CheckAllowMaxCluster = 0;
							this.NHUseAllowMaxValue = 1;
							
						}
						// 入力可能時間上限値
						else if (kv.Key == ItemAllowMaxCluster)
						{
							this.AllowMaxCluster = kv.Value;
							this.CheckAllowMaxCluster = 1;
							this.NHUseAllowMaxValue = 1;
							
						}
						// 「入力可能時間上限値」の表示/非表示
						else if (kv.Key == ItemAllowMaxCanUse)
						{
							this.NHUseAllowMaxValue = int.Parse(kv.Value);
							
						}
						// 入力可能時間上限値背景色
						else if (kv.Key == ItemAllowMaxBackgroundColor)
						{
							this.NHBackAllowMaxValue = base.ColorToString(kv.Value);
							
						}
						// 入力可能時間上限値フォント名
						else if (kv.Key == ItemAllowMaxFontName)
						{
							this.NHFontAllowMaxValue = kv.Value;
							
						}
						// 入力可能時間上限値フォントサイズ
						else if (kv.Key == ItemAllowMaxFontSize)
						{
							this.NHSizeAllowMaxValue = int.Parse(kv.Value);
							
						}
						// 入力可能時間上限値フォントの太さ
						else if (kv.Key == ItemAllowMaxFontWeight)
						{
							this.NHWeightAllowMaxValue = kv.Value;
							
						}
						// 入力可能時間上限値フォントの色
						else if (kv.Key == ItemAllowMaxFontColor)
						{
							this.NHColorAllowMaxValue = base.ColorToString(kv.Value);
							
						}
						// 入力可能時間上限値ポップアップメッセージ
						else if (kv.Key == ItemAllowMaxInvalidMessage)
						{
							if (kv.Value == "False")
							{
								this.NHMessageAllowMaxValue = 0;
							}
							else if (kv.Value == "True")
							{
								this.NHMessageAllowMaxValue = 1;
							}
							else
							{
								try
								{
									this.NHMessageAllowMaxValue = int.Parse(kv.Value);
								}
								catch
								{
									this.NHMessageAllowMaxValue = 0;
								}
							}
						}
						// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
					}
					catch
					{
					}
				}
				// 単位の表示有無にあわせて項目自体を制御
				if (!value.Contains(NumberHoursClusterParameter.ItemSuffix + "="))
				{
					// The suffix is kept only when the text contains "Suffix="; a formatted
					// field's text carries no Suffix key, so assigning it clears any suffix.
					this.NumberHoursSuffixValue = "";
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ---------->
				// 入力可能範囲設定を修正
				if (!value.Contains(ItemAllowMinValue + "=") && !value.Contains(ItemAllowMinCluster + "="))
				{
					// A bound counts as used only if its literal or cluster key appears; this runs
					// after the loop, so it overrides an AllowMinCanUse=1 from the text. The test
					// is a plain substring search over the whole text.
					this.NHUseAllowMinValue = 0;
				}
				// Same rule for the upper bound.
				if (!value.Contains(ItemAllowMaxValue + "=") && !value.Contains(ItemAllowMaxCluster + "="))
				{
					this.NHUseAllowMaxValue = 0;
				}
				// 990-007 20230222 Grand Dnagerクラスター以下修正対応 ----------<
			}
		}
	}
}
