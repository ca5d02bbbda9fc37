namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Text;

    /// <summary>How a search criterion's value is matched.</summary>
    public enum MatchTypes
    {
        Exact
    }

    /// <summary>
    /// One condition of a search: a column (none: the column the query is given) and the value it must match.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SearchCriteria
    {
        public SearchCriteria(string column, object value, MatchTypes matchType)
        {
            Column = column;
            Value = value;
            MatchType = matchType;
        }

        public string Column { get; private set; }

        public object Value { get; private set; }

        public MatchTypes MatchType { get; private set; }

        /// <summary>The SQL condition, its value as the parameter named.</summary>
        public string ToSql(string defaultColumn, string parameter)
        {
            return "[" + (string.IsNullOrEmpty(Column) ? defaultColumn : Column).Replace("]", "]]") + "] = " + parameter;
        }
    }

    /// <summary>
    /// The conditions of a search, all of which a row must meet.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SearchCriteriaCollection : Collection<SearchCriteria>
    {
        public SearchCriteriaCollection(params SearchCriteria[] criteria)
        {
            foreach (SearchCriteria criterion in criteria)
                if (criterion != null)
                    Add(criterion);
        }

        /// <summary>A copy of the criteria (none when null).</summary>
        public SearchCriteriaCollection(SearchCriteriaCollection criteria)
            : this(criteria == null ? new SearchCriteria[0] : criteria.ToArray())
        {
        }

        /// <summary>Values that the query's column must equal.</summary>
        public SearchCriteriaCollection(string[] values)
            : this(values.Select(value => new SearchCriteria(null, value, MatchTypes.Exact)).ToArray())
        {
        }

        /// <summary>The WHERE clause (empty without criteria); the parameters' names and values are added.</summary>
        public string ToSql(string defaultColumn, IList<object> parameters)
        {
            StringBuilder where = new StringBuilder();
            foreach (SearchCriteria criterion in this)
            {
                where.Append(where.Length == 0 ? " WHERE " : " AND ");
                string parameter = "@s" + parameters.Count;
                where.Append(criterion.ToSql(defaultColumn, parameter));
                parameters.Add(parameter);
                parameters.Add(criterion.Value ?? DBNull.Value);
            }
            return where.ToString();
        }
    }

    public static class SearchCriteriaExtensions
    {
        /// <summary>
        /// Reads from the server the rows of the table that the data table names ("Database..Table" or "Table")
        /// that meet the criteria; values without a column of their own are matched against the column given.
        /// </summary>
        public static DataTable TotalQuery(this DataTable table, string column, SearchCriteriaCollection criteria)
        {
            string name = table.TableName.Replace("..", ".dbo.");
            List<object> parameters = new List<object> { CommandType.Text };
            string where = criteria == null ? string.Empty : criteria.ToSql(column, parameters);
            using (PSComDBClient client = new PSComDBClient())
            {
                DataTable result = client.ExecuteDataTable("SELECT * FROM " + name + where, parameters.ToArray());
                result.TableName = table.TableName;
                return result;
            }
        }
    }
}
