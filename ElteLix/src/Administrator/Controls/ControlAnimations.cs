/*
 * Two animation strategies that share BaseControlAnimation's control and location and run the
 * IAnimation steps Begin, FrameTick, Render and End. NoControlAnimation does nothing at any step.
 * SlideControlAnimation keeps a clip height: Begin sets it up, each FrameTick moves it by half a
 * pixel, Render applies it as a clip rectangle, and End turns it into the animated control's final
 * visibility.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls
{
    public class NoControlAnimation : BaseControlAnimation, IAnimation 
    {
        public NoControlAnimation(Control control, Point location)
            : base(control, location)
	    {            
	    }

        #region IAnimation Members

        public virtual void Begin(AnimationPanel animationPanel)
        {   
        }

        public virtual void FrameTick()        
        {           
        }

        public virtual void Render(Graphics graphics)
        {               
        }

        public virtual void End()
        {
        }

        #endregion
    }

    public class SlideControlAnimation : BaseControlAnimation, IAnimation 
    {
        public enum SlideDirection
        {
            RollDown,
            RollUp
        }

        public SlideControlAnimation(Control control, Point location)
            : base(control, location)
	    {
            this.Direction = SlideDirection.RollDown;
	    }
 
        float SlidingMaxValue 
        { 
            get; 
            set; 
        }

        float SlidingStepValue 
        { 
            get; 
            set; 
        }
        
        float SlidingValue
        { 
            get; 
            set; 
        }

        public SlideDirection Direction 
        { 
            get; 
            set; 
        }

        #region IAnimation Members

        public virtual void Begin(AnimationPanel animationPanel)
        {
            // The full height of the animated control; the clip height moves between 0 and this
            // value.
            this.SlidingMaxValue = Control.GetWorldControlSize(AnimationPanel.AnimationControl).Height;
            // Half a pixel per tick, so a control 100 pixels high needs 200 FrameTick calls to
            // finish.
            this.SlidingStepValue = .5F;
            // RollUp starts fully clipped and grows; RollDown starts at full height and shrinks.
            this.SlidingValue = this.Direction == SlideDirection.RollUp ? 0 : this.SlidingMaxValue;
        }

        public virtual void FrameTick()
        {
            if (this.Direction == SlideDirection.RollUp)
            {
                // Each branch stops moving once it reaches its bound, so extra ticks leave the
                // value unchanged.
                if (this.SlidingValue < this.SlidingMaxValue)
                {
                    this.SlidingValue += this.SlidingStepValue;
                }
            }
            else
            {
                if (this.SlidingValue > 0)
                {
                    this.SlidingValue -= this.SlidingStepValue;
                }
            }
        }

        public virtual void Render(Graphics graphics)
        {
            // Only the top SlidingValue pixels of the area that starts at Location, as wide as the
            // control, stay drawable.
            graphics.SetClip(new RectangleF(Location.X, Location.Y, Control.Width, this.SlidingValue));
        }

        public virtual void End()
        {
            // RollUp ends with the animated control visible, and RollDown ends with it hidden.
            Control.SetVisible(AnimationPanel.AnimationControl, this.Direction == SlideDirection.RollUp);
        }

        #endregion
    }
}
