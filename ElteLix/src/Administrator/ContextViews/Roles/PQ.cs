using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>
    /// Builds the SQL of the role and resource-zone calls: S0/I0/U/D0 start a select, insert, update or delete of a
    /// table, S sets a column, W filters, OB orders, U() gives the text (U(client) also sets the parameters of its
    /// values). P names a parameter of the client, F a column.
    /// </summary>
    public static class PQ
    {
        public static Query S0(string table) { return new Query("SELECT", table); }
        public static Query I0(string table) { return new Query("INSERT", table); }
        public static Query U(string table) { return new Query("UPDATE", table); }
        public static Query D0(string table) { return new Query("DELETE", table); }

        public static Term F(string column) { return new Term(column); }
        public static Term P(string name) { return new Term("@" + name); }

        /// <summary>A column, parameter or condition; other values become named parameters that U(client) sets.</summary>
        public class Term
        {
            private readonly string text;
            internal readonly List<KeyValuePair<string, object>> Values = new List<KeyValuePair<string, object>>();

            internal Term(string text) { this.text = text; }

            public Term EQ(object value)
            {
                var values = new List<KeyValuePair<string, object>>();
                var term = new Term(this.text + " = " + Parameter(value, "w_" + this.text, values));
                term.Values.AddRange(values);
                return term;
            }

            public override string ToString() { return this.text; }

            /// <summary>A term's own text; a plain value is named after its column and kept in values.</summary>
            internal static string Parameter(object value, string column, List<KeyValuePair<string, object>> values)
            {
                if (value is Term)
                {
                    values.AddRange(((Term)value).Values);
                    return value.ToString();
                }
                string name = "@" + Regex.Replace(column, @"\W", "_");
                values.Add(new KeyValuePair<string, object>(name, value is Enum ? Convert.ToInt64(value) : value ?? DBNull.Value));
                return name;
            }
        }

        public class Query
        {
            private readonly string verb;
            private readonly string table;
            private readonly List<KeyValuePair<string, string>> sets = new List<KeyValuePair<string, string>>();
            private string where;
            private readonly List<string> orderBy = new List<string>();
            private readonly List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();

            internal Query(string verb, string table)
            {
                this.verb = verb;
                this.table = table;
            }

            public Query S(string column, object value)
            {
                this.sets.Add(new KeyValuePair<string, string>(column, Term.Parameter(value, "s_" + column, this.values)));
                return this;
            }

            public Query W(Term condition)
            {
                this.where = condition.ToString();
                this.values.AddRange(condition.Values);
                return this;
            }

            public Query OB(Term column)
            {
                this.orderBy.Add(column.ToString());
                return this;
            }

            public string U()
            {
                string sql;
                switch (this.verb)
                {
                    case "INSERT":
                        return "INSERT INTO " + this.table + " (" + string.Join(", ", this.sets.Select(s => s.Key)) + ") VALUES (" + string.Join(", ", this.sets.Select(s => s.Value)) + ")";
                    case "UPDATE":
                        sql = "UPDATE " + this.table + " SET " + string.Join(", ", this.sets.Select(s => s.Key + " = " + s.Value));
                        break;
                    case "DELETE":
                        sql = "DELETE FROM " + this.table;
                        break;
                    default:
                        sql = "SELECT * FROM " + this.table;
                        break;
                }
                if (this.where != null)
                    sql += " WHERE " + this.where;
                if (this.orderBy.Count > 0)
                    sql += " ORDER BY " + string.Join(", ", this.orderBy);
                return sql;
            }

            /// <summary>The text, after setting the client's named parameters to the values the query holds.</summary>
            public string U(PSComDBClient client)
            {
                foreach (var value in this.values)
                    client.Parameters[value.Key].Value = value.Value;
                return this.U();
            }

            public override string ToString() { return this.U(); }
        }
    }

    /// <summary>The client calls the role and resource-zone code makes with PQ's text.</summary>
    public static class PQClientExtensions
    {
        /// <summary>Runs the statement with the client's named parameters; returns the rows it changed.</summary>
        public static int ExecuteNonQueryEx(this PSComDBClient client, string sql)
        {
            return client.ExecuteNonQuery(sql);
        }

        /// <summary>The first row the query returns, else null.</summary>
        public static DataRow ExecuteDataObject(this PSComDBClient client, string sql)
        {
            DataTable table = client.ExecuteDataTable(sql);
            return table != null && table.Rows.Count > 0 ? table.Rows[0] : null;
        }
    }
}
