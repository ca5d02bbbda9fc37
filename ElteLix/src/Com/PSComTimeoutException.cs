using System;
using System.Runtime.InteropServices;

namespace ElteLix.Com
{

	/// <summary>
	/// Exception thrown by Ps integration framework when a timeout
	/// occurs
	/// </summary>
	[ComVisible(true)]

	[Serializable]
	public class PSComTimeoutException : PSComException
	{
		/// <summary>
		/// Instantiate an instance of a PSComTimeoutException class
		/// </summary>
        public PSComTimeoutException()
            : base("Please check the address of the server and ensure the server is up and running.")
		{
		}

		/// <summary>
		/// Instantiate an instance of a PSComTimeoutException with 
		///	a message to explain the context of the problem
		/// </summary>
		/// <param name="message">Context of this problem</param>
		public PSComTimeoutException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Instantiate an instance of a PSComTimeoutException with 
		///	a message to explain the context of the problem AND a previously handled
		///	exception in this context.
		/// </summary>
		/// <param name="message">Context of this problem</param>
		/// <param name="innerException">Previously handled exception that caused a related exception</param>
		public PSComTimeoutException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization Constructor
		/// </summary>
		protected PSComTimeoutException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
