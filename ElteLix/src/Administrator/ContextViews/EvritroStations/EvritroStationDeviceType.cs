/*
 * Kinds of station device, each a single bit; XCP is hidden from browsing, and no member is zero.
 */
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public enum EvritroStationDeviceType
    {
        [SRDescription("EvritroStationDeviceType.PC.Description")] PC = 0x1,
        [Browsable(false), SRDescription("EvritroStationDeviceType.XCP.Description")] XCP = 0x2,
        [SRDescription("EvritroStationDeviceType.EDI.Description")] EDI = 0x4
    }
}
