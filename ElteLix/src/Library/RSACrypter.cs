using System;
using System.Security.Cryptography;

namespace ElteLix.Library
{
    /// <summary>
    /// The default cryption algorithm used by applications and solutions
    /// for functions such as, but not limited to, storing sensitive data in a persistent store and
    /// transporting that same data across a network.
    /// </summary>
    public sealed class RSACrypter : Crypter, IDisposable
    {
        public const int DefaultKeySize = 1024;

        private string containerName;
        private RSACryptoServiceProvider cryptoAlgorithm;
        private CspParameters cspParams;
        
        public RSACrypter(string containerName)
        {
            this.containerName = containerName;

            cspParams = new CspParameters();
            cspParams.KeyContainerName = containerName;
            cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
        }

        public RSACrypter(RSACryptoServiceProvider cryptoAlgorithm)
        {
            this.cryptoAlgorithm = cryptoAlgorithm;
            this.containerName = "";
        }


        private void AttachToContainer ()
        {
            cryptoAlgorithm = new RSACryptoServiceProvider(
                DefaultKeySize,
                cspParams);
        }

        public void CreateAndPersistKey ()
        {
            cryptoAlgorithm = new RSACryptoServiceProvider(DefaultKeySize, cspParams);
        }

        public void CreateAndPersistKey (int keySize)
        {
            cryptoAlgorithm = new RSACryptoServiceProvider(keySize, cspParams);
        }

        #region ICrypter Members

        public override byte[] Decrypt(byte[] dataToDecrypt)
        {
            byte[] result;

            AttachToContainer();

            try
            {
                result = cryptoAlgorithm.Decrypt(dataToDecrypt, false);
            }
            finally
            {
                DetachFromContainer();
            }

            return result;
        }

        public void DeleteKey()
        {
            AttachToContainer ();
            cryptoAlgorithm.PersistKeyInCsp = false;
            cryptoAlgorithm.Clear();
        }

        private void DetachFromContainer ()
        {
            cryptoAlgorithm.Clear();
            cryptoAlgorithm = null;
            GC.Collect();
        }

        public override byte[] Encrypt(byte[] dataToEncrypt)
        {
            byte[] result;

            AttachToContainer();

            try
            {
                result = cryptoAlgorithm.Encrypt(dataToEncrypt, false);
            }
            finally
            {
                DetachFromContainer();
            }

            return result;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (cryptoAlgorithm != null)
                DetachFromContainer();
        }

        #endregion

        public string ContainerName
        {
            get { return containerName; }
        }

    }
}
