using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>The print group as the output-management overview reads it.</summary>
    public partial class PrintGroup
    {
        [System.ComponentModel.Browsable(false)] public List<Queue> Queues { get { return (RelatedQueues ?? new List<IListBoxItem>()).OfType<Queue>().ToList(); } }
        [System.ComponentModel.Browsable(false)] public List<IListBoxItem> Printers { get { return RelatedPrinters ?? new List<IListBoxItem>(); } }
        [System.ComponentModel.Browsable(false)] public int EvritroStationSelection { get { return DataRow == null ? 0 : PrintJobs.DataRowUtility.GetValue(DataRow, "EvritroStationSelection", 0); } }
        [System.ComponentModel.Browsable(false)] public bool ContainsPrintStations { get { return Printers.Count > 0; } }
        /// <summary>Whether the administrator may edit the print group (the device assistant offers only those).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool EditedType { get { return HasPermission("Edit"); } }
        [System.ComponentModel.Browsable(false)] public string ConnectionHost { get { return Queues.Select(q => q.PrintServerName).FirstOrDefault(name => !string.IsNullOrEmpty(name)) ?? string.Empty; } }
    }
}
