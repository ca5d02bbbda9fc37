/*
 * A selection tool that lets the user drag one diagram element onto another to associate the two.
 * MouseDown records the source element and arms a drag-threshold box around the press point. Each
 * left-button MouseMove outside that box finds the element under the pointer, marks it Droppable
 * or Ignore, and sets the cursor and tooltip. MouseUp restores that element's earlier state and
 * asks for confirmation when a queue is dropped on a device or print group. It then passes target
 * and source to the canvas's HandleDragDropAssociateDevice. The cursors are built once and kept in
 * static fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    internal class DragnDropAssociation : ElteLix.Administrator.Controls.Diagram.ISelectionTool
    {
        private EventHandler _complete;
        /// <summary>
        /// Null when no drag is armed. Otherwise it is a SystemInformation.DragSize box centred on
        /// the press point, and the pointer must leave it before any hover feedback starts.
        /// </summary>
        Rectangle? dragRectangle;
        bool canDragObjects;
        int sourceObjectCount;
        string sourcePrintServerName;
        DiagramObjectType sourceObjectType;
        DragnDropDiagramElement dropElement;
        DiagramElement sourceElement;
        DiagramElement targetElement;
        /// <summary>
        /// The state the current target had before it was marked Droppable or Ignore. It is written
        /// back when the pointer moves to another element and on release.
        /// </summary>
        ElteLix.Administrator.Controls.Diagram.ElementState targetElementState;
        ElteLix.Administrator.Controls.Diagram.Canvas _view;
        /// <summary>
        /// Built lazily by GetCursor and shared by every instance. Each resource object is kept
        /// next to the cursor that is built from its handle.
        /// </summary>
        static Cursor blockCursor;
        static object blockCursorResource;
        static Cursor dragAssociationCursor;
        static object dragAssociationCursorResource;

        public DragnDropAssociation() { }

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

        /// <summary>
        /// Arms a drag only when the press lands on an element that is not a device. Pressing on
        /// empty space or on a device clears the source, the target and the box. The method always
        /// returns false. For example, with a 4x4 DragSize, a press at (100, 50) gives a box from
        /// (98, 48) to (102, 52).
        /// </summary>
        public Boolean MouseDown(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            // These is our item, and will be used to name the dropped object
            if (element != null && (element as DiagramElement).type != DiagramObjectType.Device)
            {
                // These will be used once the drop completes
                dragRectangle = new Rectangle(new Point(e.X - (SystemInformation.DragSize.Width / 2),
                                                        e.Y - (SystemInformation.DragSize.Height / 2)),
                                              SystemInformation.DragSize);
                sourceObjectType = (element as DiagramElement).type;
                sourceElement = (element as DiagramElement);
                targetElement = null;
            }
            else
            {
                dragRectangle = null;
                sourceElement = null;
                targetElement = null;
            }
            return false;
        }

        /// <summary>
        /// Walks up the parent chain and returns the first element that is itself a print group or
        /// whose parent is the root.
        /// </summary>
        private DiagramElement GetPrintGroupDiagramElement(DiagramElement element)
        {
            if (element.parent.type == DiagramObjectType.Root || element.type == DiagramObjectType.Printgroup)
                return element;
            else
                return GetPrintGroupDiagramElement(element.parent);
        }

        /// <summary>
        /// Returns false when Device2 has no address information, or when the release station has
        /// no job, no job device, or no address information on that device. Otherwise it returns
        /// true only when the IP address of Device equals the IP address of the job's device.
        /// </summary>
        private bool CanAssociateAsDeviceAndTerminal(DeviceDiagramElement deviceElement, ReleaseStationDiagramElement terminalElement)
        {
            if (deviceElement.Device2 == null || deviceElement.Device2.address_information == null)
                return false;

            if (terminalElement.Job == null || terminalElement.Job.deviceid1 == null || terminalElement.Job.deviceid1.address_information == null)
                return false;

            if (deviceElement.Device.address_information.ip_address == terminalElement.Job.deviceid1.address_information.ip_address)
                return true;

            return false;
        }

        /// <summary>
        /// Decides whether a source may be dropped on a target, and returns false if either is
        /// null.
        /// </summary>
        private bool TargetCanAcceptSource(DiagramElement target, DiagramElement source)
        {
            if (source == null || target == null)
                return false;

            if (source.type == DiagramObjectType.Releasestation)
                return TargetCanAcceptSource(target, source.parent) || target.type != DiagramObjectType.Queue ? true : false;

            if (source.type == DiagramObjectType.Queue)
                return target.type != DiagramObjectType.Device && target.type != DiagramObjectType.Releasestation ? true : false;

            // Any other pair is accepted only when the types differ. For example, a print group
            // cannot be dropped on another print group.
            return target.type != source.type;
        }

        /// <summary>
        /// Creates the cursor on first use from the resource delegate and returns the cached one
        /// after that. The ref parameters let the static fields be filled in place.
        /// </summary>
        private static Cursor GetCursor(ref Cursor cursor, ref object cursorResource, Func<Cursor> resource)
        {
            if (cursor == null)
            {
                cursorResource = resource();
                cursor = new Cursor(((Cursor)cursorResource).Handle);
            }
            return cursor;
        }

        private void UpdateSourceTargetInformation(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            if (_view == null)
                return;

            // Put the previous target's state back first, so only the element currently under the
            // pointer stays highlighted.
            if (targetElement != null)
                targetElement.State = targetElementState;

            // The as cast gives null when nothing is under the pointer or the hit is not a
            // DiagramElement.
            targetElement = _view.ElementAt(new Point(e.X, e.Y)) as DiagramElement;
            
            if (targetElement != null)
            {
                targetElementState = targetElement.State;
                targetElement.State = ElteLix.Administrator.Controls.Diagram.ElementState.Droppable;

                // A target that refuses the source, or the source itself, is shown as Ignore
                // instead of Droppable.
                if (!TargetCanAcceptSource(targetElement, sourceElement) || targetElement == sourceElement)
                    targetElement.State = ElteLix.Administrator.Controls.Diagram.ElementState.Ignore;
            }
            
            _view.Invalidate();

            // Hovering over nothing, or over the dragged element itself, shows the block cursor
            // and no tooltip.
            if (targetElement == null || targetElement == sourceElement)
            {
                _view.FindForm().Cursor = GetCursor(ref blockCursor, ref blockCursorResource, () => Properties.Resources.BlockCursor);
                return;
            }
        
            string text = "<b>" + targetElement.name + "</b>";
            string source = "<b>" + sourceElement.name + "</b>";


            // Only device targets, and print-group targets receiving a queue, get a specific
            // message. Any other target keeps just its bold name as the tooltip text.
            if (targetElement.type == DiagramObjectType.Device)
            {
                if (sourceElement.type == DiagramObjectType.Queue)
                    text = string.Format("Associate with queue {0}.", text);

                if (sourceElement.type == DiagramObjectType.Releasestation)
                    text = string.Format("Associate with {0} {1}.", text, source);
            }

            if (targetElement.type == DiagramObjectType.Printgroup && sourceElement.type == DiagramObjectType.Queue)
            {
                text = string.Format("Associate with printgroup {0}", text);
            }

            // Device, queue and release-station targets, and print groups receiving a queue, fall
            // through to the association cursor and tooltip. Every other target type gets the
            // block cursor.
            if (targetElement.type != DiagramObjectType.Device &&
                targetElement.type != DiagramObjectType.Queue && 
                targetElement.type != DiagramObjectType.Releasestation && 
                (!(targetElement.type == DiagramObjectType.Printgroup && sourceElement.type == DiagramObjectType.Queue)))
            {
                _view.FindForm().Cursor = GetCursor(ref blockCursor, ref blockCursorResource, () => Properties.Resources.BlockCursor);
                return;
            }

            _view.FindForm().Cursor = GetCursor(ref dragAssociationCursor, ref dragAssociationCursorResource, () => Properties.Resources.DragAssosiationCursor);

            // The tooltip is drawn 40 px right of and 35 px below the pointer.
            _view.DrawToolTipText(new Point(e.X + 40, e.Y + 35), "Associate Objects", text);
        }

        /// <summary>
        /// Updates only while the left button is held and the pointer is outside the threshold box.
        /// When no drag is armed, dragRectangle is null and moves are ignored.
        /// </summary>
        public void MouseMove(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
                dragRectangle.HasValue && !dragRectangle.Value.Contains(e.X, e.Y))
            {
                UpdateSourceTargetInformation(e, element);
            }
        }

        public void MouseUp(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element)
        {
            // Restores the highlighted element before deciding anything, so a cancelled drop
            // leaves no Droppable or Ignore marking behind.
            if (targetElement != null)
                targetElement.State = targetElementState;

            // Repaints unless there is no target, the target is a device, or the target is a queue
            // and the source is a device.
            if (!(targetElement == null || targetElement.type == DiagramObjectType.Device || (targetElement.type == DiagramObjectType.Queue && sourceElement.type == DiagramObjectType.Device)))
                _view.Invalidate();

            // Applies the same target-type test as the hover logic, plus the self-drop check. A
            // rejected drop resets the cursor and tooltip and returns.
            if (targetElement == null || targetElement == sourceElement ||
                targetElement.type != DiagramObjectType.Device &&
                targetElement.type != DiagramObjectType.Queue && 
                targetElement.type != DiagramObjectType.Releasestation &&
                (!(targetElement.type == DiagramObjectType.Printgroup && sourceElement.type == DiagramObjectType.Queue)))
            {
                _view.FindForm().Cursor = System.Windows.Forms.Cursors.Default;
                _view.CleanToolTip();
                return;
            }

            // Dropping a queue on a device or on a print group asks for a Yes/No confirmation. Any
            // answer other than Yes cancels the drop.
            if (targetElement.type == DiagramObjectType.Device && sourceElement.type == DiagramObjectType.Queue)
            {
                if (MessageBox.Show(string.Format("Do you want to associate {0} with {1}?", sourceElement.description, targetElement.name), "Associate Objects", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    _view.FindForm().Cursor = System.Windows.Forms.Cursors.Default;
                    _view.CleanToolTip();
                    return;
                }
            }

            if (targetElement.type == DiagramObjectType.Printgroup && sourceElement.type == DiagramObjectType.Queue)
            {
                if (MessageBox.Show(string.Format("Do you want to associate {0} with {1}?", sourceElement.description, targetElement.name), "Associate Objects", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    _view.FindForm().Cursor = System.Windows.Forms.Cursors.Default;
                    _view.CleanToolTip();
                    return;
                }
            }

            _view.FindForm().Cursor = System.Windows.Forms.Cursors.Default;
            // Clearing dragRectangle disarms MouseMove until the next MouseDown.
            dragRectangle = null;
            canDragObjects = false;

            // The canvas performs the association. Its arguments are target first, then source.
            _view.HandleDragDropAssociateDevice(targetElement, sourceElement);

            _view.CleanToolTip();
        }        public void MouseWheel(MouseEventArgs e, ElteLix.Administrator.Controls.Diagram.Element element) { /* NOOP */ }
        /// <summary>
        /// The tool paints nothing itself. Feedback comes from element states, the cursor and the
        /// tooltip.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics) { /* NOOP */ }
    }
}
