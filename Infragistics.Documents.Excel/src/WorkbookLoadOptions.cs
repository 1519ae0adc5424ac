/*
 * Holds the password for opening an encrypted workbook, as either a plain string or a
 * SecureString, never both, because each setter clears the other field. GetOpenPasswordUnicode
 * turns whichever one is set into Unicode bytes, and falls back to a fixed default when neither is
 * set. SetOpenPasswordOnWorkbook copies the stored password onto a workbook.
 */
using System.Security;
using System.Text;

using Infragistics.Documents.Core.Packaging;

namespace Infragistics.Documents.Excel
{
	public class WorkbookLoadOptions : WorkbookOptionsBase
	{
			private string _openPassword;
		private System.Security.SecureString _openPasswordSecure;
		public WorkbookLoadOptions(IPackageFactory packageFactory = null) : base(packageFactory)
		{
		}

		public WorkbookLoadOptions(string openPassword, IPackageFactory packageFactory = null) : base(packageFactory)
		{
			this.OpenPassword = openPassword;
		}

		public WorkbookLoadOptions(SecureString openPasswordSecure, IPackageFactory packageFactory = null, bool verifyExcel2007Xml = true) : base(packageFactory)
		{
			this.OpenPasswordSecure = openPasswordSecure;
		}

		internal byte[] GetOpenPasswordUnicode()
		{
			if (this.HasOpenPassword)
				return Utilities.GetPasswordUnicode(this.OpenPassword, this.OpenPasswordSecure);

			// default to a unicode VelvetSweatshop 
			return Encoding.Unicode.GetBytes("VelvetSweatshop");
		}

		internal void SetOpenPasswordOnWorkbook(Workbook workbook)
		{
			// At most one of these branches runs, because the setters leave only one password
			// non-null.
			if (this.OpenPassword != null)
				workbook.SetOpenPassword(this.OpenPassword);

			if (this.OpenPasswordSecure != null)
				workbook.SetOpenPassword(this.OpenPasswordSecure);
		}

		internal bool HasOpenPassword
		{
			get
			{
				return this._openPassword != null || this._openPasswordSecure != null;
			}
		}

		public string OpenPassword
		{
			get
			{
				return this._openPassword;
			}
			set
			{
				this._openPassword = value;
				this._openPasswordSecure = null; // only one may be set
			}
		}

		public SecureString OpenPasswordSecure
		{
			get
			{
				return this._openPasswordSecure;
			}
			set
			{
				this._openPassword = null;	// only one may be set
				this._openPasswordSecure = value;
			}
		}

	}
}
