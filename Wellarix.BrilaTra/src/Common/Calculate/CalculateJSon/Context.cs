using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions;
using Wellarix.BrilaTra.Common.Calculate.Provider;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon
{
    /// <summary>
    /// 式木の評価環境(式木の全ノードで共有する)
    /// </summary>
    public class Context
    {
        /// <summary>クラスター値の取得元</summary>
        public IProvider Provider { get; set; }
        /// <summary>IProvider.GetValue にそのまま渡す値</summary>
        public object ProviderContext { get; set; }
        /// <summary>自動計算種別(mst_common CONMAS_FUNCTION/AUTO_CALCULATE_TYPE、既定 "1")</summary>
        public string AutoCalculateType { get; set; } = "1";
        /// <summary>式の持ち主の名前(IParser.Parse の provateName)</summary>
        public string Name { get; set; }
        /// <summary>名前で値を引く環境(IExpression.TryEvaluate で渡されたもの。無ければ Provider を使う)</summary>
        public IExpressionEnviroment Enviroment { get; set; }
    }

    /// <summary>
    /// 計算エラー(ErrorValue は Constraint.Common のエラー文字列)
    /// </summary>
    public class CalculateException : System.Exception
    {
        public string ErrorValue { get; private set; }

        public CalculateException(string errorValue) : base(errorValue)
        {
            ErrorValue = errorValue;
        }
    }
}
