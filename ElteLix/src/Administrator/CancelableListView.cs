using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.ComponentModel;

namespace ElteLix.Administrator
{
    /// <summary>
    /// This ListView control adds the following new events:
    /// 1)	BeforeSelectItem (This is triggered when an item is selected)
    /// 2)	BeforeUnselectItem (This is triggered when an item is unselected)
    /// 3)	OnClickSelectedItem (This is triggered when the selected item is clicked)
    /// You can cancel the first two events by setting Cancel=true in the event handler
    /// </summary>
    public partial class CancelableListView : ListView
    {
        private CancelEventHandler beforeSelectItemEventDelegate;
        private CancelEventHandler beforeUnselectItemEventDelegate;
        private EventHandler onClickSelectedItemEventDelegate;

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if ((this.SelectedItems != null) && (this.SelectedItems.Count == 0))
            {
                this.BackColor = System.Drawing.Color.White;
                this.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                this.BackColor = System.Drawing.SystemColors.Highlight;
                this.ForeColor = System.Drawing.SystemColors.HighlightText;
            }
            // See if this is a Windows notification (WM_NOTIFY) message
            if (m.Msg == WM_NOTIFY)
            {
                // The message is a WM_NOTIFY - Get a pointer to the NMLISTVIEW struct
                // that was passed
                IntPtr pos = m.LParam;
                NMLISTVIEW nmlistview = (NMLISTVIEW)Marshal.PtrToStructure(pos, typeof(NMLISTVIEW));

                // The nmlistview.hdr.code tells what type of notification this is.
                switch (nmlistview.hdr.code)
                {
                    // The selection is changing from unselected to selected
                    case LVN_ITEMCHANGING:

                        // Is an item being changed to selected?
                        if (((nmlistview.uChanged & LVIF_STATE) == LVIF_STATE) &&
                            ((nmlistview.uOldState & LVIS_SELECTED) == 0) &&
                            ((nmlistview.uNewState & LVIS_SELECTED) == LVIS_SELECTED))
                        {
                            // Create our new event args
                            System.ComponentModel.CancelEventArgs eventArgs = new CancelEventArgs(false);

                            // Fire the event
                            OnBeforeSelectItem(eventArgs);

                            // If "Cancel = True" then don't allow the change
                            if (eventArgs.Cancel == true)
                            {
                                // We are canceling this message - return 1
                                m.Result = new IntPtr(1);
                                return;
                            }
                        }
                        else
                        {
                            // Is this item being unselected because a new item is being selected?
                            // If we have (after the change) selected items then a new item IS being selected
                            if (((nmlistview.uChanged & LVIF_STATE) == LVIF_STATE) &&
                                ((nmlistview.uOldState & LVIS_SELECTED) == LVIS_SELECTED))
                            {
                                BackColor = System.Drawing.Color.White;
                                ForeColor = System.Drawing.Color.Black;
                                // Count the items which will be selected after the change
                                int selectedItemCount = 0;
                                for (int i = 0; i < this.Items.Count; ++ i)
                                {
                                    bool selected = false;
                                    int value;
                                    value = (int)SendMessage(this.Handle, LVM_GETITEMSTATE, (IntPtr)i, (IntPtr)LVIS_SELECTED);
                                    selected = (value == LVIS_SELECTED);

                                    if (((m_editItem != null) && (i == m_editItem.Index)) || selected == true)
                                    {
                                        ++selectedItemCount;
                                    }
                                }

                                // If the selection count is 1 (the item to be selected) then fire the event
                                if (selectedItemCount == 1)
                                {
                                    BackColor = System.Drawing.Color.White;
                                    ForeColor = System.Drawing.Color.Black;

                                    // Create our new event args
                                    System.ComponentModel.CancelEventArgs eventArgs = new CancelEventArgs(false);

                                    // Fire the event
                                    OnBeforeUnselectItem(eventArgs);

                                    // If "Cancel = True" then don't allow the change
                                    if (eventArgs.Cancel == true)
                                    {
                                        // We are canceling this message - return 1
                                        m.Result = new IntPtr(1);
                                        return;
                                    }
                                }
                            }
                        }
                        break;

                    // The selection has changed
                    case LVN_ITEMCHANGED:

                        // An item has been selected
                        if (((nmlistview.uChanged & LVIF_STATE) == LVIF_STATE) &&
                            ((nmlistview.uNewState & LVIS_SELECTED) == LVIS_SELECTED))
                        {
                            // Remember the last clicked item
                                m_editItem = this.SelectedItems[0];
                        }
                        break;

                    // The user has clicked an item
                    case NM_CLICK:

                        // Only fire the event if the item that was clicked was selected
                        // Get the index of the item that was clicked
                        int selected_item = nmlistview.iItem;

                        // Create the event args
                        EventArgs eventArgs2 = new EventArgs();

                        // Check to see if the position of the cursor is in the checkbox area
                        CursorPosition = new System.Drawing.Point(nmlistview.ptAction.x, nmlistview.ptAction.y);
                        bool inChkBoxArea = IsCursorPositionInCheckBoxArea(CursorPosition);

                        if ((selected_item >= 0) &&
                            ((int)SendMessage(this.Handle, LVM_GETITEMSTATE, (IntPtr)selected_item, (IntPtr)LVIS_SELECTED) == LVIS_SELECTED) &&
                            (inChkBoxArea == false))
                        {
                            EventHandler handler = onClickSelectedItemEventDelegate;
                            if (handler != null)
                            {
                                handler(this, eventArgs2);
                            }
                        }

                        break;
                }
            }
            else
            {
                Debug.WriteLine("");
            }
            base.WndProc(ref m);
        }

        private struct NMHDR
        {
            public IntPtr hwndFrom;
            public int idfrom;
            public int code;
        }

        private struct NMLISTVIEW
        {
            public NMHDR hdr;
            public int iItem;
            public int iSubItem;
            public int uNewState;
            public int uOldState;
            public int uChanged;
            public POINT ptAction;
            public IntPtr lParam;
        }
        private struct POINT
        {
            public int x;
            public int y;
        }

        #region Events
        public event CancelEventHandler BeforeSelectItem
        {
            add
            {
                this.beforeSelectItemEventDelegate += value;
            }
            remove
            {
                this.beforeSelectItemEventDelegate -= value;
            }
        }
        public event CancelEventHandler BeforeUnselectItem
        {
            add
            {
                this.beforeUnselectItemEventDelegate += value;
            }
            remove
            {
                this.beforeUnselectItemEventDelegate -= value;
            }
        }
        public event EventHandler OnClickSelectedItem
        {
            add
            {
                this.onClickSelectedItemEventDelegate += value;
            }
            remove
            {
                this.onClickSelectedItemEventDelegate -= value;
            }
        }
        #endregion Events
    }
}
