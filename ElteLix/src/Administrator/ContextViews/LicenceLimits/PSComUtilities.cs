using System;
using System.Globalization;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    /// <summary>
    /// Reads the licence's expiry dates (yyyyMMdd, as the licence service gives them; 99991231 never expires):
    /// expired once the day has passed, a critical warning in its last week, an early warning in its last month.
    /// </summary>
    internal static class PSComUtilities
    {
        private const string DateFormat = "yyyyMMdd";
        private const string NoExpiry = "99991231";
        private const int CriticalWarningDays = 7;
        private const int EarlyWarningDays = 30;

        public static LicenceStatus GetExpiryStatus(string expiryDate)
        {
            if (expiryDate == NoExpiry)
                return LicenceStatus.NoExpiryDate;
            DateTime date;
            if (!TryParse(expiryDate, out date))
                return LicenceStatus.Invalid;
            double daysLeft = (date - DateTime.Today).TotalDays;
            if (daysLeft < 0)
                return LicenceStatus.Expired;
            if (daysLeft <= CriticalWarningDays)
                return LicenceStatus.CriticalWarning;
            if (daysLeft <= EarlyWarningDays)
                return LicenceStatus.EarlyWarning;
            return LicenceStatus.Normal;
        }

        public static bool IsLicenceExpired(string expiryDate)
        {
            return GetExpiryStatus(expiryDate) == LicenceStatus.Expired;
        }

        /// <summary>The date as the user's culture writes it; the text itself when it is no date.</summary>
        public static string DateString(string expiryDate)
        {
            DateTime date;
            return TryParse(expiryDate, out date) ? date.ToString("d", CultureInfo.CurrentCulture) : expiryDate;
        }

        private static bool TryParse(string expiryDate, out DateTime date)
        {
            return DateTime.TryParseExact(expiryDate, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
