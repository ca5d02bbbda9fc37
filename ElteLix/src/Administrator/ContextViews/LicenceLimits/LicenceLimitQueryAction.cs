using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    /// <summary>
    /// The query the licence-limit list hands to the database client: the usage of every limit
    /// (no id) or of one limit; the client keeps it as its current query while it reads.
    /// </summary>
    internal class LicenceLimitQueryAction
    {
        public LicenceLimitQueryAction(PSLicence.ELimitIDs? limitId)
        {
            this.LimitId = limitId;
        }

        public PSLicence.ELimitIDs? LimitId { get; private set; }

        /// <summary>What is refreshed from the usages the query read.</summary>
        public ILimitAction ILimitAction { get; set; }
    }

    internal interface ILimitAction
    {
        void Refresh(LicenceLimit.ResourceUsageManager usageManager);
    }
}
