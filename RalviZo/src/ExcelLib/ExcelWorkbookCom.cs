/*
 * Drives the installed spreadsheet application through automation to open one file, hand its
 * sheets to callers and save it. The constructor starts the application, opens the workbook and
 * wraps its sheet collection in ExcelWorksheetsCom, which builds one sheet wrapper per sheet up
 * front. Dispose must run when callers are done: it closes the workbook without saving, quits the
 * application, then releases the automation objects and the sheet wrappers.
 */
using RalviZo.Lib;
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace RalviZo.ExcelLib
{
    public class ExcelWorkbookCom : ExcelWorkbookBase, IDisposable
    {
        /// <summary>
        /// The application, its workbook collection and the opened workbook are each kept in a
        /// field so that Dispose can release all three.
        /// </summary>
        private Excel.Application _application;
        private Excel.Workbooks _workbooks;
        private Excel.Workbook _workbook;

        private ExcelWorksheetsCom _worksheets;

        public ExcelWorkbookCom(string fileName)
        {
            _application = new Excel.Application();
            try
            {
            // With alerts off, prompts the application would raise, such as an overwrite
            // confirmation during SaveAs, take their default answer instead of waiting for a user.
            _application.DisplayAlerts = false;
            _application.ScreenUpdating = false;
            _workbooks = _application.Workbooks;
            // Only the file name is given; every other Open option falls back to the application's
            // default.
            _workbook = _workbooks.Open(fileName, /*UpdateLinks*/Type.Missing, /*ReadOnly*/Type.Missing, /*Format*/Type.Missing, /*Password*/Type.Missing, /*WriteResPassword*/Type.Missing,
                /*IgnoreReadOnlyRecommended*/Type.Missing, /*Origin*/Type.Missing, /*Delimiter*/Type.Missing, /*Editable*/Type.Missing, /*Notify*/Type.Missing,
                /*Converter*/Type.Missing, /*AddToMru*/Type.Missing, /*Local*/Type.Missing, /*CorruptLoad*/ Type.Missing);
            _worksheets = new ExcelWorksheetsCom(_workbook);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public override ExcelWorksheetsBase Sheets => _worksheets;

        public override int MaxRowCount => throw new NotImplementedException();

        public override int MaxColumnCount => throw new NotImplementedException();

        public override void Save(string fileName)
        {
            // After SaveAs the workbook is tied to the new file, so a later Save() writes there
            // rather than to the file that was opened.
            _workbook.SaveAs(fileName, /*FileFormat*/Type.Missing, /*Password*/Type.Missing, /*WriteResPassword*/Type.Missing, /*ReadOnlyRecommended*/Type.Missing, /*CreateBackup*/Type.Missing,
                Excel.XlSaveAsAccessMode.xlNoChange, /*ConflictResolution*/Type.Missing, /*AddToMru*/Type.Missing, /*TextCodepage*/Type.Missing, /*TextVisualLayout*/Type.Missing, /*Local*/Type.Missing);
        }

        public override void Save()
        {
            _workbook.Save();
        }
        #region IDisposable
        public void Dispose()
        {
            if (_workbook != null)
            {
                //*** Workbookを閉じる
                try
                {
                    // Passing false discards unsaved changes, so callers must call Save before
                    // Dispose to keep their edits.
                    _workbook.Close(false);
                }
                catch (Exception e)
                {
                    // The failure is logged and swallowed so that Quit and the releases below
                    // still run.
                    LogController.logger.Info($"Workbook Close Error.", e);
                }
            }

            if (_application != null)
            {
                //プロセスを終了させる
                try
                {
                    _application.Quit();
                }
                catch (Exception e)
                {
                    LogController.logger.Info($"Workbook Close Error.", e);
                }
            }

            //*** COM参照カウントをデクリメント
            //Application生成の反対の順序で行う
            ComRelease.FinalReleaseComObjects(_workbook, _workbooks, _application);

            if (_worksheets != null)
            {
                _worksheets.Dispose();
            }
        }
        #endregion

    }

    public class ExcelWorksheetsCom : ExcelWorksheetsBase, IDisposable
    {
        /// <summary>
        /// Built once in the constructor; the indexer and Count read only this array, so sheets
        /// added to the workbook later are not counted.
        /// </summary>
        private ExcelWorksheetCom[] _worksheet;

        private Excel.Sheets _worksheets;

        public ExcelWorksheetsCom(Excel.Workbook workbook)
        {
            _worksheets = workbook.Sheets;
            _worksheet = ExcelWorksheetCom.CreateWorksheet(_worksheets);
        }

        /// <summary>
        /// The index goes straight into the wrapper array, so it is zero-based here and any value
        /// outside 0 to Count-1 throws IndexOutOfRangeException.
        /// </summary>
        public override ExcelWorksheetBase this[int i]
        {
            get
            {
                return _worksheet[i];
            }
        }

        public override int Count
        {
            get
            {
                return _worksheet.Length;
            }
        }

        public void Dispose()
        {
            ComRelease.FinalReleaseComObjects(_worksheets);
            if(_worksheet != null)
            {
                for (var i = 0; i < _worksheet.Length; ++i)
                {
                    _worksheet[i].Dispose();
                }
            }
        }
    }

}
