/*
 * Supplies NuGet property values from a string dictionary whose keys match regardless of case.
 * Names with no entry give an empty string instead of null.
 */
using NuGet;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Diagnostics.Contracts;

namespace ElteLix.Updater.Core.Packages
{
    public class DictionaryPropertyProvider : IPropertyProvider
    {
        public DictionaryPropertyProvider(IDictionary<string, string> properties)
        {
            // Entries are copied into a new case-insensitive dictionary, so input keys such as
            // "Id" and "id" make this constructor throw ArgumentException.
            Properties = new Dictionary<string, string>(properties, StringComparer.OrdinalIgnoreCase);
        }
        public DictionaryPropertyProvider()
        {
            Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
        public object GetPropertyValue(string propertyName)
        {
            string value;
            if (!Properties.TryGetValue(propertyName, out value))
            {
                return "";
            }
            return value;
        }

        public IDictionary<string, string> Properties { get; private set; }
    }
}
