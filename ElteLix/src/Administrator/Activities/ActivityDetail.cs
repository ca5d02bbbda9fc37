/*
 * A white user control that shows details for the activity the control centre has selected,
 * stacking a description panel, a two-column action table and an action description area. The
 * constructor hooks instance handlers onto the static ActivityControlCentre delegates
 * activityChanged and activityActionChanged, so the control centre calls into every live instance,
 * and Dispose unhooks them. Because WinForms docks from the end of the Controls collection,
 * ActivityDescription sits at the top, the action table below it, and ActivityActionDescription
 * fills the rest.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.Activities
{
	/// <summary>
	/// Summary description for ActivityDetail.
	/// </summary>
	public class ActivityDetail : UserControl
	{
        private String _ActivityLocation;
       
        /// <summary>
        /// Callback for a chosen action node; it stays null until a host assigns it, so a caller
        /// must check it before invoking.
        /// </summary>
        public delegate void SelectActionNode(String actionNode);
        public SelectActionNode selectActionNode = null;       
 
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DoubleBufferPanel ActivityDescription;
        private DoubleBufferPanel ActivityActionDescription;
        private TableLayoutPanel ActivityActionTable;
        private ToolTip ToolTip;
        internal DataGridViewButtonColumn dataGridViewButtonDeleteColumn;

		public ActivityDetail()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Every panel and the control itself are set to white so no default grey shows between
            // the docked areas.
            ActivityActionTable.BackColor = Color.White;
            ActivityActionDescription.BackColor = Color.White;
            ActivityDescription.BackColor = Color.White;
            this.BackColor = Color.White;

            // Must follow InitializeComponent, which adds the column styles; before that, index 0
            // does not exist and the call throws. It replaces the designer's 100F width with 150F.
            ActivityActionTable.ColumnStyles[0].Width = 150F;
        
            // These are static multicast delegates, so each ActivityDetail adds itself and all of
            // them are called; the static field also holds a reference to this instance until
            // Dispose removes it.
            ActivityControlCentre.activityChanged += new ActivityControlCentre.ActivityChanged(ActivityChanged);
            ActivityControlCentre.activityActionChanged += new ActivityControlCentre.ActivityActionChanged(ActivityActionChanged);

            SizeChanged += new EventHandler(ActivityDetail_SizeChanged);            
        }

        public void UpdateControlSurface()
        {
        }
        
        private void ActivityDetail_SizeChanged(object sender, EventArgs e)
        {
        }

        private LinkLabel createLinkLabel(String Text, String Name, Image image)
        {
            return null;
        }
        // Event Handler - Called when the Control Centre's activityChanged static variable is set.
        public void ActivityChanged()
        {
        }
        public String ActivityLocation
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        // Event Handler - Called when the Control Centre's ActivityActionChanged static variable is set.
        public void ActivityActionChanged()
        {
        }

        private void activityActionLabel_Click(object sender, EventArgs e)
        {
            
        }

        private void helpLink_Click(object sender, EventArgs e)
        {
            
        }

        private void ActivityDescription_Paint(object sender, PaintEventArgs e)
        {
            
        }

        private void ActivityActionDescription_Paint(object sender, PaintEventArgs e)
        {
        }       

        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing works with a new delegate object because delegates compare equal by
                // target and method; without this the static delegate would keep calling into a
                // disposed control.
                ActivityControlCentre.activityChanged -= new ActivityControlCentre.ActivityChanged(ActivityChanged);
                ActivityControlCentre.activityActionChanged -= new ActivityControlCentre.ActivityActionChanged(ActivityActionChanged);
            }
            // components owns the ToolTip created in InitializeComponent.
            if (disposing && components != null)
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
            this.ActivityDescription = new DoubleBufferPanel();
            this.ActivityActionDescription = new DoubleBufferPanel();
            this.ActivityActionTable = new TableLayoutPanel();
            this.ToolTip = new ToolTip(this.components);
            this.dataGridViewButtonDeleteColumn = new DataGridViewButtonColumn();
            this.SuspendLayout();
            // 
            // ActivityDescription
            // 
            this.ActivityDescription.Dock = DockStyle.Top;
            this.ActivityDescription.Name = "ActivityDescription";
            this.ActivityDescription.Paint += new PaintEventHandler(this.ActivityDescription_Paint);
            // 
            // ActivityActionTable
            // 
            this.ActivityActionTable.AutoSize = true;
            this.ActivityActionTable.ColumnCount = 2;
            this.ActivityActionTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.ActivityActionTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.ActivityActionTable.Dock = DockStyle.Top;
            this.ActivityActionTable.Name = "ActivityActionTable";
            // 
            // ActivityActionDescription
            // 
            this.ActivityActionDescription.Dock = DockStyle.Fill;
            this.ActivityActionDescription.Name = "ActivityActionDescription";
            this.ActivityActionDescription.Paint += new PaintEventHandler(this.ActivityActionDescription_Paint);
            // 
            // ToolTip
            // 
            this.ToolTip.Popup += new PopupEventHandler(this.ToolTip_Popup);
            // 
            // ActivityDetail
            // 
            this.Controls.Add(this.ActivityActionDescription);
            this.Controls.Add(this.ActivityActionTable);
            this.Controls.Add(this.ActivityDescription);
            this.Name = "ActivityDetail";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
	}
}
