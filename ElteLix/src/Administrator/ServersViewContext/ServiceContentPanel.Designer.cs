#region Using clauses

using System.ComponentModel;
using ElteLix.Administrator.Controls;

#endregion

namespace ElteLix.Administrator.ServersViewContext
{
	/// <summary>
	/// Represents a node in servers pane that has properties panel
	/// </summary>
	[ToolboxItem(false)]
	partial class ServiceContentPanel : CollapsablePanel
	{
		#region Internal Data Members

		protected Administrator.ContextViews.Servers.Service service;
		protected ServerContentPanel serverContentPanel;

		#endregion

		#region Constructors

		public ServiceContentPanel(
			Administrator.ContextViews.Servers.Service service,
			ServerContentPanel serverContentPanel
			)
		{
			// Get data
			this.service = service;
			this.serverContentPanel = serverContentPanel;
			
			// Init
			InitComponent();
			InitControl();
		}

		#endregion

		#region Control Operations
		
		/// <summary>
		/// Initializes external controls for the control
		/// </summary>
		protected virtual void InitControl()
		{
			if (service != null)
				service.PropertyChanged += service_PropertyChanged;

			if (serverContentPanel != null)
			{
				serverContentPanel.ServerInfoChanged += serverContentPanel_ServerInfoChanged;
				serverContentPanel.GotFocus += serverContentPanel_GotFocus;
			}
		}

		/// <summary>
		/// Updates the control with current data
		/// </summary>
		public virtual void UpdateDisplay()
		{

		}

	    #endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (service != null)
					service.PropertyChanged -= service_PropertyChanged;

				if (serverContentPanel != null)
				{
					serverContentPanel.ServerInfoChanged -= serverContentPanel_ServerInfoChanged;
					serverContentPanel.GotFocus -= serverContentPanel_GotFocus;
				}
			}

			base.Dispose(disposing);
		}

		#region Handlers

		private void service_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			UpdateDisplay();
		}

		private void serverContentPanel_ServerInfoChanged(object sender, System.EventArgs e)
		{
			UpdateDisplay();
		}

		/// <summary>
		/// Clears the status message
		/// </summary>
		private void serverContentPanel_GotFocus(object sender, System.EventArgs e)
		{
			serverContentPanel.FrameworkControl.ClearMessage();
		}

		#endregion

	}
}
