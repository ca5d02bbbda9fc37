using System;
using System.Runtime.InteropServices;

namespace ElteLix.Com
{

	/// <summary>
	/// Exception thrown by Ps integration framework when disconnect
	/// errors occur
	/// </summary>
	[ComVisible(true)]

	[Serializable]
	public class PSComDisconnectException : PSComException
	{
		/// <summary>
		/// Instantiate an instance of a PSComDisconnectException with 
		///	a message to explain the context of the problem
		/// </summary>
		/// <param name="message">Context of this problem</param>
		public PSComDisconnectException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Instantiate an instance of a PSComDisconnectException class
		/// </summary>
		public PSComDisconnectException()
		{
		}

		///<Summary>
		/// Instantiate an instance of a PSComDisconnectException with 
		///	a message to explain the context of the problem AND a previously handled
		///	exception in this context.
		///</Summary>
		///<param name="message">Context of this problem</param>
		///<param name="innerException">Previously handled exception that caused a related exception</param>
		public PSComDisconnectException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization Constructor
		/// </summary>
		protected PSComDisconnectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
