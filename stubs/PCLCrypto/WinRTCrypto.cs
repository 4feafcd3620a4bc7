// Stand-in for the PCLCrypto package, which NuGet does not serve: only the hash members that
// MainPage calls, handed on to System.Security.Cryptography for the real digest.
using System.Security.Cryptography;

namespace PCLCrypto
{
    /// <summary>
    /// PCLCrypto's own enum also names Sha1 and Sha384; only these three exist here.
    /// </summary>
    public enum HashAlgorithm
    {
        Md5,
        Sha256,
        Sha512
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public static class WinRTCrypto
    {
        public static HashAlgorithmProviderFactory HashAlgorithmProvider { get; } = new HashAlgorithmProviderFactory();
    }

    public class HashAlgorithmProviderFactory
    {
        public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm)
        {
            return new HashAlgorithmProvider(algorithm);
        }
    }

    class HashAlgorithmProvider : IHashAlgorithmProvider
    {
        readonly HashAlgorithm algorithm;

        public HashAlgorithmProvider(HashAlgorithm algorithm)
        {
            this.algorithm = algorithm;
        }

        public byte[] HashData(byte[] data)
        {
            switch (algorithm)
            {
                case HashAlgorithm.Md5:
                    using (var md5 = MD5.Create()) { return md5.ComputeHash(data); }
                case HashAlgorithm.Sha256:
                    using (var sha256 = SHA256.Create()) { return sha256.ComputeHash(data); }
                default:
                    using (var sha512 = SHA512.Create()) { return sha512.ComputeHash(data); }
            }
        }
    }
}
