using System;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace ElteLix.CrossPlatform
{
    /// <summary>
    /// What the programs do the same way on every platform: registry copies and icons from image data.
    /// </summary>
    public static class Components
    {
        /// <summary>
        /// Copies the values and subkeys of the key to the path under HKEY_CURRENT_USER;
        /// values already there are kept unless overwrite is set.
        /// </summary>
        public static void CloneRegistry(RegistryKey source, string destinationPath, bool overwrite)
        {
            using (RegistryKey destination = Registry.CurrentUser.CreateSubKey(destinationPath))
                CopyKey(source, destination, overwrite);
        }

        private static void CopyKey(RegistryKey source, RegistryKey destination, bool overwrite)
        {
            foreach (string name in source.GetValueNames())
            {
                if (overwrite || destination.GetValue(name) == null)
                    destination.SetValue(name, source.GetValue(name), source.GetValueKind(name));
            }
            foreach (string name in source.GetSubKeyNames())
            {
                using (RegistryKey sourceSub = source.OpenSubKey(name, false))
                using (RegistryKey destinationSub = destination.CreateSubKey(name))
                    CopyKey(sourceSub, destinationSub, overwrite);
            }
        }

        /// <summary>An icon from icon or image file data.</summary>
        public static Icon GetIcon(byte[] data)
        {
            try
            {
                return new Icon(new MemoryStream(data), 24, 24);
            }
            catch (ArgumentException)
            {
                using (Bitmap bitmap = new Bitmap(new MemoryStream(data)))
                    return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        /// <summary>Fails the operation on a platform it does not support.</summary>
        public static void NotSupported()
        {
            throw new PlatformNotSupportedException(Environment.OSVersion.Platform.ToString());
        }
    }
}
