/*
 * Holds image bytes with their format, taken either as a given array or read in full from a
 * stream, and writes them back out unchanged.
 */
using Infragistics.Imaging;
namespace Infragistics.Documents.Core
{
	internal class ImageData
	{
		private readonly byte[] _data;
		private readonly ImageFormat _format;

		public ImageData(ImageFormat format, byte[] data)
		{
			// The array is kept by reference, so later changes by the caller show through Data.
			this._data = data;
			this._format = format;
		}

		public ImageData(ImageFormat format, System.IO.Stream stream)
		{
			this._format = format;
			this._data = Utilities.StreamToArray(stream);
		}

		public byte[] Data
		{
			get
			{
				return this._data;
			}
		}
		public ImageFormat Format
		{
			get
			{
				return this._format;
			}
		}
		public object Tag { get; set; }

		public void Save(System.IO.Stream stream)
		{
			stream.Write(this._data, 0, this._data.Length);
		}
	}
}
