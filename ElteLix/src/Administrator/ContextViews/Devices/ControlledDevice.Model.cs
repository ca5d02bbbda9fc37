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

    /// <summary>Deletes the device's row and the rows that join it to its plug-in, attributes, print groups, release stations and copy lines.</summary>
    public override void Delete(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
    {
      dbClient.ExecuteNonQuery("DELETE FROM mfd_to_plugin WHERE mfd_id = @p0; DELETE FROM JobAttribute_to_station WHERE Station_id = @p0; "
        + "DELETE FROM Group_to_station WHERE Station_id = @p0; DELETE FROM Term_to_station WHERE Station_id = @p0; "
        + "DELETE FROM CopyLineConfiguration WHERE Station_id = @p0; DELETE FROM ControlledDevice WHERE Id = @p0", Id);
    }

    /// <summary>The printer driver of the device's queue; null when none is known.</summary>
    [Browsable(false)]
    public PrinterDrivers.PrinterDriver DeviceDriver { get; set; }

    /// <summary>The id of the device's printer driver as text; null when none is known.</summary>
    [Browsable(false)]
    public string PrinterDriverId
    {
      get { return DeviceDriver == null ? null : DeviceDriver.Id.ToString(); }
    }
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

namespace ElteLix.Administrator.ContextViews.Devices
{
  /// <summary>An item of a device's list (a print group, a release station) that refers back to the device.</summary>
  public interface XtraListBoxItem
  {
    ControlledDevice Device { get; set; }
  }
}

namespace ElteLix.Administrator.ContextViews.Devices
{
  internal static class DeviceTextExtensions
  {
    /// <summary>The text in double quotes, as a message names a thing.</summary>
    public static string Quote(this string value)
    {
      return "\"" + value + "\"";
    }
  }
}

namespace ElteLix.Administrator.ContextViews.Devices
{
  internal static class DeviceListExtensions
  {
    /// <summary>The items as a table: a column for each public property (a nullable one by its underlying type), a row each.</summary>
    public static DataTable ToDataTable<T>(this IEnumerable<T> items)
    {
      var properties = typeof(T).GetProperties();
      var table = new DataTable(typeof(T).Name);
      foreach (var property in properties)
        table.Columns.Add(property.Name, System.Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
      foreach (T item in items)
        table.Rows.Add(properties.Select(property => property.GetValue(item, null) ?? System.DBNull.Value).ToArray());
      return table;
    }
  }
}
