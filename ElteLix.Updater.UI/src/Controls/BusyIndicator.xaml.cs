/*
 * WPF user control whose code-behind only loads its XAML-defined layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ElteLix.Updater.UI.Controls
{
    /// <summary>
    /// Interaction logic for BusyIndicator.xaml
    /// </summary>
    public partial class BusyIndicator : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the markup's visual tree; without it the control shows
        /// nothing.
        /// </summary>
        public BusyIndicator() { InitializeComponent(); }
    }
}
