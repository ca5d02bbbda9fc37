using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.AccessTimes;

namespace ElteLix.Administrator.ContextViews.Banks
{
    public partial class Bank
    {
        /// <summary>The bank's access times, as a station's access-time list filters them.</summary>
        [Browsable(false)]
        public BankAccessTimes AccessTimes { get { return new BankAccessTimes(); } }
    }

    /// <summary>The access times a bank disables.</summary>
    public class BankAccessTimes
    {
        /// <summary>None: no column or table of the bank names disabled access times.</summary>
        public IEnumerable<AccessTime> Disabled { get { return Enumerable.Empty<AccessTime>(); } }
    }
}
