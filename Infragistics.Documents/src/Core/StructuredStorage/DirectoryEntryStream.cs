/*
 * Ties a storage stream to its directory entry, so the entry's first sector and size follow every
 * change the stream makes. The entry's modification time is stamped once the stream is disposed
 * after a write of at least one byte.
 */
using System;
using System.Text;

namespace Infragistics.Documents.Core.StructuredStorage
{
	internal class DirectoryEntryStream : StructuredStorageStream
	{
		private DirectoryEntry directoryEntry;
		private bool isDirty;

		/// <summary>
		/// Defaults to a regular stream rather than a short one.
		/// </summary>
		public DirectoryEntryStream(StructuredStorageManager structuredStorage, DirectoryEntry directoryEntry)
			: this(structuredStorage, directoryEntry, false)
		{
		}

		public DirectoryEntryStream(StructuredStorageManager structuredStorage, DirectoryEntry directoryEntry, bool isShortStream)
				: base(structuredStorage, directoryEntry.FirstSectorId, directoryEntry.Size, isShortStream)
		{
			this.directoryEntry = directoryEntry;
		}

		/// <summary>
		/// Only an explicit dispose after writing updates the timestamp. The current time is
		/// converted to a Windows file time and then to bytes by BitConverter. The flag is cleared
		/// so that a second Dispose does not stamp again. Base disposal sits in finally, so it runs
		/// even if stamping throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (this.isDirty)
					{
						this.directoryEntry.TimeStampModification = BitConverter.GetBytes(DateTime.Now.ToFileTime());
						this.isDirty = false;
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		protected override void SetFirstSectorId(int firstSectorId)
		{
			base.SetFirstSectorId(firstSectorId);
			this.directoryEntry.FirstSectorId = firstSectorId;
		}

		internal override void SetLengthInternal(int value)
		{
			base.SetLengthInternal(value);
			this.directoryEntry.Size = value;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			base.Write(buffer, offset, count);
			// Zero-byte writes leave the entry unmarked.
			if (count > 0)
				this.isDirty = true;
		}
	}
}
