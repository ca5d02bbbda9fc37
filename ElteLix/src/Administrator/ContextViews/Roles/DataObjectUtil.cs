using System;
using System.Data;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>Duplicate check of a role against the stored roles.</summary>
    internal static class DataObjectUtil
    {
        /// <summary>Throws when a stored role row matches the check.</summary>
        public static void DuplicateCheck(Func<DataRow, bool> dbCheck)
        {
            using (PSComDBClient dbClient = new PSComDBClient())
            {
                if (Role.Populate(dbClient).Rows.Cast<DataRow>().Any(dbCheck))
                    throw new DuplicateDataObjectException();
            }
        }
    }
}
