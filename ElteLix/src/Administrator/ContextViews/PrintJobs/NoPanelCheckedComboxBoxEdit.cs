/*
 * Extends the DevExpress checked combo box: it has no editor buttons, raises events after the
 * popup opens or closes and when an item's check changes, and keeps a per-item enabled state. The
 * popup's checked list is found by searching the popup form's controls the first time it shows.
 * After that, enable changes and the checked count also go through that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    class NoPanelCheckedComboxBoxEdit : CheckedComboBoxEdit
    {
        public NoPanelCheckedComboxBoxEdit()
        {
            Properties.ShowButtons = false;
        }

        public event EventHandler OnShowPopup;

        public event EventHandler OnClosePopup;

        public event ItemCheckEventHandler CheckStateChanged;

        protected override void ClosePopup(PopupCloseMode closeMode)
        {
            base.ClosePopup(closeMode);
            if (OnClosePopup != null)
                OnClosePopup(this, EventArgs.Empty);
        }

        protected override void DoShowPopup()
        {
            base.DoShowPopup();
            // The search runs only until a list has been found; later popups reuse it, so
            // ItemCheck is hooked once.
            if (CheckedListBox == null && PopupForm != null)
            {
                // Depth-first search over the popup's control tree, using an explicit stack.
                var pending = new Stack<System.Windows.Forms.Control>(PopupForm.Controls.Cast<System.Windows.Forms.Control>());
                while (CheckedListBox == null && pending.Count > 0)
                {
                    System.Windows.Forms.Control control = pending.Pop();
                    CheckedListBox = control as CheckedListBoxControl;
                    foreach (System.Windows.Forms.Control child in control.Controls)
                        pending.Push(child);
                }
                if (CheckedListBox != null)
                    CheckedListBox.ItemCheck += CheckedListBox_ItemCheck;
            }
            if (OnShowPopup != null)
                OnShowPopup(this, EventArgs.Empty);
        }

        private void CheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Keeps CheckedItemCount in step with the popup list before subscribers are told of
            // the change.
            CheckedItemCount = CheckedListBox.CheckedItemsCount;
            if (CheckStateChanged != null)
                CheckStateChanged(this, e);
        }

        public bool ItemChecked(int index)
        {
            // Reads the item from Properties, which exists whether or not the popup has been
            // shown; an out-of-range index throws.
            return Properties.Items[index].CheckState == System.Windows.Forms.CheckState.Checked;
        }

        public bool ItemEnabled(int index)
        {
            return Properties.Items[index].Enabled;
        }

        public void EnableItem(int index, bool enabled)
        {
            Properties.Items[index].Enabled = enabled;
            // The popup list may not exist yet or may hold fewer items, so it is updated only when
            // it is found and the index is in range.
            if (CheckedListBox != null && index < CheckedListBox.Items.Count)
                CheckedListBox.Items[index].Enabled = enabled;
        }

        public void EnableAllExcept(int index, bool enabled)
        {
            // Every index except the one given gets the same enabled value; an index outside the
            // range changes them all.
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                if (i != index)
                    EnableItem(i, enabled);
            }
        }

        protected CheckedListBoxControl CheckedListBox
        {
            get;
            set;
        }

        public int CheckedItemCount
        {
            get;
            protected set;
        }
    }
}
