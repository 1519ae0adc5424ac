/*
 * Opens a user file's data as a stream, choosing short or regular storage from the file's size.
 * When SetLength grows the stream past what the manager accepts as short, it moves the data to
 * regular storage.
 */
using System;

namespace Infragistics.Documents.Core.StructuredStorage
{
	internal class UserFileStream : DirectoryEntryStream
	{
		private File file;

		public UserFileStream(StructuredStorageManager structuredStorage, File file)
			: base(structuredStorage, file, structuredStorage.IsShortStream(file.Size))
		{
			this.file = file;
		}

		public override void SetLength(long value)
		{
			// The data is read into memory before the short stream is truncated and released. A
			// new regular sector is then allocated, the bytes are written back and the old
			// position is restored, after which base.SetLength applies the requested length. Only
			// the short-to-long move is handled here.
			if (this.IsShortStream && this.StorageManager.IsShortStream((int)value) == false)
			{
				// convert to long stream
				long position = this.Position;
				byte[] oldData = new byte[this.Length];
				if (oldData.Length > 0)
				{
					this.Position = 0;
					this.Read(oldData, 0, oldData.Length);
					this.SetLengthInternal(0);
				}

				this.StorageManager.RemoveStream(this);
				this.isShortStream = false;
				this.ResetCache();
				this.SetFirstSectorId(this.StorageManager.AllocateNewSector(-1, this.IsShortStream, this.Type));
				this.file.FirstSectorId = this.FirstSectorId;

				if (oldData.Length > 0)
				{
					this.Position = 0;
					this.Write(oldData, 0, oldData.Length);
					this.Position = position;
				}

			}
			base.SetLength(value);
		}

		/// <summary>
		/// Exposes the base stream's storage kind, which SetLength changes when converting the
		/// data.
		/// </summary>
		public bool IsShortStream
		{
			get { return this.isShortStream; }
		}
	}
}
