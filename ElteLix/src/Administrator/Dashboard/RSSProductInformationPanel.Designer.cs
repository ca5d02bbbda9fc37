using System.Resources;
using System.Windows.Forms;

using Atom.Core;

using ElteLix.Administrator;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.Security;
using ElteLix.Communications.Extensions;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.Dashboard
{
    public partial class RSSProductInformationPanel : CollapsablePanel
    {
		#region designer code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public RSSProductInformationPanel()
        {
            // Required for Windows.Forms Class Composition Designer support
			this.InitializeComponents();
			
        }

		private void InitializeComponents()
		{
            this.InitializeComponent();
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RSSProductInformationPanel
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ArrowVisible = false;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(179)))), ((int)(((byte)(221)))));
            this.ButtonColor = System.Drawing.Color.White;
            this.ButtonForeColor = System.Drawing.Color.Black;
            this.ButtonText = "ElteLix International";
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.GradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(229)))), ((int)(((byte)(255)))));
            this.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.MinimumSize = new System.Drawing.Size(0, 20);
            this.Name = "RSSProductInformationPanel";
            this.Size = new System.Drawing.Size(220, 20);
            this.TabIndex = 0;
            this.ResumeLayout(false);
        }
        #endregion
		
		#endregion
    }
}
