using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using UpdaterConfiguration = ElteLix.Updater.Core.Configuration.Configuration;

namespace ElteLix.Administrator
{
    /// <summary>The view of the packages' global settings.</summary>
    public class PackagesGlobalFormView : FormView
    {
    }

    /// <summary>
    /// The packages' global settings: the updater's configuration (service address, repository and cache
    /// folders, log folder, package caching), edited in a property grid and written to its file at once.
    /// </summary>
    public class PackagesGlobal : BaseUserControl, IFormViewControl
    {
        private readonly PropertyGrid grid = new PropertyGrid();

        public PackagesGlobal()
        {
            Dock = DockStyle.Fill;
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            Controls.Add(grid);
        }

        void IFormViewControl.Initialize(FormView view)
        {
            grid.SelectedObject = new Settings(UpdaterConfiguration.Default);
        }

        /// <summary>The settings the grid shows.</summary>
        private sealed class Settings
        {
            private readonly UpdaterConfiguration configuration;

            public Settings(UpdaterConfiguration configuration)
            {
                this.configuration = configuration;
            }

            [Category("Service"), DisplayName("Host address")]
            public string HostAddress
            {
                get { return configuration.HostAddress; }
                set { configuration.HostAddress = value; }
            }

            [Category("Folders"), DisplayName("Repository")]
            public string RepositoryPath
            {
                get { return configuration.RepositoryPath; }
                set { configuration.RepositoryPath = value; }
            }

            [Category("Folders"), DisplayName("Repository cache")]
            public string RepositoryCachePath
            {
                get { return configuration.RepositoryCachePath; }
                set { configuration.RepositoryCachePath = value; }
            }

            [Category("Folders"), DisplayName("Logs")]
            public string LogPath
            {
                get { return configuration.LogPath; }
                set { configuration.LogPath = value; }
            }

            [Category("Packages"), DisplayName("Cache packages")]
            public bool CachePackages
            {
                get { return configuration.CachePackages; }
                set { configuration.CachePackages = value; }
            }
        }
    }
}
