/*
 * Builds and immediately sends a CONNECT request made of the verb, "NEW", the application name and
 * the connect number, followed by a flag of 1 and the session key only when a non-empty key is
 * given.
 */
namespace ElteLix.Com
{
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComClientConnectPacket : PSComEncodePacket
	{
		public PSComClientConnectPacket( string appName, int connectNumber, byte[] sessionKey )
			: base( Constants.ConnectVerbName )
		{
			EncodeString( "NEW", false );
			EncodeString( appName, false );
			EncodeInteger32( connectNumber, false );
			if ( sessionKey != null && sessionKey.Length > 0 )
			{
				EncodeInteger32( 1, false );
				EncodeBinary( sessionKey, false );
			}
			Send();
		}
	}
}
