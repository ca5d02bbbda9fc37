using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NuGet;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.UI.Collections;
using ElteLix.Updater.UI.Converters;

namespace ElteLix.Updater.UI.ViewModel
{
    /// <summary>
    /// Base of the package view models: GetPackages gives the packages of the repository, Refresh keeps them in
    /// RawPackages with their task state turned into the state the views and commands act on, and Packages holds
    /// them grouped by id and version (one group holds the same package of every machine) through the filter.
    /// </summary>
    public abstract class PackageViewModel : DependencyObject
    {
        public static readonly DependencyProperty IsRefreshingProperty =
            DependencyProperty.Register("IsRefreshing", typeof(bool), typeof(PackageViewModel), new PropertyMetadata(false));

        private Func<IPackage, bool> _filter = package => true;

        protected PackageViewModel(IUpdaterServiceAggregateRepository repository)
        {
            Repository = repository;
            RawPackages = Enumerable.Empty<IPackage>();
            Packages = new ObservableCollection<IGrouping<IPackage, IPackage>>();
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public string Title { get; set; }

        public string EmptyPackageListText { get; set; }

        public bool AllRepositories { get; set; }

        public IUpdaterServiceAggregateRepository Repository { get; set; }

        public IEnumerable<IPackage> RawPackages { get; private set; }

        public ObservableCollection<IGrouping<IPackage, IPackage>> Packages { get; private set; }

        public Version ServiceVersion { get; set; }

        public abstract IEnumerable<IPackage> GetPackages();

        public static IEqualityComparer<IPackage> PackageIdAndVersionComparer()
        {
            return PackageEqualityComparer.IdAndVersion;
        }

        public void Refresh()
        {
            SetIsRefreshing(true);
            try
            {
                var packages = (GetPackages() ?? Enumerable.Empty<IPackage>()).ToList();
                var converter = new PackageStateConverter();
                foreach (var package in packages.OfType<IReferencedDataServicePackage>())
                {
                    package.State = (PackageTaskState)converter.Convert(package.State, typeof(PackageTaskState), null, null);
                }
                RawPackages = packages;
                ApplyFilter();
            }
            finally
            {
                SetIsRefreshing(false);
            }
        }

        public void OnApplyFilter(Func<IPackage, bool> filter)
        {
            _filter = filter ?? (package => true);
            ApplyFilter();
        }

        /// <summary>Tells the views that the packages changed, e.g. after a command set their state.</summary>
        public void ChangeNotification()
        {
            Packages.Reset();
        }

        private void ApplyFilter()
        {
            var groups = RawPackages.Where(_filter).GroupBy(package => package, PackageIdAndVersionComparer()).ToList();
            Packages.SuspendNotifications();
            try
            {
                Packages.Clear();
                foreach (var group in groups)
                {
                    Packages.Add(group);
                }
            }
            finally
            {
                Packages.RestoreNotifications();
            }
        }

        private void SetIsRefreshing(bool value)
        {
            if (CheckAccess())
            {
                IsRefreshing = value;
                return;
            }
            Dispatcher.Invoke(new Action(() => IsRefreshing = value));
        }
    }
}
