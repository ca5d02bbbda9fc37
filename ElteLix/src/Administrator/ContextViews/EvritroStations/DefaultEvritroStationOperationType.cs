/*
 * The default operation a station starts in, with UserSelect as zero; the other values match
 * EvritroStationOperationTypes bits and reuse its description keys.
 */
using System.ComponentModel;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public enum DefaultEvritroStationOperationType
    {
        [SRDescription("DefaultEvritroStationOperationTypes.UserSelect.Description")]
        UserSelect = 0,
        [SRDescription("EvritroStationOperationTypes.Print.Description")]
        Print = 1,
        [SRDescription("EvritroStationOperationTypes.Reservation.Description")]
        Reservation = 4,
        [SRDescription("EvritroStationOperationTypes.Account.Description")]
        Account = 8,
        /// <summary>
        /// PPMT has no localized description.
        /// </summary>
        PPMT = 0x40
    }
}
