/*
 * Represents the updater service on a server and reads the updater port setting from the local
 * machine's registry. Its status check yields Unknown, and the port falls back to a fixed number
 * when the registry keys are absent.
 */
using System.Management;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Microsoft.Win32;

namespace ElteLix.Administrator.ContextViews.Servers
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    class UpdaterService : Service
    {
        public UpdaterService(DataRow dataRow, Server hostingServer)
            : base(dataRow, hostingServer) { }
        /// <summary>
        /// Keeps the same Unknown result as the base check.
        /// </summary>
        protected override ServerStatusEnum CheckStatus()
        {
            return ServerStatusEnum.Unknown;
        }

        public static int UpdaterPort
        {
            get
            {
                // Both keys open read-only and are disposed by the using blocks. If either key is
                // missing, the getter returns 52225; once the subkey exists, its UpdateServicePort
                // value is returned, with 0 passed as the default.
                using (var updateSettingsRegistryKey = Registry.LocalMachine.OpenSubKey(EvritroConstants.EvritroUpdaterAgentServiceUpdaterSettingsRegistryKey, false))
                {
                    if (updateSettingsRegistryKey != null)
                    {
                        using (var registrySetting = updateSettingsRegistryKey.OpenSubKey("Evritro Updater Service", false))
                        if (registrySetting != null)
                        {
                            return RegistrySettings.GetSettingsValue("UpdateServicePort", registrySetting, 0);
                        }
                    }
                }

                return 52225;
            }
        }
    }

}
