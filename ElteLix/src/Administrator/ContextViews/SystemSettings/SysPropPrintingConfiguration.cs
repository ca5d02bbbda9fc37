/*
 * Settings page for two SecureRelease printing properties: the action taken when printing fails
 * and the free reprint tag. The constructor fills the failure-action list from enum descriptions
 * and wires handlers that write each user edit to the SecureReleaseConfigurationProperties
 * singleton. Reload refreshes that singleton and copies its values back into the controls. The
 * failure action is stored as the list index in text form, so list positions and stored values
 * must stay in the same order.
 */
using System;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.BaseCom;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    public partial class SysPropPrintingConfiguration : SystemPropertiesPageControl
	{
        private System.ComponentModel.IContainer components;
        private ElteLix.Administrator.Controls.ComboBox OnPrintFailureAction;
        private System.Windows.Forms.Label OnPrintFailureLabel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label FreeReprintTagLabel;
        private System.Windows.Forms.TextBox FreeReprintTag;

        public SysPropPrintingConfiguration()
        {
            InitializeComponent();
            SetupBindings();
            SetToolTips();
        } // SysPropPrintingConfiguration()

        public override void Reload()
        {
            this.ReloadProperties();
        }

        protected void ReloadProperties()
        {
            // Any exception, such as a non-numeric OnPrintFailure in Convert.ToInt32 or an index
            // outside the list, is traced and can leave the controls partly updated.
            try
            {
                SecureReleaseConfigurationProperties.Instance.ReloadData();// latest refresh details are added here
                this.FreeReprintTag.Text = SecureReleaseConfigurationProperties.Instance.FreeReprintTag;
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so a
                // reload does not write the value back.
                this.OnPrintFailureAction.SelectedIndex = Convert.ToInt32(SecureReleaseConfigurationProperties.Instance.OnPrintFailure);
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        private void SetToolTips()
        {
            // The tooltips reuse the description attributes of the two
            // SecureReleaseConfigurationProperties properties, found by reflection.
            this.toolTip1.SetToolTip(OnPrintFailureAction, SR.GetDescription(typeof(SecureReleaseConfigurationProperties).GetProperty("OnPrintFailure")));
            this.toolTip1.SetToolTip(FreeReprintTag, SR.GetDescription(typeof(SecureReleaseConfigurationProperties).GetProperty("FreeReprintTag")));
        }

        protected void SetupBindings()
        {
            // ReloadProperties sets SelectedIndex against these items, so they must be in the list
            // before any reload.
            this.OnPrintFailureAction.Items.AddRange(SR.GetEnumDescriptions(typeof(PrintFailureActionTypeEnum)));
            // the page's edits are stored as the administrator makes them
            this.OnPrintFailureAction.SelectionChangeCommitted += (s, e) => SecureReleaseConfigurationProperties.Instance.OnPrintFailure = this.OnPrintFailureAction.SelectedIndex.ToString();
            // Validated fires when focus leaves the box after validation succeeds, so the tag is
            // written on leaving, not on each keystroke.
            this.FreeReprintTag.Validated += (s, e) => SecureReleaseConfigurationProperties.Instance.FreeReprintTag = this.FreeReprintTag.Text;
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
