namespace ElteLix.Administrator.ContextViews.Banks
{
    internal partial class BankDataView
    {
        /// <summary>The kinds of view a view's tag names.</summary>
        private enum DataObjectViewType
        {
            BankDataView
        }

        /// <summary>The view's kind, kept in its Tag.</summary>
        private DataObjectViewType TypedTag
        {
            get { return (DataObjectViewType)Tag; }
            set { Tag = value; }
        }
    }
}
