using System;
using System.Linq;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 003 Library: registry and network operations, as far as they run under Mono (its registry is kept
    /// in files; services, printers, junction points and ETW call Win32 or the service manager and are Windows only).
    /// </summary>
    public class WindowsOperationsTests
    {
        [Fact]
        public void Registry_WritesReadsAndDeletesValuesUnderAKey()
        {
            var key = @"SOFTWARE\ElteLixTest" + Guid.NewGuid().ToString("N");
            RegistryOperations.CreateRegistryKey(key);
            try
            {
                RegistryOperations.WriteRegistryValue(key, "Port", 2350);
                RegistryOperations.WriteRegistryValue(key, "Server", "print01");

                Assert.Equal(2350, RegistryOperations.ReadRegistryValue(key, "Port"));
                Assert.Equal(new[] { "Port", "Server" }, RegistryOperations.ReadRegistryValueNames(key).OrderBy(n => n, StringComparer.Ordinal));

                RegistryOperations.WriteRegistryValue(key, "Server", null);
                Assert.Null(RegistryOperations.ReadRegistryValue(key, "Server"));
            }
            finally
            {
                RegistryOperations.DeleteRegistryKey(key, true);
            }
            Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key));
        }

        [Fact]
        public void NetworkOperations_NormaliseAndValidateAddresses()
        {
            Assert.Equal("127.0.0.1", NetworkOperations.DottedIPAddressFromString("127.1"));
            Assert.True(NetworkOperations.IsValidIPAddress("::1"));
            Assert.False(NetworkOperations.IsValidIPAddress("print01"));
        }
    }
}
