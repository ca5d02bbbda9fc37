/*
 * Extends a list box item with a method that supplies its image.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Drawing;

    public interface IListBoxItemIcon : IListBoxItem {
        Image GetListBoxItemImage();
    }
}
