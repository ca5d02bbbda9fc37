/*
 * Models one exportable column and converts a DataExport's column list to and from the DataTable
 * that the field editor grid uses. Column is a value type, so any change to a stored column must
 * be written back into the collection by index. ExportColumns reads and replaces
 * DataExport.ColumnCollection, which is keyed by the profile's current view, so a view must be
 * chosen before these methods run. The aggregates a column may offer depend on its name, through
 * fixed lists of summable and date/time names.
 */
using System;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public struct Column
    {
        /// <summary>
        /// These are the names of the placeholder blank column and the two split date/time columns.
        /// GetProfileConfig leaves the blank out, and all three get the date/time aggregate set.
        /// </summary>
        public const string Blank = "----Blank----";
        public const string Date = "Date/Time [DATE]";
        public const string Time = "Date/Time [TIME]";

        public bool Selected;
        public string Name;
        /// <summary>
        /// Gives the column's position in the grouping order, starting at 1; 0 means the column is
        /// not grouped.
        /// </summary>
        public int GroupBy;
        public ImportExportProfiles.Aggregate Aggregate;
        public AggregateType AggregateType;
        /// <summary>
        /// Lists the column names whose values can be totalled; only these names are offered the
        /// numeric aggregate set.
        /// </summary>
        private static string[] summables = {
                                                "bytes",
                                                "sides",
                                                "pages",
                                                "client_cost",
                                                "client_impressions",
                                                "server_cost",
                                                "server_impressions",
                                                "network_cost",
                                                "document_collation",
                                                "document_color_flag",
                                            };
        private static string[] datetimes = { Column.Blank, Date, Time };

        /// <summary>
        /// The array is indexed by the integer value of AggregateType, so the order of these three
        /// arrays must match the enum's numeric values. Every set starts with None, so a column can
        /// always be left without an aggregate.
        /// </summary>
        static string[][] AggregateStringGroups =
                                                      {
                                                          new []
                                                              {
                                                                  Aggregate.None.ToString(),
                                                                  Aggregate.Count.ToString()
                                                              },
                                                          new []
                                                              {
                                                                  Aggregate.None.ToString(),
                                                                  Aggregate.Count.ToString(),
                                                                  Aggregate.Sum.ToString(),
                                                                  Aggregate.Avg.ToString()
                                                              },
                                                          new []
                                                              {
                                                                  Aggregate.None.ToString(),
                                                                  Aggregate.Max.ToString(),
                                                                  Aggregate.Min.ToString()
                                                              }
                                                      };

        /// <summary>
        /// The lists are checked in order: summable names first, then date/time names. A null or
        /// unlisted Name falls through to the Other set; for example, pages gets the Numeric set
        /// and Date/Time [TIME] gets the Datetime set.
        /// </summary>
        public string[] GetAggregateStrings()
        {
            if (summables.Contains(this.Name))
            {
                return AggregateStringGroups[(int)AggregateType.Numeric];
            }

            if (datetimes.Contains(this.Name))
            {
                return AggregateStringGroups[(int)AggregateType.Datetime];
            }

            return AggregateStringGroups[(int)AggregateType.Other];
        }

        /// <summary>
        /// Maps a database type name to an aggregate category. Integer and varchar types give
        /// Other, the date-time type gives Datetime, and every other string, including null, gives
        /// Numeric.
        /// </summary>
        public static AggregateType GetAggregateType(string databaseTypeString)
        {
            switch (databaseTypeString)
            {
                case Database.IntType:
                case Database.VarcharType:
                    return AggregateType.Other;
                case Database.DateTimeType:
                    return AggregateType.Datetime;
            }

            return AggregateType.Numeric;
        }
    }

    public class ExportColumns : IFieldDatatableConvertible
    {
        public DataExport DataExport;

        public ExportColumns(DataExport dataExport)
        {
            this.DataExport = dataExport;
        }

        /// <summary>
        /// Counts the columns with Selected set in the current view's collection. The collection
        /// lookup throws if no list exists yet for that view.
        /// </summary>
        public int GetSelectionCount()
        {
            return this.DataExport.ColumnCollection.Where(c => c.Selected).Count();
        }

        /// <summary>
        /// Produces the summary shown in the property grid, for example 3 selected.
        /// </summary>
        public override string ToString()
        {
            return GetSelectionCount().ToString() + " selected";
        }

        #region IFieldDatatableConvertible Members

        /// <summary>
        /// Replaces the current view's collection with a new one holding every native column name
        /// from the print log data accessor, each with the choices it had (else unselected and
        /// ungrouped). It returns the table from Database.GetSimpleTable with one row per column.
        /// </summary>
        DataTable IFieldDatatableConvertible.GetDataTable()
        {
            // The choices made so far, which the rows show again.
            var chosen = this.DataExport.ColumnCollection.ToList();
            // Assigning ColumnCollection needs ViewName to be set, because the list is stored
            // under a key built from the view name.
            this.DataExport.ColumnCollection = new System.Collections.ObjectModel.Collection<Column>();

            var dt = Database.GetSimpleTable();
            if (this.DataExport == null) return dt;

            // instead of a select * which may pull extra rows and columns, we need to selectively add each added column to the DataSource
            // this is because all the added columns in DataSource are not shown in the result anyways
            // and also because reordering doesn't work here
            // this also makes it easier to check whether drag and drop was done incorrectly

            var columns = this.DataExport.ColumnCollection;
            var exportColumns =
                Database.GetNativeColumnList(Reporting.RemoteQueuePrintLog.Universe.GenerateNativeInfo().GetDataAccessor());
            foreach (var col in exportColumns)
            {
                columns.Add(new Column() { Name = col });
                var choice = chosen.FirstOrDefault(c => c.Name == col);
                if (choice.Name != null) columns[columns.Count - 1] = choice;
                dt.Rows.Add(col, choice.GroupBy, choice.Aggregate.ToString(), choice.Selected);
            }
            return dt;
        }

        /// <summary>
        /// Rebuilds the collection from the grid rows in row order, so the grid's order becomes the
        /// column order. Rows with an empty ColumnName are dropped.
        /// </summary>
        object IFieldDatatableConvertible.CreateInstanceFrom(DataTable table)
        {
            if (this.DataExport.ColumnCollection == null)
            {
                this.DataExport.ColumnCollection = new System.Collections.ObjectModel.Collection<Column>();
            }
            else
            {
                this.DataExport.ColumnCollection.Clear();
            }
            foreach (var row in from DataRow r in table.Rows where !string.IsNullOrEmpty(r.Field<string>("ColumnName")) select r)
            {
                // Selected and GroupBy must be non-null in every kept row, and Aggregate must
                // exactly name an Aggregate member, or Field or Enum.Parse throws. AggregateType
                // is not read here and keeps its default.
                var column = new Column
                {
                    Name = row.Field<string>("ColumnName"),
                    Selected = row.Field<bool>("Selected"),
                    GroupBy = row.Field<int>("GroupBy"),
                    Aggregate =
                        (Aggregate) Enum.Parse(typeof (Aggregate), row.Field<string>("Aggregate"))
                };
                this.DataExport.ColumnCollection.Add(column);
            }
            return this.DataExport.ColumnCollection;
        }

        bool IFieldDatatableConvertible.CanReOrder()
        {
            return true;
        }

        /// <summary>
        /// Allows inserting a blank column only when a view is chosen and at least one column's
        /// aggregate choices include Sum.
        /// </summary>
        bool IFieldDatatableConvertible.CanInsertBlank()
        {
            return this.DataExport.ViewName != null &&
                this.DataExport.ColumnCollection.Any(
                    c => c.GetAggregateStrings().Contains(Aggregate.Sum.ToString())) ;
        }

        #endregion
    }
}
