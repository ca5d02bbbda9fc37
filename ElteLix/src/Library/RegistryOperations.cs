using System;
using System.Security.Permissions;
using Microsoft.Win32;
using ElteLix.Library.Properties;

namespace ElteLix.Library
{
    public sealed class RegistryOperations
    {
        private RegistryOperations()
        { }

        public static void CreateRegistryKey(string keyName)
        {
            new RegistryPermission(RegistryPermissionAccess.Write, keyName).Assert();
            Registry.LocalMachine.CreateSubKey(keyName).Close();
        }

        public static bool CreateRegistryKeyNoThrow(string keyName)
        {
            new RegistryPermission(RegistryPermissionAccess.Write, keyName).Assert();

            RegistryKey subKey = Registry.LocalMachine.CreateSubKey(keyName);
            if (subKey != null)
            {
                subKey.Close();
                return true;
            }
            return false;
        }

        public static void DeleteRegistryKey(string keyName, bool recursive)
        {
            new RegistryPermission(RegistryPermissionAccess.Write, keyName).Assert();
            if (recursive)
                Registry.LocalMachine.DeleteSubKeyTree(keyName);
            else
                Registry.LocalMachine.DeleteSubKey(keyName);
        }

        public static bool DeleteRegistryKeyNoThrow(string keyName, bool recursive)
        {
            new RegistryPermission(RegistryPermissionAccess.Write, keyName).Assert();
            try
            {
                if (recursive)
                    Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
                else
                    Registry.LocalMachine.DeleteSubKey(keyName, false);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static object ReadRegistryValue(string keyName, string valueName)
        {
            new RegistryPermission(RegistryPermissionAccess.Read, keyName).Assert();
            RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, false);
            return key.GetValue(valueName);
        }

        public static string[] ReadRegistryValueNames(string keyName)
        {
            new RegistryPermission(RegistryPermissionAccess.Read, keyName).Assert();
            RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, false);
            return key.GetValueNames();
        }

        public static void WriteRegistryValue(string keyName, string valueName, object theValue)
        {
            new RegistryPermission(RegistryPermissionAccess.Write, keyName).Assert();
            RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName, true);
            
            if (theValue == null)
                key.DeleteValue(valueName);
            else
                key.SetValue(valueName, theValue);

        }
    }
}
