/*
 * Carries an error code and optional remark strings for Excel failures; no message is passed to
 * the base Exception.
 */
using System;

namespace RalviZo.Lib
{
    /// <summary>
    /// Excel操作で発生するエラーの例外クラス
    /// </summary>
    public class ExcelControllerException : Exception
    {
        public string Code { get; set; }

        public string[] Remarks { get; set; }

        public ExcelControllerException(string code)
        {
            this.Code = code;
            this.Remarks = null;
        }

        public ExcelControllerException(string code, string[] args)
        {
            this.Code = code;
            // Copies args into a new array, so later changes to args are not seen; null args
            // throws.
            this.Remarks = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                this.Remarks[i] = args[i];
            }
        }
    }
}
