using System;
using System.Drawing;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using System.Diagnostics;
using ElteLix.Administrator.ContextViews.AccessTimes;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    class AccessTimeCopy : ISelectionTool
    {
        public event EventHandler Complete;

        AccessTimeElement accessTimeElement;
        AccessTimeElement parentAccessTimeElement;
        Canvas view;
        int previousLocationTime = 0;

        public AccessTimeCopy()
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
                Debug.Assert(element is AccessTimeElement);
                Debug.Assert(((AccessTimeElement)element).EntryType != AccessTimeElement.AccessTimeEntryType.BreakPoint);

                accessTimeElement = (AccessTimeElement)element;
                parentAccessTimeElement = (AccessTimeElement)accessTimeElement.Children[0];

                AccessTimeElement newElement =
                    new AccessTimeElement(accessTimeElement.TimeOfDay,
                                    accessTimeElement.StartDay,
                                    accessTimeElement.EntryType == AccessTimeElement.AccessTimeEntryType.Start ? AccessTimeElement.AccessTimeEntryType.End : AccessTimeElement.AccessTimeEntryType.Start);

                view.IsDirty = true;
                newElement.Location = e.Location;
                accessTimeElement.Height = parentAccessTimeElement.ActualPixOffsetFromZero + parentAccessTimeElement.PixOffsetFromZero - accessTimeElement.ActualPixOffsetFromZero;
                newElement.Height = 0;
                newElement.JustCopied = true;
                parentAccessTimeElement.AddChild(newElement);
                parentAccessTimeElement.Refresh();
                newElement.Dragging(e.Location);
                handled = true;
            }

            return handled;
        }

        public void MouseMove(MouseEventArgs e, Element element)
        {
            Debug.Assert(accessTimeElement != null);

            if (Control.MouseButtons == MouseButtons.Left)
            {
                resizeElement(e.Location);
            }

            view.ShowContextLabel(accessTimeElement, String.Format("{0:hh\\:mm}", new DateTime(previousLocationTime)));
        }

        public void MouseUp(MouseEventArgs e, Element element)
        {
            view.ClearContextLabel();
            int currentTime = resizeElement(e.Location);

            if (parentAccessTimeElement.Children.Count > 0 + 1)
            {
                AccessTimeElement newElement = (AccessTimeElement)parentAccessTimeElement.Children[0 + 1];
                newElement.JustCopied = false;
                newElement.UpdateFromModel();
            }

            if (Complete != null)
            {
                Complete(this, EventArgs.Empty);
            }
        }


        private int resizeElement(Point position)
        {
            int currentTime = AccessTimeElement.DiagramPosition(position.Y).TimeOfDay;
            if (accessTimeElement.EntryType == AccessTimeElement.AccessTimeEntryType.Start
                && currentTime > ((AccessTimeElement)parentAccessTimeElement.Children[0]).TimeOfDay)
                currentTime = ((AccessTimeElement)parentAccessTimeElement.Children[0]).TimeOfDay;
            else if (accessTimeElement.EntryType == AccessTimeElement.AccessTimeEntryType.End
                && currentTime < ((AccessTimeElement)parentAccessTimeElement.Children[0]).TimeOfDay)
                currentTime = ((AccessTimeElement)parentAccessTimeElement.Children[0]).TimeOfDay;

            previousLocationTime = currentTime;

            if (accessTimeElement.EntryType == AccessTimeElement.AccessTimeEntryType.Start)
            {
                accessTimeElement.TimeOfDay = currentTime;
                accessTimeElement.Height = parentAccessTimeElement.ActualPixOffsetFromZero + parentAccessTimeElement.PixOffsetFromZero - accessTimeElement.ActualPixOffsetFromZero;
            }
            else
                accessTimeElement.Height = accessTimeElement.TimeOfDay == currentTime ? 0 : currentTime - accessTimeElement.TimeOfDay;

            return currentTime;
        }

        public void MouseWheel(MouseEventArgs e, Element element)
        {
            // Nothing to do here.
        }

        #endregion
    }
}
