using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContentPages
{
    /// <summary>
    /// What the content pages are made from: the support content data file and the privileges of the administrator
    /// logged on.
    /// </summary>
    internal class Controller
    {
        private static readonly Controller current = new Controller();

        public static Controller Current
        {
            get { return current; }
        }

        /// <summary>The support content data file (an XML data set), beside the console's assembly.</summary>
        public string SupportContentDataFile
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SupportContent.xml"); }
        }

        /// <summary>The administrator's privileges, each as a resource object named by the privilege.</summary>
        public IEnumerable<ResourceObject> AdministratorPrivilege
        {
            get
            {
                Principal principal = Security.Security.Principal;
                DataTable privileges = principal == null || principal.GetPrivileges == null ? null : principal.GetPrivileges();
                if (privileges == null)
                    return Enumerable.Empty<ResourceObject>();
                return privileges.AsEnumerable()
                    .Select(row => new ResourceObject(row.Field<string>("resource_type_name"), row.Field<string>("privilege")))
                    .ToList();
            }
        }
    }
}
