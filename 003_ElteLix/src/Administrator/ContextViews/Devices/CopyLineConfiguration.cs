namespace ElteLix.Administrator.ContextViews.Devices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using ElteLix.Administrator.ContextViews.TypeConverters;

    /// <summary>
    /// Information about a price line that is to be copied, including pagesize etc.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "This class makes sense only as a container of a CopyLine.")]
    public class CopyLine
    {
        private int? id;

        private int priceLineId;

        private int displayOrder;

        public CopyLine()
        {
        }

        public CopyLine(int id, int priceLineId, int displayOrder)
        {
            this.Id = id;
            this.PriceLineId = priceLineId;
            this.DisplayOrder = displayOrder;
        }

        /// <summary>
        /// Gets or sets the Id of the item being copied
        /// </summary>
        public int? Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets PriceLineId
        /// </summary>
        public int PriceLineId
        {
            get { return this.priceLineId; }
            set { this.priceLineId = value; }
        }

        /// <summary>
        /// Gets or sets DisplayOrder
        /// </summary>
        public int DisplayOrder
        {
            get { return this.displayOrder; }
            set { this.displayOrder = value; }
        }
    }

    /// <summary>
    /// Describes which price lines should form part of a job copy - which ones and in what order
    /// </summary>
    [TypeConverterAttribute(typeof(ToStringOnlyTypeConverter))]
    public class CopyLineConfiguration : IEnumerable<CopyLine>
    {
        private List<CopyLine> copylines = new List<CopyLine>();

        public CopyLineConfiguration(string copyLineConfiguration)
        {
            if (!string.IsNullOrEmpty(copyLineConfiguration))
            {
                string[] copyLineConfigItems = copyLineConfiguration.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (copyLineConfigItems.Length > 0)
                {
                    foreach (string configItem in copyLineConfigItems)
                    {
                        string[] thisItem = configItem.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        if (thisItem.Length == 3)
                        {
                            this.copylines.Add(new CopyLine(int.Parse(thisItem[0]), int.Parse(thisItem[1]), int.Parse(thisItem[2])));
                        }
                    }
                }
            }
        }

        public CopyLineConfiguration(DataTable copyLines)
        {
            foreach (DataRow row in copyLines.Rows)
            {
                int? id = row["PrintPriceLineId"] as int?;
                if (id.HasValue)
                {
                    this.copylines.Add(new CopyLine(id.Value, (int)row["PriceLineId"], Convert.ToInt32(row["DisplayOrder"])));
                }
            }
        }

        public DataTable DataTable
        {
            get
            {
                DataTable copyLineTable = new DataTable();
                copyLineTable.Columns.Add(new DataColumn("PrintPriceLineId", typeof(int)));
                copyLineTable.Columns.Add(new DataColumn("PriceLineId", typeof(int)));
                copyLineTable.Columns.Add(new DataColumn("DisplayOrder", typeof(int)));

                foreach (CopyLine copyLine in this.copylines)
                {
                    copyLineTable.Rows.Add(copyLine.Id, copyLine.PriceLineId, copyLine.DisplayOrder);
                }

                return copyLineTable;
            }
        }

        public int Count
        {
            get { return this.copylines.Count; }
        }

        public override bool Equals(object obj)
        {
            return obj is CopyLineConfiguration && this.ToString() == obj.ToString();
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override string ToString()
        {
            // Read back in order, sorted by displayOrder
            List<CopyLine> orderedResult = new List<CopyLine> { Capacity = this.Count };
            IEnumerator<CopyLine> e = this.GetEnumerator();
            while (e.MoveNext())
            {
                orderedResult.Add(e.Current);
            }

            orderedResult.Sort(delegate(CopyLine o1, CopyLine o2) { return o1.DisplayOrder.CompareTo(o2.DisplayOrder); });

            string concatenatedValues = string.Empty;
            foreach (CopyLine copyLine in orderedResult)
            {
                concatenatedValues += string.Format("{0} {1} {2}|", copyLine.Id, copyLine.PriceLineId, copyLine.DisplayOrder);
            }

            return concatenatedValues;
        }

        public IEnumerator<CopyLine> GetEnumerator()
        {
            return ((IEnumerable<CopyLine>)this.copylines).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<CopyLine>)this.copylines).GetEnumerator();
        }
    }
}
