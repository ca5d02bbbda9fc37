/*
 * Hosts the licence limit view: a scrolling panel holding a collapsible group with the summary
 * panel, the internal limits panel and the external device limits panel. Initialize binds it to a
 * LicenceLimitFormView and adds a Refresh task pad item. OnRefresh reloads licence data from the
 * server, then either updates the three panels or changes the scope node's default view.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
	/// <summary>
	/// User control for LicenceLimitFormView
	/// </summary>
	public class LicenceLimitControl : ContextViewControl
	{
		private System.ComponentModel.IContainer components = null;
		private VerticalCollapsablePanelGroup LicenceLimitPanel;
		private AutoSizeVerticalLayoutPanel autoSizeVerticalLayoutPanel1;
		private System.Windows.Forms.Panel ContentPanel;

		/// <summary>
		/// Created by field initialisers, which run before the constructor body, so
		/// InitializeComponent can add them to the group.
		/// </summary>
		private LicenceLimitSummaryPanel summaryPanel = new LicenceLimitSummaryPanel();
		private InternalLicenceLimits internalLicenceLimits = new InternalLicenceLimits();
		private ExternalDeviceLicenceLimits externalDeviceLicenceLimits = new ExternalDeviceLicenceLimits();

		public LicenceLimitControl()
			: base(null)
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

		public override void Initialize(FormView formView)
		{
			base.Initialize(formView);

			// Checked only after base.Initialize has already run with this view.
			if (!(formView is LicenceLimitFormView))
			{
				throw new InvalidOperationException(GetType().Name + " can only be used with " + typeof(LicenceLimitFormView).Name);
			}
			AddTaskPadAction(new ContextViewMenuItem("Refresh", (sender, e) => OnRefresh(sender, null)));
		}

		/// <summary>
		/// Each call adds another view description to the scope node's collection and makes it the
		/// default.
		/// </summary>
		private void SelectActionNode(string actionNode)
		{
			ViewDescription vd = new ViewDescription();
			vd.ViewType = typeof(LicenceLimitFormView);
			vd.ActionNodeTaskpad = actionNode;
			ViewDescriptionCollection views = FromView.ScopeNode.ViewDescriptions;
			views.DefaultIndex = views.Add(vd);
		}

		public void OnRefresh(object item, ActionEventArgs args)
		{
			// Runs before the reload, so it shows whatever the usage manager held beforehand.
			summaryPanel.UpdateDisplay();
			try
			{
				PSLicence.Update("Data Source=" + AdminGlobal.ServerName);
				PSLicenceLimUtility.Update("Data Source=" + AdminGlobal.ServerName);
				LicenceLimit.UsageManager.Populate(AdminGlobal.DBClient, true);
				// Panels are refreshed only for this product code; any other product switches the
				// default view to the Summary taskpad instead.
				if (PSLicence.ProductCode == (int)PSLicence.ELMBProductID.PSLMBProduct_UniFlowOnlineManaged)
				{
					summaryPanel.UpdateDisplay();
					internalLicenceLimits.UpdateDisplay();
					externalDeviceLicenceLimits.UpdateDisplay();
				}
				else
				{
					SelectActionNode("Summary");
				}
			}
			catch (Exception e)
			{
				// Any failure during the reload or the panel updates lands here; updates already
				// made stay on screen.
				ExceptionManager.HandleException(e);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (summaryPanel != null)
				{
					summaryPanel.Dispose();
				}
				if (!internalLicenceLimits.IsDisposed)
				{
					internalLicenceLimits.Dispose();
				}
				if (!externalDeviceLicenceLimits.IsDisposed)
				{
					externalDeviceLicenceLimits.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ContentPanel = new System.Windows.Forms.Panel();
			this.autoSizeVerticalLayoutPanel1 = new AutoSizeVerticalLayoutPanel();
			this.LicenceLimitPanel = new VerticalCollapsablePanelGroup();
			this.ContentPanel.SuspendLayout();
			this.autoSizeVerticalLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			//
			// ContentPanel
			//
			this.ContentPanel.AutoScroll = true;
			this.ContentPanel.Controls.Add(this.autoSizeVerticalLayoutPanel1);
			this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ContentPanel.Location = new System.Drawing.Point(0, 0);
			this.ContentPanel.Name = "ContentPanel";
			this.ContentPanel.Size = new System.Drawing.Size(600, 500);
			this.ContentPanel.TabIndex = 0;
			//
			// autoSizeVerticalLayoutPanel1
			//
			this.autoSizeVerticalLayoutPanel1.Controls.Add(this.LicenceLimitPanel);
			this.autoSizeVerticalLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.autoSizeVerticalLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.autoSizeVerticalLayoutPanel1.Name = "autoSizeVerticalLayoutPanel1";
			this.autoSizeVerticalLayoutPanel1.Size = new System.Drawing.Size(600, 500);
			this.autoSizeVerticalLayoutPanel1.TabIndex = 0;
			//
			// LicenceLimitPanel
			//
			this.LicenceLimitPanel.Controls.Add(this.summaryPanel);
			this.LicenceLimitPanel.Controls.Add(this.internalLicenceLimits);
			this.LicenceLimitPanel.Controls.Add(this.externalDeviceLicenceLimits);
			this.LicenceLimitPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LicenceLimitPanel.Location = new System.Drawing.Point(0, 0);
			this.LicenceLimitPanel.Name = "LicenceLimitPanel";
			this.LicenceLimitPanel.Size = new System.Drawing.Size(600, 500);
			this.LicenceLimitPanel.TabIndex = 0;
			//
			// LicenceLimitControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ContentPanel);
			this.Name = "LicenceLimitControl";
			this.Size = new System.Drawing.Size(600, 500);
			this.autoSizeVerticalLayoutPanel1.ResumeLayout(false);
			this.ContentPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
