namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    class NullListBoxItem : ListBoxItem
    {
        /// <summary>
        /// Creates and initializes an instance of <see cref="ListBoxItem"/> using the specified identifier and text.
        /// </summary>
        /// <param name="id">An item identifier.</param>
        /// <param name="text">A text element.</param>
        public NullListBoxItem(int id, string text) : base(id, text)
        {
        }

        /// <summary>
        /// Creates and initializes an instance of <see cref="ListBoxItem"/> using the specified text.
        /// </summary>
        /// <param name="text">A text element.</param>
        public NullListBoxItem(string text) : base(text)
        {
        }
    }
}
