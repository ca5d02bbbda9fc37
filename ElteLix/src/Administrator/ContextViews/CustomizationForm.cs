/*
 * Replaces the grid's column customization form with a non-resizable 300 by 300 tool window that
 * stays where it is placed. ShowCustomization moves the form to the requested location after the
 * base has shown it, and WndProc drops WM_WINDOWPOSCHANGING while either coordinate of the form's
 * location is positive.
 */
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.Customization;

using ElteLix.Administrator.ContextViews.TypeConverters;

namespace ElteLix.Administrator.ContextViews
{
    public class CustomizationForm : DevExpress.XtraGrid.Views.Grid.Customization.CustomizationForm
    {
        private struct WindowPos
        {
            public int hwnd;
            public int hWndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }
        private const int WM_WINDOWPOSCHANGING = 0x46;

        private System.ComponentModel.IContainer components = null;

        public CustomizationForm(GridView view)
            : base(view)
        {
            InitializeComponent();

            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            // Equal minimum and maximum sizes pin the form at 300 by 300 even though its border is
            // sizable.
            this.MaximumSize = this.MinimumSize = new Size(300, 300);
        }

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

        public override void ShowCustomization(System.Drawing.Point location)
        {
            base.ShowCustomization(location);
            // A requested location of (0,0), or one with no positive coordinate, keeps the
            // placement chosen by the base.
            if (location.X > 0 || location.Y > 0)
                this.Location = location;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_WINDOWPOSCHANGING)
            {
                // While X or Y is positive, window position changes are dropped, so the form is
                // neither moved nor resized; for example, at (10,0) changes are blocked, while at
                // (0,0) or (-5,-5) they pass through.
                if (this.Location.X > 0 || this.Location.Y > 0)
                    return;
            }

            base.WndProc(ref m);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // CustomizationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 298);
            this.Name = "CustomizationForm";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
