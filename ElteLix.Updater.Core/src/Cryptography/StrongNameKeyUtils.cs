/*
 * Reads the RSA public key out of an assembly's strong name, to check manifests signed with the
 * matching private key.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace ElteLix.Updater.Core.Cryptography
{
    public static class StrongNameKeyUtils
    {
        /// <summary>
        /// The strong-name blob is a 12-byte header followed by a CAPI public key blob: an 8-byte
        /// BLOBHEADER, RSAPUBKEY ("RSA1", bit length, exponent) and the little-endian modulus. An
        /// assembly without a strong name gives null.
        /// </summary>
        public static AsymmetricAlgorithm GetPublicKeyFromAssembly(Assembly assembly)
        {
            var blob = assembly.GetName().GetPublicKey();
            if (blob == null || blob.Length < 32)
            {
                return null;
            }
            int bitLength = BitConverter.ToInt32(blob, 24);
            var exponent = BitConverter.GetBytes(BitConverter.ToInt32(blob, 28)).Reverse().SkipWhile(b => b == 0).ToArray();
            var modulus = blob.Skip(32).Take(bitLength / 8).Reverse().ToArray();
            var rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(new RSAParameters { Exponent = exponent, Modulus = modulus });
            return rsa;
        }
    }
}

// PackageFileHash.cs imports this namespace too; it holds no types of its own.
namespace ElteLix.Updater.Core.Encryption
{
}
