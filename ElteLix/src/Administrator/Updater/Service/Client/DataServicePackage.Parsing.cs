namespace ElteLix.Administrator.Updater.Service.Client
{
    using System;
    using Newtonsoft.Json;
    using NuGet;

    public partial class DataServicePackage
    {
        /// <summary>
        /// Parses one dependency as the service writes it: "id", "id:versionSpec" or "id:versionSpec:framework";
        /// an empty entry or a framework alone ("::framework") gives null.
        /// </summary>
        internal static PackageDependency ParseDependency(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var tokens = value.Trim().Split(':');
            if (string.IsNullOrWhiteSpace(tokens[0]))
            {
                return null;
            }

            var versionSpec = tokens.Length > 1 && !string.IsNullOrWhiteSpace(tokens[1]) ? VersionUtility.ParseVersionSpec(tokens[1].Trim()) : null;
            return new PackageDependency(tokens[0].Trim(), versionSpec);
        }
    }

    /// <summary>The conversions between the service's text values and the values they stand for.</summary>
    internal static class DataServiceValueExtensions
    {
        /// <summary>An enum by its name (ignoring case), any other type from its JSON text; empty text gives the default.</summary>
        public static T AsEnum<T>(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return default(T);
            }

            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value, true) : JsonConvert.DeserializeObject<T>(value);
        }

        /// <summary>An enum or text as it is written, any other value as JSON text; null stays null.</summary>
        public static string AsString(this object value)
        {
            if (value == null)
            {
                return null;
            }

            return value is Enum || value is string ? value.ToString() : JsonConvert.SerializeObject(value);
        }
    }
}
