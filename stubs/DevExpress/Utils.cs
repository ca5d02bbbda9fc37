// Stand-in for the DevExpress control library (DevExpress.Utils, .Menu, .Win, LookAndFeel):
// appearances, format info, tool tips, image lists and menus, written on WinForms from the console's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
    /// <summary>An alignment given either as HorzAlignment or as StringAlignment.</summary>
    public struct AlignmentValue
    {
        private readonly StringAlignment value;
        public AlignmentValue(StringAlignment value) { this.value = value; }
        public static implicit operator AlignmentValue(StringAlignment a) { return new AlignmentValue(a); }
        public static implicit operator AlignmentValue(HorzAlignment a) { return new AlignmentValue(a == HorzAlignment.Center ? StringAlignment.Center : a == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near); }
        public static implicit operator StringAlignment(AlignmentValue a) { return a.value; }
        public override string ToString() { return value.ToString(); }
    }

    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight }

    /// <summary>Which of an appearance's values are meant to apply.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseImage { get; set; }
        public void Assign(AppearanceOptions o)
        {
            UseBackColor = o.UseBackColor; UseForeColor = o.UseForeColor; UseFont = o.UseFont;
            UseTextOptions = o.UseTextOptions; UseBorderColor = o.UseBorderColor; UseImage = o.UseImage;
        }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
        public void Assign(TextOptions o) { HAlignment = o.HAlignment; VAlignment = o.VAlignment; Trimming = o.Trimming; WordWrap = o.WordWrap; }
    }

    /// <summary>Colours, font and text layout of one painted element.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceObject : IDisposable
    {
        private Color backColor = Color.Empty, backColor2 = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
        private Font font;
        private Image image;
        private FontStyle fontStyleDelta;
        public AppearanceObject() { Options = new AppearanceOptions(); TextOptions = new TextOptions(); }
        public event EventHandler Changed;
        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Options.UseBorderColor = true; OnChanged(); } }
        public Font Font { get { return font ?? Control.DefaultFont; } set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Image Image { get { return image; } set { image = value; Options.UseImage = value != null; OnChanged(); } }
        /// <summary>The styles added to the font's own.</summary>
        public FontStyle FontStyleDelta { get { return fontStyleDelta; } set { fontStyleDelta = value; Font = new Font(Font, Font.Style | value); } }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public void Assign(AppearanceObject source)
        {
            if (source == null) return;
            backColor = source.backColor; backColor2 = source.backColor2; foreColor = source.foreColor;
            borderColor = source.borderColor; font = source.font; image = source.image;
            Options.Assign(source.Options); TextOptions.Assign(source.TextOptions); OnChanged();
        }
        public void Reset() { Assign(new AppearanceObject()); }
        public Color GetForeColor() { return foreColor.IsEmpty ? SystemColors.ControlText : foreColor; }
        public Color GetBackColor() { return backColor.IsEmpty ? SystemColors.Window : backColor; }
        public Font GetFont() { return Font; }
        public void DrawImage(Drawing.GraphicsCache cache, Image image, Rectangle bounds) { DrawImage(cache, image, bounds, true); }
        public void DrawImage(Drawing.GraphicsCache cache, Image image, Rectangle bounds, bool enabled)
        {
            if (image == null || bounds.IsEmpty) return;
            if (enabled) cache.Graphics.DrawImage(image, bounds);
            else ControlPaint.DrawImageDisabled(cache.Graphics, image, bounds.X, bounds.Y, Color.Transparent);
        }
        public void Dispose() { }
        protected void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        public StringFormat GetStringFormat()
        {
            StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
            f.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            f.LineAlignment = TextOptions.VAlignment == VertAlignment.Top ? StringAlignment.Near : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            f.Trimming = TextOptions.Trimming == Trimming.EllipsisWord ? StringTrimming.EllipsisWord : StringTrimming.EllipsisCharacter;
            return f;
        }
        public void DrawBackground(Drawing.GraphicsCache cache, Rectangle bounds) { DrawBackground(cache.Graphics, cache, bounds); }
        public void DrawBackground(Graphics g, Drawing.GraphicsCache cache, Rectangle bounds)
        {
            if (backColor.IsEmpty || backColor.A == 0) return;
            using (Brush b = new SolidBrush(backColor)) g.FillRectangle(b, bounds);
        }
        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            using (Brush b = new SolidBrush(foreColor.IsEmpty ? SystemColors.ControlText : foreColor))
            using (StringFormat f = GetStringFormat())
                cache.Graphics.DrawString(text ?? "", Font, b, bounds, f);
        }
        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds, StringFormat format)
        {
            using (Brush b = new SolidBrush(foreColor.IsEmpty ? SystemColors.ControlText : foreColor))
                cache.Graphics.DrawString(text ?? "", Font, b, bounds, format);
        }
    }

    /// <summary>Formats a value for display: numeric or date format strings, or an IFormatProvider.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        private string formatString = "";
        public FormatInfo() { }
        public event EventHandler Changed;
        public virtual FormatType FormatType { get; set; }
        public virtual string FormatString { get { return formatString; } set { formatString = value ?? ""; if (Changed != null) Changed(this, EventArgs.Empty); } }
        public IFormatProvider Format { get; set; }
        public bool IsEmpty { get { return FormatType == FormatType.None && string.IsNullOrEmpty(formatString) && Format == null; } }
        public void Assign(FormatInfo info) { if (info == null) return; FormatType = info.FormatType; formatString = info.formatString; Format = info.Format; }
        public void Reset() { FormatType = FormatType.None; formatString = ""; Format = null; }
        public virtual string GetDisplayText(object val)
        {
            if (val == null || val is DBNull) return "";
            string fs = formatString;
            if (Format != null)
            {
                ICustomFormatter cf = Format.GetFormat(typeof(ICustomFormatter)) as ICustomFormatter;
                // As string.Format does, a formatter that gives no text leaves the value to format itself.
                string custom = cf != null ? cf.Format(fs, val, Format) : null;
                if (custom != null) return custom;
            }
            if (string.IsNullOrEmpty(fs) || FormatType == FormatType.None) return Convert.ToString(val);
            try { return fs.Contains("{") ? string.Format(fs, val) : (val is IFormattable ? ((IFormattable)val).ToString(fs, null) : val.ToString()); }
            catch (FormatException) { return Convert.ToString(val); }
        }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
        }
    }

    /// <summary>A list of images indexed by position, as ImageList holds them.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageCollectionImages images = new ImageCollectionImages();
        public ImageCollection() { }
        public ImageCollection(IContainer container) { if (container != null) container.Add(this); }
        public Size ImageSize { get { return images.ImageSize; } set { images.ImageSize = value; } }
        public ImageCollectionStreamer ImageStream { get; set; }
        public ImageCollectionImages Images { get { return images; } }
        public void AddImage(Image image) { images.Add(image); }
        public void AddImage(Image image, string name) { images.Add(image); }
        public void Clear() { images.Clear(); }
        public Image this[int index] { get { return index >= 0 && index < images.Count ? images[index] : null; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The images of an ImageCollection, each with an optional key name.</summary>
    public class ImageCollectionImages : List<Image>
    {
        private readonly Dictionary<int, string> keys = new Dictionary<int, string>();
        internal Size ImageSize = new Size(16, 16);
        /// <summary>Names the image at the index; one that no image stream (a designer's binary resource) holds is a blank placeholder.</summary>
        public void SetKeyName(int index, string name)
        {
            while (Count <= index) Add(new Bitmap(ImageSize.Width, ImageSize.Height));
            keys[index] = name;
        }
    }

    public class ImageCollectionStreamer { public ImageCollectionStreamer(ImageCollection owner) { } }

    public class LayoutUpgadeEventArgs : EventArgs
    {
        public LayoutUpgadeEventArgs(string previousVersion) { PreviousVersion = previousVersion; }
        public string PreviousVersion { get; private set; }
    }
    public delegate void LayoutUpgadeEventHandler(object sender, LayoutUpgadeEventArgs e);

    /// <summary>What a tool tip shows for an object under the mouse.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public ToolTipIconType IconType { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point position)
        { SelectedControl = control; SelectedObject = selectedObject; Info = info; ControlMousePosition = position; }
        public Control SelectedControl { get; private set; }
        public object SelectedObject { get; set; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; private set; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Shows tool tips for controls: fixed texts set per control, or texts asked for on mouse move.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip tip = new ToolTip();
        private readonly Dictionary<Control, string> texts = new Dictionary<Control, string>();
        private readonly HashSet<Control> hooked = new HashSet<Control>();
        private object lastObject;
        public ToolTipController() { }
        public ToolTipController(IContainer container) { if (container != null) container.Add(this); }
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public bool AllowHtmlText { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public bool Active { get { return tip.Active; } set { tip.Active = value; } }
        public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }
        public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value; } }
        public ToolTipIconType IconType { get; set; }
        public void SetToolTip(Control control, string text) { texts[control] = text; tip.SetToolTip(control, text); }
        public string GetToolTip(Control control) { string s; return texts.TryGetValue(control, out s) ? s : null; }
        public void SetToolTipIconType(Control control, ToolTipIconType type) { IconType = type; tip.ToolTipIcon = type == ToolTipIconType.Information ? ToolTipIcon.Info : type == ToolTipIconType.Warning ? ToolTipIcon.Warning : type == ToolTipIconType.Error ? ToolTipIcon.Error : ToolTipIcon.None; }
        public void HideHint() { foreach (Control c in hooked) tip.Hide(c); lastObject = null; }
        /// <summary>Called by controls that carry this controller: asks the handler what lies under the mouse.</summary>
        public void Attach(Control control)
        {
            if (control == null || !hooked.Add(control)) return;
            control.MouseMove += (s, e) => OnMouseMove(control, e.Location);
            control.MouseLeave += (s, e) => { tip.Hide(control); lastObject = null; };
        }
        private void OnMouseMove(Control control, Point p)
        {
            if (GetActiveObjectInfo == null) return;
            ToolTipControllerGetActiveObjectInfoEventArgs e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, p);
            GetActiveObjectInfo(this, e);
            if (e.Info == null || string.IsNullOrEmpty(e.Info.Text)) { if (lastObject != null) tip.Hide(control); lastObject = null; return; }
            if (Equals(e.Info.Object, lastObject)) return;
            lastObject = e.Info.Object;
            tip.ToolTipTitle = e.Info.Title ?? "";
            tip.Show(e.Info.Text, control, p.X + 12, p.Y + 18, tip.AutoPopDelay);
        }
        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Holds the Graphics that a custom-draw handler paints with.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics) { Graphics = graphics; }
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; private set; }
        public Brush GetSolidBrush(Color color) { return new SolidBrush(color); }
        public Pen GetPen(Color color) { return new Pen(color); }
        public void FillRectangle(Brush brush, Rectangle r) { Graphics.FillRectangle(brush, r); }
        public void FillRectangle(Color color, Rectangle r) { using (Brush b = new SolidBrush(color)) Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Pen pen, Rectangle r) { Graphics.DrawRectangle(pen, r); }
        public void DrawImage(Image image, Rectangle r) { Graphics.DrawImage(image, r); }
        public void DrawImage(Image image, Point p) { Graphics.DrawImage(image, p); }
        public void DrawString(string s, Font font, Brush brush, Rectangle r, StringFormat format) { Graphics.DrawString(s, font, brush, r, format); }
        public void Dispose() { }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>One item of a pop-up menu.</summary>
    public class DXMenuItem
    {
        private bool enabled = true, visible = true;
        public DXMenuItem() : this("") { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public event EventHandler Click;
        public string Caption { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; } }
        public bool Visible { get { return visible; } set { visible = value; } }
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public object Id { get; set; }
        public Image Image { get; set; }
        public DXMenuItemCollection Collection { get; internal set; }
        public virtual bool IsSeparator { get { return Caption == "-"; } }
        public void GenerateClickEvent() { OnClick(); }
        protected internal virtual void OnClick() { if (Click != null) Click(this, EventArgs.Empty); }
        internal virtual ToolStripItem CreateToolStripItem()
        {
            if (IsSeparator) return new ToolStripSeparator();
            ToolStripMenuItem t = new ToolStripMenuItem(Caption, Image, (s, e) => OnClick());
            t.Checked = Checked; t.Enabled = Enabled; t.Visible = Visible;
            return t;
        }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }
        protected internal override void OnClick() { Checked = !Checked; base.OnClick(); }
    }

    public class CheckMenuItem : DXMenuCheckItem
    {
        public CheckMenuItem() { }
        public CheckMenuItem(string caption, bool check) : base(caption, check) { }
    }

    public class DXMenuItemCollection : List<DXMenuItem>
    {
        private readonly DXSubMenuItem owner;
        public DXMenuItemCollection(DXSubMenuItem owner) { this.owner = owner; }
        public new int Add(DXMenuItem item) { item.Collection = this; base.Add(item); return Count - 1; }
        public new void Insert(int index, DXMenuItem item) { item.Collection = this; base.Insert(index, item); }
        public DXMenuItem this[string caption] { get { return Find(i => i.Caption == caption); } }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() : this("") { }
        public DXSubMenuItem(string caption) : base(caption) { Items = new DXMenuItemCollection(this); }
        public DXMenuItemCollection Items { get; private set; }
        public event EventHandler BeforePopup;
        protected internal void RaiseBeforePopup() { if (BeforePopup != null) BeforePopup(this, EventArgs.Empty); }
        internal override ToolStripItem CreateToolStripItem()
        {
            ToolStripMenuItem t = (ToolStripMenuItem)base.CreateToolStripItem();
            foreach (DXMenuItem i in Items) t.DropDownItems.Add(i.CreateToolStripItem());
            return t;
        }
    }

    /// <summary>A pop-up menu shown as a ContextMenuStrip.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public void ShowPopup(Control control, Point pos)
        {
            RaiseBeforePopup();
            ContextMenuStrip strip = BuildStrip();
            strip.Closed += (s, e) => control.BeginInvoke((MethodInvoker)strip.Dispose);
            strip.Show(control, pos);
        }
        internal ContextMenuStrip BuildStrip()
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem i in Items)
            {
                if (i.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(i.CreateToolStripItem());
            }
            return strip;
        }
    }
}

namespace DevExpress.Utils.Win
{
    public interface IPopupControl
    {
        Control PopupWindow { get; }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>The paint style a control is drawn in (a flat WinForms look here).</summary>
    public class UserLookAndFeel
    {
        public static readonly UserLookAndFeel Default = new UserLookAndFeel();
        public UserLookAndFeel() { UseDefaultLookAndFeel = true; }
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
        public bool UseWindowsXPTheme { get; set; }
        public string SkinName { get; set; }
        public void SetSkinStyle(string skinName) { SkinName = skinName; Style = LookAndFeelStyle.Skin; }
        public void SetFlatStyle() { Style = LookAndFeelStyle.Flat; }
        public void Assign(UserLookAndFeel source) { if (source == null) return; Style = source.Style; UseDefaultLookAndFeel = source.UseDefaultLookAndFeel; SkinName = source.SkinName; }
    }
}
