/*
 * Whether a device's make and model are discovered automatically or set by hand; Manual is 0, so a
 * default value means Manual.
 */
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    public enum DiscoverMakeAndModelType
    {
        [SRDescription("ControlledDevice.DiscoverMakeAndModel.Automatic.Description")]
        Automatic = 1,
        [SRDescription("ControlledDevice.DiscoverMakeAndModel.Manual.Description")] 
        Manual = 0,
    }
}
