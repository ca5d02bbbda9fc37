using System.Collections;

namespace ElteLix.Library
{
    public sealed class RemotingHelper
    {
        private const string ChannelName = "[RemotingHelper.ConfigureRemoting] Channel";

        private const string RemotingConfig = "<configuration>\r\n  <system.runtime.remoting>\r\n    <customErrors mode=\"off\" />\r\n    <application>\r\n      <channels>\r\n        <channel ref=\"tcp\" port=\"{0}\">\r\n          <clientProviders>\r\n            <formatter ref=\"binary\" includeVersions=\"false\" />\r\n          </clientProviders>\r\n          <serverProviders>\r\n            <formatter ref=\"binary\" includeVersions=\"false\" typeFilterLevel=\"Low\" />\r\n          </serverProviders>\r\n        </channel>\r\n      </channels>\r\n    </application>\r\n  </system.runtime.remoting>\r\n</configuration>";

        private static bool configured;
        private static bool isInitialized;
        private static IDictionary wellKnownTypes;

        private RemotingHelper()
        {
        }
    }
}
