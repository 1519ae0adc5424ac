/*
 * Reports whether any worksheet in an Excel Sheets collection has a circular reference. It asks
 * each sheet for its CircularReference range and stops at the first one it finds. Each worksheet
 * and range COM object taken in the loop is released in a finally block, even when the loop breaks
 * early, so Excel is not left holding those references.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;

namespace ConMasClient.Common
{
    public class WorksheetChecker
    {
        private Workbook workbook;

        public WorksheetChecker(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public static bool HasCircularReference(Sheets worksheets)
        {
            if (worksheets == null)
            {
                return false;
            }

            if(worksheets.Count == 0)
            {
                return false;
            }

            bool iscircularReference = false;
            // Sheets is 1-based in Excel interop, so the loop runs from 1 to Count inclusive.
            for (var i = 1; i <= worksheets.Count; i++)
            {
                Worksheet worksheet = (Worksheet)worksheets[i];
                Microsoft.Office.Interop.Excel.Range circular = null;
                try
                {
                    if (worksheet != null)
                    {
                        // A non-null range is taken as proof of a circular reference on this
                        // sheet.
                        circular = worksheet.CircularReference;
                        if (circular != null)
                        {
                            iscircularReference = true;
                            break;
                        }
                    }
                }
                finally
                {
                    if (circular != null)
                    {
                        Marshal.FinalReleaseComObject(circular);
                    }
                    if (worksheet != null)
                    {
                        Marshal.FinalReleaseComObject(worksheet);
                    }
                }
            }
            return iscircularReference;
        }
    }
}
