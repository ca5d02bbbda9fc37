namespace ElteLix.Library
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;

    /// <summary>
    ///     Provides subkey based data access to printer data.
    /// </summary>
    public static class PrinterData
    {
        /// <summary>
        ///     Registry key name under which the product's printer data is stored.
        /// </summary>
        public const string EvritroDataKeyName = "ElteLix";

        /// <summary>
        ///     Checks if the result of the PInvoke call was successful.
        /// </summary>
        /// <param name="result">Result of a PInvoke method.</param>
        private static void CheckResult(uint result)
        {
            if (result != 0)
            {
                int error = Marshal.GetLastWin32Error();
                Exception exception = new Win32Exception(error);
                throw new InvalidOperationException(string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.PrinterSubkeyFailed,
                    exception.Message, error));
            }
        }

        /// <summary>
        ///     Deletes a subkey for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Sub key name to delete.</param>
        public static void DeletePrinterData(string printerName, string keyName)
        {
            DeletePrinterData(printerName, keyName, null);
        }

        /// <summary>
        ///     Deletes a subkey for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Sub key name to delete.</param>
        /// <param name="valueName">Name of the value to delete.</param>
        public static void DeletePrinterData(string printerName, string keyName, string valueName)
        {
            CheckResult(PrinterNativeMethods.SetPrinterData(
                printerName, keyName, valueName, 0, IntPtr.Zero, 0));
        }

        /// <summary>
        ///     Reads an integer value from registry sub-key for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Sub key name.</param>
        /// <param name="valueName">Value name.</param>
        /// <returns>Integer value, or null if not present.</returns>
        public static int? ReadIntegerPrinterData(
            string printerName, string keyName, string valueName)
        {
            using (SafeLocalAllocHandle buffer =
                ReadPrinterData(printerName, keyName, valueName, RegistryValueKind.DWord))
            {
                return buffer == null ? (int?)null : Marshal.ReadInt32(buffer.DangerousGetHandle());
            }
        }

        /// <summary>
        ///     Reads a value from registry sub-key for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Sub key name.</param>
        /// <param name="valueName">Value name.</param>
        /// <param name="expectedDataType">Expected data type for the value.</param>
        /// <returns>Handle to a buffer containing the data, or null if not present.</returns>
        private static SafeLocalAllocHandle ReadPrinterData(
            string printerName, string keyName, string valueName,
            RegistryValueKind expectedDataType)
        {
            uint dataType;
            uint result;
            uint neededSize;
            // Initially fetch the size required to store the buffer.
            result = PrinterNativeMethods.GetPrinterData(
                printerName, keyName, valueName, out dataType, null, 0, out neededSize);

            // If no data is there, return null.
            if ((result == ERRORS.ERROR_INVALID_PARAMETER) ||
                (result == ERRORS.ERROR_FILE_NOT_FOUND) ||
                (neededSize == 0))
            {
                return null;
            }

            SafeLocalAllocHandle returnValue = NativeMethods.LocalAlloc(0, new IntPtr(neededSize));

            // PInvoke the method again with the array actually present.
            result = PrinterNativeMethods.GetPrinterData(
                printerName, keyName, valueName, out dataType,
                returnValue.DangerousGetHandle(), neededSize, out neededSize);

            // If no data is there, return null.
            if ((result == ERRORS.ERROR_INVALID_PARAMETER) ||
                (result == ERRORS.ERROR_FILE_NOT_FOUND))
            {
                returnValue.Dispose();
                return null;
            }
            else
            {
                CheckResult(result);
            }

            return returnValue;
        }

        /// <summary>
        ///     Reads a string value from registry sub-key for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Sub key name.</param>
        /// <param name="valueName">Value name.</param>
        /// <returns>String value, or null if not present.</returns>
        public static string ReadStringPrinterData(
            string printerName, string keyName, string valueName)
        {
            using (SafeLocalAllocHandle buffer =
                ReadPrinterData(printerName, keyName, valueName, RegistryValueKind.String))
            {
                return buffer == null ? null : Marshal.PtrToStringUni(buffer.DangerousGetHandle());
            }
        }

        /// <summary>
        ///     Writes an integer value to a registry sub-key for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Name of the sub key.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <param name="data">Value to write.</param>
        public static void WritePrinterData(
            string printerName, string keyName, string valueName, int data)
        {
            CheckResult(PrinterNativeMethods.SetPrinterData(
                printerName, keyName, valueName, (uint)RegistryValueKind.DWord,
                ref data, sizeof(int)));
        }

        /// <summary>
        ///     Writes a string value to a registry sub-key for a printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="keyName">Name of the sub key.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <param name="data">Value to write.</param>
        public static void WritePrinterData(
            string printerName, string keyName, string valueName, string data)
        {
            // Doubt we need to store to unicode, but do it anyway.
            // Add two zeros to ensure that the string is terminated correctly.
            ushort[] buffer = Array.ConvertAll((data + "\0\0").ToCharArray(),
                delegate(char value)
                {
                    return Convert.ToUInt16(value);
                });

            CheckResult(PrinterNativeMethods.SetPrinterData(
                printerName, keyName, valueName, (uint)RegistryValueKind.String,
                buffer, buffer.Length * sizeof(ushort)));
        }
    }
}
