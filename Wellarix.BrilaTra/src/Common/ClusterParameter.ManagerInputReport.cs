using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ClusterParameter: 管理サイトの帳票画面(選択肢一覧・時刻入力・キーボード入力)が使うメンバー
    /// </summary>
    public partial class ClusterParameter
    {
        /// <summary>自動採番クラスター(AutoNumber=1、getParameterValid で設定)</summary>
        public bool AutoNumber { get; private set; }
        /// <summary>時刻も入力する(UseTime=1、getParameterValid で設定)</summary>
        public bool UseTimeParam { get; private set; }

        /// <summary>
        /// 日付クラスターが時刻も入力するか(UseTime=1)
        /// </summary>
        public static bool UseTime(string inputParameters)
        {
            return new InputParametersDictionary(inputParameters ?? string.Empty).ValueOf("UseTime") == "1";
        }

        /// <summary>
        /// 選択クラスターがキーボード入力を許すか(UseKeyboard=1)
        /// </summary>
        public static bool IsKeyboardEnable(string inputParameters)
        {
            return new InputParametersDictionary(inputParameters ?? string.Empty).ValueOf("UseKeyboard") == "1";
        }

        /// <summary>
        /// 選択肢一覧(Items の値、Labels の表示)。value の値を選択済みにします。単一選択は先頭に空の選択肢を付けます。
        /// </summary>
        /// <param name="inputParameters">入力パラメータ</param>
        /// <param name="value">選択済みの値(複数選択はカンマ区切り)</param>
        /// <param name="items">Items の文字列を返す</param>
        /// <param name="labels">Labels の文字列を返す</param>
        /// <param name="isSingle">単一選択</param>
        public List<SelectListExItem> getSelectParameter(string inputParameters, string value, ref string items, ref string labels, bool isSingle)
        {
            var parameters = new InputParametersDictionary(inputParameters ?? string.Empty);
            items = parameters.ValueOf("Items");
            labels = parameters.ValueOf("Labels");
            return CreateSelectList(items, labels, isSingle ? new[] { value ?? string.Empty } : SplitConma(value), isSingle, false);
        }

        /// <summary>
        /// 数値一覧の選択肢(値・表示とも Labels、なければ Items)。入力値は GetToggleValue で Items に戻します。
        /// </summary>
        public List<SelectListExItem> GetToggleParameter(string inputParameters, ref string labels, ref string items, bool isSingle)
        {
            var parameters = new InputParametersDictionary(inputParameters ?? string.Empty);
            items = parameters.ValueOf("Items");
            labels = parameters.ValueOf("Labels");
            return CreateSelectList(items, labels, new string[0], isSingle, true);
        }

        private List<SelectListExItem> CreateSelectList(string items, string labels, string[] selected, bool isSingle, bool valueIsLabel)
        {
            var list = new List<SelectListExItem>();
            if (isSingle) list.Add(new SelectListExItem { Value = string.Empty, Text = string.Empty });
            if (string.IsNullOrEmpty(items)) return list;
            string[] itemArray = SplitConma(items);
            string[] labelArray = SplitConma(labels);
            for (int i = 0; i < itemArray.Length; i++)
            {
                string text = i < labelArray.Length && labelArray[i].Length > 0 ? labelArray[i] : itemArray[i];
                string itemValue = valueIsLabel ? text : itemArray[i];
                list.Add(new SelectListExItem { Value = itemValue, Text = text, Selected = selected.Contains(itemValue) });
            }
            return list;
        }

        /// <summary>
        /// 選択値が選択肢にない(キーボードで入力された)か
        /// </summary>
        public bool IsKeyboardInput(string value, List<SelectListExItem> selectList)
        {
            if (string.IsNullOrEmpty(value) || selectList == null) return false;
            return SplitConma(value).Any(v => !selectList.Any(item => item.Value == v));
        }

        /// <summary>
        /// 数値一覧の表示値(Labels、カンマ区切り)を入力値(同じ位置の Items)に戻す。Labels にない表示値はそのまま
        /// </summary>
        public string GetToggleValue(string displayValue, string inputParameters)
        {
            if (string.IsNullOrEmpty(displayValue)) return string.Empty;
            var parameters = new InputParametersDictionary(inputParameters ?? string.Empty);
            string[] items = SplitConma(parameters.ValueOf("Items"));
            string[] labels = SplitConma(parameters.ValueOf("Labels"));
            return string.Join(",", SplitConma(displayValue).Select(d =>
            {
                int index = Array.IndexOf(labels, d);
                return index >= 0 && index < items.Length ? items[index] : d;
            }));
        }

        /// <summary>
        /// 選択(複数選択)の表示値。画面が持つ Items/Labels(なければ入力パラメータ)で値を表示に置き換える
        /// </summary>
        public string displaySelectValue(string value, string inputParameters, string items, string labels)
        {
            if (string.IsNullOrEmpty(items)) return GetDisplaySelectValue(value, inputParameters, true);
            return GetDisplaySelectValue(value, "Items=" + items + ";Labels=" + (labels ?? string.Empty), true);
        }

        /// <summary>
        /// アクションクラスターの表示値(入力値のまま。ActionType は ParseActionParameter で設定済み)
        /// </summary>
        public string GetDisplayValueAction(string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>
        /// 計算クラスターの表示値(数値は指定カルチャの書式、数値でなければそのまま)
        /// </summary>
        public string MakeDisplayValueAsCalculateCluster(string value, CultureInfo culture)
        {
            decimal number;
            if (string.IsNullOrEmpty(value) || !decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return value ?? string.Empty;
            return number.ToString(culture ?? CultureInfo.InvariantCulture);
        }
    }
}
