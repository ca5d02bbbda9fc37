/*
 * Holds per-control settings for a multi-select provider and relays events between controls and
 * subscribers. Control events come in through HandleChangeEvent and HandleEnableStateChangeEvent,
 * which wrap the sender in event args and re-raise them with that control as the sender. The
 * public Raise methods let outside code fire the populate and save events and learn whether
 * handlers stepped in. Settings start with auto-save, control enabling and disabling-when-empty
 * switched on.
 */
namespace ElteLix.Administrator {
    using System;
    using System.Windows.Forms;

    public partial class MultiSelectProviderInfo {
        private bool autoSave;
        private bool canEnableControl;
        private bool controlChanged;
        private Control dependsUpon;
        private bool disableWhenNoSelection;
        private FormatInfo displayFormat;
        private bool enableMultiSelect;
        private Delegate populateDelegate;
        private MultiSelectProvider provider;
        private Delegate saveDelegate;
        private bool valueIsEnumItem;

        /// <summary>
        /// The provider is stored as given, with no null check, and cannot be replaced later. Flags
        /// not set here, such as EnableMultiSelect and ValueIsEnumItem, start false, and
        /// DisplayFormat starts as a fresh FormatInfo.
        /// </summary>
        public MultiSelectProviderInfo(MultiSelectProvider provider) {
            this.autoSave = true;
            this.canEnableControl = true;
            this.disableWhenNoSelection = true;
            this.displayFormat = new FormatInfo();
            this.provider = provider;
        }

        /// <summary>
        /// The sender is cast with 'as', so a sender that is not a Control gives a null
        /// ChangedControl instead of throwing.
        /// </summary>
        internal void HandleChangeEvent(object sender, EventArgs e) {
            this.OnControlValueChanged(new ControlValueChangedEventArgs(sender as Control));
        }

        /// <summary>
        /// While CanEnableControl is false, the notification is dropped outright, not deferred
        /// until the flag turns true again.
        /// </summary>
        internal void HandleEnableStateChangeEvent(object sender, EventArgs e) {
            if (this.CanEnableControl) {
                this.OnControlValidationStateChanged(new ControlValidationStateChangedEventArgs(sender as Control));
            }
        }

        protected virtual void OnAfterPopulateControl(EventArgs e) {
            if (this.PopulatedControl != null) {
                this.PopulatedControl(this, e);
            }
        }

        protected virtual void OnBeforePopulateControl(BeforePopulateEventArgs e) {
            if (this.PopulateControl != null) {
                this.PopulateControl(this, e);
            }
        }

        protected virtual void OnBeforeSaveData(BeforeSaveEventArgs e) {
            if (this.SaveData != null) {
                this.SaveData(this, e);
            }
        }

        /// <summary>
        /// Handlers receive the changed control as sender rather than this object. The event is
        /// internal, so only code in the same assembly can subscribe.
        /// </summary>
        internal virtual void OnControlValidationStateChanged(ControlValidationStateChangedEventArgs e) {
            if (this.ControlValidationStateChanged != null) {
                this.ControlValidationStateChanged(e.ChangedControl, e);
            }
        }

        /// <summary>
        /// As with validation changes, the control itself is passed as sender, so one handler can
        /// serve many controls.
        /// </summary>
        protected virtual void OnControlValueChanged(ControlValueChangedEventArgs e) {
            if (this.ControlValueChanged != null) {
                this.ControlValueChanged(e.ChangedControl, e);
            }
        }

        /// <summary>
        /// The flag is read before handlers run, so the result is true only when nobody was
        /// subscribed at call time. For example, with one subscriber it returns false whatever that
        /// handler does.
        /// </summary>
        public bool RaiseAfterPopulateControl(EventArgs e) {
            bool flag = this.PopulatedControl == null;
            this.OnAfterPopulateControl(e);
            return flag;
        }

        /// <summary>
        /// Handlers signal through e.Handled. With no subscribers the result is whatever value the
        /// caller put in e beforehand.
        /// </summary>
        public bool RaiseBeforePopulateControl(BeforePopulateEventArgs e) {
            this.OnBeforePopulateControl(e);
            return e.Handled;
        }

        /// <summary>
        /// Nothing is returned here, so callers must inspect e after the call to see what handlers
        /// decided.
        /// </summary>
        public void RaiseBeforeSaveData(BeforeSaveEventArgs e) {
            this.OnBeforeSaveData(e);
        }

        public bool AutoSave {
            get {
                return this.autoSave;
            }
            set {
                this.autoSave = value;
            }
        }

        public bool CanEnableControl {
            get {
                return this.canEnableControl;
            }
            set {
                this.canEnableControl = value;
            }
        }

        /// <summary>
        /// This class only stores the flag. Raising ControlValueChanged does not set it.
        /// </summary>
        public bool ControlChanged {
            get {
                return this.controlChanged;
            }
            set {
                this.controlChanged = value;
            }
        }

        public Control DependsUpon {
            get {
                return this.dependsUpon;
            }
            set {
                this.dependsUpon = value;
            }
        }

        public bool DisableWhenNoSelection {
            get {
                return this.disableWhenNoSelection;
            }
            set {
                this.disableWhenNoSelection = value;
            }
        }

        public FormatInfo DisplayFormat {
            get {
                return this.displayFormat;
            }
            set {
                this.displayFormat = value;
            }
        }

        public bool EnableMultiSelect {
            get {
                return this.enableMultiSelect;
            }
            set {
                this.enableMultiSelect = value;
            }
        }

        public bool ValueIsEnumItem {
            get {
                return this.valueIsEnumItem;
            }
            set {
                this.valueIsEnumItem = value;
            }
        }

        public event EventHandler PopulatedControl;

        public event EventHandler<BeforePopulateEventArgs> PopulateControl;

        public event EventHandler<BeforeSaveEventArgs> SaveData;

        internal event EventHandler<ControlValidationStateChangedEventArgs> ControlValidationStateChanged;

        public event EventHandler<ControlValueChangedEventArgs> ControlValueChanged;

        public Delegate PopulateDelegate {
            get {
                return this.populateDelegate;
            }
            set {
                this.populateDelegate = value;
            }
        }

        /// <summary>
        /// Read-only, so it always returns the provider passed to the constructor.
        /// </summary>
        public MultiSelectProvider MultiSelectProvider {
            get {
                return this.provider;
            }
        }

        public Delegate SaveDelegate {
            get {
                return this.saveDelegate;
            }
            set {
                this.saveDelegate = value;
            }
        }
    }
}
