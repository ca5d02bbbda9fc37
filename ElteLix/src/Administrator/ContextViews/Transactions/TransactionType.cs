/*
 * Represents one row of transaction_types, holding an id, a type code and a name. A static query
 * returns those rows ordered by id, optionally filtered. The instance Populate copies the three
 * known columns by name and ignores any other column.
 */
using System;
using System.Data;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>
    /// Represents a transaction type.
    /// </summary>
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class TransactionType : DataObject
    {
        #region Members

        public const string DBTableName = "transaction_types";

        private int id;
        private string type;
        private string name;

        #endregion

        #region Constructors

        public TransactionType() : this(null) { }

        public TransactionType(DataRow dataRow) : base(dataRow) { }

        #endregion //Constructors

        #region Populate

        /// <summary>
        /// A column missing from the row leaves its field unchanged. A DBNull id throws
        /// InvalidCastException from Convert.ToInt32, and DBNull text becomes "".
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
            foreach (DataColumn dataColumn in dataRow.Table.Columns)
            {
                switch (dataColumn.ColumnName)
                {
                    case "id": this.id = Convert.ToInt32(dataRow[dataColumn]); break;
                    case "type": this.type = Convert.ToString(dataRow[dataColumn]); break;
                    case "name": this.name = Convert.ToString(dataRow[dataColumn]); break;
                }
            }
        }

        #region Instance Properties

        /// <summary>
        /// Gets a unique identifier for this transaction type.
        /// </summary>
        public int Id
        {
            get { return this.id; }
            private set { this.id = value; }
        }

        /// <summary>
        /// Gets the type code of this transaction type.
        /// </summary>
        public string Type
        {
            get { return this.type; }
            private set { this.type = value; }
        }

        /// <summary>
        /// Gets the name of this transaction type.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            private set { this.name = value; }
        }
        #endregion //Instance Properties

        #region Public Static Methods

        public static DataTable Populate(PSComDBClient dbClient, string whereFilter)
        {
            DataAccessor accessor = new DataAccessor(dbClient);
            accessor.Table = DBTableName;
            accessor.SelectColumns.Add("*");
            // Ordering by id keeps the returned rows in a stable order.
            accessor.OrderBy.Add(new DataOrderBy("id"));

            // Only a null or empty filter is skipped, so a whitespace-only filter is still passed
            // to the accessor.
            if (!String.IsNullOrEmpty(whereFilter))
                accessor.WhereFilter = whereFilter;

            return accessor.Fill();
        }

        #endregion //Public Static Methods
        #endregion // Populate
    }
}
