/*
 * Calculation service that PreProcess hands to the workbook before it recalculates the whole book:
 * it only records that the engine met circular references, which PreProcess then reports
 * (ExcelMessage60) and stops the import.
 */
using DevExpress.Spreadsheet;
using DevExpress.XtraSpreadsheet.Services;

namespace ConMasClient.Common.ExcelProcessor
{
    public class TestCustomCalculationService : ICustomCalculationService
    {
        public TestCustomCalculationService(Workbook workbook)
        {
        }

        /// <summary>
        /// 循環参照を検出した
        /// </summary>
        public bool CircularReferenceDetected { get; private set; }

        public void OnBeginCircularReferencesCalculation()
        {
            CircularReferenceDetected = true;
        }
    }
}
