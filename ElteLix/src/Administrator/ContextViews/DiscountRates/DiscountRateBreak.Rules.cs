/*
 * The rules a rate break sets on its properties (key, unique, range), written with the property named by an
 * expression; and the conversion of the text of a rate break ("first unit", "cost per unit").
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    public partial class DiscountRateBreak
    {
        /// <summary>The property the expression reads.</summary>
        protected static PropertyInfo GetPropertyInfo(Expression<Func<DiscountRateBreak, object>> property)
        {
            Expression body = property.Body is UnaryExpression ? ((UnaryExpression)property.Body).Operand : property.Body;
            return (PropertyInfo)((MemberExpression)body).Member;
        }

        protected static PropertyInfo GetPropertyInfoExpression(Expression<Func<DiscountRateBreak, object>> property)
        {
            return GetPropertyInfo(property);
        }

        /// <summary>The key property must be given.</summary>
        protected void HasPrimaryKey(PropertyInfo property, bool isKey)
        {
            this.GetPropertyBehaviour(property.Name).IsMandatory = isKey;
        }

        /// <summary>The property's value must differ from the other breaks' (the duplicate check of its column).</summary>
        protected void IsUnique(PropertyInfo property, bool unique)
        {
            this.uniqueProperty = unique ? property.Name : null;
        }

        private string uniqueProperty;

        protected override bool DuplicateDataObjectCheckRequired(string propertyName)
        {
            return string.Equals(propertyName, this.uniqueProperty, StringComparison.OrdinalIgnoreCase);
        }

        protected void Add(PropertyInfo property, IRange range)
        {
            this.GetPropertyBehaviour(property.Name).Range = range;
        }
    }

    internal static class DiscountRateText
    {
        public static T Convert<T>(this string text)
        {
            return (T)System.Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture);
        }
    }

    internal static class ResourceObjects
    {
        public static KeyedResourceObject DiscountRates
        {
            get { return new KeyedResourceObject(typeof(DiscountRate)); }
        }
    }

    /// <summary>A resource object with the key its strings are mapped by (its reference type).</summary>
    internal class KeyedResourceObject : ResourceObject
    {
        public KeyedResourceObject(Type type)
            : base(type)
        {
        }

        public string ResourceKey
        {
            get { return this.ReferenceType; }
        }
    }
}
