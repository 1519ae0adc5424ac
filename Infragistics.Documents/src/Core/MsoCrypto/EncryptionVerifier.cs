using Infragistics.Documents.Core.Streams;
using System.IO;

namespace Infragistics.Documents.Core.MsoCrypto
{
	/// <summary>
	/// Defines the verifier structure.
	/// </summary>
	/// <remarks>
	/// <para class="body"><see cref="EncryptionVerifier"/> defines the structure of the values that are used when verifying that a password is correct.</para>
	/// <para class="body">When writing the document, a random array of data is created, encrypted using the encryption algorithm
	/// and designated password and then that data is passed to a hash algorithm. The same encryption algorithm and hash algorithm
	/// were used for all file formats (for each version created). When opening the document, the same salt value and encryption
	/// algorithm with the user supplied password is used to decrypt the verifier and the verifier hash. If a hash of that same
	/// data matches the 'Verifier Hash' that was extracted, the password is validated.</para>
	/// </remarks>
	internal struct EncryptionVerifier
	{
		public byte[] Salt;
		public byte[] EncryptedVerifier;
		public uint VerifierHashSize;
		public byte[] EncryptedVerifierHash;

		public EncryptionVerifier(byte[] salt, uint verifierHashSize)
		{
			this.Salt = salt;
			this.VerifierHashSize = verifierHashSize;
			
			this.EncryptedVerifier = null;
			this.EncryptedVerifierHash = null;
		}

		public static EncryptionVerifier Read(BinaryReader reader, int encryptedVerifierHashSize)
		{
			EncryptionVerifier verifier;

			uint saltSize = reader.ReadUInt32();
			verifier.Salt = reader.ReadBytes((int)saltSize);
			verifier.EncryptedVerifier = reader.ReadBytes(0x10);
			verifier.VerifierHashSize = reader.ReadUInt32();
			verifier.EncryptedVerifierHash = reader.ReadBytes(encryptedVerifierHashSize);

			return verifier;
		}

		public void Write(BinaryWriter writer)
		{
			writer.Write((uint)this.Salt.Length);
			writer.Write(this.Salt);
			writer.Write(this.EncryptedVerifier);
			writer.Write(this.VerifierHashSize);
			writer.Write(this.EncryptedVerifierHash);
		}
	}
}
