/*
 * Runs a piece of work of a control under the wait cursor (the view list's database round trip).
 */
using System.Threading;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public static class DisplayUtils
    {
        public static void ExecuteWithWaitCursor(Control control, WaitCallback work)
        {
            Cursor previous = control.Cursor;
            control.Cursor = Cursors.WaitCursor;
            try
            {
                work(null);
            }
            finally
            {
                control.Cursor = previous;
            }
        }
    }
}
