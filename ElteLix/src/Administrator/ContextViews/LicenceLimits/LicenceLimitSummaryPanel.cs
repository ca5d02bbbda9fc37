/*
 * Collapsible panel wrapping one LicenceLimitSummaryControl, 60 pixels tall, which each
 * UpdateDisplay call fills from the usage manager's site code, licensee and earliest expiry date.
 */
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    class LicenceLimitSummaryPanel : CollapsablePanel
    {
        // Height of the summary (pixels)
        private const int PnlHeightNoUsages = 60;

        private LicenceLimitSummaryControl summary;

        public LicenceLimitSummaryPanel()
        {
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            summary = new LicenceLimitSummaryControl();
            // Fixed width of 1000 pixels, anchored left only, so it does not stretch with the
            // panel.
            summary.Width = 1000;
            summary.Height = PnlHeightNoUsages;
            summary.Anchor = AnchorStyles.Left;
            Controls.Add(summary);
        }

        public void UpdateDisplay()
        {
            summary.UpdateDisplay(LicenceLimit.UsageManager.SiteCode, LicenceLimit.UsageManager.LicenceTo, LicenceLimit.UsageManager.EarliestExpiryDate);
        }
    }
}
