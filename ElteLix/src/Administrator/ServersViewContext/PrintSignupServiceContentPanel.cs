/*
 * Supplies the print sign-up service panel, which passes its service and owning server panel to
 * the base class and overrides control setup and display refresh with empty bodies.
 */
namespace ElteLix.Administrator.ServersViewContext {
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.UserControls;
using ElteLix.Administrator.ServersView.ContextServices;
using ElteLix.Administrator.ServersView.ContextPages;


    /// <summary>  The user interface for the control panel.  </summary>
    [System.ComponentModel.ToolboxItem(false)]
    internal class PrintSignupServiceContentPanel : ServiceContentPanel {

        
		/// <summary>
		/// Forwards both arguments unchanged to the base constructor and keeps no state of its own.
		/// </summary>
		public PrintSignupServiceContentPanel(Service service, ServerContentPanel serverContentPanel) : base(service, serverContentPanel) { }

        protected override void InitControl() {
            
        }


        /// <summary>
        /// The body is empty, so a refresh call does nothing here.
        /// </summary>
        public override void UpdateDisplay() {
			
		}
    }
}
