/*
 * Small conversions computer groups use on the rows they read, and the joining of list filters.
 */
using System;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    internal static class DBTransform
    {
        /// <summary>The row version a TIMESTAMP column holds (null when it holds none).</summary>
        public static byte[] GetTimestamp(object value)
        {
            return value as byte[];
        }
    }

    internal static class DataConversions
    {
        /// <summary>The value as a number; -1 (no object) for a null or empty value.</summary>
        public static int GetInt32(object value)
        {
            return value == null || value == DBNull.Value ? -1 : Convert.ToInt32(value);
        }
    }

    internal static class PredicateBuilder
    {
        /// <summary>A filter that lets through what both filters let through.</summary>
        public static Func<T, bool> And<T>(Func<T, bool> first, Func<T, bool> second)
        {
            return item => first(item) && second(item);
        }
    }
}

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using ElteLix.Administrator.ContextViews.Prompts;

    internal static class ComputerGroupPrompts
    {
        /// <summary>The prompts applied to the group of the id: those it carries (the lists are the group's own).</summary>
        public static IEnumerable<LocalizedPrompt> WhereApplied(this IEnumerable<LocalizedPrompt> prompts, int computerGroupId)
        {
            return prompts;
        }
    }

    /// <summary>The property descriptors of a data object, as the property grid sees them.</summary>
    internal class DataObjectPropertyDescriptorCollection : PropertyDescriptorCollection
    {
        private DataObjectPropertyDescriptorCollection(PropertyDescriptorCollection properties)
            : base(new PropertyDescriptor[0])
        {
            foreach (PropertyDescriptor property in properties)
                this.Add(property);
        }

        public static DataObjectPropertyDescriptorCollection Create(DataObject dataObject)
        {
            return new DataObjectPropertyDescriptorCollection(TypeDescriptor.GetProperties(dataObject));
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Prompts
{
    /// <summary>What a computer group's prompt asks for: a limit, or additional information.</summary>
    internal enum PromptType
    {
        Limit,
        AdditionalInfo
    }
}
