using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Packages
{
    public partial class Package
    {
        /// <summary>The databases a package is built from: its definitions and its installers, both on the server.</summary>
        [System.ComponentModel.Browsable(false)]
        public PackageSession ActiveSession
        {
            get { return PackageSession.Current; }
        }
    }

    /// <summary>
    /// The console's session with the package databases: the computer database (package definitions) and the
    /// installer database (package_installers). Both are kept by the server the console administers.
    /// </summary>
    public class PackageSession
    {
        public static readonly PackageSession Current = new PackageSession();

        public PackageSession()
        {
            ComputerDatabase = new PackageDatabase();
            InstallerDatabase = new PackageDatabase();
        }

        public PackageDatabase ComputerDatabase { get; private set; }

        public PackageDatabase InstallerDatabase { get; private set; }
    }

    public class PackageDatabase
    {
        /// <summary>A new connection to the database, which the caller disposes.</summary>
        public object CreateConnection()
        {
            return new PSComDBClient();
        }
    }
}
