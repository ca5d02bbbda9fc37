using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ElteLix.Com
{
	// The PSCom packet, as PSComEncodePacket, PSComServerPacket, PSComTable, PSComValue and the constants imply:
	//   header (Constants.HeaderLengh = 13 bytes): "PSCom" (Constants.PacketHeader), the body's length (Int32), the message
	//     id (Int32 at Constants.PacketHeaderId); a reply carries the id of its request. All numbers are little-endian.
	//   body: a list of fields; the first is the verb (a String). Each field is one state byte (PSComValue.EType, | kConverted,
	//     | kNull) and, unless null, its data: Integer8/UInteger8 1 byte, Integer16/UInteger16 2, Integer32/UInteger32 and
	//     Float 4, Boolean 1, Double 8, DateTime 8 (Constants.NumDateTimeBytes: year UInt16, month, day, hour, minute, second, 0),
	//     String UTF-16 ending in a 0 char, Binary an Int32 length and the bytes, Array its Int32 count (its items follow).
	//     An Int64 travels as two UInteger32 fields, low then high.
	//   a table (PSComTable): a UInteger32 column count (PSComTableStart), per column a UInteger8 type and a String name,
	//     the rows' values column by column, then the UInteger32 row count.
	//   a connection: the server sends AUTHENTICATE (Int32 number[, Int32 version, Binary exponent, Binary modulus]); the
	//     client answers CONNECT ("NEW", application, the number[, 1, the session key RSA-encrypted with that key]); the
	//     server answers with the status. A reply then starts with an Integer8 status: Constants.ResponseSuccess followed
	//     by the answer, or Constants.ResponseError followed by the message (licence verbs answer a UInteger16 error code).
	//   a conversation: verb CONVERSATION with the request "@VERB&key=value&..."; the answer is one String:
	//     "R&key=value&..." (equated arguments) or a text table "T" + lines joined by '\n', the first the column names,
	//     fields joined by '\t' ('\\', '\t' and '\n' in a field are written \\, \t and \n).
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComPacket
	{
		protected string verbName = string.Empty;
		protected bool complete;
		protected bool encoding;
		protected int messageId;
		protected List<PSComValue> fields = new List<PSComValue>();
		protected int position;
		protected byte[] packetData;
		int version;
		string errorMessage;

		public string VerbName
		{
			get { return verbName; }
		}

		public int MessageId
		{
			get { return messageId; }
		}

		public int Version
		{
			get { return version; }
			set
			{
				version = value;
				EncodeInteger32( value, false );
			}
		}

		public string ErrorMessage
		{
			get { return errorMessage; }
			set
			{
				errorMessage = value;
				EncodeString( value, false );
			}
		}

		public int RemainingFields
		{
			get { return fields.Count - position; }
		}

		#region Encoding

		public void AddField( PSComValue value )
		{
			fields.Add( value );
			complete = false;
		}

		public void AddField( uint value )
		{
			AddField( new PSComUInteger32( value, false ) );
		}

		public void AddField( byte[] value )
		{
			AddField( new PSComBinary( value.Length, value, false ) );
		}

		public void EncodeInteger8( sbyte data, bool converted ) { AddField( new PSComInteger8( data, converted ) ); }
		public void EncodeUInteger8( byte data ) { AddField( new PSComUInteger8( data, false ) ); }
		public void EncodeUInteger8( byte data, bool converted ) { AddField( new PSComUInteger8( data, converted ) ); }
		public void EncodeInteger16( short data, bool converted ) { AddField( new PSComInteger16( data, converted ) ); }
		public void EncodeUInteger16( ushort data, bool converted ) { AddField( new PSComUInteger16( data, converted ) ); }
		public void EncodeInteger32( int data, bool converted ) { AddField( new PSComInteger32( data, converted ) ); }
		public void EncodeUInteger32( uint data, bool converted ) { AddField( new PSComUInteger32( data, converted ) ); }
		public void EncodeFloat( float data, bool converted ) { AddField( new PSComFloat( data, converted ) ); }
		public void EncodeDouble( double data, bool converted ) { AddField( new PSComDouble( data, converted ) ); }
		public void EncodeDateTime( DateTime data, bool converted ) { AddField( new PSComDateTime( data, converted ) ); }
		public void EncodeBoolean( bool data, bool converted ) { AddField( new PSComBoolean( data, converted ) ); }
		public void EncodeString( string data ) { EncodeString( data, false ); }
		public void EncodeBinary( byte[] data, bool converted ) { AddField( new PSComBinary( data.Length, data, converted ) ); }

		public void EncodeString( string data, bool converted )
		{
			if ( data == null )
				EncodeNull( PSComValue.EType.kString );
			else
				AddField( new PSComString( data, converted ) );
		}

		public void EncodeNull( PSComValue.EType valueType )
		{
			AddField( new PSComValue( valueType ) );
		}

		/// <summary>
		/// Encodes a .NET value as the field of its type; null and DBNull as a null string.
		/// </summary>
		public void EncodeValue( object value )
		{
			if ( value == null || value is DBNull ) EncodeNull( PSComValue.EType.kString );
			else if ( value is int || value is Enum ) EncodeInteger32( Convert.ToInt32( value ), false );
			else if ( value is short ) EncodeInteger16( ( short ) value, false );
			else if ( value is ushort ) EncodeUInteger16( ( ushort ) value, false );
			else if ( value is sbyte ) EncodeInteger8( ( sbyte ) value, false );
			else if ( value is byte ) EncodeUInteger8( ( byte ) value, false );
			else if ( value is bool ) EncodeBoolean( ( bool ) value, false );
			else if ( value is uint ) EncodeUInteger32( ( uint ) value, false );
			else if ( value is long ) EncodeLong( ( long ) value );
			else if ( value is float ) EncodeFloat( ( float ) value, false );
			else if ( value is double || value is decimal ) EncodeDouble( Convert.ToDouble( value ), false );
			else if ( value is DateTime ) EncodeDateTime( ( DateTime ) value, false );
			else if ( value is byte[] ) EncodeBinary( ( byte[] ) value, false );
			else EncodeString( Convert.ToString( value, System.Globalization.CultureInfo.InvariantCulture ), false );
		}

		void EncodeLong( long value )
		{
			if ( value >= int.MinValue && value <= int.MaxValue )
				EncodeInteger32( ( int ) value, false );
			else
				EncodeDouble( value, false );
		}

		// The licence messages' names for the same fields.
		public void EncodeUint8( byte data ) { EncodeUInteger8( data ); }
		public void EncodeSignedInt( short data ) { EncodeInteger16( data, false ); }
		public void EncodeUnsignedInt( ushort data ) { EncodeUInteger16( data, false ); }
		public void EncodeArrayCount( ushort count ) { AddField( new PSComArray( count ) ); }

		public void EncodeInteger64( long data )
		{
			EncodeUInteger32( ( uint ) ( data & 0xFFFFFFFF ), false );
			EncodeUInteger32( ( uint ) ( ( data >> 32 ) & 0xFFFFFFFF ), false );
		}

		/// <summary>
		/// Completes the packet: header and fields as the bytes that go on the wire.
		/// </summary>
		public void Send()
		{
			MemoryStream body = new MemoryStream();
			foreach ( PSComValue value in fields )
			{
				body.WriteByte( ( byte ) ( ( int ) value.GetValueType() | ( value.IsNull() ? ( int ) PSComValue.EConst.kNull : 0 ) ) );
				if ( value.IsNull() )
					continue;
				byte[] data = value.GetEncodeData() ?? new byte[0];
				if ( value.GetValueType() == PSComValue.EType.kBinary )
					body.Write( BitConverter.GetBytes( data.Length ), 0, 4 );
				body.Write( data, 0, data.Length );
			}
			packetData = new byte[Constants.HeaderLengh + body.Length];
			Buffer.BlockCopy( Constants.PacketHeader, 0, packetData, 0, Constants.PacketHeaderLength );
			Buffer.BlockCopy( BitConverter.GetBytes( ( int ) body.Length ), 0, packetData, Constants.PacketHeaderLength, 4 );
			Buffer.BlockCopy( BitConverter.GetBytes( messageId ), 0, packetData, Constants.PacketHeaderId, 4 );
			Buffer.BlockCopy( body.ToArray(), 0, packetData, Constants.HeaderLengh, ( int ) body.Length );
			complete = true;
		}

		public byte[] GetBytes()
		{
			if ( !complete )
				Send();
			return packetData;
		}

		public void WriteTo( Stream stream )
		{
			byte[] data = GetBytes();
			stream.Write( data, 0, data.Length );
			stream.Flush();
		}

		#endregion

		#region Decoding

		/// <summary>
		/// Reads a whole packet (header and body) into this one's fields; the verb is read, the next field is the first.
		/// </summary>
		protected void Load( byte[] data )
		{
			if ( data == null || data.Length < Constants.HeaderLengh || data[0] != Constants.PacketHeaderFirst
				|| Encoding.UTF8.GetString( data, 0, Constants.PacketHeaderLength ) != Encoding.UTF8.GetString( Constants.PacketHeader ) )
				throw new PSComPacketException( "Not a PSCom packet" );
			int length = BitConverter.ToInt32( data, Constants.PacketHeaderLength );
			if ( length < 0 || Constants.HeaderLengh + length > data.Length )
				throw new PSComPacketException( "PSCom packet shorter than its header says" );
			packetData = data;
			messageId = BitConverter.ToInt32( data, Constants.PacketHeaderId );
			fields.Clear();
			int offset = Constants.HeaderLengh;
			int end = Constants.HeaderLengh + length;
			while ( offset < end )
				fields.Add( DecodeValue( data, ref offset, end ) );
			encoding = false;
			complete = true;
			position = 0;
			verbName = fields.Count > 0 ? fields[0].AsString() : string.Empty;
			position = 1;
		}

		static PSComValue DecodeValue( byte[] data, ref int offset, int end )
		{
			int state = data[offset++];
			PSComValue.EType type = ( PSComValue.EType ) ( state & ( int ) PSComValue.EConst.kType );
			bool converted = ( state & ( int ) PSComValue.EConst.kConverted ) != 0;
			if ( ( state & ( int ) PSComValue.EConst.kNull ) != 0 )
				return new PSComValue( type );
			int size;
			switch ( type )
			{
				case PSComValue.EType.kInteger8:
				case PSComValue.EType.kUInteger8:
				case PSComValue.EType.kBoolean: size = 1; break;
				case PSComValue.EType.kInteger16:
				case PSComValue.EType.kUInteger16: size = 2; break;
				case PSComValue.EType.kInteger32:
				case PSComValue.EType.kUInteger32:
				case PSComValue.EType.kFloat:
				case PSComValue.EType.kArray: size = 4; break;
				case PSComValue.EType.kDouble: size = 8; break;
				case PSComValue.EType.kDateTime: size = Constants.NumDateTimeBytes; break;
				case PSComValue.EType.kBinary:
					Need( offset, 4, end );
					size = BitConverter.ToInt32( data, offset );
					offset += 4;
					break;
				case PSComValue.EType.kString:
					size = 0;
					while ( offset + size + 1 < end && ( data[offset + size] != 0 || data[offset + size + 1] != 0 ) )
						size += 2;
					size += 2;
					break;
				default:
					throw new PSComPacketException( "Unexpected field type " + type );
			}
			Need( offset, size, end );
			int at = offset;
			offset += size;
			switch ( type )
			{
				case PSComValue.EType.kInteger8: return new PSComInteger8( ( sbyte ) data[at], converted );
				case PSComValue.EType.kUInteger8: return new PSComUInteger8( data[at], converted );
				case PSComValue.EType.kBoolean: return new PSComBoolean( data[at] != 0, converted );
				case PSComValue.EType.kInteger16: return new PSComInteger16( BitConverter.ToInt16( data, at ), converted );
				case PSComValue.EType.kUInteger16: return new PSComUInteger16( BitConverter.ToUInt16( data, at ), converted );
				case PSComValue.EType.kInteger32: return new PSComInteger32( BitConverter.ToInt32( data, at ), converted );
				case PSComValue.EType.kUInteger32: return new PSComUInteger32( BitConverter.ToUInt32( data, at ), converted );
				case PSComValue.EType.kFloat: return new PSComFloat( BitConverter.ToSingle( data, at ), converted );
				case PSComValue.EType.kArray: return new PSComArray( BitConverter.ToInt32( data, at ) );
				case PSComValue.EType.kDouble: return new PSComDouble( BitConverter.ToDouble( data, at ), converted );
				case PSComValue.EType.kDateTime: return new PSComDateTime( PSComValue.DateTimeFromBinary( data, at ), converted );
				case PSComValue.EType.kBinary:
					byte[] bytes = new byte[size];
					Buffer.BlockCopy( data, at, bytes, 0, size );
					return new PSComBinary( size, bytes, converted );
				default:
					return new PSComString( Encoding.Unicode.GetString( data, at, size - 2 ), converted );
			}
		}

		static void Need( int offset, int size, int end )
		{
			if ( size < 0 || offset + size > end )
				throw new PSComPacketException( "PSCom field runs past the end of its packet" );
		}

		public PSComValue NextValue()
		{
			if ( position >= fields.Count )
				throw new PSComPacketException( "No more fields in the " + verbName + " packet" );
			return fields[position++];
		}

		PSComValue NextValue( PSComValue.EType type )
		{
			PSComValue value = NextValue();
			if ( value.GetValueType() != type )
				throw new PSComPacketException( "Expected a " + type + " field, found a " + value.GetValueType() );
			return value;
		}

		public sbyte NextInteger8() { return ( sbyte ) NextValue( PSComValue.EType.kInteger8 ).AsInteger8(); }
		public byte NextUInteger8() { return NextValue( PSComValue.EType.kUInteger8 ).AsInteger8(); }
		public short NextInteger16() { return NextValue( PSComValue.EType.kInteger16 ).AsInteger16(); }
		public ushort NextUInteger16() { return NextValue( PSComValue.EType.kUInteger16 ).AsUInteger16(); }
		public int NextInteger32() { return NextValue( PSComValue.EType.kInteger32 ).AsInteger32(); }
		public uint NextUInteger32() { return NextValue( PSComValue.EType.kUInteger32 ).AsUInteger32(); }
		public double NextDouble() { return NextValue( PSComValue.EType.kDouble ).AsDouble(); }
		public DateTime NextDateTime() { return NextValue( PSComValue.EType.kDateTime ).AsDateTime(); }
		public byte[] NextBinary() { return NextValue( PSComValue.EType.kBinary ).AsBinary(); }
		public int NextArrayCount() { return NextValue( PSComValue.EType.kArray ).AsInteger32(); }

		public string NextString()
		{
			PSComValue value = NextValue( PSComValue.EType.kString );
			return value.IsNull() ? null : value.AsString();
		}

		public long NextInteger64()
		{
			uint low = NextUInteger32();
			return ( long ) ( ( ( ulong ) NextUInteger32() << 32 ) | low );
		}

		/// <summary>
		/// Reads a table that PSComTable encoded: the column count, the columns, the rows and the row count.
		/// </summary>
		public PSComTable NextTable()
		{
			int columns = ( int ) NextUInteger32();
			int rows = columns > 0 ? ( RemainingFields - 2 * columns - 1 ) / columns : 0;
			return NextTable( columns, rows );
		}

		/// <summary>
		/// Reads a table whose row count was sent before it, so that more may follow it.
		/// </summary>
		public PSComTable NextTable( int rows )
		{
			return NextTable( ( int ) NextUInteger32(), rows );
		}

		PSComTable NextTable( int columns, int rows )
		{
			PSComTable table = new PSComTable( columns, rows, this );
			if ( NextUInteger32() != ( uint ) rows )
				throw new PSComPacketException( "PSCom table row count does not match its rows" );
			return table;
		}

		#endregion
	}
}
