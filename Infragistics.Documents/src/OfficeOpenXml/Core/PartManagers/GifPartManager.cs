/*
 * Describes GIF image parts through one shared instance: the image/gif content type, a base part
 * name in the media folder of each of the Excel, PowerPoint and Word packages, and the Gif image
 * format. Nothing is stored beyond constants.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
    using Infragistics.Documents.OfficeOpenXml.Core;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Imaging;

    [ExcludeFromCodeCoverage]
    internal sealed class GifPartManager : ImagePartManagerBase
    {
        #region Constants

        public const string ContentTypeValue = "image/gif";

        /// <summary>
        /// One base name per application, each returned by the matching override below.
        /// </summary>
        public const string BaseExcelPartNameValue = "/xl/media/image.gif";
        public const string BasePowerPointPartNameValue = "/ppt/media/image.gif";
        public const string BaseWordPartNameValue = "/word/media/image.gif";

        #endregion // Constants

        #region Static

        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly GifPartManager Instance = new GifPartManager();
        #endregion // Static

        #region Constructor

        private GifPartManager() 
            : base()
        {
        }

        #endregion // Constructor

        #region Base Class Overrides

        #region BaseExcelPartName

        public override string BaseExcelPartName
        {
            get { return GifPartManager.BaseExcelPartNameValue; }
        }

        #endregion // BaseExcelPartName

        #region BasePowerPointPartName

        public override string BasePowerPointPartName
        {
            get { return GifPartManager.BasePowerPointPartNameValue; }
        }

        #endregion // BasePowerPointPartName

        #region BaseWordPartName

        public override string BaseWordPartName
        {
            get { return GifPartManager.BaseWordPartNameValue; }
        }

        #endregion // BaseWordPartName

        #region ContentType

		/// <summary>
		/// Gets the content type of the part to which this part manager is assigned.
		/// </summary>
        public sealed override string ContentType
        {
            get { return GifPartManager.ContentTypeValue; }
        }

        #endregion // ContentType

        #region GetFormat

        /// <summary>
        /// Ignores partFileName and always reports Gif, so even a name ending in another extension
        /// is treated as a GIF by this manager.
        /// </summary>
        public override ImageFormat GetFormat(string partFileName)
        {
            return ImageFormat.Gif;
        }
        #endregion // GetFormat

        #endregion // Base Class Overrides
    }
}
