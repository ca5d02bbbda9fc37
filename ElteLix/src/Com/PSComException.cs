using System;
using System.Runtime.InteropServices;
using ElteLix.Shared.Library;

namespace ElteLix.Com
{
	/// <summary>
	/// Exception thrown by Ps integration framework
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public class PSComException : PSException
	{
		/// <summary>
		/// Instantiate an instance of a PSComException class
		/// </summary>
		public PSComException()
		{
		}

		///<Summary>
		/// Instantiate an instance of a PSComException with 
		///	a message to explain the context of the problem
		///</Summary>
		///<param name="message">Context of this problem</param>
		public PSComException(string message)
			: base(message)
		{
			MessageKey = message;
		}

		///<Summary>
		/// Instantiate an instance of a PSComException with 
		///	a message to explain the context of the problem AND a previously handled
		///	exception in this context.
		///</Summary>
		///<param name="message">Context of this problem</param>
		///<param name="innerException">Previously handled exception that caused a related exception</param>
		public PSComException(string message, Exception innerException)
			: base(message, innerException)
		{
			MessageKey = message;
		}

		/// <summary>
		/// What the error is, as the server (or the code that raised it) names it: its message.
		/// </summary>
		public string MessageKey { get; private set; }

		/// <summary>
		/// Serialization Constructor
		/// </summary>
		protected PSComException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
