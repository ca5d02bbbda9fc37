/*
 * Licence state codes from Normal at 0 to NoExpiryDate at 6; the trailing comments give display
 * text for the first four only.
 */
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    public enum LicenceStatus
    {
        Normal = 0, // "Normal"
        EarlyWarning = 1, // "Early Warning"
        CriticalWarning = 2, // "Critical Warning"
        Expired = 3, // "Expired"
        Exceeded = 4,
        Invalid = 5,
        NoExpiryDate = 6
    }
}
