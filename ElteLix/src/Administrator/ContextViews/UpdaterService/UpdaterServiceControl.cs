using System;
using System.Windows;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.Updater.Service.Client;

namespace ElteLix.Administrator.ContextViews.UpdaterService
{
    public partial class UpdaterServiceControl : ContextViewControl
    {
        public UpdaterServiceControl()
            : base(null)
        {
            InitializeComponent();
        }

        public void OnRefresh(object item, ActionEventArgs args)
        {
            // the service's machine when the node hands in its address, else the configured service
            Uri serviceUri = item as Uri;
            this.packageManager.UpdateView(serviceUri == null ? null : new[] { serviceUri.Host });
        }       
    }
}
