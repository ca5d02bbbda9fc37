/*
 * Shows the installed packages and the available updates for one machine, or for all machines,
 * drawn from an AggregateRepository that must be set as the DataContext. Each DataContext change
 * rebuilds the machine list, keeps the previously chosen host when it is still listed, builds both
 * view models over one shared repository, and listens to their IsRefreshing changes to drive a
 * busy indicator. Choosing a machine swaps both view models to a matching repository and reapplies
 * a package filter. Refreshes run on thread-pool tasks, and indicator updates are sent back to the
 * UI thread through the Dispatcher. A communication error icon appears when the current repository
 * has recorded exceptions, and hovering it lists them in a popup.
 */
using NuGet;
using ElteLix.Updater.UI.Repositories;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElteLix.Updater.UI.ViewModel;
using ElteLix.Updater.Core.Extensions;
using ElteLix.Updater.Core.Repositories;
using AggregateRepository = ElteLix.Updater.UI.Repositories.AggregateRepository;

namespace ElteLix.Updater.UI.Controls
{
    /// <summary>
    /// Interaction logic for MachinePackageView.xaml
    /// </summary>
    public partial class MachinePackageView : UserControl
    {
        /// <summary>
        /// Repository taken from the DataContext; single-host repositories are built from its
        /// factory and settings, and it is the fallback when a view model has no repository.
        /// </summary>
        private AggregateRepository _aggregateRepository;

        /// <summary>
        /// Kept so the IsRefreshing handlers on the current view models can be detached before a
        /// later DataContext change replaces those view models.
        /// </summary>
        private DependencyPropertyDescriptor _updatesRefreshingDependencyPropertyDescriptor;
        private DependencyPropertyDescriptor _installedRefreshingDependencyPropertyDescriptor;

        /// <summary>
        /// Both indicators are set before any view model exists, so the busy indicator starts
        /// Hidden because Updates and Installed are still null.
        /// </summary>
        public MachinePackageView()
        {
            InitializeComponent();
            CommunicationErrorImage.Source = Properties.Resources.CommunicationErrorImage;
            CommunicationErrorImageVisibility();
            PackageViewRefreshingVisibility();
            DataContextChanged += MachinePackageView_DataContextChanged;
        }

        /// <summary>
        /// Replaced on every DataContext change; Refresh and OnApplyFilter do nothing while Updates
        /// is null.
        /// </summary>
        public PackageViewModel Installed
        {
            get;
            set;
        }

        public PackageViewModel Updates
        {
            get;
            set;
        }

        private void MachinePackageView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The exact type is compared, so null (clearing the DataContext) or a subclass of
            // AggregateRepository throws.
            if (e.NewValue == null || e.NewValue.GetType() != typeof(AggregateRepository))
            {
                throw new InvalidOperationException(string.Format("DataContext must be set to an instance of {0}", typeof(AggregateRepository)));
            }

            // Detaches from the old view models before they are replaced; the helper returns null,
            // which clears each field in the same assignment.
            _updatesRefreshingDependencyPropertyDescriptor = RemoveIsRefreshingDependency(_updatesRefreshingDependencyPropertyDescriptor, Updates, UpdatesRefreshing);
            _installedRefreshingDependencyPropertyDescriptor = RemoveIsRefreshingDependency(_installedRefreshingDependencyPropertyDescriptor, Installed, InstalledRefreshing);

            // Read before ItemsSource is replaced so the same host can be chosen again in the
            // rebuilt list.
            var selectedUpdaterServiceRepository = MachineList.SelectedItem as IUpdaterServiceRepository;

            _aggregateRepository = DataContext as AggregateRepository;
            // Only updater service repositories become machines; the cast to object lets the
            // string "ALL" share the list, and it is added only when there are two or more
            // machines.
            var repositories = _aggregateRepository.Repositories.OfType<IUpdaterServiceRepository>().OfType<object>().ToList();
            if (repositories.Count > 1)
            {
                repositories.Insert(0, "ALL");
            }

            // FindIndex gives -1 when the host is not found. Example: list ["ALL", A, B] with B
            // chosen before gives 2, so a single-host repository for B is used and index 2 is
            // selected; a one-machine list [A] gives 0, which fails the >= 1 test and uses the
            // full aggregate.
            var selectedRepositoryIndex = 0;
            if (selectedUpdaterServiceRepository != null)
            {
                selectedRepositoryIndex = repositories.FindIndex(repository =>
                {
                    var repositoryHost = repository as IUpdaterServiceRepository;
                    if (repositoryHost == null)
                    {
                        return false;
                    }

                    return StringComparer.OrdinalIgnoreCase.Equals(repositoryHost.Uri.Host, selectedUpdaterServiceRepository.Uri.Host);
                });
            }

            var aggregateRepository = GetAggregateRepository(selectedRepositoryIndex >= 1 ? selectedUpdaterServiceRepository : null);

            // Both view models start on the same repository instance, so they always show the same
            // machine scope.
            Installed = new InstalledPackageViewModel(aggregateRepository);
            Updates = new AvailableUpdatesPackageViewModel(aggregateRepository);

            PackageView.UpdatesPackageView.DataContext = Updates;
            PackageView.InstalledPackageView.DataContext = Installed;

            // Attached only after the new view models are in place, so the stored descriptors
            // match the instances they watch.
            _updatesRefreshingDependencyPropertyDescriptor = AddIsRefreshingDependency(Updates, UpdatesRefreshing);
            _installedRefreshingDependencyPropertyDescriptor = AddIsRefreshingDependency(Installed, InstalledRefreshing);

            // Setting SelectedIndex can raise MachineList_SelectionChanged, which reassigns both
            // repositories and applies a filter before Refresh runs.
            MachineList.ItemsSource = repositories;
            MachineList.SelectedIndex = selectedRepositoryIndex >= 1 ? selectedRepositoryIndex : 0;
            // Counts every repository, not only updater service ones, so the selector is enabled
            // only when there is more than one.
            MachineList.IsEnabled = _aggregateRepository.Repositories.Count() > 1;

            Refresh();
        }

        /// <summary>
        /// Detaches only when both a descriptor and a view model exist; it always returns null so
        /// the caller can clear its field in one assignment.
        /// </summary>
        private static DependencyPropertyDescriptor RemoveIsRefreshingDependency(
            DependencyPropertyDescriptor dependencyPropertyDescriptor,
            PackageViewModel packageViewModel,
            EventHandler eventHandler)
        {
            if (dependencyPropertyDescriptor != null && packageViewModel != null)
            {
                dependencyPropertyDescriptor.RemoveValueChanged(packageViewModel, eventHandler);
            }

            return null;
        }

        /// <summary>
        /// AddValueChanged calls the handler whenever IsRefreshing changes on this one view model
        /// instance; the descriptor is returned so the handler can be removed later.
        /// </summary>
        private static DependencyPropertyDescriptor AddIsRefreshingDependency(
            PackageViewModel packageViewModel,
            EventHandler eventHandler)
        {
            var isRefreshingDependencyDescriptor = DependencyPropertyDescriptor.FromProperty(
                PackageViewModel.IsRefreshingProperty,
                typeof(PackageViewModel));
            isRefreshingDependencyDescriptor.AddValueChanged(
                packageViewModel,
                eventHandler);

            return isRefreshingDependencyDescriptor;
        }

        /// <summary>
        /// Every IsRefreshing change updates the busy indicator, but Installed is reloaded only
        /// when Updates switches to refreshing, so both lists reload together.
        /// </summary>
        private void UpdatesRefreshing(object sender, EventArgs e)
        {
            PackageViewRefreshingVisibility();

            var availableUpdatesPackageViewModel = sender as AvailableUpdatesPackageViewModel;
            if (availableUpdatesPackageViewModel == null)
            {
                return;
            }

            if (!availableUpdatesPackageViewModel.IsRefreshing)
            {
                return;
            }

            if (Installed == null)
            {
                return;
            }

            // Runs off the UI thread; CommunicationErrorImageVisibility sends its update back
            // through the Dispatcher.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Installed.Refresh();
                CommunicationErrorImageVisibility();
            });
        }

        private void InstalledRefreshing(object sender, EventArgs e)
        {
            PackageViewRefreshingVisibility();
        }

        private Visibility GetPackageViewRefreshingVisibility()
        {
            var isUpdatesRefreshing = Updates != null && Updates.IsRefreshing;
            var isInstalledRefreshing = Installed != null && Installed.IsRefreshing;
            // Hidden rather than Collapsed, so the indicator keeps its layout space while not
            // shown.
            return isUpdatesRefreshing || isInstalledRefreshing ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// A given visibility overrides the computed one; off the UI thread the update is queued
        /// with BeginInvoke and the method returns at once, so the state is read later on the UI
        /// thread.
        /// </summary>
        private void PackageViewRefreshingVisibility(Visibility? visibility = null)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    PackageViewRefreshing.Visibility = !visibility.HasValue ? GetPackageViewRefreshingVisibility() : visibility.Value;
                }), null);

                return;
            }

            PackageViewRefreshing.Visibility = !visibility.HasValue ? GetPackageViewRefreshingVisibility() : visibility.Value;
        }

        private Visibility GetCommunicationErrorImageVisibility()
        {
            // Checks the Updates view model's repository, falling back to the control's aggregate;
            // the icon shows only for an AggregateRepository with at least one exception.
            var repository = PackageView == null || PackageView.UpdatesPackageView == null || PackageView.UpdatesPackageView.DataContext == null
                ? _aggregateRepository
                : (PackageView.UpdatesPackageView.DataContext as PackageViewModel).Repository ?? _aggregateRepository;
            var aggregateRepository = repository as AggregateRepository;
            return aggregateRepository != null && aggregateRepository.Exceptions.Any()
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        private void CommunicationErrorImageVisibility(Visibility? visibility = null)
        {

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    CommunicationErrorImage.Visibility = !visibility.HasValue ? GetCommunicationErrorImageVisibility() : visibility.Value;
                }), null);

                return;
            }

            CommunicationErrorImage.Visibility = !visibility.HasValue ? GetCommunicationErrorImageVisibility() : visibility.Value;
        }

        public void Refresh()
        {
            // Hidden first so errors from an earlier request are not shown while new data loads.
            CommunicationErrorImageVisibility(Visibility.Hidden);
            if (Updates != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // The service version is fetched once from the Updates repository and copied
                    // to both view models before the updates list reloads.
                    Updates.ServiceVersion = Installed.ServiceVersion = Updates.Repository.GetServiceVersion();
                    Updates.Refresh();
                    CommunicationErrorImageVisibility();
                });
            }
        }

        /// <summary>
        /// AllRepositories is set on both view models before the task starts; inside the task the
        /// refresh runs before the filter, so the filter applies to freshly loaded packages.
        /// </summary>
        private void OnApplyFilter(Func<IPackage, bool> filter, bool allRepositories)
        {
            if (Updates != null)
            {
                Updates.AllRepositories = Installed.AllRepositories = allRepositories;
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    Updates.Refresh();
                    Updates.OnApplyFilter(filter);
                    CommunicationErrorImageVisibility();
                });
            }
        }

        /// <summary>
        /// A non-null repository yields a new aggregate limited to its host, with the same factory
        /// and failure setting, so each call starts with its own empty exception set; null returns
        /// the shared aggregate.
        /// </summary>
        private AggregateRepository GetAggregateRepository(IUpdaterServiceRepository updaterServiceRepository)
        {
            if (updaterServiceRepository != null)
            {
                return new AggregateRepository(
                   _aggregateRepository.RepositoryFactory,
                   new[] { updaterServiceRepository.Uri.Host },
                   _aggregateRepository.IgnoreFailingRepositories);
            }

            return _aggregateRepository;
        }

        private void MachineList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null)
            {
                // An empty AddedItems (selection cleared) is handled as the "ALL" entry.
                object sourceMachineRepository = e.AddedItems.Count > 0 ? e.AddedItems[0] : "ALL";
                if (sourceMachineRepository is string && string.Compare("ALL", sourceMachineRepository as string, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var aggregateRepository = GetAggregateRepository(null);
                    // Exceptions are cleared before the swap so the error icon reflects only
                    // requests made for the new selection.
                    aggregateRepository.ClearPackageRepositoryExceptions();
                    Installed.Repository = Updates.Repository = aggregateRepository;
                    OnApplyFilter((package) => true, true);
                    return;
                }

                if (sourceMachineRepository is IUpdaterServiceRepository)
                {
                    var aggregateRepository = GetAggregateRepository(sourceMachineRepository as IUpdaterServiceRepository);
                    aggregateRepository.ClearPackageRepositoryExceptions();
                    Installed.Repository = Updates.Repository = aggregateRepository;

                    // Keeps packages whose source host matches the chosen machine's host, ignoring
                    // case, so "HOST1" and "host1" match.
                    OnApplyFilter(
                        (package) =>
                            String.Compare(package.GetPackageSourceHost(), (sourceMachineRepository as IUpdaterServiceRepository).Uri.Host, StringComparison.OrdinalIgnoreCase) == 0,
                        false);
                }
            }
        }

        private void CommunicationErrorImage_MouseEnter(object sender, MouseEventArgs e)
        {
            // Uses the same repository choice as GetCommunicationErrorImageVisibility, so the
            // popup lists the errors that made the icon visible.
            var repository = PackageView == null || PackageView.UpdatesPackageView == null || PackageView.UpdatesPackageView.DataContext == null
                 ? _aggregateRepository
                 : (PackageView.UpdatesPackageView.DataContext as PackageViewModel).Repository ?? _aggregateRepository;
            var aggregateRepository = repository as AggregateRepository;
            if (!aggregateRepository.Exceptions.Any())
            {
                return;
            }

            var markdown = new StringBuilder();
            markdown.AppendLine("**Updater Service**: Package Repository Errors");
            foreach (var exception in aggregateRepository.Exceptions.Values)
            {
                markdown.AppendLine();
                // One bullet per exception, in the form "- *action* from *host* : **message**",
                // using the inner exception's message.
                markdown.AppendLine(string.Format("- *{0}* from *{1}* : **{2}**", exception.Action, exception.Repository.Host, exception.InnerException.Message));
            }

            CommunicationErrorText.Markdown = markdown.ToString();
            CommunicationErrorPopup.IsOpen = true;
        }


        /// <summary>
        /// Closes the popup as the pointer leaves the icon.
        /// </summary>
        private void CommunicationErrorImage_MouseLeave(object sender, MouseEventArgs e)
        {
            CommunicationErrorPopup.IsOpen = false;
        }
    }
}
