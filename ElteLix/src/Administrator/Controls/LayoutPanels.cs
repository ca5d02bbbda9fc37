using System;
using System.Linq;
using System.Collections.Specialized;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ElteLix.Administrator.Controls
{
    /// <summary>A panel that stacks its children from top to bottom, each as wide as the panel.</summary>
    public class VerticalLayoutPanel : Panel
    {
        /// <summary>Whether the panel fits its size to its children.</summary>
        public bool AutoFit
        {
            get { return AutoSize; }
            set { AutoSize = value; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int top = Padding.Top - (AutoScroll ? -AutoScrollPosition.Y : 0);
            for (int i = 0; i < Controls.Count; i++) {
                Control control = Controls[i];
                if (!control.Visible || control.Dock != DockStyle.None)
                    continue;
                control.SetBounds(Padding.Left, top + control.Margin.Top,
                    Math.Max(0, ClientSize.Width - Padding.Horizontal - control.Margin.Horizontal), control.Height);
                top = control.Bottom + control.Margin.Bottom;
            }
        }

        /// <summary>Expands (or collapses) a panel and brings it into view.</summary>
        protected void FlashPanel(VerticalCollapsablePanel panel, bool expand)
        {
            panel.Collapsed = !expand;
            panel.ShowContent();
            ScrollControlIntoView(panel);
            PerformLayout();
        }
    }

    /// <summary>A vertical layout panel that grows and shrinks with its children.</summary>
    public class AutoSizeVerticalLayoutPanel : VerticalLayoutPanel
    {
        public AutoSizeVerticalLayoutPanel()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>Whether the panel hides itself when it has no visible children.</summary>
        public bool AutoClose { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (AutoClose) {
                bool any = false;
                foreach (Control control in Controls)
                    any |= control.Visible;
                Visible = any;
            }
        }
    }

    /// <summary>A panel whose height follows its contents; a content panel hands its layout to its owner.</summary>
    public class PanelWithAutoHeight : Panel
    {
        public PanelWithAutoHeight()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>Whether this panel is the content of another panel.</summary>
        public bool IsContentPanel { get; set; }

        /// <summary>The panel whose content this is.</summary>
        public PanelWithAutoHeight Owner { get; set; }

        /// <summary>Stacks the children vertically; true when the height changed.</summary>
        public virtual bool LayoutVertically()
        {
            int height = Height;
            int top = Padding.Top;
            foreach (Control control in Controls) {
                if (!control.Visible)
                    continue;
                control.Top = top;
                top = control.Bottom;
            }
            Height = top + Padding.Bottom;
            return Height != height;
        }
    }

    /// <summary>A titled panel whose content can be collapsed to its caption.</summary>
    public class VerticalCollapsablePanel : PanelWithAutoHeight
    {
        private readonly Label caption = new Label();
        private bool collapsed;

        public VerticalCollapsablePanel()
        {
            caption.Dock = DockStyle.Top;
            caption.Height = 22;
            caption.Font = new Font(Font, FontStyle.Bold);
            caption.Click += (o, e) => { if (CaptionClicked != null) CaptionClicked(this, EventArgs.Empty); };
            Controls.Add(caption);
        }

        public event EventHandler CaptionClicked;

        public string Caption
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }

        public bool Collapsed
        {
            get { return collapsed; }
            set { collapsed = value; }
        }

        /// <summary>Hides the content when collapsed; the caption stays.</summary>
        public void HideContent()
        {
            SetContentVisible(!collapsed);
        }

        /// <summary>Shows the content unless collapsed.</summary>
        public void ShowContent()
        {
            SetContentVisible(!collapsed);
        }

        private void SetContentVisible(bool visible)
        {
            foreach (Control control in Controls) {
                if (control != caption)
                    control.Visible = visible;
            }
        }
    }

    /// <summary>
    /// A titled panel of the servers view that expands and collapses its content. The title is drawn
    /// in the panel's top padding, so the panel's controls are its content alone.
    /// </summary>
    public class ExpandablePanel : PanelWithAutoHeight
    {
        private const int HeaderHeight = 24;
        private bool expanded = true;
        private string title;

        public ExpandablePanel(string title, bool collapsed)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Padding = new Padding(0, HeaderHeight, 0, 0);
            this.title = title;
            if (collapsed)
                Collapse();
        }

        public string Title
        {
            get { return title; }
            set { title = value; Invalidate(); }
        }

        public bool AutoFit
        {
            get { return AutoSize; }
            set { AutoSize = value; }
        }

        public bool Expanded
        {
            get { return expanded; }
        }

        public void Expand()
        {
            SetExpanded(true);
        }

        public void Collapse()
        {
            SetExpanded(false);
        }

        private void SetExpanded(bool value)
        {
            expanded = value;
            foreach (Control control in Controls)
                control.Visible = value;
            if (!value && !AutoSize)
                Height = HeaderHeight;
            PerformLayout();
            Invalidate();
        }

        /// <summary>Expanded, the panel is as tall as its title and content (one that auto-sizes leaves that to WinForms).</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (!expanded || AutoSize || Controls.Count == 0)
                return;
            int bottom = HeaderHeight;
            foreach (Control control in Controls)
            {
                if (control.Visible)
                    bottom = Math.Max(bottom, control.Bottom - AutoScrollPosition.Y + Padding.Bottom);
            }
            if (Height != bottom)
                Height = bottom;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle header = new Rectangle(0, 0, Width, HeaderHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, header);
            ControlPaint.DrawScrollButton(e.Graphics, new Rectangle(4, 6, 12, 12),
                expanded ? ScrollButton.Down : ScrollButton.Right, ButtonState.Flat);
            TextRenderer.DrawText(e.Graphics, title, new Font(Font, FontStyle.Bold),
                new Rectangle(20, 0, Width - 20, HeaderHeight), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < HeaderHeight)
                SetExpanded(!expanded);
        }
    }

    /// <summary>A panel that centres a single control.</summary>
    public class AlignmentPanel : Panel
    {
        private Control control;

        /// <summary>The control the panel centres.</summary>
        public Control Control
        {
            get { return control; }
            set {
                if (control != null)
                    Controls.Remove(control);
                control = value;
                if (control != null) {
                    Controls.Add(control);
                    PerformLayout();
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (control != null)
                control.Location = new Point(Math.Max(0, (Width - control.Width) / 2), Math.Max(0, (Height - control.Height) / 2));
        }
    }

    /// <summary>Conversions between panel states and their saved text.</summary>
    public static class FormUtilities
    {
        public static string SqlBoolToCheckedString(bool value)
        {
            return value ? "1" : "0";
        }

        public static bool CheckedStringToBool(string value)
        {
            return value == "1";
        }

        /// <summary>"name=value|name=value|"</summary>
        public static string NameValueCollectionAsString(NameValueCollection values)
        {
            StringBuilder text = new StringBuilder();
            foreach (string name in values.AllKeys)
                text.Append(name).Append('=').Append(values[name]).Append('|');
            return text.ToString();
        }

        public static NameValueCollection NameValueAsCollection(string text)
        {
            NameValueCollection values = new NameValueCollection();
            foreach (string entry in (text ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)) {
                int index = entry.IndexOf('=');
                if (index > 0)
                    values[entry.Substring(0, index)] = entry.Substring(index + 1);
            }
            return values;
        }

        /// <summary>The outermost control that holds the control.</summary>
        public static Control TopMostControl(Control control)
        {
            while (control != null && control.Parent != null)
                control = control.Parent;
            return control;
        }
    }

    /// <summary>Saves and loads window states under the console's registry root.</summary>
    public static class FormMdiMain
    {
        public static void SaveFormState(string registryKey, string valueName, string state)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
                key.SetValue(valueName, state);
        }

        public static string LoadFormState(string registryKey, string valueName, string defaultState)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey, false)) {
                return (key == null) ? defaultState : Convert.ToString(key.GetValue(valueName, defaultState));
            }
        }
    }
}

namespace ElteLix.Administrator.Controls
{
    internal partial class VerticalCollapsablePanelGroup
    {
        /// <summary>The panels of the group.</summary>
        public Control.ControlCollection CollapsablePanels
        {
            get { return Controls; }
        }

        private bool isTitleVisible;

        /// <summary>
        /// Whether the panels show their titles: each panel (a title label and its content) is then stacked below the
        /// one before, its content below its title, and the group scrolls when they do not fit.
        /// </summary>
        public bool IsTitleVisible
        {
            get { return isTitleVisible; }
            set
            {
                isTitleVisible = value;
                AutoScroll = value;
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (isTitleVisible) {
                foreach (Control panel in Controls) {
                    Label title = panel.Controls.OfType<Label>().FirstOrDefault();
                    Control content = panel.Controls.Cast<Control>().FirstOrDefault(c => c != title);
                    if (title == null || content == null)
                        continue;
                    panel.Dock = DockStyle.None;
                    panel.Padding = new Padding(0, title.Bottom + 3, 0, 0);
                    panel.Height = panel.Padding.Top + content.Height;
                }
            }
            base.OnLayout(levent);
        }
    }
}
