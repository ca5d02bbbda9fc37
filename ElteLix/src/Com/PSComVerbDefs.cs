/*
 * Collects shared protocol constants and small helpers: RSA encryption with a public key given as
 * raw bytes, a random byte source, connection details made of server, port and timeout, and
 * nullable wrappers for integers. The only state kept across calls is the random provider each
 * CryptRandom owns and the fields of each details object.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace ElteLix.Com
{
	[System.Runtime.InteropServices.ComVisible( true )]
	public class Constants
	{
		public const string ConnectVerbName = "CONNECT";
		public const string AuthenticateVerbName = "AUTHENTICATE";

		public const int HeaderLengh = 13;		// Changing this is a Serious mistake
		public const int NumDateTimeBytes = 8;
		/// <summary>
		/// The length in bytes of PacketHeader, the UTF-8 text "PSCom".
		/// </summary>
		public const int PacketHeaderLength = 5;
		public const byte PacketHeaderFirst = ( byte ) 'P';
		public const int PacketHeaderId = 9;
		public const int PSComProtocolVersion = 1;
		public const char ResponseError = 'E';
		public const char ResponseSuccess = 'S';
		public const int ReconnectRetryPeriod = 10;		// Seconds, next doubles
		public static byte[] PacketHeader = Encoding.UTF8.GetBytes( "PSCom" );
		public const int kPSComProtocolVersion = 1;
		public const int ReceiveTimeoutDefault = 30;

		Constants()
		{
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSCrypt
	{
		PSCrypt()
		{
		}

		public static void RsaEncrypt( byte[] modulus, int modSize, byte[] exponent, int expSize, ref byte[] data, ref int dataSize )
		{
			System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider();
			System.Security.Cryptography.RSAParameters rsaKeyInfo = new System.Security.Cryptography.RSAParameters();

			// Only the first expSize and modSize bytes are used, and RSAParameters reads them as
			// big-endian numbers.
			rsaKeyInfo.Exponent = exponent.Take( expSize ).ToArray();
			rsaKeyInfo.Modulus = modulus.Take( modSize ).ToArray();

			rsa.ImportParameters( rsaKeyInfo );

			// Passing false selects PKCS#1 v1.5 padding, so dataSize must be at most the modulus
			// length minus 11 bytes, or Encrypt throws CryptographicException.
			byte[] encryptedData = rsa.Encrypt( data.Take( dataSize ).ToArray(), false );
			// Both ref arguments are replaced by the ciphertext, which is as long as the modulus.
			data = encryptedData;
			dataSize = encryptedData.Length;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class CryptRandom
	{
		RNGCryptoServiceProvider provider;

		public CryptRandom()
		{
			provider = new RNGCryptoServiceProvider();
		}

		public void Get( byte[] buffer )
		{
			// Fills the whole buffer, then writes only its length, not its contents, to the debug
			// output.
			provider.GetBytes( buffer );
			System.Diagnostics.Debug.Print( "{0}", buffer.Length );
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComClientConnectionDetails : ElteLix.Shared.Library.Service.IConnectionDetails
	{
		private string name;
		private string server;
		private int port;
		private int timeout;

		public PSComClientConnectionDetails( string name )
		{
			this.name = name;
			Server = string.Empty;
		}

		public PSComClientConnectionDetails( string server, int port )
			: this( server )
		{
			// The chained constructor also makes the server the name.
			Server = server;
			Port = port;
		}

		public string Name
		{
			get { return name; }
		}

		public string ApplicationName { get; set; }

		public string Location
		{
			// Joins server and port with a colon, such as "server:8080".
			get { return server + ":" + port; }
		}

		public string Server
		{
			get { return server; }
			set { server = value; }
		}

		public int Port
		{
			get { return port; }
			set { port = value; }
		}

		public int Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			builder.AppendFormat( "Name = {0}, Server = {1}, Port = {2}, Timeout = {3}", name, server, port, timeout );
			return builder.ToString();
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComClientConnectionDetails<T> : PSComClientConnectionDetails
	{
		public PSComClientConnectionDetails( string name )
			: base( name )
		{
		}

		public override string ToString()
		{
			// Prefixes the type argument's name to the base description.
			var builder = new StringBuilder("Details for: ");
			builder.AppendFormat( "{0} / {1}", typeof( T ).ToString(), base.ToString() );
			return builder.ToString();
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSInt32
	{
		public int Value;

		public PSInt32( int val )
		{
			Value = val;
		}

		public static implicit operator Int32? ( PSInt32 i )
		{
			// A null wrapper converts to null rather than throwing, and PSUInt32 and PSInt16
			// behave the same way.
			return i != null ? i.Value : ( Int32? ) null;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSUInt32
	{
		public uint Value;

		public PSUInt32( uint val )
		{
			Value = val;
		}

		public static implicit operator UInt32? ( PSUInt32 i )
		{
			return i != null ? i.Value : ( UInt32? ) null;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSInt16
	{
		public short Value;

		public PSInt16( short val )
		{
			Value = val;
		}

		public static implicit operator Int16? ( PSInt16 i )
		{
			return i != null ? i.Value : ( Int16? ) null;
		}
	}
}
