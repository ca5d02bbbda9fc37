using System;

namespace ElteLix.Administrator.ContextViews.Packages
{
    internal delegate void ContextMenuItemActionEventHandler(object sender, EventArgs e);

    internal partial class PackageDataView
    {
        /// <summary>Raised when one of the view's own menu items (Build Packages, Map Builder) has been actioned.</summary>
        public event ContextMenuItemActionEventHandler ContextMenuItemActionEvent;

        /// <summary>The package the grid has selected (the first of its selection), else null.</summary>
        private Package SelectedRow
        {
            get { return SelectedDataObject as Package; }
        }

        /// <summary>After a menu item of the view ran, its actions follow the selection again.</summary>
        private void OnMenuExtensionClick(object sender, EventArgs e)
        {
            UpdateActions();
        }
    }
}
