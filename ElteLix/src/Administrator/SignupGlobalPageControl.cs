/*
 * The base class for pages that edit SignupGlobal. Subclasses wire their input controls to
 * OnChanged, override LoadFrom and SaveTo, and call the base versions so the modified flag is
 * cleared. Initialize registers the page once. Saving happens on the MMC save action, or when the
 * page loses focus with unsaved edits; OnRefresh reloads.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator
{
    public class SignupGlobalPageControl : UserControl
    {
        protected bool Modified;
        public ActionsPaneItemCollection ActionItems;
        /// <summary>
        /// Guards against registering the page twice.
        /// </summary>
        private bool Initialized;

        public SignupGlobalPageControl()
        {
            InitializeComponent();
        }

        public bool IsModified()
        {
            return Modified;
        }

        /// <summary>
        /// Overrides should call this last: filling the controls raises their change events, which
        /// set Modified, and this clears it again.
        /// </summary>
        public virtual void LoadFrom(SignupGlobal data)
        {
            Modified = false;
        }

        public virtual void SaveTo(SignupGlobal data)
        {
            Modified = false;
        }

        /// <summary>
        /// Only the first call registers the page and loads it.
        /// </summary>
        public virtual void Initialize()
        {
            if (!Initialized)
            {
                Initialized = true;
                SignupGlobal.SignupGlobalData.InitPage(this);
            }
        }

        public void OnSave(object item, ActionEventArgs args)
        {
            if (Modified)
            {
                SignupGlobal.SignupGlobalData.SavePage(this);
            }
        }

        public void OnRefresh(object item, ActionEventArgs args)
        {
            SignupGlobal.SignupGlobalData.LoadPage(this);
        }

        /// <summary>
        /// Losing focus with unsaved edits saves straight away, so edits are not lost when the user
        /// moves elsewhere.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (Modified)
            {
                SignupGlobal.SignupGlobalData.SavePage(this);
            }
        }

        protected void OnChanged(object sender, EventArgs e)
        {
            Modified = true;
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        private System.ComponentModel.IContainer components;
    }
}
