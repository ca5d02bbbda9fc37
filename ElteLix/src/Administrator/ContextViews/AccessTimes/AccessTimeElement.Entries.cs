using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>
    /// The entries of a schedule on the week diagram: a start entry (the block drawn on the canvas) holds its end
    /// entry as first child and the copies made from it after that; the day view's root holds one break point per
    /// day, whose children are that day's start entries.
    /// </summary>
    public partial class AccessTimeElement
    {
        public enum AccessTimeEntryType
        {
            Start,
            End,
            BreakPoint
        }

        /// <summary>The height of one hour on the diagram, in pixels (set by the day view).</summary>
        public static int HourHeight = 40;

        private readonly List<Element> children = new List<Element>();
        private int timeOfDay;

        /// <summary>Creates an entry at the minute of the day (0 = Sunday).</summary>
        public AccessTimeElement(int timeOfDay, int startDay, AccessTimeEntryType entryType)
            : this()
        {
            TimeOfDay = timeOfDay;
            StartDay = startDay;
            EntryType = entryType;
        }

        public AccessTimeEntryType EntryType { get; set; }

        public List<Element> Children { get { return children; } }

        /// <summary>The minute of the day of the entry (a start entry's Start).</summary>
        public int TimeOfDay
        {
            get { return timeOfDay; }
            set
            {
                timeOfDay = value;
                if (EntryType == AccessTimeEntryType.Start)
                    Start = value;
            }
        }

        /// <summary>The day of the entry, 0 (Sunday) to 6.</summary>
        public int StartDay
        {
            get { return (int)WeekDay; }
            set { WeekDay = (DayOfWeek)value; }
        }

        /// <summary>Extra pixels below the entry's time (0 for an entry being created).</summary>
        public int PixOffsetFromZero { get; set; }

        /// <summary>The pixels from midnight to the entry's time.</summary>
        public int ActualPixOffsetFromZero
        {
            get { return TimeOfDay * HourHeight / 60; }
        }

        /// <summary>Set while a copy is still being dragged to its place.</summary>
        public bool JustCopied { get; set; }

        /// <summary>The entry whose time lies at the pixel height y, to the nearest MinimumTimeSpan minutes within the day.</summary>
        public static AccessTimeElement DiagramPosition(int y)
        {
            int minutes = (int)Math.Round(y * 60.0 / HourHeight / MinimumTimeSpan) * MinimumTimeSpan;
            return new AccessTimeElement(Math.Max(0, Math.Min(24 * 60, minutes)), 0, AccessTimeEntryType.BreakPoint);
        }

        public void AddChild(Element element)
        {
            children.Add(element);
        }

        /// <summary>Places the entry at its time and, for a start entry, stretches it to its end entry.</summary>
        public void Refresh()
        {
            Y = ActualPixOffsetFromZero + PixOffsetFromZero;
            AccessTimeElement end = children.OfType<AccessTimeElement>().FirstOrDefault();
            if (EntryType == AccessTimeEntryType.Start && end != null)
            {
                End = end.TimeOfDay;
                Height = end.ActualPixOffsetFromZero + end.PixOffsetFromZero - ActualPixOffsetFromZero;
            }
        }

        /// <summary>Takes the entry's place and size from its times again.</summary>
        public void UpdateFromModel()
        {
            Refresh();
        }

        /// <summary>Sets the entry's time from the point on the diagram.</summary>
        public void UpdateModel(Point location)
        {
            TimeOfDay = DiagramPosition(location.Y).TimeOfDay;
        }

        /// <summary>Marks the entry as being dragged from the point.</summary>
        public void Dragging(Point location)
        {
            State = ElementState.DragSource;
            Location = new Point(Location.X, location.Y);
        }
    }

    /// <summary>Selects the element that is clicked.</summary>
    internal class SingleCanvasElementSelection : ISelectionTool
    {
        public Canvas View { get; set; }

        public event EventHandler Complete;

        public void Reset()
        {
        }

        public bool MouseDown(System.Windows.Forms.MouseEventArgs e, Element element)
        {
            if (element == null)
                return false;
            View.SelectElement(element);
            return true;
        }

        public void MouseMove(System.Windows.Forms.MouseEventArgs e, Element element)
        {
        }

        public void MouseUp(System.Windows.Forms.MouseEventArgs e, Element element)
        {
            if (Complete != null)
                Complete(this, EventArgs.Empty);
        }

        public void MouseWheel(System.Windows.Forms.MouseEventArgs e, Element element)
        {
        }

        public void Draw(Graphics graphics)
        {
        }
    }

    public partial class AccessTimeDayView
    {
        /// <summary>Raised when the schedule is changed on the diagram.</summary>
        public event EventHandler ValueEdited
        {
            add { AccessTimesChanged += value; }
            remove { AccessTimesChanged -= value; }
        }

        public bool ViewEnabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>The selected elements (a copy, so that they can be removed while it is read).</summary>
        public IEnumerable<Element> CurrentlySelectedElements()
        {
            return SelectedElements.ToList();
        }

        /// <summary>The schedule on the diagram: one break point per day, holding the day's start entries.</summary>
        public AccessTimeElement Root
        {
            get
            {
                AccessTimeElement root = new AccessTimeElement(0, 0, AccessTimeElement.AccessTimeEntryType.BreakPoint);
                for (int day = 0; day < 7; day++)
                {
                    AccessTimeElement dayElement = new AccessTimeElement(0, day, AccessTimeElement.AccessTimeEntryType.BreakPoint);
                    dayElement.Children.AddRange(Elements.OfType<AccessTimeElement>()
                        .Where(e => e.EntryType == AccessTimeElement.AccessTimeEntryType.Start && e.StartDay == day));
                    root.AddChild(dayElement);
                }
                return root;
            }
        }

        /// <summary>Puts a block of the schedule on the diagram, in its day's column.</summary>
        public void addBlock(AccessTimeBlock block)
        {
            AccessTimeElement.HourHeight = FullHourlyHeight > 0 ? FullHourlyHeight : AccessTimeElement.HourHeight;
            AccessTimeElement element = new AccessTimeElement(block.StartMinute, block.Day, AccessTimeElement.AccessTimeEntryType.Start);
            element.AddChild(new AccessTimeElement(block.EndMinute, block.Day, AccessTimeElement.AccessTimeEntryType.End));
            element.X = HourLabelWidth + GetWeekDay((DayOfWeek)block.Day) * DayHeaderWidth;
            element.Width = DayHeaderWidth;
            element.Refresh();
            Add(element);
        }
    }
}
