/*
 * Value type carrying per-call calculation settings: the token class expected for a parameter, the
 * number stack, and a flag for whether the value will be used in calculations. GetFormulaOwner
 * reads the owner through the number stack and returns null when there is no stack.
 */
#region Using directives

using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.CalcEngine;
using System.Security;

#endregion // Using directives

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal struct CalculationContext
	{
		public TokenClass ExpectedTokenClass;
		public ExcelCalcNumberStack NumberStack;

		/// <summary>
		/// The constructor sets this to false, and a default struct also has it false.
		/// </summary>
		public bool WillUseValueInCalculations;

		/// <summary>
		/// Constructor
		/// </summary>
		public CalculationContext( ExcelCalcNumberStack numberStack, TokenClass expectedParameterClass )
		{
			this.ExpectedTokenClass = expectedParameterClass;
			this.NumberStack = numberStack;

			// CDS NA 9.2 Excel Calculation Engine
			this.WillUseValueInCalculations = false;
		}

		#region GetFormulaOwner

		// MD 5/20/09 - TFS17358
		public static IExcelCalcReference GetFormulaOwner( ref CalculationContext calculationContext )
		{
			// The context is taken by ref so the struct isn't copied; a context with no number
			// stack, such as a default one, has no owner.
			if ( calculationContext.NumberStack == null )
				return null;

			return calculationContext.NumberStack.FormulaOwner;
		}

		#endregion // GetFormulaOwner
	}	
}
