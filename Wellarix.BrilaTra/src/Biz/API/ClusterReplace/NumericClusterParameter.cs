/*
 * Holds the settings of a numeric item, reads them from parameter text and writes them back as
 * parameter text after checking that they fit together. The constructor fills the settings in cpe
 * with defaults and then overwrites the ones whose keys appear in the optional input, without
 * validating them. Assigning ParameterText parses text again, but checks each value with
 * ClusterValidation first and collects rejected pairs in errorList. Reading ParameterText checks
 * range, step, candidate count, default value and allowed bounds, returns the text "false" at the
 * first failed check, and otherwise builds key/value text through MakeParameterText.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
/// <summary>
/// All settings are kept in cpe rather than in fields of this class, so the constructor, the setter
/// and the getter all read and write the same values.
/// </summary>
public class NumericClusterParameter : Wellarix.BrilaTra.Biz.API.ClusterReplace.ClusterParameterBase
{
	/// <summary>
	/// 数値アイテム コンストラクタ
	/// </summary>
	/// <param name="inputParameter"></param>
	public NumericClusterParameter(string inputParameter)
	{
		// These defaults describe a range of 0 to 10 with step 1, which the getter counts as 11
		// candidates, with both allowed bounds off, no counter mode and no selected default.
		cpe.Required = (int)ClusterValidation.RequiredValue.off;
		cpe.MinimumValue = 0d;
		cpe.MaximumValue = 10d;
		cpe.Stepping = 1d;
		cpe.DefaultValue = 0d;
		cpe.Decimal = (int)ClusterValidation.DecimalValue.off;
		cpe.ShowPercent = (int)ClusterValidation.ShowPercentValue.off;
		cpe.AlignValue = "Center";
		cpe.Comma = (int)ClusterValidation.CommaValue.off;
		cpe.Prefix = "";
		cpe.Suffix = "";
		cpe.FontValue = "Arial";
		cpe.VerticalAlignValue = "";
		cpe.FontSizeValue = 30;
		cpe.WeightValue = "Normal";
		cpe.ColorValue = "Black";
		cpe.UseAllowMinValue = (int)ClusterValidation.AllowMinCanUseValue.off;
		cpe.AllowMinValue = 0d;
		cpe.BackAllowMinValue = "White";
		cpe.FontAllowMinValue = "Arial";
		cpe.SizeAllowMinValue = 30;
		cpe.WeightAllowMinValue = "Normal";
		cpe.ColorAllowMinValue = "Black";
		cpe.MessageAllowMinValue = (int)ClusterValidation.AllowMinInvalidMessageValue.off;
		cpe.MinInvalidMessageValue = "";
		cpe.UseAllowMaxValue = (int)ClusterValidation.AllowMaxCanUseValue.off;
		// Both allowed bounds default to the edges of the item range, 0 and 10, so turning either
		// bound on without giving its own value still passes the getter's bound checks.
		cpe.AllowMaxValue = 10d;
		cpe.BackAllowMaxValue = "White";
		cpe.FontAllowMaxValue = "Arial";
		cpe.SizeAllowMaxValue = 30;
		cpe.WeightAllowMaxValue = "Normal";
		cpe.ColorAllowMaxValue = "Black";
		cpe.MessageAllowMaxValue = (int)ClusterValidation.AllowMaxInvalidMessageValue.off;
		cpe.MaxInvalidMessageValue = "";
		cpe.LockedValue = "";
		cpe.SelectedNumeric = 0d;
		// While DefaultUse is Potay, the getter leaves the Default and SelectedNumeric pairs out
		// of its output.
		cpe.DefaultUse = (int)ClusterValidation.DefaultValueStatus.Potay;
		cpe.CounterMode1 = (int)ClusterValidation.CounterModeValue.off;
		cpe.CounterMode2 = (int)ClusterValidation.CounterModeValue.off;

		// A null or empty input keeps every default set above.
		if (!string.IsNullOrEmpty(inputParameter)) {
			// If both AllowMinValue and AllowMinCanUse appear, whichever pair is handled later
			// decides UseAllowMinValue; the same holds for the maximum pair.
			foreach (var item in ParseParameterText(inputParameter)) {
				// Values are not validated here: when int.Parse or double.Parse rejects a value,
				// the empty catch drops only that pair, the field keeps its default and the loop
				// goes on with the next pair.
				try {
					if (item.Key == cpe.ItemMaximum) {
						cpe.MaximumValue = double.Parse(item.Value);
					} else if (item.Key == cpe.ItemMinimum) {
						cpe.MinimumValue = double.Parse(item.Value);
					} else if (item.Key == cpe.ItemStepping) {
						cpe.Stepping = double.Parse(item.Value);
					} else if (item.Key == cpe.ItemDecimal) {
						cpe.Decimal = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemRequired) {
						cpe.Required = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemShowPercent) {
						cpe.ShowPercent = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemDefault) {
						// Default is kept as given and is written back only in the output layout
						// used when DefaultUse is not Potay.
						cpe.Default = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemSelectedNumeric) {
						cpe.SelectedNumeric = double.Parse(item.Value);
						// Giving a selected number also sets DefaultUse to 1; the getter compares
						// DefaultUse with Jho to decide whether to search for this number and with
						// Potay to decide whether to write it out.
						cpe.DefaultUse = 1;
					} else if (item.Key == cpe.ItemCounterMode) {
						// One mode number in the text becomes two exclusive flags: Mode1 sets only
						// CounterMode1, Mode2 sets only CounterMode2, and any other number clears
						// both.
						int CounterModeval = int.Parse(item.Value);
						if (CounterModeval == (int)ClusterValidation.CounterModeValue.Mode1) {
							cpe.CounterMode1 = 1;
							cpe.CounterMode2 = 0;
						} else if (CounterModeval == (int)ClusterValidation.CounterModeValue.Mode2) {
							cpe.CounterMode1 = 0;
							cpe.CounterMode2 = 1;
						} else {
							cpe.CounterMode1 = 0;
							cpe.CounterMode2 = 0;
						}
					} else if (item.Key == cpe.ItemAlign) {
						cpe.AlignValue = item.Value;
					} else if (item.Key == cpe.ItemVerticalAlignment) {
						// The text carries the numeric value of VerticalAlignmentValue, while cpe
						// stores the words Top, Bottom or Center; an unknown number stores an
						// empty string, which the getter writes back as empty.
						if (item.Value == ((int)ClusterValidation.VerticalAlignmentValue.top).ToString()) {
							cpe.VerticalAlignValue = "Top";
						} else if (item.Value == ((int)ClusterValidation.VerticalAlignmentValue.bottom).ToString()) {
							cpe.VerticalAlignValue = "Bottom";
						} else if (item.Value == ((int)ClusterValidation.VerticalAlignmentValue.center).ToString()) {
							cpe.VerticalAlignValue = "Center";
						} else {
							cpe.VerticalAlignValue = "";
						}
					} else if (item.Key == cpe.ItemComma) {
						cpe.Comma = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemPrefix) {
						cpe.Prefix = item.Value;
					} else if (item.Key == cpe.ItemSuffix) {
						cpe.Suffix = item.Value;
					} else if (item.Key == cpe.ItemFont) {
						cpe.FontValue = item.Value;
					} else if (item.Key == cpe.ItemFontSize) {
						cpe.FontSizeValue = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemWeight) {
						cpe.WeightValue = item.Value;
					} else if (item.Key == cpe.ItemColor) {
						// Colors go through the base ColorToString before they are stored, as do
						// the background and font colors of both bounds below.
						cpe.ColorValue = ColorToString(item.Value);
					} else if (item.Key == cpe.ItemLocked) {
						cpe.LockedValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMinValue) {
						// Giving an allowed minimum turns the minimum bound on.
						cpe.AllowMinValue = double.Parse(item.Value);
						cpe.UseAllowMinValue = 1;
					} else if (item.Key == cpe.ItemAllowMinCanUse) {
						// Stored as a raw integer; the getter gives special handling only to the
						// on and off values.
						cpe.UseAllowMinValue = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemAllowMinBackgroundColor) {
						cpe.BackAllowMinValue = ColorToString(item.Value);
					} else if (item.Key == cpe.ItemAllowMinFontName) {
						cpe.FontAllowMinValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMinFontSize) {
						cpe.SizeAllowMinValue = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemAllowMinFontWeight) {
						cpe.WeightAllowMinValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMinFontColor) {
						cpe.ColorAllowMinValue = ColorToString(item.Value);
					} else if (item.Key == cpe.ItemAllowMinInvalidMessage) {
						// Only "False"/"0" and "True"/"1" change the setting. Any other text,
						// including a different letter case, leaves the current value.
						if (item.Value == "False" || item.Value == "0")
							cpe.MessageAllowMinValue = (int)ClusterValidation.AllowMinInvalidMessageValue.off;
						else if (item.Value == "True" || item.Value == "1")
							cpe.MessageAllowMinValue = (int)ClusterValidation.AllowMinInvalidMessageValue.on;
					} else if (item.Key == cpe.ItemMinInvalidMessage) {
						cpe.MinInvalidMessageValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMaxValue) {
						// Giving an allowed maximum turns the maximum bound on.
						cpe.AllowMaxValue = double.Parse(item.Value);
						cpe.UseAllowMaxValue = 1;
					} else if (item.Key == cpe.ItemAllowMaxCanUse) {
						cpe.UseAllowMaxValue = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemAllowMaxBackgroundColor) {
						cpe.BackAllowMaxValue = ColorToString(item.Value);
					} else if (item.Key == cpe.ItemAllowMaxFontName) {
						cpe.FontAllowMaxValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMaxFontSize) {
						cpe.SizeAllowMaxValue = int.Parse(item.Value);
					} else if (item.Key == cpe.ItemAllowMaxFontWeight) {
						cpe.WeightAllowMaxValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMaxFontColor) {
						cpe.ColorAllowMaxValue = ColorToString(item.Value);
					} else if (item.Key == cpe.ItemAllowMaxInvalidMessage) {
						// Only "False"/"0" or "True"/"1" change this setting. Other text keeps the
						// current value.
						if (item.Value == "False" || item.Value == "0")
							cpe.MessageAllowMaxValue = (int)ClusterValidation.AllowMaxInvalidMessageValue.off;
						else if (item.Value == "True" || item.Value == "1")
							cpe.MessageAllowMaxValue = (int)ClusterValidation.AllowMaxInvalidMessageValue.on;
					} else if (item.Key == cpe.ItemMaxInvalidMessage) {
						cpe.MaxInvalidMessageValue = item.Value;
					}
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// アイテム種別を取得
	/// </summary>
	public override ClusterType ClusterType
	{
		// Reports Numeric for every instance of this class.
		get
		{
			return ClusterType.Numeric;
		}
	}

	/// <summary>
	/// エラーメッセージを格納するリスト
	/// </summary>
	public override List<string> errorList { get; set; }

	/// <summary>
	/// パラメータ文字列を生成する
	/// </summary>
	/// <returns></returns>
	public override string ParameterText
	{
		// The checks run in a fixed order and the first one that fails returns the literal text
		// "false" in place of parameter text, so the caller gets no reason for the failure; output
		// values are prepared only after all checks pass.
		get
		{
			// The range, step and decimal setting must pass these three base checks before the
			// candidate count is worked out, because that count divides by Stepping.
			if (!NumericComparison(cpe.MaximumValue, cpe.MinimumValue)) {
				return "false";
			} else if (!NumericMoreZero(cpe.Stepping)) {
				return "false";
			} else if (!DecimalPlaces(cpe.Decimal, cpe.Stepping)) {
				return "false";
			}

			//増減値と最大値、最小値の関係からアイテムの候補数を取得
			int Numberofcandidatesitem = (int)((cpe.MaximumValue - cpe.MinimumValue) / cpe.Stepping);
			// The cast truncates, and the added one counts the minimum itself: 0 to 10 with step 1
			// gives 10 + 1 = 11 candidates, and 0 to 1 with step 0.3 gives 3 + 1 = 4 candidates
			// (0, 0.3, 0.6, 0.9).
			Numberofcandidatesitem++;

			//パラメータに1000を超える項目を生成しようとしている場合
			if (Numberofcandidatesitem > 1000) {
				// Exactly 1000 candidates still pass; 0 to 1000 with step 1 gives 1001 and fails.
				return "false";
			}

			//初期値が使用される場合は、増減値と最小値、初期値から指定した初期値が存在するかチェックする。
			//ない場合は"false"を返す
			if (cpe.DefaultUse == (int)ClusterValidation.DefaultValueStatus.Jho) {
				// The selected number must equal one of the candidates min, min + step, and so on
				// up to max; decimal is used so that repeated additions such as 0.1 + 0.1 + 0.1
				// compare equal to 0.3, which double addition does not.
				bool DefaultbHit = false;
				decimal From = (decimal)cpe.MinimumValue;
				decimal Stepping = (decimal)cpe.Stepping;
				decimal To = (decimal)cpe.MaximumValue;
				decimal leave = (decimal)cpe.SelectedNumeric;
				// Matching is exact: with min 0, step 0.5 and max 2, a selected 1.5 is found on
				// the fourth pass, while 1.2 is never hit, From runs past 2 and the result is
				// "false".
				while (From <= To) {
					if (From == leave) {
						DefaultbHit = true;
						break;
					}
					From += Stepping;
				}

				// A selected number outside the range also ends up here, since the loop never
				// reaches it.
				if (!DefaultbHit) {
					return "false";
				}
			}

			//最小値使用と最大値使用の両方にチェックが入っていた場合は、大小を比較し、
			//最小値が最大値以上の場合は"false"を返す
			if (cpe.UseAllowMinValue == (int)ClusterValidation.AllowMinCanUseValue.on && cpe.UseAllowMaxValue == (int)ClusterValidation.AllowMaxCanUseValue.on) {
				// Equal bounds fail as well: with both bounds on, an allowed minimum of 3 and an
				// allowed maximum of 3 return "false".
				if (cpe.AllowMaxValue <= cpe.AllowMinValue) {
					return "false";
				}
			}

			//最小値使用にチェックが入り、最小候補値が最小項目外だった場合は"false"を返す
			if (cpe.UseAllowMinValue == (int)ClusterValidation.AllowMinCanUseValue.on) {
				// The allowed minimum may equal the item minimum but not go below it: with minimum
				// 0, an allowed minimum of -1 fails and 0 passes.
				if (cpe.AllowMinValue < cpe.MinimumValue) {
					return "false";
				}
			}

			//最大値使用にチェックが入り、最大候補値が最大項目外だった場合は"false"を返す
			if (cpe.UseAllowMaxValue == (int)ClusterValidation.AllowMaxCanUseValue.on) {
				// With maximum 10, an allowed maximum of 10 passes and 11 fails.
				if (cpe.MaximumValue < cpe.AllowMaxValue) {
					return "false";
				}
			}

			// Bound values are turned into strings here so that they can be replaced by empty text
			// below when a bound is off, while the numeric fields in cpe keep their values.
			string AllowMinValue = cpe.AllowMinValue.ToString();
			string SizeAllowMinValue = cpe.SizeAllowMinValue.ToString();
			string MessageAllowMinValue = cpe.MessageAllowMinValue.ToString();
			string AllowMaxValue = cpe.AllowMaxValue.ToString();
			string SizeAllowMaxValue = cpe.SizeAllowMaxValue.ToString();
			string MessageAllowMaxValue = cpe.MessageAllowMaxValue.ToString();

			//最小値使用にチェックが入っていない場合は下限値関連を無効化
			if (cpe.UseAllowMinValue == (int)ClusterValidation.AllowMinCanUseValue.off) {
				AllowMinValue = "";
				SizeAllowMinValue = "";
				MessageAllowMinValue = "";
				// These assignments change cpe itself, not local copies, so after one read with
				// the bound off, the bound's colors, font, weight and message stay empty in cpe
				// for any later use.
				cpe.BackAllowMinValue = "";
				cpe.FontAllowMinValue = "";
				cpe.WeightAllowMinValue = "";
				cpe.ColorAllowMinValue = "";
				cpe.MinInvalidMessageValue = "";
			}

			//最大値使用にチェックが入っていない場合は上限値関連を無効化
			if (cpe.UseAllowMaxValue == (int)ClusterValidation.AllowMaxCanUseValue.off) {
				AllowMaxValue = "";
				SizeAllowMaxValue = "";
				MessageAllowMaxValue = "";
				// As with the minimum, these blank the maximum bound's style and message fields in
				// cpe itself.
				cpe.BackAllowMaxValue = "";
				cpe.FontAllowMaxValue = "";
				cpe.WeightAllowMaxValue = "";
				cpe.ColorAllowMaxValue = "";
				cpe.MaxInvalidMessageValue = "";
			}

			// CounterMode1 is tested first, so if both flags were 1 the text would carry Mode1;
			// with neither flag set it carries off.
			int CounterModeselect = (int)ClusterValidation.CounterModeValue.off;
			if (cpe.CounterMode1 == 1) {
				CounterModeselect = (int)ClusterValidation.CounterModeValue.Mode1;
			} else if (cpe.CounterMode2 == 1) {
				CounterModeselect = (int)ClusterValidation.CounterModeValue.Mode2;
			}

			// Turns the stored words back into the numeric VerticalAlignmentValue; any other
			// stored text, including the empty default, writes an empty value.
			string VerticalAlignValue = "";
			if (cpe.VerticalAlignValue == "Top") {
				VerticalAlignValue = ((int)ClusterValidation.VerticalAlignmentValue.top).ToString();
			} else if (cpe.VerticalAlignValue == "Center") {
				VerticalAlignValue = ((int)ClusterValidation.VerticalAlignmentValue.center).ToString();
			} else if (cpe.VerticalAlignValue == "Bottom") {
				VerticalAlignValue = ((int)ClusterValidation.VerticalAlignmentValue.bottom).ToString();
			}

			// The Potay layout leaves out the Default and SelectedNumeric pairs, and every other
			// DefaultUse value writes them right after ShowPercent; otherwise both lists hold the
			// same pairs in the same order, passed as alternating key and value entries.
			if (cpe.DefaultUse == (int)ClusterValidation.DefaultValueStatus.Potay) {
				//数値アイテムのパラメータ文字列
				return MakeParameterText(new object[]{cpe.ItemRequired, cpe.Required,
													 cpe.ItemMaximum, cpe.MaximumValue,
													 cpe.ItemMinimum, cpe.MinimumValue,
													 cpe.ItemStepping, cpe.Stepping,
													 cpe.ItemDecimal, cpe.Decimal,
													 cpe.ItemShowPercent, cpe.ShowPercent,
													 cpe.ItemCounterMode, CounterModeselect,
													 cpe.ItemAlign, cpe.AlignValue,
													 cpe.ItemVerticalAlignment, VerticalAlignValue,
													 cpe.ItemComma, cpe.Comma,
													 cpe.ItemPrefix, cpe.Prefix,
													 cpe.ItemSuffix, cpe.Suffix,
													 cpe.ItemFont, cpe.FontValue,
													 cpe.ItemFontSize, cpe.FontSizeValue,
													 cpe.ItemWeight, cpe.WeightValue,
													 cpe.ItemColor, cpe.ColorValue,
													 cpe.ItemLocked, cpe.LockedValue,
													 cpe.ItemAllowMinCanUse, cpe.UseAllowMinValue,
													 cpe.ItemAllowMinValue, AllowMinValue,
													 cpe.ItemAllowMinBackgroundColor, cpe.BackAllowMinValue,
													 cpe.ItemAllowMinFontName, cpe.FontAllowMinValue,
													 cpe.ItemAllowMinFontSize, SizeAllowMinValue,
													 cpe.ItemAllowMinFontWeight, cpe.WeightAllowMinValue,
													 cpe.ItemAllowMinFontColor, cpe.ColorAllowMinValue,
													 cpe.ItemAllowMinInvalidMessage, MessageAllowMinValue,
													 cpe.ItemMinInvalidMessage, cpe.MinInvalidMessageValue,
													 cpe.ItemAllowMaxCanUse, cpe.UseAllowMaxValue,
													 cpe.ItemAllowMaxValue, AllowMaxValue,
													 cpe.ItemAllowMaxBackgroundColor, cpe.BackAllowMaxValue,
													 cpe.ItemAllowMaxFontName, cpe.FontAllowMaxValue,
													 cpe.ItemAllowMaxFontSize, SizeAllowMaxValue,
													 cpe.ItemAllowMaxFontWeight, cpe.WeightAllowMaxValue,
													 cpe.ItemAllowMaxFontColor, cpe.ColorAllowMaxValue,
													 cpe.ItemAllowMaxInvalidMessage, MessageAllowMaxValue,
													 cpe.ItemMaxInvalidMessage, cpe.MaxInvalidMessageValue
				});
			} else {
				//数値アイテムのパラメータ文字列
				return MakeParameterText(new object[]{cpe.ItemRequired, cpe.Required,
													 cpe.ItemMaximum, cpe.MaximumValue,
													 cpe.ItemMinimum, cpe.MinimumValue,
													 cpe.ItemStepping, cpe.Stepping,
													 cpe.ItemDecimal, cpe.Decimal,
													 cpe.ItemShowPercent, cpe.ShowPercent,
													 cpe.ItemDefault, cpe.Default,
													 cpe.ItemSelectedNumeric, cpe.SelectedNumeric,
													 cpe.ItemCounterMode, CounterModeselect,
													 cpe.ItemAlign, cpe.AlignValue,
													 cpe.ItemVerticalAlignment, VerticalAlignValue,
													 cpe.ItemComma, cpe.Comma,
													 cpe.ItemPrefix, cpe.Prefix,
													 cpe.ItemSuffix, cpe.Suffix,
													 cpe.ItemFont, cpe.FontValue,
													 cpe.ItemFontSize, cpe.FontSizeValue,
													 cpe.ItemWeight, cpe.WeightValue,
													 cpe.ItemColor, cpe.ColorValue,
													 cpe.ItemLocked, cpe.LockedValue,
													 cpe.ItemAllowMinCanUse, cpe.UseAllowMinValue,
													 cpe.ItemAllowMinValue, AllowMinValue,
													 cpe.ItemAllowMinBackgroundColor, cpe.BackAllowMinValue,
													 cpe.ItemAllowMinFontName, cpe.FontAllowMinValue,
													 cpe.ItemAllowMinFontSize, SizeAllowMinValue,
													 cpe.ItemAllowMinFontWeight, cpe.WeightAllowMinValue,
													 cpe.ItemAllowMinFontColor, cpe.ColorAllowMinValue,
													 cpe.ItemAllowMinInvalidMessage, MessageAllowMinValue,
													 cpe.ItemMinInvalidMessage, cpe.MinInvalidMessageValue,
													 cpe.ItemAllowMaxCanUse, cpe.UseAllowMaxValue,
													 cpe.ItemAllowMaxValue, AllowMaxValue,
													 cpe.ItemAllowMaxBackgroundColor, cpe.BackAllowMaxValue,
													 cpe.ItemAllowMaxFontName, cpe.FontAllowMaxValue,
													 cpe.ItemAllowMaxFontSize, SizeAllowMaxValue,
													 cpe.ItemAllowMaxFontWeight, cpe.WeightAllowMaxValue,
													 cpe.ItemAllowMaxFontColor, cpe.ColorAllowMaxValue,
													 cpe.ItemAllowMaxInvalidMessage, MessageAllowMaxValue,
													 cpe.ItemMaxInvalidMessage, cpe.MaxInvalidMessageValue
				});
			}
		}
		// Unlike the constructor, each value is checked by its ClusterValidation method first; a
		// rejected value is added to errorList through MakeErrString and the field keeps its
		// current value, and keys matching no branch are ignored without any error.
		set
		{
			// Only vertical alignment is reset before parsing, so text without that key leaves it
			// empty, while every other setting keeps the value from the constructor or an earlier
			// assignment.
			cpe.VerticalAlignValue = "";
			// A new list on each assignment means errorList holds only the rejected pairs of the
			// latest text.
			errorList = new List<string>();
			foreach (var item in ParseParameterText(value)) {
				// If a parse throws after a passing check, the empty catch swallows it, no entry
				// is added to errorList and the loop moves on.
				try {
					// Each value is checked only on its own here; whether range, step, default and
					// bounds fit together is checked only when ParameterText is read.
					if (item.Key == cpe.ItemMaximum) {
						if (ClusterValidation.ValidMaximum(item.Value)) {
							cpe.MaximumValue = double.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemMaximum, item.Value));
						}

					} else if (item.Key == cpe.ItemMinimum) {
						if (ClusterValidation.ValidMinimum(item.Value)) {
							cpe.MinimumValue = double.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemMinimum, item.Value));
						}

					} else if (item.Key == cpe.ItemStepping) {
						if (ClusterValidation.ValidStepping(item.Value)) {
							cpe.Stepping = double.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemStepping, item.Value));
						}

					} else if (item.Key == cpe.ItemDecimal) {
						if (ClusterValidation.ValidDecimal(item.Value)) {
							cpe.Decimal = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemDecimal, item.Value));
						}

					} else if (item.Key == cpe.ItemRequired) {
						if (ClusterValidation.ValidRequired(item.Value)) {
							cpe.Required = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemRequired, item.Value));
						}

					} else if (item.Key == cpe.ItemShowPercent) {
						if (ClusterValidation.ValidShowPercent(item.Value)) {
							cpe.ShowPercent = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemShowPercent, item.Value));
						}

					} else if (item.Key == cpe.ItemDefault) {
						if (ClusterValidation.ValidDefault(item.Value)) {
							cpe.Default = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemDefault, item.Value));
						}
					} else if (item.Key == cpe.ItemSelectedNumeric) {
						// A rejected selected number leaves both SelectedNumeric and DefaultUse as
						// they were.
						if (ClusterValidation.ValidSelected(item.Value)) {
							cpe.SelectedNumeric = double.Parse(item.Value);
							cpe.DefaultUse = 1;
						} else {
							errorList.Add(MakeErrString(cpe.ItemSelectedNumeric, item.Value));
						}
					} else if (item.Key == cpe.ItemCounterMode) {
						if (ClusterValidation.ValidCounterMode(item.Value)) {
							int CounterModeval = int.Parse(item.Value);
							if (CounterModeval == (int)ClusterValidation.CounterModeValue.Mode1) {
								cpe.CounterMode1 = 1;
								cpe.CounterMode2 = 0;
							} else if (CounterModeval == (int)ClusterValidation.CounterModeValue.Mode2) {
								cpe.CounterMode1 = 0;
								cpe.CounterMode2 = 1;
							} else {
								cpe.CounterMode1 = 0;
								cpe.CounterMode2 = 0;
							}
						} else {
							errorList.Add(MakeErrString(cpe.ItemCounterMode, item.Value));
						}

					} else if (item.Key == cpe.ItemAlign) {
						if (ClusterValidation.ValidAlign(item.Value)) {
							cpe.AlignValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAlign, item.Value));
						}

					} else if (item.Key == cpe.ItemVerticalAlignment) {
						// A value that passes validation but matches none of the three numbers
						// stores an empty string and adds nothing to errorList.
						if (ClusterValidation.ValidVerticalAlignment(item.Value)) {
							if (item.Value == ((int)ClusterValidation.VerticalAlignmentValue.top).ToString()) {
								cpe.VerticalAlignValue = "Top";
							} else if (item.Value == ((int)ClusterValidation.VerticalAlignmentValue.bottom).ToString()) {
								cpe.VerticalAlignValue = "Bottom";
							} else if (item.Value == ((int)ClusterValidation.VerticalAlignmentValue.center).ToString()) {
								cpe.VerticalAlignValue = "Center";
							} else {
								cpe.VerticalAlignValue = "";
							}
						} else {
							errorList.Add(MakeErrString(cpe.ItemVerticalAlignment, item.Value));
						}

					} else if (item.Key == cpe.ItemComma) {
						if (ClusterValidation.ValidComma(item.Value)) {
							cpe.Comma = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemComma, item.Value));
						}

					} else if (item.Key == cpe.ItemPrefix) {
						// Prefix and suffix, like the two invalid-message texts further down, are
						// stored without any check and never add to errorList.
						cpe.Prefix = item.Value;
					} else if (item.Key == cpe.ItemSuffix) {
						cpe.Suffix = item.Value;
					} else if (item.Key == cpe.ItemFont) {
						if (ClusterValidation.ValidFont(item.Value)) {
							cpe.FontValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemFont, item.Value));
						}

					} else if (item.Key == cpe.ItemFontSize) {
						if (ClusterValidation.ValidFontSize(item.Value)) {
							cpe.FontSizeValue = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemFontSize, item.Value));
						}

					} else if (item.Key == cpe.ItemWeight) {
						if (ClusterValidation.ValidWeight(item.Value)) {
							cpe.WeightValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemWeight, item.Value));
						}

					} else if (item.Key == cpe.ItemColor) {
						if (ClusterValidation.ValidColor(item.Value)) {
							cpe.ColorValue = ColorToString(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemColor, item.Value));
						}

					} else if (item.Key == cpe.ItemLocked) {
						if (ClusterValidation.ValidLocked(item.Value)) {
							cpe.LockedValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemLocked, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinValue) {
						// Only a valid allowed minimum turns the bound on; an invalid one leaves
						// the on flag as it was.
						if (ClusterValidation.ValidAllowMinValue(item.Value)) {
							cpe.AllowMinValue = double.Parse(item.Value);
							cpe.UseAllowMinValue = 1;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinValue, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinCanUse) {
						if (ClusterValidation.ValidAllowMinCanUse(item.Value)) {
							cpe.UseAllowMinValue = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinCanUse, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinBackgroundColor) {
						if (ClusterValidation.ValidAllowMinBackgroundColor(item.Value)) {
							cpe.BackAllowMinValue = ColorToString(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinBackgroundColor, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinFontName) {
						if (ClusterValidation.ValidAllowMinFontName(item.Value)) {
							cpe.FontAllowMinValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinFontName, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinFontSize) {
						if (ClusterValidation.ValidAllowMinFontSize(item.Value)) {
							cpe.SizeAllowMinValue = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinFontSize, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinFontWeight) {
						if (ClusterValidation.ValidAllowMinFontWeight(item.Value)) {
							cpe.WeightAllowMinValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinFontWeight, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinFontColor) {
						if (ClusterValidation.ValidAllowMinFontColor(item.Value)) {
							cpe.ColorAllowMinValue = ColorToString(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinFontColor, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMinInvalidMessage) {
						if (ClusterValidation.ValidAllowMinInvalidMessage(item.Value)) {
							// Passing validation is not enough here: a value that is accepted but
							// is none of the four texts leaves the setting unchanged.
							if (item.Value == "False" || item.Value == "0")
								cpe.MessageAllowMinValue = (int)ClusterValidation.AllowMinInvalidMessageValue.off;
							else if (item.Value == "True" || item.Value == "1")
								cpe.MessageAllowMinValue = (int)ClusterValidation.AllowMinInvalidMessageValue.on;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMinInvalidMessage, item.Value));
						}

					} else if (item.Key == cpe.ItemMinInvalidMessage) {
						cpe.MinInvalidMessageValue = item.Value;
					} else if (item.Key == cpe.ItemAllowMaxValue) {
						// Only a valid allowed maximum turns the bound on; an invalid one leaves
						// the on flag as it was.
						if (ClusterValidation.ValidAllowMaxValue(item.Value)) {
							cpe.AllowMaxValue = double.Parse(item.Value);
							cpe.UseAllowMaxValue = 1;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxValue, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxCanUse) {
						if (ClusterValidation.ValidAllowMaxCanUse(item.Value)) {
							cpe.UseAllowMaxValue = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxCanUse, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxBackgroundColor) {
						if (ClusterValidation.ValidAllowMaxBackgroundColor(item.Value)) {
							cpe.BackAllowMaxValue = ColorToString(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxBackgroundColor, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxFontName) {
						if (ClusterValidation.ValidAllowMaxFontName(item.Value)) {
							cpe.FontAllowMaxValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxFontName, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxFontSize) {
						if (ClusterValidation.ValidAllowMaxFontSize(item.Value)) {
							cpe.SizeAllowMaxValue = int.Parse(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxFontSize, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxFontWeight) {
						if (ClusterValidation.ValidAllowMaxFontWeight(item.Value)) {
							cpe.WeightAllowMaxValue = item.Value;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxFontWeight, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxFontColor) {
						if (ClusterValidation.ValidAllowMaxFontColor(item.Value)) {
							cpe.ColorAllowMaxValue = ColorToString(item.Value);
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxFontColor, item.Value));
						}

					} else if (item.Key == cpe.ItemAllowMaxInvalidMessage) {
						if (ClusterValidation.ValidAllowMaxInvalidMessage(item.Value)) {
							if (item.Value == "False" || item.Value == "0")
								cpe.MessageAllowMaxValue = (int)ClusterValidation.AllowMaxInvalidMessageValue.off;
							else if (item.Value == "True" || item.Value == "1")
								cpe.MessageAllowMaxValue = (int)ClusterValidation.AllowMaxInvalidMessageValue.on;
						} else {
							errorList.Add(MakeErrString(cpe.ItemAllowMaxInvalidMessage, item.Value));
						}

					} else if (item.Key == cpe.ItemMaxInvalidMessage) {
						// Stored as given; when the maximum bound is off, reading ParameterText
						// blanks this text in cpe.
						cpe.MaxInvalidMessageValue = item.Value;
					}

				}
				catch
				{
				}
			}
		}
	}
}
}
