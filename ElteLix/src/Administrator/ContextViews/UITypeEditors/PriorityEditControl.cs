using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Linq;
using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Ordered PriorityEdit control that serves as the user interface for all PriorityEditor class users.
    /// </summary>
    public partial class PriorityEditControl : OrderedListEditControl
    {
        /// <summary>
        /// Constructor with no parameter. Works for BaseEditControl and PriorityEditor.
        /// </summary>
        /// <seealso cref="PriorityEditControl(IWindowsFormsEditorService)"/>
        public PriorityEditControl() :
            this(null)
        {
        }
        /// <summary>
        /// Constructor that takes in a UI editor service parameter. Called from a <see cref="BaseUITypeEditor"/> <code>EditValue</code> method
        /// as well as by <see cref="PriorityEditControl()">the default constructor</see>.
        /// </summary>
        /// <param name="editorService"></param>
        public PriorityEditControl(IWindowsFormsEditorService editorService)
            :base(editorService)
        {
            InitializeDualList();
        }

        #region Implemented Abstract Bind Method
        /// <summary>
        /// Private method that sets the backup data source to the DataSource property and sets the
        /// display member to "DisplayName".
        /// </summary>
        protected override void BindDataSource()
        {
            IncludedItemList.DisplayMember = "DisplayName";
            IncludedItemList.DataSource = IncludedItems;

            ExcludedItemList.DisplayMember = "DisplayName";
            ExcludedItemList.DataSource = ExcludedItems;

        }
        #endregion

        /// <summary>
        /// Function that handles the list of vaild items that are checked are then moved to the vaild items list
        /// All other invaild items in the valid list are moved to the unvaild collection.
        /// </summary>
        private void CheckItem()
        {
            var itemsToMove = ModifiedItems.Where(IsValid).ToList();
            ModifiedItems.RemoveRange(itemsToMove);
            IncludedItems.AddRange(itemsToMove);
            IncludedItems.Sort();
            ExcludedItems.Sort();
            itemsToMove.Clear();
        }

        #region Key Controls
        /// <summary>
        /// Override of ProcessCmdKey method that handles multiple key events for the associating dual lists
        /// such as keypresses for the arrows and space keys.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns>True or False as to whether the key was handled by this method</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (DuallistEditControl.ActiveControl is ListBox)
            {
                ListBox obj = (ListBox)DuallistEditControl.ActiveControl;
                switch (keyData)
                {
                    case Keys.Up:
                        MoveUp(obj);
                        return true;

                    case Keys.Down:
                        MoveDown(obj);
                        return true;

                    case Keys.Space:
                        CheckItem();
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method that populates all the data accordingly to the selection list
        /// </summary>
        /// <param name="itemList"></param>
        /// <param name="selectionList"></param>
        public void PopulateData(IList<IListBoxItem> itemList, IList<Boolean> selectionList)
        {
            if (itemList != null)
            {
                foreach(IListBoxItem currentItem in itemList)
                {
                    int itemIndex = itemList.IndexOf(currentItem);
                    SetValid(currentItem, selectionList[itemIndex]);
                    // item has been allocated to the valid list
                    if (IsValid(currentItem))
                    {
                        IncludedItems.Add(currentItem);
                    }
                    // item has been allocated to the invalid list
                    else
                    {
                        ExcludedItems.Add(currentItem);
                    }
                }
                // Ordering for included items
                IncludedItems.Sort();
                // Ordering for excluded items
                ExcludedItems.Sort();
            
            }
        }

        /// <summary>
        /// Retrieves the data from the prioritiy edit controls
        /// </summary>
        /// <returns>A list of all the items, valid items first in the user's preferred order.</returns>
        public List<IListBoxItem> RetrieveData()
        {
            // Valid items are stored (as per the user's preferred order) at the front of the list.
            List<IListBoxItem> list = ExcludedItems.ToList();
            IListBoxItem[] archiveArray = new IListBoxItem[list.Count + IncludedItems.Count];
            list.CopyTo(archiveArray, IncludedItems.Count);
            IncludedItems.CopyTo(archiveArray, 0);
            return new List<IListBoxItem>(archiveArray);
        }
        #endregion Public Methods
    }
}
