using System;
using System.ComponentModel;
using Infragistics.Documents.Excel.Serialization;

namespace Infragistics.Documents.Excel.CalcEngine
{
	#region UltraCalcException Class

	/// <summary>
	/// Base class for all Excel Calc Exceptions.
	/// </summary>
	internal class UltraCalcException : Exception
	{
		/// <summary>
		/// Indicates the in the Exception Message there is a place for formula location placeholder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly object LocationPlaceholder = new object();

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraCalcException"/> class.
		/// </summary>
		public UltraCalcException() : base() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraCalcException"/> class.
		/// </summary>
		/// <param name="message">Error message of the exception.</param>
		public UltraCalcException(String message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraCalcException"/> class.
		/// </summary>
		/// <param name="message">Error message of the exception.</param>
		/// <param name="innerException">Inner exception of this exception instance.</param>
		public UltraCalcException(String message, Exception innerException) : base(message, innerException) { }

		#endregion //Constructor
	} 

	#endregion // UltraCalcException Class

	#region UltraCalcErrorException Class

	/// <summary>
	/// Exception that wraps a calculation error value.
	/// </summary>
	internal class UltraCalcErrorException : UltraCalcException
	{
		ExcelCalcErrorValue value;

		#region Constructor

		/// <summary>
		/// Instantiates Error Exception with a given error value.
		/// </summary>
		public UltraCalcErrorException(ExcelCalcErrorValue errorValue)
		{
			// No message is passed to the base, so Exception.Message is the framework's default
			// text. The error itself is read through Value. A null errorValue is not rejected
			// here, but ToString then throws.
			this.value = errorValue;
		}


		#endregion //Constructor

		#region Public Properties

		/// <summary>
		/// Gets the wrapped value of the exception.
		/// </summary>
		public ExcelCalcErrorValue Value
		{
			get { return this.value; }
		}

		#endregion //Public Properties

		#region ToString

		/// <summary>
		/// Returns a formulized version of the value by its ToString() method.
		/// </summary>
		/// <returns>Formulized version of the wrapped value.</returns>
		public override string ToString()
		{
			// This gives the short formula error text of the wrapped value, not the readable
			// message or a stack trace.
			return this.value.ToString();
		}

		#endregion //ToString
	}

	#endregion // UltraCalcErrorException Class

	#region ExcelCalcErrorValue Class

	/// <summary>
	/// Class that stores the error value of the calculation or formula tree 
	/// items that resulted in a error.
	/// </summary>
	/// <remarks>
	/// In Excel there is a set of predefined error messages some of which
	/// relate to external references not used in our engine. There there is a limited
	/// set that we need to support to assign to our Exception constant.
	/// </remarks>
	public class ExcelCalcErrorValue
	{
		private ExcelCalcErrorCode errorCode;
		private String errorMessage;
		/// <summary>
		/// This is set only by the three-argument constructor and stays null otherwise.
		/// </summary>
		private object errorValue;

		#region Constructors

		/// <summary>
		/// Instantiate error value with predefined error code.
		/// </summary>
		/// <param name="code">
		/// Predefined error code. Using this, error
		/// message will get assigned automatically.
		/// </param>
		public ExcelCalcErrorValue(ExcelCalcErrorCode code)
		{
			this.errorCode = code;



			// Each code maps to its own "Error_" resource key, so the order of the tests does not
			// matter. Any code not listed here, including an undefined cast value, gets the
			// Unknown message.
			if (code == ExcelCalcErrorCode.Div)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Div");
			}
			else if (code == ExcelCalcErrorCode.NA)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_NA");
			}
			else if (code == ExcelCalcErrorCode.Num)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Num");
			}
			else if (code == ExcelCalcErrorCode.Reference)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Reference");
			}
			else if (code == ExcelCalcErrorCode.Value)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Value");
			}
			else if (code == ExcelCalcErrorCode.Null)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Null");
			}
			else if (code == ExcelCalcErrorCode.Name)
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Name");
			}
			else
			{
				this.errorMessage = Utilities.GetString("Error_UCErrorCode_Unknown");
			}
		}

		/// <summary>
		/// Instantiate error value with preset error code and custom
		/// error message.
		/// </summary>
		/// <param name="code">Predefiend code.</param>
		/// <param name="message">Custom error message.</param>
		public ExcelCalcErrorValue(ExcelCalcErrorCode code, String message)
		{
			// The message is stored as given and never looked up from resources, so Message can be
			// null or empty here.
			this.errorCode = code;
			this.errorMessage = message;
		}

		/// <summary>
		/// Instantiate error value with predefined error code and value 
		/// that caused this value.
		/// </summary>
		/// <param name="code">Predefined erro code.</param>
		/// <param name="message">Custom error meesage about the error.</param>
		/// <param name="value">Wrapper Error value.</param>
		public ExcelCalcErrorValue(ExcelCalcErrorCode code, String message, object value)
		{
			this.errorCode = code;
			this.errorMessage = message;
			this.errorValue = value;
		}

		#endregion // Constructors

		#region Public Properties

		/// <summary>
		/// Gets the Predefined Error code.
		/// </summary>
		public ExcelCalcErrorCode Code
		{
			get { return this.errorCode; }
		}

		/// <summary>
		/// Gets the custom error message for this error.
		/// </summary>
		public string Message
		{
			get { return this.errorMessage; }
		}

		/// <summary>
		/// Gets the custom error value that caused this error calling, if there is any.
		/// </summary>
		public object ErrorValue
		{
			get { return this.errorValue; }
		}


		#endregion // Public Properties

		#region ToString

		/// <summary>
		/// Returns a string representation of the error.
		/// </summary>
		/// <returns>String that represents the contents of the error.</returns>
		/// <remarks>
		/// This method returns formulized strings that start with a '#',
		/// and it does not return the message.
		/// </remarks>
		public override string ToString()
		{

			// This uses the "Value_" resource keys, the short error text shown in cells, rather
			// than the "Error_" messages chosen in the constructor. Unlisted codes fall through to
			// Unknown.
			if (this.errorCode == ExcelCalcErrorCode.Div)
			{
				return Utilities.GetString("Value_UCErrorCode_Div");
			}
			else if (this.errorCode == ExcelCalcErrorCode.Num)
			{
				return Utilities.GetString("Value_UCErrorCode_Num");
			}
			else if (this.errorCode == ExcelCalcErrorCode.NA)
			{
				return Utilities.GetString("Value_UCErrorCode_NA");
			}
			else if (this.errorCode == ExcelCalcErrorCode.Value)
			{
				return Utilities.GetString("Value_UCErrorCode_Value");
			}
			else if (this.errorCode == ExcelCalcErrorCode.Reference)
			{
				return Utilities.GetString("Value_UCErrorCode_Reference");
			}
			else if (this.errorCode == ExcelCalcErrorCode.Null)
			{
				return Utilities.GetString("Value_UCErrorCode_Null");
			}
			else if (this.errorCode == ExcelCalcErrorCode.Name)
			{
				return Utilities.GetString("Value_UCErrorCode_Name");
			}
			return Utilities.GetString("Value_UCErrorCode_Unknown");
		}

		/// <summary>
		/// If the wrapped value is already an UltraCalcException, that same instance is thrown, so
		/// its type and message reach the caller unchanged. Any other value, including null, is
		/// wrapped in a new UltraCalcErrorException that carries this error value.
		/// </summary>
		internal void RaiseException()
		{
			// The "is" test is false for null, so a missing error value takes the wrapping branch.
			if (this.errorValue is UltraCalcException)
				throw (UltraCalcException)this.errorValue;
			else
				throw new UltraCalcErrorException(this);
		}

		#endregion //ToString

		/// <summary>
		/// These shared instances work because the code and message are assigned only in
		/// constructors and no setter exists. Every #NAME? or #REF! occurrence can reuse one
		/// object.
		/// </summary>
		internal static readonly ExcelCalcErrorValue NameError = new ExcelCalcErrorValue(ExcelCalcErrorCode.Name);

		internal static readonly ExcelCalcErrorValue ReferenceError = new ExcelCalcErrorValue(ExcelCalcErrorCode.Reference);
	} 

	#endregion // ExcelCalcErrorValue Class
}
