using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public abstract class BaseUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// The control to use for graphical property editing.
        /// </summary>
        Type _controlType;

        /// <summary>
        /// The hosted control instance.
        /// </summary>
        Control _controlInstance;

        /// <summary>
        /// Used to call SetupEntryControl and Value without explicitly passing the
        /// required meta-data for these methods.  This is possible so long as we know
        /// that these methods are not required to determine how to display or how to
        /// get the values of sub-properties.  The property must have a UITypeEditor
        /// with the UITypeEditorEditStyle set to DropDown.
        /// </summary>
        public virtual void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The base class sets up nothing beyond the control itself.
        }

        public virtual object Value(Control control, object originalValue)
        {
            // The base class keeps the original value.
            return originalValue;
        }

        /// <summary>
        /// Whether the value is taken from the entry control: once the user has changed it and
        /// not escaped.
        /// </summary>
        protected bool DoValueUsingControl
        {
            get
            {
                BaseEditorControl editorControl = EntryForm as BaseEditorControl;
                return editorControl != null && editorControl.ChangesToBeSaved;
            }
        }

        /// <summary>
        /// Whether a cost typed for an item is one to keep: empty means none; a cost that is not a number of 0 or more
        /// is refused with a message.
        /// </summary>
        protected static bool IsValidPrintableCost(string name, string cost)
        {
            if (string.IsNullOrEmpty(cost))
                return false;
            float value;
            if (float.TryParse(cost, out value) && value >= 0)
                return true;
            DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("The cost of {0} must be a number of 0 or more: {1}", name, cost), "Check Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Creates a new <see cref="BaseUITypeEditor"/> instance.
        /// </summary>
        /// <param name="controlType">The type of control to host for editing.</param>
        public BaseUITypeEditor(Type controlType)
        {
            ControlType = controlType;
        }

        public virtual void SaveConfiguration(Control control)
        {
            // The base class doesn't support storing configuration data local to the
            // control instance.
        }

        public virtual void ResetEntryControl(Control control)
        {
            // The base class doesn't support storing configuration data local to the
            // control instance.
        }

        /// <summary>
        /// See <see cref="UITypeEditor.EditValue(ITypeDescriptorContext, IServiceProvider, object)"/> for details.
        /// </summary>
        /// <summary>
        /// The editors show their entry control in a drop-down of the property grid.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>The context of the value being edited (set when editing starts).</summary>
        protected ITypeDescriptorContext context;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            this.context = context;
            // Create an instance of our UI control to do the editing, handing it the grid's drop-down service:
            IWindowsFormsEditorService editorService = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            EntryForm = (Control)(ControlType.GetConstructor(new[] { typeof(IWindowsFormsEditorService) }) != null
                ? Activator.CreateInstance(ControlType, editorService)
                : Activator.CreateInstance(ControlType));

            // Load the control with the initial values:
            SetupEntryControl(EntryForm, context, provider, value);

            // Let the user edit in the drop-down, which shows the control (a control that starts hidden, such as an
            // empty check list, is shown as the .NET grid's drop-down shows it; Mono's leaves it hidden):
            if (editorService != null)
            {
                EntryForm.Visible = true;
                editorService.DropDownControl(EntryForm);
                // Mono's drop-down closes on the mouse press in a combo box's own list (a window of its own), before
                // the list takes the pick on the release: the pick lands before the value is read.
                foreach (ComboBox comboBox in EntryForm.Controls.OfType<ComboBox>())
                    while (comboBox.DroppedDown)
                        Application.DoEvents();
            }

            // Left with Cancel or Escape, the value stays as it was:
            if (EntryForm is BaseEditorControl && ((BaseEditorControl)EntryForm).EscapeKeyPressed)
                return value;

            // Return the editor's value:
            return Value(EntryForm, value);
        }

        /// <summary>
        /// The type of control to host for editing.
        /// </summary>
        public Type ControlType
        {
            get { return _controlType; }
            private set { _controlType = value; }
        }

        public Control EntryForm
        {
            get { return _controlInstance; }
            private set { _controlInstance = value; }
        }

        public void ValidateWithConverter(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var characteristics = GetType().GetCustomAttributes(typeof(EditorAttribute), true);
            if (characteristics.Length >= 1)
            {
                var editorAttribute = (EditorAttribute)characteristics[0];
                var uitype = Type.GetType(editorAttribute.EditorBaseTypeName);
                var converter = TypeDescriptor.GetConverter(context.PropertyDescriptor.PropertyType);
                if (converter != null)
                {
                    if (!converter.CanConvertFrom(context, value.GetType()))
                        throw new PropertyConverterException(PropertyConverterException.PropertyConverterError.InvalidSourceType);
                    if (!converter.CanConvertFrom(context, uitype))
                        throw new PropertyConverterException(PropertyConverterException.PropertyConverterError.InvalidTargetType);
                }
            }
        }
    }
}
