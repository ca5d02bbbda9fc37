using System.Linq;
using ElteLix.Administrator.ContextViews.PrintGroups;

namespace ElteLix.Administrator.ContextViews.Devices
{
  /// <summary>The device as the output-management overview reads it.</summary>
  public partial class ControlledDevice
  {
    /// <summary>The device's first print group.</summary>
    [System.ComponentModel.Browsable(false)]
    public PrintGroup PrintGroup { get { return PrintGroups == null ? null : PrintGroups.OfType<PrintGroup>().FirstOrDefault(); } }
  }
}
