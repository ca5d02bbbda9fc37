/*
 * Plain settable record for one resource privilege: a reference type, a name, an optional id and
 * ownership level, and an array of privilege strings.
 */
namespace ElteLix.Administrator.Security
{
    public sealed class ResourcePrivilege
    {
        #region Constructors

        public ResourcePrivilege()
        {

        }

        #endregion

        #region Properties

        public string ReferenceType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null here and in RequiredOwnershipLevel means no value was set.
        /// </summary>
        public int? Id { get; set; }

        public int? RequiredOwnershipLevel { get; set; }

        public string[] Privileges { get; set; }

        #endregion
    }
}
