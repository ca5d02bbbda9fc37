/*
 * Wraps one row of the Drivers table as a data object for the administrator's views, reading each
 * property from that row. The static Populate queries the table and keeps one row per distinct
 * DriverPath. StandardPostscriptDriver reruns that query and picks the row whose file part is
 * SPOOLQ.DLL. When OverridesHasPermission is set, HasPermission consults the
 * BlackListedPrinterDrivers singleton, so a driver whose name matches a blacklist pattern is
 * refused every privilege. TooledPrinterDriver holds the file-name constants that split spooler
 * drivers from explicit ones.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Com;

namespace ElteLix.Administrator.ContextViews.PrinterDrivers
{
    [DebuggerDisplay("Printer Driver: Driver={DriverPath}")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class PrinterDriver : DataObject, IFindObjectWithDataRow, IListBoxItem
    {

        int _id;
        string _name;
        string _server;
        bool _isBlackListedDriver = false;

        public PrinterDriver()
            : this(null)
        {
        }

        public PrinterDriver(DataRow dataRow) : base(dataRow)
        {
            GetSet[nameof(IsBlackListedDriver)] = PSAccessType.Read;
            GetSet[nameof(Id)] = PSAccessType.Read;
            GetSet[nameof(Name)] = PSAccessType.Read;
        }

        public override void Populate(DataRow dataRow)
        {
            // DataRow is assigned first, so it already holds the new row when the base Populate
            // runs.
            DataRow = dataRow;
            base.Populate(dataRow);
        }

        [Browsable(false)]
        public int Id
        {
            // Unlike Flag and Text further down, these accessors do not check that the row or the
            // column exists before reading.
            get { return DataRow.Fetch<int>(nameof(Id)); }
            set { DataRow[nameof(Id)] = value; }
        }

        [Browsable(false)]
        public bool IsBlackListedDriver
        {
            get { return DataRow.Fetch<bool>(nameof(IsBlackListedDriver)); }
            private set { DataRow[nameof(IsBlackListedDriver)] = value; }
        }

        [ReadOnly(true)]
        public string Name
        {
            get { return DataRow.Fetch<string>(nameof(Name)); }
            set { DataRow[nameof(Name)] = value; }
        }

        [ReadOnly(true)]
        public string Server
        {
            get { return DataRow.Fetch<string>(nameof(Server)); }
            set { DataRow[nameof(Server)] = value; }
        }

        public string ListBoxDisplayName
        {
            get { return Name; }
        }

        public override string ToString()
        {
            return DataRow.Fetch<string>(nameof(Name));
        }

        public override bool HasPermission(string privilege)
        {
            // The blacklist is consulted only when OverridesHasPermission is true. A match refuses
            // any privilege without asking the base, and otherwise the base check decides. Reading
            // Instance here may run the blacklist query for the first time.
            if (true == OverridesHasPermission)
            {
                BlackListedPrinterDrivers blackListedPrinterDrivers = BlackListedPrinterDrivers.Instance;
                if (true == blackListedPrinterDrivers.IsBlackListedDriver(this.Name))
                {
                    return false;
                }
            }

            return base.HasPermission(privilege);
        }

        public static DataTable Populate(PSComDBClient dbClient)
        {
            // If the query fails before the clone, the caller gets this empty table with no
            // columns. If it fails while importing, the caller gets the rows imported so far.
            DataTable unqiueDrivers = new DataTable();

            try
            {
                dbClient.SQLBuilderSelect(PSComDBClient.Table.Drivers);
                DataSet result = GetData(dbClient);
                // Clone copies only the schema, so ImportRow has matching columns to copy each
                // kept row into.
                unqiueDrivers = result.Tables[0].Clone();
                // Distinct keeps the first row for each DriverPath in result order. For example,
                // two rows with \\srv\a.dll and one with \\srv\b.dll yield two rows. The comparer
                // uses the value's own Equals, so string paths match case-sensitively, unlike
                // IsSameDriver, which ignores case.
                foreach (DataRow dataRow in result.Tables[0].AsEnumerable().Distinct(new DriverDataRowComparer()))
                {
                    unqiueDrivers.ImportRow(dataRow);
                }
            }
            catch ( PSComException ex )
            {
                PSComDBClient.ExceptionHandler(ex);
            } catch (Exception ex)
            {
                PSComDBClient.ExceptionHandler(ex);
            }

            return unqiueDrivers;
        }

        private class DriverDataRowComparer : IEqualityComparer<DataRow>
        {
            public bool Equals(DataRow x, DataRow y)
            {
                // Every row whose DriverPath is DBNull compares equal to every other such row, so
                // those rows collapse into one.
                return x["DriverPath"].Equals(y["DriverPath"]);
            }

            public int GetHashCode(DataRow dataRow) 
            {
                return dataRow["DriverPath"].GetHashCode(); 
            }
        }

        [Browsable(false)]
        public string DriverPath
        {
            get { return DataRow.Fetch<string>("DriverPath"); }
        }

        /// <summary>The driver's file: the last part of its path (\\server\file); setting it renames that part.</summary>
        [Browsable(false)]
        public string DriverFile
        {
            get
            {
                string path = DriverPath;
                // LastIndexOf gives -1 when there is no backslash, so +1 yields 0 and the whole
                // path is returned. With a backslash, "\\srv\SPOOLQ.DLL" gives "SPOOLQ.DLL".
                return path == null ? null : path.Substring(path.LastIndexOf('\\') + 1);
            }
            set
            {
                string path = DriverPath;
                // Keeps everything up to and including the last backslash and appends value, so
                // setting "new.dll" on "\\srv\old.dll" gives "\\srv\new.dll". With no backslash,
                // or a null path, the path becomes value itself.
                DataRow["DriverPath"] = path == null ? value : path.Substring(0, path.LastIndexOf('\\') + 1) + value;
            }
        }

        /// <summary>What the driver's row says it supports (the Drivers table's flag columns; none set: not supported).</summary>
        [Browsable(false)]
        public bool SupportsDirectPrint { get { return Flag(nameof(SupportsDirectPrint)); } }

        [Browsable(false)]
        public bool SupportsPDFUtility { get { return Flag(nameof(SupportsPDFUtility)); } }

        [Browsable(false)]
        public bool SupportsVistaDriver { get { return Flag(nameof(SupportsVistaDriver)); } }

        [Browsable(false)]
        public bool SupportsServer2008Driver { get { return Flag(nameof(SupportsServer2008Driver)); } }

        /// <summary>The printer model the driver's Vista (else Server 2008) driver is for; the driver's name when the row has none.</summary>
        [Browsable(false)]
        public string ModelName { get { return Text(nameof(ModelName)) ?? Name; } }

        /// <summary>
        /// Falls back to Name the same way ModelName does when the row has no such column or value.
        /// </summary>
        [Browsable(false)]
        public string Server2008ModelName { get { return Text(nameof(Server2008ModelName)) ?? Name; } }

        private bool Flag(string column)
        {
            // Checks the row and the column first, so a row from a query lacking the column reads
            // as false rather than failing.
            return DataRow != null && DataRow.Table.Columns.Contains(column) && DataRow.Fetch<bool>(column);
        }

        private string Text(string column)
        {
            // Same guard as Flag but yields null, which is what makes ModelName and
            // Server2008ModelName fall back to Name.
            return DataRow != null && DataRow.Table.Columns.Contains(column) ? DataRow.Fetch<string>(column) : null;
        }

        #region Instance creation
        public static string CreateDriverPath(string server, string name)
        {
            // Builds a UNC-style path: server "srv" and name "a.dll" give "\\srv\a.dll". Neither
            // part is checked for null or for separators it already holds.
            return @"\\" + server + @"\" + name;
        }
        #endregion

        public override Func<object, bool> UniqueObjectFunc()
        {
            // The base receives this as its test for "same driver". Paths are compared ignoring
            // case, so "\\SRV\A.DLL" and "\\srv\a.dll" are one driver.
            return IsSameDriver;
        }

        private bool IsSameDriver(object other)
        {
            PrinterDriver driver = other as PrinterDriver;
            // A null or non-PrinterDriver argument gives false. Two drivers whose paths are both
            // null count as the same, since string.Equals(null, null) is true.
            return driver != null && string.Equals(driver.DriverPath, DriverPath, StringComparison.OrdinalIgnoreCase);
        }

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return MatchesDataRow;
        }

        /// <summary>The driver's place in the list a device chooses from (the default driver is first).</summary>
        [Browsable(false)]
        public int Order { get; set; }

        /// <summary>Whether the driver is one of the spooler's own (SPOOLQ*.DLL) drivers, which queues use.</summary>
        [Browsable(false)]
        public bool IsTooled
        {
            // A case-insensitive prefix test on the file part: "spoolq2.dll" is tooled and
            // "hpdrv.dll" is not. A null path counts as not tooled, which makes IsExplicit true
            // for it.
            get { return DriverFile != null && DriverFile.StartsWith(TooledPrinterDriver.FilePrefix, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>Whether the driver is a printer's own driver, which printers use.</summary>
        [Browsable(false)]
        public bool IsExplicit
        {
            get { return !IsTooled; }
        }

        /// <summary>The spooler's standard driver (SPOOLQ.DLL) a queue has when it has no custom driver; null when the server lists none.</summary>
        public static PrinterDriver StandardPostscriptDriver
        {
            get
            {
                // Runs a fresh Populate query on every read, with nothing cached. Each row is
                // wrapped in a temporary PrinterDriver only to reuse DriverFile's parsing, and the
                // file comparison ignores case. Because Populate hands failures to the exception
                // handler and returns an empty or partial table, a failed query yields null here.
                DataRow dataRow = Populate(AdminGlobal.DBClient).AsEnumerable().FirstOrDefault(row =>
                    string.Equals(new PrinterDriver(row).DriverFile, TooledPrinterDriver.StandardFile, StringComparison.OrdinalIgnoreCase));
                return dataRow == null ? null : new PrinterDriver(dataRow);
            }
        }
    }

    /// <summary>The spooler's own drivers (SPOOLQ.DLL and the SPOOLQ* custom drivers that replace it).</summary>
    public static class TooledPrinterDriver
    {
        /// <summary>
        /// StandardFile also starts with this prefix, so the standard driver counts as tooled too.
        /// </summary>
        internal const string FilePrefix = "SPOOLQ";

        internal const string StandardFile = "SPOOLQ.DLL";

        public static PrinterDriver DefaultTooledDriver
        {
            // Each read runs StandardPostscriptDriver's database query again.
            get { return PrinterDriver.StandardPostscriptDriver; }
        }
    }
}
