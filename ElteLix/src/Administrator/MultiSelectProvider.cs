/*
 * Extender provider that adds per-control settings (dependency parent, multi-select, display
 * format, enabling rules, enum-item flag) and uses them to move values between controls and one or
 * more data objects. Each extended control has an info entry in a hashtable keyed by the control;
 * ConfigureControl stores a populate delegate that reads a value from a data object and a save
 * delegate that writes one. PopulateControls walks the controls as a dependency tree from the
 * roots down, filling and enabling each one, while a monitoring counter keeps the resulting value
 * changes from counting as user edits. User edits mark controls as changed, and SaveChanges writes
 * only those controls back through their save delegates to every object.
 */
namespace ElteLix.Administrator {
    using DevExpress.XtraEditors;
    using ElteLix.Administrator.DataObjects;
    using ElteLix.Library.Utility;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;

    [ProvideProperty("DependsUpon", typeof(Control)), ProvideProperty("EnableMultiSelect", typeof(Control)), ProvideProperty("DisplayFormat", typeof(Control)), ProvideProperty("DisableWhenNoSelection", typeof(Control)), ProvideProperty("ValueIsEnumItem", typeof(Control)), Designer(typeof(MultiSelectProviderDesigner)), ProvideProperty("CanEnableControl", typeof(Control))]
    public partial class MultiSelectProvider : Component, IExtenderProvider {
        /// <summary>
        /// Backing delegate for ControlValueChanged, combined and removed by hand in the accessors
        /// below.
        /// </summary>
        private EventHandler<ControlValueChangedEventArgs> controlValueChanged;
        /// <summary>
        /// Controls edited since the last populate or save, each held at most once;
        /// ControlValuesChanged is true while the list is not empty.
        /// </summary>
        private ArrayList changedControls;
        /// <summary>
        /// Depth of nested StartMonitoringChanges calls; while it is above zero, value changes from
        /// controls are not recorded as edits.
        /// </summary>
        private int changeMonitorCount;
        private Container components;
        /// <summary>
        /// Maps each extended control to its MultiSelectProviderInfo; EnsureInfoExists creates the
        /// entries, and every tree walk scans this table.
        /// </summary>
        private Hashtable extendedComponents;

        public event EventHandler<ControlValueChangedEventArgs> ControlValueChanged {
            add {
                this.controlValueChanged = (EventHandler<ControlValueChangedEventArgs>) Delegate.Combine(this.controlValueChanged, value);
            }
            remove {
                this.controlValueChanged = (EventHandler<ControlValueChangedEventArgs>) Delegate.Remove(this.controlValueChanged, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public MultiSelectProvider(IContainer container) : this() {
            if (container == null) {
                throw new ArgumentNullException("container");
            }
            container.Add(this);
        }

        public MultiSelectProvider() {
            this.InitializeComponent();
            this.extendedComponents = new Hashtable();
            this.changedControls = new ArrayList();
            this.ResetDataDictionaryProviders();
        }

        /// <summary>
        /// The Add and Remove pairs attach handlers to one control's info, so a handler runs only
        /// when that control is populated or saved.
        /// </summary>
        public void AddAfterPopulateEventHandler(Control ctrl, EventHandler handler) {
            this.GetMultiSelectProviderInfo(ctrl).PopulatedControl += handler;
        }

        public void AddBeforePopulateEventHandler(Control ctrl, EventHandler<BeforePopulateEventArgs> handler) {
            this.GetMultiSelectProviderInfo(ctrl).PopulateControl += handler;
        }

        public void AddBeforeSaveEventHandler(Control ctrl, EventHandler<BeforeSaveEventArgs> handler) {
            this.GetMultiSelectProviderInfo(ctrl).SaveData += handler;
        }

        public virtual bool CanExtend(object extendee) {
            return (extendee is Control);
        }

        /// <summary>
        /// Walks up the DependsUpon chain from the proposed parent and throws if the walk reaches
        /// the dependent. With B depending on A, making A depend on B starts at B, moves to A and
        /// throws. Making a control depend on itself throws at once, and a null parent passes.
        /// </summary>
        private void CheckForCircularReference(Control dependent, Control parent) {
            while (parent != null) {
                if (dependent == parent) {
                    throw new ArgumentException(StringResources.SR.GetString("The dependent control cannot be the parent control."), "dependent");
                }
                parent = this.GetDependsUpon(parent);
            }
        }

        public virtual void ClearControls() {
            this.ClearControls(false);
        }

        /// <summary>
        /// Populates with no data objects, so every control is emptied. With canDisableControls
        /// false, the value the overload above passes, a control that is already enabled stays
        /// enabled and is not disabled for lack of a selection.
        /// </summary>
        public virtual void ClearControls(bool canDisableControls) {
            this.PopulateControls(canDisableControls, false, null);
        }

        /// <summary>
        /// Each ConfigureControl overload turns multi-select off for the control, so only the first
        /// data object is read when populating, and then stores the typed delegates. The delegate
        /// type also fixes the value type that SaveControlChanges converts to.
        /// </summary>
        public void ConfigureControl(Control ctrl, GetBooleanCallback populateDelegate, SetBooleanCallback saveDelegate) {
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = false;
            this.InternalConfigureControl(ctrl, populateDelegate, saveDelegate);
        }

        public void ConfigureControl(Control ctrl, GetDataObjectCallback populateDelegate, SetDataObjectCallback saveDelegate) {
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = false;
            this.InternalConfigureControl(ctrl, populateDelegate, saveDelegate);
        }

        public void ConfigureControl(Control ctrl, GetDateTimeCallback populateDelegate, SetDateTimeCallback saveDelegate) {
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = false;
            this.InternalConfigureControl(ctrl, populateDelegate, saveDelegate);
        }

        public void ConfigureControl(Control ctrl, GetDecimalCallback populateDelegate, SetDecimalCallback saveDelegate) {
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = false;
            this.InternalConfigureControl(ctrl, populateDelegate, saveDelegate);
        }

        public void ConfigureControl(Control ctrl, GetIntegerCallback populateDelegate, SetIntegerCallback saveDelegate) {
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = false;
            this.InternalConfigureControl(ctrl, populateDelegate, saveDelegate);
        }

        public void ConfigureControl(Control ctrl, GetStringCallback populateDelegate, SetStringCallback saveDelegate) {
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = false;
            this.InternalConfigureControl(ctrl, populateDelegate, saveDelegate);
        }

        /// <summary>
        /// Populates this control alone with a single null object. That counts as no selection, so
        /// the control is cleared and may be disabled; its delegates and settings stay in place.
        /// </summary>
        public void DeconfigureControl(Control ctrl) {
            DataObjects.IDataObject[] objects = new DataObjects.IDataObject[] { null };
            this.PopulateControl(ctrl, objects);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the info on first use with CanEnableControl and DisableWhenNoSelection on, and
        /// wires it up: the info's change and validation events go to this provider, the control's
        /// TextChanged goes to the info, and the control's Disposed goes to
        /// OnExtendedComponentDisposed. Later calls return the existing entry and do not wire it
        /// again.
        /// </summary>
        private MultiSelectProviderInfo EnsureInfoExists(Control ctrl) {
            MultiSelectProviderInfo info = (MultiSelectProviderInfo) this.ExtendedComponents[ctrl];
            if (info == null) {
                info = new MultiSelectProviderInfo(this);
                this.ExtendedComponents[ctrl] = info;
                info.CanEnableControl = true;
                info.DisableWhenNoSelection = true;
                info.ControlValueChanged += new EventHandler<ControlValueChangedEventArgs>(this.OnControlValueChanged);
                info.ControlValidationStateChanged += new EventHandler<ControlValidationStateChangedEventArgs>(this.OnControlValidationStateChanged);
                ctrl.TextChanged += new EventHandler(info.HandleChangeEvent);
                ctrl.Disposed += new EventHandler(this.OnExtendedComponentDisposed);
            }
            return info;
        }

        /// <summary>
        /// Calls the delegate once per data object, in order, and returns the results; a null array
        /// gives an empty result. DynamicInvoke wraps any exception from the delegate in
        /// TargetInvocationException.
        /// </summary>
        protected virtual object[] GetMultiSelectData(ElteLix.Administrator.DataObjects.IDataObject[] objects, Delegate callback) {
            int num = (objects == null) ? 0 : objects.Length;
            object[] objArray = new object[num];
            for (int i = 0; i < num; i++) {
                objArray[i] = callback.DynamicInvoke(new object[] { objects[i] });
            }
            return objArray;
        }

        public bool HasControlValueChanged(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            return this.GetMultiSelectProviderInfo(ctrl).ControlChanged;
        }

        private void InitializeComponent() {
            this.components = new Container();
        }

        /// <summary>
        /// Creates the info if needed and replaces any earlier delegates. A null populate delegate
        /// makes populating skip the control's value, and a null save delegate makes saving skip
        /// the control.
        /// </summary>
        protected virtual void InternalConfigureControl(Control ctrl, Delegate populateDelegate, Delegate saveDelegate) {
            MultiSelectProviderInfo info = this.EnsureInfoExists(ctrl);
            info.PopulateDelegate = populateDelegate;
            info.SaveDelegate = saveDelegate;
        }

        /// <summary>
        /// Re-evaluates the direct dependents of the sender. They are enabled only if the sender is
        /// enabled and, when the sender is an IMultiSelectEditor, it shows at least one value.
        /// Dependents with CanEnableControl off are left alone, and deeper descendants are not
        /// touched here.
        /// </summary>
        private void OnControlValidationStateChanged(object sender, ControlValidationStateChangedEventArgs e) {
            if (sender == null) {
                throw new ArgumentNullException("sender");
            }
            Control parent = (Control) sender;
            IMultiSelectEditor editor = parent as IMultiSelectEditor;
            bool enable = parent.Enabled && ((editor == null) || ((editor.DisplayedValues != null) && (editor.DisplayedValues.Length > 0)));
            foreach (DictionaryEntry entry in this.ExtendedComponents) {
                MultiSelectProviderInfo info = (MultiSelectProviderInfo) entry.Value;
                if (info.CanEnableControl && (info.DependsUpon == parent)) {
                    ((Control) entry.Key).Enabled = enable;
                }
            }
        }

        /// <summary>
        /// Subscribers are not notified while UpdatingData is true.
        /// </summary>
        protected virtual void OnControlValueChanged(ControlValueChangedEventArgs e) {
            if (!this.UpdatingData && (this.controlValueChanged != null)) {
                this.controlValueChanged(this, e);
            }
        }

        /// <summary>
        /// Ignored while monitoring is active, so values set by PopulateControls are not taken as
        /// edits. Otherwise the sender is marked as changed, added once to changedControls, and the
        /// public event is raised.
        /// </summary>
        private void OnControlValueChanged(object sender, ControlValueChangedEventArgs e) {
            if (sender == null) {
                throw new ArgumentNullException("sender");
            }
            if (this.changeMonitorCount > 0) {
                return;
            }
            this.GetMultiSelectProviderInfo((Control) sender).ControlChanged = true;
            if (!this.changedControls.Contains(sender)) {
                this.changedControls.Add(sender);
            }
            this.OnControlValueChanged(e);
        }

        /// <summary>
        /// Populates only the given control, with disabling allowed, without the change-monitoring
        /// bracket and without visiting its dependents.
        /// </summary>
        public virtual void PopulateControl(Control ctrl, params ElteLix.Administrator.DataObjects.IDataObject[] objects) {
            ControlVisitorInfo visitorInfo = new ControlVisitorInfo(objects);
            this.PopulateControl(ctrl, visitorInfo);
        }

        /// <summary>
        /// Visitor step for one control; it always returns true, so the walk always goes on to the
        /// control's dependents.
        /// </summary>
        private bool PopulateControl(Control ctrl, ControlVisitorInfo visitorInfo) {
            MultiSelectProviderInfo info = this.GetMultiSelectProviderInfo(ctrl);
            ElteLix.Administrator.DataObjects.IDataObject[] dataObjects = visitorInfo.DataObjects;
            // Only the first element decides whether there is a selection.
            bool hasSelection = (dataObjects != null) && (dataObjects.Length > 0) && (dataObjects[0] != null);
            object[] data = new object[0];
            if (hasSelection && (info.PopulateDelegate != null)) {
                // With multi-select off, only the first object is read, even when several are
                // given.
                data = info.EnableMultiSelect ? this.GetMultiSelectData(dataObjects, info.PopulateDelegate) : this.GetMultiSelectData(new ElteLix.Administrator.DataObjects.IDataObject[] { dataObjects[0] }, info.PopulateDelegate);
            }
            // The display value is valid only if all read values are equal: 5, 5, 7 give valid
            // false and a null display value, and 5, 5, 5 give 5. No values at all give valid true
            // but a null display value.
            bool displayValueValid = true;
            for (int i = 1; i < data.Length; i++) {
                if (!object.Equals(data[0], data[i])) {
                    displayValueValid = false;
                    break;
                }
            }
            object displayValue = (displayValueValid && (data.Length > 0)) ? data[0] : null;
            BeforePopulateEventArgs e = new BeforePopulateEventArgs(ctrl, data, info.EnableMultiSelect, displayValueValid, displayValue);
            // Handlers may set Handled to skip the assignment below, or call SetData to change
            // what an IMultiSelectEditor receives; DisplayValue is not recomputed from new data.
            info.RaiseBeforePopulateControl(e);
            if (!e.Handled && (info.PopulateDelegate != null)) {
                IMultiSelectEditor editor = ctrl as IMultiSelectEditor;
                BaseEdit edit = ctrl as BaseEdit;
                // A multi-select editor receives all the values and a DevExpress BaseEdit receives
                // the common value or null. Any other control gets text, formatted by
                // DisplayFormat when one is set, or empty text when the values differ or are
                // missing.
                if (editor != null) {
                    editor.DisplayedValues = e.GetData();
                } else if (edit != null) {
                    edit.EditValue = e.DisplayValueValid ? e.DisplayValue : null;
                } else {
                    string text = string.Empty;
                    if (e.DisplayValueValid && (e.DisplayValue != null)) {
                        text = (info.DisplayFormat != null) ? info.DisplayFormat.GetDisplayText(e.DisplayValue) : e.DisplayValue.ToString();
                    }
                    ctrl.Text = text;
                }
            }
            // A control is enabled when its parent is absent or enabled and there is either a
            // selection or DisableWhenNoSelection is off. The parent was visited first in this
            // walk, so its Enabled already reflects this pass. When the walk forbids disabling,
            // the last term keeps an enabled control enabled: with no selection, default settings
            // and ClearControls(false), the first term is false and the control keeps its current
            // state.
            if (info.CanEnableControl) {
                bool parentEnabled = (info.DependsUpon == null) || info.DependsUpon.Enabled;
                PopulateControlsVisitorInfo populateInfo = visitorInfo as PopulateControlsVisitorInfo;
                bool canDisable = (populateInfo == null) || populateInfo.CanDisableControls;
                ctrl.Enabled = (parentEnabled && (hasSelection || !info.DisableWhenNoSelection)) || (!canDisable && ctrl.Enabled);
            }
            // The freshly populated value becomes the baseline, so the control no longer counts as
            // changed.
            info.ControlChanged = false;
            this.changedControls.Remove(ctrl);
            info.RaiseAfterPopulateControl(EventArgs.Empty);
            return true;
        }

        public virtual void PopulateControls(params ElteLix.Administrator.DataObjects.IDataObject[] objects) {
            this.PopulateControls(true, false, objects);
        }

        /// <summary>
        /// Same as above for a single object, with the caller's isNewItem stored in the visitor
        /// info.
        /// </summary>
        public virtual void PopulateControls(ElteLix.Administrator.DataObjects.IDataObject newObject, bool isNewItem) {
            this.PopulateControls(true, isNewItem, new ElteLix.Administrator.DataObjects.IDataObject[] { newObject });
        }

        /// <summary>
        /// Resets the change list, collects the root controls (those with no DependsUpon) and walks
        /// the tree from them. The try/finally brings the monitoring counter back to its earlier
        /// value even if a delegate or handler throws.
        /// </summary>
        private void PopulateControls(bool canDisableControls, bool isNewItem, params ElteLix.Administrator.DataObjects.IDataObject[] objects) {
            PopulateControlsVisitorInfo visitorInfo = new PopulateControlsVisitorInfo(objects, canDisableControls, isNewItem);
            this.changedControls.Clear();
            ArrayList controlsToVisit = new ArrayList();
            foreach (DictionaryEntry entry in this.ExtendedComponents) {
                if (((MultiSelectProviderInfo) entry.Value).DependsUpon == null) {
                    controlsToVisit.Add(entry.Key);
                }
            }
            this.StartMonitoringChanges();
            try {
                this.VisitControls(controlsToVisit, new VisitControlAction(this.PopulateControl), visitorInfo);
            } finally {
                this.StopMonitoringChanges();
            }
        }

        public void RemoveAfterPopulateEventHandler(Control ctrl, EventHandler handler) {
            this.GetMultiSelectProviderInfo(ctrl).PopulatedControl -= handler;
        }

        public void RemoveBeforePopulateEventHandler(Control ctrl, EventHandler<BeforePopulateEventArgs> handler) {
            this.GetMultiSelectProviderInfo(ctrl).PopulateControl -= handler;
        }

        public void RemoveBeforeSaveEventHandler(Control ctrl, EventHandler<BeforeSaveEventArgs> handler) {
            this.GetMultiSelectProviderInfo(ctrl).SaveData -= handler;
        }

        /// <summary>
        /// Walks the whole tree from the roots, so a parent is saved before its dependents, and
        /// writes each changed control to all given objects.
        /// </summary>
        public virtual void SaveChanges(params ElteLix.Administrator.DataObjects.IDataObject[] objects) {
            this.VisitControls(null, new VisitControlAction(this.SaveControlChanges), new ControlVisitorInfo(objects));
        }

        /// <summary>
        /// ResetValueIsEnumItem and ShouldSerializeValueIsEnumItem give the designer the default
        /// for the ValueIsEnumItem extender property: true for IMultiSelectEditor controls and
        /// false for all others.
        /// </summary>
        private void ResetValueIsEnumItem(Control ctrl) {
            this.SetValueIsEnumItem(ctrl, GetDefaultValueIsEnumItemValue(ctrl));
        }

        private bool ShouldSerializeValueIsEnumItem(Control ctrl) {
            return (this.GetValueIsEnumItem(ctrl) != GetDefaultValueIsEnumItemValue(ctrl));
        }

        /// <summary>
        /// Saves only if the control is enabled, marked as changed and has a save delegate, and
        /// only if the object array is not null.
        /// </summary>
        private bool SaveControlChanges(Control ctrl, ControlVisitorInfo visitorInfo) {
            MultiSelectProviderInfo info = this.GetMultiSelectProviderInfo(ctrl);
            ElteLix.Administrator.DataObjects.IDataObject[] dataObjects = visitorInfo.DataObjects;
            if (ctrl.Enabled && info.ControlChanged && (info.SaveDelegate != null) && (dataObjects != null)) {
                object originalValue = null;
                // The original value is read from the first object only, so handlers have
                // something to compare against.
                if ((info.PopulateDelegate != null) && (dataObjects.Length > 0) && (dataObjects[0] != null)) {
                    originalValue = info.PopulateDelegate.DynamicInvoke(new object[] { dataObjects[0] });
                }
                BaseEdit edit = ctrl as BaseEdit;
                // A BaseEdit supplies its EditValue; any other control supplies its Text string.
                object newValue = (edit != null) ? edit.EditValue : ctrl.Text;
                BeforeSaveEventArgs eventArgs = new BeforeSaveEventArgs(ctrl, originalValue, newValue);
                info.RaiseBeforeSaveData(eventArgs);
                if (!eventArgs.Handled) {
                    // The target type is the last parameter of the save delegate's Invoke method,
                    // which is the value passed after the data object.
                    ParameterInfo[] parameters = info.SaveDelegate.GetType().GetMethod("Invoke").GetParameters();
                    Type valueType = parameters[parameters.Length - 1].ParameterType;
                    object value = eventArgs.NewValue;
                    // Empty text becomes null for any target type other than string, so a cleared
                    // field saves null instead of failing conversion.
                    if ((value is string) && (((string) value).Length == 0) && (valueType != typeof(string))) {
                        value = null;
                    }
                    // Converts IConvertible values that do not already fit, using the current
                    // culture. With a value parameter of type Int32, the text "12" becomes 12,
                    // while text such as "abc" makes Convert.ChangeType throw FormatException.
                    if ((value != null) && !valueType.IsInstanceOfType(value) && (value is IConvertible) && typeof(IConvertible).IsAssignableFrom(valueType)) {
                        value = Convert.ChangeType(value, valueType, CultureInfo.CurrentCulture);
                    }
                    // The same converted value is written to every non-null object.
                    foreach (ElteLix.Administrator.DataObjects.IDataObject dataObject in dataObjects) {
                        if (dataObject != null) {
                            info.SaveDelegate.DynamicInvoke(new object[] { dataObject, value });
                        }
                    }
                }
                // The changed flag is cleared even when a handler marked the save as handled.
                info.ControlChanged = false;
                this.changedControls.Remove(ctrl);
            }
            return true;
        }

        private void SetIgnoreErrors(Control ctrl, bool ignoreErrors) {
            this.GetMultiSelectProviderInfo(ctrl).AutoSave = ignoreErrors;
        }

        /// <summary>
        /// Only the outermost call hooks each multi-select editor's DisplayValuesChanged to its
        /// info, and removing the handler before adding it keeps it from being attached twice. For
        /// Start, Start, Stop, Stop, the hook is added on the first call and removed on the last.
        /// </summary>
        private void StartMonitoringChanges() {
            if ((this.changeMonitorCount++ == 0) && (this.ExtendedComponents != null)) {
                foreach (DictionaryEntry entry in this.ExtendedComponents) {
                    Control key = (Control) entry.Key;
                    MultiSelectProviderInfo provider = (MultiSelectProviderInfo) entry.Value;
                    if (provider.EnableMultiSelect && (key is IMultiSelectEditor)) {
                        IMultiSelectEditor editor = (IMultiSelectEditor) key;
                        editor.DisplayValuesChanged -= provider.HandleEnableStateChangeEvent;
                        editor.DisplayValuesChanged += provider.HandleEnableStateChangeEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks only when the outermost monitoring call ends.
        /// </summary>
        private void StopMonitoringChanges() {
            if ((--this.changeMonitorCount == 0) && (this.ExtendedComponents != null)) {
                foreach (DictionaryEntry entry in this.ExtendedComponents) {
                    Control key = (Control) entry.Key;
                    MultiSelectProviderInfo provider = (MultiSelectProviderInfo) entry.Value;
                    if (provider.EnableMultiSelect && (key is IMultiSelectEditor)) {
                        ((IMultiSelectEditor) key).DisplayValuesChanged -= provider.HandleEnableStateChangeEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first walk in which each control is followed by the subtree of its dependents; the
        /// visit order is returned. With B depending on A and C on B, the order is A, B, C. Sibling
        /// order follows the Hashtable and is not defined, and a null list makes the walk start
        /// from the roots.
        /// </summary>
        private ArrayList VisitControls(ArrayList controlsToVisit, VisitControlAction action, ControlVisitorInfo visitorInfo) {
            if (controlsToVisit == null) {
                controlsToVisit = new ArrayList();
                foreach (DictionaryEntry entry in this.ExtendedComponents) {
                    if (((MultiSelectProviderInfo) entry.Value).DependsUpon == null) {
                        controlsToVisit.Add(entry.Key);
                    }
                }
            }
            ArrayList list = new ArrayList();
            foreach (Control control in controlsToVisit) {
                list.Add(control);
                // A false result skips the control's dependents but keeps the control in the
                // returned list.
                if (!action(control, visitorInfo)) {
                    continue;
                }
                ArrayList list2 = new ArrayList();
                // Finds the direct dependents by scanning the whole table for each visited
                // control.
                foreach (DictionaryEntry entry in this.ExtendedComponents) {
                    if (((MultiSelectProviderInfo) entry.Value).DependsUpon == control) {
                        list2.Add(entry.Key);
                    }
                }
                if (list2.Count > 0) {
                    list.AddRange(this.VisitControls(list2, action, visitorInfo));
                }
            }
            return list;
        }

        /// <summary>
        /// True while any control has an edit that has not been saved since the last populate or
        /// save.
        /// </summary>
        [Browsable(false)]
        public bool ControlValuesChanged {
            get {
                return (this.changedControls.Count > 0);
            }
        }

        /// <summary>
        /// The Get and Set pairs below back the extender properties named in the ProvideProperty
        /// attributes. A control without an info reports true here, and no info is created for it.
        /// </summary>
        [Category(".Evritro Multiple Selection"), Description("Specifies whether the given control can be enabled or disabled by the multi select provider."), DefaultValue(true)]
        public virtual bool GetCanEnableControl(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            MultiSelectProviderInfo info = (MultiSelectProviderInfo) this.ExtendedComponents[ctrl];
            return ((info == null) || info.CanEnableControl);
        }

        public virtual void SetCanEnableControl(Control ctrl, bool canEnable) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            this.GetMultiSelectProviderInfo(ctrl).CanEnableControl = canEnable;
        }

        /// <summary>
        /// SetDependsUpon rejects cycles before storing. The parent is populated and saved before
        /// this control and drives its enabling.
        /// </summary>
        [Description("Specifies the control on which this control depends, i.e. the specified control will be handled before this control by the MultiSelectProvider."), DefaultValue((string) null), Category(".Evritro Multiple Selection")]
        public virtual Control GetDependsUpon(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            return this.GetMultiSelectProviderInfo(ctrl).DependsUpon;
        }

        public virtual void SetDependsUpon(Control ctrl, Control parentControl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            this.CheckForCircularReference(ctrl, parentControl);
            this.GetMultiSelectProviderInfo(ctrl).DependsUpon = parentControl;
        }

        [Description("Determines whether to disable this control if no items are selected."), Category(".Evritro Multiple Selection"), DefaultValue(true)]
        public virtual bool GetDisableWhenNoSelection(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            return this.GetMultiSelectProviderInfo(ctrl).DisableWhenNoSelection;
        }

        public virtual void SetDisableWhenNoSelection(Control ctrl, bool disableWhenNoSelection) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            this.GetMultiSelectProviderInfo(ctrl).DisableWhenNoSelection = disableWhenNoSelection;
        }

        /// <summary>
        /// Returns null for a control that has no info, without creating one.
        /// </summary>
        [Category(".Evritro Multiple Selection"), Description("Determines the display format for data in the control.")]
        public virtual FormatInfo GetDisplayFormat(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            MultiSelectProviderInfo info = (MultiSelectProviderInfo) this.ExtendedComponents[ctrl];
            if (info == null) {
                return null;
            }
            return info.DisplayFormat;
        }

        public virtual void SetDisplayFormat(Control ctrl, FormatInfo displayFormat) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            this.GetMultiSelectProviderInfo(ctrl).DisplayFormat = displayFormat;
        }

        /// <summary>
        /// Virtual so that a subclass can supply the table that the walks and lookups in this class
        /// read.
        /// </summary>
        protected virtual Hashtable ExtendedComponents {
            get {
                return this.extendedComponents;
            }
        }

        /// <summary>
        /// Returns false for a control that has no info.
        /// </summary>
        [Category(".Evritro Multiple Selection"), DefaultValue(false), Description("Determines whether this control supports multiple selection.")]
        public virtual bool GetEnableMultiSelect(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            MultiSelectProviderInfo info = (MultiSelectProviderInfo) this.ExtendedComponents[ctrl];
            return ((info != null) && info.EnableMultiSelect);
        }

        public virtual void SetEnableMultiSelect(Control ctrl, bool enable) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            this.GetMultiSelectProviderInfo(ctrl).EnableMultiSelect = enable;
        }

        /// <summary>
        /// Returns false for a control that has no info.
        /// </summary>
        [Category(".Evritro Multiple Selection"), Description("Determines whether a value for this control should be interpreted as an enumeration item.  \r\n                        The DataItem property provided by the DataDictionaryProvider must be set to an enumeration data item and included in the \r\n                        DataDictionaryProviders property of the MultiSelectProvider for this to work correctly.")]
        public virtual bool GetValueIsEnumItem(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            MultiSelectProviderInfo info = (MultiSelectProviderInfo) this.ExtendedComponents[ctrl];
            return ((info != null) && info.ValueIsEnumItem);
        }

        public void SetValueIsEnumItem(Control ctrl, bool valueIsEnumItem) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            this.GetMultiSelectProviderInfo(ctrl).ValueIsEnumItem = valueIsEnumItem;
        }

        private static bool GetDefaultValueIsEnumItemValue(Control ctrl) {
            return (ctrl is IMultiSelectEditor);
        }

        /// <summary>
        /// Carries the data objects through a tree walk; PopulateControl treats a plain instance as
        /// one that allows disabling.
        /// </summary>
        private class ControlVisitorInfo {
            private ElteLix.Administrator.DataObjects.IDataObject[] dataObjects;

            public ControlVisitorInfo(ElteLix.Administrator.DataObjects.IDataObject[] dataObjects) {
                this.dataObjects = dataObjects;
            }

            public ElteLix.Administrator.DataObjects.IDataObject[] DataObjects {
                get {
                    return this.dataObjects;
                }
            }
        }

        /// <summary>
        /// Adds the populate flags; CanDisableControls false keeps enabled controls enabled during
        /// the walk.
        /// </summary>
        private class PopulateControlsVisitorInfo : MultiSelectProvider.ControlVisitorInfo {
            private bool canDisableControls;
            private bool isNewItem;

            public PopulateControlsVisitorInfo(ElteLix.Administrator.DataObjects.IDataObject[] dataObjects, bool canDisableControls, bool isNewItem) : base(dataObjects) {
                this.canDisableControls = canDisableControls;
                this.isNewItem = isNewItem;
            }

            public bool CanDisableControls {
                get {
                    return this.canDisableControls;
                }
            }

            public bool IsNewItem {
                get {
                    return this.isNewItem;
                }
            }
        }

        /// <summary>
        /// Returns whether the walk should go on into the control's dependents.
        /// </summary>
        private delegate bool VisitControlAction(Control control, MultiSelectProvider.ControlVisitorInfo info);
    }
}
