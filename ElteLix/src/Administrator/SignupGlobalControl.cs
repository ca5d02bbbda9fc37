using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The sign-up settings view: hosts the settings pages (SignupGlobalPageControl) and saves them on the save action.
    /// </summary>
    public class SignupGlobalControl : UserControl, IFormViewControl
    {
        private readonly SignupGlobalPageControl[] pages = { new SignupGlobalAccounts() };

        public SignupGlobalControl()
        {
            Dock = DockStyle.Fill;
            foreach (SignupGlobalPageControl page in pages) {
                page.Dock = DockStyle.Top;
                Controls.Add(page);
            }
        }

        void IFormViewControl.Initialize(FormView view)
        {
            foreach (SignupGlobalPageControl page in pages)
                page.Initialize();
        }

        /// <summary>The view of the sign-up settings: its pages' save and refresh are the view's actions.</summary>
        public class SignupGlobalFormView : FormView
        {
            protected override void OnInitialize(AsyncStatus status)
            {
                base.OnInitialize(status);
                foreach (SignupGlobalPageControl page in ((SignupGlobalControl)Control).pages)
                {
                    var save = new Microsoft.ManagementConsole.Action(Resources.GetString("Save"), string.Empty);
                    save.Triggered += page.OnSave;
                    var refresh = new Microsoft.ManagementConsole.Action(Resources.GetString("Refresh"), string.Empty);
                    refresh.Triggered += page.OnRefresh;
                    ActionsPaneItems.Add(save);
                    ActionsPaneItems.Add(refresh);
                }
            }
        }
    }
}
