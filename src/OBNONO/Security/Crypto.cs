/*
 * Encrypts and decrypts strings with AES under a key derived from a shared secret. Encryption
 * writes a fresh IV followed by the ciphertext and Base64-encodes them together. Decryption reads
 * the IV back from the front and decrypts the rest, so both sides need the same secret.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace OBNONO.Security
{
	/// <summary>
	/// AES of a string with a shared secret; the random IV leads the Base64 output. A value that
	/// fails to decrypt throws.
	/// </summary>
	public static class Crypto
	{
		private static readonly byte[] salt = Encoding.ASCII.GetBytes("OBNONO.Security.Crypto.Salt");

		private static Aes CreateAes(string sharedSecret)
		{
			Aes aes = Aes.Create();
			// PBKDF2 over the secret with a fixed salt and 1000 iterations; a KeySize of 256 bits
			// asks for 32 bytes.
			aes.Key = new Rfc2898DeriveBytes(sharedSecret, salt, 1000).GetBytes(aes.KeySize / 8);
			return aes;
		}

		public static string EncryptStringAES(string plainText, string sharedSecret)
		{
			using(Aes aes = CreateAes(sharedSecret))
			using(MemoryStream output = new MemoryStream())
			{
				// The IV goes out first, and the CryptoStream must be disposed before ToArray so
				// that its final padded block is written.
				output.Write(aes.IV, 0, aes.IV.Length);
				using(CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] plain = Encoding.UTF8.GetBytes(plainText);
					crypto.Write(plain, 0, plain.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}

		public static string DecryptStringAES(string cipherText, string sharedSecret)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			using(Aes aes = CreateAes(sharedSecret))
			{
				// The IV is one block long, so a 128-bit block gives 16 bytes.
				byte[] iv = new byte[aes.BlockSize / 8];
				if(data.Length < iv.Length)
				{
					throw new CryptographicException("cipher text is too short");
				}
				Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				using(ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					// Decryption starts after the IV prefix and runs to the end of the data.
					byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
	}
}
