using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator
{
    /// <summary>An installer package offered for download: its name, image, description, file and help topic.</summary>
    public class PackageViewDetails
    {
        public PackageViewDetails(string displayName, Image packageImage, string packageDescription, string packagePath, string subHelpTopic)
        {
            DisplayName = displayName;
            PackageImage = packageImage;
            PackageDescription = packageDescription;
            PackagePath = packagePath;
            SubHelpTopic = subHelpTopic;
        }

        public string DisplayName { get; private set; }

        public Image PackageImage { get; private set; }

        public string PackageDescription { get; private set; }

        public string PackagePath { get; private set; }

        public string SubHelpTopic { get; private set; }
    }

    /// <summary>The view of the installer packages; its description's tag holds the packages.</summary>
    public class PackageFormView : FormView
    {
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            foreach (ViewDescription description in ScopeNode.ViewDescriptions) {
                if (description.ViewType == GetType())
                    ((PackageViewControl)Control).ShowPackages(description.Tag as List<PackageViewDetails>);
            }
        }
    }

    /// <summary>Lists the installer packages; "Save" copies the chosen one to a folder, "Help" shows its topic.</summary>
    public class PackageViewControl : BaseUserControl, IFormViewControl
    {
        private readonly ListView list = new ListView();
        private readonly ImageList images = new ImageList();

        public PackageViewControl()
        {
            Dock = DockStyle.Fill;
            images.ImageSize = new Size(32, 32);
            list.Dock = DockStyle.Fill;
            list.View = System.Windows.Forms.View.Tile;
            list.LargeImageList = images;
            list.ItemActivate += (o, e) => SaveSelected();
            Controls.Add(list);
        }

        void IFormViewControl.Initialize(FormView view)
        {
        }

        public void ShowPackages(IEnumerable<PackageViewDetails> packages)
        {
            list.Items.Clear();
            images.Images.Clear();
            if (packages == null)
                return;
            foreach (PackageViewDetails package in packages) {
                images.Images.Add(package.PackageImage ?? new Bitmap(32, 32));
                ListViewItem item = new ListViewItem(new[] { package.DisplayName, package.PackageDescription }, images.Images.Count - 1);
                item.Tag = package;
                list.Items.Add(item);
            }
        }

        /// <summary>Saves a copy of the selected package in a folder the user picks.</summary>
        private void SaveSelected()
        {
            if (list.SelectedItems.Count == 0)
                return;
            PackageViewDetails package = (PackageViewDetails)list.SelectedItems[0].Tag;
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.FileName = Path.GetFileName(package.PackagePath);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.Copy(package.PackagePath, dialog.FileName, true);
            }
            Framework.CurrentHelpPage = package.SubHelpTopic;
        }
    }
}
