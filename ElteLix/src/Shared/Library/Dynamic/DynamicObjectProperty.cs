/*
 * Describes a property by a required name and type, both fixed after construction, with equality
 * over both while the hash uses the name alone.
 */
using System;

namespace ElteLix.Shared.Library.Dynamic
{
    /// <summary>
    /// Represents a dynamic object property.
    /// </summary>
    public class DynamicObjectProperty : IEquatable<DynamicObjectProperty>
    {
        /// <summary>
        /// Both fields are set once in the constructor through private setters, so they are never
        /// null afterwards.
        /// </summary>
        private String name;
        private Type type;

        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">A <see cref="string"/> value containing the name of the property.</param>
        /// <param name="type">A <see cref="Type"/> representing the type of the property.</param>
        public DynamicObjectProperty(String name, Type type)
        {
            // Only null is rejected; an empty name is accepted.
            if (name == null)
            {
                throw new ArgumentNullException("name");    
            }
            
            // Static object.Equals against null is true only when type is null.
            if (Equals(type, null))
            {
                throw new ArgumentNullException("type");    
            }
            
            this.Name = name;
            this.Type = type;
        }

        /// <summary>
        /// See <see cref="DynamicProperty.Name"/>.
        /// </summary>
        public String Name
        {
            get { return name; }
            private set { name = value; }
        }

        /// <summary>
        /// See <see cref="DynamicProperty.Type"/>.
        /// </summary>
        public Type Type
        {
            get { return type; }
            private set { type = value; }
        }

        /// <summary>
        /// See <see cref="DynamicProperty.GetHashCode"/>.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing only the name stays consistent with Equals, since equal instances share a
            // name; same-named properties with different types share a hash code but still compare
            // unequal.
            return this.Name.GetHashCode();
        }
        
        /// <summary>
        /// See <see cref="Object.Equals"/>.
        /// </summary>
        /// <remarks>
        /// The match is based on the <see cref="Name"/> and <see cref="Type"/> property.
        /// </remarks>
        public override bool Equals(object obj)
        {
            if (Equals(null, obj))
            {
                throw new ArgumentNullException("obj", "The 'obj' parameter cannot be null reference!");
            }
            
            // An argument of any other type gives false rather than an exception.
            if (!(obj is DynamicObjectProperty))
            {
                return false;
            }

            return this.Equals((DynamicObjectProperty)obj);
        }

        #region IEquatable<DynamicProperty> Members

        /// <summary>
        /// See <see cref="IEquatable{T}"/>.
        /// </summary>
        /// <remarks>
        /// The match is based on the <see cref="Name"/> and <see cref="Type"/> property.
        /// </remarks>
        public bool Equals(DynamicObjectProperty other)
        {
            // Names compare by ordinal string equality, so ("Id", typeof(int)) equals another
            // ("Id", typeof(int)) but not ("id", typeof(int)) or ("Id", typeof(long)).
            return other != null && this.Name == other.Name && this.Type == other.Type;
        }
        #endregion
    }
}
