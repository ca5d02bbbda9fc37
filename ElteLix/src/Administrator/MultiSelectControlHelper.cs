using System;
using System.Windows.Forms;

namespace ElteLix.Administrator
{
	/// <summary>
	/// Struct that gets returned from the
	/// MultiSelectControlHelper.GetMultiSelectData method.
	/// </summary>
	public struct MultiSelectControlData
	{
		bool				multiSelect;
		bool				displayValueValid;
		object				displayValue;

		public MultiSelectControlData( bool multiSelect, bool displayValueValid, object displayValue )
		{
			this.multiSelect = multiSelect;
			this.displayValueValid = displayValueValid;
			this.displayValue = displayValue;
		}

		/// <summary>
		/// Determines whether or not the array passed to the
		/// MultiSelectControlHelper.GetMultiSelectData method
		/// contained more than one element.
		/// </summary>
		public bool MultiSelect
		{
			get
			{
				return multiSelect;
			}
		}

		/// <summary>
		/// When possible, this is a value that was generated from the
		/// MultiSelectMarshaler to aid in the display of the values that
		/// were passed to it from it's calling class.
		///
		/// Returns DBNull.Value if this value is not valid, which will at
		/// this point in time always be the case if multiSelect is true.
		/// You may check this using the DisplayValueValid property.
		/// </summary>
		public object DisplayValue
		{
			get
			{
				return displayValue;
			}
		}

		public bool DisplayValueValid
		{
			get
			{
				return displayValueValid;
			}
		}
	}

	/// <summary>
	/// Encapsulates the handling of multi-select-specific controls
	/// for use by objects other than the MegaPropertySheet.  It
	/// wraps the following methods:
	///
	/// MultiSelectControlHelper.ControlSupported
	/// MultiSelectControlHelper.GetMultiSelectData
	/// MultiSelectControlHelper.PopulateControl
	/// MultiSelectControlHelper.SaveControlValue
	/// </summary>
	public sealed class MultiSelectControlHelper
	{
		/// <summary>
		/// This class is not meant to be instantiated; use the static methods contained
		/// in it instead.
		/// </summary>
		MultiSelectControlHelper()
		{
		}

		/// <summary>
		/// Determines whether the HXControl generation framework supports
		/// the given form control.
		/// </summary>
		/// <param name="ctrl">The control to check.</param>
		/// <returns>True if the framework supports it, false otherwise.</returns>
		/// <remarks>
		/// The framework only considers certain Windows Forms controls as supported.
		/// Presently, there are the following types of controls supported:
		///
		/// * CheckBox, CheckedListBox, ComboBox, or TextBoxBase
		/// * HXControls.DateTimePicker
		/// * HXControls.NumericUpDown
		/// * any control that implements the HXControls.IMultiSelectCapable interface
		/// </remarks>
		public static bool ControlSupported(Control ctrl)
		{
			return ControlWrapperFactory.ControlSupported(ctrl);
		}

		/// <summary>
		/// Converts the raw data array used by the
		/// HXControls framework into an object that can be
		/// handled by outside consumers of the framework.
		///
		/// If the array contains more than one element,
		/// the 'multiSelect' property will be set to 'true'
		/// and all other properties will be invalid.
		/// </summary>
		/// <param name="data">Data to analyze.</param>
		/// <returns>MultiSelectControlData instance based on the analysis of the data.</returns>
		/// <example>
		/// MultiSelectControlData d;
		/// d = MultiSelectControlHelper.GetMultiSelectData( new object[]{ "a", 1, System.DBNull.Value } );
		///
		/// Assert.IsTrue( d.MultiSelect );					// true
		/// Assert.IsFalse( d.DisplayValueValid );			// true
		/// Assert.IsTrue( d.DisplayValue == System.DBNull.Value );	// true
		///
		/// d = MultiSelectControlHelper.GetMultiSelectData( new object[]{} );
		///
		/// Assert.IsFalse( d.MultiSelect );				// true
		/// Assert.IsFalse( d.DisplayValueValid );			// true
		/// Assert.IsTrue( d.DisplayValue == System.DBNull.Value );	// true
		///
		/// d = MultiSelectControlHelper.GetMultiSelectData( new object[]{ "a" } );
		///
		/// Assert.IsFalse( d.MultiSelect );				// true
		/// Assert.IsTrue( d.DisplayValueValid );			// true
		/// Assert.IsTrue( d.DisplayValue == "a" );			// true
		/// </example>
		public static MultiSelectControlData GetMultiSelectData( object[] data )
		{
			if ( data.Length == 0 )
			{
				return new MultiSelectControlData( false, false, System.DBNull.Value );
			}
			else if ( data.Length == 1 )
			{
				return new MultiSelectControlData( false, true, data[0] );
			}
			else
			{
				return new MultiSelectControlData( true, false, System.DBNull.Value );
			}
		}

		/// <summary>
		/// Given an array of raw data values obtained from the MultiSelectMarshaler.GetRawProperties function,
		/// properly displays its controls.
		/// </summary>
		/// <param name="control">The control from the hosting page's layout to display data in.</param>
		/// <param name="hasNoSelection">Determines whether the containing page's selection is empty or not. See the hasNoSelection parameter in the MultiSelectMarshaler.GetRawProperties function.</param>
		/// <param name="info">The multi-selection provider info to use during the population.</param>
		/// <param name="data">The data to pass to the control.</param>
		/// <remarks>
		/// There's no value returned from this function.  It operates by modifying
		/// the controls that are passed to it.
		/// </remarks>
		public static void PopulateControl( Control control, bool hasNoSelection, MultiSelectProviderInfo info, object[] data )
		{
			ControlWrapper wrapper;

			wrapper = 
				ControlWrapperFactory.CreateControlWrapper( control );

			wrapper.Populate( info, data, CollectionAggregatorHelper.Aggregate( hasNoSelection, data, info.Aggregator ), true );
		}

		/// <summary>
		/// Given a value consumed from the MultiSelectMarshaler.CreateInstance function,
		/// this method handles generation of the same data that it originally accepted from
		/// the MSM.Populate function.
		/// </summary>
		/// <param name="control">The source control that is populating the resulting save data.</param>
		/// <param name="info">The multi-select provider info to use in the save process.</param>
		/// <param name="originalValue">The instantiated class instance to use in the save process.</param>
		/// <returns>An object suitable for using with the MultiSelectMarshaler.Save function.</returns>
		public static object SaveControlValue( Control control, MultiSelectProviderInfo info, object originalValue )
		{
			ControlWrapper wrapper;
			
			wrapper =
				ControlWrapperFactory.CreateControlWrapper( control );

			return wrapper.GetSaveData( info, originalValue );
		}
	}
}
