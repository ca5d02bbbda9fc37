/*
 * Converts the Markdown dependency property into a WPF flow document shown in the Viewer element,
 * rebuilding it on every value change. The mouse wheel preview handler re-raises each wheel event
 * from this control so it bubbles to ancestors.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElteLix.Updater.UI.Markdown
{
    public partial class MarkdownViewer : UserControl
    {
        /// <summary>
        /// Metadata starts the value as empty, so the change callback does not fire until a
        /// different value is set.
        /// </summary>
        public static readonly DependencyProperty MarkdownProperty =
            DependencyProperty.Register("Markdown", typeof(string), typeof(MarkdownViewer),
                new FrameworkPropertyMetadata(string.Empty, OnMarkdownChanged));

        public MarkdownViewer()
        {
            InitializeComponent();
        }

        [Bindable(true)]
        public string Markdown
        {
            get { return (string)GetValue(MarkdownProperty); }
            set { SetValue(MarkdownProperty, value); }
        }

        /// <summary>
        /// A null value is treated as empty text, and each change replaces the whole document.
        /// </summary>
        private static void OnMarkdownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MarkdownViewer)d).Viewer.Document = Markdig.Wpf.Markdown.ToFlowDocument((string)e.NewValue ?? string.Empty);
        }

        private void ScrollViewer_PreviewMouseWheel(object Sender, MouseWheelEventArgs e)
        {
            var MouseEventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            MouseEventArg.RoutedEvent = MouseWheelEvent;
            RaiseEvent(MouseEventArg);
            // Copying Handled back means that if an ancestor handled the re-raised wheel event,
            // the original event is marked handled too.
            e.Handled = MouseEventArg.Handled;
        }
    }
}
