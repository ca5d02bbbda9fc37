using System;
using System.Security.Cryptography;

namespace ElteLix.Library
{
    /// <summary>
    /// The default cryption algorithm used by applications and solutions
    /// for functions such as, but not limited to, storing sensitive data in a persistent store and
    /// transporting that same data across a network.
    /// </summary>
    public sealed class RijndaelCrypter : Crypter, IDisposable
    {
        private RijndaelManaged rijndael;

        public RijndaelCrypter()
        {
            this.Initialize(null, false);
        }

        public RijndaelCrypter(bool generateRandomIV)
        {
            this.Initialize(null, generateRandomIV);
        }

        public RijndaelCrypter(byte[] key)
            : this(key, false)
        { }

        public RijndaelCrypter(byte[] key, bool generateRandomIV) : 
            base(key)
        {
            this.Initialize(null, generateRandomIV);
        }

        public RijndaelCrypter(byte[] key, byte[] initializationVector)
            : base(key)
        {
            this.Initialize(initializationVector, false);
        }

        #region ICrypter Members

        public override byte[] Decrypt(byte[] dataToDecrypt)
        {
            // Create a MemoryStream for buffering the encrypted data.
            using (System.IO.MemoryStream ms = 
                new System.IO.MemoryStream(dataToDecrypt))
            {
                // Create a cryptostream to actually process the data.
                using (CryptoStream cs = new CryptoStream(
                           ms, 
                           rijndael.CreateDecryptor(), 
                           CryptoStreamMode.Read))
                {
                    // Read the data from the the cryptostream into the result buffer.
                    byte[] result = new byte[dataToDecrypt.Length];
                    int readData = cs.Read(result, 0, result.Length);

                    // Trim off any extra space from the end.
                    using (System.IO.MemoryStream finalStream = new System.IO.MemoryStream())
                    {
                        finalStream.Write(result, 0, readData);
                        return finalStream.ToArray();
                    }
                }
            }
        }

        public override byte[] Encrypt(byte[] dataToEncrypt)
        {
            // Create a MemoryStream for buffering the encrypted data.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // Create a cryptostream to actually process the data.
                using (CryptoStream cs = new CryptoStream(
                           ms, 
                           rijndael.CreateEncryptor(), 
                           CryptoStreamMode.Write))
                {
                    // Write the data through to the cryptostream and close it.
                    cs.Write(dataToEncrypt, 0, dataToEncrypt.Length);
                    cs.FlushFinalBlock();

                    // Return a copy of the encrypted data.
                    return ms.ToArray();
                }
            }
        }

        #endregion

        private void Initialize(byte[] initializationVector, bool generateRandomIV)
        {
            // Create the underlying RijndaelManaged crypto object.
            rijndael = new RijndaelManaged();

            // Configure Rijndael.
            rijndael.Key = Key;

            if(initializationVector != null)
            {
                rijndael.IV = initializationVector;
            }

            if (generateRandomIV)
            {
                rijndael.GenerateIV();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.rijndael.Dispose();
        }

        #endregion
    }
}
