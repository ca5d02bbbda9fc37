/*
 * Serves as the base for outgoing packets, each of which begins with its verb string. The message
 * id comes either from a process-wide counter whose first value is 1, or from the caller, which
 * lets replies reuse a request's id.
 */
namespace ElteLix.Com
{
	[System.Runtime.InteropServices.ComVisible( true )]
	public class PSComEncodePacket : PSComPacket
	{
		static int globalMessageId;

		public PSComEncodePacket( string verb )
		{
			verbName = verb;
			EncodeString( verbName, false );
			complete = false;
			encoding = true;
			messageId = GetMessageID();
		}

		public PSComEncodePacket( string verb, int packetId )
		{
			verbName = verb;
			EncodeString( verbName, false );
			complete = false;
			encoding = true;
			messageId = packetId;
		}

		public static int GetMessageID()
		{
			return ++globalMessageId;
		}
	}
}
