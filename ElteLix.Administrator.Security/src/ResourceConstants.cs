namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Represents the commonly used resource constants
    /// </summary>
    public sealed class ResourceConstants
    {
        /// <summary>
        /// Gets the management zone privilege indicator.
        /// </summary>
        public const string ManagementZone = "Privileges:Management Zone";
    }
}
