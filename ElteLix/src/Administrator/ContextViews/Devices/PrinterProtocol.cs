/*
 * TCP print protocols for a controlled device, RAW or LPR; None is zero, has an empty description
 * and is hidden from browsing.
 */
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    public enum PrinterProtocol
    {
        [Description(""), Browsable(false)]
        None = 0,

        [SRDescription("ControlledDevice.TCPRAW.Description")]
        RAW = 1,

        [SRDescription("ControlledDevice.TCPLPR.Description")]
        LPR = 2
    }
}
