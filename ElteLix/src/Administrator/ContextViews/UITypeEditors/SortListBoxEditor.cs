using System.Collections.Generic;
using System;
using System.Collections;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public class SortListBoxEditor<T> : ListBoxEditor<T> where T : IListBoxItem
    {
        #region Constructors

        public SortListBoxEditor()
        {
        }

        #endregion Constructors

        #region Methods

        public override List<IListBoxItem> Sort(List<IListBoxItem> items)
        {
            items.Sort();

            return base.Sort(items);
        }

        public override IEnumerable<IListBoxItem> OrderBy(IEnumerable<IListBoxItem> items)
        {
            return items;
        }

        #endregion Methods
    }
}
