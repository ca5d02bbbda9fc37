/*
 * Shows one view model's package list, switching the empty-list message and re-reading the
 * Download All and Install All visibility bindings whenever the Packages collection is reset.
 * While any package is in a processing state, it refreshes the view model on a background task
 * after a 15-second timer and starts the timer again until no package is processing.
 */
using System.Collections.Specialized;
using ElteLix.Updater.UI.Repositories;
using System.Windows;
using System.Windows.Controls;
using ElteLix.Updater.UI.ViewModel;
using System.Linq;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using System;
using NuGet;

namespace ElteLix.Updater.UI.Controls
{
    /// <summary>
    /// Interaction logic for PackageView.xaml
    /// </summary>
    public partial class PackageView : UserControl
    {
        /// <summary>
        /// The view model whose Packages collection this view is subscribed to; it is replaced when
        /// the DataContext changes.
        /// </summary>
        private PackageViewModel _packageViewModel;

        /// <summary>
        /// Created once in the constructor with PackageView_Refresh as its callback, and restarted
        /// each time polling must continue.
        /// </summary>
        private readonly SingleShotDispatcherTimer _singleShotDispatcherTimer;

        public PackageView()
        {
            InitializeComponent();
            DataContextChanged += PackageView_DataContextChanged;
            _singleShotDispatcherTimer = SingleShotDispatcherTimer.Create(TimeSpan.FromSeconds(15), PackageView_Refresh);
        }

        /// <summary>
        /// Unsubscribes from the old collection first so a replaced view model no longer updates
        /// this view; a DataContext that is not a PackageViewModel leaves nothing subscribed.
        /// </summary>
        private void PackageView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_packageViewModel != null)
            {
                _packageViewModel.Packages.CollectionChanged -= PackageView_PackagesOnCollectionChanged;
            }

            _packageViewModel = e.NewValue as PackageViewModel;
            if (_packageViewModel != null)
            {
                _packageViewModel.Packages.CollectionChanged += PackageView_PackagesOnCollectionChanged;
            }
        }

        /// <summary>
        /// Only IReferencedDataServicePackage items carry a state; any other package counts as not
        /// processing.
        /// </summary>
        private static bool WithPackageProcessingAction(IPackage package)
        {
            var referencedDataServicePackage = package as IReferencedDataServicePackage;
            if (referencedDataServicePackage == null)
            {
                return false;
            }

            switch (referencedDataServicePackage.State)
            {
                case PackageTaskState.Updating:
                case PackageTaskState.Installing:
                case PackageTaskState.Submitting:
                case PackageTaskState.Publishing:
                case PackageTaskState.Indexing:
                case PackageTaskState.Promoting:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when at least one package in the group is in a processing state.
        /// </summary>
        private static bool WithPackageProcessingAction(IGrouping<IPackage, IPackage> package)
        {
            return System.Linq.Enumerable.Any(package, WithPackageProcessingAction);
        }

        private void PackageView_PackagesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            var packages = _packageViewModel;

            // Only Reset notifications are handled; adds, removes and moves leave the view
            // unchanged.
            if (notifyCollectionChangedEventArgs.Action != NotifyCollectionChangedAction.Reset)
            {
                return;
            }

            EmptyPackageList.Visibility = packages.Packages.Any() ? Visibility.Collapsed : Visibility.Visible;
            // UpdateTarget makes the buttons' Visibility bindings read their source again after
            // the list changes.
            DownloadAllButton.GetBindingExpression(VisibilityProperty).UpdateTarget();
            InstallAllButton.GetBindingExpression(VisibilityProperty).UpdateTarget();

            if (!packages.Packages.Any(WithPackageProcessingAction))
            {
                return;
            }

            _singleShotDispatcherTimer.Start();
        }

        /// <summary>
        /// The field is read once inside the task, so a DataContext change during the refresh does
        /// not switch models partway through.
        /// </summary>
        private void PackageView_Refresh(SingleShotDispatcherTimer singleShotDispatcherTimer)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var packageViewModel = _packageViewModel;
                if (packageViewModel == null)
                {
                    return;
                }

                if (!packageViewModel.Packages.Any(WithPackageProcessingAction))
                {
                    return;
                }

                packageViewModel.Refresh();

                // Checked again after the refresh; the timer restarts only while some package is
                // still processing, so polling repeats every 15 seconds and then stops.
                if (packageViewModel.Packages.Any(WithPackageProcessingAction))
                {
                    _singleShotDispatcherTimer.Start();
                }
            });
        }
    }
}
