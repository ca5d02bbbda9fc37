using System;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    /// <summary>The rights the administrator holds on a print job, print group or device, as flags.</summary>
    [Flags]
    public enum Permissions
    {
        None = 0,
        View = 1,
        Edit = 2,
        Delete = 4
    }

    /// <summary>Reads an object's rights from the privileges the administrator holds on it.</summary>
    internal static class PermissionsExtensions
    {
        public static Permissions Rights(this DataObject dataObject)
        {
            return (dataObject.HasPermission("Read") ? Permissions.View : Permissions.None)
                | (dataObject.HasPermission("Edit") ? Permissions.Edit : Permissions.None)
                | (dataObject.HasPermission("Delete") ? Permissions.Delete : Permissions.None);
        }
    }
}

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Uniprint.BaseComClient;

    internal static class PrintGroupJobs
    {
        /// <summary>The queued and printed jobs of the print group, by id.</summary>
        public static IEnumerable<PrintJob> Jobs(this PrintGroup printGroup)
        {
            using (PSComDBClient dbClient = new PSComDBClient())
                return dbClient.GetPrintJobs(null).Rows.Cast<DataRow>().Concat(dbClient.GetPrintedJobs(null).Rows.Cast<DataRow>())
                    .Where(row => Convert.ToString(row["PrintGroup"]) == printGroup.Name)
                    .Select(row => new PrintJob { Id = Convert.ToInt32(row["Id"]) }).ToList();
        }
    }
}
