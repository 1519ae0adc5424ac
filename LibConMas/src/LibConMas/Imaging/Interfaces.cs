/*
 * Contracts for image processing: one operation that turns a ConMasImage into another, a reader
 * that opens an image file and returns its pages one at a time, and a barcode scanner returning
 * results for an image.
 */
using System;

namespace LibConMas.Imaging
{
	/// <summary>
	/// 画像操作
	/// </summary>
	public interface IOperation
	{
		/// <summary>
		/// 操作種別
		/// </summary>
		Operator Operator { get; }
		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		ConMasImage Operate(ConMasImage image);
	}

	public interface IMultiPageImage : IDisposable
	{
		void Open(string fileName);

		// stream Close 処理
		void streamClose();

		ConMasImage GetPage(int page);
		bool IsOpened { get; }

		int Pages { get; }

		string FileName { get; }

		int Dpi{ get; set; }
	}

	/// <summary>
	/// バーコードリーダインターフェイス
	/// </summary>
	public interface IBarcodeReader
	{
		BarcodeReaderResult[] Scan(ConMasImage image);
	}
}
