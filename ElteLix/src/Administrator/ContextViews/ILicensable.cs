using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Used to communicate that entity can be limited by each 
    /// of the int licensing limits.
    /// </summary>
    internal interface ILicensable
    {
        IEnumerable<int> LimitIDs();
    }
}
