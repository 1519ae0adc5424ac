using System;
using System.Collections.Generic;
using System.Linq;
using Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Constraint;

namespace Wellarix.BrilaTra.Common.Calculate.CalculateJSon.Expressions
{
    /// <summary>
    /// 式木のノードの基底クラス
    /// </summary>
    public abstract class AbstractExpression : IExpression
    {
        private Context context;

        protected AbstractExpression(IExpression parentExpression)
        {
            ParentExpression = parentExpression;
            ChildExpressions = new List<IExpression>();
        }

        public bool IsUpdate { get; set; }
        public IExpression ParentExpression { get; private set; }
        public List<IExpression> ChildExpressions { get; private set; }

        /// <summary>
        /// 評価環境(設定されていなければ親のもの)
        /// </summary>
        public Context Context
        {
            get { return context ?? (ParentExpression != null ? ParentExpression.Context : null); }
            set { context = value; }
        }

        /// <summary>
        /// このノードを評価する
        /// </summary>
        public dynamic Eval()
        {
            return EvalOperation();
        }

        protected abstract object EvalOperation();

        /// <summary>
        /// 指定した型の子(引数)を返す。無い場合は #VALUE!
        /// </summary>
        public IExpression GetChildExpressionByArgType(Type t)
        {
            IExpression child = ChildExpressions.FirstOrDefault(c => t.IsInstanceOfType(c));
            if (child == null) throw new CalculateException(Constraint.Common.ERROR);
            return child;
        }

        /// <summary>
        /// 一番近い祖先の関数を返す(無ければ null)
        /// </summary>
        public IExpression FindAncestorExcelFunction()
        {
            IExpression parent = ParentExpression;
            while (parent != null && !(parent is IFunctionExpression))
            {
                parent = parent.ParentExpression;
            }
            return parent;
        }

        /// <summary>
        /// enviroment の名前(S{シート}C{クラスター})の値で評価する。評価できなければ false
        /// </summary>
        public bool TryEvaluate(IExpressionEnviroment enviroment, out object value)
        {
            Context ctx = Context ?? (Context = new Context());
            IExpressionEnviroment saved = ctx.Enviroment;
            ctx.Enviroment = enviroment;
            try
            {
                value = Eval();
                return true;
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            finally
            {
                ctx.Enviroment = saved;
            }
        }
    }
}
