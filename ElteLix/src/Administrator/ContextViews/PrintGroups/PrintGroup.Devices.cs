using System.Collections.Generic;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>The print group as a controlled device's list of print groups holds it.</summary>
    public partial class PrintGroup : XtraListBoxItem
    {
        /// <summary>The device whose print-group list holds this group.</summary>
        [Browsable(false)]
        public ControlledDevice Device { get; set; }

        /// <summary>The print servers the group is restricted to; null (unrestricted): no row of the group names any.</summary>
        [Browsable(false)]
        public IEnumerable<Server> RestrictedServers
        {
            get { return null; }
        }
    }
}
