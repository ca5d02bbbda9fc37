/*
 * Holds a signed-in user's roles, licensed features and per-resource privilege grants, and answers
 * permission checks against them. ChangeIdentity and Refresh load everything through the
 * caller-supplied GetRoles, GetPrivileges and GetLicensedFeatures delegates into in-memory sets
 * keyed by resource type, so those delegates must be assigned before Refresh for anything to load.
 * Grant and revoke calls then edit these in-memory sets. A separate temporary set exists, and
 * Refresh empties it. Permission checks collect privileges from entries whose string form equals
 * the resource's or that IsWildCard accepts, add the privileges held on the ADMIN type, and treat
 * an ADMIN privilege as granting everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Data;
using ElteLix.ERP.Framework.Data;

namespace ElteLix.Administrator.Security
{
    public sealed class Principal : System.Security.Principal.IPrincipal
    {
        public const int PatternBasedResourcePrivilege = -9999;

        /// <summary>
        /// Always holds an Identity instance, because ChangeIdentity rejects any other IIdentity.
        /// </summary>
        private IIdentity identity;
        /// <summary>
        /// Null until LoadRoles first runs; IsInRole checks for that.
        /// </summary>
        private HashSet<string> roles;
        /// <summary>
        /// Maps a resource type name to its resources and their privilege names. LoadPrivileges
        /// replaces it wholesale, so grants made through GrantPrivilege last only until the next
        /// Refresh.
        /// </summary>
        private IDictionary<string, Dictionary<ResourceObject, IEnumerable<string>>> permissionsByResourceType;
        /// <summary>
        /// Cache filled by the first IsSecurable call that gets a non-empty table; Refresh does not
        /// reset it.
        /// </summary>
        private Dictionary<string, IEnumerable<ResourceObject>> securableResources;
        /// <summary>
        /// Temporary grants for all resource types in one dictionary, unlike the per-type
        /// persistent set; every Refresh empties it.
        /// </summary>
        private Dictionary<ResourceObject, IEnumerable<string>> tempPermissions;
        
        public IIdentity Identity
        {
            get { return identity; }
        }

        public string Name
        {
            get { return identity.Name; }
        }

        /// <summary>
        /// Stays at LicensedFeature.LicenseNotLoaded unless the identity is authenticated and
        /// GetLicensedFeatures is set when Refresh runs.
        /// </summary>
        public long LicensedFeatures { get; private set; }
        /// <summary>
        /// One entry of the role set, or null when no role was loaded.
        /// </summary>
        public string Role
        {
            get { return roles.FirstOrDefault(); }
        }
        public string DefaultManagementZone { get; set; }
        /// <summary>
        /// Recomputed by LoadPrivileges from the loaded grants; a value set here lasts only until
        /// the next Refresh.
        /// </summary>
        public bool CanGrantPrivileges { get; set; }

        /// <summary>
        /// Expected to return a table with a string role_name column.
        /// </summary>
        public Func<DataTable> GetRoles { get; set; }
        /// <summary>
        /// Expected columns: resource_type_name, resource_namespace, key_id (nullable int),
        /// include_on_wildcard (UInt16, where 1 means true) and privilege.
        /// </summary>
        public Func<DataTable> GetPrivileges { get; set; }
        public Func<long> GetLicensedFeatures { get; set; }
        /// <summary>
        /// Expected columns: resource_type_name, resource_namespace and key_id (nullable int).
        /// </summary>
        public Func<DataTable> GetSecurableResources { get; set; }

        /// <summary>
        /// The loader delegates are still null while this runs, even when an object initializer
        /// follows, so this first Refresh loads no roles or privileges; set the delegates and then
        /// call Refresh.
        /// </summary>
        public Principal(IIdentity identity)
        {
            this.ChangeIdentity(identity);
        }

        /// <summary>
        /// Replaces the identity, clears DefaultManagementZone and reloads everything. Any
        /// IIdentity that is not an Identity throws InvalidOperationException before any state is
        /// changed.
        /// </summary>
        public void ChangeIdentity(IIdentity identity)
        {
            if (identity is Identity)
            {
                this.identity = (Identity)identity;
                this.DefaultManagementZone = string.Empty;
                this.Refresh();
            }
            else
                throw new InvalidOperationException("Invalid identity");
        }


        /// <summary>
        /// Finds or creates the bucket for resourceObject.GetResourceType() and grants into it, so
        /// the first grant on a new type creates that type's bucket.
        /// </summary>
        private static bool GrantPrivilegeOnResourceObjectType(
            IDictionary<string, Dictionary<ResourceObject, IEnumerable<string>>> permissionGroups,
            ResourceObject resourceObject,
            string privilege)
        {
            if (resourceObject == null)
                throw new ArgumentNullException("resourceObject");

            if (privilege.IsNotValid())
                throw new ArgumentNullException("privilege");

            Dictionary<ResourceObject, IEnumerable<string>> permissionsForGroup = null;
            if (permissionGroups.ContainsKey(resourceObject.GetResourceType()))
                permissionsForGroup = permissionGroups[resourceObject.GetResourceType()];

            if (permissionsForGroup == null)
            {
                permissionsForGroup = new Dictionary<ResourceObject, IEnumerable<string>>();
                permissionGroups.Add(resourceObject.GetResourceType(), permissionsForGroup);
            }


            return GrantPrivilege(permissionsForGroup, resourceObject, privilege);
        }

        /// <summary>
        /// Adds the privilege to the first entry whose ToString equals resourceObject's, so a
        /// different instance with the same string form reuses that entry. A missing entry is first
        /// created empty. The list is rebuilt as a distinct array: ["READ"] plus "WRITE" gives
        /// ["READ","WRITE"], and adding "READ" again leaves it unchanged. Returns true whenever no
        /// argument check throws.
        /// </summary>
        private static bool GrantPrivilege(
            Dictionary<ResourceObject, IEnumerable<string>> permissions,
            ResourceObject resourceObject,
            string privilege)
        {
            if (resourceObject == null)
                throw new ArgumentNullException("resourceObject");

            if (privilege.IsNotValid())
                throw new ArgumentNullException("privilege");

            if (permissions == null)
                throw new ArgumentNullException("permissions");

            var resourcePermission = permissions.FirstOrDefault(kvp => kvp.Key.ToString() == resourceObject.ToString());
            // KeyValuePair is a struct, so a missing match comes back as a default pair with a
            // null Key.
            if (resourcePermission.Key == null)
            {
                permissions.Add(resourceObject, Enumerable.Empty<string>().ToArray());

                resourcePermission = permissions.FirstOrDefault(kvp => kvp.Key.ToString() == resourceObject.ToString());
            }


            var privOnResource = resourcePermission.Value;

            permissions[resourcePermission.Key] = privOnResource.Union(new[] { privilege }).Distinct().ToArray();

            return true;
        }


        /// <summary>
        /// Removes the privilege from the first entry that matches by string form, and drops the
        /// entry once its list is empty: ["READ","WRITE"] minus "WRITE" leaves ["READ"], and then
        /// minus "READ" removes the entry. Returns true whenever a matching entry exists, even if
        /// it lacked the privilege, and false otherwise.
        /// </summary>
        private static bool RevokePrivilege(
            Dictionary<ResourceObject, IEnumerable<string>> permissionList,
            ResourceObject resourceObject,
            string privilege)
        {
            if (resourceObject == null)
                throw new ArgumentNullException("resourceObject");

            if (privilege.IsNotValid())
                throw new ArgumentNullException("privilege");

            if (permissionList == null)
                throw new InvalidOperationException("No grants on resource");

            var resourcePermission = permissionList.FirstOrDefault(kvp => kvp.Key.ToString() == resourceObject.ToString());
            if (resourcePermission.Key != null)
            {
                var privList = resourcePermission.Value;
                if (privList.Contains(privilege))
                {
                    var revoked = privList.Except(new[] { privilege }).ToArray();
                    if (revoked.Count() == 0)
                        permissionList.Remove(resourcePermission.Key);
                    else
                        permissionList[resourcePermission.Key] = revoked;

                }
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Goes into the persistent per-type set, not into tempPermissions.
        /// </summary>
        public bool GrantPrivilege(ResourceObject resourceObject, string privilege)
        {
            return GrantPrivilegeOnResourceObjectType(this.permissionsByResourceType, resourceObject, privilege);
        }

        /// <summary>
        /// The empty dictionary returned for an unknown type is not stored, so revokes against it
        /// find nothing and return false, and anything written to it is lost.
        /// </summary>
        private Dictionary<ResourceObject, IEnumerable<string>> GetPermissionsForResourceType(string resourceType)
        {
            if (permissionsByResourceType.ContainsKey(resourceType))
                return permissionsByResourceType[resourceType];

            return new Dictionary<ResourceObject, IEnumerable<string>>();
        }

        /// <summary>
        /// Splits on commas without trimming, so "READ, WRITE" grants "READ" and " WRITE".
        /// </summary>
        public void GrantPrivileges(ResourceObject resourceObject, string privileges)
        {
            foreach (var grant in privileges.Split(','))
                GrantPrivilegeOnResourceObjectType(this.permissionsByResourceType, resourceObject, grant);
        }

        public bool RevokePrivilege(ResourceObject resourceObject, string privilege)
        {
            return RevokePrivilege(GetPermissionsForResourceType(resourceObject.GetResourceType()), resourceObject, privilege);
        }

        /// <summary>
        /// Revokes each comma-separated entry separately against a freshly fetched bucket; the
        /// results are discarded.
        /// </summary>
        public void RevokePrivileges(ResourceObject resourceObject, string privileges)
        {
            foreach (var revoke in privileges.Split(','))
                RevokePrivilege(GetPermissionsForResourceType(resourceObject.GetResourceType()), resourceObject, revoke);
        }

        /// <summary>
        /// GetResourcePrivileges returns a materialized array, so removing entries inside the loop
        /// does not disturb the enumeration. That list also contains privileges taken from wildcard
        /// entries, but each one is revoked only from the exact entry.
        /// </summary>
        public void RevokePrivileges(ResourceObject resourceObject)
        {
            foreach (var privilege in GetResourcePrivileges(resourceObject))
                RevokePrivilege(GetPermissionsForResourceType(resourceObject.GetResourceType()), resourceObject, privilege);
        }

        /// <summary>
        /// Temporary grants all share the flat tempPermissions dictionary, so no per-type bucket is
        /// created.
        /// </summary>
        public bool GrantTemporaryPrivilege(ResourceObject resourceObject, string privilege)
        {
            return GrantPrivilege(tempPermissions, resourceObject, privilege);
        }

        public bool RevokeTemporaryPrivilege(ResourceObject resourceObject, string privilege)
        {
            return RevokePrivilege(tempPermissions, resourceObject, privilege);
        }

        /// <summary>
        /// Hands ObjectLifeTimer a grant callback and a matching revoke callback for the same
        /// resource and privilege; the caller disposes the returned object.
        /// </summary>
        public IDisposable TemporaryPrivilege(ResourceObject resourceObject, string privilege)
        {
            return new Framework.ObjectLifeTimer(() => GrantTemporaryPrivilege(resourceObject, privilege), () => RevokeTemporaryPrivilege(resourceObject, privilege));
        }

        public IDisposable TemporaryPrivilege(Type type, string privilege)
        {
            // Each callback builds its own ResourceObject, and the revoke still finds the granted
            // entry because entries are matched by string form.
            return new Framework.ObjectLifeTimer(() => GrantTemporaryPrivilege(new ResourceObject(type), privilege), () => RevokeTemporaryPrivilege(new ResourceObject(type), privilege));
        }

        internal void Refresh()
        {
            // Loads licenses, then roles, then privileges; LoadPrivileges also discards all
            // temporary grants.
            LoadLicensedFeatures();
            LoadRoles();
            LoadPrivileges();
        }

        private void LoadRoles()
        {
            roles = new HashSet<string>();
            // Only an authenticated identity with GetRoles set gets roles, and duplicate role
            // names collapse in the HashSet.
            if (identity.IsAuthenticated && GetRoles != null)
            {
                var table = GetRoles();
                if (table != null && table.Rows.Count > 0)
                    foreach (var role in table.AsEnumerable().Select(row => new { RoleName = System.Data.DataRowExtensions.Field<string>(row, "role_name") }))
                        roles.Add(role.RoleName);
            }
        }

        /// <summary>
        /// Groups rows by resource type. For each type, it groups rows by type, namespace, key id
        /// and wildcard flag and turns each group into one ResourceObject with its privilege list.
        /// For example, rows (Order, ns, 5, 0, READ) and (Order, ns, 5, 0, WRITE) become one Order
        /// resource with [READ, WRITE].
        /// </summary>
        private void LoadPrivileges()
        {
            permissionsByResourceType = new Dictionary<string, Dictionary<ResourceObject, IEnumerable<string>>>();
            tempPermissions = new Dictionary<ResourceObject, IEnumerable<string>>();
            CanGrantPrivileges = false;
            if (identity.IsAuthenticated && GetPrivileges != null)
            {
                var table = GetPrivileges();
                if (table != null && table.Rows.Count > 0)
                {
                    var resourceTypes = from row in table.AsEnumerable()
                                        group row by row.Field<string>("resource_type_name") into g
                                        select g;

                    foreach (var resourceTypeName in resourceTypes)
                    {
                        // This grouping is rebuilt over the whole table for each type and then
                        // filtered to the current type.
                        var grouped = from p in table.AsEnumerable()
                                      group p by new
                                      {
                                          typeName = p.Field<string>("resource_type_name"),
                                          @namespace = p.Field<string>("resource_namespace"),
                                          keyId = p.Field<int?>("key_id"),
                                          includeOnWildcard = p.Field<UInt16>("include_on_wildcard") == 1
                                      };

                        var resourcePrivs = from groupPriv in grouped.Where(p => p.Key.typeName == resourceTypeName.Key)
                                            select new
                                            {
                                                // A null namespace becomes an empty Name.
                                                ResourceObject = new ResourceObject
                                                {
                                                    Name = groupPriv.Key.@namespace ?? string.Empty,
                                                    ReferenceType = groupPriv.Key.typeName,
                                                    ReferenceId = groupPriv.Key.keyId,
                                                    IncludeOnWildcard = groupPriv.Key.includeOnWildcard
                                                },
                                                Privileges = groupPriv.Select(dr => dr.Field<string>("privilege")).ToList()
                                            };

                        // Becomes true once IsIntegrated() holds or any resource of any type
                        // carries the wildcard flag; within the loop it never turns back to false.
                        CanGrantPrivileges = CanGrantPrivileges || this.IsIntegrated() || resourcePrivs.Count(groupPriv => groupPriv.ResourceObject.IncludeOnWildcard) > 0;
                        // Resources are ordered so those with IncludeOnWildcard false come before
                        // those with true, and the dictionary is then built from that order.
                        permissionsByResourceType.Add(resourceTypeName.Key,
                            resourcePrivs.OrderBy(gp => gp.ResourceObject.IncludeOnWildcard).ToDictionary(key => key.ResourceObject, value => value.Privileges.AsEnumerable()));
                    }
                }
            }
        }

        private void LoadLicensedFeatures()
        {
            LicensedFeatures = (long)LicensedFeature.LicenseNotLoaded;
            if (identity.IsAuthenticated && GetLicensedFeatures != null)
                LicensedFeatures = GetLicensedFeatures();
        }

        /// <summary>
        /// Matches exactly and case-sensitively against the loaded role names; returns false before
        /// any roles are loaded.
        /// </summary>
        public bool IsInRole(string role)
        {
            if (roles != null)
                return roles.Contains(role);
            return false;
        }

        /// <summary>
        /// Returns a deferred query over the bucket. An entry matches when its string form equals
        /// the resource's or IsWildCard accepts it, so every wildcard entry in the bucket matches
        /// any resource. Returns null for a null resourceObject.
        /// </summary>
        private IEnumerable<KeyValuePair<ResourceObject, IEnumerable<string>>> GetMatchingResources(Dictionary<ResourceObject, IEnumerable<string>> permissionList, ResourceObject resourceObject, bool withGrant)
        {
            Func<ResourceObject, bool> match = rp => rp.ToString() == resourceObject.ToString() || rp.ToString().IsWildCard();

            if (resourceObject != null)
            {
                var query = permissionList.Select(permission => permission);

                return from permission in query
                       where match(permission.Key)
                       select permission;
            }

            return null;
        }


        /// <summary>
        /// Builds a resource from a type and a name, such as ("ADMIN", "") for the ADMIN type with
        /// an empty name, and looks it up in that type's bucket.
        /// </summary>
        private IEnumerable<string> GetResourcePrivileges(string referenceType, string name)
        {
            var resource = ResourceObject.FromReferenceTypeAndName(referenceType, name);

            return GetResourcePrivileges(resource);
        }

        private IEnumerable<string> GetResourcePrivilegesWithGrant(string referenceType, string name)
        {
            var resource = ResourceObject.FromReferenceTypeAndName(referenceType, name);

            return GetResourcePrivilegesWithGrant(resource);
        }

        /// <summary>
        /// Flattens the privilege lists of all matching entries into a distinct array; no matches,
        /// or a null resource, give an empty array.
        /// </summary>
        private IEnumerable<string> GetResourcePrivileges(Dictionary<ResourceObject, IEnumerable<string>> permissionList, ResourceObject resourceObject, bool withGrant)
        {
            var privileges = new List<string>();

            var resources = GetMatchingResources(permissionList, resourceObject, withGrant);

            if (resources != null)
                foreach (var permission in resources)
                    privileges.AddRange(permission.Value);

            return privileges.Distinct().ToArray();
        }


        /// <summary>
        /// Loads and caches the securable table on first use. A null or empty table leaves the
        /// cache unset, so the next call queries again. Returns false only when the resource's type
        /// is listed and a listed non-wildcard entry has the same string form. An unlisted type, or
        /// a missing GetSecurableResources delegate, gives true.
        /// </summary>
        public bool IsSecurable(ResourceObject resourceObject)
        {
            IDictionary<string, IEnumerable<ResourceObject>> securable = new Dictionary<string, IEnumerable<ResourceObject>>();

            if (securableResources == null && this.GetSecurableResources != null)
            {
                var resourcesTable = this.GetSecurableResources();
                if (resourcesTable != null && resourcesTable.Rows.Count >= 1)
                {
                    var resources = from p in resourcesTable.Select()
                                    group p by new { resourceType = p.Field<string>("resource_type_name") } into gp
                                    select new
                                    {
                                        ResourceType = new
                                        {
                                            TypeName = gp.Key.resourceType
                                        },

                                        ResourceIds = from dr in gp.AsEnumerable()
                                                      select new ResourceObject
                                                      {
                                                          ReferenceType = dr.Field<string>("resource_type_name"),
                                                          Name = dr.Field<string>("resource_namespace"),
                                                          ReferenceId = dr.Field<int?>("key_id")
                                                      }
                                    };


                    // ResourceIds stays a deferred projection, so each later count creates the
                    // ResourceObject instances again from the rows.
                    securableResources = resources.OrderBy(gp => gp.ResourceType.TypeName)
                        .ToDictionary( key => key.ResourceType.TypeName, value => value.ResourceIds.AsEnumerable() );

                    securable = securableResources;
                }
            }
            else if (securableResources != null)
                securable = securableResources;

            IEnumerable<ResourceObject> resourcesForType;
            if (securable.TryGetValue(resourceObject.GetResourceType(), out resourcesForType))
            {
                return resourcesForType.Count(rp => !rp.ToString().IsWildCard() && rp.ToString() == resourceObject.ToString()) < 1;
            }

            return true;
        }

        private IEnumerable<string> GetResourcePrivileges(ResourceObject resourceObject)
        {
            return GetResourcePrivileges(GetPermissionsForResourceType(resourceObject.GetResourceType()), resourceObject, false);
        }

        private IEnumerable<string> GetResourcePrivilegesWithGrant(ResourceObject resourceObject)
        {
            return GetResourcePrivileges(GetPermissionsForResourceType(resourceObject.GetResourceType()), resourceObject, true);
        }

        /// <summary>
        /// An ADMIN entry in the list satisfies any privilege; a null or empty list satisfies none.
        /// </summary>
        private bool HasPrivilege(IEnumerable<string> privileges, string privilege)
        {
            if (privileges != null && privileges.Count() > 0)
            {
                if (privileges.Contains("ADMIN"))
                    return true;
                return privileges.Contains(privilege);
            }

            return false;
        }


        /// <summary>
        /// Every required privilege must be present. Source [READ] with required [READ, WRITE]
        /// fails, source [ADMIN] passes, and an empty required list passes with any source.
        /// </summary>
        private bool HasPrivileges(IList<string> sourcePrivileges, IList<string> requiredPrivileges)
        {
            foreach (var privilege in requiredPrivileges)
                if (!HasPrivilege(sourcePrivileges, privilege))
                    return false;

            return true;
        }



        /// <summary>
        /// Returns Yes/No only
        /// if the user has a grant on ADMIN then all permission checks
        /// will return that he has been granted the privilege on the resource
        /// </summary>
        /// <param name="resourceObject"></param>
        /// <param name="privilege"></param>
        /// <returns></returns>
        public bool HasPermission(ResourceObject resourceObject, string privilege)
        {
            // Unions the privileges of every matching entry, wildcards included, with those on the
            // ADMIN type, so privileges from different entries count together.
            var privList = GetResourcePrivileges(resourceObject)
                .Union(this.GetResourcePrivileges("ADMIN", string.Empty)).ToList();

            if (HasPrivilege(privList, privilege))
                return true;

            return false;
        }

        public bool HasPermission(ResourceObject resourceObject, IEnumerable<string> privileges)
        {
            return HasPermissions(resourceObject, privileges);
        }

        /// <summary>
        /// Returns Yes/No only
        /// if the user has a grant on ADMIN then all permission checks
        /// will return that he has been granted the privilege on the resource
        /// </summary>
        /// <param name="resourceObject"></param>
        /// <param name="privileges"></param>
        /// <returns></returns>
        public bool HasPermissions(ResourceObject resourceObject, IEnumerable<string> privileges)
        {
            // Unlike HasPermission, this checks each matching entry on its own, adding only the
            // type-level (empty-name) and ADMIN privileges. With entry A [READ] and wildcard entry
            // B [WRITE], requiring [READ, WRITE] fails for both unless the type-level or ADMIN
            // privileges fill the gap.
            var resources = GetMatchingResources(GetPermissionsForResourceType(resourceObject.GetResourceType()), resourceObject, false);

            if (resources != null)
            {
                var privList = new List<string>();
                privList.AddRange(this.GetResourcePrivileges(resourceObject.GetResourceType(), string.Empty));
                privList.AddRange(this.GetResourcePrivileges("ADMIN", string.Empty));

                foreach (var permission in resources)
                    if (HasPrivileges(permission.Value.Union(privList).ToList(), privileges.ToList()))
                        return true;
            }

            // Reached when no single entry was enough; the ADMIN-type privileges alone may still
            // satisfy the list, and an empty required list always returns true here.
            var privs = this.GetResourcePrivileges("ADMIN", string.Empty);
            if (HasPrivileges(privs.ToList(), privileges.ToList()))
                return true;

            return false;
        }


        /// <summary>
        /// Returns Yes/No only
        /// if the user has a grant on ADMIN then all permission checks
        /// will return that he has been granted the privilege on the resource
        /// </summary>
        /// <param name="resourceObject"></param>
        /// <param name="privilege"></param>
        /// <returns></returns>
        public bool HasPermissionWithGrant(ResourceObject resourceObject, string privilege)
        {
            // Also takes in the type-level entry with an empty name and the ADMIN type.
            var privList = GetResourcePrivilegesWithGrant(resourceObject)
                .Union(GetResourcePrivilegesWithGrant(resourceObject.GetResourceType(), string.Empty))
                .Union(this.GetResourcePrivilegesWithGrant("ADMIN", string.Empty)).ToList();
            if (HasPrivilege(privList, privilege))
                return true;

            return false;
        }

        /// <summary>
        /// Returns Yes/No only
        /// if the user has a grant on ADMIN then all permission checks
        /// will return that he has been granted the privilege on the resource
        /// </summary>
        /// <param name="resourceObject"></param>
        /// <param name="privilege"></param>
        /// <returns></returns>
        public bool HasTemporaryPermission(ResourceObject resourceObject, string privilege)
        {
            // Searches only the temporary set for the resource and its type-level entry, but takes
            // ADMIN privileges from the persistent set. Because tempPermissions mixes all types,
            // any temporary entry whose string form IsWildCard accepts matches here, whatever its
            // type.
            var privList = GetResourcePrivileges(tempPermissions, resourceObject, false)
                .Union(GetResourcePrivileges(tempPermissions, new ResourceObject { ReferenceType = resourceObject.GetResourceType(), Name = string.Empty, ReferenceId = null }, false))
                .Union(this.GetResourcePrivileges("ADMIN", string.Empty)).ToList();

            if (HasPrivilege(privList, privilege))
                return true;

            return false;
        }
    }
}
