/*
 * Demands resource privileges written as XML. Each permission element lists resource elements with
 * a type, a name and comma-separated privileges. A set passes when the principal holds the
 * privileges on every one of its resources, and Demand succeeds as soon as any set passes. The XML
 * is parsed again on each Demand or IsSubsetOf call. Only the constructor, Demand and IsSubsetOf
 * do work; every other member throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Xml.Linq;

namespace ElteLix.Administrator.Security
{
    public sealed class XmlPrincipalPermission : IPermission, ISecurityEncodable
    {
        private string xml;


        public XmlPrincipalPermission(string xml)
        {
            this.xml = xml;
        }

        public IPermission Copy()
        {
            throw new NotSupportedException();
        }

        public void Demand()
        {
            var principal = Security.Principal;

            // A missing principal fails even when the XML lists no permissions.
            if (principal == null)
            {
                throw new PermissionDeniedException("User does not have a valid principal.");
            }

            var xDocument = XDocument.Parse(this.xml);

            var permissionSets = xDocument.Descendants("permission");

            foreach (var permissionSet in permissionSets)
            {
                // Privileges are split on commas without trimming, so "Create, Update" yields
                // "Create" and " Update". A resource without a privileges attribute makes the
                // Split call throw.
                var grantedResources = permissionSet
                    .Descendants("resource").Select(resource => new ResourcePrivilege() { ReferenceType = (string)resource.Attribute("type"), Name = (string)resource.Attribute("name"), Privileges = ((string)resource.Attribute("privileges")).Split(',') })
                    .ToList();

                // A blank name becomes null, which asks about the reference type alone. A
                // permission element with no resources passes, because 0 equals 0. For example,
                // sets {A, B} and {C} pass when the user holds both A and B, or holds C.
                if (grantedResources.Count(rp => Security.Principal.HasPermission(new ResourceObject() { Name = !String.IsNullOrWhiteSpace(rp.Name) ? rp.Name : null, ReferenceType = rp.ReferenceType, ReferenceId = null, WithGrant = false }, rp.Privileges)) == grantedResources.Count())
                    return;
            }

            // XML with no permission elements, such as the attribute's default, returns here
            // without any privilege check.
            if (permissionSets.Count() >= 1)
                throw new PermissionDeniedException("User has not been granted any of the required privileges.");
        }

        public IPermission Intersect(IPermission target)
        {
            throw new NotSupportedException();
        }

        public bool IsSubsetOf(IPermission target)
        {
            if (target is XmlPrincipalPermission)
            {
                // Identical strings count as a subset without parsing.
                if (this.xml == ((target as XmlPrincipalPermission).xml))
                    return true;

                var documentThis = XDocument.Parse(this.xml);

                var documentOther = XDocument.Parse((target as XmlPrincipalPermission).xml);

                var permissionSetsThis = documentThis.Descendants("permission");

                var permissionSetsOther = documentOther.Descendants("permission");

                foreach (var permissionSetThis in permissionSetsThis)
                {
                    var grantedResourcesThis = permissionSetThis.Descendants("resource");

                    var isSubSet = false;

                    foreach (var permissionSetOther in permissionSetsOther)
                    {
                        // Resources are matched by XNode deep equality, so their names, attributes
                        // and values must be the same on both sides.
                        var grantedResourcesCommon = grantedResourcesThis.Intersect(permissionSetOther.Descendants("resource"), XNode.EqualityComparer);

                        // Every one of this set's resources must appear in a single set of the
                        // target; a match spread over two target sets does not count.
                        if (grantedResourcesCommon.Count() == grantedResourcesThis.Count())
                        {
                            isSubSet = true;

                            break;
                        }
                    }

                    if (!isSubSet)
                        return false;
                }

                // Reached when each of this document's sets found a covering target set, including
                // when this document has no permission elements at all.
                return true;
            }

            return false;
        }

        public IPermission Union(IPermission target)
        {
            throw new NotSupportedException();
        }

        public void FromXml(SecurityElement e)
        {
            throw new NotSupportedException();
        }

        public SecurityElement ToXml()
        {
            throw new NotSupportedException();
        }
    }
}
