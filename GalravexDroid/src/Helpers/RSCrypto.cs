/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, using PCLCrypto. The
 * 32-byte key is derived from a password and a random 16-byte salt, with 1000 iterations by
 * default. EncryptAes lays out its output as salt, then IV, then ciphertext, and DecryptAes reads
 * the same offsets back. Both calls must therefore use the same password and the same layout.
 */
using System.Linq;
using System.Text;
using PCLCrypto;
using CyveTix;

namespace Galravex.Droid.Helpers
{
	public static class RSCrypto
	{
		const string _cryptoSalt = "CRYPTO_SALT_PLACEHOLDER";
		const string _password = "CRYPTO_PASSWORD_PLACEHOLDER";

		public static byte[] CreateSalt(int lengthInBytes)
		{
			return WinRTCrypto.CryptographicBuffer.GenerateRandom(lengthInBytes);
		}

		public static byte[] CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
		{
			// The same password, salt, iteration count and length always give the same key, which
			// is how DecryptAes rebuilds the key from the stored salt.
			var derivedKey = NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes);
			return derivedKey;
		}

		public static byte[] EncryptAes(string data, string password = _password)
		{
			// A random salt and IV for each value, kept in front of the cipher text for DecryptAes.
			var salt = CreateSalt(16);
			var iv = CreateSalt(16);
			var derivedKey = CreateDerivedKey(password, salt);
			var algorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
			var key = algorithm.CreateSymmetricKey(derivedKey);
			var rawBytes = WinRTCrypto.CryptographicEngine.Encrypt(key, Encoding.UTF8.GetBytes(data), iv);

			return salt.Concat(iv).Concat(rawBytes).ToArray();
		}

		public static string DecryptAes(byte[] data, string password = _password)
		{
			// Bytes 0 to 15 are the salt and bytes 16 to 31 are the IV. For example, in a 48-byte
			// input, bytes 32 to 47 are the ciphertext.
			var derivedKey = CreateDerivedKey(password, data.Take(16).ToArray());
			var algorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
			var key = algorithm.CreateSymmetricKey(derivedKey);
			var rawBytes = WinRTCrypto.CryptographicEngine.Decrypt(key, data.Skip(32).ToArray(), data.Skip(16).Take(16).ToArray());

			return Encoding.UTF8.GetString(rawBytes, 0, rawBytes.Length);
		}
		
	}
	
}
