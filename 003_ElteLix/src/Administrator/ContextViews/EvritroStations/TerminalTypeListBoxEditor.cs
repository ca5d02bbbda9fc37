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
	public class TerminalTypeListBoxEditor : ListBoxEditor<XmlTerminalType>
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
				return TransformTyperToListItems(TerminalTypeDataSource.GetFilteredTerminalTypes(context));
			}
			catch
			{
				return Enumerable.Empty<IListBoxItem>().ToList();
			}
		}
		#endregion
	}
}
