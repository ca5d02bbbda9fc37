namespace ElteLix.Administrator.Updater.Service.Client
{
    using System;
    using NuGet;
    using Configuration = ElteLix.Updater.Core.Configuration.Configuration;

    /// <summary>
    /// The console's settings for the updater service: the updaterService section of the updater configuration file
    /// (url, uses64BitProgramFiles, updateHttpMethodUsername, updateHttpMethodPassword).
    /// </summary>
    public class UpdaterServiceSection
    {
        public const string SectionName = "updaterService";

        private readonly Configuration _configuration;

        public UpdaterServiceSection(Configuration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>The packages/installed address of the service; by default under the host address of the settings.</summary>
        public string Url
        {
            get { return GetValue("url") ?? new Uri(new Uri(_configuration.HostAddress), "packages/installed").ToString(); }
        }

        public bool Uses64BitProgramFiles
        {
            get { return Convert.ToBoolean(GetValue("uses64BitProgramFiles") ?? "false"); }
        }

        public string UpdateHttpMethodUsername
        {
            get { return GetValue("updateHttpMethodUsername"); }
        }

        public string UpdateHttpMethodPassword
        {
            get { return GetValue("updateHttpMethodPassword"); }
        }

        private string GetValue(string key)
        {
            return _configuration.Settings.GetValue(SectionName, key, false);
        }
    }

    public static class UpdaterServiceConfigurationExtensions
    {
        public static UpdaterServiceSection UpdaterService(this Configuration configuration)
        {
            return new UpdaterServiceSection(configuration);
        }
    }
}
