using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ElteLix.Administrator
{
    /// <summary>The list view's Win32 messages and the raising of its cancelable events.</summary>
    public partial class CancelableListView
    {
        private const int WM_NOTIFY = 0x004E;
        private const int NM_CLICK = -2;
        private const int LVN_ITEMCHANGING = -100;
        private const int LVN_ITEMCHANGED = -101;
        private const int LVIF_STATE = 0x0008;
        private const int LVIS_SELECTED = 0x0002;
        private const int LVNI_SELECTED = 0x0002;
        private const int LVM_GETNEXTITEM = 0x1000 + 12;
        private const int LVM_GETITEMSTATE = 0x1000 + 44;

        /// <summary>The item selected last.</summary>
        private ListViewItem m_editItem;

        /// <summary>Where the user clicked last, in client coordinates.</summary>
        protected Point CursorPosition { get; private set; }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>True when the point lies on an item's check box.</summary>
        protected bool IsCursorPositionInCheckBoxArea(Point position)
        {
            if (!CheckBoxes)
                return false;
            ListViewHitTestInfo hit = HitTest(position);
            return hit.Location == ListViewHitTestLocations.StateImage;
        }

        protected virtual void OnBeforeSelectItem(CancelEventArgs e)
        {
            CancelEventHandler handler = beforeSelectItemEventDelegate;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnBeforeUnselectItem(CancelEventArgs e)
        {
            CancelEventHandler handler = beforeUnselectItemEventDelegate;
            if (handler != null)
                handler(this, e);
        }
    }
}
