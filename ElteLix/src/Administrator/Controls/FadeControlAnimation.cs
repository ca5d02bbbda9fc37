/*
 * Snapshots a Windows Forms control into a bitmap, keeps it with a drawing position, and adds a
 * fade state driven through the IAnimation calls. The base class owns the snapshot: SetControl and
 * Refresh each replace it and dispose the bitmap they replace. FadeControlAnimation is driven as
 * Begin, then FrameTick once per frame, then End. Begin resets Opacity to 0 or 100 by Direction,
 * FrameTick adds the step, End snaps to RequiredOpacity, and Render draws the snapshot at
 * Location.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ElteLix.Administrator.Controls
{
	public class BaseControlAnimation
	{
		protected BaseControlAnimation( Control control, Point location )
		{
			this.SetControl( control, location );
		}

		public Image Image { get; protected set; }
		public Point Location { get; set; }

		/// <summary>The area the animation draws in: the control's size at Location.</summary>
		public System.Drawing.Drawing2D.GraphicsPath ClipPath
		{
			get {
				// Each read builds a new GraphicsPath, which the caller then holds.
				System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
				// Uses the control's current Size, so the clip follows later resizes even before
				// the snapshot is refreshed.
				path.AddRectangle(new Rectangle(Location, Control.Size));
				return path;
			}
		}
		private Control baseControl;
		public Control Control
		{
			get { return baseControl; }
			set { baseControl = value; }
		}

		private Image ControlToImage( Control control )
		{
			// The bitmap matches the control's size at call time; a zero width or height makes the
			// Bitmap constructor throw.
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap( bitmap, new Rectangle( 0, 0, control.Width, control.Height ) );
			return bitmap;
		}

		public void Refresh()
		{
			Image previous = this.Image;
			this.Image = this.ControlToImage( this.Control );
			// The old bitmap is disposed only after the new one is assigned, so Image never points
			// at a disposed bitmap.
			if ( previous != null && previous != this.Image ) previous.Dispose();
		}

		public void SetControl(Control control, Point location)
		{
			this.Control = control;
			Image previous = this.Image;
			this.Image = this.ControlToImage(control);
			if ( previous != null && previous != this.Image ) previous.Dispose();
			this.Location = location;
		}
	}

	public class FadeControlAnimation : BaseControlAnimation, IAnimation
	{
		public enum FadeDirection
		{
			Out, 
			In
		}
		private float opacity;
		private float startOpacity;
		private float requiredOpacity;
		private float opacityStepValue;
		private FadeDirection direction;

		public FadeControlAnimation(Control control, Point location)
			: base(control, location)
		{
			// Start, target and current opacity all begin at 100, fully visible, fading out by
			// default.
			this.startOpacity = (this.requiredOpacity = (this.Opacity = 100.0f));
			this.direction = FadeDirection.Out;
		}

		public virtual void Begin(AnimationPanel animationPanel)
		{
			this.SetBeginOpacity( animationPanel );
		}

		public void SetBeginOpacity(AnimationPanel animationPanel)
		{
			// Direction In starts at 0 and Out at 100; RequiredOpacity is left as set.
			this.startOpacity = ( this.Opacity = ( this.Direction == FadeDirection.In ? 0.0f : 100.0f ) );
		}

		public virtual void FrameTick()
		{
			// There is no clamping, and the step is 0 until a derived class sets it; e.g. step 10
			// from 0 reaches 100 after ten ticks and keeps climbing if ticks continue.
			this.Opacity += this.OpacityStepValue;
		}

		public virtual void Render(Graphics graphics)
		{
			graphics.DrawImage(this.Image, this.Location);
		}

		public void End()
		{
			this.Opacity = this.RequiredOpacity;
		}

		public float StartOpacity
		{
			get { return this.startOpacity; }
			set { this.startOpacity = value; }
		}

		public float RequiredOpacity
		{
			get { return this.requiredOpacity; }
			set { this.requiredOpacity = value; }
		}

		public float Opacity
		{
			get { return this.opacity; }
			set { this.opacity = value; }
		}

		protected float OpacityStepValue
		{
			get { return this.opacityStepValue; }
			set { this.opacityStepValue = value; }
		}

		public FadeDirection Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
		}
	}
}
