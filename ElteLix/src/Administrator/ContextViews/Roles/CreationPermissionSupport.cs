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
        /// <summary>The class of the objects of the node's context (its tag names it), else the node's own class.</summary>
        public System.Type ObjectType
        {
            get
            {
                string context = this.Tag as string;
                System.Type objectType = context != null && context.StartsWith(ContextTagPrefix.CONTEXT_TAG)
                    ? Security.ReferenceTypeMixin.ObjectTypeOf(context) : null;
                return objectType ?? this.GetType();
            }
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
        private static List<Type> objectTypes;

        /// <summary>The console's classes of objects that are resources of a reference type and can be created.</summary>
        private static IEnumerable<Type> CreatableObjectTypes
        {
            get
            {
                if (objectTypes == null)
                {
                    Type[] types;
                    try
                    {
                        types = typeof(ReferenceTypeMixin).Assembly.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        // Classes built on libraries this runtime lacks (the WPF views) are left out.
                        types = e.Types.Where(type => type != null).ToArray();
                    }
                    objectTypes = types.Where(type => Definition(type) != null && typeof(ContextViews.ICreateDataObject).IsAssignableFrom(type)).ToList();
                }
                return objectTypes;
            }
        }

        private static ResourceDefinitionAttribute Definition(Type type)
        {
            return (ResourceDefinitionAttribute)Attribute.GetCustomAttribute(type, typeof(ResourceDefinitionAttribute), false);
        }

        /// <summary>The class of the creatable objects of the reference type, or null.</summary>
        public static Type ObjectTypeOf(string referenceType)
        {
            return CreatableObjectTypes.FirstOrDefault(type => Definition(type).ReferenceType == referenceType);
        }

        /// <summary>
        /// The reference type permissions of the class (those it declares itself are instance class only, where the
        /// runtime shows them), and the Create permission on its reference type when its objects can be created.
        /// </summary>
        public static IEnumerable<ReferenceTypePermissionAttribute> GetPermissions(Type type)
        {
            var declared = DeclarativeSecurity.GetCustomAttributes(type, typeof(ReferenceTypePermissionAttribute), false);
            foreach (ReferenceTypePermissionAttribute attribute in DeclarativeSecurity.GetCustomAttributes(type, typeof(ReferenceTypePermissionAttribute), true))
            {
                attribute.InstanceClassOnly = declared.Contains(attribute);
                yield return attribute;
            }
            if (CreatableObjectTypes.Contains(type))
                yield return new ReferenceTypePermissionAttribute(SecurityAction.Demand)
                {
                    ReferenceType = Definition(type).ReferenceType,
                    Privileges = "Create",
                    InstanceClassOnly = true,
                    ScopeShift = Policy.PrivilegePermissionScope.Zone
                };
        }
    }
}
