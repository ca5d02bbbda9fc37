/*
 * Shows a status row of a small icon and underlined text in a two-column table, and a click on
 * either reacts to the State value. In the Warning state it asks a confirmation box, in the Error
 * state it shows a print migration errors box, and in any other state it only writes a log entry;
 * a Yes answer in either box is also only logged. The three status bitmaps are static, so the
 * first instance builds them and all later ones share them. Callers choose what the row shows
 * through Image and Text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.AssetManagement;
using static ElteLix.Administrator.Resources;
using ElteLix.Administrator.Library;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public class PropertySheetConfigurationInfo : UserControl
    {
        private PropertySheetConfigurationState propertySheetConfigurationState;


        /// <summary>
        /// Shared by every instance; this class puts none of them into Image, so callers assign
        /// one.
        /// </summary>
        protected static Image errorImage;

        protected static Image warningImage;

        protected static Image okImage;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private System.Windows.Forms.Label indicatorImage;

        private System.Windows.Forms.Label indicatorText;


        public PropertySheetConfigurationInfo()
        {
            this.InitializeComponent();
            // Underlining makes the row read as a link; the font is built from the label's current
            // font, so its family and size are kept.
            this.indicatorText.Font = new Font(this.indicatorText.Font, FontStyle.Underline);

            this.indicatorImage.Click += new EventHandler(this.ClickEvent);
            this.indicatorText.Click += new EventHandler(this.ClickEvent);

            // Each null check lets only the first construction resize the image; the error icon is
            // scaled to 20 by 15 and the others to 20 by 20, small enough for the 24-pixel image
            // column.
            if (errorImage == null)
            {
                errorImage = new Bitmap(Images.Error, new Size(20, 15));
            }
            if (warningImage == null)
            {
                warningImage = new Bitmap(Images.Warning, new Size(20, 20));
            }
            if (okImage == null)
            {
                okImage = new Bitmap(Images.Information, new Size(20, 20));
            }
        }

        /// <summary>
        /// Reads and writes the text label, not the control's own Text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.indicatorText.Text;
            }
            set
            {
                this.indicatorText.Text = value;
            }
        }

        public Image Image
        {
            get
            {
                return this.indicatorImage.BackgroundImage;
            }
            set
            {
                this.indicatorImage.BackgroundImage = value;
            }
        }

        public PropertySheetConfigurationState State
        {
            get
            {
                return this.propertySheetConfigurationState;
            }
            set
            {
                this.propertySheetConfigurationState = value;
            }
        }

        private void ClickEvent(object sender, EventArgs e)
        {
            // State is read at click time, so changing State later changes what a click does
            // without rewiring any handler.
            if (this.State == PropertySheetConfigurationState.Warning)
            {
                ConfirmationBox monitorConfirmationBox =
                    new ConfirmationBox(Localizer.GetString(TranslationStringsAssistants.PropertySheetConfigurationInfoWarningMessage));
                monitorConfirmationBox.Icon = ConfirmationBox.iconType.Warning;
                if (monitorConfirmationBox.ShowForm() == DialogResult.Yes)
                {
                    Log.Error(this, "Doing " + this.State);
                }
            }
            else if (this.State == PropertySheetConfigurationState.Error)
            {
                PrintMigrationErrorsBox printMigrationAssistantErrorsBox;
                printMigrationAssistantErrorsBox = new PrintMigrationErrorsBox(Localizer.GetString(TranslationStringsAssistants.PropertySheetConfigurationInfoErrorMessage));
                printMigrationAssistantErrorsBox.Icon = ConfirmationBox.iconType.Error;                

                if (printMigrationAssistantErrorsBox.ShowForm() == DialogResult.Yes)
                {
                    Log.Error(this, "Doing " + this.State);
                }
            }
            else
            {
                Log.Error(this, "Doing " + this.State);
            }
        }

        /// <summary>
        /// InitializeComponent here never creates components, so the guard skips it and only the
        /// base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 26-pixel high row: a fixed 24-pixel image column and a text column taking the
        /// rest, each control docked to fill its cell.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.indicatorImage = new System.Windows.Forms.Label();
            this.indicatorText = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.indicatorImage, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.indicatorText, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(250, 26);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // indicatorImage
            // 
            this.indicatorImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.indicatorImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.indicatorImage.Name = "indicatorImage";
            this.indicatorImage.TabIndex = 0;
            // 
            // indicatorText
            // 
            this.indicatorText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.indicatorText.Name = "indicatorText";
            this.indicatorText.TabIndex = 1;
            this.indicatorText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PropertySheetConfigurationInfo
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PropertySheetConfigurationInfo";
            this.Size = new System.Drawing.Size(250, 26);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
