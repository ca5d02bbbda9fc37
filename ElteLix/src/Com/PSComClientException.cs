using System;
using System.Runtime.InteropServices;

namespace ElteLix.Com
{
	/// <summary>
	/// Exception thrown by a PSCom client that cannot get its request through to the server
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public class PSComClientException : PSComException
	{
		public PSComClientException()
		{
		}

		public PSComClientException(string message)
			: base(message)
		{
		}

		public PSComClientException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected PSComClientException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
