using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.Roles;

namespace ElteLix.Administrator.Security.UI
{
    /// <summary>
    /// The views that stand in for the detailed editor (the object tree with its side panel) in the privileges panel,
    /// each an IRolePrivilegesEditor over the same list of the selected role's privileges.
    /// </summary>
    public partial class RolePrivilegesEditor
    {
        private ViewCollection views;
        private int selectedViewIndex = -1;

        /// <summary>The views; each is added to the privileges panel.</summary>
        public IList<Control> Views
        {
            get { return views ?? (views = new ViewCollection(this)); }
        }

        /// <summary>The view shown: an index of Views, or -1 for the detailed editor. Leaving a view hands its settings to the list.</summary>
        public int SelectedViewIndex
        {
            get { return selectedViewIndex; }
            set
            {
                IRolePrivilegesEditor previous = SelectedView;
                if (previous != null && SelectedRole != null && ResourcePrivileges != null)
                    previous.GrantPrivileges(SelectedRole, ResourcePrivileges);
                selectedViewIndex = value;
                ShowSelectedView();
                objectTreeView.RefreshDataSource();
                UpdateSelectedView();
            }
        }

        /// <summary>Whether the detailed editor lists only the entries that hold a privilege.</summary>
        public bool SummaryMode
        {
            get { return HideEmptyEntries; }
            set
            {
                HideEmptyEntries = value;
                objectTreeView.FilterNodes();
            }
        }

        private IRolePrivilegesEditor SelectedView
        {
            get { return selectedViewIndex >= 0 && selectedViewIndex < Views.Count ? Views[selectedViewIndex] as IRolePrivilegesEditor : null; }
        }

        private void ShowSelectedView()
        {
            Control selected = SelectedView as Control;
            bool detailed = selected == null;
            objectTreeView.Visible = selectAllPrivileges.Visible = revokeObjectPrivilegesButton.Visible = detailed;
            resourceObjectPrivileges1.Visible = detailed;
            rolePrivilegesEditorPanel.Dock = detailed ? DockStyle.Right : DockStyle.Fill;
            foreach (Control view in Views)
                view.Visible = view == selected;
            ChangeToResourcePrivilegeView(selected ?? resourceObjectPrivileges1);
        }

        /// <summary>Gives the list the objects the view needs (without privileges) and shows the selected role's privileges in it.</summary>
        private void UpdateSelectedView()
        {
            IRolePrivilegesEditor view = SelectedView;
            BindingList<ResourcePrivilege> resourcePrivileges = ResourcePrivileges;
            if (view == null || resourcePrivileges == null)
                return;
            BatchPrivileges = true;
            foreach (ResourceObject required in view.RequiredResourceObjects().Where(o => !string.IsNullOrEmpty(o.Name)).ToList())
            {
                var entry = new ResourcePrivilege(required);
                if (!resourcePrivileges.Any(rp => PrivilegeResource.ReferenceMatch(rp, entry)))
                    resourcePrivileges.Add(entry);
            }
            var roles = roleGridControl.DataSource as IEnumerable<Role> ?? Enumerable.Empty<Role>();
            view.Update(SelectedRole, roles, resourcePrivileges);
            BatchPrivileges = false;
            objectTreeView.RefreshDataSource();
        }

        /// <summary>With a view shown, Grant Privileges grants what the view is set to; false when the detailed editor is shown.</summary>
        private bool GrantSelectedViewPrivileges()
        {
            IRolePrivilegesEditor view = SelectedView;
            if (view == null)
                return false;
            if (SelectedRole != null)
                view.GrantPrivileges(SelectedRole, ResourcePrivileges);
            objectTreeView.RefreshDataSource();
            OnPropertyChanged(new PropertyChangedEventArgs("Privilege"));
            return true;
        }

        private class ViewCollection : Collection<Control>
        {
            private readonly RolePrivilegesEditor editor;

            public ViewCollection(RolePrivilegesEditor editor)
            {
                this.editor = editor;
            }

            protected override void InsertItem(int index, Control item)
            {
                base.InsertItem(index, item);
                item.Dock = DockStyle.Fill;
                editor.AddResourcePrivilegeView(item);
            }

            protected override void RemoveItem(int index)
            {
                editor.RemoveResourcePrivilegeView(this[index]);
                base.RemoveItem(index);
            }
        }
    }
}
