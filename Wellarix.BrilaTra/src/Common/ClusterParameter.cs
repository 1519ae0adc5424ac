using System;
using System.Collections.Generic;
using System.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスターの入力パラメータ("key1=value1;key2=value2;…")を読み、入力値の検証に使う値を持つ
    /// </summary>
    public partial class ClusterParameter
    {
        /// <summary>最大文字数(MaxLength、未設定は 0)</summary>
        public int MaxLength { get; private set; }
        /// <summary>既定の文字(DefaultText)</summary>
        public string DefaultText { get; private set; }
        /// <summary>最小値(Minimum、未設定は 0)</summary>
        public double Minimum { get; private set; }
        /// <summary>最大値(Maximum、未設定は 0)</summary>
        public double Maximum { get; private set; }
        /// <summary>時間の表示形式(TimeFormat)</summary>
        public string TimeFormat { get; private set; }
        /// <summary>既定値を使う("1")</summary>
        public string Default { get; private set; }
        /// <summary>既定で選ばれる項目(Selected)</summary>
        public string Selected { get; private set; }
        /// <summary>キーボード入力を使う(UseKeyboard=1)</summary>
        public bool IsUseKeyboard { get; private set; }
        /// <summary>選択項目(Items、カンマ区切り)</summary>
        public List<string> SelectItems { get; private set; }
        /// <summary>アクションクラスターの動作(ActionType)</summary>
        public string ActionType { get; private set; }
        /// <summary>資料を開くアクションの文書ID(DocumentId)</summary>
        public string DocumentId { get; private set; }
        /// <summary>画像を原寸で表示する(IsOriginal=1)</summary>
        public bool IsOriginal { get; private set; }

        public ClusterParameter()
        {
            SelectItems = new List<string>();
        }

        /// <summary>
        /// 入力パラメータを読んで作成する
        /// </summary>
        public ClusterParameter(string inputParameter) : this()
        {
            getParameterValid(inputParameter);
        }

        /// <summary>
        /// 入力パラメータを読み、検証に使う値を設定する
        /// </summary>
        public void getParameterValid(string inputParameter)
        {
            var parameters = new InputParametersDictionary(inputParameter ?? string.Empty);
            int maxLength;
            MaxLength = int.TryParse(parameters.ValueOf("MaxLength"), out maxLength) ? maxLength : 0;
            DefaultText = parameters.ValueOf("DefaultText");
            double value;
            Minimum = double.TryParse(parameters.ValueOf("Minimum"), out value) ? value : 0;
            Maximum = double.TryParse(parameters.ValueOf("Maximum"), out value) ? value : 0;
            TimeFormat = parameters.ValueOf("TimeFormat");
            Default = parameters.ValueOf("Default");
            Selected = parameters.ValueOf("Selected");
            IsUseKeyboard = parameters.ValueOf("UseKeyboard") == "1";
            IsOriginal = parameters.ValueOf("IsOriginal") == "1";
            AutoNumber = parameters.ValueOf("AutoNumber") == "1";
            UseTimeParam = parameters.ValueOf("UseTime") == "1";
            string items = parameters.ValueOf("Items");
            SelectItems = string.IsNullOrEmpty(items) ? new List<string>() : SplitConma(items).ToList();
        }

        /// <summary>
        /// アクションクラスターの入力パラメータを読み、動作(ActionType)を設定する
        /// </summary>
        public void ParseActionParameter(string inputParameter)
        {
            var parameters = new InputParametersDictionary(inputParameter ?? string.Empty);
            ActionType = parameters.ValueOf("ActionType");
            DocumentId = parameters.ValueOf("DocumentId");
        }

        /// <summary>
        /// カンマ区切りの値を分割する
        /// </summary>
        public string[] SplitConma(string value)
        {
            return (value ?? string.Empty).Split(',');
        }
    }
}
