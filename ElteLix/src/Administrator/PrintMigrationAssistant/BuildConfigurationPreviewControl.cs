using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public class BuildConfigurationPreviewControl : AssistantPopupControl
    {
        #region Private Fields

        private IContainer components;
        private TextBox buildConfigurationPreview;

        /// <summary>Set once the user has finished on the preview: the steps then stay as they are.</summary>
        public bool finishClick;

        #endregion


        #region Public Properties

        public string PreviewLog
        {
            get { return buildConfigurationPreview.Text; }
            set { buildConfigurationPreview.Text = value; }
        }
        #endregion


        #region Constructors

        public BuildConfigurationPreviewControl()
        {
            InitializeComponent();
        }

        #endregion


        #region Public Methods

        public void AddLogMessage(string text)
        {
            if (buildConfigurationPreview.Text == string.Empty)
                buildConfigurationPreview.AppendText(text);
            else
                buildConfigurationPreview.AppendText(string.Format("{0}{1}", Environment.NewLine, text));
        }

        public void AddLogMessage(string format, params object[] args)
        {
            AddLogMessage(string.Format(format, args));
        }

        #endregion


        #region Protected/Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buildConfigurationPreview = new System.Windows.Forms.TextBox();
            this.contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buildConfigurationPreview
            // 
            this.buildConfigurationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buildConfigurationPreview.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buildConfigurationPreview.Location = new System.Drawing.Point(8, 8);
            this.buildConfigurationPreview.Multiline = true;
            this.buildConfigurationPreview.Name = "buildConfigurationPreview";
            this.buildConfigurationPreview.ReadOnly = true;
            this.buildConfigurationPreview.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.buildConfigurationPreview.Size = new System.Drawing.Size(454, 336);
            this.buildConfigurationPreview.TabIndex = 2;
            this.buildConfigurationPreview.Text = "This control manages the Configuration Assistant";
            // 
            // BuildConfigurationPreviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.contentsPanel.Controls.Add(this.buildConfigurationPreview);
            this.Name = "BuildConfigurationPreviewControl";
            this.Size = new System.Drawing.Size(470, 400);
            this.contentsPanel.ResumeLayout(false);
            this.contentsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #endregion

    }
}
