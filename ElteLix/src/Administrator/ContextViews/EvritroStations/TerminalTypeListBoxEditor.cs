/*
 * Supplies the property-grid drop-down of terminal types: Values asks TerminalTypeDataSource,
 * which gathers XmlTerminalType's static fields by reflection and narrows them to the edited
 * station's family.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.Security;
using ElteLix.Communications.Extensions;
using ElteLix.Library.Configuration;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	public partial class TerminalTypeListBoxEditor : ListBoxEditor<XmlTerminalType>
	{
		#region Fields
		public TerminalTypeListBoxEditor()
			: base()
		{}


		public static XmlTerminalType otherTerminalType = XmlTerminalType.Payment;
		public static XmlTerminalType pcTerminalType = XmlTerminalType.Copy;
		#endregion

		#region Overrides
		public override List<IListBoxItem> Values(ITypeDescriptorContext context)
		{
			try
			{
				// The query is lazy, so reflection and filtering run inside ToList here, where
				// failures are caught. Unlike the base Values, nothing is sorted or passed through
				// NewFilter.
				return TransformTyperToListItems(TerminalTypeDataSource.GetFilteredTerminalTypes(context));
			}
			catch
			{
				// Any failure yields an empty drop-down rather than an error.
				return Enumerable.Empty<IListBoxItem>().ToList();
			}
		}
		#endregion

		static List<IListBoxItem> TransformTyperToListItems(IEnumerable<XmlTerminalType> terminalTypes)
		{
			return terminalTypes.Cast<IListBoxItem>().ToList();
		}
	}

	/// <summary>The terminal types a release station can be given.</summary>
	internal static class TerminalTypeDataSource
	{
		/// <summary>The gateway types the console knows: those of the station's family (PC or EDI) being edited, else all.</summary>
		public static IEnumerable<XmlTerminalType> GetFilteredTerminalTypes(ITypeDescriptorContext context)
		{
			// Only public static fields typed XmlTerminalType count, minus those whose
			// MembershipClass is Unknown.
			IEnumerable<XmlTerminalType> gateways = typeof(XmlTerminalType)
				.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
				.Where(f => f.FieldType == typeof(XmlTerminalType))
				.Select(f => (XmlTerminalType)f.GetValue(null))
				.Where(t => t.MembershipClass != XmlClasses.Unknown);
			object station = context == null ? null : context.Instance;
			// EDIEvritroStation maps to EDI and PCEvritroStation to PC; a null context or any
			// other instance gives Unknown.
			XmlClasses family = station is EDIEvritroStation ? XmlClasses.EDI : station is PCEvritroStation ? XmlClasses.PC : XmlClasses.Unknown;
			// Unknown means no narrowing, so every known type is offered.
			return family == XmlClasses.Unknown ? gateways : gateways.Where(t => t.MembershipClass == family);
		}
	}
}
