namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    /// <summary>The texts of the licence-limit warnings.</summary>
    internal static class LicenceLimitsManager
    {
        /// <summary>The early warning that the licence expires; {0} is the expiry date.</summary>
        public const string ExpiryWarningMessage = "Licence expires on {0}.";
    }
}
