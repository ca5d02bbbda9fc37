namespace ElteLix.Administrator.Security
{
    /// <summary>How far a privilege reaches: the object itself, its management zone, or the whole server.</summary>
    public static class Policy
    {
        public enum PrivilegePermissionScope
        {
            Object,
            Zone,
            Server
        }
    }

    /// <summary>
    /// The permission as the role editors list it: the privilege it names, the text of its context, whether it was
    /// declared on the class itself (not inherited), and how far it reaches.
    /// </summary>
    public sealed partial class ReferenceTypePermissionAttribute
    {
        private string contextDescription;

        /// <summary>The privilege the permission names (the first of Privileges).</summary>
        public string PermissionName
        {
            get { return (this.Privileges ?? string.Empty).Split(';')[0]; }
        }

        /// <summary>The context's name: the reference type without its "Context:" prefix, unless set.</summary>
        public string ContextDescription
        {
            get
            {
                string referenceType = this.ReferenceType ?? string.Empty;
                return this.contextDescription ?? (referenceType.StartsWith("Context:") ? referenceType.Substring("Context:".Length) : referenceType);
            }
            set { this.contextDescription = value; }
        }

        public bool InstanceClassOnly { get; set; }

        public Policy.PrivilegePermissionScope ScopeShift { get; set; }
    }
}
