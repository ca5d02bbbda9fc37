using System;
using System.Data;
using System.Security.Permissions;
using System.Threading;
using ElteLix.Administrator.Security;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 001: permission attributes demanded against the thread's principal, loaded from a privileges table.
    /// </summary>
    public class SecurityTests : IDisposable
    {
        private readonly System.Security.Principal.IPrincipal previous = Thread.CurrentPrincipal;

        public void Dispose()
        {
            Thread.CurrentPrincipal = previous;
        }

        private static Principal LogOn(params object[][] grants)
        {
            var table = new DataTable();
            table.Columns.Add("resource_type_name", typeof(string));
            table.Columns.Add("resource_namespace", typeof(string));
            table.Columns.Add("key_id", typeof(int));
            table.Columns.Add("include_on_wildcard", typeof(ushort));
            table.Columns.Add("privilege", typeof(string));
            foreach (var grant in grants)
                table.Rows.Add(grant[0], grant[1], DBNull.Value, (ushort)0, grant[2]);

            var identity = new Identity("alice", true, false);
            var principal = new Principal(identity) { GetPrivileges = () => table };
            principal.ChangeIdentity(identity);
            Thread.CurrentPrincipal = principal;
            return principal;
        }

        private static void Demand(string referenceType, string privileges)
        {
            new ReferenceTypePermissionAttribute(SecurityAction.Demand) { ReferenceType = referenceType, Privileges = privileges }
                .CreatePermission().Demand();
        }

        [Fact]
        public void ReferenceTypePermission_IsGrantedForALoadedPrivilege_AndRefusedOtherwise()
        {
            LogOn(new object[] { "Context:Queues", "", "Access Context" });

            Demand("Context:Queues", "Access Context");
            var refused = Assert.Throws<PermissionDeniedException>(() => Demand("Context:Devices", "Access Context"));
            Assert.Contains("'Access Context' on Context:Devices", refused.Message);
            Assert.Throws<PermissionDeniedException>(() => Demand("Context:Queues", "Delete"));
        }

        [Fact]
        public void AdminPrivilege_GrantsEveryDemand()
        {
            LogOn(new object[] { "ADMIN", "", "ADMIN" });

            Demand("Context:Devices", "Access Context");
        }

        [Fact]
        public void WildcardGrant_CoversNamedObjectsOfItsType()
        {
            var principal = LogOn(new object[] { "Context:Queues", "*", "Write" });

            Assert.True(principal.HasPermission(new ResourceObject("Context:Queues", "Queue1"), "Write"));
            Assert.False(principal.HasPermission(new ResourceObject("Context:Devices", "Printer1"), "Write"));
        }

        [Fact]
        public void ResourcePermissions_AnyOfThemGrants_UnlessAllAreRequired()
        {
            LogOn(new object[] { "Context:Users", "", "Read" });
            var attribute = new ResourcePermissionsAttribute(SecurityAction.Demand) { ReferenceType = "Context:Users", Privileges = "Read;Write" };

            attribute.CreatePermission().Demand();
            attribute.CreatePermission().Copy().Demand();
            attribute.RequiresAllPrivileges = true;
            Assert.Throws<PermissionDeniedException>(() => attribute.CreatePermission().Demand());
        }

        [Fact]
        public void XmlPermission_GrantsWhenAnySetIsFullyHeld()
        {
            const string xml = "<permissions><permission><resource name=\"\" type=\"Context:User Groups\" privileges=\"Access Context\"/>"
                + "<resource name=\"Evritro Administrator\" type=\"Application Role\" privileges=\"Any Privilege\"/></permission>"
                + "<permission><resource name=\"\" type=\"Context:User Accounts\" privileges=\"Access Context\"/></permission></permissions>";
            var attribute = new XmlPermissionAttribute(SecurityAction.Demand) { Xml = xml };

            LogOn(new object[] { "Context:User Accounts", "", "Access Context" });
            attribute.CreatePermission().Demand();

            LogOn(new object[] { "Context:User Groups", "", "Access Context" });
            Assert.Throws<PermissionDeniedException>(() => attribute.CreatePermission().Demand());
        }

        [Fact]
        public void XmlPermission_IsASubsetOfAnotherWhoseSetHoldsTheSameResources()
        {
            var one = new XmlPrincipalPermission("<permissions><permission><resource name=\"\" type=\"Context:Queues\" privileges=\"Access Context\"/></permission></permissions>");
            var more = new XmlPrincipalPermission("<permissions>\n  <permission>\n    <resource name=\"\" type=\"Context:Queues\" privileges=\"Access Context\"/>\n"
                + "    <resource name=\"\" type=\"Context:Devices\" privileges=\"Access Context\"/>\n  </permission>\n</permissions>");

            Assert.True(one.IsSubsetOf(more));
            Assert.False(more.IsSubsetOf(one));
        }

        [Fact]
        public void TemporaryPrivilege_LastsUntilDisposed()
        {
            var principal = LogOn();
            var queue = new ResourceObject("Context:Queues", "");

            using (principal.TemporaryPrivilege(queue, "Delete"))
                Assert.True(principal.HasTemporaryPermission(queue, "Delete"));

            Assert.False(principal.HasTemporaryPermission(queue, "Delete"));
        }

        [Fact]
        public void CanGrantPrivileges_ComesFromAWildcardGrantOnAnyType_AndEndsWithTheIdentity()
        {
            var table = new DataTable();
            table.Columns.Add("resource_type_name", typeof(string));
            table.Columns.Add("resource_namespace", typeof(string));
            table.Columns.Add("key_id", typeof(int));
            table.Columns.Add("include_on_wildcard", typeof(ushort));
            table.Columns.Add("privilege", typeof(string));
            table.Rows.Add("Context:Queues", "*", DBNull.Value, (ushort)1, "Write");
            table.Rows.Add("Context:Devices", "", DBNull.Value, (ushort)0, "Read");
            var principal = new Principal(new Identity("alice", true, false)) { GetPrivileges = () => table };
            principal.ChangeIdentity(principal.Identity);

            Assert.True(principal.CanGrantPrivileges);

            principal.ChangeIdentity(new Identity("guest", false, false));
            Assert.False(principal.CanGrantPrivileges);
        }

        [Fact]
        public void UnauthenticatedIdentity_LoadsNoPrivileges()
        {
            var principal = new Principal(new Identity("guest", false, false)) { GetPrivileges = () => { throw new InvalidOperationException("must not be read"); } };
            principal.ChangeIdentity(principal.Identity);

            Assert.False(principal.HasPermission(new ResourceObject("ADMIN", ""), "ADMIN"));
            Assert.Equal((long)LicensedFeature.LicenseNotLoaded, principal.LicensedFeatures);
        }
    }
}
