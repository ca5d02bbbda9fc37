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

        /// <summary>The price line copied (the editor joins it with its per-page costs).</summary>
        public JobCostMethods.PriceLine PriceLine { get; set; }

        /// <summary>The line's id in the device's configuration; null for a price line not in it.</summary>
        public int? LineConfigurationId { get; set; }

        public JobCostMethods.JobCostAttribute JobCostAttribute { get; set; }

        public JobCostMethods.JobCostAttributeCombination JobCostAttributeCombination { get; set; }

        public int Quantity { get; set; }

        public bool IsLineVisible { get; set; }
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

        /// <summary>A device's configuration, with no lines yet; isDefault: the lines are the price lines' own order.</summary>
        public CopyLineConfiguration(ControlledDevice device, bool isDefault)
        {
            this.ControlledDeviceId = device == null ? 0 : device.Id;
            this.IsDefault = isDefault;
        }

        /// <summary>The device whose copies the lines describe.</summary>
        public int ControlledDeviceId { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>The lines, as the copy-line editor reads them.</summary>
        public IEnumerable<CopyLine> CopyLines
        {
            get { return this.copylines; }
        }

        /// <summary>The per-page costs of the device's job cost method, whose price lines the lines copy.</summary>
        public JobCostMethods.PerPageAttributeCosts PerPageAttributeCosts { get; set; }

        /// <summary>
        /// Reads the device's lines; the row of the copy station the device is joined to (mfd_to_station) goes to copyStation.
        /// </summary>
        public static CopyLineConfiguration Create(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient, int deviceId, bool isDefault, Action<DataRow> copyStation)
        {
            var result = new CopyLineConfiguration(dbClient.GetDataTable(
                "SELECT PrintPriceLineId, PriceLineId, DisplayOrder FROM CopyLineConfiguration WHERE Station_id = @p0", deviceId))
                { ControlledDeviceId = deviceId, IsDefault = isDefault };
            DataTable station = dbClient.GetDataTable(
                "SELECT t.* FROM TcpipConfig t JOIN mfd_to_station m ON m.station_id = t.TcpipConfigID WHERE m.mfd_id = @p0", deviceId);
            if (copyStation != null && station.Rows.Count > 0)
            {
                copyStation(station.Rows[0]);
            }
            return result;
        }

        /// <summary>Writes the lines as the device's only ones.</summary>
        public void Save(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            dbClient.ExecuteNonQuery("DELETE FROM CopyLineConfiguration WHERE Station_id = @p0", this.ControlledDeviceId);
            foreach (CopyLine line in this.copylines)
            {
                dbClient.ExecuteNonQuery("INSERT INTO CopyLineConfiguration (Station_id, PrintPriceLineId, PriceLineId, DisplayOrder) VALUES (@p0, @p1, @p2, @p3)",
                    this.ControlledDeviceId, line.Id, line.PriceLineId, line.DisplayOrder);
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
