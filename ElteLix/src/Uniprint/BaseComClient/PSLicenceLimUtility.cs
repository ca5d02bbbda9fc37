namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The licence limits' details as the licence service last gave them (Update).
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public static class PSLicenceLimUtility
    {
        private static readonly Dictionary<PSLicence.ELimitIDs, AllDetailsOutput> limits = new Dictionary<PSLicence.ELimitIDs, AllDetailsOutput>();

        /// <summary>The limits the service answered for, by id.</summary>
        public static IDictionary<PSLicence.ELimitIDs, AllDetailsOutput> Limits
        {
            get { return limits; }
        }

        /// <summary>
        /// Asks the licence service of the connection string's server for the details of every limit.
        /// </summary>
        public static void Update(string connectionString)
        {
            lock (limits)
            {
                limits.Clear();
                using (LicenceCommsClient client = PSLicence.CreateClient(connectionString))
                {
                    foreach (PSLicence.ELimitIDs id in Enum.GetValues(typeof(PSLicence.ELimitIDs)))
                    {
                        if (id <= PSLicence.ELimitIDs.AnyLimit || limits.ContainsKey(id))
                            continue;
                        AllDetailsOutput details = PSLicence.GetDetails(client, id);
                        if (details != null)
                            limits[id] = details;
                    }
                }
            }
        }
    }
}
