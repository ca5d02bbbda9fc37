using System.Collections.Generic;

namespace ElteLix.Administrator.ConfigurationAssistant
{
	/// <summary>The data object a wrapper stands for, and the fields of it the assistant may edit.</summary>
	public abstract partial class WrapperObject
	{
		private readonly HashSet<string> editableValues = new HashSet<string>();

		/// <summary>The data object the wrapper stands for.</summary>
		public object BaseObject { get; private set; }

		protected void SetBaseObject(object baseObject)
		{
			BaseObject = baseObject;
		}

		/// <summary>Marks a field of the data object as one the assistant edits.</summary>
		protected void MakeValueEditable(string fieldName)
		{
			editableValues.Add(fieldName);
		}

		/// <summary>True when the assistant edits the field.</summary>
		public bool IsValueEditable(string fieldName)
		{
			return editableValues.Contains(fieldName);
		}
	}
}
