using System.Collections.Generic;
using System.Linq;

namespace Wellarix.BrilaTra.Biz.API.ClusterReplace
{
    /// <summary>
    /// 値の検証を持たないクラスター種別の入力パラメータ。置換で指定されたキーの値をそのまま上書きする
    /// </summary>
    public abstract class KeyValueClusterParameter : ClusterParameterBase
    {
        private readonly Dictionary<string, string> parameters;

        protected KeyValueClusterParameter(string inputParameter)
        {
            parameters = ParseParameterText(inputParameter ?? string.Empty);
        }

        public override List<string> errorList { get; set; }

        public override string ParameterText
        {
            get { return MakeParameterText(parameters.SelectMany(p => new object[] { p.Key, p.Value }).ToArray()); }
            set
            {
                errorList = new List<string>();
                foreach (KeyValuePair<string, string> pair in ParseParameterText(value))
                {
                    parameters[pair.Key] = pair.Value;
                }
            }
        }
    }

    /// <summary>キーボードテキスト</summary>
    public class KeyboardClusterParameter : KeyValueClusterParameter
    {
        public KeyboardClusterParameter(string inputParameter) : base(inputParameter) { }
        public override ClusterType ClusterType { get { return ClusterType.KeyboardText; } }
    }

    /// <summary>時刻</summary>
    public class TimeClusterParameter : KeyValueClusterParameter
    {
        public TimeClusterParameter(string inputParameter) : base(inputParameter) { }
        public override ClusterType ClusterType { get { return ClusterType.Time; } }
    }

    /// <summary>単一選択</summary>
    public class SelectClusterParameter : KeyValueClusterParameter
    {
        public SelectClusterParameter(string inputParameter) : base(inputParameter) { }
        public override ClusterType ClusterType { get { return ClusterType.Select; } }
    }

    /// <summary>複数選択</summary>
    public class MultiSelectClusterParameter : KeyValueClusterParameter
    {
        public MultiSelectClusterParameter(string inputParameter) : base(inputParameter) { }
        public override ClusterType ClusterType { get { return ClusterType.MultiSelect; } }
    }

    /// <summary>フリードロー</summary>
    public class FreeDrawClusterParameter : KeyValueClusterParameter
    {
        public FreeDrawClusterParameter(string inputParameter) : base(inputParameter) { }
        public override ClusterType ClusterType { get { return ClusterType.FreeDraw; } }
    }
}
