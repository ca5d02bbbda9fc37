/*
 * Exposes a user's three purse balances and their total as read-only, ordered properties. It also
 * exposes hidden settings read straight from the user's data row. Populate fills the purses from
 * the PurseLabel columns only when the dataset's config table has enough label entries.
 * UserPursesConverter supplies the fixed description shown for the collapsed object.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;


namespace ElteLix.Administrator.ContextViews.Users {
    using System.Collections.Generic;
    using System.Data;
    using TypeConverters;

    internal class UserPursesConverter: PropertySortOrderExpandableObjectConverter {
        public UserPursesConverter(): base() {
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            // Adds int, double and string to the source types the base already accepts.
            bool result = base.CanConvertFrom(context, sourceType);
            if (!result)
                if ((sourceType == typeof(int)) || (sourceType == typeof(double)) || (sourceType == typeof(string)))
                    result = true;
            return result;
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            object result = null;
            // Every string conversion yields the same description, whatever the purse values are.
            if (destinationType == typeof(string)) {
                result = "Updates the various purses belonging to this user (Sum of the three purses is equal to the Purse sum displayed).";
            }
            else
                result = base.ConvertTo(context, culture, value, destinationType);
            return result;
        }
    }
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    [TypeConverter(typeof(UserPursesConverter))]
    public class UserPurses:DataObject {
        private double _purse1;
        private double _purse2;
        private double _purse3;
        
        public UserPurses()
            : base(null) {
        }
        public UserPurses(DataRow dataRow)
            : base(dataRow) {
        }
        public override void Populate(DataRow dataRow) {
            base.Populate(dataRow);
            // Requires the row's dataset to hold a config table with service, keyname and ID
            // columns. The query picks the console's label rows in ID order.
            IEnumerable<DataRow> query = from xml in dataRow.Table.DataSet.Tables["config"].Rows.Cast<DataRow>()
                                                    where xml.Field<string>("service") == "Windows User Console" && xml.Field<string>("keyname") == "Label"
                                                    orderby xml.Field<int>("ID")
                                                    select xml;
            // At least two matching label rows are needed. With zero or one, the purses keep their
            // previous values, which are 0 on a new object.
            if(query != null && query.Count()>1) {
                // A null column counts as 0.
                this.Purse1 = Convert.ToDouble(dataRow.IsNull("PurseLabel1") ? 0 : dataRow["PurseLabel1"]);
                this.Purse2 = Convert.ToDouble(dataRow.IsNull("PurseLabel2") ? 0 : dataRow["PurseLabel2"]);
                this.Purse3 = Convert.ToDouble(dataRow.IsNull("PurseLabel3") ? 0 : dataRow["PurseLabel3"]);
            }
        }
        [TypeConverter(typeof(CurrencyConverter))]
        [PropertySortOrder(1)]
        [ReadOnly(true)]
        public double Purse1 {
            get {
                return this._purse1;
            }
            set {
                this._purse1 = value;
            }
        }
        [TypeConverter(typeof(CurrencyConverter))]
        [PropertySortOrder(2)]
        [ReadOnly(true)]
        public double Purse2 {
            get {
                return this._purse2;
            }
            set {
                this._purse2 = value;
            }
        }
        [TypeConverter(typeof(CurrencyConverter))]
        [PropertySortOrder(3)]
        [ReadOnly(true)]
        public double Purse3 {
            get {
                return this._purse3;
            }
            set {
                this._purse3 = value;
            }
        }
        [TypeConverter(typeof(CurrencyConverter))]
        [PropertySortOrder(4)]
        [ReadOnly(true)]
        public double Value {
            get {
                // Computed on each read, e.g. 10 + 2.5 + 0 gives 12.5.
                return Purse1 + Purse2 + Purse3;
            }
        }

        /// <summary>The purses of the user, read from the user's row.</summary>
        public UserPurses(User user)
            : this(user.DataRow) {
        }

        /// <summary>Whether the user's discount applies to the tuition purse (column discount_tuition).</summary>
        [Browsable(false)]
        public bool DiscountTuition {
            // False without a row or the column. A present column must hold a value
            // Convert.ToBoolean accepts, because DBNull is not screened here as it is in RowValue.
            get { return this.DataRow != null && this.DataRow.Table.Columns.Contains("discount_tuition") && Convert.ToBoolean(this.DataRow["discount_tuition"]); }
        }

        /// <summary>Whether the user's discount applies to what the user pays (column discount_pays).</summary>
        [Browsable(false)]
        public bool DiscountPays {
            get { return this.DataRow != null && this.DataRow.Table.Columns.Contains("discount_pays") && Convert.ToBoolean(this.DataRow["discount_pays"]); }
        }

        // The three purses under the names the insert uses.
        [Browsable(false)]
        public double TechnologyBalance { get { return Purse1; } }

        [Browsable(false)]
        public double TuitionBalance { get { return Purse2; } }

        [Browsable(false)]
        public double UserBalance { get { return Purse3; } }

        /// <summary>What the purses count: currency unless the row says pages and currency (column resource_type).</summary>
        [Browsable(false)]
        public CostCenterResourceType ResourceType {
            // Only a stored 1 means pages and currency; 0, 2, null or a missing column all give
            // Currency.
            get { return this.RowValue("resource_type", 0) == 1 ? CostCenterResourceType.PagesAndCurrency : CostCenterResourceType.Currency; }
        }

        /// <summary>Whether prepaid balances are shown (column prepaid_balance).</summary>
        [Browsable(false)]
        public bool PrepaidBalanceEnabled {
            // Any non-zero value enables it; a missing or null column disables it.
            get { return this.RowValue("prepaid_balance", 0) != 0; }
        }

        /// <summary>What one tuition resource costs (column tuition_cost).</summary>
        [Browsable(false)]
        public double TuitionCostPerResource {
            // The 0d default makes T double, so the stored value is converted to double.
            get { return this.RowValue("tuition_cost", 0d); }
        }

        /// <summary>
        /// Returns the default when there is no row, the column is absent or the value is null.
        /// Otherwise it converts with ChangeType to the default's type, so a string "1" read with
        /// default 0 becomes int 1.
        /// </summary>
        T RowValue<T>(string column, T defaultValue) {
            return this.DataRow != null && this.DataRow.Table.Columns.Contains(column) && !this.DataRow.IsNull(column)
                ? (T)Convert.ChangeType(this.DataRow[column], typeof(T)) : defaultValue;
        }

        /// <summary>Shows the purses again, in the current currency, after the balance changed.</summary>
        public void UpdateCurrencySymbol() {
            // An empty property name, by the INotifyPropertyChanged convention, marks every
            // property as changed, so each purse is read and formatted again.
            NotifyPropertyChanged(string.Empty);
        }
    }
}
