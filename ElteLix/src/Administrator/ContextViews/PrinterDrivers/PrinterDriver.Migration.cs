using System;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.PrinterDrivers
{
    public partial class PrinterDriver
    {
        /// <summary>The printer driver of the name (as the print migration assistant's grid sets it), else none.</summary>
        public static implicit operator PrinterDriver(string name)
        {
            return string.IsNullOrEmpty(name) ? null
                : BindingListCache.Cache.Populate<PrinterDriver>().FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
