/*
 * Collects table-level error messages without duplicates and formats them into one text block for
 * display. AddErrorTables appends an entry only when no existing entry has both the same table
 * number and the same message, so one table can carry several distinct messages. GetMessage writes
 * one line per entry in insertion order through the ExcelMessageSub2 format, with the table number
 * as argument 0 and the message as argument 1.
 */
using LibConMas;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ConMasClient.Common
{
    public class ErrorTable
    {
        public int TableNo { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class ErrorTableInfo
    {
        private LanguageFile La;
        //重複しない表番号のリスト
        private List<ErrorTable> _errorTables;
        public List<ErrorTable> ErrorTables { get { return _errorTables; } }
        public ErrorTableInfo()
        {
            La = new LanguageFile();
            _errorTables = new List<ErrorTable>();
        }
        public void AddErrorTables(int tableNo, string errorMessage)
        {
            ErrorTable errorTable = _errorTables.FirstOrDefault(d => d.TableNo == tableNo && d.ErrorMessage == errorMessage);
            if (errorTable == null)
            {
                errorTable = new ErrorTable() { TableNo = tableNo, ErrorMessage = errorMessage };
                _errorTables.Add(errorTable);
            }
        }
        public string GetMessage()
        {
            if (_errorTables.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder message = new StringBuilder();
            foreach (var item in _errorTables)
            {
                message.AppendLine(string.Format(La.ExcelMessageSub2, item.TableNo, item.ErrorMessage));
            }
            return message.ToString();
        }
    }
}
