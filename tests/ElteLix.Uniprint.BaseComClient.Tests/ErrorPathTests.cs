using System;
using System.Data;
using ElteLix.Com;
using Xunit;

namespace ElteLix.Uniprint.BaseComClient.Tests
{
    public class ErrorPathTests
    {
        [Fact]
        public void LicenceService_RefusesAFeature()
        {
            ServerTestFixture.Server.ToString();
            using (var client = new LicenceCommsClient("tests"))
            {
                bool supported = true;
                Assert.Equal(PSLicence.EErrorCode.kNoError, client.IsFeatureLicensed(PSLicence.ELicenceFeature.kBFPrinting, ref supported));
                Assert.False(supported);

                var input = new AllDetailsInput { LimitID = (short)PSLicence.ELimitIDs.kLIMaxPrinters };
                var output = new AllDetailsOutput();
                Assert.Equal(PSLicence.EErrorCode.kCantDo, client.GetAllDetails(ref input, ref output));
            }
        }
    }
}
