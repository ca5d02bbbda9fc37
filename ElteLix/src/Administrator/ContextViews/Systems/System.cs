using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Systems
{
    /// <summary>
    /// The administered system: its version before the print migration and after it (server settings SYSTEM/LegacyVersion
    /// and SYSTEM/NewVersion, else the database's version).
    /// </summary>
    public class System
    {
        public System(PSComDBClient client)
        {
            LegacyVersion = Setting(client, "LegacyVersion");
            NewVersion = Setting(client, "NewVersion") ?? Setting(client, "DatabaseVersion");
        }

        public string LegacyVersion { get; private set; }

        public string NewVersion { get; private set; }

        private static string Setting(PSComDBClient client, string name)
        {
            var view = client.PCSETTINGS.Get("SYSTEM", name);
            return view.Count == 0 ? null : global::System.Convert.ToString(view[0]["PSC_VALUE"]);
        }
    }
}
