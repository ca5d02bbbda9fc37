using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using ElteLix.Library.Properties;

namespace ElteLix.Library
{
    public class SelectCommand
    {
        public enum CompareJoinTypes
        {
            And,
            Or
        }

        [Flags]
        public enum Options
        {
            Count = 0x0000001,
            Distinct = 0x0000002
        }

        public enum OrderByDirection
        {
            Ascending,
            Descending
        }

        // ======================
        // Member variables
        // ======================
        DbDataAdapter dataAdapter;

        IDbParameterFactory parameterFactory;

        /// <summary>
        /// Columns as created with shadow class (used to keep track).
        /// </summary>
        ArrayList baseColumns;
        ArrayList selectColumns;
        ArrayList whereColumns;
        ArrayList orderByColumns;
        ArrayList orderByDirections;
        static Hashtable compareJoinTypeStringHashTable;

        private CompareJoinTypes compareJoinType;
        private int topCount;
        internal int uniqueParamNumber;

        // ======================
        // Constructors
        // ======================
        public SelectCommand()
        {
            compareJoinType = CompareJoinTypes.And;
        }

        public SelectCommand(IDbParameterFactory parameterFactory, DbDataAdapter dataAdapter, DbCommand baseCommand)
        {
            if (baseCommand == null)
                throw new ArgumentNullException(SR.ContextParameterNotSpecified);

            this.dataAdapter = dataAdapter;
            this.parameterFactory = parameterFactory;
            
            int size = baseCommand.Parameters.Count;
            baseColumns = new ArrayList(size);
            selectColumns = new ArrayList(size);
            whereColumns = new ArrayList(size);
            orderByColumns = new ArrayList(size);
            orderByDirections = new ArrayList(size);

            foreach (DbParameter parameter in baseCommand.Parameters)
            {
                int index = baseColumns.Add(new SelectColumn(this, parameter));
            }

            baseCommand.Parameters.Clear();
        }

        public DbParameter CloneParameter(DbParameter source)
        {
            DbParameter parameter = this.parameterFactory.CreateParameter(source.ParameterName.Replace("@", ""), source.DbType);

            parameter.DbType = source.DbType;

            parameter.Direction = source.Direction;
            parameter.IsNullable = source.IsNullable;

            parameter.ParameterName = source.ParameterName;
            parameter.Precision = source.Precision;
            parameter.Scale = source.Scale;
            parameter.Size = source.Size;
            parameter.SourceColumn = source.SourceColumn;
            parameter.SourceVersion = source.SourceVersion;

            parameter.Value = source.Value;

            return parameter;
        }

        public virtual void Build()
        {
            Build(0);
        }

        public virtual void Build(Options options)
        {
            uniqueParamNumber = 0;
            Command.Parameters.Clear();

            // Start off the query.
            String SQL = "SELECT ";

            if ((options & Options.Count) == Options.Count)
            {
                SQL += "COUNT(";
            }

            if ((options & Options.Distinct) == Options.Distinct)
            {
                SQL += "DISTINCT ";
            }

            if (topCount > 0)
            {
                SQL += "TOP " + topCount + " ";
            }

            // If there were no columns selected then select em all.
            if (SelectColumns.Count == 0)
            {
                SelectAll();
            }

            // Build the column selection list.
            for (int i = 0; i < SelectColumns.Count; i++)
            {
                if (i != 0)
                {
                    SQL += ",";
                }

                SelectColumn col = (SelectColumn)SelectColumns[i];
                SQL += col.ColumnName;
            }

            if ((options & Options.Count) == Options.Count)
            {
                SQL += ")";
            }

            // FROM
            SQL += String.Format(" FROM {0}", TableName);

            // Add the WHERE)
            if (whereColumns.Count > 0)
            {
                string where = "";
                for (int i = 0; i < WhereColumns.Count; i++)
                {
                    SelectColumn col = (SelectColumn)WhereColumns[i];

                    where += String.Format(
                        "{0}{1}{2}{3}",
                        i == 0 ? "" : (col.CompareJoinType == SelectCommand.CompareJoinTypes.And ? " AND " : " OR "),
                        whereColumns.Count > 1 ? "(" : string.Empty,
                        col.BuildWhereClause(),
                        whereColumns.Count > 1 ? ")" : string.Empty);
                }

                if (where.Length > 0)
                {
                    SQL += " WHERE " + where;
                }
            }

            // Make sure the names are not duplicated in the column list
            // and if they are then use ascending for the left one and
            // descending for the right one.
            for (int i = 0; i < OrderByColumns.Count && OrderByColumns.Count > 1; i++)
            {
                String firstName = ((SelectColumn)OrderByColumns[i]).ColumnName;

                for (int j = i + 1; j < OrderByColumns.Count; j++)
                {
                    SelectColumn col = (SelectColumn)OrderByColumns[j];
                    String secondName = col.ColumnName;

                    if (firstName == secondName)
                    {
                        OrderByDirections[i] = (int)SelectCommand.OrderByDirection.Ascending;
                        OrderByDirections[j] = (int)SelectCommand.OrderByDirection.Descending;
                    }
                }
            }

            // add the order by clause
            if (OrderByColumns.Count > 0)
            {
                SQL += " ORDER BY ";
                for (int i = 0; i < OrderByColumns.Count; i++)
                {
                    if (i > 0)
                    {
                        SQL += ",";
                    }

                    SQL += ((SelectColumn)OrderByColumns[i]).ColumnName + " ";
                    SQL += (int)OrderByDirections[i] == (int)SelectCommand.OrderByDirection.Ascending
                        ? "ASC" 
                        : "DESC";
                }
            }

            DbCommand command = this.Command;
            command.CommandText = SQL;
        }

        public DbDataReader ExecuteReader()
        {
            // Build the SQL statement that will be executed.
            this.Build();

            Debug.WriteLine("SelectCommand.ExecuteReader SQL: " + Command.CommandText);

            // Set the action
            dataAdapter.SelectCommand = Command;
            try
            {
                return Command.ExecuteReader();
            }
            finally
            {
                // Clear the context.
                dataAdapter.SelectCommand = null;
            }
        }

        public DbDataReader ExecuteReader(int commandTimeout)
        {
            // Build the SQL statement that will be executed.
            this.Build();

            Debug.WriteLine("SelectCommand.ExecuteReader.1 SQL: " + Command.CommandText);

            // Set the action
            dataAdapter.SelectCommand = Command;
            dataAdapter.SelectCommand.CommandTimeout = commandTimeout;
            try
            {
                return Command.ExecuteReader();
            }
            finally
            {
                // Clear the context.
                dataAdapter.SelectCommand = null;
            }
        }

        public DbDataReader ExecuteReader(CommandBehavior behavior)
        {
            // Build the SQL statement that will be executed.
            this.Build();

            Debug.WriteLine("SelectCommand.ExecuteReader.2 SQL: " + Command.CommandText);

            // Set the action
            dataAdapter.SelectCommand = Command;
            try
            {
                return Command.ExecuteReader(behavior);
            }
            finally
            {
                // Clear the context.
                dataAdapter.SelectCommand = null;
            }
        }

        public DbDataReader ExecuteReader(CommandBehavior behavior, int commandTimeout)
        {
            // Build the SQL statement that will be executed.
            this.Build();

            Debug.WriteLine("SelectCommand.ExecuteReader.3 SQL: " + Command.CommandText);

            // Set the action
            dataAdapter.SelectCommand = Command;
            dataAdapter.SelectCommand.CommandTimeout = commandTimeout;
            try
            {
                return Command.ExecuteReader(behavior);
            }
            finally
            {
                // Clear the context.
                dataAdapter.SelectCommand = null;
            }
        }

        public object ExecuteScalar()
        {
            // Build the SQL statement that will be executed.
            this.Build();

            Debug.WriteLine("SelectCommand.ExecuteScalar.1 SQL: " + Command.CommandText);

            // Set the action
            dataAdapter.SelectCommand = Command;
            try
            {
                return Command.ExecuteScalar();
            }
            finally
            {
                // Clear the context.
                dataAdapter.SelectCommand = null;
            }
        }

        public object ExecuteScalar(int commandTimeout)
        {
            // Build the SQL statement that will be executed.
            this.Build();

            Debug.WriteLine("SelectCommand.ExecuteScalar.2 SQL: " + Command.CommandText);

            // Set the action
            dataAdapter.SelectCommand = Command;
            dataAdapter.SelectCommand.CommandTimeout = commandTimeout;
            try
            {
                return Command.ExecuteScalar();
            }
            finally
            {
                // Clear the context.
                dataAdapter.SelectCommand = null;
            }
        }

        public virtual void Reset()
        {
            // Unselect all columns.
            for (int i = selectColumns.Count - 1; i >= 0; i--)
            {
                Unselect((SelectColumn)selectColumns[i]);
            }

            // Remove all where clause's.
            ResetWhere();

            // Remove all order by's.
            for (int i = orderByColumns.Count - 1; i >= 0; i--)
            {
                ((SelectColumn)orderByColumns[i]).ResetWhere();
                orderByColumns.RemoveAt(i);
                orderByDirections.RemoveAt(i);
            }

            topCount = -1;
        }

        public void ResetWhere()
        {
            // Remove all where clause's.
            for (int i = whereColumns.Count - 1; i >= 0; i--)
            {
                ((SelectColumn)whereColumns[i]).ResetWhere();
                whereColumns.RemoveAt(i);
            }
        }

        public void ResetSelect()
        {
            // Unselect all columns.
            for (int i = selectColumns.Count - 1; i >= 0; i--)
            {
                Unselect((SelectColumn)selectColumns[i]);
            }
        }

        public void Top(int count)
        {
            topCount = count;
        }

        public SelectColumn GetColumn(int index)
        {
            return (SelectColumn)baseColumns[index];
        }

        public SelectColumn GetColumn(string columnName)
        {
            for (int i = 0; i < baseColumns.Count; i++)
            {
                SelectColumn col = (SelectColumn)baseColumns[i];
                if (String.Compare(col.Parameter.SourceColumn, columnName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return col;
                }
            }

            return null;
        }

        public DbCommand Command
        {
            get { return this.dataAdapter.SelectCommand; }
        }

        public SelectCommand.CompareJoinTypes CompareJoinType
        {
            get { return this.compareJoinType; }
            set { this.compareJoinType = value; }
        }

        public DbDataAdapter DataAdapter
        {
            get { return this.dataAdapter; }
        }

        public string TableName
        {
            get { return this.dataAdapter.TableMappings[0].DataSetTable; }
        }

        public static string CompareJoinTypeToString(SelectCommand.CompareJoinTypes compareJoinType)
        {
            switch (compareJoinType)
            {
                case SelectCommand.CompareJoinTypes.And:
                    return "AND";
                case SelectCommand.CompareJoinTypes.Or:
                    return "OR";
                default:
                    return String.Empty;
            }
        }

        public void SelectAll()
        {
            for (int i = 0; i < baseColumns.Count; i++)
            {
                Select((SelectColumn) baseColumns[i]);
            }
        }

        public void Select(string columnName)
        {
            Select(GetColumn(columnName));
        }

        public void Select(string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                Select(GetColumn(columnName));
            }
        }

        public void Unselect(string columnName)
        {
            Unselect(GetColumn(columnName));
        }

        public void Unselect(string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                Unselect(GetColumn(columnName));
            }
        }

        internal ArrayList BaseColumns
        {
            get { return this.baseColumns; }
        }

        internal ArrayList SelectColumns
        {
            get { return this.selectColumns; }
        }

        internal ArrayList WhereColumns
        {
            get { return this.whereColumns; }
        }

        internal ArrayList OrderByColumns
        {
            get { return this.orderByColumns; }
        }

        internal ArrayList OrderByDirections
        {
            get { return this.orderByDirections; }
        }

        internal void OrderBy(SelectColumn column, SelectCommand.OrderByDirection direction)
        {
            if (!OrderByColumns.Contains(column))
            {
                OrderByColumns.Add(column);
                OrderByDirections.Add(direction);
            }
        }

        internal void Select(SelectColumn column)
        {
            if (selectColumns.IndexOf(column) == -1)
            {
                selectColumns.Add(column);
            }
        }

        internal void Unselect(SelectColumn column)
        {
            int index = selectColumns.IndexOf(column);
            if (index != -1)
            {
                selectColumns.RemoveAt(index);
            }
        }

        internal void Where(SelectColumn column)
        {
            if (whereColumns.IndexOf(column) == -1)
            {
                whereColumns.Add(column);
            }
        }
    }
}
