using System;
using System.Reflection;

using ElteLix.Updater.Core.Packages;
using AssemblySummaryAttribute = ElteLix.Updater.Core.Authoring.AssemblySummaryAttribute;

namespace ElteLix.Updater.Core.Extensions
{
    public static class AssemblyExtensions
    {
        #region Public Methods
        /// <summary>
        /// Only the first attribute of type `T` is read, and inherited attributes are ignored.
        /// Because the lookup filters on `typeof(T)`, `valueFactory` always receives an instance of
        /// `T`; when there is no such attribute, it is not called and the result is null.
        /// </summary>
        public static string GetAssemblyAttributeValue<T>(this Assembly assembly, Func<T, string> valueFactory) where T : class
        {
            if (assembly == null) { return null; }

            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            if (attributes.Length > 0)
            {
                return valueFactory(attributes[0] as T);
            }
            return null;
        }

        public static string GetAssemblyId(this Assembly assembly)
        {
            // This is the simple name from `AssemblyName`, without version, culture or key.
            return (assembly == null) ? null : assembly.GetName().Name;
        }

        public static string GetAssemblyTitle(this Assembly assembly)
        {
            return (assembly == null) ? null : assembly.GetAssemblyAttributeValue<AssemblyTitleAttribute>(
                delegate (AssemblyTitleAttribute attribute) { return attribute.Title; });
        }

        public static string GetAssemblyDescription(this Assembly assembly)
        {
            return (assembly == null) ? null : assembly.GetAssemblyAttributeValue<AssemblyDescriptionAttribute>(
                delegate (AssemblyDescriptionAttribute attribute) { return attribute.Description; });
        }

        public static string GetAssemblySummary(this Assembly assembly)
        {
            return (assembly == null) ? null : assembly.GetAssemblyAttributeValue<AssemblySummaryAttribute>(
                delegate (AssemblySummaryAttribute attribute) { return attribute.Summary; });
        }

        /// <summary>
        /// The value comes from `AssemblyInformationalVersionAttribute`, so it is null when that
        /// attribute is missing, even though every assembly has a numeric version.
        /// </summary>
        public static string GetAssemblyVersion(this Assembly assembly)
        {
            return (assembly == null) ? null : assembly.GetAssemblyAttributeValue<AssemblyInformationalVersionAttribute>(
                delegate (AssemblyInformationalVersionAttribute attribute) { return attribute.InformationalVersion; });
        }

        public static string GetAssemblyCompany(this Assembly assembly)
        {
            return (assembly == null) ? null : assembly.GetAssemblyAttributeValue<AssemblyCompanyAttribute>(
                delegate (AssemblyCompanyAttribute attribute) { return attribute.Company; });
        }

        public static string GetAssemblyCopyright(this Assembly assembly)
        {
            return (assembly == null) ? null : assembly.GetAssemblyAttributeValue<AssemblyCopyrightAttribute>(
                delegate (AssemblyCopyrightAttribute attribute) { return attribute.Copyright; });
        }

        /// <summary>
        /// If a caller puts "version" into the provider before calling, that value is kept. Absent
        /// attributes are stored as null values under their key rather than being skipped. A null
        /// assembly returns the provider unchanged.
        /// </summary>
        public static DictionaryPropertyProvider GetAssemblyProperties(this Assembly assembly, DictionaryPropertyProvider propertyProvider = null)
        {
            // A new provider is created when none is passed, so the result is never null.
            propertyProvider = propertyProvider ?? new DictionaryPropertyProvider();

            if (assembly == null) { return propertyProvider; }

            // The check tests only for the key, so a key already present with a null value counts
            // as set and is not refilled.
            if (!propertyProvider.Properties.ContainsKey("id"))
            {
                propertyProvider.Properties["id"] = assembly.GetAssemblyId();
            }

            if (!propertyProvider.Properties.ContainsKey("title"))
            {
                propertyProvider.Properties["title"] = assembly.GetAssemblyTitle();
            }

            if (!propertyProvider.Properties.ContainsKey("description"))
            {
                propertyProvider.Properties["description"] = assembly.GetAssemblyDescription();
            }

            if (!propertyProvider.Properties.ContainsKey("summary"))
            {
                propertyProvider.Properties["summary"] = assembly.GetAssemblySummary();
            }

            if (!propertyProvider.Properties.ContainsKey("version"))
            {
                propertyProvider.Properties["version"] = assembly.GetAssemblyVersion();
            }

            if (!propertyProvider.Properties.ContainsKey("company"))
            {
                propertyProvider.Properties["company"] = assembly.GetAssemblyCompany();
            }

            if (!propertyProvider.Properties.ContainsKey("copyright"))
            {
                propertyProvider.Properties["copyright"] = assembly.GetAssemblyCopyright();
            }
            return propertyProvider;
        }
        #endregion
    }
}
