/*
 * Distinguishes an EvritroControlled device from a Windows printer object; numbering starts at 1,
 * so a zero value matches neither member.
 */
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    public enum DeviceControlType
    {
        [SRDescription("DeviceType.EvritroControlled.Description")]
        EvritroControlled = 1,
        
        [SRDescription("DeviceType.WindowsPrinterObject.Description")]
        WindowsPrinterObject = 2,
    }
}
