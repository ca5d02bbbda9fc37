/*
 * Data view tied to the StartupNotice type; it passes that type to the base DataObjectView.
 */
using ElteLix.Administrator.StringResources;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.StartupNotices
{
    internal class StartupNoticeDataView : DataObjectView
    {
        public StartupNoticeDataView()
            : base(typeof(StartupNotice))
        {
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
