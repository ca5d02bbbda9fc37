/*
 * A rubber-band tool for the diagram canvas. A press on empty space or on the root records the
 * start corner P1 and arms a drag-threshold box. Each left-button move outside that box replaces
 * the temporary GroupSelectionDiagramElement with a new one spanning from P1 to the pointer.
 * Release restores the default cursor, disarms the box, removes every GroupSelectionDiagramElement
 * from the canvas, and zeroes both corners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    public class GroupElementSelection : ElteLix.Administrator.Controls.Diagram.ISelectionTool
    {
        private EventHandler _complete;
        // A-------------B
        //  |    /\     |
        //  |    ||     |
        //  |  >><<     |
        //  |___\/______|
        // C              D
        private Point P1 = new Point(0, 0);
        /// <summary>
        /// P2 is the opposite corner and is updated on every move. A zero coordinate in either
        /// corner is treated as not set.
        /// </summary>
        private Point P2 = new Point(0, 0);

        Rectangle? dragRectangle;

        /// <summary>
        /// The rectangle last added to the canvas. It is removed before a new one is built on each
        /// update.
        /// </summary>
        GroupSelectionDiagramElement groupSelectionDiagramElement = null;
        ElteLix.Administrator.Controls.Diagram.Canvas _view;

        public GroupElementSelection() { }

        // Events

        public event EventHandler Complete
        {
            add { _complete += value; }
            remove { _complete -= value; }
        }

        // Properties

        public ElteLix.Administrator.Controls.Diagram.Canvas View
        {
            get { return _view; }
            set { _view = value; }
        }

        // Methods

        public void Reset()
        {
            /* NOOP */
        }

        public Boolean MouseDown(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            // Arms the drag only on empty space or on the root. Pressing on any other element
            // leaves the previous state untouched.
            if (element == null || (element as DiagramElement).type == DiagramObjectType.Root)
            {
                dragRectangle = new Rectangle(new Point(e.X - (SystemInformation.DragSize.Width / 2),
                                                        e.Y - (SystemInformation.DragSize.Height / 2)),
                                                        SystemInformation.DragSize);
                P1.X = e.X;
                P1.Y = e.Y;
            }
            return false;
        }

        private void UpdateGroupSelectionInformation(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            if (_view == null)
                return;

            // Removes the old rectangle first, so at most one rectangle added by this tool is on
            // the canvas at a time.
            if (groupSelectionDiagramElement != null)
                _view.Remove(groupSelectionDiagramElement);

            P2.X = e.X;
            P2.Y = e.Y;
            // To Prevent groupSelectionDiagramElement from being added if LeftButton clicked twice
            if ((P1.X!=0 && P1.Y!= 0 && P2.X != 0 && P2.Y != 0) && (P1.X != P2.X && P1.Y != P2.Y) && (Math.Abs(P1.X - P2.X) >= 20 || Math.Abs(P1.Y - P2.Y) >= 20))
            {
                // Reached only when every coordinate is non-zero, the corners differ on both axes,
                // and they are at least 20 px apart on one axis. For example, P1 (100,100) and P2
                // (110,130) qualify through the 30 px vertical gap.
                groupSelectionDiagramElement = new GroupSelectionDiagramElement(P1);
                groupSelectionDiagramElement.UpdateSizeLocation(P1, P2);
                _view.Add(groupSelectionDiagramElement);
            }   
            else
                _view.Invalidate();
        }

        public void MouseMove(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
                dragRectangle.HasValue && !dragRectangle.Value.Contains(e.X, e.Y))
            {
                UpdateGroupSelectionInformation(e, element);
            }
        }

        public void MouseUp(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            // Runs on every release, whether or not a drag was armed.
            _view.FindForm().Cursor = System.Windows.Forms.Cursors.Default;
            dragRectangle = null;
            // Clear the group selection diagram element and reset the points
            foreach (ElteLix.Administrator.Controls.Diagram.Element element1 in _view.GetElements())
            {
                // Matches the exact type, so any subclass of GroupSelectionDiagramElement would
                // stay on the canvas.
                if (element1.GetType() == typeof(GroupSelectionDiagramElement))
                {
                    _view.Remove(element1);
                }
            }
            // Zeroing the corners makes the non-zero test in UpdateGroupSelectionInformation fail
            // until MouseDown sets P1 again.
            P1.X = P1.Y = P2.X = P2.Y=0;
        }

        /// <summary>
        /// Wheel input and custom drawing are not used by this tool.
        /// </summary>
        public void MouseWheel(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element) { /* NOOP */ }
        public void Draw(System.Drawing.Graphics graphics) { /* NOOP */ }
    }
}
