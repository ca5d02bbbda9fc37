/*
 * Relational algebra over DataTables: projection, union, product, difference, join, intersection,
 * distinct, division, grouping and filtering. Each method builds a new table and leaves its inputs
 * unchanged. Row and key comparisons go through RowEqual, which applies object.Equals position by
 * position. Most methods use nested loops over the rows, so their cost grows with the product of
 * the row counts.
 */
using System;
using System.Collections.Generic;

namespace System.Data
{
    /// <summary>
    /// Relational operations on DataTables.
    /// </summary>
    public class DataTableHelpers
    {
        /// <summary>
        /// Returns a table with the given columns (Include) or with all other columns.
        /// </summary>
        public static DataTable Project(DataTable Table, DataColumn[] Columns, bool Include)
        {
            // With Include, the columns are kept in the order given; otherwise the remaining
            // columns are kept in table order.
            List<DataColumn> selected = new List<DataColumn>();
            if (Include)
            {
                selected.AddRange(Columns);
            }
            else
            {
                foreach (DataColumn column in Table.Columns)
                {
                    // IndexOf compares DataColumn instances, so a column that belongs to another
                    // table never matches and is never excluded.
                    if (Array.IndexOf(Columns, column) < 0)
                        selected.Add(column);
                }
            }

            // The result carries only column names and types, with no keys, constraints or
            // expressions from the source.
            DataTable result = new DataTable(Table.TableName);
            foreach (DataColumn column in selected)
                result.Columns.Add(column.ColumnName, column.DataType);

            foreach (DataRow row in Table.Rows)
            {
                object[] values = new object[selected.Count];
                for (int i = 0; i < selected.Count; i++)
                    values[i] = row[selected[i]];
                // Each result row holds the selected values in the selected order; the selected
                // columns must belong to Table for the row indexer.
                result.Rows.Add(values);
            }

            return result;
        }

        public static DataTable Project(DataTable Table, DataColumn[] Columns)
        {
            return Project(Table, Columns, true);
        }

        public static DataTable Project(DataTable Table, params string[] Columns)
        {
            // Passes Include = true, then the names.
            return Project(Table, true, Columns);
        }

        public static DataTable Project(DataTable Table, bool Include, params string[] Columns)
        {
            DataColumn[] columns = new DataColumn[Columns.Length];
            for (int i = 0; i < Columns.Length; i++)
                columns[i] = Table.Columns[Columns[i]];
            return Project(Table, columns, Include);
        }

        /// <summary>
        /// Distinct rows of both tables.
        /// </summary>
        public static DataTable Union(DataTable First, DataTable Second)
        {
            // A plain copy of the first table, without its constraints
            DataTable result = Project(First, new DataColumn[0], false);
            // ItemArray is copied by position, so Second must have the same column count and
            // compatible types as First.
            foreach (DataRow row in Second.Rows)
                result.Rows.Add(row.ItemArray);
            // Distinct over all columns removes duplicates from within either table as well as
            // across the two.
            return Distinct(result);
        }

        /// <summary>
        /// Every row of the first table combined with every row of the second.
        /// </summary>
        public static DataTable Product(DataTable First, DataTable Second)
        {
            // Empty keys always compare equal, so every pair of rows joins; 3 rows by 4 rows gives
            // 12.
            return Join(First, Second, new DataColumn[0], new DataColumn[0]);
        }

        /// <summary>
        /// Rows of the first table that are not in the second.
        /// </summary>
        public static DataTable Difference(DataTable First, DataTable Second)
        {
            // Clone copies the schema only, and ImportRow below then adds the rows that are kept.
            DataTable result = First.Clone();
            foreach (DataRow row in First.Rows)
            {
                bool found = false;
                foreach (DataRow other in Second.Rows)
                {
                    // Compares whole rows; the first match stops the inner search.
                    if (RowEqual(row.ItemArray, other.ItemArray))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    result.ImportRow(row);
            }
            return result;
        }

        /// <summary>
        /// Combines the rows of both tables whose join columns hold equal values.
        /// </summary>
        public static DataTable Join(DataTable First, DataTable Second, DataColumn[] FJC, DataColumn[] SJC)
        {
            DataTable result = new DataTable(First.TableName);
            foreach (DataColumn column in First.Columns)
                result.Columns.Add(column.ColumnName, column.DataType);
            foreach (DataColumn column in Second.Columns)
            {
                // A name that clashes is prefixed with the second table's name: if both tables
                // have "id" and the second is named "Jobs", the column becomes "Jobs.id". If that
                // prefixed name is also taken, Add throws.
                string name = result.Columns.Contains(column.ColumnName) ? Second.TableName + "." + column.ColumnName : column.ColumnName;
                result.Columns.Add(name, column.DataType);
            }

            foreach (DataRow firstRow in First.Rows)
            {
                object[] firstKey = new object[FJC.Length];
                for (int i = 0; i < FJC.Length; i++)
                    firstKey[i] = firstRow[FJC[i]];

                foreach (DataRow secondRow in Second.Rows)
                {
                    object[] secondKey = new object[SJC.Length];
                    for (int i = 0; i < SJC.Length; i++)
                        secondKey[i] = secondRow[SJC[i]];

                    // The key columns are paired by position, and key arrays of different lengths
                    // never match.
                    if (!RowEqual(firstKey, secondKey))
                        continue;

                    object[] values = new object[result.Columns.Count];
                    firstRow.ItemArray.CopyTo(values, 0);
                    // The second row's values start right after First's columns, which matches the
                    // column layout built above.
                    secondRow.ItemArray.CopyTo(values, First.Columns.Count);
                    result.Rows.Add(values);
                }
            }

            return result;
        }

        public static DataTable Join(DataTable First, DataTable Second, DataColumn FJC, DataColumn SJC)
        {
            return Join(First, Second, new DataColumn[] { FJC }, new DataColumn[] { SJC });
        }

        public static DataTable Join(DataTable First, DataTable Second, string FJC, string SJC)
        {
            return Join(First, Second, First.Columns[FJC], Second.Columns[SJC]);
        }

        /// <summary>
        /// Rows of the first table that are also in the second.
        /// </summary>
        public static DataTable Intersect(DataTable First, DataTable Second)
        {
            DataTable result = First.Clone();
            foreach (DataRow row in First.Rows)
            {
                foreach (DataRow other in Second.Rows)
                {
                    if (RowEqual(row.ItemArray, other.ItemArray))
                    {
                        result.ImportRow(row);
                        break;
                    }
                }
            }
            return result;
        }

        private static bool RowEqual(object[] Values, object[] OtherValues)
        {
            // Two nulls are equal, while one null against an array is not.
            if (Values == null || OtherValues == null)
                return Values == OtherValues;

            if (Values.Length != OtherValues.Length)
                return false;

            for (int i = 0; i < Values.Length; i++)
            {
                // object.Equals counts DBNull.Value as equal to itself, but a boxed int 1 does not
                // equal a boxed long 1.
                if (!object.Equals(Values[i], OtherValues[i]))
                    return false;
            }
            return true;
        }

        public static DataTable Distinct(DataTable Table, DataColumn[] Columns)
        {
            string[] names = new string[Columns.Length];
            for (int i = 0; i < Columns.Length; i++)
                names[i] = Columns[i].ColumnName;
            return Distinct(Table, names);
        }

        public static DataTable Distinct(DataTable Table, DataColumn Column)
        {
            return Distinct(Table, new DataColumn[] { Column });
        }

        public static DataTable Distinct(DataTable Table, string Column)
        {
            return Distinct(Table, new string[] { Column });
        }

        public static DataTable Distinct(DataTable Table, params string[] Columns)
        {
            // ToTable(true, ...) keeps only the named columns and removes repeated combinations of
            // their values.
            return new DataView(Table).ToTable(true, Columns);
        }

        public static DataTable Distinct(DataTable Table)
        {
            string[] names = new string[Table.Columns.Count];
            for (int i = 0; i < Table.Columns.Count; i++)
                names[i] = Table.Columns[i].ColumnName;
            return Distinct(Table, names);
        }

        /// <summary>
        /// Values of BY that occur in the dividend together with every row of the divisor.
        /// </summary>
        public static DataTable Divide(DataTable DEND, DataTable DOR, DataColumn BY)
        {
            // Gives a one-column table holding each distinct BY value once.
            DataTable candidates = Distinct(DEND, BY);
            DataTable result = candidates.Clone();

            foreach (DataRow candidate in candidates.Rows)
            {
                bool all = true;
                foreach (DataRow divisorRow in DOR.Rows)
                {
                    bool match = false;
                    foreach (DataRow row in DEND.Rows)
                    {
                        // candidate[0] is the BY value, because the candidate table has that one
                        // column only.
                        if (!object.Equals(row[BY], candidate[0]))
                            continue;

                        bool same = true;
                        foreach (DataColumn column in DOR.Columns)
                        {
                            // Divisor columns are looked up in the dividend by name. For example,
                            // with dividend rows (a,x), (a,y), (b,x) and divisor rows x and y,
                            // only a is kept. An empty divisor keeps every candidate.
                            if (!object.Equals(row[column.ColumnName], divisorRow[column]))
                            {
                                same = false;
                                break;
                            }
                        }

                        if (same)
                        {
                            match = true;
                            break;
                        }
                    }

                    if (!match)
                    {
                        all = false;
                        break;
                    }
                }

                if (all)
                    result.ImportRow(candidate);
            }

            return result;
        }

        /// <summary>
        /// One row per distinct combination of the grouping columns, with the aggregate expressions computed over each group.
        /// </summary>
        public static DataTable GroupBy(DataTable Table, DataColumn[] Grouping, string[] AggregateExpressions, string[] ExpressionNames, Type[] Types)
        {
            DataTable result = new DataTable(Table.TableName);
            foreach (DataColumn column in Grouping)
                result.Columns.Add(column.ColumnName, column.DataType);
            for (int i = 0; i < AggregateExpressions.Length; i++)
                result.Columns.Add(ExpressionNames[i], Types[i]);

            // Each distinct row holds only the grouping columns, in Grouping order, and so lines
            // up with the key built below.
            foreach (DataRow group in Distinct(Table, Grouping).Rows)
            {
                DataTable members = Table.Clone();
                foreach (DataRow row in Table.Rows)
                {
                    object[] key = new object[Grouping.Length];
                    for (int i = 0; i < Grouping.Length; i++)
                        key[i] = row[Grouping[i]];
                    // Scans the whole table once per group, copying every row whose grouping
                    // values equal this group.
                    if (RowEqual(key, group.ItemArray))
                        members.ImportRow(row);
                }

                object[] values = new object[result.Columns.Count];
                group.ItemArray.CopyTo(values, 0);
                for (int i = 0; i < AggregateExpressions.Length; i++)
                    values[Grouping.Length + i] = members.Compute(AggregateExpressions[i], string.Empty);
                result.Rows.Add(values);
            }

            return result;
        }

        public static DataTable Filter(DataTable Table, string Expression, string Sort)
        {
            DataTable result = Table.Clone();
            // Select applies the filter and the sort, and ImportRow copies the matching rows into
            // the cloned schema in that order.
            foreach (DataRow row in Table.Select(Expression, Sort))
                result.ImportRow(row);
            return result;
        }

        public static DataTable Filter(DataTable Table, string Expression)
        {
            return Filter(Table, Expression, string.Empty);
        }
    }
}
