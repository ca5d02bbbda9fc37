using System.ComponentModel;
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>A row of a <see cref="SimpleListControl"/>: a tick, an image and a text that stand for a value.</summary>
    public class SimpleListViewItem
    {
        public SimpleListViewItem(object value, Image image, string text, bool isChecked)
        {
            Value = value;
            Image = image;
            Text = text;
            Checked = isChecked;
        }

        public bool Checked { get; set; }

        public Image Image { get; private set; }

        public string Text { get; private set; }

        [Browsable(false)]
        public object Value { get; private set; }
    }
}
