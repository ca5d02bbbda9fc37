using System;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    /// <summary>
    /// This class is intentionally hidden from the world at large.
    /// It is simply a guide to a number of constants which the 
    /// core uses to refer to print groups of a given type. Since
    /// each one is unique, the notion of a bit field doesnt apply,
    /// but it is important that they are unique and applied in the
    /// correct circumstances.
    /// </summary>
    [Flags]
    public enum PrintGroupFlags
    {
        None = 0,

        /// <summary>
        /// This printgroup is a necessary part of the structure of the SQL database.
        /// </summary>
        System = 0x1,

        /// <summary>
        /// This printgroup is applied if no printgroup is supplied.
        /// </summary>
        DefaultGroup = 0x2,

        /// <summary>
        /// This printgroup is applied is the job is initiated remotely from a web page.
        /// </summary>
        MobilePrint = 0x4
    }
}
