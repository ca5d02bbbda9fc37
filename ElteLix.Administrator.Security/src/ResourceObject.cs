/*
 * Identifies a securable resource by reference type, name and optional numeric id, and carries
 * descriptive data that equality ignores: database table and column, enum value, parent, item and
 * metadata. Equality is loose. Reference type always counts, ignoring case, while name and id
 * count only when both sides have one. A resource whose Name is null therefore equals any resource
 * of its type, but an empty name matches only an empty name. The == operator, IEquatable Equals
 * and the IComparable member all end in Equals(object). Securability questions go to
 * Security.Principal.
 */
using System;

namespace ElteLix.Administrator.Security
{
    public partial class ResourceObject : IComparable, IEquatable<ResourceObject>
    {
        #region Constructors

        public ResourceObject()
        {

        }

        public ResourceObject(string referenceType, string name)
            : this(referenceType, name, false)
        {
            
        }

        public ResourceObject(string referenceType, string name, bool withGrant)
        {
            this.ReferenceType = referenceType;

            // A null name is stored as empty, so resources built here never get the match-any
            // behaviour that a null Name has in Equals; only the parameterless constructor leaves
            // Name null.
            this.Name = name ?? string.Empty;

            this.WithGrant = withGrant;
        }

        public ResourceObject(int referenceId, string name, string referenceType, bool withGrant)
            : this(referenceType, name, withGrant)
        {
            this.ReferenceId = referenceId;
        }

        public ResourceObject(Type type)
        {
            // Passing true also finds the attribute on a base class. When no attribute is found,
            // the type's full name becomes the reference type.
            var definition = (ResourceDefinitionAttribute)Attribute.GetCustomAttribute(type, typeof(ResourceDefinitionAttribute), true);

            this.ReferenceType = definition != null ? definition.ReferenceType : type.FullName;

            this.Name = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>The reference type that matches every object.</summary>
        public const string TYPE_ANYOBJECT = "*";

        public string Name { get; set; }

        public string ReferenceType { get; set; }

        public int? ReferenceId { get; set; }

        public bool WithGrant { get; set; }

        public bool IncludeOnWildcard { get; set; }

        private string objectType;

        public string ObjectType
        {
            // Falls back to ReferenceType until a value is set; setting null brings the fallback
            // back.
            get { return this.objectType ?? this.ReferenceType; }
            set { this.objectType = value; }
        }

        public string ObjectID { get; set; }

        public int? ObjectIndex { get; set; }

        public bool IsContainer { get; set; }

        /// <summary>The resource this one belongs to.</summary>
        public int? ParentId { get; set; }

        /// <summary>The object the resource stands for.</summary>
        public object Item { get; set; }

        /// <summary>The database table, for a resource that is a table or one of its columns.</summary>
        public string DbTable { get; set; }

        /// <summary>The database column, for a resource that is a column.</summary>
        public string DbColumn { get; set; }

        /// <summary>The value of the column the resource stands for, when it is one value of an enumeration.</summary>
        public object EnumValue { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>The outputs of the database call that made the resource (its id and timestamp), by key.</summary>
        public System.Collections.IDictionary Metadata { get; } = new System.Collections.Hashtable();

        public string ObjectName
        {
            get { return this.Name; }
        }

        public string DisplayName
        {
            // The displayName field wins when set. Otherwise Name is used, or ReferenceType when
            // Name is null or empty; for example, Name "" with ReferenceType "Context:Queues"
            // shows "Context:Queues".
            get { return this.displayName ?? (String.IsNullOrEmpty(this.Name) ? this.ReferenceType : this.Name); }
        }

        public bool IsSecurable
        {
            // Gives false rather than asking when no principal is set.
            get { return Security.Principal != null && Security.Principal.IsSecurable(this); }
        }

        #endregion

        #region Methods

        public static ResourceObject FromReferenceTypeAndName(string referenceType, string name)
        {
            return new ResourceObject(referenceType, name);
        }

        /// <summary>
        /// The resource of an object the database client has just inserted under the parent resource: its id and
        /// timestamp are kept in Metadata under the given keys (the client stays the caller's: this project cannot
        /// reference it, and the resource keeps no connection).
        /// </summary>
        public static ResourceObject Create(object dbClient, int parentId, int id, string idKey, byte[] timestamp, string timestampKey, string referenceType)
        {
            // The null name becomes empty through the constructor. The id is kept both in
            // ReferenceId and under idKey in Metadata.
            var resourceObject = new ResourceObject(referenceType, null) { ParentId = parentId, ReferenceId = id };
            resourceObject.Metadata[idKey] = id;
            resourceObject.Metadata[timestampKey] = timestamp;
            return resourceObject;
        }

        public bool IsUserGroup()
        {
            return this.IsOfType("Context:User Groups");
        }

        public bool IsUserAccount()
        {
            return this.IsOfType("Context:User Accounts");
        }

        public bool IsQueue()
        {
            return this.IsOfType("Context:Queues");
        }

        public bool IsPrinter()
        {
            return this.IsOfType("Context:Devices");
        }

        private bool IsOfType(string referenceType)
        {
            // Ordinal and case-insensitive, so "context:queues" also counts as a queue; a null
            // ReferenceType gives false for every check.
            return String.Equals(this.ReferenceType, referenceType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The resource's type: its reference type, empty for a resource that names none.</summary>
        public string GetResourceType()
        {
            return this.ReferenceType ?? string.Empty;
        }

        public override string ToString()
        {
            // Examples: type "Context:Queues" with a blank name gives "Context:Queues"; name "Q1"
            // with a blank type gives "Q1"; both set with WithGrant gives "Context:Queues (Q1,
            // WithGrant: true)".
            var withGrant = this.WithGrant ? ", WithGrant: true" : "";

            if (String.IsNullOrWhiteSpace(this.Name) && !String.IsNullOrWhiteSpace(this.ReferenceType))
            {
                return string.Format("{0}{1}", this.ReferenceType, withGrant);
            }

            if (!String.IsNullOrWhiteSpace(this.Name) && String.IsNullOrWhiteSpace(this.ReferenceType))
            {
                return string.Format("{0}{1}", this.Name, withGrant);
            }

            return string.Format("{0} ({1}{2})", this.ReferenceType, this.Name, withGrant);

        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            if (ReferenceEquals(obj, this))
                return true;

            var resourceObject = obj as ResourceObject;

            if (resourceObject != null)
            {
                // String.Compare treats two nulls as equal and a null and a non-null as different,
                // so the reference types must both be null or match ignoring case.
                if (String.Compare(resourceObject.ReferenceType, this.ReferenceType, StringComparison.OrdinalIgnoreCase) != 0)
                    return false;

                // A null name on either side skips the name test entirely.
                if (resourceObject.Name != null && this.Name != null)
                {
                    if (String.Compare(resourceObject.Name, this.Name, StringComparison.OrdinalIgnoreCase) != 0)
                        return false;
                }

                var otherObjectId = resourceObject.ReferenceId;

                // Ids are compared only when both sides have one, so a resource without an id
                // equals the same resource with any id. WithGrant and the other properties are
                // never compared.
                if (otherObjectId.HasValue)
                {
                    var thisObjectId = this.ReferenceId;

                    if (thisObjectId.HasValue)
                    {
                        if (otherObjectId.Value != thisObjectId.Value)
                            return false;
                    }
                }

                return true;
            }

            return false;
        }
        public static bool operator ==(ResourceObject a, ResourceObject b)
        {
            // This covers two nulls; a single null gives false before Equals is called.
            if (ReferenceEquals(a, b))
                return true;

            if (ReferenceEquals(a, null))
                return false;

            if (ReferenceEquals(b, null))
                return false;

            return a.Equals(b);
        }
        public static bool operator !=(ResourceObject a, ResourceObject b)
        {
            return (a == b) == false;
        }
        public override int GetHashCode()
        {
            // Concatenates type and name and upper-cases them, so "Context:Queues" with "q1"
            // hashes as "CONTEXT:QUEUESQ1"; a null part adds nothing to the string.
            return (this.ReferenceType + this.Name).ToUpperInvariant().GetHashCode();
        }
        /// <summary>
        /// Gives 0 for equal resources and 1 for everything else, including null and other types.
        /// It never gives a negative value, so it tells equality, not order.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (ReferenceEquals(obj, null))
                return 1;

            if (ReferenceEquals(obj, this))
                return 0;

            if (obj is ResourceObject)
            {
                if (!obj.Equals(this))
                    return 1;

                return 0;
            }

            return 1;
        }
        public bool Equals(ResourceObject other)
        {
            // A null other reaches CompareTo, which gives 1, so the result is false.
            return ((IComparable)this).CompareTo(other) == 0;
        }

        #endregion
    }
}
