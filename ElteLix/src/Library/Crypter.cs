using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;

namespace ElteLix.Library
{
  /// <summary>
  /// An abstract class responsible for cryptographically encrypting and decrypting objects.
  /// </summary>
  public abstract class Crypter
  {
    private byte[] key;

    /// <summary>
    /// An array of bytes that is used by the encryption engine to generate an encrypted array of bytes.
    /// </summary>
    public byte[] Key
    {
      get { return this.key; }
      set { this.key = value; }
    }

    private static readonly ReadOnlyCollection<byte> DefaultKey =
        new ReadOnlyCollection<byte>(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Crypter"/> class.
    /// </summary>
    protected Crypter()
      : this(GetDefaultKey())
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Crypter"/> class.
    /// </summary>
    /// <param name="key">An array of bytes that is used by the encryption engine to generate an encrypted array of bytes.</param>
    protected Crypter(byte[] key)
    {
      this.key = key;
    }

    /// <summary>
    /// Decrypts the specified data using a valid crypto service provider.
    /// </summary>
    /// <param name="dataToDecrypt">An encrypted array of bytes.</param>
    /// <returns>A <see cref="SecureString"/> value equal to the decrypted value.</returns>
    public SecureString DecryptToSecureString(byte[] dataToDecrypt)
    {
      return this.DecryptToString(dataToDecrypt).ToSecureString();
    }
  
    /// <summary>
    /// Decrypts the specified data using a valid crypto service provider.
    /// </summary>
    /// <param name="dataToDecrypt">An encrypted array of bytes.</param>
    /// <returns>A <see cref="String"/> value equal to the decrypted value.</returns>
    public string DecryptToString(byte[] dataToDecrypt)
    {
      return BaseCultureInfo.InvariantEncoding.GetString(this.Decrypt(dataToDecrypt));
    }
    
    /// <summary>
    /// Decrypts the specified <see langword="string"/> of base 64 digits using a valid crypto service provider.
    /// </summary>
    /// <param name="dataToDecrypt">A <see langword="string"/> of base 64 digits.</param>
    /// <returns>A <see langword="array"/> of bytes.</returns>
    public byte[] DecryptFromBase64String(string dataToDecrypt)
    {
      return this.Decrypt(Convert.FromBase64String(dataToDecrypt));
    }
    
    /// <summary>
    /// Decrypts the specified <see langword="string"/> of base 64 digits using a valid crypto service provider.
    /// </summary>
    /// <param name="dataToDecrypt">A <see langword="string"/> of base 64 digits.</param>
    /// <returns>A <see langword="SecureString"/>.</returns>
    public SecureString DecryptFromBase64StringToSecureString(string dataToDecrypt)
    {
      return this.DecryptToString(Convert.FromBase64String(dataToDecrypt)).ToSecureString();
    }
    
    /// <summary>
    /// Decrypts the specified <see langword="string"/> of base 64 digits using a valid crypto service provider.
    /// </summary>
    /// <param name="dataToDecrypt">A <see langword="string"/> of base 64 digits.</param>
    /// <returns>A <see langword="string"/>.</returns>
    public string DecryptFromBase64StringToString(string dataToDecrypt)
    {
      return this.DecryptToString(Convert.FromBase64String(dataToDecrypt));
    }

    /// <summary>
    /// Encrypts a string using the specified <see langword="Crypter" />.
    /// </summary>
    /// <param name="dataToEncrypt">A string value ready for encrypting.</param>
    /// <returns>An array of bytes containing encrypted data.</returns>
    public byte[] Encrypt(string dataToEncrypt)
    {
      return this.Encrypt(BaseCultureInfo.InvariantEncoding.GetBytes(dataToEncrypt));
    }

    /// <summary>
    /// Encrypts an array of bytes using the specified <see langword="Crypter" />.
    /// </summary>
    /// <param name="dataToEncrypt">An array of bytes ready for encrypting.</param>
    /// <returns>A base 64 digit <see langword="String"/> containing encrypted data.</returns>
    public string EncryptToBase64String(byte[] dataToEncrypt)
    {
      return Convert.ToBase64String(this.Encrypt(dataToEncrypt));
    }
    
    /// <summary>
    /// Encrypts a string using the specified <see langword="Crypter" />.
    /// </summary>
    /// <param name="dataToEncrypt">A string value ready for encrypting.</param>
    /// <returns>A base 64 digit <see langword="String"/> containing encrypted data.</returns>
    public string EncryptToBase64String(string dataToEncrypt)
    {
      return Convert.ToBase64String(this.Encrypt(dataToEncrypt));
    }
        
    /// <summary>
    /// Decrypts data based on the key provided
    /// </summary>
    /// <param name="dataToDecrypt">An encrypted array of bytes.</param>
    /// <returns>An array of bytes.</returns>
    public abstract byte[] Decrypt(byte[] dataToDecrypt);
    
    /// <summary>
    /// Encrypts data using the specified <see langword="Crypter" /> .
    /// </summary>
    /// <param name="dataToEncrypt">An array of bytes ready for encrypting.</param>
    /// <returns>An array of bytes containing encrypted data.</returns>
    public abstract byte[] Encrypt(byte[] dataToEncrypt);

    /// <summary>
    /// Gets the default key.
    /// </summary>
    protected static byte[] GetDefaultKey()
    {
      return Crypter.DefaultKey.ToArray();
    }
  }
}
