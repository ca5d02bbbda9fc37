/*
 * A permission that demands privileges on one or more resources from Security.Principal. Demand
 * turns each ResourcePrivilege into a ResourceObject from its type, name and id, with WithGrant
 * off, and asks the principal whether its privileges are held. The operator decides whether every
 * entry must pass (And) or whether one passing entry is enough (Or). A list holding a single entry
 * is checked on its own whatever the operator. Intersect, Union and IsSubsetOf work on LINQ set
 * results over the entries, and XML encoding throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Permissions;

namespace ElteLix.Administrator.Security
{
    public sealed class ResourcePrincipalPermission : IPermission, ISecurityEncodable
    {
        private List<ResourcePrivilege> resourcePrivileges;
        private ResourcePrincipalOperator resourcePrincipalOperator;

        #region IPermission

        public ResourcePrincipalPermission(ResourcePrivilege resourcePrivilege)
        {
            this.resourcePrivileges = new List<ResourcePrivilege>();

            this.resourcePrivileges.Add(resourcePrivilege);

            // With one entry the operator has no effect on this instance's Demand. It only matters
            // when the instance is the target of Intersect or Union, whose results take the
            // target's operator.
            this.resourcePrincipalOperator = ResourcePrincipalOperator.Or;
        }

        public ResourcePrincipalPermission(IEnumerable<ResourcePrivilege> resourcePrivileges)
        {
            this.resourcePrivileges = new List<ResourcePrivilege>();

            this.resourcePrivileges.AddRange(resourcePrivileges);

            // A list given without an operator requires every entry.
            this.resourcePrincipalOperator = ResourcePrincipalOperator.And;
        }

        public ResourcePrincipalPermission(ResourcePrincipalOperator resourcePrincipalOperator, IEnumerable<ResourcePrivilege> resourcePrivileges)
        {
            this.resourcePrivileges = new List<ResourcePrivilege>();

            this.resourcePrivileges.AddRange(resourcePrivileges);

            this.resourcePrincipalOperator = resourcePrincipalOperator;
        }
        
        public IPermission Copy()
        {
            // The copy gets a new list holding the same entries and the same operator.
            return new ResourcePrincipalPermission(this.resourcePrincipalOperator, this.resourcePrivileges);
        }

        public void Demand()
        {
            if (this.resourcePrivileges.Count == 1)
            {
                var resourcePrivilege = this.resourcePrivileges.First();

                var resourceObject = new ResourceObject()
                {
                    Name = resourcePrivilege.Name,

                    ReferenceType = resourcePrivilege.ReferenceType,

                    ReferenceId = resourcePrivilege.Id,

                    WithGrant = false
                };

                if (!Security.Principal.HasPermission(resourceObject, resourcePrivilege.Privileges))
                {
                    // For example, type "Context:Queues", name "Q1" and privileges Create and
                    // Update give "...privilege 'Create;Update' on Context:Queues: Q1.".
                    throw new PermissionDeniedException(string.Format("User has not been granted the required privilege '{2}' on {0}: {1}.",
                        resourcePrivilege.ReferenceType, resourcePrivilege.Name, string.Join(";", resourcePrivilege.Privileges)));
                }
            }
            else
            {
                switch (this.resourcePrincipalOperator)
                {
                    case ResourcePrincipalOperator.Or:

                        // The first entry that passes ends Demand successfully. An empty list with
                        // Or reaches the throw below, because a count of zero skips the
                        // single-entry branch.
                        foreach (var resourcePrivilege in this.resourcePrivileges)
                        {
                            var resourceObject = new ResourceObject()
                            {
                                Name = resourcePrivilege.Name,

                                ReferenceType = resourcePrivilege.ReferenceType,

                                ReferenceId = resourcePrivilege.Id,

                                WithGrant = false
                            };

                            if (Security.Principal.HasPermission(resourceObject, resourcePrivilege.Privileges))
                                return;
                        }

                        throw new PermissionDeniedException("User has not been granted any of the required privileges.");

                    case ResourcePrincipalOperator.And:

                        // The first entry that fails throws, with the same message format as the
                        // single-entry case. An empty list with And passes, because no entry is
                        // checked.
                        this.resourcePrivileges.ForEach(resourcePrivilege =>
                            {
                                var resourceObject = new ResourceObject()
                                {
                                    Name = resourcePrivilege.Name,

                                    ReferenceType = resourcePrivilege.ReferenceType,

                                    ReferenceId = resourcePrivilege.Id,

                                    WithGrant = false
                                };

                                if (!Security.Principal.HasPermission(resourceObject, resourcePrivilege.Privileges))
                                {
                                    throw new PermissionDeniedException(string.Format("User has not been granted the required privilege '{2}' on {0}: {1}.",
                                        resourcePrivilege.ReferenceType, resourcePrivilege.Name, string.Join(";", resourcePrivilege.Privileges)));
                                }
                            });

                        break;
                }
            }
        }

        public IPermission Intersect(IPermission target)
        {
            if (target is ResourcePrincipalPermission)
            {
                // LINQ Intersect uses ResourcePrivilege's default equality and drops duplicates.
                // The result takes the target's operator, not this one's.
                return new ResourcePrincipalPermission(((ResourcePrincipalPermission) target).resourcePrincipalOperator, this.resourcePrivileges.Intersect(((ResourcePrincipalPermission) target).resourcePrivileges));
            }

            return null;
        }
        public bool IsSubsetOf(IPermission target)
        {
            if (target is ResourcePrincipalPermission)
            {
                // True when every entry here is also in the target. For example, [A, B] against
                // [A, B, C] intersects to 2 entries, which equals the count of 2, so the result is
                // true; [A, D] gives 1 against 2, so it is false.
                return this.resourcePrivileges.Count == this.resourcePrivileges.Intersect(((ResourcePrincipalPermission) target).resourcePrivileges).Count();
            }

            return false;
        }
        public IPermission Union(IPermission target)
        {
            if (target is ResourcePrincipalPermission)
            {
                // The union also drops duplicates and takes the target's operator.
                return new ResourcePrincipalPermission(((ResourcePrincipalPermission) target).resourcePrincipalOperator, this.resourcePrivileges.Union(((ResourcePrincipalPermission) target).resourcePrivileges));
            }
            // Any other kind of target gives a new permission over this instance's entries with
            // the And operator, even when this instance used Or.
            return new ResourcePrincipalPermission(this.resourcePrivileges);
        }

        public void FromXml(SecurityElement e)
        {
            // This permission has no XML form, in either direction.
            throw new NotSupportedException();
        }

        public SecurityElement ToXml()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
