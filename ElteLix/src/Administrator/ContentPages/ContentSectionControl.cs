using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContentPages
{
    public class ContentSectionControl : System.Windows.Forms.UserControl
    {

        public ElteLix.Administrator.ContentPages.ContentSectionControl.ShowHelpTopic showHelpTopic;
        public ElteLix.Administrator.ContentPages.ContentSectionControl.SelectNode selectNode;
        public ElteLix.Administrator.ContentPages.ContentSectionControl.SeletActivity selectActivity;

        private System.ComponentModel.IContainer components;
        private ElteLix.Administrator.Controls.DoubleBufferPanel SectionTitlePanel;
        private ElteLix.Administrator.Controls.DoubleBufferPanel SectionDescriptionPanel;
        private System.Windows.Forms.TableLayoutPanel ActionTableLayout;
        private System.Windows.Forms.ToolTip ToolTip;

        private String _title = "Sentry";
        private String _description = ".";

        public ContentSectionControl()
        {
            this.InitializeComponent();

            this.ActionTableLayout.BackColor = SystemColors.Window;
            this.SectionDescriptionPanel.BackColor = SystemColors.Window;
            this.SectionTitlePanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.BackColor = SystemColors.Window;

            this.SectionTitlePanel.Height = this.SectionTitlePanel.Font.Height + this.Padding.Vertical;
            this.ActionTableLayout.ColumnStyles[1].Width = 100F;
        }

        /// <summary>
        /// This method allows a control to process an event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateControlSurface();
        }
        /// <summary>
        /// This method is the core to this user control.  It is used to update the controls with the features of the Section Object it was created from
        /// </summary>
        public void UpdateControlSurface()
        {
        }
        /// <summary>
        /// This property is String used to represent the title, of the control, and its associated content.  
        /// </summary>
        public String Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }
        /// <summary>
        /// This method will paint the a title control based on the attributes from related objects.
        /// </summary>
        /// <param name="sender">The ContentSectionTitlePanel object the Paint event is associated with.</param>
        /// <param name="e">paint event args</param>
        private void SectionTitlePanel_Paint(Object sender, PaintEventArgs e)
        {
            using (Font titleFont = new Font("Segoe UI", 9.75f, FontStyle.Bold))
            {
                e.Graphics.DrawString(this.Title, titleFont, SystemBrushes.ActiveCaptionText, new PointF(9, 7));
            }
        }
        /// <summary>
        /// This property is String used to represent the description, of the control, and its associated content.  
        /// </summary>
        public String Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
        /// <summary>
        /// This method is event method associated with the Section Description Panel and is used to draw the Description Text 
        /// </summary>
        /// <param name="sender">The ContentSectionDescriptionPanel object the Paint event is associated with.</param>
        /// <param name="e">paint event args</param>
        private void SectionDescriptionPanel_Paint(Object sender, PaintEventArgs e)
        {
            using (Font descriptionFont = new Font("Segoe UI", 8.25f, FontStyle.Regular))
            {
                e.Graphics.DrawString(this.Description, descriptionFont, SystemBrushes.WindowText, new PointF(0.0f, 0.0f));
            }
        }
        /// <summary>
        /// Provides a factory method used to create LinkLabels specifically used as actions of the content pages.
        /// </summary>
        /// <param name="Text">The text displayed in the label</param>
        /// <param name="Name">The internal name of the label</param>
        /// <param name="image">The image displayed at the end of the label</param>
        /// <returns></returns>
        private LinkLabel createLinkLabel(String Text, String Name, System.Drawing.Image image)
        {
            LinkLabel actionLabel = new LinkLabel();
            actionLabel.SuspendLayout();
            actionLabel.LinkBehavior = LinkBehavior.HoverUnderline;
            actionLabel.AutoSize = false;
            actionLabel.Name = Name;
            actionLabel.Anchor = AnchorStyles.Left;
            actionLabel.AutoEllipsis = true;

            actionLabel.Text = Text;
            actionLabel.Size = new Size(this.ActionTableLayout.GetColumnWidths()[1] - 21, 19);
            if (image != null)
            {
                actionLabel.Image = image;
                actionLabel.ImageAlign = ContentAlignment.MiddleRight;
                actionLabel.Size = new Size(this.ActionTableLayout.GetColumnWidths()[1] - 5, 19);
            }
            actionLabel.Location = new Point(3, 3);
            actionLabel.LinkClicked += this.actionLabel_LinkClicked;
            actionLabel.Click += this.actionLabel_Click;

            actionLabel.ResumeLayout(false);

            return actionLabel;
        }

        /// <summary>A Method Used to create a plum list of all of the actions available through this content group.
        /// Each action that can be created is created from either a DataTable or a DataRow of objects.  These are passed
        /// as parameters to this method.
        /// </summary>
        /// <param name="actions">Contains the table of Actions program</param>
        /// <param name="relatedActions">Other avilable actions as defined by the related tasks table.</param>
        public void updateActions(DataRow[] actions, DataRow[] relatedActions)
        {
            foreach (DataRow action in actions)
            {
                    LinkLabel actionLabel = this.createLinkLabel(action["Title"].ToString(), action["ActionObject"].ToString(), null);
                    actionLabel.Click += new EventHandler(actionLabel_ProcessClick);

                    ToolTip Tooltip = new ToolTip(this.components);
                    Tooltip.Popup += new PopupEventHandler(Tooltip_Popup);
                    Tooltip.AutoPopDelay = 1000;
                    Tooltip.InitialDelay = 100;
                    Tooltip.ReshowDelay = 25;
                    Tooltip.ShowAlways = true;
                    Tooltip.UseAnimation = false;
                    Tooltip.UseFading = false;

                    String toolTipSentry = action["ToolTip"].ToString();
                    if (toolTipSentry != "")
                    {
                        Tooltip.SetToolTip(actionLabel, toolTipSentry);
                    }

                    this.ActionTableLayout.Controls.Add(actionLabel);
            }

            return;
        }
        private void actionLabel_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.selectActivity != null)
            {
                this.selectActivity(((LinkLabel)sender).Text);
            }
        }
        private void actionLabel_Click(Object sender, EventArgs e)
        {
        }
        private void actionLabel_ProcessClick(Object sender, EventArgs e)
        {
            return;
        }
        private void Tooltip_Popup(Object sender, PopupEventArgs e)
        {
            using (Graphics g = this.CreateGraphics())
            using (Font measureFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 7.0f, FontStyle.Regular))
            {
                System.Drawing.SizeF size = g.MeasureString(((ToolTip)sender).GetToolTip(e.AssociatedControl), measureFont);
                e.ToolTipSize = new Size((Int32)size.Width + 50, (Int32)size.Height + 10);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SectionTitlePanel = new ElteLix.Administrator.Controls.DoubleBufferPanel();
            this.SectionDescriptionPanel = new ElteLix.Administrator.Controls.DoubleBufferPanel();
            this.ActionTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SectionTitlePanel
            // 
            this.SectionTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SectionTitlePanel.Name = "SectionTitlePanel";
            this.SectionTitlePanel.Size = new System.Drawing.Size(400, 30);
            this.SectionTitlePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.SectionTitlePanel_Paint);
            // 
            // ActionTableLayout
            // 
            this.ActionTableLayout.ColumnCount = 2;
            this.ActionTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ActionTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.ActionTableLayout.Dock = System.Windows.Forms.DockStyle.Right;
            this.ActionTableLayout.Name = "ActionTableLayout";
            this.ActionTableLayout.Size = new System.Drawing.Size(120, 70);
            // 
            // SectionDescriptionPanel
            // 
            this.SectionDescriptionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SectionDescriptionPanel.Name = "SectionDescriptionPanel";
            this.SectionDescriptionPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.SectionDescriptionPanel_Paint);
            // 
            // ContentSectionControl
            // 
            this.Controls.Add(this.SectionDescriptionPanel);
            this.Controls.Add(this.ActionTableLayout);
            this.Controls.Add(this.SectionTitlePanel);
            this.Name = "ContentSectionControl";
            this.Size = new System.Drawing.Size(400, 100);
            this.ResumeLayout(false);
        }

        public delegate void SelectNode(String nodePath);
        public delegate void SeletActivity(String activityName);
        public delegate void ShowHelpTopic(String helpLink);
    }
}
