using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public partial class PerJobAttributeCosts
    {
        /// <summary>The per-job editor's columns: the attribute's name and its cost as typed.</summary>
        public const string AttributeDisplayColumn = "Attribute";
        public const string ConfiguredDefaultPriceColumn = "DefaultPrice";

        /// <summary>The method the costs belong to.</summary>
        private int jcmId;
        private string jcmName;

        /// <summary>The temporary id the costs were last written under, if any.</summary>
        private int? tempAttrCostsId;
        private int? perJobAttributeCostsId;

        /// <summary>The attribute of the line that applies when a job has none of the attributes.</summary>
        public static JobCostAttribute GetNaApplicablePriceLine()
        {
            return new JobCostAttribute(DataCostElement.JobCostAttributeDefaultPriceLine, Common.NotApplicable);
        }

        private IEnumerable<DataRow> CostRows
        {
            get
            {
                return dataTable.Columns.Contains(Constants.JobCostAttributeColumn)
                    ? dataTable.Rows.Cast<DataRow>().Where(r => r[Constants.JobCostAttributeColumn] != DBNull.Value && r[Constants.DefaultCostColumn] != DBNull.Value)
                    : Enumerable.Empty<DataRow>();
            }
        }

        /// <summary>The line of jobs with none of the attributes, when its cost is set.</summary>
        public IList<PriceLine> PriceLines
        {
            get
            {
                return CostRows.Where(r => (JobCostAttribute)r[Constants.JobCostAttributeColumn] == GetNaApplicablePriceLine())
                    .Select(r => new PriceLine((float)r[Constants.DefaultCostColumn])).ToList();
            }
        }

        /// <summary>How many attributes have a cost.</summary>
        public int Count
        {
            get { return CostRows.Count(); }
        }

        /// <summary>The attribute's default cost as the editor shows it, empty when it has none.</summary>
        public string GetCostString(JobCostAttribute attribute)
        {
            DataRow row = CostRows.FirstOrDefault(r => (JobCostAttribute)r[Constants.JobCostAttributeColumn] == attribute);
            return row == null ? Common.Empty : String.Format("{0:#,0.00##}", row[Constants.DefaultCostColumn]);
        }

        /// <summary>What the pane and list show (the type's converter is ToString only): the cost of a job with none of the attributes.</summary>
        public override string ToString()
        {
            return PriceLines.Count == 0 ? String.Empty : String.Format("{0:#,0.00##} / job", PriceLines.Min(d => d.Cost));
        }

        /// <summary>Sets the default cost of the attribute on the line of the editor's table that names it.</summary>
        public void SetAttributeConfiguration(JobCostAttribute attribute, float cost)
        {
            if (!dataTable.Columns.Contains(Constants.JobCostAttributeColumn))
                dataTable.Columns.Add(Constants.JobCostAttributeColumn, typeof(JobCostAttribute));
            if (!dataTable.Columns.Contains(Constants.DefaultCostColumn))
                dataTable.Columns.Add(Constants.DefaultCostColumn, typeof(float));
            foreach (DataRow row in dataTable.Rows)
            {
                if (JobCostAttributeDB.GetJobCostAttributeByName((string)row[AttributeDisplayColumn]) == attribute)
                {
                    row[Constants.JobCostAttributeColumn] = attribute;
                    SetCost(row, null, cost);
                }
            }
        }

        private static class Debug
        {
            private static readonly HashSet<string> written = new HashSet<string>();

            /// <summary>Writes a debug line once, however often it is asked for.</summary>
            public static void WriteLineUnique(string message)
            {
                if (written.Add(message))
                    System.Diagnostics.Debug.WriteLine(message);
            }
        }
    }
}
