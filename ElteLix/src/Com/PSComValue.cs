/*
 * Defines the typed values of the PSCom format. Each value keeps its raw bytes for encoding, a
 * decoded copy in one of a few shared fields, and a state int that packs the type, a converted
 * flag and a null flag. Each subclass fills these fields for its type, and callers read them
 * through the As methods or through Value. A subclass's no-argument constructor makes a null value
 * of its type.
 */
using System;
using System.Text;

namespace ElteLix.Com
{
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComValue
	{
		public enum EType
		{
			/// <summary>
			/// The order fixes each type's number, which is stored in the low six bits of state and
			/// written as the type byte of table columns: kNone is 0, kString is 10 and kBoolean is
			/// 14.
			/// </summary>
			kNone,
			kInteger8,
			kUInteger8,
			kInteger16,
			kUInteger16,
			kInteger32,
			kUInteger32,
			kFloat,
			kDouble,
			kDateTime,
			kString,
			kBinary,
			kArray,
			kTable,
			kBoolean
		};

		public enum EConst
		{
			/// <summary>
			/// Masks over state: bits 0 to 5 hold the type, 0x40 the converted flag and 0x80 the
			/// null flag, so a null string is 10 | 0x80 = 138.
			/// </summary>
			kType = 0x3F,
			kConverted = 0x40,
			kNull = 0x80
		};

		/// <summary>
		/// The encoded bytes; values built as null have none, so their EncodeLength is 0.
		/// </summary>
		protected byte[] rawData;
		protected int state;
		/// <summary>
		/// Signed 16- and 32-bit values and array lengths go in valInt; unsigned values, 8-bit
		/// values and booleans go in valUInt; float and double go in valDouble. Each As method
		/// reads one field only, so reading through a different one gives that field's default,
		/// such as 0.
		/// </summary>
		protected int valInt;
		protected uint valUInt;
		protected double valDouble;
		protected DateTime valDateTime;
		protected string valString;

		/// <summary>
		/// State 0 means type kNone without the null flag, so Value gives an empty string.
		/// </summary>
		public PSComValue()
		{
			rawData = null;
			state = 0;
			valInt = 0;
			valUInt = 0;
			valDouble = 0.0;
			valDateTime = new DateTime();
			valString = string.Empty;
		}

		/// <summary>
		/// Makes a null value of the given type, with no raw data.
		/// </summary>
		public PSComValue( EType valueType )
		{
			rawData = null;
			state = ( int ) valueType | ( int ) EConst.kNull;
			valInt = 0;
			valUInt = 0;
			valDouble = 0.0;
			valDateTime = new DateTime();
			valString = string.Empty;
		}

		/// <summary>
		/// Makes a non-null value whose fields the subclass then fills.
		/// </summary>
		public PSComValue( EType valueType, bool converted )
		{
			rawData = null;
			state = ( int ) valueType | ( converted ? ( int ) EConst.kConverted : 0 );
			valInt = 0;
			valUInt = 0;
			valDouble = 0.0;
			valDateTime = new DateTime();
			valString = string.Empty;
		}

		public byte[] AsBinary()
		{
			return rawData;
		}

		public DateTime AsDateTime()
		{
			return valDateTime;
		}

		public float AsFloat()
		{
			return (float)valDouble;
		}

		public double AsDouble()
		{
			return valDouble;
		}

		/// <summary>
		/// Reads valUInt, so a signed 8-bit value comes back as its byte pattern: -1 gives 255.
		/// </summary>
		public byte AsInteger8()
		{
			return ( byte ) valUInt;
		}
		
		public short AsInteger16()
		{
			return ( short ) valInt;
		}

		public ushort AsUInteger16()
		{
			return ( ushort ) valUInt;
		}

		public int AsInteger32()
		{
			return valInt;
		}

		public uint AsUInteger32()
		{
			return valUInt;
		}

		public string AsString()
		{
			return valString;
		}

		public static DateTime DateTimeFromBinary( byte[] data, int startIndex )
		{
			// Reads seven bytes: a 2-byte year in BitConverter's machine byte order, then month,
			// day, hour, minute and second, the layout PSComDateTime writes; the eighth byte is
			// not read. Out-of-range parts make the DateTime constructor throw
			// ArgumentOutOfRangeException.
			short year = ( short ) BitConverter.ToUInt16( data, startIndex );
			startIndex += sizeof( ushort );
			byte month = data[startIndex++];
			byte day = data[startIndex++];
			byte hour = data[startIndex++];
			byte minute = data[startIndex++];
			byte second = data[startIndex++];

			return new System.DateTime( year, month, day, hour, minute, second );
		}

		public byte[] GetEncodeData()
		{
			return rawData;
		}

		public EType GetValueType()
		{
			return ( EType ) ( state & ( int ) EConst.kType );
		}
		public bool IsConverted()
		{
			return ( state & ( int ) EConst.kConverted ) != 0;
		}

		public bool IsNull()
		{
			return ( state & ( int ) EConst.kNull ) != 0;
		}

		public int EncodeLength
		{
			get { return rawData != null ? rawData.Length : 0; }
		}

		/// <summary>
		/// The value as its .NET type, DBNull when null.
		/// </summary>
		public object Value
		{
			get
			{
				// The null flag takes precedence over the type, so every null value reads as
				// DBNull.
				if ( IsNull() )
					return DBNull.Value;
				switch ( GetValueType() )
				{
					// AsInteger8 gives the stored byte, and the cast restores the sign.
					case EType.kInteger8: return ( sbyte ) AsInteger8();
					case EType.kUInteger8: return AsInteger8();
					case EType.kInteger16: return AsInteger16();
					case EType.kUInteger16: return AsUInteger16();
					// An array reads as its element count.
					case EType.kInteger32: case EType.kArray: return AsInteger32();
					case EType.kUInteger32: return AsUInteger32();
					case EType.kFloat: return AsFloat();
					case EType.kDouble: return AsDouble();
					case EType.kDateTime: return AsDateTime();
					case EType.kBinary: return AsBinary();
					case EType.kBoolean: return valUInt != 0;
					// kNone, kString and kTable read as text, so a default value gives the empty
					// string.
					default: return AsString();
				}
			}
		}

		public object OleData
		{
			get { return Value; }
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComArray : PSComValue
	{
		public PSComArray( int length )
			: base( EType.kArray, false )
		{
			// The raw data is the 4-byte length in BitConverter order, and valInt holds the same
			// length, which is what Value returns.
			rawData = BitConverter.GetBytes( length );
			valInt = length;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComInteger8 : PSComValue
	{
		public PSComInteger8()
			: base( EType.kInteger8 )
		{
		}

		public PSComInteger8( sbyte val, bool converted )
			: base( EType.kInteger8, converted )
		{
			// Both integer fields are set: valUInt holds the byte pattern that AsInteger8 returns,
			// and valInt holds the signed value.
			rawData = new byte[1];
			rawData[0] = ( byte ) val;
			valInt = val;
			valUInt = ( byte ) val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComUInteger8 : PSComValue
	{
		public PSComUInteger8()
			: base( EType.kUInteger8 )
		{
		}

		public PSComUInteger8( byte val, bool converted )
			: base( EType.kUInteger8, converted )
		{
			rawData = new byte[1];
			rawData[0] = val;
			valUInt = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComInteger16 : PSComValue
	{
		public PSComInteger16()
			: base( EType.kInteger16 )
		{
		}

		public PSComInteger16( short val, bool converted )
			: base( EType.kInteger16, converted )
		{
			rawData = BitConverter.GetBytes( val );
			valInt = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComUInteger16 : PSComValue
	{
		public PSComUInteger16()
			: base( EType.kUInteger16 )
		{
		}

		public PSComUInteger16( ushort val, bool converted )
			: base( EType.kUInteger16, converted )
		{
			rawData = BitConverter.GetBytes( val );
			valUInt = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComInteger32 : PSComValue
	{
		public PSComInteger32()
			: base( EType.kInteger32 )
		{
		}

		public PSComInteger32( int val, bool converted )
			: base( EType.kInteger32, converted )
		{
			rawData = BitConverter.GetBytes( val );
			valInt = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComUInteger32 : PSComValue
	{
		public PSComUInteger32()
			: base( EType.kUInteger32 )
		{
		}

		public PSComUInteger32( uint val, bool converted )
			: base( EType.kUInteger32, converted )
		{
			rawData = BitConverter.GetBytes( val );
			valUInt = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComFloat : PSComValue
	{
		public PSComFloat()
			: base( EType.kFloat )
		{
		}

		public PSComFloat( float val, bool converted )
			: base( EType.kFloat, converted )
		{
			rawData = BitConverter.GetBytes( val );
			valDouble = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComDouble : PSComValue
	{
		public PSComDouble()
			: base( EType.kDouble )
		{
		}

		public PSComDouble( double val, bool converted )
			: base( EType.kDouble, converted )
		{
			rawData = BitConverter.GetBytes( val );
			valDouble = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComDateTime : PSComValue
	{
		public PSComDateTime()
			: base( EType.kDateTime )
		{
		}

		public PSComDateTime( System.DateTime val, bool converted )
			: base( EType.kDateTime, converted )
		{
			short year = (short) val.Year;
			byte[] yearBytes = BitConverter.GetBytes( year );
			// Writes eight bytes: the year in BitConverter order, then month, day, hour, minute
			// and second, then a zero byte; milliseconds are dropped.
			rawData = new byte[Constants.NumDateTimeBytes];
			Buffer.BlockCopy( yearBytes, 0, rawData, 0, yearBytes.Length );
			rawData[2] = ( byte ) val.Month;
			rawData[3] = ( byte ) val.Day;
			rawData[4] = ( byte ) val.Hour;
			rawData[5] = ( byte ) val.Minute;
			rawData[6] = ( byte ) val.Second;
			rawData[7] = 0;
			valDateTime = val;
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComString : PSComValue
	{
		public PSComString()
			: base( EType.kString )
		{
		}

		public PSComString( string val, bool converted )
			: base( EType.kString, converted )
		{
			valString = val;
			// The text is kept without a terminator, but the encoded bytes are UTF-16
			// little-endian with a trailing NUL, so "ab" takes 6 bytes. A null string encodes as
			// the terminator alone and reads back as null.
			val = val + ( char ) 0;
			rawData = UnicodeEncoding.Unicode.GetBytes( val );
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComBinary : PSComValue
	{
		public PSComBinary()
			: base( EType.kBinary )
		{
		}

		public PSComBinary( int size, byte[] val, bool converted )
			: base( EType.kBinary, converted )
		{
			rawData = new byte[size];
			// Copies only the first size bytes; a size larger than val makes BlockCopy throw
			// ArgumentException.
			Buffer.BlockCopy( val, 0, rawData, 0, size );
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComBoolean : PSComValue
	{
		public PSComBoolean()
			: base( EType.kBoolean )
		{
		}

		public PSComBoolean( bool val, bool converted )
			: base( EType.kBoolean, converted )
		{
			rawData = new byte[] { val ? ( byte ) 1 : ( byte ) 0 };
			// Value reads the boolean from valUInt, while IDataRecord.GetBoolean reads it from the
			// raw byte.
			valUInt = rawData[0];
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComTableStart : PSComValue
	{
		/// <summary>
		/// Typed as an unsigned 32-bit value that holds the column count, so in a packet a table
		/// start is encoded like any other such value.
		/// </summary>
		public PSComTableStart( uint numColumns )
			: base( EType.kUInteger32, false )
		{
			rawData = BitConverter.GetBytes( numColumns );
			valUInt = numColumns;
		}
	}
}
