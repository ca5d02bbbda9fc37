/*
 * What the creation permission editor reads off the scope tree: each node's class, its child nodes and the node as a
 * data object, and the permissions a node class carries (a "Create" one for each context whose objects a create class
 * demands the Create permission for).
 */
namespace ElteLix.Administrator
{
    using System.Collections.Generic;
    using System.Linq;
    using ElteLix.Administrator.ContextViews;

    public partial class AdminScopeNode
    {
        /// <summary>The class whose permission attributes tell what the node's context allows.</summary>
        public System.Type ObjectType
        {
            get { return this.GetType(); }
        }

        public IEnumerable<AdminScopeNode> ChildNodes
        {
            get { return this.Children.OfType<AdminScopeNode>(); }
        }

        /// <summary>The node as a data object (it has no row of its own).</summary>
        public object DataObject
        {
            get { return new OsqlUpdatableDataRow(this.DisplayName, null); }
        }
    }
}

namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Data;
    using System.Linq.Expressions;

    /// <summary>An object of the console as the editors name it to the user.</summary>
    public class AdminDataObject
    {
        public AdminDataObject(string uiDisplayName)
        {
            UIDisplayName = uiDisplayName;
        }

        public string UIDisplayName { get; private set; }
    }

    /// <summary>An object of the console with the row it is stored in (none for an object that has none).</summary>
    public class OsqlUpdatableDataRow : AdminDataObject
    {
        public OsqlUpdatableDataRow(string uiDisplayName, DataRow row) : base(uiDisplayName)
        {
            OsqlUpdatableRow = row;
        }

        public DataRow OsqlUpdatableRow { get; private set; }
    }

    public static class CriterionPropertyAttribute
    {
        /// <summary>The dotted path of the properties the lambda reads (cp => cp.ContextName gives "ContextName").</summary>
        public static string GetPath<T, TValue>(Expression<Func<T, TValue>> property)
        {
            string path = string.Empty;
            for (MemberExpression member = property.Body as MemberExpression; member != null; member = member.Expression as MemberExpression)
                path = member.Member.Name + (path.Length == 0 ? string.Empty : "." + path);
            return path;
        }
    }
}

namespace ElteLix.Administrator.Security
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Permissions;

    public static class ReferenceTypeMixin
    {
        private static HashSet<string> creatableReferenceTypes;

        /// <summary>The contexts whose objects a create class of the console demands the Create permission for.</summary>
        private static HashSet<string> CreatableReferenceTypes
        {
            get
            {
                if (creatableReferenceTypes == null)
                    creatableReferenceTypes = new HashSet<string>(typeof(ReferenceTypeMixin).Assembly.GetTypes()
                        .SelectMany(type => Attribute.GetCustomAttributes(type, typeof(CreateResourcePermissionAttribute), false))
                        .Cast<CreateResourcePermissionAttribute>()
                        .Select(attribute => attribute.ReferenceType)
                        .Where(referenceType => referenceType != null));
                return creatableReferenceTypes;
            }
        }

        /// <summary>
        /// The reference type permissions of the class (those it declares itself are instance class only), each
        /// followed by the Create permission on its context where objects of the context can be created.
        /// </summary>
        public static IEnumerable<ReferenceTypePermissionAttribute> GetPermissions(Type type)
        {
            var declared = Attribute.GetCustomAttributes(type, typeof(ReferenceTypePermissionAttribute), false);
            foreach (ReferenceTypePermissionAttribute attribute in Attribute.GetCustomAttributes(type, typeof(ReferenceTypePermissionAttribute), true))
            {
                attribute.InstanceClassOnly = declared.Contains(attribute);
                yield return attribute;
                if (CreatableReferenceTypes.Contains(attribute.ReferenceType))
                    yield return new ReferenceTypePermissionAttribute(SecurityAction.Demand)
                    {
                        ReferenceType = attribute.ReferenceType,
                        Privileges = "Create",
                        InstanceClassOnly = attribute.InstanceClassOnly,
                        ScopeShift = Policy.PrivilegePermissionScope.Zone
                    };
            }
        }
    }
}
