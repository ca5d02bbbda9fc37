/*
 * Provides the header shown above a view: title, description and icon are passed straight to the
 * labels and picture box, plus help and knowledge-base links. The link handlers act only when
 * PsMdi.bAllowKBaseAccess() returns true; the help link also needs a ShowHelpTopic subscriber.
 * Painting can add a two-pixel line along the bottom edge, and other controls can draw the same
 * line through a static helper.
 */
using System;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator
{
	public partial class TitleControl : UserControl
	{
		public delegate void ShowHelpTopic_Event(string HelpTopic);
		/// <summary>
		/// A public delegate field, not an event, so any holder can replace or invoke it directly.
		/// </summary>
		public ShowHelpTopic_Event ShowHelpTopic;

        string _kBaseSearch;
        string _helpTopic;
		bool bDrawLineOnBottomEdge;
        private System.ComponentModel.IContainer components;

        public TitleControl()
        {
            InitializeComponent();
        }

        public virtual String Title
        {
            get { return (lblTitle.Text); }
            set { lblTitle.Text = value; }
        }

        public virtual String Description
        {
            get { return (lblDescription.Text); }
            set { lblDescription.Text = value; }
        }

        public virtual System.Drawing.Image Icon
        {
            get { return (iconPicture.Image); }
            set { iconPicture.Image = value; }
        }

		/// <summary>
		/// Gets or Sets a name of a help topic.
		/// </summary>
		/// <value>Returns a help topic.</value>
		public string HelpTopic
		{
			get { return(_helpTopic); }
			set 
			{ 
				_helpTopic = value; 
			}
		}

        public void helpLink_Click(object sender, EventArgs e)
        {
			// Does nothing unless a handler is assigned and knowledge-base access is allowed.
			if (ShowHelpTopic != null && (PsMdi.bAllowKBaseAccess() == true))
				this.ShowHelpTopic(this.HelpTopic);
        }

        
        public string kBaseSearch
        {
            get { return (_kBaseSearch); }
            set { _kBaseSearch = value; }
        }

        public void kbaseLink_Click(object sender, EventArgs e)
        {
            if (PsMdi.bAllowKBaseAccess() == true)	
            {
				// A non-empty search term runs a solution search; null or "" shows all solutions.
				if (kBaseSearch != null && kBaseSearch.Length > 0)
                {
                    PsMdi.ShowJsonKbSolutionSearch(kBaseSearch);
                }
                else
                {
                    PsMdi.ShowAllSolutions();
                }
            }
        }

		public bool DrawLineOnBottomEdge
		{
			get { return bDrawLineOnBottomEdge; }
			set { bDrawLineOnBottomEdge = value; }
		}

		/// <summary>
		/// Static, so other controls can draw the same line by passing their own height, width and
		/// Graphics; a null Graphics draws nothing.
		/// </summary>
		public static void OnPaint_DrawLineOnBottomEdge(int Y, int Width, System.Drawing.Graphics graphics)
		{
			// Width is Control's Width
			System.Drawing.Pen pen = null;

			if (null != graphics)
			{
				// Draw the line on the Bottom (Y position, where control's Height is the Y position)
				System.Drawing.Color colorDrawLine = System.Drawing.Color.FromArgb(0xFF, 122, 160, 210);

				int tickNum = System.Environment.TickCount;
				// The shade comes from Environment.TickCount modulo 20, so repaints can differ.
				// Remainder 4 gives 0,0,0; 5 gives red and green 0 with blue 110; 10 gives
				// 50,50,255; from 14 up, all three clamp to 255. A negative TickCount gives a
				// negative remainder, which clamps to 0.
				int col = Math.Max(0, Math.Min(255, (55 * (tickNum % 20)) - 500));
				int bcol = Math.Max(0, Math.Min(255, (122 * (tickNum % 20)) - 500));
				colorDrawLine = System.Drawing.Color.FromArgb(0xFF, col, col, bcol);

				using (pen = new System.Drawing.Pen(colorDrawLine, 2.0F))
				{
					// Drawn at Y - 1 because a row at Y, the control's height, lies just outside
					// the client area.
					graphics.DrawLine(pen, 0, Y - 1, Width, Y - 1);

				}
				pen.Dispose();
				pen = null;
			}
		}

        protected override void OnPaint(PaintEventArgs e)
        {
			if (DrawLineOnBottomEdge)
			{
				// Drawn before base.OnPaint raises the Paint event, so Paint handlers draw on top
				// of the line.
				OnPaint_DrawLineOnBottomEdge(this.Height, this.Width, e.Graphics);
			}
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
    }
}
