using System;
using System.Collections;
using System.IO;

namespace ElteLix.Com
{
	/// <summary>
	/// A packet that was received: its fields are read in order (see PSComPacket for the layout).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComDecodePacket : PSComPacket
	{
		public ArrayList statuses = new ArrayList();
		public string response = string.Empty;

		public PSComDecodePacket()
		{
			encoding = false;
		}

		public PSComDecodePacket( byte[] data )
		{
			Load( data );
		}

		/// <summary>
		/// Reads one packet from the stream; a closed stream is a disconnect, a timeout is a PSComTimeoutException.
		/// </summary>
		public static PSComDecodePacket Read( Stream stream )
		{
			byte[] header = new byte[Constants.HeaderLengh];
			ReadAll( stream, header, 0, header.Length );
			int length = BitConverter.ToInt32( header, Constants.PacketHeaderLength );
			if ( header[0] != Constants.PacketHeaderFirst || length < 0 )
				throw new PSComPacketException( "Not a PSCom packet" );
			byte[] data = new byte[Constants.HeaderLengh + length];
			Buffer.BlockCopy( header, 0, data, 0, header.Length );
			ReadAll( stream, data, header.Length, length );
			return new PSComDecodePacket( data );
		}

		static void ReadAll( Stream stream, byte[] buffer, int offset, int count )
		{
			try
			{
				while ( count > 0 )
				{
					int read = stream.Read( buffer, offset, count );
					if ( read <= 0 )
						throw new PSComDisconnectException( "The PSCom connection was closed" );
					offset += read;
					count -= read;
				}
			}
			catch ( IOException ex )
			{
				var socketError = ex.InnerException as System.Net.Sockets.SocketException;
				if ( socketError != null && ( socketError.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut
					|| socketError.SocketErrorCode == System.Net.Sockets.SocketError.WouldBlock ) )
					throw new PSComTimeoutException( "No answer from the PSCom server in time", ex );
				throw new PSComDisconnectException( "The PSCom connection was lost", ex );
			}
		}

		/// <summary>
		/// Loads a received packet kept in a buffer.
		/// </summary>
		public void Decode( byte[] data )
		{
			Load( data );
		}

		/// <summary>
		/// Makes this packet a request of the given verb (the reservation client encodes its requests in one).
		/// </summary>
		public void StartRequest( string verb, int packetId )
		{
			fields.Clear();
			position = 0;
			verbName = verb;
			messageId = packetId;
			encoding = true;
			EncodeString( verb, false );
		}

		public byte[] RawData
		{
			get { return packetData; }
		}

		/// <summary>
		/// Reads the status that starts a reply; an error reply throws its message.
		/// </summary>
		public void CheckStatus()
		{
			sbyte status = NextInteger8();
			statuses.Add( status );
			if ( status == ( sbyte ) Constants.ResponseError )
				throw new PSComServerException( NextString() );
			if ( status != ( sbyte ) Constants.ResponseSuccess )
				throw new PSComPacketException( "Unexpected PSCom status " + status );
		}

		public PSComTable responseTable()
		{
			PSComTable table = new PSComTable();
			table.Add( response, 0 );
			return table;
		}

		public ArrayList equatedResponse()
		{
			return GetEquatedArguments( response );
		}

		/// <summary>
		/// The values of a "key=value&amp;key=value" answer, in order; parts without '=' are skipped.
		/// </summary>
		public static ArrayList GetEquatedArguments( string response )
		{
			if ( response == null )
				return null;
			ArrayList result = new ArrayList();
			foreach ( string part in response.Split( '&' ) )
			{
				int equals = part.IndexOf( '=' );
				if ( equals >= 0 )
					result.Add( part.Substring( equals + 1 ) );
			}
			return result;
		}

		#region The licence messages' names

		public void DecodeCharArray( out string value ) { value = NextString(); }
		public void DecodeSignedInt( out short value ) { value = NextInteger16(); }
		public void DecodeSignedInt( out int value ) { value = NextInteger32(); }
		public void DecodeUnsignedInt( out ushort value ) { value = NextUInteger16(); }
		public void DecodeUint8( out bool value ) { value = NextUInteger8() != 0; }
		public void DecodeInteger64( out long value ) { value = NextInteger64(); }
		public void DecodeArrayCount( out ushort count ) { count = ( ushort ) NextArrayCount(); }

		#endregion
	}
}
