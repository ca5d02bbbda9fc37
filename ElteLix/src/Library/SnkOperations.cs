using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace ElteLix.Library
{
    /// <summary>
    /// Provides operations on the strong name keys (SNK)
    /// </summary>
    public sealed class SnkOperations
    {
        #region Constants
        private const Int32 MagicPrivateIndex = 8;
        private const Int32 MagicPublicIndex = 20;
        private const Int32 MagicSize = 4;
        private const Int32 PublicKeyBufferSize = 160;
        private const Int32 RsaKeySize = 1024;
        #endregion Constants

        /// <summary>
        /// Hides the constructor
        /// </summary>
        private SnkOperations() { }

        private static Byte[] BlockCopy(Byte[] source, Int32 index, Int32 size, Boolean reverse)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (index < 0) throw new ArgumentOutOfRangeException("index", "The starting index cannot be less than zero");
            if (size < 0) throw new ArgumentOutOfRangeException("size", "The buffer size cannot be less than zero");
            if (source.Length < index + size) throw new ArgumentOutOfRangeException("index", "The starting index cannot exceed the (start index + buffer size) the source size");
            var dest = new Byte[size];
            Buffer.BlockCopy(source, index, dest, 0, dest.Length);
            if (reverse)
                Array.Reverse(dest);
            return (dest);
        }

        /// <summary>
        /// Determines whether the strong name key is value.
        /// </summary>
        /// <param name="keyBytes">The key bytes.</param>
        /// <returns>
        /// 	<c>true</c> if the specified key bytes is valid; otherwise, <c>false</c>.
        /// </returns>
        private static Boolean CheckRsa1(Byte[] keyBytes)
        {
            return (keyBytes.Length == 148);
        }

        /// <summary>
        /// Determines whether the specified key bytes is valid.
        /// </summary>
        /// <param name="keyBytes">The key bytes.</param>
        /// <returns>
        /// 	<c>true</c> if the specified key bytes is valid; otherwise, <c>false</c>.
        /// </returns>
        private static Boolean CheckRsa2(Byte[] keyBytes)
        {
            if ((keyBytes[0] != 6) && (keyBytes[2] != 0) && ((keyBytes[3] != 36) || (keyBytes[5] != 0)))
            {
                return (false);
            }
            if (((keyBytes[8] != 0x52) || (keyBytes[9] != 0x53)) || ((keyBytes[10] != 0x41) || (keyBytes[11] != 50)))
            {
                return (false);
            }
            if ((keyBytes[15] << 0x18) != RsaKeySize)
            {
                return (false);
            }
            Int32 c = keyBytes[0x10] | ((keyBytes[0x11] << 8) | ((keyBytes[0x12] << 0x10) | (keyBytes[0x13] << 0x18)));
            return (c == (keyBytes.Length - PublicKeyBufferSize));
        }

        /// <summary>
        /// Determines whether the magic id matches a specified value.
        /// </summary>
        /// <param name="keyBytes">The key bytes.</param>
        /// <param name="check">An array of expected characters.</param>
        /// <param name="index">The index into the array where the four character sequence starts.</param>
        /// <returns>
        /// 	<c>true</c> if the characters start at the specified index and match the specified array of characters; otherwise, <c>false</c>.
        /// </returns>
        private static Boolean CheckMagic(Byte[] keyBytes, Byte[] check, Int32 index)
        {
            var end = index + MagicSize;
            for (var i = index; i < end; i++)
            {
                if (keyBytes[i] != check[i - index])
                {
                    return (false);
                }
            }
            return (true);
        }

        /// <summary>
        /// Gets the contents of the specified file as an array of Bytes.
        /// </summary>
        /// <param name="path">The path of the file to get the bytes from.</param>
        /// <returns>An array of Bytes where each element contains the contents of the file.</returns>
        private static Byte[] GetFileBytes(String path)
        {
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var binaryReader = new BinaryReader(fileStream);
                return (new SubStream(fileStream, fileStream.Length).BaseStream.Length >= ((1024 / 8) + 12) ? binaryReader.ReadBytes((Int32)fileStream.Length) : null);
            }
        }

        ///<summary>
        ///Get a RSACryptoServiceProvider with the RSA parameters set from given RSAParameters.
        ///</summary>
        private static RSACryptoServiceProvider GetRsaKeyPairFromRsaParameters(RSAParameters rsaParameters)
        {
            try
            {
                var rsaCsp = new RSACryptoServiceProvider();
                rsaCsp.ImportParameters(rsaParameters);

                return (rsaCsp);
            }
            catch (ArgumentNullException)
            {
            }
            catch (CryptographicException)
            {
            }

            return (null);
        }
        /// <summary>
        /// Gets an RSA crypto service provider with the matching private/public key pair from the specified strong name key.
        /// </summary>
        /// <param name="snkFullPath">The path to the strong name key</param>
        /// <returns>An RSACryptoSerivceProvider containing the public/private key</returns>
        public static RSACryptoServiceProvider GetRsaKeyPairFromSnkFile(String snkFullPath)
        {
            if (File.Exists(snkFullPath) == false) return (null);
            var keyBytes = GetFileBytes(snkFullPath);

            try
            {
                if (keyBytes != null)
                {
                    var rsaParameters = GetRsaParameters(keyBytes);
                    return (GetRsaKeyPairFromRsaParameters(rsaParameters));
                }
            }
            catch (Exception)
            {
            }

            return (null);
        }

        /// <summary>
        /// Gets an RSA crypto service provider with the matching private/public key pair from the specified byte array containing the strong name key.
        /// </summary>
        /// <param name="snkBytes">The path to the strong name key</param>
        /// <returns>An RSACryptoSerivceProvider containing the public/private key</returns>
        public static RSACryptoServiceProvider GetRsaKeyPairFromSnkBytes(Byte[] snkBytes)
        {
            if (snkBytes == null) return (null);

            try
            {
                var rsaParameters = GetRsaParameters(snkBytes);
                return (GetRsaKeyPairFromRsaParameters(rsaParameters));
            }
            catch (Exception)
            {
            }

            return (null);
        }

        /// <summary>
        /// Gets the RSA parameters
        /// </summary>
        /// <param name="keyBytes">An array of bytes that contain the key.</param>
        /// <returns>An RSAParameter containing the key.</returns>
        public static RSAParameters GetRsaParameters(Byte[] keyBytes)
        {
            var rsaParameters = new RSAParameters();
            String curKeyType;
            Int32 ks, i;

            // check to see if the keyBytes args has been initialized
            if (keyBytes != null)
            {
                // Check to see if this is rsa1 or rsa2 type key
                if (CheckRsa1(keyBytes))
                {
                    // We have the strong name key for a public key.
                    curKeyType = "RSA1";
                    rsaParameters.Modulus = BlockCopy(keyBytes, 20, 128, true);
                    rsaParameters.Exponent = new Byte[] { 0x01, 0x00, 0x01 }; // Default
                    rsaParameters.D = new Byte[rsaParameters.Exponent.Length];

                    // Since we are only provided the Modulus and the exponent we need to create the full values from the information specified in the Frameworks Strong name signing information
                    ks = (rsaParameters.Modulus.Length * RsaKeySize) / (RsaKeySize / 8);
                    rsaParameters.P = new Byte[ks / 16];

                    for (i = 0; i < ks / 16; ++i)
                    {
                        rsaParameters.P[i] = 0xFF;
                    }

                    rsaParameters.P[0] = 0xFD;
                    rsaParameters.Q = (Byte[])rsaParameters.P.Clone();
                    rsaParameters.DP = (Byte[])rsaParameters.P.Clone();
                    rsaParameters.DQ = (Byte[])rsaParameters.P.Clone();
                    rsaParameters.InverseQ = (Byte[])rsaParameters.P.Clone();
                }
                else if (CheckRsa2(keyBytes))
                {
                    // We have an strong name key for a public key
                    curKeyType = "RSA2";
                    var offSet = PublicKeyBufferSize;

                    // Fill in the byte array values from the strong name key
                    rsaParameters.Exponent = BlockCopy(keyBytes, 16, 3, false);

                    if (CheckMagic(keyBytes, Encoding.ASCII.GetBytes("RSA1"), MagicPrivateIndex))
                    {
                        // We have the strong name key for a private key
                        curKeyType = "RSA1";
                        rsaParameters.Modulus = BlockCopy(keyBytes, offSet + MagicSize, 128, true);
                        rsaParameters.P = BlockCopy(keyBytes, offSet + 132, 64, true);
                        rsaParameters.Q = BlockCopy(keyBytes, offSet + 196, 64, true);
                        rsaParameters.DP = BlockCopy(keyBytes, offSet + 260, 64, true);
                        rsaParameters.DQ = BlockCopy(keyBytes, offSet + 324, 64, true);
                        rsaParameters.InverseQ = BlockCopy(keyBytes, offSet + 388, 64, true);
                        rsaParameters.D = BlockCopy(keyBytes, offSet + 452, 128, true);
                    }
                    else if (CheckMagic(keyBytes, Encoding.ASCII.GetBytes("RSA2"), MagicPublicIndex))
                    {
                        // This is a public key that we need to check for the new 4096 bit key.  This is for the ECMA public key which is 4096 bit keys.
                        curKeyType = "RSA2";
                        var keyLen = keyBytes[12] | ((keyBytes[13] << 8) | ((keyBytes[14] << 0x10) | (keyBytes[15] << 0x18)));

                        if (keyLen == (RsaKeySize / 8))
                        {
                            rsaParameters.Modulus = BlockCopy(keyBytes, offSet + 24, 128, true);
                            rsaParameters.P = new Byte[64];
                            rsaParameters.P[0] = 0xff;
                            for (i = 1; i < 64; i++)
                            {
                                rsaParameters.P[i] = 0xff;
                            }
                            rsaParameters.P[0] = 0xfd;
                            rsaParameters.Q = (Byte[])rsaParameters.P.Clone();
                            rsaParameters.DP = (Byte[])rsaParameters.P.Clone();
                            rsaParameters.DQ = (Byte[])rsaParameters.P.Clone();
                            rsaParameters.InverseQ = (Byte[])rsaParameters.P.Clone();
                            rsaParameters.D = (Byte[])rsaParameters.Exponent.Clone();
                        }
                    }
                    else
                    {
                        // This is a public key
                        rsaParameters.Modulus = BlockCopy(keyBytes, offSet, keyBytes.Length - offSet, true);
                    }
                }
            }

            return (rsaParameters);
        }

        /// <summary>
        /// Gets the strong name key that matches the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to check for the strong name key.</param>
        /// <returns>An RSACryptoServiceProvider containing the public key</returns>
        public static RSACryptoServiceProvider GetRsaPublicKeyFromAssembly(Assembly assembly)
        {
            byte[] publicKey;

            if (assembly != null)
            {
                publicKey = assembly.GetName().GetPublicKeyToken();
                return (GetRsaKeyPairFromSnkBytes(publicKey));
            }
            return (null);
        }

        ///<summary>
        /// Gets the strong name key from the specified file
        /// </summary>
        /// <param name="snkFullPath">The path to the strong name key to load.</param>
        /// <returns>An RSACryptoServiceProvider containing the public key</returns>
        public static RSACryptoServiceProvider GetRsaPublicKeyFromSnkFile(String snkFullPath)
        {
            if (File.Exists(snkFullPath))
            {
                var keyBytes = GetFileBytes(snkFullPath);

                if (IsSnkBufferPublicKeyLength(keyBytes))
                {
                    return (GetRsaKeyPairFromSnkBytes(keyBytes));
                }
            }
            return (null);
        }

        /// <summary>
        /// Determines whether the public key is exactly 160 bytes.
        /// </summary>
        /// <param name="keyBytes">The key bytes.</param>
        /// <returns>
        /// 	<c>true</c> if the public key is 160 bytes; otherwise, <c>false</c>.
        /// </returns>
        private static Boolean IsSnkBufferPublicKeyLength(Byte[] keyBytes)
        {
            return ((keyBytes != null) && (keyBytes.Length == PublicKeyBufferSize));
        }
    }
}
