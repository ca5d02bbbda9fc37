namespace ElteLix.Administrator {
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>A control that shows the values of several selected objects at once.</summary>
    public interface IMultiSelectEditor {
        object[] DisplayedValues { get; set; }

        event EventHandler DisplayValuesChanged;
    }

    /// <summary>A control that groups multi-select controls and knows their manager.</summary>
    public interface IMultiSelectAggregator {
        MultiSelectManager MSM { get; }
    }

    /// <summary>Ties a group of multi-select controls to their provider.</summary>
    public class MultiSelectManager {
        public MultiSelectManager(MultiSelectProvider multiSelectProvider) {
            this.MultiSelectProvider = multiSelectProvider;
        }

        public MultiSelectProvider MultiSelectProvider { get; private set; }
    }

    /// <summary>The type of the property a control edits, taken from the control's populate callback.</summary>
    public class PropertyAggregator {
        public PropertyAggregator(Type propertyType) {
            this.PropertyType = propertyType;
        }

        public Type PropertyType { get; private set; }
    }

    /// <summary>Combines the values of the selected objects into the one value a control shows.</summary>
    public static class CollectionAggregatorHelper {
        /// <summary>Null when nothing is selected or the values differ; else the common value.</summary>
        public static object Aggregate(bool hasNoSelection, object[] data, PropertyAggregator aggregator) {
            if (hasNoSelection || data == null || data.Length == 0) {
                return null;
            }
            object first = data[0];
            foreach (object value in data) {
                if (!Equals(first, value)) {
                    return null;
                }
            }
            return first;
        }
    }

    /// <summary>Called to fill a flags list from a value.</summary>
    internal delegate void delegate_InternalPopulateChanged(int data, bool combineWithExisting);

    public partial class MultiSelectProviderInfo {
        /// <summary>The provider the control belongs to.</summary>
        public MultiSelectProvider Provider {
            get { return this.provider; }
        }

        /// <summary>The property the control edits: the return type of its populate callback.</summary>
        public PropertyAggregator Aggregator {
            get {
                Delegate populate = this.PopulateDelegate;
                return new PropertyAggregator(populate == null ? typeof(object) : populate.Method.ReturnType);
            }
        }
    }

    public partial class MultiSelectProvider {
        /// <summary>The property aggregator of the extended control with that name.</summary>
        public PropertyAggregator GetPropertyAggregator(string controlName) {
            foreach (DictionaryEntry entry in this.ExtendedComponents) {
                if (((Control) entry.Key).Name == controlName) {
                    return ((MultiSelectProviderInfo) entry.Value).Aggregator;
                }
            }
            return new PropertyAggregator(typeof(object));
        }
    }
}

namespace ElteLix.Administrator.Controls {
    using System;

    /// <summary>The date and time boxes of the picker.</summary>
    public partial class DateTimePicker {
        public TimeUpDown Timepicker {
            get { return this.timeUpDown; }
        }

        public DatePicker Datepicker {
            get { return this.datePicker; }
        }
    }

    /// <summary>The picked date as a DateTime (DateTime.MinValue when none).</summary>
    public partial class DatePicker {
        public DateTime Value {
            get { return this.EditValue is DateTime ? (DateTime) this.EditValue : DateTime.MinValue; }
            set { this.EditValue = value; }
        }
    }
}
