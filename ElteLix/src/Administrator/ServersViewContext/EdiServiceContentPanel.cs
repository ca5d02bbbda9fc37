/*
 * Specializes the shared service panel for one service, handing the service and its server panel
 * to the base constructor and overriding control setup and display refresh with empty bodies.
 */
using System.ComponentModel;
using System.Windows.Forms;

using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ServersViewContext
{
    /// <summary>
    /// Keeps this panel out of the Windows Forms designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    class EdiServiceContentPanel : ServiceContentPanel
    {
        private EdiServiceDetailContext ediServiceDetailContext;

        public EdiServiceContentPanel(Service service, ServerContentPanel serverContentPanel) : base(service, serverContentPanel)
        {
            
        }

        protected override void InitControl()
        {
            

        }

        public override void UpdateDisplay()
        {
            

        }

    }
}
