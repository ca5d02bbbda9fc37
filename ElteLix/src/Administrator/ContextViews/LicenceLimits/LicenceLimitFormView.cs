/*
 * Form view that creates a LicenceLimitControl on initialisation, binds it to this view, shows it,
 * and forwards Refresh to its OnRefresh.
 */
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
	class LicenceLimitFormView : ContextFormView
	{
		#region Class state

		protected LicenceLimitControl licenceLimitControl;

		#endregion

		#region Protected Class Behaviours

		protected override void OnInitialize(AsyncStatus status)
		{
			licenceLimitControl = new LicenceLimitControl();
			// Initialize throws unless given a LicenceLimitFormView, which this view is.
			licenceLimitControl.Initialize(this);
			this.Control = licenceLimitControl;
		}
		#endregion

		#region Do clicks.

		public override void Refresh(object item, ActionEventArgs args)
		{
			licenceLimitControl.OnRefresh(item, args);
		}

		#endregion
	}
}
