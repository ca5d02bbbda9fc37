using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;

namespace ElteLix.Administrator.ContextViews.Queues
{
    /// <summary>The queue as the output-management overview reads it: its row's fields by their column names.</summary>
    public partial class Queue
    {
        [Browsable(false)] public string PrintServerName { get { return DBPrintServerName; } }
        [Browsable(false)] public string QueueKey { get { return Key; } }
        [Browsable(false)] public int id { get { return Id; } }
        [Browsable(false)] public int printer { get { return RowValue("printer", 0); } }
        [Browsable(false)] public int printing_style { get { return RowValue("printing_style", 0); } }
        [Browsable(false)] public string job_control_jdf { get { return RowValue<string>("job_control_jdf", null); } }
        [Browsable(false)] public bool other_pdl { get { return RowValue("other_pdl", false); } }
        [Browsable(false)] public bool Hidden { get; set; }
        [Browsable(false)] public string PrepressInterface { get { return RowValue<string>("prepress_interface", null); } }
        [Browsable(false)] public bool IsInserted { get { return IsNew; } }
        [Browsable(false)] public bool IsModified { get { return IsDirty && !IsNew; } }
        /// <summary>The print group the overview files the queue under.</summary>
        [Browsable(false)] public PrintGroups.PrintGroup Parent { get { return PrintGroup; } }

        /// <summary>The driver that converts the queue's jobs for its printer: its file's name without extension.</summary>
        [Browsable(false)]
        public FormatConvertDriver FormatConvert
        {
            get { return Driver == null || Driver.DriverFile == null ? null : new FormatConvertDriver { driver_name = System.IO.Path.GetFileNameWithoutExtension(Driver.DriverFile) }; }
        }

        public class FormatConvertDriver
        {
            public string driver_name { get; set; }
        }

        IEnumerable<ControlledDevice> Devices { get { return (RelatedPrinters ?? new List<UITypeEditors.IListBoxItem>()).OfType<ControlledDevice>(); } }

        /// <summary>The release stations of the queue's printers.</summary>
        [Browsable(false)]
        public List<ReleaseStation> ReleaseStations
        {
            get { return Devices.SelectMany(d => (d.ReleaseStations ?? new List<UITypeEditors.IListBoxItem>()).OfType<ReleaseStation>()).Distinct().ToList(); }
        }

        [Browsable(false)] public IEnumerable<EvritroStation> AttachedCopyStations { get { return Devices.Where(d => d.CopyStation != null).Select(d => (EvritroStation)d.CopyStation); } }
        [Browsable(false)] public IEnumerable<EvritroStation> AttachedPrinters { get { return StationsOf(Devices.Where(d => d.IsPrinter && !d.IsCopier)); } }
        [Browsable(false)] public IEnumerable<EvritroStation> AttachedCopiers { get { return StationsOf(Devices.Where(d => d.IsCopier)); } }

        /// <summary>The station that last released a job of the queue (its row's last_release_station).</summary>
        [Browsable(false)]
        public EvritroStation LastReleaseEvritroStation
        {
            get
            {
                int id = RowValue("last_release_station", 0);
                return id == 0 ? null : Cache.Populate(typeof(ReleaseStation)).OfType<ReleaseStation>().Where(r => r.Id == id).Select(r => r.Station).FirstOrDefault();
            }
        }

        /// <summary>Limits the overview's query to this queue's jobs.</summary>
        public void UpdateQuerySettings(OutputManagementOverview.QuerySetting querySetting)
        {
            querySetting.WhereFilter = "queue_id = " + Id;
        }

        static IEnumerable<EvritroStation> StationsOf(IEnumerable<ControlledDevice> devices)
        {
            return devices.SelectMany(d => (d.ReleaseStations ?? new List<UITypeEditors.IListBoxItem>()).OfType<ReleaseStation>()).Select(r => r.Station).Where(s => s != null);
        }

        T RowValue<T>(string column, T defaultValue)
        {
            return DataRow == null ? defaultValue : PrintJobs.DataRowUtility.GetValue(DataRow, column, defaultValue);
        }
    }
}
