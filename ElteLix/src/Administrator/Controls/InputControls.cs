using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls
{
    /// <summary>The console's combo box: a WinForms combo box that can leave the visual theme off.</summary>
    public class ComboBox : System.Windows.Forms.ComboBox
    {
        private bool themeEnabled = true;

        /// <summary>Whether the box is drawn with the visual theme; off gives the flat standard look.</summary>
        public bool ThemeEnabled
        {
            get { return themeEnabled; }
            set {
                themeEnabled = value;
                if (!value)
                    FlatStyle = FlatStyle.Standard;
            }
        }
    }

    /// <summary>The console's numeric up-down box.</summary>
    public class NumericUpDown : System.Windows.Forms.NumericUpDown
    {
        /// <summary>The drop-down style the wrappers ask for (a numeric box is always editable).</summary>
        public ComboBoxStyle DropDownStyle
        {
            get { return ComboBoxStyle.DropDown; }
        }

        /// <summary>Raised with ValueChanged, for callers that watch a selection.</summary>
        public event EventHandler SelectedIndexChanged
        {
            add { ValueChanged += value; }
            remove { ValueChanged -= value; }
        }
    }

    /// <summary>A spin box of whole numbers.</summary>
    public class NumericSpinBox : System.Windows.Forms.NumericUpDown
    {
        public NumericSpinBox()
        {
            DecimalPlaces = 0;
            Maximum = int.MaxValue;
        }
    }

    /// <summary>An up-down box for a time of day.</summary>
    public class TimeUpDown : System.Windows.Forms.DateTimePicker
    {
        public TimeUpDown()
        {
            Format = DateTimePickerFormat.Time;
            ShowUpDown = true;
        }

        /// <summary>Whether the time part is shown.</summary>
        public bool ShowTime
        {
            get { return Format == DateTimePickerFormat.Time; }
            set { Format = value ? DateTimePickerFormat.Time : DateTimePickerFormat.Short; }
        }

        /// <summary>Space left before the text.</summary>
        public int Indentation
        {
            get { return Padding.Left; }
            set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
        }

        public bool ReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        /// <summary>Raised when the time changes.</summary>
        public event EventHandler Change
        {
            add { ValueChanged += value; }
            remove { ValueChanged -= value; }
        }

        /// <summary>Resets the time to midnight.</summary>
        public void Clear()
        {
            Value = Value.Date;
        }
    }

    /// <summary>
    /// A group of radio buttons that acts as one bindable value: the value of the checked button.
    /// </summary>
    public class RadioButtonGroup : Component, IBindableComponent
    {
        private readonly List<RadioButton> radioButtons = new List<RadioButton>();
        private ControlBindingsCollection dataBindings;
        private BindingContext bindingContext;

        public RadioButtonGroup()
        {
        }

        public RadioButtonGroup(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public event EventHandler SelectedValueChanged;

        public List<RadioButton> RadioButtons
        {
            get { return radioButtons; }
        }

        public string Name { get; set; }

        public Point Location { get; set; }

        public int TabIndex { get; set; }

        /// <summary>The tab index of the first button; the others follow.</summary>
        public int FirstTabIndex
        {
            get { return radioButtons.Count > 0 ? radioButtons[0].TabIndex : 0; }
            set {
                for (int i = 0; i < radioButtons.Count; i++)
                    radioButtons[i].TabIndex = value + i;
            }
        }

        /// <summary>Whether the buttons' labels keep their margin.</summary>
        public bool LabelHasMarginSpace { get; set; }

        /// <summary>The value (Tag) of the checked button; setting it checks the button with that value.</summary>
        [Bindable(true)]
        public object SelectedValue
        {
            get {
                foreach (RadioButton button in radioButtons) {
                    if (button.Checked)
                        return button.Tag ?? radioButtons.IndexOf(button);
                }
                return null;
            }
            set {
                foreach (RadioButton button in radioButtons)
                    button.Checked = Equals(Convert.ToString(button.Tag ?? radioButtons.IndexOf(button)), Convert.ToString(value));
            }
        }

        public ControlBindingsCollection DataBindings
        {
            get {
                if (dataBindings == null)
                    dataBindings = new ControlBindingsCollection(this);
                foreach (RadioButton button in radioButtons) {
                    button.CheckedChanged -= OnButtonCheckedChanged;
                    button.CheckedChanged += OnButtonCheckedChanged;
                }
                return dataBindings;
            }
        }

        public BindingContext BindingContext
        {
            get {
                if (bindingContext == null)
                    bindingContext = new BindingContext();
                return bindingContext;
            }
            set { bindingContext = value; }
        }

        /// <summary>
        /// Gives the group's buttons their texts and values from the language resources named by the keys
        /// (lists separated by '|'); a button keeps its text when the resources do not hold the key.
        /// </summary>
        public static void AddRadioButtonGroup(RadioButtonGroup group, string buttonTextKey, string valueKey)
        {
            string[] texts = LookUp(buttonTextKey);
            string[] values = LookUp(valueKey);
            for (int i = 0; i < group.radioButtons.Count; i++) {
                RadioButton button = group.radioButtons[i];
                if (texts != null && i < texts.Length)
                    button.Text = texts[i];
                button.Tag = (values != null && i < values.Length) ? values[i] : (object)i;
                button.CheckedChanged += group.OnButtonCheckedChanged;
            }
        }

        private static string[] LookUp(string key)
        {
            try {
                string text = Language.ResourceManager.GetString(key);
                return (text == null) ? null : text.Split('|');
            } catch (System.Resources.MissingManifestResourceException) {
                return null;
            }
        }

        private void OnButtonCheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked && SelectedValueChanged != null)
                SelectedValueChanged(this, EventArgs.Empty);
        }
    }

}

namespace ElteLix.Administrator
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>Reads and writes a combo box's value as a property's type.</summary>
    public static class ComboBoxValueExtensions
    {
        /// <summary>The selected value (or text) converted to the type.</summary>
        public static object GetValueFromControl(this System.Windows.Forms.ComboBox comboBox, Type type)
        {
            object value = comboBox.SelectedValue ?? comboBox.SelectedItem ?? comboBox.Text;
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, Convert.ToString(value));
            return TypeDescriptor.GetConverter(type).ConvertFrom(Convert.ToString(value));
        }

        /// <summary>Selects the item equal to the value, else shows the value as text.</summary>
        public static void SetValueInControl(this System.Windows.Forms.ComboBox comboBox, Type type, object value)
        {
            int index = (value == null) ? -1 : comboBox.Items.IndexOf(value);
            if (index < 0 && value != null)
                index = comboBox.FindStringExact(Convert.ToString(value));
            if (index >= 0 || comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                comboBox.SelectedIndex = index;
            else
                comboBox.Text = Convert.ToString(value);
        }
    }
}
