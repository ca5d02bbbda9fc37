using System;
using System.Text;

namespace ElteLix.Library
{
    public sealed class RC4Crypter : Crypter
    {
        public RC4Crypter() : base() {}
        public RC4Crypter(byte[] key) : base(key) {}

        #region ICrypto Members

        public override byte[] Decrypt(byte[] dataToDecrypt)
        {
            byte[] decryptedBuffer = (byte[])dataToDecrypt.Clone();
            RC4Crypter.Crypt(decryptedBuffer, Key);
            return decryptedBuffer;
        }

        public override byte[] Encrypt(byte[] dataToEncrypt)
        {
            byte[] encryptedBuffer = (byte[])dataToEncrypt.Clone();
            RC4Crypter.Crypt(encryptedBuffer, Key);
            return encryptedBuffer;
        }

        #endregion

        public static void Crypt (byte[] buffer)
        {
            Crypt(buffer, Encoding.UTF8.GetBytes("RC4_DEFAULT_KEY_PLACEHOLDER"));
        }

        private const int StateArraySize = 256;

        public static void Crypt(byte[] buffer, byte[] key) 
        {
            if (null == buffer)
                throw new ArgumentNullException("buffer");
            if (null == key)
                throw new ArgumentNullException("key");

            int i = 0;
            int j = 0;

            byte[] bState = new byte[StateArraySize];
        
            // Set the state system into a known state
            for (short count = 0; count < StateArraySize; ++count)
                bState[count] = (byte)count;


            // Set the state based on the key...
            short keyLength = (short)key.Length;
            for (short count2 = 0; count2 < StateArraySize; ++count2)
            {
                byte temp;
                j = (j + ((temp = bState[count2]) + key[i])) % StateArraySize;

                bState[count2] = bState[j];
                bState[j] = temp;

                i = (i+1)%keyLength;
            }

            // Now it is time to encypt the data
            byte a;
            byte b;

            i = j = 0;
            for (int count3=0;count3<buffer.Length;++count3)
            {
                // Increment our variables...
                i = (i + 1) % StateArraySize;
                j = (j + (a = bState[i])) % StateArraySize;

                bState[i] = b = bState[j];
                bState[j] = a;

                buffer[count3] ^= bState[(a + b) % StateArraySize];
            }
        }
    }
}
