/*
 * Reads a named value from the application's appSettings configuration and converts it to the
 * requested type, returning the caller's default when the key is missing or its value is empty;
 * for example, a stored "30" read with an int default of 10 returns 30.
 */
namespace ElteLix.Shared.Library
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Provides access to application settings.
    /// </summary>
    public sealed class ApplicationSettings
    {
        /// <summary>
        /// Initializes a new <see cref="ApplicationSettings"/> instance.
        /// </summary>
        public ApplicationSettings()
        {

        }

        /// <summary>
        /// Gets the value of a specified setting.  If not found the specified default value is returned.
        /// </summary>
        /// <typeparam name="T">The type of setting value to retrieve. The type must implement <see cref="IConvertible"/>.</typeparam>
        /// <param name="name">The name of the setting to find.</param>
        /// <param name="defaultValue">The default <see cref="T">value</see> to use if the setting name is not found.</param>
        /// <returns>The value associated with name cast to <see cref="T">type</see>.</returns>
        public static T GetValue<T>(string name, T defaultValue)
        {
            string settingValue = ConfigurationManager.AppSettings[name];

            if (!string.IsNullOrEmpty(settingValue))
            {
                // Convert.ChangeType uses the current culture, and text that cannot be converted
                // throws (for example, "abc" as int) rather than falling back to the default.
                return (T)Convert.ChangeType( settingValue, typeof(T) );
            }

            return defaultValue;
        }
    }
}
