using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    /// <summary>
    /// The view of the 'System Settings' node: one tab for each system-properties page; a refresh
    /// reloads the pages from the database.
    /// </summary>
    public class SystemPropertiesControl : ContextViewControl
    {
        private readonly TabControl pages = new TabControl();

        public SystemPropertiesControl()
        {
            this.Dock = DockStyle.Fill;
            pages.Dock = DockStyle.Fill;
            AddPage("Printing", new SysPropPrintingConfiguration());
            AddPage("Mobile Print", new SysPropMobilePrint());
            AddPage("PayPal", new SysPropPayPal());
            this.Controls.Add(pages);
        }

        private void AddPage(string title, SystemPropertiesPageControl page)
        {
            page.Dock = DockStyle.Fill;
            page.helpLink = Framework.ShowHelp;
            TabPage tabPage = new TabPage(title);
            tabPage.Controls.Add(page);
            pages.TabPages.Add(tabPage);
        }

        /// <summary>The pages load once the control has its window: they invoke their reads on it.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            OnRefresh();
        }

        public void OnRefresh()
        {
            foreach (TabPage tabPage in pages.TabPages)
            {
                ((SystemPropertiesPageControl)tabPage.Controls[0]).Reload();
            }
        }

        /// <summary>The form view that MMC creates for the node; it hosts the control.</summary>
        public class SystemPropertiesFormView : ContextFormView
        {
            protected override void OnInitialize(AsyncStatus status)
            {
                base.OnInitialize(status);
            }

            public override void Refresh(object item, ActionEventArgs args)
            {
                ((SystemPropertiesControl)this.Control).OnRefresh();
            }
        }
    }
}
