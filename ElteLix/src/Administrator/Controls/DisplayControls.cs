using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator.Controls
{
    /// <summary>Directions of a label's background gradient.</summary>
    public enum GradientType
    {
        None,
        HorizontalLeft,
        HorizontalRight,
        VerticalTop,
        VerticalBottom
    }

    /// <summary>A label drawn on a translucent (optionally gradient) panel.</summary>
    public class PanelLabel : Label
    {
        private byte backColorAlpha = 255;
        private GradientType gradientType;

        public PanelLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>The opacity of the background colour.</summary>
        public byte BackColorAlpha
        {
            get { return backColorAlpha; }
            set { backColorAlpha = value; Invalidate(); }
        }

        public GradientType GradientType
        {
            get { return gradientType; }
            set { gradientType = value; Invalidate(); }
        }

        /// <summary>The label's text.</summary>
        public string Label
        {
            get { return Text; }
            set { Text = value; }
        }

        public Font LabelFont
        {
            get { return Font; }
            set { Font = value; }
        }

        /// <summary>The lines of the label's text.</summary>
        public string[] Lines
        {
            get { return Text.Replace("\r\n", "\n").Split('\n'); }
        }

        /// <summary>Whether the text is shown on several lines; the label wraps it either way.</summary>
        public bool Multiline { get; set; }

        /// <summary>Whether the user may not change the text; a label never lets the user change it.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Shows the label's text as its tool tip.</summary>
        public void SetToolTip(ToolTip toolTip)
        {
            toolTip.SetToolTip(this, Text);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color color = Color.FromArgb(backColorAlpha, BackColor);
            Rectangle area = ClientRectangle;
            if (area.Width <= 0 || area.Height <= 0)
                return;
            if (gradientType == GradientType.None) {
                using (SolidBrush brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, area);
                return;
            }
            bool horizontal = gradientType == GradientType.HorizontalLeft || gradientType == GradientType.HorizontalRight;
            bool reversed = gradientType == GradientType.HorizontalRight || gradientType == GradientType.VerticalBottom;
            using (LinearGradientBrush brush = new LinearGradientBrush(area,
                reversed ? Color.Transparent : color, reversed ? color : Color.Transparent,
                horizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, area);
        }
    }

    /// <summary>A thin separating line.</summary>
    public class Line : Control
    {
        public enum Orientation
        {
            Horizontal,
            Vertical
        }

        private Orientation lineOrientation;

        public Line()
        {
            Size = new Size(100, 2);
            ForeColor = SystemColors.ControlDark;
        }

        public Orientation LineOrientation
        {
            get { return lineOrientation; }
            set { lineOrientation = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen dark = new Pen(ForeColor))
            using (Pen light = new Pen(SystemColors.ControlLightLight)) {
                if (lineOrientation == Orientation.Horizontal) {
                    e.Graphics.DrawLine(dark, 0, 0, Width, 0);
                    e.Graphics.DrawLine(light, 0, 1, Width, 1);
                } else {
                    e.Graphics.DrawLine(dark, 0, 0, 0, Height);
                    e.Graphics.DrawLine(light, 1, 0, 1, Height);
                }
            }
        }
    }

    /// <summary>An actions-pane item of the ribbon (not usable on task pads).</summary>
    public class RibbonItem : ActionsPaneItem
    {
    }

    public enum ImageAlign
    {
        Left,
        Center,
        Right
    }

    public enum MenuAlignment
    {
        Bottom,
        Right
    }

    public enum RoundState
    {
        None,
        All,
        Top,
        Bottom
    }

    /// <summary>A flat ribbon button with hot-track and disabled images and a tool tip.</summary>
    public class RibbonButton : Button
    {
        private readonly ToolTip toolTip = new ToolTip();
        private Image normalImage;
        private string toolTipText;

        public RibbonButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }

        public Image HotTrackImage { get; set; }

        public Image DisabledImage { get; set; }

        public new ImageAlign ImageAlign
        {
            get { return base.ImageAlign == ContentAlignment.MiddleLeft ? ImageAlign.Left : base.ImageAlign == ContentAlignment.MiddleRight ? ImageAlign.Right : ImageAlign.Center; }
            set { base.ImageAlign = value == ImageAlign.Left ? ContentAlignment.MiddleLeft : value == ImageAlign.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter; }
        }

        public RoundState RoundState { get; set; }

        public int RoundRadius { get; set; }

        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; toolTip.SetToolTip(this, value); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (HotTrackImage != null) {
                normalImage = Image;
                Image = HotTrackImage;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (HotTrackImage != null && normalImage != null)
                Image = normalImage;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (DisabledImage != null) {
                if (!Enabled) {
                    normalImage = normalImage ?? Image;
                    Image = DisabledImage;
                } else if (normalImage != null) {
                    Image = normalImage;
                }
            }
        }
    }

    /// <summary>A ribbon button that toggles and drops down a menu of controls (for example a combo box).</summary>
    public class RibbonMenuButton : RibbonButton
    {
        private readonly List<Control> dropDownControls = new List<Control>();
        private bool buttonPressed;
        private bool rightToLeftMenu;

        /// <summary>Whether the button stays pressed after a click.</summary>
        public bool AlwaysCheckState { get; set; }

        /// <summary>Whether a drop-down arrow is drawn.</summary>
        public bool ShowExpandCue { get; set; }

        public MenuAlignment MenuAlignment { get; set; }

        public Image MenuImage { get; set; }

        /// <summary>The combo box the button drops down.</summary>
        public System.Windows.Forms.ComboBox MenuComboBox { get; set; }

        /// <summary>The controls the button's menu shows.</summary>
        public List<Control> DropDownControls
        {
            get { return dropDownControls; }
        }

        public bool ButtonPressed
        {
            get { return buttonPressed; }
            set { buttonPressed = value; Invalidate(); }
        }

        /// <summary>Opens the menu towards the left (the button sits at the right edge).</summary>
        public void SetWindowRulers(bool rightJustified)
        {
            rightToLeftMenu = rightJustified;
        }

        protected override void OnClick(EventArgs e)
        {
            if (AlwaysCheckState)
                ButtonPressed = !ButtonPressed;
            List<Control> menu = new List<Control>(dropDownControls);
            if (MenuComboBox != null)
                menu.Add(MenuComboBox);
            if (menu.Count > 0) {
                ToolStripDropDown dropDown = new ToolStripDropDown();
                foreach (Control control in menu)
                    dropDown.Items.Add(new ToolStripControlHost(control));
                Point at = MenuAlignment == MenuAlignment.Right ? new Point(Width, 0)
                    : new Point(rightToLeftMenu ? Width - dropDown.Width : 0, Height);
                dropDown.Show(this, at);
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (buttonPressed)
                ControlPaint.DrawBorder3D(pevent.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
            if (ShowExpandCue || MenuImage != null) {
                Rectangle cue = new Rectangle(Width - 12, (Height - 8) / 2, 8, 8);
                if (MenuImage != null)
                    pevent.Graphics.DrawImage(MenuImage, cue);
                else
                    ControlPaint.DrawComboButton(pevent.Graphics, cue, ButtonState.Flat);
            }
        }
    }

    /// <summary>An error provider that does not blink.</summary>
    public class ErrorProviderFixed : ErrorProvider
    {
        public ErrorProviderFixed()
        {
            BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public ErrorProviderFixed(IContainer container) : base(container)
        {
            BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public ErrorProviderFixed(ContainerControl parentControl, Icon icon) : base(parentControl)
        {
            BlinkStyle = ErrorBlinkStyle.NeverBlink;
            Icon = icon;
        }

        private readonly System.Collections.Generic.HashSet<Control> controlsInError = new System.Collections.Generic.HashSet<Control>();

        /// <summary>How many controls show an error set by SetErrorWithCount.</summary>
        public int ErrorCount
        {
            get { return controlsInError.Count; }
        }

        /// <summary>Sets or clears (empty text) the control's error and counts the controls in error.</summary>
        public void SetErrorWithCount(Control control, string value)
        {
            SetError(control, value);
            if (string.IsNullOrEmpty(value))
                controlsInError.Remove(control);
            else
                controlsInError.Add(control);
        }
    }

    /// <summary>The drawing settings a panel paints with.</summary>
    public class GraphicsPainter
    {
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;

        public void Prepare(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode;
        }
    }
}

namespace ElteLix.Administrator
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>Helpers on controls and rectangles used by the animations, the wait cursor and the diagram.</summary>
    public static class ControlExtensions
    {
        private static readonly ConditionalWeakTable<Control, Cursor> storedCursors = new ConditionalWeakTable<Control, Cursor>();

        /// <summary>The size of the control, or of the other control when one is given.</summary>
        public static Size GetWorldControlSize(this Control control, Control other)
        {
            return (other ?? control).Size;
        }

        /// <summary>Shows or hides the control, or the other control when one is given.</summary>
        public static void SetVisible(this Control control, Control other, bool visible)
        {
            (other ?? control).Visible = visible;
        }

        /// <summary>Remembers the control's cursor and shows another.</summary>
        public static void StoreCurrentCursor(this Control control, Cursor cursor)
        {
            storedCursors.Remove(control);
            storedCursors.Add(control, control.Cursor);
            control.Cursor = cursor;
        }

        /// <summary>Shows the cursor remembered by StoreCurrentCursor.</summary>
        public static void RestoreCurrentCursor(this Control control)
        {
            Cursor cursor;
            if (storedCursors.TryGetValue(control, out cursor)) {
                control.Cursor = cursor;
                storedCursors.Remove(control);
            }
        }

        public static Point Center(this Rectangle rectangle)
        {
            return new Point(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
        }
    }
}

namespace ElteLix.Administrator.Controls.Wizard
{
    /// <summary>The wizard pages' error provider (a non-blinking one).</summary>
    public class ErrorProviderFixed : ElteLix.Administrator.Controls.ErrorProviderFixed
    {
        public ErrorProviderFixed(System.Windows.Forms.ContainerControl parentControl, System.Drawing.Icon icon)
            : base(parentControl, icon)
        {
        }
    }
}
