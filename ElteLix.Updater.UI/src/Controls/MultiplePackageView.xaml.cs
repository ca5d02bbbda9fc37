using System.Windows.Controls;

namespace ElteLix.Updater.UI.Controls
{
    /// <summary>
    /// The updates of the selected machines above their installed packages; MachinePackageView sets the view model
    /// of each.
    /// </summary>
    public partial class MultiplePackageView : UserControl
    {
        public MultiplePackageView() { InitializeComponent(); }
    }
}
