/*
 * The settings page for the visitor account duration and the visitor group. It reads both from
 * SignupGlobal, refreshing the group list from the database first, and writes them back on save.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator
{
    public partial class SignupGlobalAccounts : SignupGlobalPageControl
    {
        public SignupGlobalAccounts()
        {
            InitializeComponent();
            // The change events are hooked after InitializeComponent, so the designer's initial
            // values do not mark the page as modified.
            VisitorPeriod.ValueChanged += new EventHandler(OnChanged);
            VisitorGroup.SelectedIndexChanged += new EventHandler(OnChanged);
            this.toolTip1.SetToolTip(this.VisitorPeriodLabel, ElteLix.Administrator.Resources.ObjectNames.SignupGlobalAccounts_VisitorPeriod_ToolTip);
            this.toolTip1.SetToolTip(this.VisitorGroupLabel, ElteLix.Administrator.Resources.ObjectNames.SignupGlobalAccounts_VisitorGroup_ToolTip);
        }

        public override void LoadFrom(SignupGlobal data)
        {
            // The group list is reloaded on every load, before the text is set, so the combo box
            // already holds the current groups.
            using (PSComDBClient dbClient = new PSComDBClient())
            {
                LoadVisitorGroups(dbClient);
            }
            VisitorPeriod.Value = data.VisitorAccountDuration;
            VisitorGroup.Text = data.VisitorGroup;
            // Called after the assignments above, which fired OnChanged, so the page ends up not
            // modified.
            base.LoadFrom(data);
        }

        public override void SaveTo(SignupGlobal data)
        {
            // The spin box value is cast to int before being stored in the settings.
            data.VisitorAccountDuration = (int)VisitorPeriod.Value;
            data.VisitorGroup = VisitorGroup.Text;
            base.SaveTo(data);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.VisitorPeriodLabel = new System.Windows.Forms.Label();
            this.VisitorGroupLabel = new System.Windows.Forms.Label();
            this.VisitorPeriod = new ElteLix.Administrator.Controls.NumericSpinBox();
            this.VisitorGroup = new ElteLix.Administrator.Controls.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // VisitorPeriodLabel
            // 
            this.VisitorPeriodLabel.AutoSize = true;
            this.VisitorPeriodLabel.Location = new System.Drawing.Point(12, 15);
            this.VisitorPeriodLabel.Name = "VisitorPeriodLabel";
            this.VisitorPeriodLabel.Size = new System.Drawing.Size(125, 13);
            this.VisitorPeriodLabel.TabIndex = 0;
            this.VisitorPeriodLabel.Text = "Visitor account duration:";
            // 
            // VisitorPeriod
            // 
            this.VisitorPeriod.Location = new System.Drawing.Point(160, 12);
            this.VisitorPeriod.Name = "VisitorPeriod";
            this.VisitorPeriod.Size = new System.Drawing.Size(80, 20);
            this.VisitorPeriod.TabIndex = 1;
            // 
            // VisitorGroupLabel
            // 
            this.VisitorGroupLabel.AutoSize = true;
            this.VisitorGroupLabel.Location = new System.Drawing.Point(12, 45);
            this.VisitorGroupLabel.Name = "VisitorGroupLabel";
            this.VisitorGroupLabel.Size = new System.Drawing.Size(70, 13);
            this.VisitorGroupLabel.TabIndex = 2;
            this.VisitorGroupLabel.Text = "Visitor group:";
            // 
            // VisitorGroup
            // 
            this.VisitorGroup.Location = new System.Drawing.Point(160, 42);
            this.VisitorGroup.Name = "VisitorGroup";
            this.VisitorGroup.Size = new System.Drawing.Size(200, 21);
            this.VisitorGroup.TabIndex = 3;
            // 
            // SignupGlobalAccounts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.VisitorPeriodLabel);
            this.Controls.Add(this.VisitorPeriod);
            this.Controls.Add(this.VisitorGroupLabel);
            this.Controls.Add(this.VisitorGroup);
            this.Name = "SignupGlobalAccounts";
            this.Size = new System.Drawing.Size(380, 80);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label VisitorPeriodLabel;
        private System.Windows.Forms.Label VisitorGroupLabel;
        private ElteLix.Administrator.Controls.NumericSpinBox VisitorPeriod;
        private ElteLix.Administrator.Controls.ComboBox VisitorGroup;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
