namespace ElteLix.Library
{
	/// <summary>
	/// The lookup table (reflected polynomial 0xEDB88320) and the table-driven calculation.
	/// </summary>
	public partial class Crc32
	{
		const uint Polynomial = 0xEDB88320;

		static Crc32()
		{
			CrcTable = new uint[256];
			for ( uint i = 0; i < 256; i++ )
			{
				var entry = i;
				for ( var bit = 0; bit < 8; bit++ )
				{
					entry = ( entry & 1 ) == 1 ? ( entry >> 1 ) ^ Polynomial : entry >> 1;
				}
				CrcTable[i] = entry;
			}
		}

		static uint CalculateHash( uint seed, byte[] buffer )
		{
			var crc = seed;
			for ( var i = 0; i < buffer.Length; i++ )
			{
				crc = ( crc >> 8 ) ^ CrcTable[( buffer[i] ^ crc ) & 0xFF];
			}
			return crc;
		}
	}
}
