using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>The console's views as the print migration assistant reaches them.</summary>
    public static class ContextView
    {
        public static readonly EvritroView Evritro = new EvritroView();
    }

    /// <summary>The devices the release (Evritro) views show.</summary>
    public class EvritroView
    {
        /// <summary>The device of the id in the devices list, which is read again so that a device just saved is in it; the
        /// device selected reads its print groups and release stations, as the view's selection does (a save keeps them).</summary>
        public object SelectDeviceInView(int deviceId, object view)
        {
            BindingListCache.Cache.Populate<ControlledDevice>(true);
            ControlledDevice device = ControlledDevice.ControlledDevicesList.OfType<ControlledDevice>().FirstOrDefault(d => d.Id == deviceId);
            if (device != null)
                device.Refresh(AdminGlobal.DBClient);
            return device;
        }
    }

    public partial class ContextViewMenuItem
    {
        /// <summary>An action with its handler; the image key, category, check state, colour and height are the actions pane's own.</summary>
        public ContextViewMenuItem(string displayName, string description, string imageKey, string category, System.EventHandler actionEvent,
            bool isChecked, System.Drawing.Color backColor, int height)
            : this(displayName, description, actionEvent)
        {
        }
    }
}
