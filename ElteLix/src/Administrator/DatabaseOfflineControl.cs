/*
 * A user control that shows a heading and a message while the database is missing. It is placed at
 * the shared padded popup point, and its visibility follows the inverse of DatabaseExists.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ElteLix.Administrator.Controls;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Updater.UI.Wizards;

namespace ElteLix.Administrator
{
    public class DatabaseOfflineControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public DatabaseOfflineControl()
        {
            InitializeComponent();

            // Positioned after InitializeComponent, so the designer layout cannot override the
            // location.
            Location = Definitions.PaddedPopupCenterPoint;
        }

        /// <summary>
        /// Starts as true, but Visible changes only when the DatabaseExists setter runs.
        /// </summary>
        private bool databaseExists = true;

        /// <summary>Whether the database exists; the control shows itself only while it does not.</summary>
        public bool DatabaseExists
        {
            get { return databaseExists; }
            set {
                databaseExists = value;
                // Hides the control when the database exists and shows it otherwise; for example,
                // setting false makes it visible.
                Visible = !value;
            }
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
            // Only the components container is disposed here, and only when disposing is true.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.DescriptionLabel = new ElteLix.Administrator.Controls.PanelLabel();
            this.offlineLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(686, 117);
            this.panel1.TabIndex = 3;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.DescriptionLabel);
            this.tableLayoutPanel2.Controls.Add(this.offlineLabel);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(686, 117);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.AutoSize = true;
            this.DescriptionLabel.GradientType = ElteLix.Administrator.Controls.GradientType.HorizontalLeft;
            this.DescriptionLabel.Location = new System.Drawing.Point(3, 3);
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(28, 14);
            this.DescriptionLabel.TabIndex = 0;
            this.DescriptionLabel.Text = "label";
            // 
            // offlineLabel
            // 
            this.offlineLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.offlineLabel.Location = new System.Drawing.Point(3, 23);
            this.offlineLabel.Name = "offlineLabel";
            this.offlineLabel.Size = new System.Drawing.Size(680, 91);
            this.offlineLabel.TabIndex = 1;
            this.offlineLabel.Text = "label1";
            // 
            // DatabaseOfflineControl
            // 
            this.Controls.Add(this.panel1);
            this.Name = "DatabaseOfflineControl";
            this.Size = new System.Drawing.Size(712, 626);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private PanelLabel DescriptionLabel;
        private Label offlineLabel;

    }
}
