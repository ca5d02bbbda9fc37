using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using Queue = ElteLix.Administrator.ContextViews.Queues.Queue;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The print system's rows as the overview's checks read them (devices, queues, device extension rows).</summary>
    internal static class Office
    {
        public static OverviewDataContext DataContext
        {
            get { return new OverviewDataContext(); }
        }
    }

    internal class OverviewDataContext
    {
        public IEnumerable<ControlledDevice> devices
        {
            get { return DataCache<ControlledDevice>.Instance; }
        }

        public IEnumerable<Queue> queues
        {
            get { return DataCache<Queue>.Instance; }
        }

        public IEnumerable<DeviceExtInfo> device_ext_info
        {
            get { return devices.Select(d => d.device_ext_info).Where(info => info != null); }
        }
    }

    /// <summary>A device's extension row: the value the device shows (its security message) and its change state.</summary>
    public class DeviceExtInfo
    {
        public int device_id { get; set; }
        public string value { get; set; }
        public bool IsInserted { get; set; }
        public bool IsModified { get; set; }
    }

    /// <summary>A data object of the overview's refresh that is dropped from the cache when the diagram is built again.</summary>
    public abstract class OldSyncDataObject : DataObject
    {
        public void Delete()
        {
            var list = BindingListCache.Cache.ListHolding(this);
            if (list != null)
                list.Remove(this);
        }
    }

    /// <summary>The top of the overview's tree of queues.</summary>
    internal static partial class Overview
    {
        public static readonly object topLevelFolder = new object();
    }
}

namespace ElteLix.SharedObjects.Search
{
    using ElteLix.Administrator.ContextViews;

    /// <summary>The rows a refresh query names, to be read again.</summary>
    public class QueryRange
    {
        public string Range { get; set; }

        public bool IsInvalid
        {
            get { return string.IsNullOrEmpty(Range); }
        }
    }

    /// <summary>Reads data objects again after the rows of a query changed.</summary>
    public static class QueryHelper
    {
        public static QueryRange UpdateQuery(string query)
        {
            return new QueryRange { Range = query };
        }

        /// <summary>Loads the objects of the type again and hands each to the folder selector.</summary>
        public static void Query<T>(string range, System.Func<T, object> folderOf) where T : DataObject
        {
            foreach (T item in BindingListCache.Cache.RepopulateList(typeof(T)).Cast<T>().ToList())
                folderOf(item);
        }
    }
}
