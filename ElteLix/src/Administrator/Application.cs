using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The console application: its localized strings and images, the user's privileges and its install path.
    /// Inside this namespace it stands for System.Windows.Forms.Application, whose members it hands on.
    /// </summary>
    public static class Application
    {
        public static readonly LocalizedStrings LocalizedString = new LocalizedStrings();

        /// <summary>The folder the console is installed in.</summary>
        public static string ProgramInstallPath_
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        public static string StartupPath
        {
            get { return System.Windows.Forms.Application.StartupPath; }
        }

        public static void DoEvents()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// The privileges (of "Access Context") the logged-on user holds on a reference type; empty when none.
        /// </summary>
        public static string[] GetPrivileges(string referenceType)
        {
            const string AccessContext = "Access Context";
            Principal principal = System.Threading.Thread.CurrentPrincipal as Principal;
            if (principal == null)
                return new string[0];
            return principal.HasPermission(new ResourceObject(referenceType, string.Empty), AccessContext)
                ? new string[] { AccessContext } : new string[0];
        }

        /// <summary>
        /// The console's localized strings, help addresses and images, looked up by their (opaque) keys.
        /// A key the resources do not hold stands for itself; a missing image is a blank placeholder.
        /// </summary>
        public sealed class LocalizedStrings
        {
            private readonly ResourceManager strings =
                new ResourceManager("ElteLix.Administrator.LocalizedStrings", typeof(Application).Assembly);
            private readonly ResourceManager images =
                new ImageResourceManager("ElteLix.Administrator.LocalizedImages", typeof(Application).Assembly);

            public string GetString(string key)
            {
                try {
                    return strings.GetString(key, CultureInfo.CurrentUICulture) ?? key;
                } catch (MissingManifestResourceException) {
                    return key;
                }
            }

            /// <summary>The help address stored under the key, else the key.</summary>
            public string GetRootUrl(string key)
            {
                return GetString(key);
            }

            public ResourceManager GetImageResourceManager()
            {
                return images;
            }
        }

        /// <summary>A resource manager of images that answers a blank placeholder for an image it does not hold.</summary>
        private sealed class ImageResourceManager : ResourceManager
        {
            public ImageResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
            {
            }

            public override object GetObject(string name)
            {
                return GetObject(name, CultureInfo.CurrentUICulture);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                object image = null;
                try {
                    image = base.GetObject(name, culture);
                } catch (MissingManifestResourceException) {
                }
                return image ?? new Bitmap(16, 16);
            }
        }
    }
}
