/*
 * The user view's restriction to the roles the administrator may manage: the roles on which the
 * administrator holds the privileges, the condition on a user's role that the counts and the column
 * filters apply to the listed users, and the administrator role that is never offered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using DevExpress.XtraGrid.Columns;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Users
{
    public partial class UserDataView
    {
        /// <summary>The listed users whose row meets the condition (all of them for none).</summary>
        private List<DataObject> UsersWhere(string condition)
        {
            List<User> users = ((System.Collections.IEnumerable)this.Grid.List ?? new DataObject[0]).OfType<User>().Where(u => u.DataRow != null).ToList();
            if (string.IsNullOrEmpty(condition) || users.Count == 0)
                return users.Cast<DataObject>().ToList();
            HashSet<DataRow> rows = new HashSet<DataRow>(users[0].DataRow.Table.Select(condition));
            return users.Where(u => rows.Contains(u.DataRow)).Cast<DataObject>().ToList();
        }

        /// <summary>How many listed users meet the condition.</summary>
        private int TotalRecordCount(string condition)
        {
            return this.UsersWhere(condition).Count;
        }

        /// <summary>The values of the column among the listed users that meet the condition.</summary>
        private object[] FilterItems(GridColumn column, int limit, string condition)
        {
            return this.DataObjectEqualsFilterItems(column, this.UsersWhere(condition), limit);
        }

        private static class ResourceLibrary
        {
            /// <summary>The resources on which the administrator also holds the action's privilege.</summary>
            public static List<ResourceObject> GetChildResourceObjects(List<ResourceObject> resources, Action action)
            {
                return resources.Where(r => Thread.CurrentPrincipal.HasPrivilege(r.ReferenceType, r, action.ToString())).ToList();
            }
        }

        private static class DataLibrary
        {
            public static readonly LoggedOnAdministrator CurrentAdministrator = new LoggedOnAdministrator();

            /// <summary>Whether a report server renders the batch load's price list; there is none, so the load tool runs.</summary>
            public static bool SupportsNewReports()
            {
                return false;
            }

            /// <summary>The database the console reads, as the load tool is told about it.</summary>
            public static InputData CurrentInputData
            {
                get
                {
                    using (PSComDBClient dbClient = Administrator.DB.GetClient())
                        return new InputData(dbClient.InputDataArg);
                }
            }
        }

        private class InputData
        {
            private readonly PSComDBInputData data;

            public InputData(PSComDBInputData data)
            {
                this.data = data;
            }

            /// <summary>The load tool's arguments naming the database server (and its named pipe where one is used).</summary>
            public string GetCommandLineParameters()
            {
                return string.Format(" -S \"{0}\"", this.data.Server) + (this.data.UseNamedPipes ? string.Format(" -P \"{0}\"", this.data.NamedPipe) : string.Empty);
            }
        }

        /// <summary>The report names the console asks the report server for.</summary>
        private static class DevExpressReportNames
        {
            public const string UserLoadPrices = "UserLoadPrices";
        }

        private class BasicReportProperties
        {
            public BasicReportProperties()
            {
                this.Parameters = new Dictionary<string, string>();
            }

            public bool IncludeRawData { get; set; }

            public Dictionary<string, string> Parameters { get; private set; }
        }

        private class DevExpressReport
        {
            public Dictionary<string, string> ParameterValues { get; set; }

            public void ShowPreview()
            {
            }
        }

        /// <summary>Reports come from a report server, which this console has none of: asking for one fails.</summary>
        private static class ReportUtilities
        {
            public static string CreateLocalizedReportParameterValue(string key)
            {
                return key;
            }

            public static DevExpressReport GetDevExpressReport(string name, List<DevExpress.XtraTab.XtraTabPage> customViews, BasicReportProperties properties)
            {
                throw new InvalidOperationException("No report server renders " + name + ".");
            }
        }

        private class LoggedOnAdministrator
        {
            /// <summary>The objects of the type on which the administrator holds any of the actions' privileges, each as its resource.</summary>
            public List<ResourceObject> GetAllowedResources<T>(Action actions) where T : DataObject
            {
                Action[] each = Enum.GetValues(typeof(Action)).Cast<Action>().Where(a => (actions & a) == a).ToArray();
                return BindingListCache.Cache.Populate<T>().Where(o => each.Any(a => o.HasPermission(a.ToString())))
                    .Select(o => { ResourceObject resource = o.GetResourceObject(); resource.Item = o; return resource; }).ToList();
            }
        }

        private static class RoleLibrary
        {
            /// <summary>The console's administrator role (an empty role where there is none).</summary>
            public static Role AdministratorRole
            {
                get { return BindingListCache.Cache.Populate<Role>().FirstOrDefault(r => r.Name == ElteLix.Administrator.Common.Constants.ADMINISTRATOR) ?? new Role(); }
            }
        }

        private static class SqlUtils
        {
            /// <summary>The condition that the column holds one of the values (none for no value).</summary>
            public static string BuildIntegerConditionString(string table, string column, string description, IEnumerable<int> values)
            {
                return column + " IN (" + string.Join(",", values.DefaultIfEmpty(-1)) + ")";
            }
        }
    }
}
