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
			bool allowReset = !this.RequiredProperty( context ) ;

			if( !allowReset || ( ( string )value != "" ) )
			{
				var dsgrbs = new List<GuestCardTypeDefinition>() ;

				if( value != null )
				{
					string[ ] strings = ( ( string )value ).Split( ',' ) ;

					ElteLix.Administrator.Banks warningBanks = Banks.WarningBanksFromContext( context ) ;
					Banks.TypesAndStatus typesAndStatus = new Banks.TypesAndStatus( ) ;

					foreach( string str in strings )
					{
						typesAndStatus.Status |= Banks.TypesAndStatus.StatusTypes.Exists ;

						foreach( GuestCardType type in warningBanks.GuestCardTypes )
						{
							if( type.Id.ToString() != str )
							{
								typesAndStatus.Status |= Banks.TypesAndStatus.StatusTypes.ExponentialFound ;
							}
							else
							{
								typesAndStatus.Types.Add( type ) ;
								typesAndStatus.Status |= Banks.TypesAndStatus.StatusTypes.ModernFound ;
							}
						}

						dsgrbs.Add( new GuestCardTypeDefinition( str, typesAndStatus.GetName( str ) ) ) ;
					}
				}

				if( dsgrbs.Count == 0 )
					dsgrbs.Add( new GuestCardTypeDefinition( "", "" ) ) ;

				dsgrbs.AddRange( new GuestCardTypeDefinition[ ]
				{
					new GuestCardTypeDefinition( "-1", GuestCardTypeDefinition.CardTypeNames[ 0 ] ),
					new GuestCardTypeDefinition( "-2", GuestCardTypeDefinition.CardTypeNames[ 1 ] )
				} );

				( ( IBaseUITypeEditorControl )control ).SetupEntryControl( allowReset, dsgrbs.ToArray() ) ;
			}
		}


		public override object Value( Control control, object originalValue )
		{
			if( originalValue as string == "" )
				return originalValue;

			List<GuestCardTypeDefinition> types = ( ( GuestCardTypeEditorControl )control ).GetTypeIds( gct => gct.Selected ) ;

			return string.Join( ",", types.Select( gct => gct.Id ).ToArray<string>() ) ;
		}
	}
}
