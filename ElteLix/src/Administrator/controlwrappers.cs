/*
 * Adapts different Windows Forms controls to one interface. Through it they are filled from
 * multi-select property data and their values are read back for saving. ControlWrapperFactory
 * picks a wrapper class from the control's type and caches it per control. Each wrapper implements
 * Populate and GetSaveData and maps Change and EnabledStateChange onto its control's own events.
 * Flag enumerations shown in a CheckedListBox are translated between item text and bit values by
 * reflecting over Label fields on the provider.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace ElteLix.Administrator
{
	class ControlWrapperFactory
	{
		ControlWrapperFactory()
		{
		}

		/// <summary>
		/// The cache is keyed by control instance. Entries are added by CreateControlWrapper and
		/// not removed by this class, so each cached control stays referenced.
		/// </summary>
		static Hashtable wrapperCache = new Hashtable();

		public static bool ControlSupported( Control control )
		{
			// This builds and caches a wrapper as a side effect, so a later CreateControlWrapper
			// call for the same control returns that same instance.
			return ( CreateControlWrapper( control ) != null );
		}

		public static ControlWrapper CreateControlWrapper( Control control )
		{
			ControlWrapper wrapper;

			if ( control == null )
			{
				return null;
			}

			// Unsupported controls are not cached, so each call for them repeats the type tests
			// and returns null.
			wrapper = wrapperCache[control] as ControlWrapper;

			if ( wrapper == null )
			{
				// Order matters. A control implementing IMultiSelectCapable gets that wrapper even
				// if it is also a CheckBox or text box, and TextBoxBase is tested only after every
				// other type.
				if ( control is IMultiSelectCapable )
				{
					wrapper = new MultiSelectCapableWrapper( (IMultiSelectCapable)control );
				}
				else if ( control is CheckBox )
				{
					wrapper = new CheckBoxWrapper( (CheckBox)control );
				}
				else if ( control is CheckedListBox )
				{
					wrapper = new CheckedListBoxWrapper( (CheckedListBox)control );
				}
				else if ( control is ComboBox )
				{
					wrapper = new ComboBoxWrapper( (ComboBox)control );
				}
				else if ( control is ElteLix.Administrator.Controls.DateTimePicker )
				{
					wrapper = new DateTimePickerWrapper( (ElteLix.Administrator.Controls.DateTimePicker)control );
				}
				else if ( control is ElteLix.Administrator.Controls.DatePicker )
				{
					wrapper = new DatePickerWrapper( (ElteLix.Administrator.Controls.DatePicker)control );
				}
				else if ( control is ElteLix.Administrator.Controls.NumericUpDown )
				{
					wrapper = new NumericUpDownWrapper( (ElteLix.Administrator.Controls.NumericUpDown)control );
				}
				else if ( control is TextBoxBase )
				{
					wrapper = new TextBoxWrapper( (TextBoxBase)control );
				}

				if ( wrapper != null )
				{
					wrapperCache[control] = wrapper;
				}
			}

			return wrapper;
		}
	}

	//
	// In a nutshell, this class is a bridge between the way the various
	// pieces of the framework need to get at the data, represented by the
	// types of objects the different sets of controls expose in Populate
	// and GetSaveData, and a general object-oriented structure that can
	// be queried by code that is currently very convoluted.  All of the
	// specific kinds of control wrappers are stored in a hashtable for
	// later reference, and the base class ensures that each function no
	// matter which specific wrapper is invoked, that certain data is
	// at least available for a more generalized purpose.
	//
	abstract class ControlWrapper
	{
		EventHandler	changeEvent;
		EventHandler	enabledStateChangeEvent;
		Control			control;

		public ControlWrapper( Control control )
		{
			this.control = control;
			// Every wrapper relays the control's EnabledChanged as EnabledStateChange. Subclasses
			// that override that event route subscribers elsewhere, so this relay then has no
			// listeners.
			control.EnabledChanged += new EventHandler( OnControlEnabledChanged );
		}

		/// <summary>
		/// Subscribers added here are raised by OnChange with the wrapper as sender. Subclasses
		/// that override Change attach handlers directly to a control event, so there the sender is
		/// the control.
		/// </summary>
		public virtual event EventHandler Change
		{
			add
			{
				changeEvent += value;
			}

			remove
			{
				changeEvent -= value;
			}
		}

		public virtual event EventHandler EnabledStateChange
		{
			add
			{
				enabledStateChangeEvent += value;
			}

			remove
			{
				enabledStateChangeEvent -= value;
			}
		}

		protected string GetEnumItemText( MultiSelectProvider multiSelectProvider, int enumValue )
		{
			FieldInfo[]   fields;

			if ( multiSelectProvider != null )
			{
				// Reads the public static fields of the provider's runtime type. GetValue ignores
				// its instance argument for static fields.
				fields = 
					multiSelectProvider.GetType().GetFields
					(
						BindingFlags.GetField			|
							BindingFlags.Public			|
							BindingFlags.Static			|
							BindingFlags.IgnoreCase
					);
			}
			else
			{
				fields = null;
			}

			if ( fields != null )
			{
				foreach (FieldInfo info in fields)
				{
					System.Windows.Forms.Label l = info.GetValue(multiSelectProvider) as System.Windows.Forms.Label;
					// Matches a Label whose Tag is an enum value equal to enumValue; unboxing the
					// Tag to int requires the enum's underlying type to be int. With no provider
					// or no match, the number itself is returned as text, e.g. "4".
					if ((l != null) && (l.Tag is System.Enum) && ((int)l.Tag == enumValue))
					{
						return l.Text;
					}
				}
			}

			return enumValue.ToString();
		}

		protected int GetEnumItemValue( MultiSelectProvider multiSelectProvider, string enumText )
		{
			foreach ( FieldInfo info in multiSelectProvider.GetType().GetFields( BindingFlags.GetField|BindingFlags.Public|BindingFlags.Static|BindingFlags.IgnoreCase ) )
			{
				System.Windows.Forms.Label l = info.GetValue(multiSelectProvider) as System.Windows.Forms.Label;
				// The text comparison ignores case. A text with no matching label throws
				// ArgumentOutOfRangeException rather than returning a default.
				if ((l != null) && (l.Tag is System.Enum) && (string.Compare(l.Text, enumText, true) == 0))
				{
					return (int)l.Tag;
				}
			}

			throw new ArgumentOutOfRangeException( "enumText", enumText, "Value does not exist in enumeration." );
		}

		protected virtual void OnChange(EventArgs e)
		{
			if ( changeEvent != null )
			{
				changeEvent( this, e );
			}
		}

		void OnControlEnabledChanged( object sender, EventArgs e )
		{
			OnEnabledStateChange( EventArgs.Empty );
		}

		protected virtual void OnEnabledStateChange( EventArgs e )
		{
			if ( enabledStateChangeEvent != null )
			{
				enabledStateChangeEvent( this, e );
			}
		}

		protected Control Control
		{
			get
			{
				return control;
			}
		}

		public virtual bool Enabled
		{
			get
			{
				return control.Enabled;
			}

			set
			{
				control.Enabled = value;
			}
		}

		public abstract object GetSaveData( MultiSelectProviderInfo info, object originalValue );
		public abstract void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid );
	}

	class CheckBoxWrapper : ControlWrapper
	{
		public CheckBoxWrapper( CheckBox control )
			:
			base( control )
		{
		}

		protected CheckBox CheckBox
		{
			get
			{
				return (Control) as CheckBox;
			}
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			// if CheckState is indeterminate, the provider doesn't want us
			// to return anything back.
			//
			if ( CheckBox.CheckState == CheckState.Indeterminate )
			{
				// Otherwise the Checked state is returned as a boolean.
				return MultiSelectProvider.SameAsSelected;
			}
			else
			{
				return CheckBox.Checked;
			}
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
		}

		public override event EventHandler Change
		{
			add
			{
				CheckBox.CheckedChanged += value;
			}

			remove
			{
				CheckBox.CheckedChanged -= value;
			}
		}
	}

	class CheckedListBoxWrapper : ControlWrapper
	{
		public CheckedListBoxWrapper( CheckedListBox control )
			:
			base( control )
		{
			CheckedListBox.ItemCheck += new ItemCheckEventHandler( OnItemCheck );
		}

		protected CheckedListBox CheckedListBox
		{
			get
			{
				return (Control) as CheckedListBox;
			}
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			int currentFlags;

			// Starting from the original flags means bits that have no list item survive the save.
			currentFlags = (int)Enum.ToObject( info.Aggregator.PropertyType, originalValue );

			for
			(
				int i = 0;
				i < CheckedListBox.Items.Count;
				i ++
			)
			{
				// Each item must be a string that matches a provider label's text, ignoring case.
				int itemValue = GetEnumItemValue( info.Provider, (string)CheckedListBox.Items[i] );
				
				// Checked items set their bits, unchecked items clear them, and indeterminate
				// items leave them as they were. Example: original 5, item 1 unchecked, item 2
				// checked, item 4 indeterminate gives 5 & ~1 = 4, then 4 | 2 = 6.
				switch ( CheckedListBox.GetItemCheckState( i ) )
				{
					case CheckState.Checked:
					{
						currentFlags = currentFlags | itemValue;

						break;
					}

					case CheckState.Unchecked:
					{
						currentFlags = currentFlags & ~itemValue;
						
						break;
					}
				}
			}

			Debug.Assert( Enum.GetUnderlyingType( info.Aggregator.PropertyType ) == typeof( Int32 ), "check if this works on shorts and longs, not sure it does" );

			return Enum.ToObject( info.Aggregator.PropertyType, currentFlags );
		}

		void InternalPopulate( int data, bool combineWithExisting )
		{
			// The provider comes from the parent's MSM, so the list's parent must implement
			// IMultiSelectAggregator.
			MultiSelectProvider provider = ((IMultiSelectAggregator)CheckedListBox.Parent).MSM.MultiSelectProvider;

			if ( combineWithExisting )
			{
				for ( int i = 0; i < CheckedListBox.Items.Count; i ++ )
				{
					// An item is checked only when all of its bits are set in data; an item whose
					// value is 0 always passes. When combining, items are only checked, never
					// unchecked, so earlier checks remain.
					if ( (data & GetEnumItemValue( provider, (string) CheckedListBox.Items[i] )) == GetEnumItemValue( provider, (string) CheckedListBox.Items[i] ) )
					{
						CheckedListBox.SetItemChecked( i, true );
					}
				}
			}
			else
			{
				for (int i = 0; i < CheckedListBox.Items.Count; i++)
				{
					// Every item is cleared first so the list shows exactly the flags in data.
					// Each call that changes an item's state raises ItemCheck, which reaches
					// Change subscribers through OnItemCheck.
					CheckedListBox.SetItemCheckState(i, CheckState.Unchecked);
				}

				for ( int i = 0; i < CheckedListBox.Items.Count; i ++ )
				{
					if ( (data & GetEnumItemValue( provider, (string) CheckedListBox.Items[i] )) == GetEnumItemValue( provider, (string) CheckedListBox.Items[i] ) )
					{
						CheckedListBox.SetItemChecked( i, true );
					}
				}
			}
		}

		void OnItemCheck( object sender, ItemCheckEventArgs e )
		{
			OnChange( EventArgs.Empty );
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
			if ( displayValueValid )
			{
				delegate_InternalPopulateChanged    callback;

				callback = new delegate_InternalPopulateChanged( InternalPopulate );

				// Invoke runs InternalPopulate on the list's UI thread. The display value is
				// converted through the property type registered under this control's Name by the
				// parent's provider, not through info. Existing checks are kept only when rawData
				// is non-empty.
				CheckedListBox.Invoke( callback, (int)Enum.ToObject( ((IMultiSelectAggregator)CheckedListBox.Parent).MSM.MultiSelectProvider.GetPropertyAggregator( Control.Name ).PropertyType, displayValue ), ( rawData.Length > 0 ) );
			}
		}
	}

	class ComboBoxWrapper : ControlWrapper
	{
		public ComboBoxWrapper( ComboBox control )
			:
			base( control )
		{
			// A drop-down list changes only by selection. Other styles also accept typed text, so
			// they listen to TextChanged.
			if ( control.DropDownStyle == ComboBoxStyle.DropDownList )
			{
				control.SelectedIndexChanged += new EventHandler( OnControlValueChanged );
			}
			else
			{
				control.TextChanged += new EventHandler( OnControlValueChanged );
			}
		}

		public ComboBox ComboBox
		{
			get
			{
				return Control as ComboBox;
			}
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			// Conversion in both directions goes through the property type of the aggregator in
			// info.
			return ComboBox.GetValueFromControl( info.Aggregator.PropertyType );
		}

		void OnControlValueChanged( object sender, EventArgs e )
		{
			OnChange( EventArgs.Empty );
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
			ComboBox.SetValueInControl( info.Aggregator.PropertyType, displayValue );
		}
	}

	class DefaultControlWrapper : ControlWrapper
	{
		public DefaultControlWrapper( Control control )
			:
			base( control )
		{
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			return null;
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
		}

		/// <summary>
		/// Change is raised when focus leaves the control, not on every edit. Populate does nothing
		/// and GetSaveData returns null here, so subclasses that hold values override them.
		/// </summary>
		public override event EventHandler Change
		{
			add
			{
				Control.LostFocus += value;
			}

			remove
			{
				Control.LostFocus -= value;
			}
		}
	}

	class DatePickerWrapper : DefaultControlWrapper
	{
		public DatePickerWrapper( ElteLix.Administrator.Controls.DatePicker control )
			:
			base( control )
		{
		}

		protected ElteLix.Administrator.Controls.DatePicker DatePicker
		{
			get
			{
				return (Control) as ElteLix.Administrator.Controls.DatePicker;
			}
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			return DatePicker.Value;
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
			// Convert.ToDateTime turns a null display value into DateTime.MinValue and throws for
			// values it cannot convert.
			DatePicker.Value = Convert.ToDateTime(displayValue);
		}
	}

	class DateTimePickerWrapper : DefaultControlWrapper
	{
		public DateTimePickerWrapper( ElteLix.Administrator.Controls.DateTimePicker control )
			:
			base( control )
		{
		}

		protected ElteLix.Administrator.Controls.DateTimePicker DateTimePicker
		{
			get
			{
				return (Control) as ElteLix.Administrator.Controls.DateTimePicker;
			}
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			return DateTimePicker.Value;
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
			DateTimePicker.Value = Convert.ToDateTime(displayValue);
		}

		public override event EventHandler Change
		{
			// An edit in either the time box or the date box raises Change. Remove detaches from
			// both boxes, mirroring add.
			add
			{
				DateTimePicker.Timepicker.TextChanged += value;
				DateTimePicker.Datepicker.TextChanged += value;
			}

			remove
			{
				DateTimePicker.Timepicker.TextChanged -= value;
				DateTimePicker.Datepicker.TextChanged -= value;
			}
		}
	}

	class MultiSelectCapableWrapper : ControlWrapper
	{
		public MultiSelectCapableWrapper( IMultiSelectCapable control )
			:
			base( control as Control )
		{
		}

		protected IMultiSelectCapable MultiSelectCapable
		{
			get
			{
				return Control as IMultiSelectCapable;
			}
		}

		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			return MultiSelectCapable.GetSaveData( originalValue );
		}

		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
			// The raw per-object values go to the control while displayValue is ignored, so the
			// control itself handles values that differ between objects.
			MultiSelectCapable.Refresh( rawData );
		}

		public override event EventHandler Change
		{
			add
			{
				MultiSelectCapable.Change += value;
			}

			remove
			{
				MultiSelectCapable.Change -= value;
			}
		}

		/// <summary>
		/// Enabled and EnabledStateChange go through the control's InputEnabled members instead of
		/// Control.Enabled.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return MultiSelectCapable.InputEnabled;
			}

			set
			{
				MultiSelectCapable.InputEnabled = value;
			}
		}

		public override event EventHandler EnabledStateChange
		{
			add
			{
				MultiSelectCapable.InputEnabledChange += value;
			}

			remove
			{
				MultiSelectCapable.InputEnabledChange -= value;
			}
		}
	}

	class NumericUpDownWrapper : DefaultControlWrapper
	{
		public NumericUpDownWrapper( ElteLix.Administrator.Controls.NumericUpDown control )
			:
			base( control )
		{
		}

		protected ElteLix.Administrator.Controls.NumericUpDown NumericUpDown
		{
			get
			{
				return (Control) as ElteLix.Administrator.Controls.NumericUpDown;
			}
		}

		//===========================================================================
		/// GetSaveData
		///
		/// See base class.  
		///
		public override object GetSaveData( MultiSelectProviderInfo info, object originalValue )
		{
			return NumericUpDown.Value;
		}

		//===========================================================================
		/// Populate
		///
		/// Data can only have come from DWORD instances; meaningless trying to
		/// convert to anything else.
		///
		public override void Populate( MultiSelectProviderInfo info, object[] rawData, object displayValue, bool displayValueValid )
		{
			// Convert.ToDecimal turns a null display value into 0.
			NumericUpDown.Value = Convert.ToDecimal( displayValue );
		}
	}

	class TextBoxWrapper : DefaultControlWrapper
	{
		public TextBoxWrapper( TextBoxBase control )
			:
			base( control )
		{
		}

		protected TextBoxBase TextBox
		{
			get
			{
				return (Control) as TextBoxBase;
			}
		}

		/// <summary>
		/// Disabling maps to ReadOnly, so the box stays focusable and its text selectable while
		/// edits are blocked. Change, GetSaveData and Populate come unchanged from
		/// DefaultControlWrapper.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return !TextBox.ReadOnly;
			}

			set
			{
				TextBox.ReadOnly = !value;
			}
		}
	}
}
