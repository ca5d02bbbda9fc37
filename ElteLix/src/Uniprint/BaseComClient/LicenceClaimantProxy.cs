namespace Evritro.Shared.Library.Service.Licensing
{
    using System;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// Asks the licence service whether a feature is licensed: the feature's bit in the available component flags.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class LicenceClaimantProxy
    {
        private readonly LicenceCommsClient client;

        public LicenceClaimantProxy(LicenceCommsClient client)
        {
            this.client = client;
        }

        public bool IsFeatureSupported(LicenceCommsClient licenceClient, string featureName)
        {
            long feature = (long)(PSLicence.ELicenceFeature)Enum.Parse(typeof(PSLicence.ELicenceFeature), featureName);
            AllDetailsInput input = new AllDetailsInput();
            input.LimitID = (short)PSLicence.ELimitIDs.kLIAvailableComponentFlags;
            AllDetailsOutput output = new AllDetailsOutput();
            if ((licenceClient ?? client).GetAllDetails(ref input, ref output) != PSLicence.EErrorCode.kNoError)
                return false;
            return feature != 0 && (output.CurrValue & feature) == feature;
        }
    }
}
