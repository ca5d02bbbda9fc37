using System;
using Microsoft.Win32;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>The registry keys of the print system's services on this machine.</summary>
    public static class EvritroConstants
    {
        public const string EvritroRegistryKey = @"SOFTWARE\Evritro";
        public const string EvritroUpdaterAgentServiceUpdaterSettingsRegistryKey = EvritroRegistryKey + @"\Updater Agent";
        /// <summary>The key of the organisation whose rows the zone editor's privilege tables hold.</summary>
        public const string EVRITRO_ORGANIZATION_ID = "EvritroOrganizationId";
    }

    /// <summary>Reads settings of the print system's services from the local machine's registry.</summary>
    public class RegistrySettings
    {
        public static readonly RegistrySettings Instance = new RegistrySettings();

        /// <summary>The value of name under the key, else the default.</summary>
        public static int GetSettingsValue(string name, RegistryKey key, int defaultValue)
        {
            object value = key.GetValue(name);
            int result;
            return value != null && int.TryParse(Convert.ToString(value), out result) ? result : defaultValue;
        }

        /// <summary>The value of name under the print system's subKey, else the default.</summary>
        public string ReadValue(string subKey, string name, bool writable, string defaultValue)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(EvritroConstants.EvritroRegistryKey + "\\" + subKey, writable))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : Convert.ToString(value);
            }
        }
    }
}
