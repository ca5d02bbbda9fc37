using System;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public partial class SystemPropertiesPageControl : UserControl
    {
        public HelpLink helpLink;

        private System.ComponentModel.IContainer components;

        public delegate void HelpLink(string helpPage);

        public SystemPropertiesPageControl()
        {
            InitializeComponent();
        } // SystemPropertiesPageControl()

        /// <summary>The server link through which the pages read and write the system properties.</summary>
        protected static readonly SystemPropertiesConnection Connection = new SystemPropertiesConnection();

        /// <summary>Stores a system property that a page's control changed.</summary>
        protected static void SetProperty(string name, object value)
        {
            Connection.SetSysProperty(name, value);
        }

        public virtual void Reload()
        {
            /* Description:
             * Reloads the system property settings from the database to display on the current context view
             */
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        public void OnHelpClicked(object sender, EventArgs e)
        {
            helpLink("sys_props");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
