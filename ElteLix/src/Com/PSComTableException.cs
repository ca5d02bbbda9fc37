using System;
using ElteLix.Shared.Library;
using System.Runtime.InteropServices;

namespace ElteLix.Com
{
	/// <summary>
	/// PSComTableException common base Exception for the entire Com abstraction layer /
	///	integration framework.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public class PSComTableException : PSComException
	{
		/// <summary>
		/// Instantiate an instance of a PSComTableException
		///</summary>
		public PSComTableException()
			: base()
		{
		}

		///<Summary>
		/// Instantiate an instance of a PSComTableException
		///	with a specific columnName
		///</Summary>
		public PSComTableException(string columnName)
			: base(string.Format("Column name '{0}' is unknown to this table,, make sure the name is checked.", columnName))
		{
            
        }

		///<Summary>
		/// Instantiate an instance of a PSComTableException
		///	with a specific column index
		///</Summary>
		public PSComTableException( int index )
			: base(string.Format("Column index '{0}' is out of range, make sure the index is checked.", index))
		{
        }

		///<Summary>
		/// Instantiate an instance of a PSComTableException with 
		///	a message to explain the context of the problem AND a previously handled
		///	exception in this context.
		///</Summary>
		///<param name="message">Context of this problem</param>
		///<param name="innerException">Previously handled exception that caused a related exception</param>
		public PSComTableException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization Constructor
		/// </summary>
		protected PSComTableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) { }
	}
}
