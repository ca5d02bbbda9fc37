/*
 * Stand-in for the asset-management library (the SNMP inventory of print devices), which is not part of
 * this repository: only the members the console's device views call. Device queries themselves go
 * through the server (PSComDBClient.GetPrinterOnlineStates / GetPrinterMakeModels).
 */
namespace ElteLix.AssetManagement
{
    using System.Collections.Generic;

    /// <summary>A device known to the asset inventory.</summary>
    public interface IAsset
    {
    }

    /// <summary>The assets an inventory pass works on.</summary>
    public interface IAssetProvider : IEnumerable<IAsset>
    {
    }

    /// <summary>
    /// Starts the inventory once for the console, over the database client it is handed.
    /// </summary>
    public static class AssetManager
    {
        public static object DatabaseClient { get; private set; }

        public static bool Initialized
        {
            get { return DatabaseClient != null; }
        }

        public static void Initialize(object databaseClient)
        {
            DatabaseClient = databaseClient;
        }
    }
}

namespace ElteLix.AssetManagement.Library
{
    public enum MessageType
    {
        Error,
        Warning,
        Info,
        Verbose
    }
}

namespace ElteLix.AssetManagement.Library.Logging
{
    using System.Globalization;

    /// <summary>
    /// A logger that formats its messages and hands each, with its type, to the derived class.
    /// </summary>
    public abstract class FormattedLogger
    {
        protected abstract void Log(MessageType messageType, string message);

        public void Write(MessageType messageType, string format, params object[] args)
        {
            this.Log(messageType, args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args));
        }
    }
}
