// Stand-in for the DevExpress control library (DevExpress.XtraEditors.Repository): the property sets
// that editors and grid columns share, with the events the console handles.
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
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; private set; }
    }

    /// <summary>Settings of one editor kind, kept apart from any control so that grid columns can share them.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private AppearanceObject appearance;
        private bool readOnly;
        private int updateCount;
        public RepositoryItem() { AutoHeight = true; DisplayFormat = new FormatInfo(); EditFormat = new FormatInfo(); NullText = ""; AllowFocused = true; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CancelEventHandler Validating;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler Click;
        public event EventHandler PropertiesChanged;

        public string Name { get; set; }
        public virtual bool ReadOnly { get { return readOnly; } set { readOnly = value; OnPropertiesChanged(); } }
        public bool AutoHeight { get; set; }
        public bool AllowFocused { get; set; }
        public bool Enabled { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public string NullText { get; set; }
        public object Tag { get; set; }
        public bool AllowHtmlDraw { get; set; }
        public RepositoryItemSortProperties SortProperties { get; } = new RepositoryItemSortProperties();
        public BorderStyles BorderStyleValue;
        public virtual BorderStyles BorderStyle { get { return BorderStyleValue; } set { BorderStyleValue = value; } }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }
        public RightToLeft RightToLeft { get; set; }
        public virtual AppearanceObject Appearance { get { return appearance ?? (appearance = new AppearanceObject()); } }
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public virtual string EditorTypeName { get { return GetType().Name.Replace("RepositoryItem", ""); } }
        /// <summary>The editor that owns these settings, or null for a grid column's item.</summary>
        public BaseEdit OwnerEdit { get; internal set; }
        public bool IsLoading { get { return updateCount > 0; } }

        public void BeginInit() { updateCount++; }
        public void EndInit() { if (updateCount > 0) updateCount--; }
        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (updateCount > 0) updateCount--; if (updateCount == 0) OnPropertiesChanged(); }
        protected virtual void OnPropertiesChanged() { if (updateCount == 0 && PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty); }
        protected virtual void DestroyAppearances() { if (appearance != null) appearance.Dispose(); appearance = null; }
        protected override void Dispose(bool disposing) { if (disposing) DestroyAppearances(); base.Dispose(disposing); }

        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            readOnly = item.readOnly; AutoHeight = item.AutoHeight; NullText = item.NullText; BorderStyleValue = item.BorderStyleValue;
            DisplayFormat.Assign(item.DisplayFormat); EditFormat.Assign(item.EditFormat);
            Appearance.Assign(item.Appearance);
            EditValueChanged += item.EditValueChanged; EditValueChanging += item.EditValueChanging; Validating += item.Validating;
            CustomDisplayText += item.CustomDisplayText; ParseEditValue += item.ParseEditValue; FormatEditValue += item.FormatEditValue;
        }

        /// <summary>The text shown for a value: the display format, then the CustomDisplayText handler.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            string text = editValue == null || editValue is DBNull ? NullText : DisplayFormat.GetDisplayText(editValue);
            if (CustomDisplayText != null)
            {
                CustomDisplayTextEventArgs e = new CustomDisplayTextEventArgs(editValue, text);
                CustomDisplayText(OwnerEdit ?? (object)this, e);
                text = e.DisplayText;
            }
            return text;
        }
        public string GetDisplayText(FormatInfo format, object editValue) { return editValue == null ? NullText : format.GetDisplayText(editValue); }

        /// <summary>Turns typed text into a value through the ParseEditValue handler.</summary>
        internal virtual object Parse(object value)
        {
            if (ParseEditValue == null) return value;
            ConvertEditValueEventArgs e = new ConvertEditValueEventArgs(value);
            ParseEditValue(OwnerEdit ?? (object)this, e);
            return e.Value;
        }

        internal bool RaiseEditValueChanging(object sender, ChangingEventArgs e) { if (EditValueChanging != null) EditValueChanging(sender, e); return !e.Cancel; }
        internal void RaiseEditValueChanged(object sender) { if (EditValueChanged != null) EditValueChanged(sender, EventArgs.Empty); }
        internal void RaiseValidating(object sender, CancelEventArgs e) { if (Validating != null) Validating(sender, e); }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { if (KeyDown != null) KeyDown(sender, e); }
        internal void RaiseKeyUp(object sender, KeyEventArgs e) { if (KeyUp != null) KeyUp(sender, e); }
        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) { if (KeyPress != null) KeyPress(sender, e); }
        internal void RaiseClick(object sender) { if (Click != null) Click(sender, EventArgs.Empty); }

        /// <summary>Creates the editor control these settings belong to.</summary>
        public virtual BaseEdit CreateEditor()
        {
            Registrator.EditorClassInfo info = Registrator.EditorRegistrationInfo.Default.Editors[EditorTypeName];
            BaseEdit edit = info != null ? (BaseEdit)Activator.CreateInstance(info.EditorType) : new TextEdit();
            edit.Properties.Assign(this);
            return edit;
        }
    }

    /// <summary>The image shown for sorting by an editor's values.</summary>
    public class RepositoryItemSortProperties { public ImageOptions DefaultImageOptions { get; } = new ImageOptions(); }
    public class ImageOptions { public Image Image { get; set; } }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { base.AddRange(items); }
        public RepositoryItem this[string name] { get { return Find(i => i.Name == name); } }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit() { Mask = new MaskProperties(); }
        public int MaxLength { get; set; }
        public char PasswordChar { get; set; }
        public bool UseSystemPasswordChar { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public string NullValuePrompt { get; set; }
        public MaskProperties Mask { get; private set; }
        public virtual TextEditStyles TextEditStyle { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemTextEdit t = item as RepositoryItemTextEdit;
            if (t == null) return;
            MaxLength = t.MaxLength; PasswordChar = t.PasswordChar; CharacterCasing = t.CharacterCasing; TextEditStyle = t.TextEditStyle;
            Mask.Assign(t.Mask); AllowNullInput = t.AllowNullInput; AllowHtmlDraw = t.AllowHtmlDraw; NullValuePrompt = t.NullValuePrompt;
        }
        public override string GetDisplayText(object editValue)
        {
            if (Mask.UseMaskAsDisplayFormat && !string.IsNullOrEmpty(Mask.EditMask) && editValue is IFormattable && DisplayFormat.IsEmpty)
                return ((IFormattable)editValue).ToString(Mask.EditMask, Mask.Culture);
            return base.GetDisplayText(editValue);
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons = new EditorButtonCollection(); Buttons.Add(new EditorButton(DefaultButtonKind)); }
        protected virtual ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Ellipsis; } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        public EditorButtonCollection Buttons { get; private set; }
        public bool ShowButtons { get; set; } = true;
        public virtual BorderStyles ButtonsStyle { get; set; }
        internal void RaiseButtonClick(object sender, EditorButton button)
        {
            ButtonPressedEventArgs e = new ButtonPressedEventArgs(button);
            if (ButtonPressed != null) ButtonPressed(sender, e);
            if (ButtonClick != null) ButtonClick(sender, e);
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemButtonEdit b = item as RepositoryItemButtonEdit;
            if (b == null) return;
            Buttons.Clear(); foreach (EditorButton eb in b.Buttons) Buttons.Add(eb);
            ButtonClick += b.ButtonClick; ShowButtons = b.ShowButtons;
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event CloseUpEventHandler CloseUp;
        public event EventHandler Closed;
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        public bool PopupSizeable { get; set; }
        public new DefaultBoolean AllowHtmlDraw { get; set; }
        public bool ShowPopupShadow { get; set; }
        public bool CloseOnLostFocus { get; set; } = true;
        public Size PopupFormSize { get; set; }
        internal void RaisePopup(object sender) { if (Popup != null) Popup(sender, EventArgs.Empty); }
        internal bool RaiseQueryPopUp(object sender) { CancelEventArgs e = new CancelEventArgs(); if (QueryPopUp != null) QueryPopUp(sender, e); return !e.Cancel; }
        internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { if (CloseUp != null) CloseUp(sender, e); }
        internal void RaiseClosed(object sender) { if (Closed != null) Closed(sender, EventArgs.Empty); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemPopupBase p = item as RepositoryItemPopupBase;
            if (p == null) return;
            Popup += p.Popup; QueryPopUp += p.QueryPopUp; CloseUp += p.CloseUp; Closed += p.Closed;
        }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Items = new ComboBoxItemCollection(); DropDownRows = 7; }
        public event EventHandler SelectedValueChanged;
        public event ListBoxDrawItemEventHandler DrawItem;
        public ComboBoxItemCollection Items { get; private set; }
        public int DropDownRows { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool AutoExpandAllItems { get; set; }
        internal void RaiseSelectedValueChanged(object sender) { if (SelectedValueChanged != null) SelectedValueChanged(sender, EventArgs.Empty); }
        internal bool RaiseDrawItem(object sender, ListBoxDrawItemEventArgs e) { if (DrawItem == null) return false; DrawItem(sender, e); return e.Handled; }
        /// <summary>Typed text picks the item shown with that text (auto-complete), else stays text.</summary>
        internal override object Parse(object value)
        {
            object v = base.Parse(value);
            return v is string ? Items.Cast<object>().FirstOrDefault(i => GetDisplayText(i) == (string)v) ?? v : v;
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemComboBox c = item as RepositoryItemComboBox;
            if (c == null) return;
            Items.Clear(); foreach (object o in c.Items) Items.Add(o);
            DropDownRows = c.DropDownRows; SelectedValueChanged += c.SelectedValueChanged; DrawItem += c.DrawItem;
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit() { MinValue = DateTime.MinValue; MaxValue = DateTime.MaxValue; }
        public DateTime MinValue { get; set; }
        public DateTime MaxValue { get; set; }
        public virtual bool ShowClear { get; set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public override string GetDisplayText(object editValue)
        {
            if (editValue is DateTime && DisplayFormat.IsEmpty)
            {
                string f = !string.IsNullOrEmpty(Mask.EditMask) ? Mask.EditMask : "d";
                return ((DateTime)editValue).ToString(f, Mask.Culture);
            }
            return base.GetDisplayText(editValue);
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            RepositoryItemDateEdit d = item as RepositoryItemDateEdit;
            if (d == null) return;
            MinValue = d.MinValue; MaxValue = d.MaxValue; ShowClear = d.ShowClear;
        }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit() { Mask.EditMask = "t"; }
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.SpinUp; } }
        public bool AllowEditDateAndTime { get; set; } = true;
        public override string GetDisplayText(object editValue)
        {
            if (editValue is DateTime && DisplayFormat.IsEmpty) return ((DateTime)editValue).ToString(string.IsNullOrEmpty(Mask.EditMask) ? "t" : Mask.EditMask, Mask.Culture);
            if (editValue is TimeSpan && DisplayFormat.IsEmpty) return DateTime.Today.Add((TimeSpan)editValue).ToString("t", Mask.Culture);
            return base.GetDisplayText(editValue);
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { IncrementValue = 1; }
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.SpinUp; } }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal IncrementValue { get; set; }
        public bool IsFloatValue { get; set; } = true;
        internal override object Parse(object value)
        {
            object v = base.Parse(value);
            decimal d;
            if (v is string && decimal.TryParse((string)v, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) return d;
            return v;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit() { ValueChecked = true; ValueUnchecked = false; }
        public bool AllowGrayed { get; set; }
        public bool AutoWidth { get; set; }
        public object ValueChecked { get; set; }
        public object ValueUnchecked { get; set; }
        public object ValueGrayed { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public Image ImageChecked { get; set; }
        public Image ImageUnchecked { get; set; }
        public Image ImageGrayed { get; set; }
        public string Caption { get; set; }
        /// <summary>The check state that a value stands for.</summary>
        public CheckState GetCheckState(object value)
        {
            if (Equals(value, ValueChecked) || (value is bool && (bool)value && ValueChecked is bool)) return CheckState.Checked;
            if (value != null && ValueChecked != null && Convert.ToString(value, CultureInfo.InvariantCulture) == Convert.ToString(ValueChecked, CultureInfo.InvariantCulture)) return CheckState.Checked;
            if (AllowGrayed && Equals(value, ValueGrayed)) return CheckState.Indeterminate;
            return CheckState.Unchecked;
        }
        public object GetValue(CheckState state) { return state == CheckState.Checked ? ValueChecked : state == CheckState.Indeterminate ? ValueGrayed : ValueUnchecked; }
        public override string GetDisplayText(object editValue) { return GetCheckState(editValue) == CheckState.Checked ? "Checked" : "Unchecked"; }
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; }
        public int DropDownRows { get; set; } = 7;
        public IList GetList() { return DataSource == null ? null : ListBindingHelper.GetList(DataSource) as IList; }
        internal static object Member(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            PropertyDescriptor p = TypeDescriptor.GetProperties(row).Find(member, true);
            return p == null ? null : p.GetValue(row);
        }
        public object GetRowByKeyValue(object key)
        {
            IList list = GetList();
            if (list == null) return null;
            foreach (object row in list) if (Equals(Member(row, ValueMember), key)) return row;
            return null;
        }
        public object GetDisplayValueByKeyValue(object key) { object row = GetRowByKeyValue(key); return row == null ? null : Member(row, DisplayMember); }
        public override string GetDisplayText(object editValue)
        {
            object row = GetRowByKeyValue(editValue);
            return base.GetDisplayText(row != null ? Member(row, DisplayMember) : editValue);
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCheckedComboBoxEdit() { Items = new CheckedListBoxItemCollection(); SeparatorChar = ','; DropDownRows = 7; }
        public CheckedListBoxItemCollection Items { get; private set; }
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public char SeparatorChar { get; set; }
        public string EditValueSeparator { get { return SeparatorChar.ToString(); } set { if (!string.IsNullOrEmpty(value)) SeparatorChar = value[0]; } }
        public bool AutoComplete { get; set; }
        public int DropDownRows { get; set; }
        public bool AutoExpandAllItems { get; set; }
        /// <summary>The items to show: the given items, or rows of DataSource turned into items.</summary>
        internal void FillFromDataSource()
        {
            IList list = DataSource == null ? null : ListBindingHelper.GetList(DataSource) as IList;
            if (list == null) return;
            Dictionary<string, CheckState> states = Items.ToDictionary(i => Convert.ToString(i.Value), i => i.CheckState, StringComparer.Ordinal);
            Items.Clear();
            foreach (object row in list)
            {
                object value = RepositoryItemLookUpEditBase.Member(row, ValueMember);
                CheckState s; states.TryGetValue(Convert.ToString(value), out s);
                Items.Add(new CheckedListBoxItem(value, Convert.ToString(RepositoryItemLookUpEditBase.Member(row, DisplayMember)), s));
            }
        }
        public string GetCheckedValuesText() { return string.Join(SeparatorChar + " ", Items.Where(i => i.CheckState == CheckState.Checked).Select(i => Convert.ToString(i.Value))); }
        public override string GetDisplayText(object editValue)
        {
            string[] parts = Convert.ToString(editValue).Split(SeparatorChar).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            return base.GetDisplayText(string.Join(SeparatorChar + " ", parts.Select(p => { CheckedListBoxItem i = Items.Find(x => Convert.ToString(x.Value) == p); return i == null ? p : i.ToString(); })));
        }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public PopupContainerControl PopupControl { get; set; }
        public event QueryResultValueEventHandler QueryResultValue;
        public event QueryDisplayTextEventHandler QueryDisplayText;
        public event CancelEventHandler QueryCloseUp;
        internal object RaiseQueryResultValue(object sender, object value)
        {
            QueryResultValueEventArgs e = new QueryResultValueEventArgs { Value = value };
            if (QueryResultValue != null) QueryResultValue(sender, e);
            return e.Value;
        }
        internal bool RaiseQueryCloseUp(object sender) { CancelEventArgs e = new CancelEventArgs(); if (QueryCloseUp != null) QueryCloseUp(sender, e); return !e.Cancel; }
        public override string GetDisplayText(object editValue)
        {
            string text = base.GetDisplayText(editValue);
            if (QueryDisplayText == null) return text;
            QueryDisplayTextEventArgs e = new QueryDisplayTextEventArgs(editValue, text);
            QueryDisplayText(OwnerEdit ?? (object)this, e);
            return e.DisplayText;
        }
    }

}
