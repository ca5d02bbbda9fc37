/*
 * The services the data objects ask of the console: argument checks, the text form in which a value
 * goes to a named-parameter procedure ("null" for no value), and whether the server is there.
 */
namespace ElteLix.Administrator.Library
{
    using System;
    using System.Globalization;

    public class GlobalClientApplicationServicesProvider
    {
        private static readonly GlobalClientApplicationServicesProvider instance = new GlobalClientApplicationServicesProvider();

        private readonly ClientDataManager dataManager = new ClientDataManager();

        public static GlobalClientApplicationServicesProvider Get()
        {
            return instance;
        }

        public ClientDataManager DataManager
        {
            get { return this.dataManager; }
        }

        /// <summary>Whether the console has a server to talk to.</summary>
        public bool Connected
        {
            get { return !string.IsNullOrEmpty(Host); }
        }

        /// <summary>The server the console talks to.</summary>
        public string Host
        {
            get { return AdminGlobal.ServerName; }
        }

        /// <summary>The console module, whose help the dialogs link to.</summary>
        public ModuleInformation ModuleInfo
        {
            get { return new ModuleInformation(); }
        }

        /// <summary>Whether the server answers a query now.</summary>
        public bool AreYouThere()
        {
            try
            {
                return AdminGlobal.DBClient.ExecuteScalarQuery<int>("SELECT 1") == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ValidateParameter(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public class ModuleInformation
        {
            /// <summary>The snap-in's help file, beside the console's folder.</summary>
            public string ContextHelpUrl
            {
                get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Help", "EvritroRemote.chm"); }
            }
        }

        public class ClientDataManager
        {
            public string GetClientValue(object value)
            {
                if (value == null)
                {
                    return "null";
                }
                if (value is bool)
                {
                    return (bool)value ? "1" : "0";
                }
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
