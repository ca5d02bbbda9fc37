// Stand-in for the Windows cluster COM library (MSClusterLib, msclus.dll), with only the members that
// ElteLix.Updater.Core.Service calls. It models a machine that belongs to no cluster: OpenCluster finds none.
namespace MSClusterLib
{
    using System.Collections.Generic;

    public class ClusApplication
    {
        /// <summary>Opens the named cluster ("" = the local machine's); this machine is in no cluster, so there is none.</summary>
        public Cluster OpenCluster(string clusterName)
        {
            return null;
        }
    }

    public class Cluster
    {
        public List<ClusResGroup> ResourceGroups { get; } = new List<ClusResGroup>();
    }

    public class ClusResGroup
    {
        public List<ClusResource> Resources { get; } = new List<ClusResource>();
    }

    public class ClusResource
    {
        public string Name { get; set; }
        public ClusResType Type { get; set; }
        public Dictionary<string, ClusProperty> PrivateProperties { get; } = new Dictionary<string, ClusProperty>();
        public int State { get; private set; }

        /// <summary>Brings the resource online (state 2); the timeout is in seconds.</summary>
        public void Online(int timeout) { State = 2; }

        /// <summary>Takes the resource offline (state 3); the timeout is in seconds.</summary>
        public void Offline(int timeout) { State = 3; }
    }

    public class ClusResType
    {
        public string Name { get; set; }
    }

    public class ClusProperty
    {
        public object Value { get; set; }
    }
}
