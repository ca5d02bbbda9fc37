using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ElteLix.Administrator.Controls.Wizard
{
	public partial class WizardPage
	{
        #region swig generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.ToolTip wizardPageTooltip;

        protected ErrorProviderFixed errorProvider;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            // 
            // wizardPageTooltip
            // 
            this.wizardPageTooltip = new System.Windows.Forms.ToolTip(this.components);
            // 
            // errorProvider
            //
            System.Drawing.Bitmap _errorBitmap = new System.Drawing.Bitmap(Properties.Resources.Notification1, new Size(16, 16));
            IntPtr _iconHandle = _errorBitmap.GetHicon();
            this.errorProvider = new ElteLix.Administrator.Controls.Wizard.ErrorProviderFixed(this, new System.Drawing.Icon(System.Drawing.Icon.FromHandle(_iconHandle), new Size(16, 16)));



            this.Size = new System.Drawing.Size(587, 304);       
            this.Name = "WizardPage";   
        }

        #endregion
        #endregion

    }
}
