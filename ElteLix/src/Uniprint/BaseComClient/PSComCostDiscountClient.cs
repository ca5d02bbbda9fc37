namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>
    /// Who a client works for.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComPrincipal : IDisposable
    {
        public PSComPrincipal(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Values written into a PSComTableQuery filter.
    /// </summary>
    public static class PS
    {
        public static string FormatPSComValue(object value)
        {
            if (value == null || value is DBNull)
                return "NULL";
            if (value is string)
                return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is DateTime)
                return "#" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The discount rate schedules (table ElteLix.Com.CostDiscount).
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComCostDiscountClient : PSComDBClient
    {
        public PSComCostDiscountClient(PSComPrincipal principal)
            : base(principal.Name)
        {
        }

        public PSComCostDiscount Fetch()
        {
            return new PSComCostDiscount(this, Execute("select * from " + CostDiscount.TableName));
        }
    }

    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComCostDiscount : IDisposable
    {
        private readonly PSComCostDiscountClient client;
        private readonly DataTable table;

        public PSComCostDiscount(PSComCostDiscountClient client, DataTable table)
        {
            this.client = client;
            this.table = table;
        }

        public PSComTableQuery CreateQuery()
        {
            return new PSComTableQuery(table, row => new PSComCostDiscountRecord(client, row));
        }

        public void Dispose()
        {
            table.Dispose();
        }
    }

    /// <summary>
    /// The records of a fetched table that match a filter (DataTable.Select syntax).
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComTableQuery : IDisposable
    {
        private readonly DataTable table;
        private readonly Func<DataRow, object> record;

        public PSComTableQuery(DataTable table, Func<DataRow, object> record)
        {
            this.table = table;
            this.record = record;
        }

        public string Filter { get; set; }

        public IList<object> Records
        {
            get { return table.Select(Filter).Select(record).ToList(); }
        }

        public int Count
        {
            get { return table.Select(Filter).Length; }
        }

        public void Dispose()
        {
        }
    }

    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComCostDiscountRecord
    {
        private readonly PSComDBClient client;
        private readonly DataRow row;

        public PSComCostDiscountRecord(PSComDBClient client, DataRow row)
        {
            this.client = client;
            this.row = row;
        }

        /// <summary>
        /// Deletes this rate break from the server.
        /// </summary>
        public void DeleteRecords()
        {
            client.Execute("delete from " + CostDiscount.TableName + " where " + CostDiscount.CostDiscountID + " = @p0 and " +
                           CostDiscount.UnitRangeStart + " = @p1", row[CostDiscount.CostDiscountID], row[CostDiscount.UnitRangeStart]);
        }
    }

    /// <summary>
    /// Database clients by kind.
    /// </summary>
    public static class PSComDBClientFactory
    {
        public enum ClientTypes
        {
            Internal,
            External
        }

        public static PSComDBClient GetDBClient(ClientTypes clientType)
        {
            return new PSComDBClient(clientType.ToString());
        }
    }
}

namespace ElteLix.Communications
{
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// The clients of the server the console works with.
    /// </summary>
    public static class CommsManager
    {
        public static PSComDBClient GetDatabaseClient()
        {
            return PSComDBClientFactory.GetDBClient(PSComDBClientFactory.ClientTypes.Internal);
        }
    }
}
