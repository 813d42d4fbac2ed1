// Stand-in for PCLCrypto: random bytes, PBKDF2 and AES-CBC with PKCS#7 padding, done by System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum SymmetricAlgorithm { AesCbcPkcs7 }

    public interface ICryptographicBuffer { byte[] GenerateRandom(int length); }

    public interface ICryptographicKey { }

    public interface ISymmetricKeyAlgorithmProvider { ICryptographicKey CreateSymmetricKey(byte[] keyMaterial); }

    public interface ISymmetricKeyAlgorithmProviderFactory { ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm); }

    public interface ICryptographicEngine
    {
        byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null);
        byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null);
    }

    public interface IDeriveBytes { byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes); }

    public static class WinRTCrypto
    {
        public static ICryptographicBuffer CryptographicBuffer { get; } = new Impl();
        public static ISymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new Impl();
        public static ICryptographicEngine CryptographicEngine { get; } = new Impl();

        class AesKey : ICryptographicKey { public byte[] Key; }

        class Impl : ICryptographicBuffer, ISymmetricKeyAlgorithmProviderFactory, ISymmetricKeyAlgorithmProvider, ICryptographicEngine
        {
            public byte[] GenerateRandom(int length) => RandomNumberGenerator.GetBytes(length);

            public ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm) => this;

            public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial) => new AesKey { Key = (byte[])keyMaterial.Clone() };

            // Without an IV, CBC starts from a zero block.
            static Aes Create(ICryptographicKey key)
            {
                var aes = Aes.Create();
                aes.Key = ((AesKey)key).Key;
                return aes;
            }

            public byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
            {
                using (var aes = Create(key))
                    return aes.EncryptCbc(data, iv ?? new byte[16], PaddingMode.PKCS7);
            }

            public byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
            {
                using (var aes = Create(key))
                    return aes.DecryptCbc(data, iv ?? new byte[16], PaddingMode.PKCS7);
            }
        }
    }

    public static class NetFxCrypto
    {
        public static IDeriveBytes DeriveBytes { get; } = new Pbkdf2();

        // PBKDF2 with HMAC-SHA1.
        class Pbkdf2 : IDeriveBytes
        {
            public byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes)
                => Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA1, countBytes);
        }
    }
}
