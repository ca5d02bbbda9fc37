using DevExpress.XtraGrid.Views.Grid;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Controls;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.AccessTimes;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.Servers;
namespace ElteLix.Administrator.ContextViews.AccessTimes
{
	class AccessTimeDataView : DataObjectView
	{
		public AccessTimeDataView()
			: base(typeof(AccessTime))
		{
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			base.Name = "AccessTimeDataView";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
