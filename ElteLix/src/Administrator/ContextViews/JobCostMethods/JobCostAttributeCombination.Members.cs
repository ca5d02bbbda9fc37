/*
 * A combination's lines in the per-page editor's table: the rows that hold the combination in their
 * JobCostAttributeCombinationId column. Checking an attribute shares its lines (they become price lines of the
 * method), unchecking excludes them; CompareTable keeps a line shared only while its paper size's own line is.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public partial class JobCostAttributeCombination
    {
        private IEnumerable<DataRow> RowsIn(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Where(row => ReferenceEquals(row[DataCostElement.JobCostAttributeCombinationId], this));
        }

        private static bool Names(DataRow row, JobCostAttribute attribute)
        {
            JobCostAttributeCombination combination = (JobCostAttributeCombination)row[DataCostElement.JobCostAttributeCombinationId];
            return row[DataCostElement.JobCostPaperSizeId] as JobCostAttribute == attribute || combination.Contains(attribute);
        }

        /// <summary>Makes this combination's lines that name the attribute price lines of the method.</summary>
        public void ShareRows(JobCostAttribute attribute, DataTable table)
        {
            foreach (DataRow row in RowsIn(table).Where(r => Names(r, attribute)).ToList())
                row[DataCostElement.Shared] = true;
        }

        /// <summary>Takes this combination's lines that name the attribute out of the method's price lines.</summary>
        public void ExcludeRows(JobCostAttribute attribute, DataTable table)
        {
            foreach (DataRow row in RowsIn(table).Where(r => Names(r, attribute)).ToList())
                row[DataCostElement.Shared] = false;
        }

        /// <summary>Keeps this combination's lines shared only while the line of their paper size alone is.</summary>
        public void CompareTable(DataTable table)
        {
            foreach (DataRow row in RowsIn(table).Where(r => this.attributeList.Count > 0).ToList())
            {
                DataRow paperSizeLine = table.Rows.Cast<DataRow>().FirstOrDefault(r =>
                    r[DataCostElement.JobCostPaperSizeId].Equals(row[DataCostElement.JobCostPaperSizeId])
                    && !((JobCostAttributeCombination)r[DataCostElement.JobCostAttributeCombinationId]).Any());
                if (paperSizeLine != null && !(bool)paperSizeLine[DataCostElement.Shared])
                    row[DataCostElement.Shared] = false;
            }
        }
    }
}
