using System.Drawing;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>Implements a AccessTime create element.</summary>
    public class AccessTimeCreateElement : AccessTimeElement, System.ICloneable
    {
        /// <summary>Creates a new instance of the AccessTimeCreateElement class.</summary>
        public AccessTimeCreateElement()
            : base()
        {
        }
        /// <summary>Creates a new instance of the AccessTimeCreateElement class.</summary>
        /// <param name="accessTimeCreateElement">A ElteLix.Administrator.ContextViews.AccessTimes.AccessTimeCreateElement This is used to clone.</param>
        public AccessTimeCreateElement(AccessTimeCreateElement accessTimeCreateElement)
            : base(accessTimeCreateElement)
        {
        }
        /// <summary>Creates a new instance of the AccessTimeCreateElement class.</summary>
        /// <param name="accessTimeElement">A ElteLix.Administrator.ContextViews.AccessTimes.AccessTimeElement This is used to clone.</param>
        public AccessTimeCreateElement(AccessTimeElement accessTimeElement)
            : base(accessTimeElement)
        {
        }
        /// <summary>Creates a new instance of the AccessTimeCreateElement class.</summary>
        /// <param name="weekDay">A System.DayOfWeek that represents the day of week of the control element.</param>
        /// <param name="start">A int that represents the start of the control element.</param>
        /// <param name="end">A int that represents the end of the control element.</param>
        public AccessTimeCreateElement(System.DayOfWeek weekDay, int start, int end)
            : base(weekDay, start, end)
        {
        }
        /// <summary>Provides functionality to clone the object.</summary>
        public override object Clone()
        {
            return new AccessTimeCreateElement(this);
        }
        /// <summary>Draw the control element background.</summary>
        public override void OnDrawBackground(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(128, BaseColor))) {
                graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
