using System;
using System.Runtime.InteropServices;

namespace ElteLix.Com
{
	/// <summary>
	/// An error of the server about one of its items (a printer, a server, a print job): its message, its error code
	/// and the item.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public class PSServerException : PSComServerException
	{
		public PSServerException(string message, int errorCode, object item)
			: base(message)
		{
			ErrorCode = errorCode;
			Item = Convert.ToString(item);
		}

		protected PSServerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }

		public int ErrorCode { get; private set; }

		public string Item { get; private set; }
	}
}
