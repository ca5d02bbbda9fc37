/*
 * Bit flags for the operations a station offers; only the first five carry localized descriptions,
 * and the rest add masks and further operations up to 0x4000.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [Flags]
    public enum EvritroStationOperationTypes
    {
        [SRDescription("EvritroStationOperationTypes.Print.Description")]
        Print = 0x01,

        [SRDescription("EvritroStationOperationTypes.Copy.Description")]
        Copy = 0x02,

        [SRDescription("EvritroStationOperationTypes.Reservation.Description")]
        Reservation = 0x04,

        [SRDescription("EvritroStationOperationTypes.Account.Description")]
        Account = 0x08,

        [SRDescription("EvritroStationOperationTypes.AddValue.Description")]
        AddValue = 0x10,
        None = 0x0,
        Signup = 0x20,
        PPMT = 0x40,
        /// <summary>
        /// Bit 0x80 is not assigned; PCManaged jumps from PPMT at 0x40 to 0x100.
        /// </summary>
        PCManaged = 0x100,
        EDIMask = 0x200,
        EXMask = 0x400,

        // The print migration assistant's station operations.
        ALT = 0x800,
        /// <summary>
        /// PRINTRELEASE is an alias for Print (0x01), so it sets no separate bit.
        /// </summary>
        PRINTRELEASE = Print,
        DEVELOPMENT = 0x1000,
        SWITCHPRINTING = 0x2000,
        AUDIT = 0x4000
    }
}
