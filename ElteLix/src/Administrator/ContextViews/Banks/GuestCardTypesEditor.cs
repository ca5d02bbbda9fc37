using System ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.ComponentModel.Design ;
using System.Drawing.Design ;
using System.Linq ;
using System.Windows.Forms ;

using ElteLix.Administrator.ContextViews.UITypeEditors ;

namespace ElteLix.Administrator.ContextViews.Banks
{
	public class GuestCardTypesEditor : BaseUITypeEditor
	{
		public GuestCardTypesEditor()
			: base( typeof( Banks.GuestCardTypeEditorControl ) )
		{
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.DropDown ;
		}


		public override void SetupEntryControl( Control control, ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			( ( GuestCardTypeEditorControl )control ).GuestCardTypes = value as BindingList<GuestCardTypeDefinition> ;
		}


		public override object Value( Control control, object originalValue )
		{
			return this.DoValueUsingControl ? ( ( GuestCardTypeEditorControl )control ).GuestCardTypes : originalValue ;
		}
	}
}
