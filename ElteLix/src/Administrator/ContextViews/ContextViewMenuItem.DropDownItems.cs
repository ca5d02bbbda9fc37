using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator.ContextViews
{
    public partial class ContextViewMenuItem
    {
        private ContextViewMenuItemCollection dropDownItems;

        /// <summary>The items shown under this one, in its grid menu and, for an action group, in the action pane.</summary>
        public ContextViewMenuItemCollection DropDownItems
        {
            get { return dropDownItems ?? (dropDownItems = new ContextViewMenuItemCollection(this)); }
        }
    }

    /// <summary>The sub-items of a menu item; adding or removing one adds it to or removes it from the item's menus.</summary>
    public class ContextViewMenuItemCollection : Collection<ContextViewMenuItem>
    {
        private readonly ContextViewMenuItem owner;

        public ContextViewMenuItemCollection(ContextViewMenuItem owner)
        {
            this.owner = owner;
        }

        public void AddRange(IEnumerable<ContextViewMenuItem> items)
        {
            foreach (ContextViewMenuItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, ContextViewMenuItem item)
        {
            base.InsertItem(index, item);
            owner.GridMenuItem.MenuItems.Add(item.GridMenuItem);
            ActionGroup group = owner.MmcActionPaneItem as ActionGroup;
            if (group != null && item.MmcActionPaneItem != null)
                group.Items.Add(item.MmcActionPaneItem);
        }

        protected override void RemoveItem(int index)
        {
            ContextViewMenuItem item = this[index];
            owner.GridMenuItem.MenuItems.Remove(item.GridMenuItem);
            ActionGroup group = owner.MmcActionPaneItem as ActionGroup;
            if (group != null && item.MmcActionPaneItem != null)
                group.Items.Remove(item.MmcActionPaneItem);
            base.RemoveItem(index);
        }
    }
}
