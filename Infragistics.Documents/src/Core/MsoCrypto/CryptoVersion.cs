/*
 * Represents the major/minor version pair found in an encryption header and sorts it into one of
 * several encryption kinds. A version is read or written as two consecutive 16-bit values, major
 * first. Each Is* property tests the pair against a fixed minor and a set of accepted majors.
 * Equality compares both numbers, and the static instances give one pair per kind for writing or
 * comparing. Several kinds share minor 2 and accept overlapping majors, so one pair can satisfy
 * more than one Is* test.
 */
using System;
using System.IO;

namespace Infragistics.Documents.Core.MsoCrypto
{
	/// <summary>
	/// Encryption version.
	/// </summary>
	struct CryptoVersion
	{
		/// <summary>
		/// Kinds that accept several majors list each one as a separate A/B/C constant. The static
		/// instances below use the last of them, while the Is* properties accept all of them.
		/// </summary>
		const UInt16 AgileEncryptionMajor = 4;
		const UInt16 AgileEncryptionMinor = 4;
		const UInt16 ExtensibleEncryptionMajorA = 3;
		const UInt16 ExtensibleEncryptionMajorB = 4;
		const UInt16 ExtensibleEncryptionMinor = 3;
		const UInt16 RC4CryptoAPIEncryptionMajorA = 2;
		const UInt16 RC4CryptoAPIEncryptionMajorB = 3;
		const UInt16 RC4CryptoAPIEncryptionMajorC = 4;
		const UInt16 RC4CryptoAPIEncryptionMinor = 2;
		const UInt16 RC4EncryptionMajor = 1;
		const UInt16 RC4EncryptionMinor = 1;
		const UInt16 StandardEncryptionMajorA = 3;
		const UInt16 StandardEncryptionMajorB = 4;
		const UInt16 StandardEncryptionMinor = 2;

		/// <summary>
		/// Specifies encryption using the Agile Encryption Algorithm.
		/// </summary>
		public static readonly CryptoVersion Agile = new CryptoVersion(AgileEncryptionMajor, AgileEncryptionMinor);
		/// <summary>
		/// Specifies encryption using an extended version of one of the other encryption algorithms.
		/// </summary>
		public static readonly CryptoVersion Extensible = new CryptoVersion(ExtensibleEncryptionMajorB, ExtensibleEncryptionMinor);
		/// <summary>
		/// Specifies encryption using the RC4 stream cipher.
		/// </summary>
		public static readonly CryptoVersion RC4 = new CryptoVersion(RC4EncryptionMajor, RC4EncryptionMinor);
		/// <summary>
		/// Holds (4, 2), the same pair as Standard, so == and Equals treat RC4CryptoAPI and
		/// Standard as equal.
		/// </summary>
		public static readonly CryptoVersion RC4CryptoAPI = new CryptoVersion(RC4CryptoAPIEncryptionMajorC, RC4CryptoAPIEncryptionMinor);
		/// <summary>
		/// Specifies encryption using a block cipher from a cryptography provider. 
		/// </summary>
		public static readonly CryptoVersion Standard = new CryptoVersion(StandardEncryptionMajorB, StandardEncryptionMinor);
		///<summary>
		/// Specifies encryption using version 1.0 encryption methods. This is an unknown encryption type.
		/// </summary>
		public static readonly CryptoVersion Version1_0 = new CryptoVersion(0x0001, 0x0000);

		/// <summary>
		/// Initializes a new instance of the <see cref="CryptoVersion"/> struct.
		/// </summary>
		/// <param name="vMajor">The major version number.</param>
		/// <param name="vMinor">The minor version number.</param>
		public CryptoVersion(UInt16 vMajor, UInt16 vMinor)
		{
			// Both values are stored unchanged. Any pair is accepted, including pairs that match
			// none of the Is* properties.
			this.VMajor = vMajor;
			this.VMinor = vMinor;
		}

		/// <summary>
		/// Compares this instance to another <see cref="CryptoVersion"/> instance.
		/// </summary>
		/// <param name="obj">Another instance of <see cref="CryptoVersion"/>.</param>
		/// <returns><p class="body">True if the two instances are equal, False otherwise.</p></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "Logically redundant but required by compiler.")]
		public override bool Equals(object obj)
		{
			// The nullable cast yields null when obj is null or is not a boxed CryptoVersion, so
			// such input returns false instead of throwing.
			CryptoVersion? cryptoVersion = obj as CryptoVersion?;
			if (cryptoVersion == null)
				return false;
			// Delegates to == so that Equals and the operator always agree.
			return this == (CryptoVersion)cryptoVersion;
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Puts the major in the high 16 bits and the minor in the low 16, so distinct pairs
			// never share a hash. For example, (4, 4) gives 0x00040004, which is 262148.
			return this.VMajor << 16 | this.VMinor;
		}

		/// <summary>
		/// Compares two <see cref="CryptoVersion"/> instances.
		/// </summary>
		/// <param name="a">One <see cref="CryptoVersion"/> instance.</param>
		/// <param name="b">Another <see cref="CryptoVersion"/> instance.</param>
		/// <returns>True if the two instances are equal, False otherwise.</returns>
		public static bool operator ==(CryptoVersion a, CryptoVersion b)
		{
			return a.VMajor == b.VMajor && a.VMinor == b.VMinor;
		}

		/// <summary>
		/// Compares two <see cref="CryptoVersion"/> instances.
		/// </summary>
		/// <param name="a">One <see cref="CryptoVersion"/> instance.</param>
		/// <param name="b">Another <see cref="CryptoVersion"/> instance.</param>
		/// <returns>False if the two instances are equal, True otherwise.</returns>
		public static bool operator !=(CryptoVersion a, CryptoVersion b)
		{
			return a.VMajor != b.VMajor || a.VMinor != b.VMinor;
		}

		/// <summary>
		/// Reads a <see cref="CryptoVersion"/> instance from the file.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <returns>A version instance read from the file.</returns>
		public static CryptoVersion Read(BinaryReader reader)
		{
			// C# evaluates arguments left to right, so the first UInt16 in the stream becomes the
			// major and the second the minor. BinaryReader reads each one little-endian and throws
			// EndOfStreamException if fewer than four bytes remain.
			return new CryptoVersion(reader.ReadUInt16(), reader.ReadUInt16());
		}

		/// <summary>
		/// Writes a <see cref="CryptoVersion"/> instance to the file.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		public void Write(Stream stream)
		{
			// Writes the major before the minor, which is the order Read expects.
			CryptoUtilities.WriteUInt16(stream, this.VMajor);
			CryptoUtilities.WriteUInt16(stream, this.VMinor);
		}

		/// <summary>
		/// Writes a <see cref="CryptoVersion"/> instance to the file.
		/// </summary>
		/// <param name="writer">The stream to write to.</param>
		public void Write(BinaryWriter writer)
		{
			// Each call writes a UInt16 as two little-endian bytes, four bytes in total, matching
			// what Read consumes.
			writer.Write(this.VMajor);
			writer.Write(this.VMinor);
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="CryptoVersion"/> instance represents an Agile encrypted file.
		/// </summary>
		public bool IsAgile
		{
			get { return this.VMajor == AgileEncryptionMajor && this.VMinor == AgileEncryptionMinor; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="CryptoVersion"/> instance represents an Extensible encrypted file.
		/// </summary>
		public bool IsExtensible
		{
			// Accepts majors 3 and 4 with minor 3. For example, (3, 3) and (4, 3) are extensible,
			// while (2, 3) is not.
			get { return (this.VMajor == ExtensibleEncryptionMajorA || this.VMajor == ExtensibleEncryptionMajorB) && this.VMinor == ExtensibleEncryptionMinor; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="CryptoVersion"/> instance represents an RC4 encrypted file.
		/// </summary>
		public bool IsRC4
		{
			// Matches only the exact pair (1, 1). Version1_0, which is (1, 0), matches none of the
			// Is* properties.
			get { return this.VMajor == RC4EncryptionMajor && this.VMinor == RC4EncryptionMinor; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="CryptoVersion"/> instance represents an CryptoAPI RC4 encrypted file.
		/// </summary>
		public bool IsRC4CryptoAPI
		{
			// Accepts majors 2, 3 and 4 with minor 2. The pairs (3, 2) and (4, 2) also satisfy
			// IsStandard, so these two properties alone cannot tell such a file apart.
			get { return (this.VMajor == RC4CryptoAPIEncryptionMajorA || this.VMajor == RC4CryptoAPIEncryptionMajorB || this.VMajor == RC4CryptoAPIEncryptionMajorC) && this.VMinor == RC4CryptoAPIEncryptionMinor; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="CryptoVersion"/> instance represents a Standard encrypted file.
		/// </summary>
		public bool IsStandard
		{
			// Accepts majors 3 and 4 with minor 2, which is a subset of the pairs IsRC4CryptoAPI
			// accepts.
			get { return (this.VMajor == StandardEncryptionMajorA || this.VMajor == StandardEncryptionMajorB) && this.VMinor == StandardEncryptionMinor; }
		}

		/// <summary>
		/// The major version number.
		/// </summary>
		public readonly UInt16 VMajor;

		/// <summary>
		/// The minor version number.
		/// </summary>
		public readonly UInt16 VMinor;
	}
}
