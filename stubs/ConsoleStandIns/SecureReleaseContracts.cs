// Stand-in for the contracts of the release server's web-service plug-ins (another program, not in this repository):
// only the members the system pages call. The console loads no plug-in, so none is connected.
using System.Collections.Generic;

namespace ElteLix.SecureRelease.Contracts
{
    /// <summary>The release server's web service, as the system pages call it.</summary>
    public interface ISecureRelease
    {
        string EvritroReleaseUrl { get; }

        bool TestServerConnectionWithHandshake(string server);

        IEnumerable<ReleasePlugin> GetPlugins();
    }

    public class ReleasePlugin
    {
        public string Name { get; set; }
    }
}
