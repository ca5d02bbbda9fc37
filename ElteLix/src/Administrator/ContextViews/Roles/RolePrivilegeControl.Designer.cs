namespace ElteLix.Administrator.ContextViews.Roles
{
    partial class RolePrivilegeControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rolePrivilegesEditor1 = new ElteLix.Administrator.Security.UI.RolePrivilegesEditor();
            this.SuspendLayout();
            // rolePrivilegesEditor1
            this.rolePrivilegesEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rolePrivilegesEditor1.Name = "rolePrivilegesEditor1";
            // RolePrivilegeControl
            this.Controls.Add(this.rolePrivilegesEditor1);
            this.Name = "RolePrivilegeControl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }
    }
}
