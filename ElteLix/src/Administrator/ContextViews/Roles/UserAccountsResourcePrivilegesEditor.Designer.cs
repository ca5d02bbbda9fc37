namespace ElteLix.Administrator.ContextViews.Roles
{
    partial class UserAccountsResourcePrivilegesEditor
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cardIDPropertyLabel = new System.Windows.Forms.Label();
            this.cardIDProperty = new DevExpress.XtraEditors.ComboBoxEdit();
            this.billingOptionPropertyLabel = new System.Windows.Forms.Label();
            this.billingOptionProperty = new DevExpress.XtraEditors.ComboBoxEdit();
            this.resourceObjectPrivilegeEditor = new ResourceObjectPrivilegeEditor();
            System.Windows.Forms.TableLayoutPanel properties = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // properties
            properties.AutoSize = true;
            properties.ColumnCount = 2;
            properties.Dock = System.Windows.Forms.DockStyle.Top;
            properties.Controls.Add(this.cardIDPropertyLabel, 0, 0);
            properties.Controls.Add(this.cardIDProperty, 1, 0);
            properties.Controls.Add(this.billingOptionPropertyLabel, 0, 1);
            properties.Controls.Add(this.billingOptionProperty, 1, 1);
            // labels and combo boxes
            this.cardIDPropertyLabel.AutoSize = true;
            this.cardIDPropertyLabel.Name = "cardIDPropertyLabel";
            this.cardIDProperty.Name = "cardIDProperty";
            this.cardIDProperty.Width = 200;
            this.billingOptionPropertyLabel.AutoSize = true;
            this.billingOptionPropertyLabel.Name = "billingOptionPropertyLabel";
            this.billingOptionProperty.Name = "billingOptionProperty";
            this.billingOptionProperty.Width = 200;
            // resourceObjectPrivilegeEditor
            this.resourceObjectPrivilegeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourceObjectPrivilegeEditor.Name = "resourceObjectPrivilegeEditor";
            // UserAccountsResourcePrivilegesEditor
            this.Controls.Add(this.resourceObjectPrivilegeEditor);
            this.Controls.Add(properties);
            this.Name = "UserAccountsResourcePrivilegesEditor";
            this.Size = new System.Drawing.Size(480, 320);
            this.ResumeLayout(false);
        }
    }
}
