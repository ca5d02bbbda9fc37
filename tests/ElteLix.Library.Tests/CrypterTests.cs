using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 003 Library: each crypter's round trip through the Crypter base class.
    /// </summary>
    public class CrypterTests
    {
        [Fact]
        public void RC4_MatchesTheKnownKeystreamAndRoundTrips()
        {
            var crypter = new RC4Crypter(Encoding.ASCII.GetBytes("Key"));

            Assert.Equal("BBF316E8D940AF0AD3", BitConverter.ToString(crypter.Encrypt(Encoding.ASCII.GetBytes("Plaintext"))).Replace("-", ""));
            Assert.Equal("pässword", crypter.DecryptFromBase64StringToString(crypter.EncryptToBase64String("pässword")));
        }

        [Fact]
        public void Rijndael_RoundTripsWithAKeyAndIV()
        {
            var key = Encoding.ASCII.GetBytes("0123456789abcdef0123456789abcdef");
            var iv = Encoding.ASCII.GetBytes("fedcba9876543210");
            using (var crypter = new RijndaelCrypter(key, iv))
            {
                var encrypted = crypter.Encrypt("secret text that spans more than one block");

                Assert.NotEqual(Encoding.UTF8.GetBytes("secret text that spans more than one block"), encrypted);
                Assert.Equal("secret text that spans more than one block", crypter.DecryptToString(encrypted));
            }
        }

        [Fact]
        public void RSA_RoundTripsThroughItsKeyContainer()
        {
            var container = "ElteLixTest" + Guid.NewGuid().ToString("N");
            using (var crypter = new RSACrypter(container))
            {
                try
                {
                    crypter.CreateAndPersistKey();
                    var encrypted = crypter.EncryptToBase64String("licence-free secret");

                    Assert.Equal("licence-free secret", crypter.DecryptFromBase64StringToString(encrypted));
                }
                finally
                {
                    crypter.DeleteKey();
                }
            }
        }
    }
}
