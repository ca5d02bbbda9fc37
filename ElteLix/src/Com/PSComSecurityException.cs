using System;
using System.Runtime.InteropServices;

namespace ElteLix.Com
{
	/// <summary>
	/// Exception thrown when the server refuses an action because the account lacks the permissions for it
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public class PSComSecurityException : PSComException
	{
		public PSComSecurityException(string message)
			: base(message)
		{
		}

		protected PSComSecurityException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
