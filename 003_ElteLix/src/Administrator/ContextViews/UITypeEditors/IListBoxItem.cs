namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System.Windows.Forms;
    using System.Drawing.Design;

    public interface IListBoxItem {
        int Id { get; set; }
        string Name { get; set; }
        string ListBoxDisplayName { get; }
    }
}
