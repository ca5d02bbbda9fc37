/*
 * Models one billing transaction for the administration console and builds the query that loads
 * transactions together with their server, bank, user, type and offline flag. The static Accessor
 * assembles a DataAccessor over the transactions table with its joins. The static Populate fills
 * that query into a DataTable. The instance Populate then copies each recognised column of a row
 * into the object's fields. OnPropertyChanged places the billing values into custom properties
 * under the billing category. JobAttributesStringConverter turns text made of key=value lines into
 * a case-insensitive sorted list and turns such a list back into text.
 */
using System;
using DevExpress.Data;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Printers;
using ElteLix.Administrator.ContextViews.Banks;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.TypeConverters;
using System.Linq;
using ElteLix.Com;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>
    /// Converts between a text of "key=value" lines and a SortedList of the same pairs, in either
    /// direction, through ConvertTo.
    /// </summary>
    class JobAttributesStringConverter : TypeConverter
    {
        /// <summary>
        /// The key is a run of word characters directly before '='. The value is everything after
        /// that '=' up to the end of the line, because '.' does not match a newline.
        /// ExplicitCapture keeps only the named groups.
        /// </summary>
        private static readonly Regex AttributeRegex = new Regex("(?<key>\\w+)=(?<value>.+)(?:\n|$)", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == null)
                throw new ArgumentNullException("sourceType");

            return (sourceType == typeof(string));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            return (destinationType == typeof(string) || destinationType == typeof(SortedList<string, string>));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (value is string && (destinationType == typeof(SortedList<string, string>)))
            {
                // The comparer makes keys that differ only in case count as the same key. For
                // example, "Copies=1\ncopies=2" makes Add throw an ArgumentException on the second
                // line.
                var jobAttributes = new SortedList<string, string>(StringComparer.InvariantCultureIgnoreCase);
                // A line with no "word=" part produces no match and is skipped, so free text
                // between attribute lines is ignored.
                foreach (var match in AttributeRegex.Matches((string)value).Cast<Match>().Where(x => x.Success))
                {
                    jobAttributes.Add(match.Groups["key"].Value, match.Groups["value"].Value);
                }
                return jobAttributes;
            }
            else if (value is SortedList<string, string> && (destinationType == typeof(string)))
            {
                // Each pair becomes "key=value\n", in the list's sorted key order, and the pairs
                // are concatenated. For example, {B=2, a=1} gives "a=1\nB=2\n". The seed is null,
                // so an empty list yields null rather than an empty string.
                return ((SortedList<string, string>)value).Select(r => String.Concat(r.Key, "=", r.Value, "\n")).Aggregate<string, string>(null, (r, n) => r + n);
            }
            else
            {
                // Any other pairing of value and destination throws NotSupportedException,
                // including string to string.
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Represents a billing transaction.
    /// </summary>
    [Serializable()]
    [RefreshDataObjectPolicy(typeof(Servers.Server), DisableCascadeRefresh = true)]
    [ResourceDefinition(ReferenceType = "Context:Transactions", ManagementZonePrivileges = false, ObjectLevelPrivileges = false)]
    public partial class Transaction : DataObject, IDatabaseRefreshAction, IComparable
    {
        #region Members

        /// <summary>
        /// The table name used by Accessor here and by the archive export query in
        /// TransactionDataView.
        /// </summary>
        public const string DBTableName = "transactions";

        /// <summary>
        /// These names appear both in Populate's switch and in Columns, so the archive column
        /// indexes and the row reading agree on the same spelling.
        /// </summary>
        public const string UniFlowQtyFieldName = "qty";
        public const string UniFlowQty2FieldName = "qty2";
        public const string UniFlowReferenceFieldName = "reference";
        public const string UniFlowAddInfoFieldName = "additional_info";
        public const string UniFlowAddInfo2FieldName = "additional_info2";
        public const string UniFlowAddInfo3FieldName = "additional_info3";
        public const string UniFlowAddInfo4FieldName = "additional_info4";
        public const string UniFlowAddInfo5FieldName = "additional_info5";

        /// <summary>The names of the columns Populate reads, by their index in an archived row.</summary>
        public static readonly string[] Columns = { "id", "user", "time", "type", "typeCode", "ttypeId", "cardId", "amount", "costCenters",
            UniFlowQtyFieldName, UniFlowQty2FieldName, UniFlowReferenceFieldName, UniFlowAddInfoFieldName, UniFlowAddInfo2FieldName,
            UniFlowAddInfo3FieldName, UniFlowAddInfo4FieldName, UniFlowAddInfo5FieldName, "isOffline" };

        private Server _server = null;

        private Bank _bank = null;
        private int id;
        private string user;
        private DateTime time;
        private string type;
        private string typeCode;
        private int ttypeId;
        private string cardId;
        private double? amount;
        private string costCenters;
        private bool isOffline;

        #endregion

        #region Constructors

        public Transaction() : this(null) { }

        public Transaction(DataRow dataRow)
            : base(dataRow)
        {
            ResourceObject resource = new ResourceObject(this.GetType());
        }

        
        /// <summary>
        /// Fields are matched by column name, so a row carrying Accessor's aliases and a plain row
        /// of the transactions table both fill the object. Columns not named in the switch are
        /// ignored. A field whose column is absent keeps its current value.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            // serverName and bankName exist only as aliases in Accessor's select list. A row
            // without them, such as one read with "*", leaves both names null.
            DBServerName = dataRow.Table.Columns.Contains("serverName") ? Convert.ToString(dataRow["serverName"]) : null;
            DBBankName = dataRow.Table.Columns.Contains("bankName") ? Convert.ToString(dataRow["bankName"]) : null;

            foreach (DataColumn dataColumn in dataRow.Table.Columns)
            {
                switch (dataColumn.ColumnName)
                {
                    case "id": this.id = Convert.ToInt32(dataRow[dataColumn]); break;
                    case "user": this.user = Convert.ToString(dataRow[dataColumn]); break;
                    case "time": this.time = Convert.ToDateTime(dataRow[dataColumn]); break;
                    case "type": this.type = Convert.ToString(dataRow[dataColumn]); break;
                    case "typeCode": this.typeCode = Convert.ToString(dataRow[dataColumn]); break;
                    case "ttypeId": this.ttypeId = Convert.ToInt32(dataRow[dataColumn]); break;
                    case "cardId": this.cardId = Convert.ToString(dataRow[dataColumn]); break;
                    case "amount": this.amount = Convert.ToDouble(dataRow[dataColumn]); break;
                    case "costCenters": this.costCenters = Convert.ToString(dataRow[dataColumn]); break;

                    // qty and qty2 keep DBNull as null and otherwise box an int, which is why
                    // their properties are typed as object.
                    case Transaction.UniFlowQtyFieldName: this.Qty = (dataRow[dataColumn] != DBNull.Value) ? (object)Convert.ToInt32(dataRow[dataColumn]) : null; break;
                    case Transaction.UniFlowQty2FieldName: this.Qty2 = (dataRow[dataColumn] != DBNull.Value) ? (object)Convert.ToInt32(dataRow[dataColumn]) : null; break;
                    // Convert.ToString turns DBNull into an empty string, so these text columns
                    // become "" rather than null.
                    case Transaction.UniFlowReferenceFieldName: this.Reference = Convert.ToString(dataRow[dataColumn]); break;
                    case Transaction.UniFlowAddInfoFieldName: this.Additional_Info = Convert.ToString(dataRow[dataColumn]); break;
                    case Transaction.UniFlowAddInfo2FieldName: this.Additional_Info2 = Convert.ToString(dataRow[dataColumn]); break;
                    case Transaction.UniFlowAddInfo3FieldName: this.Additional_Info3 = Convert.ToString(dataRow[dataColumn]); break;
                    case Transaction.UniFlowAddInfo4FieldName: this.Additional_Info4 = Convert.ToString(dataRow[dataColumn]); break;
                    case Transaction.UniFlowAddInfo5FieldName: this.Additional_Info5 = Convert.ToString(dataRow[dataColumn]); break;

                    // The value is compared as text with "1". Only a value whose text is exactly
                    // "1" sets the flag, and DBNull gives false.
                    case "isOffline":
                        var o = dataRow[dataColumn];
                        if (o == null)
                        {
                            this.isOffline = true;  // Risky....
                        }
                        else
                        {
                            this.isOffline = (o.ToString() == "1");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// For Amount, CostCenters and IsOffline, this looks for a custom property on the sender
        /// with the changed property's name. If one is found, it is moved into the billing
        /// category. If not, a new property named Cost, Cost Centers or Offline Transaction is
        /// created on this object with the current value and the SR resource manager. Every other
        /// property goes to the base handler.
        /// </summary>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataObjectCustomProperty p;

            switch (e.PropertyName)
            {
                case "Amount":
                    p = ((DataObject)sender).GetCustomProperties().FirstOrDefault(x => x.Name == e.PropertyName);
                    if (p != null)
                    {
                        p.Category = "Transaction.Category.Billing";
                    }
                    else
                    {
                        this.CreateCustomProperty("Transaction.Category.Billing", "Cost", this.Amount).ResourceManagerId = "ElteLix.Administrator.StringResources.SR";
                    }
                    break;
                case "CostCenters":
                    p = ((DataObject)sender).GetCustomProperties().FirstOrDefault(x => x.Name == e.PropertyName);
                    if (p != null)
                    {
                        p.Category = "Transaction.Category.Billing";
                    }
                    else
                    {
                        this.CreateCustomProperty("Transaction.Category.Billing", "Cost Centers", this.CostCenters).ResourceManagerId = "ElteLix.Administrator.StringResources.SR";
                    }
                    break;
                case "IsOffline":
                    p = ((DataObject)sender).GetCustomProperties().FirstOrDefault(x => x.Name == e.PropertyName);
                    if (p != null)
                    {
                        p.Category = "Transaction.Category.Billing";
                    }
                    else
                    {
                        this.CreateCustomProperty("Transaction.Category.Billing", "Offline Transaction", this.IsOffline).ResourceManagerId = "ElteLix.Administrator.StringResources.SR";
                    }
                    break;
                default: base.OnPropertyChanged(sender, e); break;
            }
        }

        /// <summary>
        /// Builds the property, sets its category and registers it on this object. It returns the
        /// property so the caller can set its ResourceManagerId afterwards.
        /// </summary>
        private DataObjectCustomProperty CreateCustomProperty(string categoryName, string propertyName, object value)
        {
            DataObjectCustomProperty p = new DataObjectCustomProperty(propertyName, value);
            p.Category = categoryName;
            this.AddCustomProperty(p);
            return p;
        }
        #endregion //Constructors
        #region Instance Properties

        /// <summary>
        /// These hold the joined server hostname and bank name that Populate reads from the aliased
        /// columns.
        /// </summary>
        private string DBServerName { get; set; }
        private string DBBankName { get; set; }

        [Browsable(false)]
        public int Id
        {
            get { return id; }
            private set { id = value; }
        }

        [MergableProperty(false), DataObjectGridColumn(DbColumnName = "u.id"), PropertySortOrder(1), SRCategory("Transaction.Category.General")]
        public string User
        {
            get { return user; }
            private set { user = value; }
        }

        /// <summary>
        /// Sorting is descending by default, so the grid shows the newest transactions first.
        /// </summary>
        [DataObjectGridColumn(FormatString = "G", DbColumnName = "t.time", SortOrder = ColumnSortOrder.Descending), SRCategory("Transaction.Category.General")]
        public DateTime Time
        {
            get { return time; }
            private set { time = value; }
        }

        /// <summary>
        /// The checked-list filter popup takes its entries from FilterItems in TransactionDataView.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "tt.name", FilterPopupMode = FilterPopupMode.CheckedList), SRCategory("Transaction.Category.General")]
        public string Type
        {
            get { return type; }
            private set { type = value; }
        }

        [Browsable(false)]
        public string TypeCode
        {
            get { return typeCode; }
            private set { typeCode = value; }
        }

        [Browsable(false)]
        public int TTypeId
        {
            get { return ttypeId; }
            private set { ttypeId = value; }
        }

        [MergableProperty(false), SRCategory("Transaction.Category.General")]
        public string CardId
        {
            get { return cardId; }
            private set { cardId = value; }
        }

        [DataObjectGridColumn(DbColumnName = "s.hostname", FormatProvider = typeof(ListBoxItemTypeConverter<Server>)), TypeConverter(typeof(ListBoxItemTypeConverter<Server>)), SRCategory("Transaction.Category.General")]
        public Server Server
        {
            get { return _server; }
            private set { _server = value; }
        }

        [MergableProperty(false), DataObjectGridColumn(DbColumnName = "b.name", FormatProvider = typeof(ListBoxItemTypeConverter<Bank>)), TypeConverter(typeof(NullableListBoxItemTypeConverter<Bank>)), SRCategory("Transaction.Category.Billing")]
        public Bank Bank
        {
            get { return _bank; }
            private set { _bank = value; }
        }

        /// <summary>
        /// The amount is read-only, right-aligned, and both displayed and parsed through
        /// CurrencyConverter.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "t.amount", Alignment = DataObjectGridColumnAlignment.Far, FormatProvider = typeof(CurrencyConverter)), MergableProperty(false), TypeConverter(typeof(CurrencyConverter)), SRCategory("Transaction.Category.Billing"), ReadOnly(true)]
        public Double? Amount
        {
            get { return amount; }
            private set { amount = value; }
        }

        [MergableProperty(false), SRCategory("Transaction.Category.Billing")]
        public string CostCenters
        {
            get { return costCenters; }
            private set { costCenters = value; }
        }

        /// <summary>
        /// This column is hidden by default and is shown as yes or no through YesNoTypeConverter.
        /// </summary>
        [DataObjectGridColumn(DbColumnName = "o.transaction_id", HideByDefault = true, FormatProvider = typeof(YesNoTypeConverter)), TypeConverter(typeof(YesNoTypeConverter)), SRCategory("Transaction.Category.Billing")]
        public bool IsOffline
        {
            get { return isOffline; }
            private set { isOffline = value; }
        }

        /// <summary>
        /// These are typed as object so that null can stand for a database null in qty and qty2.
        /// </summary>
        private object Qty { get; set; }
        private object Qty2 { get; set; }
        private object Reference { get; set; }
        private object Additional_Info { get; set; }
        private object Additional_Info2 { get; set; }
        private object Additional_Info3 { get; set; }
        private object Additional_Info4 { get; set; }
        private object Additional_Info5 { get; set; }

        #endregion //Instance Properties

        #region IDatabaseRefreshAction Members

        /// <summary>
        /// Refresh requests leave the object unchanged, because the body does nothing.
        /// </summary>
        public void Refresh(PSComDBClient dbClient)
        {
            // no-op
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Runs Accessor's query with the given filter and returns the filled table.
        /// </summary>
        public static DataTable Populate(PSComDBClient dbClient, string whereFilter)
        {
            return Accessor(dbClient, whereFilter).Fill();
        }

        /// <summary>
        /// Selects every transaction column, plus the server hostname, the bank name, and an
        /// isOffline expression that is true when the offline_transaction join finds a row. User,
        /// server and bank are joined as left outer joins, so a transaction that lacks one of them
        /// is still returned.
        /// </summary>
        internal static DataAccessor Accessor(PSComDBClient dbClient, string whereFilter)
        {
            DataAccessor accessor = new DataAccessor(dbClient);
            accessor.Table = DBTableName;
            accessor.SelectColumns.Add("t.*");
            accessor.SelectColumns.Add("s.hostname as serverName");
            accessor.SelectColumns.Add("b.name as bankName");
            accessor.SelectColumns.Add("ot.transaction_id IS NOT NULL as isOffline");
            accessor.Join(new DataJoin("tt", "ttype_id", "t", "id"));
            accessor.Join(new DataJoin("u", "user_id", "t", "id", DataJoin.JoinType.LeftOuterJoin));
            accessor.Join(new DataJoin("s", "server_id", "t", "id", DataJoin.JoinType.LeftOuterJoin));
            accessor.Join(new DataJoin("ot", "offline_transaction", DataJoin.JoinType.InnerJoinKeyed, accessor.Table, "id", "transaction_id"));
            accessor.Join(new DataJoin("b", "bank_id", "t", "id", DataJoin.JoinType.LeftOuterJoin));

            // A null, empty or whitespace-only filter leaves WhereFilter at its default.
            if (!string.IsNullOrWhiteSpace(whereFilter))
            {
                accessor.WhereFilter = whereFilter;
            }

            return accessor;
        }

        /// <summary>
        /// Orders by CardId and then by Type, using culture-sensitive string comparison. A null
        /// CardId on this object throws NullReferenceException. Equals compares Id instead, so a
        /// result of 0 here does not mean the two objects are equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            if (!(obj is Transaction))
                throw new ArgumentException("Cannot compare to the supplied object.");

            Transaction t = (Transaction)obj;
            int result = this.CardId.CompareTo(t.CardId);
            if (result == 0) result = this.Type.CompareTo(t.Type);
            return result;
        }

        /// <summary>
        /// Two objects are equal only when they have the same runtime type and the same Id.
        /// GetHashCode uses Id as well, so equal transactions hash alike. Two objects that were
        /// never populated both have Id 0 and therefore compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (GetType() != obj.GetType())
                return false;

            Transaction other = (Transaction)obj;
            return this.Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        #endregion //Public Static Methods
    }
}
