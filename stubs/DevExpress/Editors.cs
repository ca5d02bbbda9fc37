// Stand-in for the DevExpress control library (DevExpress.XtraEditors): text, button, combo, date, time,
// checked-combo, pop-up container and look-up editors, checked list box, labels, panels, buttons and
// message boxes, built on WinForms controls from the console's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum NavigatorButtonsTextLocation { None, Begin, Center, End }

    /// <summary>Property grid categories of editor properties.</summary>
    public static class CategoryName
    {
        public const string Appearance = "Appearance", Behavior = "Behavior", Data = "Data", Format = "Format", Layout = "Layout", Properties = "Properties", Events = "Events";
    }

    /// <summary>A drop-down list that shows only the items containing a typed text, with a note (Ruler) above them.</summary>
    public class PopupSearchControlControlForm : Form
    {
        private readonly Label ruler = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        public PopupSearchControlControlForm() { Controls.Add(list); Controls.Add(ruler); FormBorderStyle = FormBorderStyle.SizableToolWindow; ShowInTaskbar = false; }
        public string Ruler { get { return ruler.Text; } set { ruler.Text = value; } }
        public ListBox List { get { return list; } }
        public void Search(IList items, string text)
        {
            list.BeginUpdate();
            list.Items.Clear();
            if (items != null) foreach (object o in items) { string s = Convert.ToString(o); if (string.IsNullOrEmpty(text) || s.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0 || text == ruler.Text) list.Items.Add(o); }
            list.EndUpdate();
        }
    }

    /// <summary>Base of every editor: an edit value, its settings (Properties) and the change events.</summary>
    public class BaseEdit : Control, ISupportInitialize
    {
        private static readonly Dictionary<string, Type> builtIn = new Dictionary<string, Type>
        {
            { "TextEdit", typeof(RepositoryItemTextEdit) }, { "ButtonEdit", typeof(RepositoryItemButtonEdit) },
            { "ComboBoxEdit", typeof(RepositoryItemComboBox) }, { "DateEdit", typeof(RepositoryItemDateEdit) },
            { "TimeEdit", typeof(RepositoryItemTimeEdit) }, { "CheckedComboBoxEdit", typeof(RepositoryItemCheckedComboBoxEdit) },
            { "PopupContainerEdit", typeof(RepositoryItemPopupContainerEdit) }, { "LookUpEdit", typeof(RepositoryItemLookUpEdit) },
        };
        private readonly RepositoryItem properties;
        private object editValue;
        private bool inChange;

        public BaseEdit()
        {
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[EditorTypeName];
            Type t = info != null ? info.PropertiesType : null;
            if (t == null)
                for (Type k = GetType(); k != null && t == null; k = k.BaseType)
                    builtIn.TryGetValue(k.Name, out t);
            properties = (RepositoryItem)Activator.CreateInstance(t ?? typeof(RepositoryItemTextEdit));
            properties.OwnerEdit = this;
            properties.PropertiesChanged += (s, e) => OnPropertiesChanged();
            Size = new Size(100, 20);
            InitializeDefaultProperties();
        }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        public virtual string EditorTypeName { get { return GetType().Name; } }
        public RepositoryItem Properties { get { return properties; } }
        public virtual BorderStyles BorderStyle { get { return properties.BorderStyle; } set { properties.BorderStyle = value; } }
        public StyleController StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
        public bool IsModified { get; set; }
        public virtual object OldEditValue { get; private set; }

        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(value, editValue) || inChange) return;
                ChangingEventArgs e = new ChangingEventArgs(editValue, value);
                OnEditValueChanging(e);
                if (e.Cancel) { UpdateDisplay(); return; }
                inChange = true;
                try
                {
                    OldEditValue = editValue;
                    editValue = e.NewValue;
                    IsModified = true;
                    UpdateDisplay();
                }
                finally { inChange = false; }
                OnEditValueChanged();
            }
        }

        public override string Text
        {
            get { return properties.GetDisplayText(EditValue); }
            set { EditValue = properties.Parse(value); }
        }

        protected virtual void InitializeDefaultProperties() { }
        protected virtual void OnPropertiesChanged() { UpdateDisplay(); }
        protected virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            if (EditValueChanging != null) EditValueChanging(this, e);
            if (!e.Cancel) properties.RaiseEditValueChanging(this, e);
        }
        protected virtual void OnEditValueChanged()
        {
            properties.RaiseEditValueChanged(this);
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            OnTextChanged(EventArgs.Empty);
        }
        /// <summary>Shows the current value in the editor's inner control.</summary>
        protected virtual void UpdateDisplay() { Invalidate(); }
        protected override void OnValidating(CancelEventArgs e) { properties.RaiseValidating(this, e); base.OnValidating(e); }
        public void BeginInit() { properties.BeginInit(); }
        public void EndInit() { properties.EndInit(); UpdateDisplay(); }
        public virtual void Reset() { EditValue = null; }
        public bool DoValidate() { CancelEventArgs e = new CancelEventArgs(); OnValidating(e); return !e.Cancel; }
        public virtual void SelectAll() { }
        internal void Hook(Control inner)
        {
            inner.KeyDown += (s, e) => { properties.RaiseKeyDown(this, e); if (!e.Handled) OnKeyDown(e); };
            inner.KeyUp += (s, e) => { properties.RaiseKeyUp(this, e); if (!e.Handled) OnKeyUp(e); };
            inner.KeyPress += (s, e) => { properties.RaiseKeyPress(this, e); if (!e.Handled) OnKeyPress(e); };
            inner.Click += (s, e) => { properties.RaiseClick(this); OnClick(e); };
            inner.MouseDown += (s, e) => OnMouseDown(e);
            inner.MouseUp += (s, e) => OnMouseUp(e);
            inner.MouseMove += (s, e) => OnMouseMove(e);
            inner.GotFocus += (s, e) => OnGotFocus(e);
        }
    }

    /// <summary>A single-line text editor over a TextBox.</summary>
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBox();
        private bool showing;
        public TextEdit()
        {
            Box.Dock = DockStyle.Fill;
            Controls.Add(Box);
            Hook(Box);
            Box.TextChanged += (s, e) => { if (!showing && !Properties.ReadOnly) EditValue = Properties.Parse(Box.Text); };
            Box.Leave += (s, e) => UpdateDisplay();
            Height = Box.PreferredHeight;
        }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        public override string Text { get { return Box.Text; } set { Box.Text = value; } }
        public override void SelectAll() { Box.SelectAll(); }
        public int SelectionStart { get { return Box.SelectionStart; } set { Box.SelectionStart = value; } }
        public int SelectionLength { get { return Box.SelectionLength; } set { Box.SelectionLength = value; } }
        public string SelectedText { get { return Box.SelectedText; } set { Box.SelectedText = value; } }
        protected override void UpdateDisplay()
        {
            RepositoryItemTextEdit p = Properties;
            Box.ReadOnly = p.ReadOnly || p.TextEditStyle != TextEditStyles.Standard;
            Box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            if (p.PasswordChar != '\0') Box.PasswordChar = p.PasswordChar;
            Box.UseSystemPasswordChar = p.UseSystemPasswordChar;
            Box.CharacterCasing = p.CharacterCasing;
            if (p.Appearance.Options.UseBackColor) Box.BackColor = p.Appearance.BackColor;
            if (p.Appearance.Options.UseForeColor) Box.ForeColor = p.Appearance.ForeColor;
            if (p.Appearance.Options.UseFont) Box.Font = p.Appearance.Font;
            string text = Box.Focused && !Box.ReadOnly && EditValue is string ? (string)EditValue : p.GetDisplayText(EditValue);
            if (Box.Text != text) { showing = true; try { Box.Text = text; } finally { showing = false; } }
        }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (!Box.Focused) Box.Focus(); }
    }

    /// <summary>A text editor with buttons at its right that raise ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            Properties.Buttons.CollectionChanged += (s, e) => BuildButtons();
            BuildButtons();
        }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        public event ButtonPressedEventHandler ButtonClick { add { Properties.ButtonClick += value; } remove { Properties.ButtonClick -= value; } }
        private void BuildButtons()
        {
            buttonPanel.Controls.Clear();
            buttonPanel.Visible = Properties.ShowButtons;
            foreach (EditorButton b in Properties.Buttons)
            {
                if (!b.Visible) continue;
                EditorButton eb = b;
                Button button = new Button { Text = eb.Text, Width = 22, Height = 20, Margin = Padding.Empty, FlatStyle = FlatStyle.System, Enabled = eb.Enabled, Image = eb.Image, TabStop = false };
                button.Click += (s, e) => OnButtonClick(eb);
                buttonPanel.Controls.Add(button);
            }
        }
        protected override void UpdateDisplay() { base.UpdateDisplay(); if (buttonPanel != null) buttonPanel.Visible = Properties.ShowButtons; }
        protected virtual void OnButtonClick(EditorButton button) { Properties.RaiseButtonClick(this, button); }
        public void PerformClick(EditorButton button) { OnButtonClick(button); }
    }

    /// <summary>Base of editors with a drop-down window; the window is a borderless form under the editor.</summary>
    public class PopupBaseEdit : ButtonEdit, Utils.Win.IPopupControl
    {
        private Form popupForm;
        public PopupBaseEdit() { Box.Click += (s, e) => { if (Properties.TextEditStyle != TextEditStyles.Standard && Properties.ShowDropDown == ShowDropDown.SingleClick) ShowPopup(); }; }
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Closed;
        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        public bool IsPopupOpen { get { return popupForm != null && popupForm.Visible; } }
        protected Form PopupForm { get { return popupForm; } }
        public Control PopupWindow { get { return popupForm; } }
        protected virtual bool CanShowPopup { get { return !Properties.ReadOnly && Enabled; } }
        protected override void OnButtonClick(EditorButton button)
        {
            base.OnButtonClick(button);
            if (button.Index == 0 && (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.DropDown || button.Kind == ButtonPredefines.Down))
            {
                if (IsPopupOpen) ClosePopup(); else ShowPopup();
            }
        }
        public void ShowPopup()
        {
            if (IsPopupOpen || !CanShowPopup) return;
            CancelEventArgs e = new CancelEventArgs();
            if (QueryPopUp != null) QueryPopUp(this, e);
            if (e.Cancel || !Properties.RaiseQueryPopUp(this)) return;
            DoShowPopup();
        }
        /// <summary>Creates the drop-down window, fills it and shows it under the editor.</summary>
        protected virtual void DoShowPopup()
        {
            if (popupForm == null)
            {
                popupForm = new Form { FormBorderStyle = Properties.PopupSizeable ? FormBorderStyle.SizableToolWindow : FormBorderStyle.FixedSingle, ControlBox = false, Text = "", ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, KeyPreview = true };
                popupForm.KeyDown += (s, k) => { if (k.KeyCode == Keys.Escape) ClosePopup(PopupCloseMode.Cancel); else if (k.KeyCode == Keys.Enter) ClosePopup(PopupCloseMode.Normal); };
                popupForm.Deactivate += (s, k) => { if (IsPopupOpen && Properties.CloseOnLostFocus) ClosePopup(PopupCloseMode.Immediate); };
            }
            Control content = CreatePopupContent(popupForm);
            popupForm.ClientSize = Properties.PopupFormSize.IsEmpty ? new Size(Math.Max(Width, content != null ? content.Width : 0), content != null ? content.Height : 150) : Properties.PopupFormSize;
            popupForm.Location = Parent != null ? PointToScreen(new Point(0, Height)) : Point.Empty;
            popupForm.Show(FindForm());
            OnPopup();
        }
        /// <summary>Fills the drop-down window; returns the control that sets its size.</summary>
        protected virtual Control CreatePopupContent(Form form) { return null; }
        /// <summary>The value that closing the drop-down with OK would set.</summary>
        protected virtual object GetPopupValue() { return EditValue; }
        protected virtual void OnPopup() { Properties.RaisePopup(this); if (Popup != null) Popup(this, EventArgs.Empty); }
        public void ClosePopup() { ClosePopup(PopupCloseMode.Normal); }
        public void CancelPopup() { ClosePopup(PopupCloseMode.Cancel); }
        protected virtual void ClosePopup(PopupCloseMode closeMode)
        {
            if (!IsPopupOpen) return;
            bool accept = closeMode != PopupCloseMode.Cancel;
            CloseUpEventArgs e = new CloseUpEventArgs(accept ? GetPopupValue() : EditValue, accept, closeMode);
            Properties.RaiseCloseUp(this, e);
            if (CloseUp != null) CloseUp(this, e);
            popupForm.Hide();
            if (e.AcceptValue) EditValue = e.Value;
            Properties.RaiseClosed(this);
            if (Closed != null) Closed(this, EventArgs.Empty);
        }
        protected override void Dispose(bool disposing) { if (disposing && popupForm != null) popupForm.Dispose(); base.Dispose(disposing); }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics g, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        { Graphics = g; Cache = new Utils.Drawing.GraphicsCache(g); Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = state; }
        public Graphics Graphics { get; private set; }
        public Utils.Drawing.GraphicsCache Cache { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public Rectangle Bounds { get; private set; }
        public object Item { get; private set; }
        public int Index { get; private set; }
        public DrawItemState State { get; private set; }
        public bool Handled { get; set; }
    }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>A combo box: a text part and a drop-down list of Properties.Items.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        private ListBox list;
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public Type TypeOfEditValue { get { return EditValue == null ? typeof(object) : EditValue.GetType(); } }
        public int SelectedIndex
        {
            get { return EditValue == null ? -1 : Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }
        public object SelectedItem { get { return SelectedIndex >= 0 ? EditValue : null; } set { EditValue = value; } }
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            Properties.RaiseSelectedValueChanged(this);
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            if (SelectedValueChanged != null) SelectedValueChanged(this, EventArgs.Empty);
        }
        protected override Control CreatePopupContent(Form form)
        {
            form.Controls.Clear();
            list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DrawMode = DrawMode.OwnerDrawFixed };
            foreach (object o in Properties.Items) list.Items.Add(o);
            list.SelectedIndex = SelectedIndex;
            list.DrawItem += DrawListItem;
            list.MouseClick += (s, e) => ClosePopup(PopupCloseMode.Normal);
            form.Controls.Add(list);
            list.Height = Math.Min(Math.Max(1, Properties.Items.Count), Properties.DropDownRows) * list.ItemHeight + 4;
            return list;
        }
        private void DrawListItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            object item = list.Items[e.Index];
            AppearanceObject a = new AppearanceObject();
            a.Assign(Properties.Appearance);
            if ((e.State & DrawItemState.Selected) != 0) { a.BackColor = SystemColors.Highlight; a.ForeColor = SystemColors.HighlightText; }
            ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, a, e.Bounds, item, e.Index, e.State);
            if (Properties.RaiseDrawItem(this, args)) return;
            using (Brush b = new SolidBrush(a.BackColor.IsEmpty ? SystemColors.Window : a.BackColor)) e.Graphics.FillRectangle(b, e.Bounds);
            TextRenderer.DrawText(e.Graphics, Properties.GetDisplayText(item), a.Font, e.Bounds, a.ForeColor.IsEmpty ? SystemColors.WindowText : a.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
        protected override object GetPopupValue() { return list != null && list.SelectedIndex >= 0 ? list.SelectedItem : EditValue; }
    }

    /// <summary>A date editor with a month calendar drop-down.</summary>
    public class DateEdit : PopupBaseEdit
    {
        private XtraScheduler.DateNavigator calendar;
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }
        public DateTime Value { get { return DateTime; } set { DateTime = value; } }
        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }
        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                if (value is string) { DateTime d; value = DateTime.TryParse((string)value, Properties.Mask.Culture, DateTimeStyles.None, out d) ? (object)d : null; }
                base.EditValue = value is DBNull ? null : value;
            }
        }
        protected override Control CreatePopupContent(Form form)
        {
            form.Controls.Clear();
            calendar = new XtraScheduler.DateNavigator { Location = Point.Empty, Size = new Size(Math.Max(Width, 220), 180) };
            calendar.SelectionStart = EditValue is DateTime ? (DateTime)EditValue : DateTime.Today;
            calendar.EditDateModified += (s, e) => { if (calendar.SelectionStart >= Properties.MinValue.Date && calendar.SelectionStart <= Properties.MaxValue) ClosePopup(PopupCloseMode.Normal); };
            form.Controls.Add(calendar);
            if (Properties.ShowClear)
            {
                Button clear = new Button { Text = "Clear", Top = calendar.Height, Width = calendar.Width };
                clear.Click += (s, e) => { ClosePopup(PopupCloseMode.Cancel); EditValue = null; };
                form.Controls.Add(clear);
                return new Control { Width = calendar.Width, Height = calendar.Height + clear.Height };
            }
            return calendar;
        }
        protected override object GetPopupValue()
        {
            if (calendar == null) return EditValue;
            DateTime d = calendar.SelectionStart.Date;
            return EditValue is DateTime ? d.Add(((DateTime)EditValue).TimeOfDay) : d;
        }
    }

    /// <summary>A time editor over an up-down DateTimePicker.</summary>
    public class TimeEdit : BaseEdit
    {
        private readonly DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, Dock = DockStyle.Fill };
        private bool showing;
        public TimeEdit()
        {
            Controls.Add(picker);
            Hook(picker);
            picker.ValueChanged += (s, e) => { if (!showing) EditValue = picker.Value; };
            Height = picker.PreferredHeight;
        }
        public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }
        public DateTime Time { get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; } set { EditValue = value; } }
        protected override void UpdateDisplay()
        {
            picker.Enabled = !Properties.ReadOnly;
            string f = !string.IsNullOrEmpty(Properties.EditFormat.FormatString) ? Properties.EditFormat.FormatString : Properties.DisplayFormat.FormatString;
            if (!string.IsNullOrEmpty(f) && f.Length > 1) { picker.Format = DateTimePickerFormat.Custom; picker.CustomFormat = f; }
            DateTime v = EditValue is DateTime ? (DateTime)EditValue : EditValue is TimeSpan ? DateTime.Today.Add((TimeSpan)EditValue) : DateTime.Today;
            if (v < DateTimePicker.MinimumDateTime) v = DateTimePicker.MinimumDateTime.Date.Add(v.TimeOfDay);
            showing = true; try { picker.Value = v; } finally { showing = false; }
        }
    }

    /// <summary>A drop-down of checked items; the edit value is the checked values joined by the separator.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        private CheckedListBoxControl popupList;
        public CheckedComboBoxEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }
        public new RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; } }
        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                base.EditValue = value;
                string[] parts = Convert.ToString(value).Split(Properties.SeparatorChar).Select(s => s.Trim()).ToArray();
                foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = parts.Contains(Convert.ToString(i.Value)) ? CheckState.Checked : CheckState.Unchecked;
            }
        }
        /// <summary>Makes the edit value from the items' check states.</summary>
        public void RefreshEditValue() { EditValue = Properties.GetCheckedValuesText(); }
        public void SetEditValue(object value) { EditValue = value; }
        public void CheckAll() { foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = CheckState.Checked; RefreshEditValue(); }
        public void UnCheckAll() { foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = CheckState.Unchecked; RefreshEditValue(); }
        protected override Control CreatePopupContent(Form form)
        {
            form.Controls.Clear();
            Properties.FillFromDataSource();
            popupList = new CheckedListBoxControl { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (CheckedListBoxItem i in Properties.Items) popupList.Items.Add(new CheckedListBoxItem(i.Value, i.Description, i.CheckState, i.Enabled));
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            Button ok = new Button { Text = "OK", Width = 70, Top = 3, Left = 3 };
            Button cancel = new Button { Text = "Cancel", Width = 70, Top = 3, Left = 76 };
            ok.Click += (s, e) => ClosePopup(PopupCloseMode.Normal);
            cancel.Click += (s, e) => ClosePopup(PopupCloseMode.Cancel);
            bottom.Controls.Add(ok); bottom.Controls.Add(cancel);
            form.Controls.Add(popupList); form.Controls.Add(bottom);
            return new Control { Width = Math.Max(Width, 160), Height = Math.Min(Math.Max(1, Properties.Items.Count), Properties.DropDownRows) * 18 + 40 };
        }
        protected override object GetPopupValue()
        {
            if (popupList == null) return EditValue;
            for (int i = 0; i < popupList.Items.Count && i < Properties.Items.Count; i++) Properties.Items[i].CheckState = popupList.Items[i].CheckState;
            return Properties.GetCheckedValuesText();
        }
        protected override void ClosePopup(PopupCloseMode closeMode) { base.ClosePopup(closeMode); }
        protected override void DoShowPopup() { base.DoShowPopup(); }
    }

    /// <summary>A panel that a PopupContainerEdit shows as its drop-down.</summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }

    /// <summary>An editor whose drop-down shows Properties.PopupControl; QueryResultValue gives the value on close.</summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }
        public event QueryResultValueEventHandler QueryResultValue;
        protected override Control CreatePopupContent(Form form)
        {
            PopupContainerControl c = Properties.PopupControl;
            if (c == null) return null;
            c.OwnerEdit = this;
            if (c.Parent != form) { form.Controls.Clear(); form.Controls.Add(c); }
            c.Location = Point.Empty; c.Visible = true;
            return c;
        }
        protected override object GetPopupValue()
        {
            object v = Properties.RaiseQueryResultValue(this, EditValue);
            if (QueryResultValue != null) { QueryResultValueEventArgs e = new QueryResultValueEventArgs { Value = v }; QueryResultValue(this, e); v = e.Value; }
            return v;
        }
        protected override void ClosePopup(PopupCloseMode closeMode)
        {
            if (closeMode != PopupCloseMode.Cancel && !Properties.RaiseQueryCloseUp(this)) return;
            base.ClosePopup(closeMode);
        }
    }

    /// <summary>A drop-down of the rows of Properties.DataSource; the edit value is the ValueMember of the chosen row.</summary>
    public class LookUpEdit : PopupBaseEdit
    {
        private ListBox list;
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }
        public object GetSelectedDataRow() { return Properties.GetRowByKeyValue(EditValue); }
        public int ItemIndex
        {
            get { IList l = Properties.GetList(); object r = GetSelectedDataRow(); return l == null || r == null ? -1 : l.IndexOf(r); }
            set { IList l = Properties.GetList(); EditValue = l != null && value >= 0 && value < l.Count ? RepositoryItemLookUpEditBase.Member(l[value], Properties.ValueMember) : null; }
        }
        protected override Control CreatePopupContent(Form form)
        {
            form.Controls.Clear();
            list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            IList rows = Properties.GetList();
            if (rows != null) foreach (object r in rows) list.Items.Add(Convert.ToString(RepositoryItemLookUpEditBase.Member(r, Properties.DisplayMember)));
            list.SelectedIndex = ItemIndex;
            list.MouseClick += (s, e) => ClosePopup(PopupCloseMode.Normal);
            form.Controls.Add(list);
            list.Height = Math.Min(Math.Max(1, list.Items.Count), Properties.DropDownRows) * list.ItemHeight + 4;
            return list;
        }
        protected override object GetPopupValue()
        {
            IList rows = Properties.GetList();
            return list != null && rows != null && list.SelectedIndex >= 0 ? RepositoryItemLookUpEditBase.Member(rows[list.SelectedIndex], Properties.ValueMember) : EditValue;
        }
    }

    /// <summary>A list box whose items carry check states; the items come from Items or from DataSource.</summary>
    public class CheckedListBoxControl : Control, ISupportInitialize
    {
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly CheckedListBoxItemCollection items = new CheckedListBoxItemCollection();
        private object dataSource;
        private string displayMember = "", valueMember = "";
        private bool syncing;
        private int checking = -1;

        public CheckedListBoxControl()
        {
            Controls.Add(list);
            items.ListChanged += (s, e) => Sync();
            list.ItemCheck += OnListItemCheck;
            list.SelectedIndexChanged += (s, e) => { if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty); };
            list.MouseDown += (s, e) => OnMouseDown(e);
            list.MouseUp += (s, e) => OnMouseUp(e);
            list.DoubleClick += (s, e) => OnDoubleClick(e);
            list.KeyDown += (s, e) => OnKeyDown(e);
        }

        public event Controls.ItemCheckEventHandler ItemCheck;
        public event Controls.ItemCheckingEventHandler ItemChecking;
        public event EventHandler SelectedIndexChanged;

        public CheckedListBoxItemCollection Items { get { return items; } }
        public bool CheckOnClick { get { return list.CheckOnClick; } set { list.CheckOnClick = value; } }
        public BorderStyles BorderStyle { get; set; }
        public bool MultiColumn { get { return list.MultiColumn; } set { list.MultiColumn = value; } }
        public SelectionMode SelectionMode { get { return list.SelectionMode; } set { list.SelectionMode = value; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int SelectedIndex { get { return list.SelectedIndex; } set { list.SelectedIndex = value; } }
        public object SelectedItem { get { return SelectedIndex >= 0 ? items[SelectedIndex] : null; } }
        public object SelectedValue { get { return SelectedIndex >= 0 ? items[SelectedIndex].Value : null; } }
        public int CheckedItemsCount { get { return items.Count(i => i.CheckState == CheckState.Checked); } }
        public IList<CheckedListBoxItem> CheckedItems { get { return items.Where(i => i.CheckState == CheckState.Checked).ToList(); } }
        public object DataSource { get { return dataSource; } set { dataSource = value; FillFromDataSource(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value ?? ""; FillFromDataSource(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value ?? ""; FillFromDataSource(); } }

        private void FillFromDataSource()
        {
            IList rows = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            if (rows == null) return;
            items.BeginUpdate();
            base_Clear();
            foreach (object r in rows)
            {
                object value = string.IsNullOrEmpty(valueMember) ? r : RepositoryItemLookUpEditBase.Member(r, valueMember);
                string text = string.IsNullOrEmpty(displayMember) ? Convert.ToString(r) : Convert.ToString(RepositoryItemLookUpEditBase.Member(r, displayMember));
                ((List<CheckedListBoxItem>)items).Add(new CheckedListBoxItem(value, text));
            }
            items.EndUpdate();
        }
        private void base_Clear() { ((List<CheckedListBoxItem>)items).Clear(); }

        private void Sync()
        {
            syncing = true;
            try
            {
                list.BeginUpdate();
                list.Items.Clear();
                foreach (CheckedListBoxItem i in items) list.Items.Add(i.ToString(), i.CheckState);
                list.EndUpdate();
            }
            finally { syncing = false; }
        }

        private void OnListItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (syncing || e.Index < 0 || e.Index >= items.Count) return;
            CheckedListBoxItem item = items[e.Index];
            if (!item.Enabled) { e.NewValue = e.CurrentValue; return; }
            ItemCheckingEventArgs ce = new ItemCheckingEventArgs(e.Index, e.NewValue, e.CurrentValue);
            if (ItemChecking != null) ItemChecking(this, ce);
            if (ce.Cancel) { e.NewValue = e.CurrentValue; return; }
            e.NewValue = ce.NewValue;
            item.CheckState = ce.NewValue;
            // As in DevExpress, ItemCheck tells of a change made: setting the item to that state again in it changes nothing.
            int outer = checking;
            checking = e.Index;
            try { if (ItemCheck != null) ItemCheck(this, new Controls.ItemCheckEventArgs(e.Index, ce.NewValue)); }
            finally { checking = outer; }
        }

        /// <summary>Sets the check state of the item at the index; an index that names no item is ignored.</summary>
        public void SetItemCheckState(int index, CheckState state) { if (index < 0 || index >= items.Count || (index == checking && items[index].CheckState == state)) return; list.SetItemCheckState(index, state); items[index].CheckState = list.GetItemCheckState(index); }
        public void SetItemChecked(int index, bool value) { SetItemCheckState(index, value ? CheckState.Checked : CheckState.Unchecked); }
        public CheckState GetItemCheckState(int index) { return items[index].CheckState; }
        public bool GetItemChecked(int index) { return items[index].CheckState == CheckState.Checked; }
        public object GetItemValue(int index) { return items[index].Value; }
        public string GetItemText(int index) { return items[index].ToString(); }
        public void CheckAll() { for (int i = 0; i < items.Count; i++) SetItemChecked(i, true); }
        public void UnCheckAll() { for (int i = 0; i < items.Count; i++) SetItemChecked(i, false); }
        public int IndexFromPoint(Point p) { return list.IndexFromPoint(p); }
        public void BeginUpdate() { list.BeginUpdate(); }
        public void EndUpdate() { list.EndUpdate(); }
        public void Refresh(bool all) { Sync(); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A label.</summary>
    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; Appearance = new AppearanceObject(); Appearance.Changed += (s, e) => ApplyAppearance(); }
        public AppearanceObject Appearance { get; private set; }
        public StyleController StyleController { get; set; }
        private void ApplyAppearance()
        {
            if (Appearance.Options.UseFont) Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            HorzAlignment h = Appearance.TextOptions.HAlignment;
            TextAlign = h == HorzAlignment.Center ? ContentAlignment.MiddleCenter : h == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            if (Appearance.TextOptions.WordWrap == WordWrap.Wrap) AutoSize = false;
        }
    }

    /// <summary>A panel with a border style.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        private BorderStyles border;
        public PanelControl() { Appearance = new AppearanceObject(); Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; }; }
        public new BorderStyles BorderStyle
        {
            get { return border; }
            set { border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public AppearanceObject Appearance { get; private set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }


    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance = new AppearanceObject(); }
        public AppearanceObject Appearance { get; private set; }
        public StyleController StyleController { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public bool AllowFocus { get { return TabStop; } set { TabStop = value; } }
    }

    /// <summary>Shared appearance for editors on a form.</summary>
    public class StyleController : Component
    {
        public StyleController() { }
        public StyleController(IContainer container) { if (container != null) container.Add(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
    }

    /// <summary>Message boxes, shown through MessageBox.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton def) { return MessageBox.Show(text, caption, buttons, icon, def); }
        public static DialogResult Show(IWin32Window owner, string text) { return MessageBox.Show(owner, text); }
        public static DialogResult Show(IWin32Window owner, string text, string caption) { return MessageBox.Show(owner, text, caption); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton def) { return MessageBox.Show(owner, text, caption, buttons, icon, def); }
    }

    /// <summary>A small "please wait" window.</summary>
    public class WaitDialogForm : Form
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        public WaitDialogForm() : this("Loading data. Please wait.") { }
        public WaitDialogForm(string caption) : this(caption, "") { }
        public WaitDialogForm(string caption, string title) : this(caption, title, new Size(260, 50)) { }
        public WaitDialogForm(string caption, string title, Size size) : this(caption, title, size, null) { }
        public WaitDialogForm(string caption, string title, Size size, Form parent)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow; ShowInTaskbar = false; ControlBox = false; TopMost = true;
            StartPosition = FormStartPosition.CenterScreen; ClientSize = size; Text = title; label.Text = caption;
            Controls.Add(label);
            Show(parent);
            Refresh();
        }
        public string Caption { get { return label.Text; } set { SetCaption(value); } }
        public void SetCaption(string caption) { label.Text = caption; label.Refresh(); }
    }
}
