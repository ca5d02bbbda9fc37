using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    /// <summary>
    /// Reads an expiry-date limit (yyyyMMdd) of the licence from the licence service of the server the console uses;
    /// empty when the service does not give it.
    /// </summary>
    internal static class SupportLimitedToServer
    {
        public static string GetExpiryDateValue(PSLicence.ELimitIDs id, PSComDBClient dbClient)
        {
            using (LicenceCommsClient client = new LicenceCommsClient())
            {
                AllDetailsInput input = new AllDetailsInput { LimitID = (short)id };
                AllDetailsOutput output = new AllDetailsOutput();
                return client.GetAllDetails(ref input, ref output) == PSLicence.EErrorCode.kNoError ? output.CurrValue.ToString() : string.Empty;
            }
        }
    }
}
