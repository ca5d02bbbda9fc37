using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>
    /// Builds the SQL of the role and resource-zone calls: S0/I0/U/D0 start a select, insert, update or delete of a
    /// table, S sets a column, W filters, OB orders, U() gives the text. P names a parameter of the client, F a column.
    /// </summary>
    public static class PQ
    {
        public static Query S0(string table) { return new Query("SELECT", table); }
        public static Query I0(string table) { return new Query("INSERT", table); }
        public static Query U(string table) { return new Query("UPDATE", table); }
        public static Query D0(string table) { return new Query("DELETE", table); }

        public static Term F(string column) { return new Term(column); }
        public static Term P(string name) { return new Term("@" + name); }

        /// <summary>A column, parameter or condition; other values are written as literals.</summary>
        public class Term
        {
            private readonly string text;

            internal Term(string text) { this.text = text; }

            public Term EQ(object value) { return new Term(this.text + " = " + Literal(value)); }

            public override string ToString() { return this.text; }

            internal static string Literal(object value)
            {
                if (value == null || value is DBNull)
                    return "NULL";
                if (value is Term)
                    return value.ToString();
                if (value is string)
                    return "'" + ((string)value).Replace("'", "''") + "'";
                if (value is bool)
                    return (bool)value ? "1" : "0";
                if (value is Enum)
                    return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public class Query
        {
            private readonly string verb;
            private readonly string table;
            private readonly List<KeyValuePair<string, string>> sets = new List<KeyValuePair<string, string>>();
            private string where;
            private readonly List<string> orderBy = new List<string>();

            internal Query(string verb, string table)
            {
                this.verb = verb;
                this.table = table;
            }

            public Query S(string column, object value)
            {
                this.sets.Add(new KeyValuePair<string, string>(column, Term.Literal(value)));
                return this;
            }

            public Query W(Term condition)
            {
                this.where = condition.ToString();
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
