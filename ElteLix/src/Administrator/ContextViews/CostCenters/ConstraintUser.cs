/*
 * Holds one user row of a constraint list and exposes the user's fields as grid columns, each
 * mapped to a database column expression through DbColumnName. The instance Populate first lets
 * Constraint<T> read its own columns and then copies every user column from the DataRow in a
 * single bulk change. The static Populate fills the constraint temp table for the key first and
 * then runs the list query against it, returning the resulting DataTable. The type argument T
 * selects the list view id and resource flags that query uses, so one class serves several
 * constraint kinds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// T is read in two places by the static Populate: ViewTraits&lt;T&gt; supplies the list view
    /// id and Constraint&lt;T&gt;.Traits supplies the resource flags.
    /// </summary>
    public class ConstraintUser<T> : Constraint<T>
        where T : IConstraintTraits, new()
    {
        public ConstraintUser() { }

        /// <summary>
        /// The two ids identify the context object the constraint belongs to and the temp table its
        /// rows are read from; both go unchanged to Constraint&lt;T&gt;.
        /// </summary>
        public ConstraintUser(DataRow dataRow, int contextObjectId, int tempTableId)
            : base(dataRow, contextObjectId, tempTableId)
        { }

        private string _group;
        /// <summary>
        /// DbColumnName is the query expression behind the grid column; the prefixes g, u, role, r
        /// and ub are table aliases in that query, so a new column must use one of them.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "g.id")]
        public string Group
        {
            get { return _group; }
            set { SetProperty("Group", ref _group, value); }
        }

        private string _logonId;
        /// <summary>
        /// Sort order 1 makes the logon id the first user property, ahead of the unordered ones.
        /// </summary>
        [PropertySortOrder(1)]
        [DataObjectGridColumn(DbColumnName = "u.id")]
        public string LogonId
        {
            get { return _logonId; }
            set { SetProperty("LogonId", ref _logonId, value); }
        }

        private string _lastName; 
        [DataObjectGridColumn(DbColumnName="u.last_name")]
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty("LastName", ref _lastName, value); }
        }

        private string _firstNames;
        [DataObjectGridColumn(DbColumnName = "u.first_names")]
        public string FirstNames
        {
            get { return _firstNames; }
            set { SetProperty("FirstNames", ref _firstNames, value); }
        }

        private string _middleInitial;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.middle_initial")]
        public string MiddleInitial
        {
            get { return _middleInitial; }
            set { SetProperty("MiddleInitial", ref _middleInitial, value); }
        }

        private string _alias;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.user_alias")]
        public string Alias
        {
            get { return _alias; }
            set { SetProperty("Alias", ref _alias, value); }
        }

        private string _cardId;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.card_id")]
        public string CardId
        {
            get { return _cardId; }
            set { SetProperty("CardId", ref _cardId, value); }
        }

        private bool _active;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.active")]
        public bool Active
        {
            get { return _active; }
            set { SetProperty("Active", ref _active, value); }
        }

        private string _accessLevel;
        /// <summary>
        /// The access level is held as a plain string but is displayed through the enum formatter,
        /// left aligned.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "role.name", FormatProvider = typeof(EnumValueFormatter),
            Alignment = DataObjectGridColumnAlignment.Near)]
        public string AccessLevel
        {
            get { return _accessLevel; }
            set { SetProperty("AccessLevel", ref _accessLevel, value); }
        }

        private UserBillingOption _billingOption;
        /// <summary>
        /// The checked-list filter is turned off for this column, so only the other filter kinds
        /// are offered for billing options.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.billing_option", FormatProvider = typeof(EnumValueFormatter), AllowCheckedFilter = false,
            Alignment = DataObjectGridColumnAlignment.Near)]
        public UserBillingOption BillingOption
        {
            get { return _billingOption; }
            set { SetProperty("BillingOption", ref _billingOption, value); }
        }

        private string _rate;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "r.name")]
        public string Rate
        {
            get { return _rate; }
            set { SetProperty("Rate", ref _rate, value); }
        }

        private string _comment;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.comment")]
        public string Comment
        {
            get { return _comment; }
            set { SetProperty("Comment", ref _comment, value); }
        }

        private string _custom1;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.custom1")]
        public string Custom1
        {
            get { return _custom1; }
            set { SetProperty("Custom1", ref _custom1, value); }
        }

        private string _custom2;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.custom2")]
        public string Custom2
        {
            get { return _custom2; }
            set { SetProperty("Custom2", ref _custom2, value); }
        }

        private string _address;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.address")]
        public string Address
        {
            get { return _address; }
            set { SetProperty("Address", ref _address, value); }
        }

        private string _phone;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.phone")]
        public string Phone
        {
            get { return _phone; }
            set { SetProperty("Phone", ref _phone, value); }
        }

        private string _email;
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "u.email")]
        public string Email
        {
            get { return _email; }
            set { SetProperty("Email", ref _email, value); }
        }

        private double _balance;
        /// <summary>
        /// Balance has no single database column; it is the sum of three purse columns, shown right
        /// aligned in currency format.
        /// </summary>
        [DataObjectGridColumn(HideByDefault = true, DbColumnName = "ub.technology_purse + ub.tuition_purse + ub.user_purse", 
              Alignment = DataObjectGridColumnAlignment.Far, FormatProvider = typeof(CurrencyConverter))]
        public double Balance
        {
            get { return _balance; }
            set { SetProperty("Balance", ref _balance, value); }
        }

        #region Read-Only properties and methods overrides
        /// <summary>
        /// Populates the instance from a DataRow.
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate(System.Data.DataRow dataRow)
        {
            // The base fields are set first, so that anything the base reads is in place before
            // the user fields.
            base.Populate(dataRow);

            // All user fields go through one ApplyBulkChanges call instead of a separate
            // SetProperty per field.
            this.ApplyBulkChanges(obj =>
            {
                // id, nid, active and billing_option use hard casts and throw on DBNull or another
                // type; the columns read with 'as string' simply become null.
                obj.Id = (int)dataRow["id"];
                obj.Group = dataRow["group"] as string;
                obj.LogonId = (string)dataRow["nid"];
                obj.LastName = dataRow["last_name"] as string;
                obj.FirstNames = dataRow["first_names"] as string;
                obj.MiddleInitial = dataRow["middle_initial"] as string;
                obj.Alias = dataRow["user_alias"] as string;
                obj.CardId = dataRow["card_id"] as string;
                // The column must box a UInt16; only the value 1 means active, so 0 or 2 both give
                // false.
                obj.Active = (UInt16)dataRow["active"] == 1;
                obj.AccessLevel = dataRow["access_level"] as string;
                // Parsing ignores case, so any casing of a member name matches; a name that is not
                // in UserBillingOption throws ArgumentException.
                obj.BillingOption = (UserBillingOption)Enum.Parse(typeof(UserBillingOption), (string)dataRow["billing_option"], true);
                obj.Rate = dataRow["rate"] as string;
                obj.Comment = dataRow["comment"] as string;
                obj.Custom1 = dataRow["custom1"] as string;
                obj.Custom2 = dataRow["custom2"] as string;
                obj.Address = dataRow["address"] as string;
                obj.Phone = dataRow["phone"] as string;
                obj.Email = dataRow["email"] as string;
                obj.Balance = (dataRow["balance"] as string).ToDouble();
            });
        }

        /// <summary>
        /// String resources for this type are looked up under the users context root.
        /// </summary>
        public override string SRRootName
        {
            get { return "Context:Users"; }
        }

        /// <summary>
        /// Returns a DataTable containing all Constraints in a given temp table
        /// </summary>
        /// <param name="dbClient"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public new static System.Data.DataTable Populate(PSComDBClient dbClient, ConstraintId key, string whereFilter)
        {
            // The temp table for the key must be filled before the list query reads from it.
            Constraint<T>.EnsureTempTableIsPopulated(dbClient, key);

            // The resource flags are the traits' ResourceIdGetFlags with ContextObjectResource
            // always ORed in; whereFilter is passed through to the procedure unchanged.
            return PopulateStoredProc.Populate(dbClient,
                key.ResourceObjectXml,
                FilterTypes.List, new ViewTraits<T>().ListViewId, (int)Constraint<T>.Traits.ResourceIdGetFlags | (int)ResourceIdGetFlags.ContextObjectResource,
                key.ContextObjectId, key.ResourceType,
                -1,  // the type of list is List, not SideList so no recursion or depth is used here.
                0,
                whereFilter,
                -1,
                true);
        }

        #endregion

    }
}
