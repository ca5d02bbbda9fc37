/*
 * Builds server-side replies on PSComEncodePacket: a success packet carrying the 'S' response
 * byte, an error packet carrying 'E' and a message, and an authenticate packet carrying a number
 * and, optionally, an RSA exponent and modulus. The error and authenticate packets send themselves
 * on construction.
 */
namespace ElteLix.Com
{
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComServerSuccessPacket : PSComEncodePacket
	{
		public PSComServerSuccessPacket( string verbName, int packetId )
			: base( verbName, packetId )
		{
			EncodeInteger8( ( sbyte ) Constants.ResponseSuccess, false );
		}

		/// <summary>
		/// Reusing the request's verb and message id lets the client match this reply to its
		/// request; unlike the error and authenticate packets, a success packet is not sent in its
		/// constructor.
		/// </summary>
		public PSComServerSuccessPacket( PSComDecodePacket requestPacket )
			: base( requestPacket.VerbName, requestPacket.MessageId )
		{
			EncodeInteger8( ( sbyte ) Constants.ResponseSuccess, false );
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComServerAuthPacket : PSComEncodePacket
	{
		public PSComServerAuthPacket( int authenticationNumber, byte[] exponent, byte[] modulus )
			: base( Constants.AuthenticateVerbName )
		{
			EncodeInteger32( authenticationNumber, false );
			Version = Constants.kPSComProtocolVersion;
			AddField( exponent );
			AddField( modulus );
			Send();
		}

		/// <summary>
		/// This variant sends only the number, with no Version and no key fields.
		/// </summary>
		public PSComServerAuthPacket( int authenticationNumber )
			: base( Constants.AuthenticateVerbName )
		{
			EncodeInteger32( authenticationNumber, false );
			Send();
		}
	}

	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComServerErrorPacket : PSComEncodePacket
	{
		public PSComServerErrorPacket( string verbName, int packetId, string errorMessage )
			: base( verbName, packetId )
		{
			EncodeInteger8( ( sbyte ) Constants.ResponseError, false );
			ErrorMessage = errorMessage;
			Send();
		}
	}
}
