using System;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using System.Diagnostics;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    class AccessTimeCreate : ISelectionTool
    {
        public event EventHandler Complete;

        AccessTimeCreateElement createElement;
        Canvas view;
        int previousLocationTime = 0;

        public AccessTimeCreate()
        {
        }

        #region ISelectionTool Members

        public Canvas View
        {
            get { return view; }
            set { view = value; }
        }

        // Reset any tool state
        public void Draw(System.Drawing.Graphics graphics) { /* NOOP */ }

        public void Reset()
        {
        }

        public bool MouseDown(MouseEventArgs e, Element element)
        {
            bool handled = false;

            if (e.Button == MouseButtons.Left)
            {
                Debug.Assert(typeof(AccessTimeElement) == typeof(AccessTimeCreateElement).BaseType);
                Debug.Assert(element is AccessTimeCreateElement);

                createElement = (AccessTimeCreateElement)element;
                view.IsDirty = true;
                createElement.UpdateModel(e.Location);
                createElement.EntryType = AccessTimeElement.AccessTimeEntryType.Start;
                createElement.PixOffsetFromZero = 0;
                createElement.Refresh();
                createElement.Dragging(e.Location);
                handled = true;
            }

            return handled;
        }

        public void MouseMove(MouseEventArgs e, Element element)
        {
            Debug.Assert(createElement != null);

            view.ShowContextLabel(createElement, String.Format("{0:hh\\:mm}", new DateTime(previousLocationTime)));

            if (Control.MouseButtons == MouseButtons.Left)
            {
                resizeElement(e.Location);
            }
        }

        public void MouseUp(MouseEventArgs e, Element element)
        {
            view.ClearContextLabel();
            resizeElement(e.Location);

            if (Complete != null)
            {
                Complete(this, EventArgs.Empty);
            }
        }

        private int resizeElement(Point position)
        {
            int currentTime = AccessTimeElement.DiagramPosition(position.Y).TimeOfDay;

            if (currentTime != createElement.TimeOfDay)
            {
                previousLocationTime = currentTime;
                createElement.TimeOfDay = currentTime;
            }

            return currentTime;
        }

        public void MouseWheel(MouseEventArgs e, Element element)
        {
            // Nothing to do here.
        }

        #endregion
    }
}
