namespace ElteLix.Administrator
{
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.PackageView;
    using ElteLix.Administrator.Query;
    using ElteLix.Administrator.Security;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Resources;
    using System.Security.Permissions;

    [ReferenceTypePermission(SecurityAction.Demand, ReferenceType="Context:Client Installers", Privileges="Access Context"), ApplicationNamePermission(SecurityAction.Demand, RequiredName="Evritro Administrator", BuiltAs="Evritro Remote"), ApplicationRolePermission(SecurityAction.Demand, Role="Evritro Administrator")]
    public class PackageViewNode : AdminScopeNode
    {
        private List<PackageViewDetails> packages;

        public PackageViewNode() : base(Application.LocalizedString.GetString("K012337673B"))
        {
            base.Children.Add(new SelectionNode(((AdminSnapIn) base.Scope).SingleSelectionState, Application.LocalizedString.GetString("K012337598B")));
            base.EnabledStandardVerbs = StandardVerbs.Refresh;
            base.SmallImages.Images.Add((Image) Application.LocalizedString.GetImageResourceManager().GetObject("K012037646"));
            this.packages = new List<PackageViewDetails>();
            if (this.HasClientInstallerPrivilege("Context:Package Definitions"))
            {
                this.EvritroStationInstaller();
            }
            if (this.HasClientInstallerPrivilege("Context:Client Installers"))
            {
                this.SignUpClientInstaller();
            }
            if (this.HasClientInstallerPrivilege("Context:Custom Modules"))
            {
                this.RemoteInstaller();
            }
            FormViewDescription viewdescription = base.AddFormViewDescription(base.DisplayName, typeof(PackageFormView), typeof(PackageViewControl), true);
            viewdescription.Tag = packages;
        }

        private bool HasClientInstallerPrivilege(string referenceType)
        {
            return (Application.GetPrivileges(referenceType).Length > 0);
        }

        private string CreatePackagePath(string packageName)
        {
            return (Application.ProgramInstallPath_ + @"\admin\tools\Package Downloads\" + packageName);
        }

        private bool PackageAvailable(string packageName)
        {
            return System.IO.File.Exists(this.CreatePackagePath(packageName));
        }

        private void AddPackageViewDetails(string displayName, Image packageImage, string packageDescription, string packageFilename, string subHelpTopic)
        {
            if (this.PackageAvailable(packageFilename))
            {
                this.packages.Add(new PackageViewDetails(displayName, packageImage, packageDescription, this.CreatePackagePath(packageFilename), subHelpTopic));
            }
        }

        private void EvritroStationInstaller()
        {
            this.AddPackageViewDetails(Application.LocalizedString.GetString("K010137636"), (Bitmap) Application.LocalizedString.GetImageResourceManager().GetObject("K994458937"), Application.LocalizedString.GetString("K011937765"), "NerStationX64Setup.exe", "K012337673~K011937765.html");
            this.AddPackageViewDetails(Application.LocalizedString.GetString("K010137636"), (Bitmap) Application.LocalizedString.GetImageResourceManager().GetObject("K994458937"), Application.LocalizedString.GetString("K011937765"), "NerStationSetup.exe", "K012337673~K011937765.html");
            this.AddPackageViewDetails(Application.LocalizedString.GetString("K010237678"), (Bitmap) Application.LocalizedString.GetImageResourceManager().GetObject("K994458937"), Application.LocalizedString.GetString("K010237686"), "NerToolsSetup.exe", "K012337673~K010237686.html");
        }

        private void SignUpClientInstaller()
        {
            this.AddPackageViewDetails(Application.LocalizedString.GetString("K010337689"), (Bitmap) Application.LocalizedString.GetImageResourceManager().GetObject("K994458937"), Application.LocalizedString.GetString("K009532938"), "NerSignup.exe", "K012337673~K009532938.html");
        }

        private void RemoteInstaller()
        {
            this.AddPackageViewDetails(Application.LocalizedString.GetString("K009337690"), (Image) Application.LocalizedString.GetImageResourceManager().GetObject("K009337724"), Application.LocalizedString.GetString("K010137703"), "NerRemoteSetup.exe", "K012337673~K010137703.html");
            this.AddPackageViewDetails(Application.LocalizedString.GetString("K010237714"), (Image) Application.LocalizedString.GetImageResourceManager().GetObject("K994458937"), Application.LocalizedString.GetString("K010237722"), "PSiWebCommos.exe", "K012337673~K010237722.html");
        }
    }
}
