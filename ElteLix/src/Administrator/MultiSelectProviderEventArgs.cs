/*
 * Event arguments for the provider's per-control populate and save hooks and for its change
 * notifications. Populate and save handlers can set Handled to take over the step, and the data or
 * new value they leave in the arguments is what the provider then uses.
 */
namespace ElteLix.Administrator {
    using System;
    using System.Windows.Forms;

    public abstract class ChangeDataEventArgs : EventArgs {
        private Control ctrl;
        private bool handled;

        protected ChangeDataEventArgs(Control ctrl) {
            this.ctrl = ctrl;
        }

        public Control Control {
            get {
                return this.ctrl;
            }
        }

        /// <summary>
        /// A handler sets this to true to stop the provider's own assignment or save for that
        /// control; bookkeeping such as clearing the changed flag still runs.
        /// </summary>
        public bool Handled {
            get {
                return this.handled;
            }
            set {
                this.handled = value;
            }
        }
    }

    public class BeforePopulateEventArgs : ChangeDataEventArgs {
        /// <summary>
        /// One value per data object that was read, in order; empty when there was no selection or
        /// no populate delegate.
        /// </summary>
        private object[] data;
        private object displayValue;
        private bool displayValueValid;
        private bool multiSelect;

        public BeforePopulateEventArgs(Control ctrl, object[] data, bool multiSelect, bool displayValueValid, object displayValue) : base(ctrl) {
            this.multiSelect = multiSelect;
            this.displayValueValid = displayValueValid;
            this.displayValue = displayValue;
            this.data = data;
        }

        public object[] GetData() {
            return this.data;
        }

        /// <summary>
        /// The replacement reaches only an IMultiSelectEditor; DisplayValue and DisplayValueValid
        /// keep their original values.
        /// </summary>
        public void SetData(object[] newData) {
            this.data = newData;
        }

        public object DisplayValue {
            get {
                return this.displayValue;
            }
        }

        /// <summary>
        /// True when all read values are equal, including when none were read.
        /// </summary>
        public bool DisplayValueValid {
            get {
                return this.displayValueValid;
            }
        }

        public bool MultiSelect {
            get {
                return this.multiSelect;
            }
        }
    }

    public class BeforeSaveEventArgs : ChangeDataEventArgs {
        private object originalValue;
        private object newValue;

        public BeforeSaveEventArgs(Control ctrl, object originalValue, object newValue) : base(ctrl) {
            this.originalValue = originalValue;
            this.newValue = newValue;
        }

        public object OriginalValue {
            get {
                return this.originalValue;
            }
        }

        /// <summary>
        /// A handler may replace this value; the provider then converts the result to the save
        /// delegate's value type and writes it.
        /// </summary>
        public object NewValue {
            get {
                return this.newValue;
            }
            set {
                this.newValue = value;
            }
        }
    }

    public class ControlChangedEventArgs : EventArgs {
        private Control changedControl;

        public ControlChangedEventArgs(Control changedControl) {
            this.changedControl = changedControl;
        }

        public Control ChangedControl {
            get {
                return this.changedControl;
            }
        }
    }

    public class ControlValueChangedEventArgs : ControlChangedEventArgs {
        public ControlValueChangedEventArgs(Control changedControl) : base(changedControl) {
        }
    }

    internal class ControlValidationStateChangedEventArgs : ControlChangedEventArgs {
        public ControlValidationStateChangedEventArgs(Control changedControl) : base(changedControl) {
        }
    }
}
