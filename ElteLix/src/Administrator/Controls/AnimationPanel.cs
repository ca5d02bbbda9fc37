/*
 * Defines a base panel that routes painting to overridable methods, and a timer-driven animation
 * panel built on it. DoubleBufferPanelEx sends background and foreground painting to two virtual
 * methods. AnimationPanel overrides the foreground one to draw every registered animation inside
 * its own clip path. Begin computes a frame count, lets each animation prepare and starts a timer;
 * each tick advances Frame and repaints until End stops the timer and raises the finished event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls {
	public abstract class DoubleBufferPanelEx : DoubleBufferPanel {
		#region Constructor

		public DoubleBufferPanelEx() {
			GraphicsPainter = new GraphicsPainter();
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Neither override calls its base method, so subclasses draw everything themselves.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			RenderBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e) {
			RenderSence(e);
		}

		protected virtual void RenderBackground(PaintEventArgs e) {
		}

		protected virtual void RenderSence(PaintEventArgs e) {

		}

		#endregion

		#region Bounds 

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			base.SetBoundsCore(x, y, width, height, specified);
		}

		#endregion

		#region Graphics Painters

		public GraphicsPainter GraphicsPainter { get; private set; }

		/// <summary>Paints the panel again.</summary>
		protected void Render() {
			Invalidate();
		}

		#endregion
	}

	public class AnimationPanel : DoubleBufferPanelEx {
		List<IAnimation> animations = new List<IAnimation>();

		int duration;

		/// <summary>The control the running animation moves; null means the animation's own control.</summary>
		public static Control AnimationControl { get; set; }

		public delegate void AnimationEventHandler(object sender, EventArgs e);
		public event AnimationEventHandler OnAnimationStarted;
		public event AnimationEventHandler OnAnimationFinished;

		public AnimationPanel()
			: base() {

			AnimationTimer = new Timer();
			// At 17 ms per tick the timer fires about 59 times a second.
			AnimationTimer.Interval = 17;
			AnimationTimer.Tick += new EventHandler(AnimationTimer_Tick);
		}

		protected Timer AnimationTimer { get; set; }
		/// <summary>
		/// Values of zero or less are ignored, so Duration stays 0 until it is set, and 0 gives
		/// zero Frames.
		/// </summary>
		public int Duration {
			get { return duration; }
			set {
				if (value > 0)
					duration = value;
			}
		}

		int frames;
		public int Frames {
			get { return frames; }
			protected set { frames = value; }
		}

		int frame;
		public int Frame {
			get { return frame; }
			protected set { frame = value; }
		}

		public void AddAnimation(IAnimation animation) {
			animations.Add(animation);
		}

		public void RemoveAnimation(IAnimation animation) {
			animations.Remove(animation);
		}

		public void Begin() {
			if (OnAnimationStarted != null) {
				OnAnimationStarted(this, EventArgs.Empty);
			}

			// Integer division: a Duration of 500 gives 500 / 17 = 29 frames.
			Frames = Duration / AnimationTimer.Interval;

			foreach (var Animation in animations) {
				Animation.Begin(this);
			}

			AnimationTimer.Start();
		}

		protected override void RenderSence(PaintEventArgs e) {
			foreach (var Current in animations) {
				// Each ClipPath is disposed right after use, so the property must hand out a path
				// the panel may dispose.
				using (var ClipPath = Current.ClipPath) {
					e.Graphics.SetClip(ClipPath, System.Drawing.Drawing2D.CombineMode.Replace);
					Current.Render(e.Graphics);
				}
			}
		}

		public void End() {
			AnimationTimer.Stop();

			if (OnAnimationFinished != null) {
				OnAnimationFinished(this, EventArgs.Empty);
			}
		}

		void AnimationTimer_Tick(object sender, EventArgs e) {
			// Ticks never compare Frame with Frames here; the timer runs until End is called.
			++frame;
			Render();
		}
	}
}
