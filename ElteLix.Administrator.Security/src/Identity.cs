using System.Security.Principal;

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// The identity of the logged on user; Integrated is set for a Windows (integrated) log on.
    /// </summary>
    public sealed class Identity : IIdentity
    {
        public Identity(string name, bool isAuthenticated, bool integrated)
        {
            this.Name = name;
            this.IsAuthenticated = isAuthenticated;
            this.Integrated = integrated;
        }

        public string Name { get; private set; }

        public bool IsAuthenticated { get; private set; }

        public bool Integrated { get; private set; }

        public string AuthenticationType
        {
            get { return this.Integrated ? "Windows" : "Database"; }
        }
    }
}
