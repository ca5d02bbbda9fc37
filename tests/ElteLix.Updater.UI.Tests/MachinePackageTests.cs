using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Updater.Core.DataServices;
using ElteLix.Updater.Core.Repositories;
using ElteLix.Updater.UI.ViewModel;
using NuGet;
using Xunit;
using AggregateRepository = ElteLix.Updater.UI.Repositories.AggregateRepository;
using PackageRepositoryFactory = ElteLix.Updater.UI.Repositories.PackageRepositoryFactory;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteLix.Updater.UI.Tests
{
    /// <summary>
    /// The jobs of the package manager views through the layer they bind to: the repository that MachinePackageView
    /// takes as DataContext (made as the console's PackageManager makes it) and the view models it gives the two
    /// package views, against the updater service stand-in. The WPF parts (views, commands, converters) do not load
    /// under Mono, so the calls the commands make on the repository are made here directly.
    /// </summary>
    public partial class MachinePackageTests : IClassFixture<UpdaterServiceTestMachine>
    {
        private readonly UpdaterServiceTestMachine _machine;

        public MachinePackageTests(UpdaterServiceTestMachine machine)
        {
            _machine = machine;
        }

        private static AggregateRepository RepositoryOf(params string[] machines)
        {
            return new AggregateRepository(new PackageRepositoryFactory(), machines, true);
        }

        private static IReferencedDataServicePackage Single(IEnumerable<IPackage> packages, string id)
        {
            return packages.OfType<IReferencedDataServicePackage>().Single(package => package.Id == id);
        }

        /// <summary>What a package command passes: the repositories the package was listed from.</summary>
        private static IList<IPackageRepository> RepositoriesOf(AggregateRepository repository, IReferencedDataServicePackage package)
        {
            return repository.Repositories.OfType<IUpdaterServiceRepository>()
                .Where(r => package.DownloadUrl.OriginalString.StartsWith(r.Uri.OriginalString, StringComparison.OrdinalIgnoreCase))
                .Cast<IPackageRepository>().ToList();
        }

        [Fact]
        public void InstalledPackagesOfAMachineAreListedFromItsService()
        {
            var repository = RepositoryOf("localhost");
            var packages = new InstalledPackageViewModel(repository).GetPackages().ToList();

            Assert.Equal(new[] { "Demo.Alpha 1.0.0", "Demo.Gamma 1.0.0" }, packages.Select(p => p.Id + " " + p.Version).OrderBy(s => s));
            var alpha = Single(packages, "Demo.Alpha");
            Assert.Equal(PackageTaskState.Installed, alpha.State);
            Assert.Equal("localhost", alpha.DownloadUrl.Host);
            Assert.Empty(repository.Exceptions);
        }

        [Fact]
        public void UpdatesOfAMachineAreTheNewerVersionsOfItsInstalledPackages()
        {
            var repository = RepositoryOf("localhost");
            var packages = new AvailableUpdatesPackageViewModel(repository).GetPackages().ToList();

            Assert.Contains("Demo.Alpha 1.1.0", packages.Select(p => p.Id + " " + p.Version));
            Assert.Contains("Demo.Gamma 1.2.0", packages.Select(p => p.Id + " " + p.Version));
            Assert.DoesNotContain(packages, p => p.Id == "Demo.Beta");
            Assert.Equal(new Version(1, 2, 0, 0), repository.GetServiceVersion());
        }

        [Fact]
        public void DownloadOfAnUpdateIsHandedToTheServiceOfItsMachine()
        {
            var repository = RepositoryOf("localhost");
            var viewModel = new AvailableUpdatesPackageViewModel(repository);
            var alpha = Single(viewModel.GetPackages(), "Demo.Alpha");

            repository.DownloadFor(alpha, RepositoriesOf(repository, alpha));

            Assert.Empty(repository.Exceptions);
            Assert.Contains("Demo.Alpha 1.1.0 DownloadPending", _machine.Tasks());
            Assert.Equal(PackageTaskState.DownloadPending, Single(viewModel.GetPackages(), "Demo.Alpha").State);
        }

        [Fact]
        public void InstallOfAllUpdatesInAStateIsHandedToTheServiceAsOneBatch()
        {
            var repository = RepositoryOf("localhost");
            var gamma = Single(new AvailableUpdatesPackageViewModel(repository).GetPackages(), "Demo.Gamma");

            repository.InstallPackagesFor(new[] { gamma }, repository.Repositories.ToList());

            Assert.Empty(repository.Exceptions);
            Assert.Contains("Demo.Gamma 1.2.0 InstallPending", _machine.Tasks());
        }

        [Fact]
        public void AMachineWhoseServiceIsUnreachableIsReportedAndTheOthersAreStillListed()
        {
            var repository = RepositoryOf("localhost", "127.0.0.2");
            var packages = new InstalledPackageViewModel(repository).GetPackages().ToList();

            Assert.Equal(new[] { "localhost" }, packages.OfType<IReferencedDataServicePackage>().Select(p => p.DownloadUrl.Host).Distinct());
            var exception = repository.Exceptions.Values.Single();
            Assert.Equal("GetPackages", exception.Action);
            Assert.Equal("127.0.0.2", exception.Repository.Host);
            Assert.IsType<System.Net.WebException>(exception.InnerException);
        }
    }
}
