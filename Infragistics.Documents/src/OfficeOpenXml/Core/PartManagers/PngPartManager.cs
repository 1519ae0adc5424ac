/*
 * Describes PNG image parts: the image/png content type, a base part name under the media folder
 * for each of Excel, PowerPoint and Word, and the image format it reports. It is a singleton
 * reached through Instance, because the constructor is private. The per-application names are
 * exposed by overriding the ImagePartManagerBase properties.
 */
#pragma warning disable 1591
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
#pragma warning restore 1591
{
	using Infragistics.Imaging;

#pragma warning disable 1591
	/// <summary>
	/// The class is sealed and has exactly one object, the static Instance, because no other code
	/// can call the private constructor.
	/// </summary>
	internal sealed class PngPartManager : ImagePartManagerBase
	{
		#region Constants

		#region ContentType

		/// <summary>
		/// image/png
		/// </summary>
		public const string ContentTypeValue = @"image/png";

		#endregion // ContentType

		#region BasePartName

		/// <summary>
		/// /xl/media/image.png
		/// </summary>
		public const string BaseExcelPartNameValue = @"/xl/media/image.png";

		/// <summary>
		/// /ppt/media/image.png
		/// </summary>
		public const string BasePowerPointPartNameValue = @"/ppt/media/image.png";
		/// <summary>
		/// /word/media/image.png
		/// </summary>
		public const string BaseWordPartNameValue = @"/word/media/image.png";
		#endregion // BasePartName
		#endregion // Constants

		#region Constructor

		/// <summary>
		/// Creates a new part manager
		/// </summary>
		private PngPartManager()
		{
		}

		#endregion // Constructor

		#region BaseExcelPartName
		/// <summary>
		/// The base part name for the part managed by this part manager
		/// </summary>
		public override string BaseExcelPartName
		{
			// Each base part name property returns a fixed constant. For example, Excel PNG parts
			// use /xl/media/image.png.
			get { return BaseExcelPartNameValue; }
		}
		#endregion BaseExcelPartName

		#region BasePowerPointPartName
		/// <summary>
		/// The base part name for the part managed by this part manager
		/// </summary>
		public override string BasePowerPointPartName
		{
			get { return BasePowerPointPartNameValue; }
		}
		#endregion BasePowerPointPartName

		#region BaseWordPartName
		/// <summary>
		/// The base part name for the part managed by this part manager
		/// </summary>
		public override string BaseWordPartName
		{
			get { return BaseWordPartNameValue; }
		}
		#endregion BaseWordPartName

		#region ContentType

		/// <summary>
		/// The content type for parts that are managed by this part manager
		/// </summary>
		public sealed override string ContentType
		{
			// Always image/png, whichever application the part belongs to.
			get { return ContentTypeValue; }
		}

		#endregion // ContentType

		#region GetFormat
		/// <summary>
		/// Gets the format from the specified part.
		/// </summary>
		/// <param name="partFileName">Name of the part file.</param>
		/// <returns>The image format of the part.</returns>
		public override ImageFormat GetFormat(string partFileName)
		{
			// The file name is ignored: every part handled here is reported as Png, whatever its
			// name or extension.
			return ImageFormat.Png;
		}
		#endregion // GetFormat

		#region Instance
		/// <summary>
		/// The instance of this part manager
		/// </summary>
		public static readonly PngPartManager Instance = new PngPartManager();
		#endregion // Instance
	}
#pragma warning restore 1591
}
