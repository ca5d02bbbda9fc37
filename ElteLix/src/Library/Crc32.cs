using System;
using System.Security.Cryptography;

namespace ElteLix.Library
{
	/// <summary>
	/// Implements a 32-bit CRC hash algorithm.
	/// </summary>
	public partial class Crc32 : HashAlgorithm
	{
		public const uint DefaultSeed = 0xffffffff;

		static readonly uint[] CrcTable;

		protected uint crcValue;

		public Crc32()
		{
			Initialize();
		}

		public override void Initialize()
		{
			crcValue = Crc32.DefaultSeed;
		}

		protected override void HashCore( byte[] buffer, int start, int length )
		{
			var end = start + length;
			for ( var i = start; i < end; i++ )
			{
				crcValue = 
					( crcValue >> 8 ) ^ CrcTable[( buffer[i] ^ crcValue ) & 0xFF];
			}
		}

		protected override byte[] HashFinal()
		{
			byte[] crcValueBytes = BitConverter.GetBytes( ~crcValue );
			// We need to swap round the ordering of the bytes due to the CRC
			// calculation algorithm.
			Array.Reverse( crcValueBytes );
			return crcValueBytes;
		}

		public uint CrcValue
		{
			get
			{
				return crcValue;
			}
		}

		public override int HashSize
		{
			get
			{
				return 32;
			}
		}
		
		/// <summary>
		/// Computes the Crc32 hash for the given buffer. 
		/// </summary>
		public static uint Compute( byte[] buffer )
		{
			return ~CalculateHash( Crc32.DefaultSeed, buffer );
		}
	}
}
