/*
 * Declares static fields of the partial ReaderState class: a binary reader, byte buffers and an
 * int-to-string dictionary.
 */
using System.Collections.Generic;
using System.IO;

internal static partial class ReaderState
{
	static BinaryReader reader;
	static byte[] reserved;
	static short reserved2;
	static int reserved3;
	static readonly Dictionary<int, string> _dictTempString = new Dictionary<int, string>(4);
    static byte[] _buffer;
}
