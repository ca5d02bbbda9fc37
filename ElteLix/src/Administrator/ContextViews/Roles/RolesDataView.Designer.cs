namespace ElteLix.Administrator.ContextViews.Roles {
    internal partial class RolesDataView {
        private void InitializeComponent() {
            this.SuspendLayout();
            this.Name = "RolesDataView";
            this.ResumeLayout(false);
        }
    }
}
