// Stand-in for the other applications the device views can run in (the start centre and the touch workbench, not in
// this repository): the views always run in the management console.
namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>
    /// The application the device views run in: always the management console here, never the start centre or the touch workbench.
    /// </summary>
    internal static class WorkbenchApplication
    {
        public static bool RunningAsStartCenter { get { return false; } }

        public static bool IsTouch { get { return false; } }
    }
}
