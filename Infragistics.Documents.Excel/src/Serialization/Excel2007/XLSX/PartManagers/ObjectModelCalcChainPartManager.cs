/*
 * Calculation-chain part manager whose SaveCore override is empty, so saving writes no content of
 * its own; loading is left to the base class.
 */
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelCalcChainPartManager : CalcChainPartManager
	{
		#region Constructor
		private ObjectModelCalcChainPartManager()
		{
		}
		#endregion //Constructor

		#region Methods
		#region SaveCore
		protected override void SaveCore(object context)
		{
		}
		#endregion //SaveCore
		#endregion //Methods

		#region Fields
		public static readonly ObjectModelCalcChainPartManager Instance = new ObjectModelCalcChainPartManager();
		#endregion //Fields
	}
}
