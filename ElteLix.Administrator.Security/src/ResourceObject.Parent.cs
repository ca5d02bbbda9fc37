namespace ElteLix.Administrator.Security
{
    /// <summary>A resource as the basic role privilege view makes it: name first, with a display name and a parent.</summary>
    public partial class ResourceObject
    {
        private string displayName;

        public ResourceObject(string name, string referenceType, string displayName)
            : this(referenceType, name)
        {
            this.displayName = string.IsNullOrEmpty(displayName) ? null : displayName;
        }

        /// <summary>The name of the resource this one lies in (a management zone's parent zone).</summary>
        public string ParentName { get; set; }
    }
}
