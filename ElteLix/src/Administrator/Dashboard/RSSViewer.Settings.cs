using System;
using System.Globalization;
using System.Text;
using Microsoft.Win32;

namespace ElteLix.Administrator.Dashboard
{
    /// <summary>The viewer's last-view dates and its page head.</summary>
    public partial class RSSViewer
    {
        private DateTime ReadLastRssViewedRegistrySettings()
        {
            return ReadDate(RegistryKeyLastRssView);
        }

        private DateTime ReadLastCriticalViewedRegistrySettings()
        {
            return ReadDate(RegistryKeyLastCriticalView);
        }

        private static DateTime ReadDate(string valueName)
        {
            DateTime date;
            return DateTime.TryParse(RegUtility.ReadValue(UserRegistryPathRssFeed, valueName), CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                ? date : DateTime.MinValue;
        }

        /// <summary>Starts a page: the HTML head with the viewer's style sheet.</summary>
        internal void WriteHtmlHead(StringBuilder document, bool onlyShowCritical)
        {
            document.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>");
            document.Append("<style type=\"text/css\">").Append(kStyleSheet).Append("</style></head><body>");
        }

        /// <summary>Shows a page and records the view.</summary>
        internal void WriteHtml(string html, bool onlyShowCritical)
        {
            this.DocumentText = html + "</body></html>";
            if (onlyShowCritical)
                UpdateLastCriticalViewed();
            else
                UpdateLastRssViewed();
        }
    }

    /// <summary>What RegUtility.WriteValue does when the key does not exist.</summary>
    public enum RegistryKeyExistAction
    {
        CreateKey,
        DoNotCreateKey
    }

    /// <summary>Reads and writes values under HKEY_CURRENT_USER.</summary>
    public static class RegUtility
    {
        public static string ReadValue(string keyPath, string valueName)
        {
            return ReadValue(keyPath, valueName, null);
        }

        public static string ReadValue(string keyPath, string valueName, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, false)) {
                object value = (key == null) ? null : key.GetValue(valueName);
                return (value == null) ? defaultValue : Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        public static void WriteValue(string keyPath, string valueName, object value, RegistryValueKind kind, RegistryKeyExistAction action)
        {
            RegistryKey key = (action == RegistryKeyExistAction.CreateKey)
                ? Registry.CurrentUser.CreateSubKey(keyPath) : Registry.CurrentUser.OpenSubKey(keyPath, true);
            if (key == null)
                return;
            // An enumeration's value is written as its number, as the settings' readers parse it.
            using (key)
                key.SetValue(valueName, kind == RegistryValueKind.String ? Convert.ToString(value is Enum ? Convert.ToInt64(value) : value, CultureInfo.CurrentCulture) : value, kind);
        }
    }
}
