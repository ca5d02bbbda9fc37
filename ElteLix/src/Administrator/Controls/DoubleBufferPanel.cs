using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.Controls
{
	/// <summary>
	/// Panel that do double buffering for flicker-free drawing.
	/// </summary>
	public class DoubleBufferPanel : Panel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public DoubleBufferPanel() : this(null){}

		public DoubleBufferPanel(System.ComponentModel.IContainer container)
		{
			if(container != null)
			{
				container.Add(this);
			}

			//for flicker-free drawing(Double buffering)
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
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
		}
		#endregion
	}
}
