/*
 * An MMC form view that, once initialized, keeps its control typed as DefaultNodeControl and
 * ignores Refresh requests.
 */
using System.Windows.Forms;
using ManagementConsole = Microsoft.ManagementConsole;
using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;


namespace ElteLix.Administrator
{
	public partial class DefaultNodeFormView : ContextViews.ContextFormView
	{
        protected DefaultNodeControl defaultNodeControl;

		public DefaultNodeFormView() : base(){}

		protected override void OnInitialize(Microsoft.ManagementConsole.AsyncStatus status)
		{
			base.OnInitialize(status);
            // Read after base.OnInitialize so that Control exists; the cast throws if the hosted
            // control has another type.
            defaultNodeControl = (DefaultNodeControl)Control;            
		}
        
        public override void Refresh(object item, Microsoft.ManagementConsole.ActionEventArgs args)
        {            
        }
	}
}
