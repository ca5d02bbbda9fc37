// Stand-in for the asset repository the print migration assistant reads (drivers, print groups, the system, its
// preferences): it reads this console's own data objects instead (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    /// <summary>The asset repository the print migration assistant reads: the console's own data objects.</summary>
    public static class DBConn
    {
        public static readonly AssetRepository Conectro = new AssetRepository();
    }

    /// <summary>Looks the console's data objects up by type, by key field or by list name, through its cache.</summary>
    public class AssetRepository
    {
        /// <summary>The administered system: the database client the console is logged on with.</summary>
        public PSComDBClient SystemAdministration
        {
            get { return AdminGlobal.DBClient; }
        }

        public IEnumerable GetAll(Type type)
        {
            if (type == typeof(Driver))
                return BindingListCache.Cache.Populate<PrinterDriver>().Select(d => new Driver(d)).ToList();
            return BindingListCache.Cache.Populate(type, false, null);
        }

        /// <summary>The object whose first key field holds the id.</summary>
        public object GetById(Type type, PSComDBClient system, List<string> keyFields, object id)
        {
            return GetAll(type).Cast<object>().FirstOrDefault(o => Equals(Convert.ToString(o.GetType().GetProperty(keyFields[0]).GetValue(o, null)), Convert.ToString(id)));
        }

        /// <summary>The administered system (the one object of the type asked for).</summary>
        public object GetById(Type type, PSComDBClient system)
        {
            return new ContextViews.Systems.System(system);
        }

        /// <summary>The values of a named list (ListSpoolerNames): the names of the print servers.</summary>
        public object[] Enumerate(string listName)
        {
            return ServerHelper.ServerList().Select(s => (object)s.Name).ToArray();
        }
    }

    /// <summary>A printer driver as an asset: disabled when it is black-listed.</summary>
    public class Driver
    {
        public Driver(PrinterDriver printerDriver)
        {
            PrinterDriver = printerDriver;
        }

        public PrinterDriver PrinterDriver { get; private set; }

        public int Id
        {
            get { return PrinterDriver.Id; }
        }

        public string DriverName
        {
            get { return PrinterDriver.Name; }
        }

        public AssetState State
        {
            get { return BlackListedPrinterDrivers.Instance.IsBlackListedDriver(DriverName) ? AssetState.Disabled : AssetState.Enabled; }
        }
    }

    /// <summary>The drivers kind of a queue: a legacy queue has no driver the system knows, and gets one chosen.</summary>
    public static class DriverType
    {
        public static readonly PrinterDriver LEGACY = null;
    }

    /// <summary>The field names the assistant's grids bind to (a queue's driver and server by their names, as typed in a cell).</summary>
    public static class GlobalConstants
    {
        public const string ASSET_FIELD_NAME = "Asset";
        public const string PRINT_DRIVER = "DriverName";
        public const string RESC_HOSTNAME = "HostName";
        public const string ASSET_IS_SECURE = "IsSecure";
        public const string ASSET_ID = "Id";
    }

    /// <summary>The drivers of the legacy system that carry over to the new one: those the server lists.</summary>
    public class DriversMigrationMaping
    {
        public DriversMigrationMaping(System.Version legacyVersion, System.Version newVersion)
        {
            OldDriverList = BindingListCache.Cache.Populate<PrinterDriver>().Select(d => d.Name).ToList();
        }

        public List<string> OldDriverList { get; private set; }
    }

    /// <summary>The console's user-interface preferences: it keeps none, so the defaults (no filtering, no column hints, plain background).</summary>
    public class AppPreferencesCache
    {
        public static readonly AppPreferencesCache Settings = new AppPreferencesCache();

        public bool UserInterfaceEnableFiltering
        {
            get { return false; }
        }

        public bool UserInterfaceGridColumnInformation
        {
            get { return false; }
        }

        public Color UiBackgroundColor
        {
            get { return SystemColors.Control; }
        }

        public byte[] UiBackgroundImage
        {
            get { return null; }
        }
    }

    public static class AssetManagement
    {
        /// <summary>The image stored as bytes, else none.</summary>
        public static Image GetImageFromData(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            using (var stream = new MemoryStream(data))
            using (var image = Image.FromStream(stream))
                return new Bitmap(image);
        }
    }

    public class MessageHandler
    {
        public void ShowMessage(string message)
        {
            AdminGlobal.ShowMessageBox(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
