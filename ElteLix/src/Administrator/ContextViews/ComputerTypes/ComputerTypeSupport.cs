/*
 * Names that computer types use beside the class: the relation under which user-group permissions are stored
 * with a temporary list, the readable resource keys, and the refresh of the user-group list after a create.
 */
using System.Linq;
using ElteLix.Administrator.ContextViews.Groups;

namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    public enum RelationshipTypes
    {
        GroupUser = 1,
    }

    internal static class ValidationStrings
    {
        public const string ObjectNoLongerExist = "ValidationStrings.ObjectNoLongerExist: {0}";
    }

    internal static class SRUniprint
    {
        public const string ComputerTypeCreate = "ComputerTypeCreate";
    }

    internal static class UserListGroupDataView
    {
        /// <summary>Reloads the user groups, whose permissions a new computer type has changed.</summary>
        public static void AddPermissions()
        {
            BindingListCache.Cache.RefreshList(typeof(Group), true, null);
        }
    }

    public partial class ComputerType
    {
        public enum ApplePrintEnum
        {
            None,
            IP,
        }

        /// <summary>The computer types, from the data object cache.</summary>
        public static System.ComponentModel.IBindingList ComputerTypes
        {
            get { return BindingListCache.Cache.Populate(typeof(ComputerType)); }
        }

        public static ComputerType ComputerTypeByID(int id)
        {
            return ComputerTypes.Cast<ComputerType>().FirstOrDefault(t => t.Id == id);
        }

        /// <summary>The type of that name, else null.</summary>
        public static ComputerType ComputerTypeByNameQuiet(string name)
        {
            return ComputerTypes.Cast<ComputerType>().FirstOrDefault(t => t.Name == name);
        }

        /// <summary>The type a new placeholder computer gets: the first type of the displayed branch.</summary>
        public static ComputerType ComputerGeneric
        {
            get { return ComputerTypes.Cast<ComputerType>().FirstOrDefault(t => Branches.Branch.DisplayingBranch(t.Branch)); }
        }

        /// <summary>How Apple clients print to computers of this type (IP types cannot be deleted).</summary>
        [System.ComponentModel.Browsable(false)]
        public ApplePrintEnum ApplePrint { get; set; }

        /// <summary>Whether the type can be offered as an alternative of this one: any other type.</summary>
        public bool CanAutoSelect(ComputerType computerType)
        {
            return computerType != null && computerType.Id != this.Id;
        }
    }
}
