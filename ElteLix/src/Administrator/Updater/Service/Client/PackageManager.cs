namespace ElteLix.Administrator.Updater.Service.Client
{
    using ElteLix.Updater.UI.Controls;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using ElteLix.Updater.Logging;
    using ElteLix.Administrator.Updater.Service.Client.Logging;
    using ElteLix.Updater.Core.Configuration;

    /// <summary>
    /// A user control allowing the viewing and updating of all deployed packages.
    /// </summary>
    public partial class PackageManager : UserControl
    {
        /// <summary>
        /// The machines to manage.
        /// </summary>
        private IEnumerable<string> _machines;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageManager"/> class.
        /// </summary>
        public PackageManager()
        {
            if (Application.Current == null)
            {
                new Application();
            }

            InitializeComponent();
        }

        /// <summary>
        /// Updates the view with machines which are managed by the service with the current configuration. 
        /// </summary>
        /// <param name="machines">The machines to manage (optional)</param>
        public void UpdateView(IEnumerable<string> machines)
        {
            this._machines = machines;

            // Pass in the list of machines managed by the service (restrict the view), else the machine of the
            // configured service; the view lists their packages and updates as soon as it has the repository.
            this.PackageView.DataContext = new ElteLix.Updater.UI.Repositories.AggregateRepository(
                new ElteLix.Updater.UI.Repositories.PackageRepositoryFactory(),
                this._machines ?? new[] { new System.Uri(Configuration.Default.UpdaterService().Url).Host },
                true);
         }
    }
}
