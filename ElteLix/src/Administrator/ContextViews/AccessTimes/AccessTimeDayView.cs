/*
 * Draws a week grid for editing access times: a fixed left column of hour labels and seven day
 * columns, with Sunday leftmost followed by Saturday through Monday, and each AccessTimeElement
 * painted as a dark gray block in its weekday column across the hour rows it covers. It builds on
 * Canvas, overriding the scrollbar and drawing hooks so that Canvas's paint pass calls back into
 * the hour-label, day-grid and header routines here. Element Start and End values are minutes from
 * midnight. Deleting through the context menu or the Delete key, and each SelectionToolComplete
 * call, raise AccessTimesChanged so owners can pick up the new set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    public partial class AccessTimeDayView : Canvas
    {
        /// <summary>
        /// Width in pixels of the hour-label column; day columns start to its right, and
        /// DayHeaderWidth divides only the remaining width.
        /// </summary>
        public const int HourLabelWidth = 50;

        /// <summary>
        /// Public delegate field rather than an event, invoked after deletions and after a
        /// selection tool completes; it is null when nobody subscribed, which every caller checks.
        /// </summary>
        public EventHandler AccessTimesChanged;

        private int halfHourHeight;
        private int startWorkingDay;
        private int endWorkingDay;
        private Font hourFont;
        private Font minuteFont;

        public AccessTimeDayView()
        {
            HalfHourHeight = 20;
            StartWorkingDay = 8;
            EndWorkingDay = 17;
            HeaderHeight = 30;
            BackColor = Color.FromArgb(255, 255, 255);
            HourFont = new Font(this.Font.FontFamily, 13, FontStyle.Bold);
            MinuteFont = new Font(this.Font.FontFamily, 11, FontStyle.Bold);
            HorizontalScrollbar.Visible = false;
            // Repeats the setup that Canvas's constructor already ran through this override while
            // HalfHourHeight and HeaderHeight were still zero; it must also come before the Value
            // assignment, because ScrollBar.Value throws when set above Maximum.
            SetupVerticalScrollBar(VerticalScrollbar);
            // Scrolls to the start of the working day: with the defaults 8 * 2 * 20 = 320 pixels,
            // under the Maximum of 1275 computed by the setup.
            VerticalScrollbar.Value = StartWorkingDay*2*HalfHourHeight;
                
                
            var createTool = Add(new AccessTimeCreate());
            var moveTool = Add(new AccessTimeMoveResize());
            var copyTool = Add(new AccessTimeCopy());
            var selectTool = Add(new SingleCanvasElementSelection());

            ContextMenu = new ContextMenu();
            // Removes every element currently selected, repaints, and reports the change through
            // AccessTimesChanged with the menu's EventArgs.
            MenuItem deleteItem = ContextMenu.MenuItems.Add(Properties.Resources.Const_Delete, 
                (sender, e) =>
                {
                    foreach (Element element in this.CurrentlySelectedElements())
                        Elements.Remove(element);

                    Invalidate();
                    if (AccessTimesChanged != null)
                        AccessTimesChanged(this, e);
                }
            );
            // Enables Delete only while at least one element is selected, checked each time the
            // menu opens.
            ContextMenu.Popup += 
                (sender, e) =>
                {
                    deleteItem.Enabled = this.CurrentlySelectedElements().Count() > 0;
                };

        }

        public int HalfHourHeight
        {
            get { return halfHourHeight; }
            // Changing the row height repaints at once; the scrollbar Maximum keeps the value from
            // the last SetupVerticalScrollBar call.
            set
            {
                halfHourHeight = value;
                Invalidate();
            }
        }

        public int StartWorkingDay
        {
            get { return startWorkingDay; }
            set { startWorkingDay = value; }
        }

        public int EndWorkingDay
        {
            get { return endWorkingDay; }
            set { endWorkingDay = value; }
        }

        public Font HourFont
        {
            get { return hourFont; }
            set { hourFont = value; }
        }

        public Font MinuteFont
        {
            get { return minuteFont; }
            set { minuteFont = value; }
        }

        /// <summary>
        /// Height of one hour row, two half-hour rows; 40 pixels with the default HalfHourHeight of
        /// 20.
        /// </summary>
        public int FullHourlyHeight
        {
            get { return HalfHourHeight * 2; }
        }
        /// <summary>
        /// Integer width of one day column; for a 750-pixel-wide control (750 - 50) / 7 = 100, and
        /// any remainder is dropped.
        /// </summary>
        public int DayHeaderWidth
        {
            get { return (Width - HourLabelWidth) / 7; }
        }

        /// <summary>
        /// Sizes the bar for 24 hour rows plus twice the header: with defaults 40 * 24 + 30 * 2 =
        /// 1020, so Maximum is the larger of 1020 / 4 * 5 = 1275 and the bar's height, and
        /// LargeChange is 127.
        /// </summary>
        protected override void SetupVerticalScrollBar(VScrollBar verticalScrollBar)
        {
            verticalScrollBar.Visible = true;
            int fulHourHeight = FullHourlyHeight;
            int height = (fulHourHeight*24) + (HeaderHeight * 2);
            verticalScrollBar.Maximum = Math.Max((height / 4) * 5, verticalScrollBar.Height);
            verticalScrollBar.LargeChange = verticalScrollBar.Maximum / 10;
        }

        /// <summary>
        /// Shows the bar only when the visible area is shorter than the content height, 1020 pixels
        /// with defaults. Unlike the Canvas version this does not call Invalidate, so its call from
        /// Canvas.OnPaint does not queue another paint.
        /// </summary>
        protected override void AdjustVerticalScrollBar(VScrollBar verticalScrollBar)
        {
            int fulHourHeight = FullHourlyHeight;
            int height = (fulHourHeight*24) + (HeaderHeight * 2);
            verticalScrollBar.Visible = VisibleDisplayArea.Height < height;
        }

        /// <summary>
        /// Canvas.OnPaintBackground passes VisibleDisplayArea here; the base fills it white before
        /// the label column and day grid are drawn on top.
        /// </summary>
        protected override void OnDrawBackground(Graphics graphics, Rectangle visibleArea)
        {
            base.OnDrawBackground(graphics, visibleArea);

            DrawHourLabels(graphics, visibleArea);
            DrawDays(graphics, visibleArea);
        }

        /// <summary>
        /// Public entry point that reruns the width snapping below without a real layout event.
        /// </summary>
        public void OnLayout()
        {
            OnLayout(new LayoutEventArgs(this, null));
        }

        /// <summary>
        /// Shrinks the control to the label column plus seven whole day columns so drawing lines up
        /// with the integer DayHeaderWidth: a 755-pixel control has DayHeaderWidth 100 and becomes
        /// 750 wide. ResumeLayout(false) avoids starting another layout pass from inside this one.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            int totalWidth = HourLabelWidth + (DayHeaderWidth * 7);

            SuspendLayout();
            Size = new Size(totalWidth, Height);
            ResumeLayout(false);
        }

        /// <summary>
        /// Every tool completion is treated as a possible change to the access times.
        /// </summary>
        public override void SelectionToolComplete(object sender, EventArgs e)
        {
            base.SelectionToolComplete(sender, e);
            if (AccessTimesChanged != null)
                AccessTimesChanged(this, new EventArgs());
        }

        /// <summary>
        /// Maps a point to a weekday after subtracting the control's Left and Top through
        /// Canvas.PointToClient. Column 0 is Sunday and column n gives (DayOfWeek)(7 - n): with
        /// DayHeaderWidth 100, X = 240 is column 2 and thus Friday, matching the order
        /// GetWeekDay(DayOfWeek) returns.
        /// </summary>
        public DayOfWeek GetWeekDay(Point location)
        {
            location = PointToClient(location);
            int index = location.X / DayHeaderWidth;
            if (index == 0)
                return DayOfWeek.Sunday;
            else
                return (DayOfWeek)(7 - index);
        }

        /// <summary>
        /// Column index of a weekday, the inverse of the point mapping: Sunday 0, Saturday 1, down
        /// to Monday 6. The default branch is reached only for values outside the seven defined
        /// days.
        /// </summary>
        public int GetWeekDay(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 0;
                case DayOfWeek.Monday:
                    return 6;
                case DayOfWeek.Tuesday:
                    return 5;
                case DayOfWeek.Wednesday:
                    return 4;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 2;
                case DayOfWeek.Saturday:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// After the Left/Top adjustment, adds the vertical scroll offset and scales by 48 /
        /// (HeaderHeight * HalfHourHeight); with defaults and scroll 320, Y = 100 gives 420 * 48 /
        /// 600 = 33, truncated by integer division.
        /// </summary>
        public int GetTimeOfDay(Point location)
        {
            location = PointToClient(location);
            return (location.Y + VerticalScrollbar.Value) * 48 / (HeaderHeight * halfHourHeight);
        }

        /// <summary>
        /// Scales a minute value by HalfHourHeight * HeaderHeight / 48; with defaults 480 gives 480
        /// * 600 / 48 = 6000. Multiplying first means the result is truncated only once.
        /// </summary>
        public int GetTimeOfDay(int minute)
        {
            return (minute * halfHourHeight * HeaderHeight) / 48;
        }

        /// <summary>
        /// Difference of the two scaled ends, so truncating each end separately can make it differ
        /// by one from scaling end - start directly.
        /// </summary>
        public int GetLength(int start, int end)
        {
            return GetTimeOfDay(end) - GetTimeOfDay(start);
        }

        /// <summary>
        /// The Delete key mirrors the context-menu Delete: removes the selection, marks the key
        /// handled, repaints and raises AccessTimesChanged; other keys are ignored here.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    foreach (Element element in this.CurrentlySelectedElements())
                        Elements.Remove(element);
                    e.Handled = true;
                    Invalidate();

                    if (AccessTimesChanged != null)
                        AccessTimesChanged(this, e);
                    break;
            }
        }
        
        /// <summary>
        /// Draws only the hour rows the visible range touches: with Y = 350, Height = 400 and
        /// 40-pixel hours, rows 8 (floor of 8.75) through 19 (ceiling of 18.75) inclusive, then the
        /// divider at the label column's right edge down to the last drawn row.
        /// </summary>
        private void DrawHourLabels(Graphics graphics, Rectangle visibleArea)
        {
            int ysize = FullHourlyHeight;
            int startHour = (int)Math.Floor(visibleArea.Y / (float)ysize);
            int endHour = (int)Math.Ceiling((visibleArea.Y + visibleArea.Height) / (float)ysize);

            for (int hour = startHour; hour <= endHour; hour++)
                DrawHour(graphics, hour);

            graphics.DrawLine(Pens.Black, HourLabelWidth, 0, HourLabelWidth, endHour*ysize);
        }
        
        /// <summary>
        /// Paints one hour's label: a 35-pixel block whose upper three quarters are dark during
        /// working hours, from StartWorkingDay up to but not including EndWorkingDay (8 through 16
        /// with defaults), and light otherwise, with a gradient strip beneath, plus a 15-pixel
        /// column to its right split into two half-hour cells. All brushes and the pen are disposed
        /// at the end of each call.
        /// </summary>
        private void DrawHour(Graphics graphics, int hour)
        {
            int ysize = FullHourlyHeight;
            using (Brush hourBrush = new SolidBrush(hour < StartWorkingDay || hour >= EndWorkingDay ? Color.LightSkyBlue : Color.FromArgb(58, 110, 165)),
                         halfHourBrush = new LinearGradientBrush(new Rectangle(0, 0, HourLabelWidth, ysize), Color.FromArgb(91, 155, 213), Color.White, 90.0f),
                         fullHourBrush = new LinearGradientBrush(new Rectangle(0, 0, HourLabelWidth, ysize), Color.FromArgb(83, 129, 53), Color.White, 90.0f))
            using (Pen linePen = new Pen(Color.FromArgb(192, 192, 192), 1))
            {
                int halfHourYIncrease = ysize / 2;
                int halfHourYStart = ysize * hour;

                graphics.FillRectangle(hourBrush, 0, ysize * hour, 35, ysize*3 / 4);
                graphics.FillRectangle(fullHourBrush, 0, (ysize * hour) + (ysize * 3 / 4), 35, ysize / 4);

                graphics.FillRectangle(halfHourBrush, 35, halfHourYStart, 15, halfHourYIncrease);
                graphics.DrawRectangle(linePen, 35, halfHourYStart, 15, halfHourYIncrease);

                graphics.FillRectangle(halfHourBrush, 35, halfHourYStart + halfHourYIncrease, 15, halfHourYIncrease);
                graphics.DrawRectangle(linePen, 35 + 15, halfHourYStart + halfHourYIncrease, 15, halfHourYIncrease);

                // The first string uses the default near alignment; the format is then switched to
                // centered for the two minute labels, which are shifted left by the horizontal
                // scroll value.
                using (StringFormat textformat = new StringFormat())
                {
                    graphics.DrawString("00", hourFont, Brushes.White, new Rectangle(-HorizontalScrollbar.Value, ysize * hour, HourLabelWidth, ysize * 3 / 4), textformat);
                    textformat.Alignment = StringAlignment.Center;
                    graphics.DrawString("30", minuteFont, Brushes.Black, new Rectangle(35 - HorizontalScrollbar.Value, halfHourYStart, 15, halfHourYIncrease), textformat);
                    graphics.DrawString("00", minuteFont, Brushes.Black, new Rectangle(35 - HorizontalScrollbar.Value, halfHourYStart + halfHourYIncrease, 15, halfHourYIncrease), textformat);
                }
            }
        }

        /// <summary>
        /// For each visible hour row, draws the row's top line across the full width and has
        /// DrawDayHour paint that row for all seven days; then draws day separators every daySize
        /// pixels from x = 50 across the visible width, at 50, 150, 250 and so on when the control
        /// is 750 wide.
        /// </summary>
        private void DrawDays(Graphics graphics, Rectangle visibleArea)
        {
            const int fullWeekStartX = 50;
            int fullWeekEndX = Width;
            int hourSize = FullHourlyHeight;
            int daySize = (int)((fullWeekEndX - fullWeekStartX) / 7f);
            int startHour = (int)Math.Floor(visibleArea.Y / (float)hourSize);
            int endHour = (int)Math.Ceiling((visibleArea.Y + visibleArea.Height) / (float)hourSize);

            for (int hour = startHour; hour <= endHour; hour++)
            {
                Rectangle hourArea = new Rectangle(HourLabelWidth, hourSize * hour, Width, hourSize);
                graphics.DrawLine(Pens.Black, fullWeekStartX, hourSize * hour, fullWeekEndX, hourSize * hour);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Sunday);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Monday);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Tuesday);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Wednesday);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Thursday);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Friday);
                DrawDayHour(graphics, hourArea, hour, DayOfWeek.Saturday);
            }

            for (float x = Math.Max(0, visibleArea.X - fullWeekStartX); x < visibleArea.Right - fullWeekStartX; x += daySize)
            {
                graphics.DrawLine(Pens.Black, x + fullWeekStartX, visibleArea.Y, x + fullWeekStartX, visibleArea.Bottom);
            }
        }

        /// <summary>
        /// Paints, in one hour row of one weekday column, the part of every access time on that day
        /// that falls in the row. An element qualifies when it starts in this hour, ends in this
        /// hour, or starts before and ends after it. Minutes scale to pixels: Start 510 and End 600
        /// with 40-pixel hours give a block from 20 to 40 in hour 8, a full 40-pixel block in hour
        /// 9, and zero height in hour 10.
        /// </summary>
        private void DrawDayHour(Graphics graphics, Rectangle hourArea, int hour, DayOfWeek dayOfWeek)
        {
            int ysize = FullHourlyHeight;
            int startXoffset = DayHeaderWidth * GetWeekDay(dayOfWeek);
            foreach (AccessTimeElement accessTime in Elements.OfType<AccessTimeElement>().
                                                         Where(de => de.WeekDay == dayOfWeek))
            {
                // Start goes through a DateTime, so Hour and Minute wrap at midnight, while End
                // stays a TimeSpan whose TotalHours reaches 24 for an end at midnight.
                DateTime startTime = DateTime.Today.AddMinutes(accessTime.Start);
                TimeSpan endTime = TimeSpan.FromMinutes(accessTime.End);
                if (((startTime.Hour == hour) || ((int)endTime.TotalHours == hour) || ((startTime.Hour < hour) && (endTime.TotalHours > hour))))
                {
                    int starty = hour == startTime.Hour ? startTime.Minute * ysize / 60 : 0;
                    int endy = hour == (int)endTime.TotalHours ? endTime.Minutes * ysize / 60 - starty : ysize - starty;

                    // The fill is offset one pixel right and down inside the black outline drawn
                    // at the block's exact position.
                    graphics.FillRectangle(Brushes.DarkGray, hourArea.X + startXoffset + 1, hourArea.Y + starty + 1, DayHeaderWidth, endy);
                    graphics.DrawRectangle(Pens.Black, hourArea.X + startXoffset, hourArea.Y + starty, DayHeaderWidth, endy);
                }
            }
        }
        /// <summary>
        /// Adds a light-gray line at the header's left edge after the base white fill and bottom
        /// divider.
        /// </summary>
        protected override void OnDrawHeaderBackground(Graphics graphics, Rectangle headerArea)
        {
            base.OnDrawHeaderBackground(graphics, headerArea);

            using (Font font = new Font("Arial", 10))
            using (Brush brush = new SolidBrush(Color.FromArgb(50, 50, 50)))
            {
                graphics.DrawLine(Pens.LightGray, 0, 0, 0, HeaderHeight - 2);
            }
        }

        /// <summary>
        /// Writes each weekday's enum name, such as "Sunday", centered over its column at
        /// HourLabelWidth + column * DayHeaderWidth and shifted left by the horizontal scroll, then
        /// a divider at the label column's edge.
        /// </summary>
        protected override void OnDrawHeaderForeground(Graphics graphics, Rectangle headerArea)
        {
            base.OnDrawHeaderForeground(graphics, headerArea);

            foreach (DayOfWeek dayOfWeek in new DayOfWeek[] 
            { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday })
            OnDrawHeaderText(graphics, new Rectangle(HourLabelWidth + GetWeekDay(dayOfWeek) * DayHeaderWidth - HorizontalScrollbar.Value,
                                                       0, DayHeaderWidth, HeaderHeight - 2), dayOfWeek.ToString());
            graphics.DrawLine(Pens.LightGray, HourLabelWidth - HorizontalScrollbar.Value - 1, 0, HourLabelWidth - HorizontalScrollbar.Value - 1,
                                      HeaderHeight - 2);
        }
    }
}
