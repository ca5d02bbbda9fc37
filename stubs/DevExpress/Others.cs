// Stand-in for the DevExpress control library (DevExpress.XtraGrid.Views.BandedGrid, DevExpress.XtraBars.Docking,
// DevExpress.XtraScheduler, DevExpress.XtraTab): banded grid view, a docking panel that can auto-hide,
// a month navigator with custom-drawn days, an iCalendar importer and tab pages, on WinForms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>A header band over a group of columns (drawn as the columns' own headers here).</summary>
    public class GridBand : Component
    {
        public GridBand() { Columns = new List<BandedGridColumn>(); Children = new GridBandCollection(); Visible = true; AppearanceHeader = new AppearanceObject(); }
        public string Caption { get; set; }
        public string Name { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public List<BandedGridColumn> Columns { get; private set; }
        public GridBandCollection Children { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
    }
    public class GridBandCollection : List<GridBand>
    {
        public GridBand AddBand(string caption) { GridBand b = new GridBand { Caption = caption }; Add(b); return b; }
    }
    public class BandedGridColumn : Columns.GridColumn
    {
        public int RowIndex { get; set; }
    }
    /// <summary>A grid view whose columns sit under bands.</summary>
    public class BandedGridView : Grid.GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(); }
        public BandedGridView(IContainer container) : this() { if (container != null) container.Add(this); }
        public BandedGridView(GridControl grid) : this() { GridControl = grid; }
        public GridBandCollection Bands { get; private set; }
        protected override string ViewName { get { return "BandedGridView"; } }
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    /// <summary>The content area of a dock panel.</summary>
    public class ControlContainer : Panel { }

    /// <summary>The strip that stands for an auto-hidden panel; pointing at it shows the panel.</summary>
    public class AutoHideContainer : Panel
    {
        public AutoHideContainer() { Height = 22; Width = 22; BackColor = SystemColors.ControlDark; }
        public Control ActiveControl { get; set; }
        public DockingStyle Position { get; internal set; }
    }

    public class AutoHideContainerEventArgs : EventArgs
    {
        public AutoHideContainerEventArgs(AutoHideContainer container) { Container = container; }
        public AutoHideContainer Container { get; private set; }
    }
    public delegate void AutoHideContainerEventHandler(object sender, AutoHideContainerEventArgs e);

    /// <summary>A panel docked to a side of its form, shown, hidden or auto-hidden.</summary>
    public class DockPanel : Panel
    {
        private DockVisibility visibility;
        private DockingStyle dock = DockingStyle.Left;
        public DockPanel() { Height = 200; Width = 200; }
        public DockManager DockManager { get; internal set; }
        public ControlContainer ControlContainer { get { return Controls.OfType<ControlContainer>().FirstOrDefault(); } }
        public int ID { get; set; }
        public new DockingStyle Dock
        {
            get { return dock; }
            set
            {
                dock = value;
                base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom : value == DockingStyle.Left ? DockStyle.Left : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None;
            }
        }
        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value) return;
                DockVisibility old = visibility;
                visibility = value;
                Visible = value == DockVisibility.Visible;
                if (DockManager != null) DockManager.OnVisibilityChanged(this, old, value);
            }
        }
        public void HideImmediately() { Visibility = DockVisibility.Hidden; }
        public void Show() { Visibility = DockVisibility.Visible; }
    }

    public class DockPanelCollection : List<DockPanel>
    {
        private readonly DockManager owner;
        internal DockPanelCollection(DockManager owner) { this.owner = owner; }
        public new void Add(DockPanel p) { p.DockManager = owner; base.Add(p); }
        public void AddRange(DockPanel[] panels) { foreach (DockPanel p in panels) Add(p); }
    }

    /// <summary>Keeps the dock panels of a form; makes the auto-hide strip when a panel is auto-hidden.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        private readonly Dictionary<DockPanel, AutoHideContainer> containers = new Dictionary<DockPanel, AutoHideContainer>();
        public DockManager() { RootPanels = new DockPanelCollection(this); }
        public DockManager(IContainer container) : this() { if (container != null) container.Add(this); }
        public event AutoHideContainerEventHandler CreateAutoHideContainer;
        public event AutoHideContainerEventHandler DestroyAutoHideContainer;
        public ContainerControl Form { get; set; }
        public DockPanelCollection RootPanels { get; private set; }
        public DockPanelCollection Panels { get { return RootPanels; } }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
        internal void OnVisibilityChanged(DockPanel panel, DockVisibility old, DockVisibility now)
        {
            if (now == DockVisibility.AutoHide && !containers.ContainsKey(panel))
            {
                AutoHideContainer c = new AutoHideContainer { Position = panel.Dock, Dock = panel.Dock == DockingStyle.Top ? DockStyle.Top : panel.Dock == DockingStyle.Left ? DockStyle.Left : panel.Dock == DockingStyle.Right ? DockStyle.Right : DockStyle.Bottom };
                c.MouseHover += (s, e) => panel.Visible = true;
                c.MouseDown += (s, e) => panel.Visible = !panel.Visible;
                panel.MouseLeave += (s, e) => { if (panel.Visibility == DockVisibility.AutoHide && !panel.ClientRectangle.Contains(panel.PointToClient(Cursor.Position))) panel.Visible = false; };
                containers[panel] = c;
                Control host = Form ?? panel.Parent;
                if (host != null) { host.Controls.Add(c); c.SendToBack(); }
                if (CreateAutoHideContainer != null) CreateAutoHideContainer(this, new AutoHideContainerEventArgs(c));
            }
            else if (old == DockVisibility.AutoHide && now != DockVisibility.AutoHide && containers.ContainsKey(panel))
            {
                AutoHideContainer c = containers[panel];
                containers.Remove(panel);
                if (DestroyAutoHideContainer != null) DestroyAutoHideContainer(this, new AutoHideContainerEventArgs(c));
                if (c.Parent != null) c.Parent.Controls.Remove(c);
                c.Dispose();
            }
        }
    }
}

namespace DevExpress.XtraScheduler
{
    /// <summary>A month calendar drawn by hand so that each day cell can be custom drawn.</summary>
    public class DateNavigator : Control, ISupportInitialize
    {
        private DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        private DateTime selection = DateTime.Today;
        private const int Header = 24, DayNames = 18;
        public DateNavigator() { DoubleBuffered = true; SetStyle(ControlStyles.Selectable, true); BackColor = SystemColors.Window; Size = new Size(220, 180); }
        public event XtraEditors.Calendar.CustomDrawDayNumberCellEventHandler CustomDrawDayNumberCell;
        public event EventHandler EditDateModified;
        public DateTime SelectionStart { get { return selection; } set { selection = value.Date; EnsureVisible(); Invalidate(); } }
        public DateTime DateTime { get { return selection; } set { SelectionStart = value; } }
        public Day FirstDayOfWeek { get; set; } = Day.Default;
        public void BeginInit() { }
        public void EndInit() { }
        private DayOfWeek FirstDay { get { return FirstDayOfWeek == Day.Default ? CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek : (DayOfWeek)(((int)FirstDayOfWeek + 1) % 7); } }
        private DateTime GridStart { get { int shift = ((int)month.DayOfWeek - (int)FirstDay + 7) % 7; return month.AddDays(-shift); } }
        private Size Cell { get { return new Size(Math.Max(1, ClientSize.Width / 7), Math.Max(1, (ClientSize.Height - Header - DayNames) / 6)); } }
        private void EnsureVisible() { if (selection < month || selection >= month.AddMonths(1)) month = new DateTime(selection.Year, selection.Month, 1); }
        private Rectangle CellBounds(int i) { Size c = Cell; return new Rectangle((i % 7) * c.Width, Header + DayNames + (i / 7) * c.Height, c.Width, c.Height); }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Size cell = Cell;
            TextRenderer.DrawText(g, month.ToString("MMMM yyyy", CultureInfo.CurrentCulture), Font, new Rectangle(0, 0, ClientSize.Width, Header), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(g, "<", Font, new Rectangle(0, 0, Header, Header), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(g, ">", Font, new Rectangle(ClientSize.Width - Header, 0, Header, Header), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            for (int d = 0; d < 7; d++)
                TextRenderer.DrawText(g, CultureInfo.CurrentCulture.DateTimeFormat.GetShortestDayName((DayOfWeek)(((int)FirstDay + d) % 7)), Font, new Rectangle(d * cell.Width, Header, cell.Width, DayNames), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            DateTime start = GridStart;
            for (int i = 0; i < 42; i++)
            {
                DateTime day = start.AddDays(i);
                Rectangle r = CellBounds(i);
                bool selected = day == selection;
                AppearanceObject a = new AppearanceObject();
                a.ForeColor = day.Month == month.Month ? ForeColor : SystemColors.GrayText;
                if (selected) { a.BackColor = SystemColors.Highlight; a.ForeColor = SystemColors.HighlightText; }
                XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs args = new XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs(day, g, r, a, selected);
                if (CustomDrawDayNumberCell != null) CustomDrawDayNumberCell(this, args);
                if (args.Handled) continue;
                if (!a.BackColor.IsEmpty) using (Brush b = new SolidBrush(a.BackColor)) g.FillRectangle(b, r);
                if (selected) ControlPaint.DrawFocusRectangle(g, r);
                TextRenderer.DrawText(g, day.Day.ToString(CultureInfo.CurrentCulture), a.Font, r, a.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (e.Y < Header) { month = month.AddMonths(e.X < ClientSize.Width / 2 ? -1 : 1); Invalidate(); }
            else if (e.Y >= Header + DayNames)
            {
                Size c = Cell;
                int i = Math.Min(6, (e.Y - Header - DayNames) / c.Height) * 7 + Math.Min(6, e.X / c.Width);
                selection = GridStart.AddDays(i); EnsureVisible(); Invalidate();
                if (EditDateModified != null) EditDateModified(this, EventArgs.Empty);
            }
            base.OnMouseDown(e);
        }
        protected override bool IsInputKey(Keys keyData) { Keys k = keyData & Keys.KeyCode; return k == Keys.Left || k == Keys.Right || k == Keys.Up || k == Keys.Down || base.IsInputKey(keyData); }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            int delta = e.KeyCode == Keys.Left ? -1 : e.KeyCode == Keys.Right ? 1 : e.KeyCode == Keys.Up ? -7 : e.KeyCode == Keys.Down ? 7 : 0;
            if (delta != 0) { SelectionStart = selection.AddDays(delta); e.Handled = true; }
            base.OnKeyDown(e);
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); Invalidate(); }
    }

    public class Appointment
    {
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
    }
    public class AppointmentStorage : List<Appointment> { public IList<Appointment> Items { get { return this; } } }

    /// <summary>Holds appointments, such as those an iCalendar import reads.</summary>
    public class SchedulerStorage : Component
    {
        public SchedulerStorage() { Appointments = new AppointmentStorage(); }
        public SchedulerStorage(IContainer container) : this() { if (container != null) container.Add(this); }
        public AppointmentStorage Appointments { get; private set; }
    }
}

namespace DevExpress.XtraScheduler.iCalendar
{
    public class iCalendarStructureCreatedEventArgs : EventArgs
    {
        public iCalendarStructureCreatedEventArgs(IList<Appointment> appointments) { Appointments = appointments; }
        public IList<Appointment> Appointments { get; private set; }
    }
    public delegate void iCalendarStructureCreatedEventHandler(object sender, iCalendarStructureCreatedEventArgs e);

    /// <summary>Reads the VEVENTs of an iCalendar (.ics) file into a storage's appointments.</summary>
    public class iCalendarImporter
    {
        private readonly SchedulerStorage storage;
        public iCalendarImporter(SchedulerStorage storage) { this.storage = storage; }
        public event iCalendarStructureCreatedEventHandler CalendarStructureCreated;
        public bool Import(string path) { using (Stream s = File.OpenRead(path)) return Import(s); }
        public bool Import(Stream stream)
        {
            List<string> lines = new List<string>();
            using (StreamReader r = new StreamReader(stream))
                for (string line = r.ReadLine(); line != null; line = r.ReadLine())
                {
                    if ((line.StartsWith(" ") || line.StartsWith("\t")) && lines.Count > 0) lines[lines.Count - 1] += line.Substring(1); // folded line
                    else lines.Add(line);
                }
            List<Appointment> read = new List<Appointment>();
            Appointment current = null;
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string head = line.Substring(0, colon), value = line.Substring(colon + 1);
                string name = head.Split(';')[0].ToUpperInvariant();
                if (name == "BEGIN" && value.Trim().ToUpperInvariant() == "VEVENT") current = new Appointment();
                else if (name == "END" && value.Trim().ToUpperInvariant() == "VEVENT" && current != null) { if (current.End == default(DateTime)) current.End = current.AllDay ? current.Start.AddDays(1) : current.Start; read.Add(current); current = null; }
                else if (current == null) continue;
                else if (name == "SUMMARY") current.Subject = Unescape(value);
                else if (name == "DESCRIPTION") current.Description = Unescape(value);
                else if (name == "LOCATION") current.Location = Unescape(value);
                else if (name == "DTSTART") { bool allDay; current.Start = ParseDate(value, head, out allDay); current.AllDay = allDay; }
                else if (name == "DTEND") { bool allDay; current.End = ParseDate(value, head, out allDay); }
            }
            storage.Appointments.AddRange(read);
            if (CalendarStructureCreated != null) CalendarStructureCreated(this, new iCalendarStructureCreatedEventArgs(read));
            return true;
        }
        private static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\"); }
        private static DateTime ParseDate(string value, string head, out bool allDay)
        {
            value = value.Trim();
            allDay = head.ToUpperInvariant().Contains("VALUE=DATE") && !head.ToUpperInvariant().Contains("VALUE=DATE-TIME") || value.Length == 8;
            string[] formats = { "yyyyMMdd", "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmm" };
            DateTime d;
            if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, value.EndsWith("Z") ? DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal : DateTimeStyles.None, out d))
                return value.EndsWith("Z") ? d.ToLocalTime() : d;
            return DateTime.MinValue;
        }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }
}

// Namespaces that the console imports without using any of their types.
namespace DevExpress.XtraCharts { internal static class NamespaceMarker { } }
namespace DevExpress.Skins { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Popup { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Editors { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.Outlook { internal static class NamespaceMarker { } }
namespace DevExpress.XtraScheduler.iCalendar.Components { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Animation { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Serializing { internal static class NamespaceMarker { } }
