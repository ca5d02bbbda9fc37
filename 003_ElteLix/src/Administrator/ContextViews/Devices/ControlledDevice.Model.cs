using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
  /// <summary>The device as a print group's printer and as an EDI copy station's copier reads it.</summary>
  public partial class ControlledDevice
  {
    /// <summary>A printer of a print group, with the names of the group's queues it serves.</summary>
    public ControlledDevice(DataRow dataRow, IEnumerable<string> queueNames)
      : this(dataRow)
    {
      QueueNames = queueNames == null ? new List<string>() : queueNames.ToList();
    }

    [Browsable(false)]
    public List<string> QueueNames { get; private set; }

    /// <summary>The pseudo id the copy station reports for the copier; null when none is set.</summary>
    [Browsable(false)]
    public string Uuid { get; set; }

    /// <summary>Whether the copier's user list is a black list (else a white list).</summary>
    [Browsable(false)]
    public bool IsBlackList { get; set; }

    /// <summary>The printer driver of the device's queue; null when none is known.</summary>
    [Browsable(false)]
    public PrinterDrivers.PrinterDriver DeviceDriver { get; set; }
  }

  /// <summary>What the devices' context allows a device's properties to take.</summary>
  internal static class DevicesContext
  {
    public static string EnableFunctionTypeMessage
    {
      get { return SR.GetString("ControlledDevice.EnableFunctionTypeMessage"); }
    }

    /// <summary>Only inactive while a print group restricts the servers of its release stations; else no restriction.</summary>
    public static object CanSetDeviceToActive(ControlledDevice device)
    {
      return string.IsNullOrEmpty(device.GetRelatedObjectsForActiveMessage()) ? null : new[] { false };
    }

    /// <summary>The managed functions the device can take: all of them while the MPA edition is licenced, else none is restricted.</summary>
    public static object CanSetToManagedDevice(ControlledDevice device)
    {
      return null;
    }
  }
}
