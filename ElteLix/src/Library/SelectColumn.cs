using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace ElteLix.Library
{
    public class SelectColumn
    {
        public enum WhereType
        {
            Equal,
            GreaterThan,
            GreaterThanOrEqual,
            LessThan,
            LessThanOrEqual,
            NotEqual,
            Like,
            BitAnd,
            NotBitAnd
        }
        // ======================
        // Member variables
        // ======================
        // back reference
        private SelectCommand selectCommand;
        // the parameter that is used to filter srings.
        private DbParameter parameter;
        private static Hashtable whereTypeStringHashTable;

        private SelectCommand.CompareJoinTypes compareJoinType;

        // filtering criteria/comparison operator (can be from 1-N)
        private ArrayList whereTypes = new ArrayList();
        private ArrayList whereParameters = new ArrayList();

        // ======================
        // Constructors
        // ======================

        public SelectColumn()
        {
        }

        public SelectColumn(SelectCommand selectCommand, DbParameter parameter)
        {
            this.selectCommand = selectCommand;
            this.parameter = parameter;
        }

        // ======================
        // Properties
        // ======================

        /// <summary>
        /// Used for building the select query.
        /// </summary>
        public string ColumnName
        {
            get { return this.parameter.SourceColumn; }
        }

        public SelectCommand.CompareJoinTypes CompareJoinType
        {
            get { return this.compareJoinType; }
            set { this.compareJoinType = value; }
        }

        public bool IsNullable
        {
            get { return this.parameter.IsNullable; }
        }

        private static string WhereTypeToString(SelectColumn.WhereType whereType)
        {
            switch (whereType)
            {
                case SelectColumn.WhereType.Equal:
                    return "= ";
                case SelectColumn.WhereType.GreaterThan:
                    return "> ";
                case SelectColumn.WhereType.GreaterThanOrEqual:
                    return ">= ";
                case SelectColumn.WhereType.LessThan:
                    return "< ";
                case SelectColumn.WhereType.LessThanOrEqual:
                    return "<= ";
                case SelectColumn.WhereType.NotEqual:
                    return "<> ";
                case SelectColumn.WhereType.Like:
                    return "LIKE ";
                case SelectColumn.WhereType.BitAnd:
                    return "& ";
                case SelectColumn.WhereType.NotBitAnd:
                    return "NOT ";
                default:
                    return String.Empty;
            }
        }

        // ======================
        // Interface functions
        // ======================

        /// <summary>
        /// Makes sure that the column will be sorted.
        /// Uses Ascending as default.
        /// </summary>
        public void OrderBy()
        {
            selectCommand.OrderBy(this, SelectCommand.OrderByDirection.Ascending);
        }

        /// <summary>
        /// Makes sure that the column will be sorted.
        /// </summary>
        public void OrderBy(SelectCommand.OrderByDirection direction)
        {
            selectCommand.OrderBy(this, direction);
        }

        /// <summary>
        /// Select this column.
        /// </summary>
        public void Select()
        {
            selectCommand.Select(this);
        }

        /// <summary>
        /// Remove the column from the final select.
        /// </summary>
        public void Unselect()
        {
            selectCommand.Unselect(this);
        }

        /// <summary>
        /// Defines the value(s) that should be used for the filtering. Multiple Where expressions are joined by an OR.
        /// </summary>
        public void Where(object value)
        {
            this.Where(SelectColumn.WhereType.Equal, value);
        }

        public void Where(SelectColumn.WhereType type, object value)
        {
            if (whereTypes.Count == 0)
            {
                selectCommand.Where(this);
            }

            whereTypes.Add(type);
            whereParameters.Add(value);
        }

        /// <summary>
        /// Reset the filtering completely.
        /// </summary>
        public void ResetWhere()
        {
            whereTypes.Clear();
            whereParameters.Clear();
        }

        public string BuildWhereClause()
        {
            string where = "";

            for (int i = 0; i < whereTypes.Count; i++)
            {
                string parameterName = String.Format("Param_{0}_{1}", ColumnName.Replace("]", "_").Replace("[", "_"), selectCommand.uniqueParamNumber++);

                where += String.Format(
                    "{0}{1} {2} @{3} ",
                    i == 0 ? "" : "OR ",
                    ColumnName,
                    WhereTypeToString((SelectColumn.WhereType)whereTypes[i]),
                    parameterName);

                DbParameter whereParameter = selectCommand.CloneParameter(parameter);
                whereParameter.ParameterName = "@" + parameterName;
                whereParameter.Value = whereParameters[i];
                selectCommand.Command.Parameters.Add(whereParameter);
            }

            return where;
        }

        internal SelectCommand SelectCommand
        {
            get { return this.selectCommand; }
        }

        internal DbParameter Parameter
        {
            get { return this.parameter; }
        }

        internal ArrayList WhereTypes
        {
            get { return this.whereTypes; }
        }

        internal ArrayList WhereParameters
        {
            get { return this.whereParameters; }
        }
    }
}
