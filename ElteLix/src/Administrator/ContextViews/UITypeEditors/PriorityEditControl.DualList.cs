/*
 * The dual list of PriorityEditControl: the included (valid) items on the left, in their priority order, and the
 * excluded items on the right. A double click on an item switches its IsValid flag and moves it to the other list;
 * the arrow keys move the selected item up or down in its list (PriorityEditControl.ProcessCmdKey).
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public partial class PriorityEditControl
    {
        /// <summary>Items that a list box shows, added, removed and sorted as a group.</summary>
        protected class ItemList : BindingList<IListBoxItem>
        {
            public void AddRange(IEnumerable<IListBoxItem> items)
            {
                foreach (IListBoxItem item in items.ToList())
                    Add(item);
            }

            public void RemoveRange(IEnumerable<IListBoxItem> items)
            {
                foreach (IListBoxItem item in items.ToList())
                    Remove(item);
            }

            /// <summary>Orders the items by their own comparison (e.g. a question's order value).</summary>
            public void Sort()
            {
                List<IListBoxItem> sorted = this.OrderBy(item => item, Comparer<IListBoxItem>.Default).ToList();
                RaiseListChangedEvents = false;
                ClearItems();
                foreach (IListBoxItem item in sorted)
                    Add(item);
                RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        protected readonly ItemList IncludedItems = new ItemList();
        protected readonly ItemList ExcludedItems = new ItemList();
        /// <summary>Items whose IsValid flag the user switched and that are not placed yet.</summary>
        protected readonly ItemList ModifiedItems = new ItemList();

        protected UserControl DuallistEditControl;
        protected ListBox IncludedItemList;
        protected ListBox ExcludedItemList;

        /// <summary>An item's IsValid flag: a data object keeps it; any other item counts as valid.</summary>
        internal static bool IsValid(IListBoxItem item)
        {
            DataObject dataObject = item as DataObject;
            return dataObject == null || dataObject.IsValid;
        }

        private static void SetValid(IListBoxItem item, bool valid)
        {
            DataObject dataObject = item as DataObject;
            if (dataObject != null)
                dataObject.IsValid = valid;
        }

        private void InitializeDualList()
        {
            IncludedItemList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            ExcludedItemList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            IncludedItemList.DoubleClick += (sender, e) => SwitchItem(IncludedItemList);
            ExcludedItemList.DoubleClick += (sender, e) => SwitchItem(ExcludedItemList);

            TableLayoutPanel lists = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            lists.Controls.Add(IncludedItemList, 0, 0);
            lists.Controls.Add(ExcludedItemList, 1, 0);

            DuallistEditControl = new UserControl { Dock = DockStyle.Fill };
            DuallistEditControl.Controls.Add(lists);
            Controls.Add(DuallistEditControl);
            DuallistEditControl.BringToFront();

            BindDataSource();
        }

        /// <summary>Switches the selected item's IsValid flag and moves it to the list it now belongs in.</summary>
        private void SwitchItem(ListBox listBox)
        {
            IListBoxItem item = listBox.SelectedItem as IListBoxItem;
            if (item == null)
                return;
            (listBox == IncludedItemList ? IncludedItems : ExcludedItems).Remove(item);
            SetValid(item, !IsValid(item));
            if (IsValid(item))
                ModifiedItems.Add(item);
            else
                ExcludedItems.Add(item);
            CheckItem();
            Modified = true;
        }

        protected void MoveUp(ListBox listBox)
        {
            Move(listBox, -1);
        }

        protected void MoveDown(ListBox listBox)
        {
            Move(listBox, 1);
        }

        private void Move(ListBox listBox, int offset)
        {
            ItemList items = listBox.DataSource as ItemList;
            int index = listBox.SelectedIndex;
            if (items == null || index < 0 || index + offset < 0 || index + offset >= items.Count)
                return;
            IListBoxItem item = items[index];
            items.RemoveAt(index);
            items.Insert(index + offset, item);
            listBox.SelectedIndex = index + offset;
            Modified = true;
        }
    }
}
