using System.Linq;
using ElteLix.Updater.UI.ViewModel;
using NuGet;
using Xunit;
using AggregateRepository = ElteLix.Updater.UI.Repositories.AggregateRepository;

namespace ElteLix.Updater.UI.Tests
{
    /// <summary>
    /// A package state change that the updater service refuses reaches the package views as an error of the repository
    /// (part of MachinePackageTests, whose machine's settings are the process's default configuration).
    /// </summary>
    public partial class MachinePackageTests
    {
        [Fact]
        public void AnInstallBatchTheServiceRefusesIsReportedAndSchedulesNothing()
        {
            var repository = RepositoryOf("localhost");
            var alpha = new AvailableUpdatesPackageViewModel(repository).GetPackages().OfType<Core.Packages.DataServicePackage>().Single(package => package.Id == "Demo.Alpha");
            // a package without an id: the service answers the batch with 400 Bad Request
            var unnamed = new Core.Packages.DataServicePackage { Version = alpha.Version, DownloadUrl = alpha.DownloadUrl };

            repository.InstallPackagesFor(new IPackageName[] { unnamed, alpha }, repository.Repositories.ToList());

            Assert.Equal("localhost", repository.Exceptions.Values.Single().Repository.Host);
            Assert.DoesNotContain("Demo.Alpha 1.1.0 InstallPending", _machine.Tasks());
        }
    }
}
