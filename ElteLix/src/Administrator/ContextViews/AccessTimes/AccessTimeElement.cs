using System;
using ElteLix.Administrator.Controls.Diagram;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>Implements a AccessTime control element.</summary>
    public partial class AccessTimeElement : Element, ICloneable
    {
        public const int MinimumTimeSpan = 15;

        private DayOfWeek weekDay;
        private int start;
        private int end;
        
        /// <summary>Creates a new instance of the AccessTimeElement class.</summary>
        protected AccessTimeElement()
        {
            HeightResizable = true;
        }
        /// <summary>Creates a new instance of the AccessTimeElement class.</summary>
        /// <param name="accessTimeElement">A ElteLix.Administrator.ContextViews.AccessTimes.AccessTimeElement This is used to clone.</param>
        public AccessTimeElement(AccessTimeElement accessTimeElement)
            : this()
        {
            WeekDay = accessTimeElement.WeekDay;
            Start = accessTimeElement.Start;
            End = accessTimeElement.End;
        }
        /// <summary>Creates a new instance of the AccessTimeElement class.</summary>
        /// <param name="weekDay">A System.DayOfWeek that represents the day of week of the control element.</param>
        /// <param name="start">A int that represents the start of the control element.</param>
        /// <param name="end">A int that represents the end of the control element.</param>
        public AccessTimeElement(DayOfWeek weekDay, int start, int end)
            : this()
        {
            WeekDay = weekDay;
            AccessTimeElement.Swap<int>(ref start, ref end);
            Start = start;
            End = end;
        }

        /// <summary>Swaps two objects of the same type.</summary>
        /// <typeparam name="T">Type of object to swap.</typeparam>
        /// <param name="lhs">A System.Object[T] This represents the left hand side item to swap.</param>
        /// <param name="rhs">A System.Object[T] This represents the right hand side item to swap.</param>
        public static void Swap<T>(ref T lhs, ref T rhs) where T : System.IComparable<T>
        {
            if (lhs.CompareTo(rhs) > 0) {
                T lhs2 = lhs;
                lhs = rhs;
                rhs = lhs2;
            }
        }
        /// <summary>Provides functionality to clone the the object.</summary>
        public virtual object Clone()
        {
            return new AccessTimeElement(this);
        }
        /// <summary>Gets or sets the week day for the control element.</summary>
        public DayOfWeek WeekDay { get { return weekDay; } set { weekDay = value; } }
        /// <summary>Gets or sets the start point for the control element.</summary>
        public int Start { get { return start; } set { start = value; } }
        /// <summary>Gets or sets the end point for the control element.</summary>
        public int End { get { return end; } set { end = value; } }

        #region -- Element Drawing --

        /// <summary>Draws an overlay for the corresponding state.</summary>
        public override void OnDrawHover(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, Color.Lime)))
            using (SolidBrush brush2 = new SolidBrush(Color.FromArgb(72, Color.Lime))) {
                graphics.FillRectangle(brush, this.ClientRectangle);
                graphics.FillRectangle(brush2, this.TopCover);
            }
        }
        /// <summary>Draws an overlay for the corresponding state.</summary>
        public override void OnDrawHighlight(Graphics graphics)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(32, Color.Lime))) {
                graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }
        /// <summary>Draws the required number of rectangles which defines borders.</summary>
        public override void OnDrawNormal(Graphics graphics)
        {
            OnDrawDiagramElementBorder(graphics);
        }
        /// <summary>Draw the control element.</summary>
        public override void OnDrawForeground(Graphics graphics)
        {
            using (Brush brush = new SolidBrush(BaseColor)) {
                using (Font font = new Font("Calibri", 9.0f, FontStyle.Regular)) {
                    StringFormat format = new StringFormat() {
                        FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap,
                        LineAlignment = StringAlignment.Center,
                        Alignment = StringAlignment.Center,
                        Trimming = StringTrimming.EllipsisCharacter
                    };
                    graphics.DrawString(Start.ToString() + " - " + End.ToString(), font, brush, ClientRectangle, format);
                }
            }
        }

        #endregion

    }

    /// <summary>Implements a AccessTime moveResize control element.</summary>
    internal class AccessTimeMoveResize : ISelectionTool
    {
        private EventHandler complete;
        private MoveResizeMode mode;
        private AccessTimeElement accessTimeElement;
        private DayOfWeek savedWeekDay;
        private int savedStartTime;
        private int savedEndTime;
        private Canvas view;

        /// <summary>Represents a list of the resizable states of the type of AccessTimeElement.</summary>
        private enum MoveResizeMode
        {
            /// <summary>Represents no draging modes.</summary>
            None = 0x0,
            /// <summary>Represents a control element that is being resized by dragging a the top edge.</summary>
            ResizeTop = 0x1,
            /// <summary>Represents a control element that is being resized by dragging a the bottom edge.</summary>
            ResizeBottom = 0x2,
            /// <summary>Represents a control element that is being moved by dragging inside the control element.</summary>
            Move = 0x3
        }

        #region -- Events --

        public event EventHandler Complete { add { complete += value; } remove { complete -= value; } }

        #endregion

        #region -- Properties --

        /// <summary>Gets or sets the canvas for this tool.</summary>
        public Canvas View { get { return view; } set { view = value; } }

        #endregion

        #region -- Methods --

        /// <summary>Reset the selection to display the mouse cursor.</summary>
        public void Draw(System.Drawing.Graphics graphics) { /* NOOP */ }

        public void Reset() { }
        /// <summary>Determines whether the selection is within the bounds of the selection tool.</summary>
        /// <param name="e">MouseEventArgs that contains the event data.</param>
        /// <param name="element">An Element that contains the element data.</param>
        public bool MouseDown(MouseEventArgs e, Element element)
        {
            accessTimeElement = element as AccessTimeElement;
            if (accessTimeElement != null) {
                // Define save values.
                savedStartTime = accessTimeElement.Start;
                savedEndTime = accessTimeElement.End;
                savedWeekDay = accessTimeElement.WeekDay;
            }
            return accessTimeElement != null;
        }

        int previousLocationTime = -1;

        /// <summary>Determines whether the mouse cursor is within the bounds of the selection tool and moves the diagram element.</summary>
        /// <param name="e">MouseEventArgs that contains the event data.</param>
        /// <param name="element">An Element that contains the element data.</param>
        public void MouseMove(MouseEventArgs e, Element element) { }
        /// <summary>Returns the tool to the base state.</summary>
        /// <param name="e">MouseEventArgs that contains the event data.</param>
        /// <param name="element">An Element that contains the element data.</param>
        public void MouseUp(MouseEventArgs e, Element element) { }
        /// <summary>Returns a tool to the base state.</summary>
        /// <param name="e">MouseEventArgs that contains the event data.</param>
        /// <param name="element">An Element that contains the element data.</param>
        public void MouseWheel(MouseEventArgs e, Element element) { }
        
        #endregion

    }

}
