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

        /// <summary>The view of the sign-up settings.</summary>
        public class SignupGlobalFormView : FormView
        {
        }
    }
}
