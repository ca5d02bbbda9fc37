using System.ComponentModel;

namespace ElteLix.Shared.Library
{
	public class PropertyNotificationEventArgs : PropertyChangedEventArgs
	{
		public PropertyNotificationEventArgs(string propertyName)
			: this(propertyName, null, null)
		{
		}
 
		public PropertyNotificationEventArgs(string propertyName, object oldValue, object newValue)
			: base(propertyName)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		public object NewValue
		{
			get;
			private set;
		}

		public object OldValue
		{
			get;
			private set;
		}
	}

	public class CancelPropertyNotificationEventArgs : PropertyNotificationEventArgs
	{
		public CancelPropertyNotificationEventArgs(string propertyName)
			: this(propertyName, null, null)
		{
		}

		public CancelPropertyNotificationEventArgs(string propertyName, object oldValue, object newValue)
			: base(propertyName, oldValue, newValue)
		{
		}

		public bool Cancel
		{
			get;
			set;
		}

		/// <summary>Why the change is cancelled.</summary>
		public string CancelReason
		{
			get;
			set;
		}

		/// <summary>The message shown to the user about the change.</summary>
		public string Message
		{
			get;
			set;
		}

		/// <summary>The property being changed.</summary>
		public PropertyDescriptor PropertyDescriptor
		{
			get;
			set;
		}

		/// <summary>The values the property may take instead, when the change is restricted.</summary>
		public object RestrictedValueCollection
		{
			get;
			set;
		}
	}
}
