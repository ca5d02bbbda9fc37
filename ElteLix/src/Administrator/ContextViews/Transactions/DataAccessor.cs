using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>
    /// Reads one table of the database, with its joins, filter and order, through a database client.
    /// The main table is aliased "t".
    /// </summary>
    public class DataAccessor
    {
        private readonly PSComDBClient dbClient;
        private readonly List<DataJoin> joins = new List<DataJoin>();
        private DataTable dataTable;

        public DataAccessor(PSComDBClient dbClient)
        {
            this.dbClient = dbClient;
            this.SelectColumns = new List<string>();
            this.OrderBy = new List<DataOrderBy>();
        }

        public string Table { get; set; }

        public List<string> SelectColumns { get; private set; }

        public List<DataOrderBy> OrderBy { get; private set; }

        public string WhereFilter { get; set; }

        /// <summary>The rows of the last Fill; empty before the first.</summary>
        public DataTable DataTable
        {
            get { return this.dataTable ?? (this.dataTable = new DataTable(this.Table)); }
        }

        /// <summary>How many rows the query matches.</summary>
        public int RowCount
        {
            get { return Convert.ToInt32(this.dbClient.QueryDB("SELECT COUNT(*)" + this.FromClause()).Rows[0][0]); }
        }

        public void Join(DataJoin join)
        {
            this.joins.Add(join);
        }

        public DataTable Fill()
        {
            return this.Fill(0, 0);
        }

        /// <summary>Reads count rows from the start'th on (count 0: all of them).</summary>
        public DataTable Fill(int start, int count)
        {
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(this.SelectColumns.Count == 0 ? "*" : string.Join(", ", this.SelectColumns));
            sql.Append(this.FromClause());
            if (this.OrderBy.Count > 0)
                sql.Append(" ORDER BY ").Append(string.Join(", ", this.OrderBy.Select(o => o.ToString())));
            if (count > 0 || start > 0)
                sql.Append(" LIMIT ").Append(count > 0 ? count : -1).Append(" OFFSET ").Append(start);

            this.dataTable = this.dbClient.QueryDB(sql.ToString()) ?? new DataTable();
            this.dataTable.TableName = this.Table;
            return this.dataTable;
        }

        private string FromClause()
        {
            StringBuilder sql = new StringBuilder(" FROM ").Append(this.Table).Append(" t");
            foreach (DataJoin join in this.joins)
                sql.Append(join.ToSql(this.Table));
            if (!string.IsNullOrEmpty(this.WhereFilter))
                sql.Append(" WHERE ").Append(this.WhereFilter);
            return sql.ToString();
        }
    }

    /// <summary>A join of the accessor's query: the joined table under its alias, on a column of each side.</summary>
    public class DataJoin
    {
        public enum JoinType
        {
            InnerJoin,
            LeftOuterJoin,
            /// <summary>Joined on its key: every row of the parent stays, matched or not (the offline flag of a transaction).</summary>
            InnerJoinKeyed
        }

        /// <summary>The tables that joins name by their alias alone.</summary>
        public static readonly Dictionary<string, string> AliasTables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "tt", TransactionType.DBTableName },
            { "u", "users" },
            { "s", "server" },
            { "b", "bank" }
        };

        /// <summary>Joins the table known by alias where parentAlias.foreignKey = alias.key.</summary>
        public DataJoin(string alias, string foreignKey, string parentAlias, string key)
            : this(alias, foreignKey, parentAlias, key, JoinType.InnerJoin) { }

        public DataJoin(string alias, string foreignKey, string parentAlias, string key, JoinType type)
        {
            this.Alias = alias;
            this.TableName = AliasTables.ContainsKey(alias) ? AliasTables[alias] : alias;
            this.Type = type;
            this.ParentAlias = parentAlias;
            this.ParentColumn = foreignKey;
            this.Column = key;
        }

        /// <summary>Joins table as alias where parentTable.parentColumn = alias.column.</summary>
        public DataJoin(string alias, string table, JoinType type, string parentTable, string parentColumn, string column)
        {
            this.Alias = alias;
            this.TableName = table;
            this.Type = type;
            this.ParentAlias = parentTable;
            this.ParentColumn = parentColumn;
            this.Column = column;
        }

        public string Alias { get; private set; }
        public string TableName { get; private set; }
        public JoinType Type { get; private set; }
        public string ParentAlias { get; private set; }
        public string ParentColumn { get; private set; }
        public string Column { get; private set; }

        internal string ToSql(string mainTable)
        {
            string parent = string.Equals(this.ParentAlias, mainTable, StringComparison.OrdinalIgnoreCase) ? "t" : this.ParentAlias;
            return string.Format("{0} {1} {2} ON {3}.{4} = {2}.{5}",
                this.Type != JoinType.InnerJoin ? " LEFT OUTER JOIN" : " INNER JOIN",
                this.TableName, this.Alias, parent, this.ParentColumn, this.Column);
        }
    }

    /// <summary>A column of the accessor's order.</summary>
    public class DataOrderBy
    {
        public DataOrderBy(string column) : this(column, false) { }

        public DataOrderBy(string column, bool descending)
        {
            this.Column = column;
            this.Descending = descending;
        }

        public string Column { get; private set; }
        public bool Descending { get; private set; }

        public override string ToString()
        {
            return this.Descending ? this.Column + " DESC" : this.Column;
        }
    }
}
