/*
 * Connects the grouping part of a DataExport to the grid of the grouping editor. GetDataTable
 * lists the selected, grouped columns in GroupBy order, and CreateInstanceFrom writes a new order
 * back from the edited rows. It reads and writes the same per-view ColumnCollection as
 * ExportColumns, so each editor sees the other's changes.
 */
using System;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public class ExportGroupings : IFieldDatatableConvertible
    {
        public DataExport DataExport;

        public ExportGroupings(DataExport dataExport)
        {
            this.DataExport = dataExport;
        }

        /// <summary>
        /// FirstOrDefault returns default(Column) when nothing matches, and comparing against it is
        /// how a miss is detected; a miss returns null. An order of 0 matches the first ungrouped
        /// column.
        /// </summary>
        public string GetGroupBy(int order)
        {
            var column = this.DataExport.ColumnCollection.FirstOrDefault(c => c.GroupBy == order);
            return column.Equals(default(Column)) ? null : column.Name;
        }

        public override string ToString()
        {
            return "Edit Group By";
        }

        #region IFieldDatatableConvertible Members

        DataTable IFieldDatatableConvertible.GetDataTable()
        {
            var dt = Database.GetSimpleTable();
            if (dt == null || this.DataExport == null) return dt;
            // Unselected columns are left out even if they still carry a GroupBy value.
            foreach (var col in from row in this.DataExport.ColumnCollection where row.Selected && row.GroupBy != 0 orderby row.GroupBy select row)
            {
                dt.Rows.Add(col.Name, col.GroupBy, col.Aggregate.ToString());
            }

            return dt;
        }

        object IFieldDatatableConvertible.CreateInstanceFrom(DataTable table)
        {
           // no selection requirements for groupings
           int order = 1;
           // Column is a struct, so each element is copied, cleared and stored back. Clearing
           // every GroupBy first means that columns absent from the table end up ungrouped.
           for (int i = 0; i < this.DataExport.ColumnCollection.Count; i++)
           {
               var col = this.DataExport.ColumnCollection[i];
               col.GroupBy = 0;
               this.DataExport.ColumnCollection[i] = col;
           }
           // Orders are given out in table row order, and unmatched names take no number: rows A,
           // X, B with X unknown give A=1 and B=2.
           foreach (var row in table.Rows)
           {
               var column = this.DataExport.ColumnCollection.FirstOrDefault(c => c.Name == ((DataRow)row)["ColumnName"].ToString());
               if (!column.Equals(default(Column)))
               {
                   var index = this.DataExport.ColumnCollection.IndexOf(column);
                   column.GroupBy = order++;
                   this.DataExport.ColumnCollection[index] = column;
               }
           }

            return this.DataExport.ColumnCollection;
        }

        bool IFieldDatatableConvertible.CanReOrder()
        {
            return true;
        }

        bool IFieldDatatableConvertible.CanInsertBlank()
        {
            return false;
        }

        #endregion
    }
}
