namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System.Windows.Forms;
    using System.Drawing.Design;

    public interface IListBoxItem {
        int Id { get; set; }
        string Name { get; set; }
        string ListBoxDisplayName { get; }
        /// <summary>The id the list box keys the item by.</summary>
        int ListBoxId { get; }
        /// <summary>The text the list box shows.</summary>
        string DisplayText { get; }
        /// <summary>The object the item stands for.</summary>
        object Value { get; }
    }
}
