/*
 * Dialog for picking roles to merge, listing each role by its Description property.
 */
namespace ElteLix.Administrator.ContextViews.Roles
{
    using ElteLix.Administrator.StringResources;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class MergeRoleDialog : ObjectSelectionDialog<Role>
    {
        public MergeRoleDialog()
        {
        }

        public MergeRoleDialog(string caption, string description, IEnumerable<Role> roles) : base(caption, description, roles, "Description")
        {
        }
    }
}
