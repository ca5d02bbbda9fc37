using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using ElteLix.Library.Properties;

namespace ElteLix.Library
{
    /// <summary>
    /// Methods for creating, modifying, and deleting NTFS junction points.
    /// </summary>
    public static class JunctionPoint
    {
        /// <summary>
        /// Create a junction point from <paramref name="sourceDirectory"/> 
        /// to <paramref name="targetDirectory"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Thrown when either the source or target string is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when either the source of target strings are empty.
        /// </exception>
        /// <exception cref="IOException">
        /// Thrown when the source directory already exists or the target directory
        /// does not exist.
        /// </exception>
        /// <exception cref="Win32Exception">
        /// Actually, this is the IOException wrapper, but is a Win32Exception 
        /// that provides detailed information. Thrown if the call to SetReparsePoint fails.
        /// </exception>
        public static void Create(string sourceDirectory, string targetDirectory, bool overwrite)
        {
            // Attempt to get information about the source directory.
            try
            {
                ValidateSource(sourceDirectory, overwrite);
                ValidateTarget(targetDirectory);

                // Ensure that the target directory is a full path.
                targetDirectory = Path.GetFullPath(targetDirectory);

                // The junction point is set on an existing directory.
                Directory.CreateDirectory(sourceDirectory);
            }
            catch (FileNotFoundException ex)
            {
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.CreateJunctionPointFailed, sourceDirectory, targetDirectory),
                    ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.CreateJunctionPointFailed, sourceDirectory, targetDirectory),
                    ex);
            }
            catch (IOException ex)
            {
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.CreateJunctionPointFailed, sourceDirectory, targetDirectory),
                    ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.CreateJunctionPointFailed, sourceDirectory, targetDirectory),
                    ex);
            }

            // Open the file.
            FileAttributes attributes = File.GetAttributes(sourceDirectory);
            SafeFileHandle handle;
            if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
                handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.ListDirectory);
            else
                handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.GenericWrite);

            int returnBuffer;
            uint reparseBufferSize = (uint)(NativeJunctionPoint.JUNCTION_POINT_BUFFER_SIZE_HEADER + 
                2 * (ushort)targetDirectory.Length + 12);

            // Create a buffer in unmanaged memory for the reparse data to be serialized into.
            StructSerializer serializer = new StructSerializer((int)reparseBufferSize);
            try
            {
                // Define the reparse data buffer to be used by the system to mark the directory.
                NativeJunctionPoint.REPARSE_DATA_BUFFER reparseBuffer = new NativeJunctionPoint.REPARSE_DATA_BUFFER();

                reparseBuffer.ReparseTag = NativeJunctionPoint.IO_REPARSE_TAG_MOUNT_POINT;
                reparseBuffer.Reserved = 0;
                reparseBuffer.SubstituteNameOffset = 0;
                reparseBuffer.SubstituteNameLength = (ushort)targetDirectory.Length;

                // 4 is length of prefix 
                reparseBuffer.PrintNameOffset = checked((ushort)(targetDirectory.Length + 4 + 2));
                reparseBuffer.PrintNameLength = 0;

                // Subtotal:  Length of path.
                reparseBuffer.PathBuffer = NormalizeTargetDirectory(targetDirectory);

                reparseBuffer.ReparseDataLength = (ushort)(
                    24 - 0
                    + 4 + 2 * targetDirectory.Length + 1 * 2);

                reparseBuffer.TotalDataBufferLength = 
                    reparseBuffer.ReparseDataLength + NativeJunctionPoint.JUNCTION_POINT_BUFFER_SIZE_HEADER;

                // Serialize the structure into the unmanaged memory.
                serializer.Serialize(reparseBuffer);
            }
            catch (PathTooLongException ex)
            {
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.CreateJunctionPointFailed, sourceDirectory, targetDirectory),
                    ex);
            }

            using (StructDeserializer deserializer = new StructDeserializer(serializer.Buffer, (int)reparseBufferSize))
            {
                if (!NativeMethods.DeviceIoControl(
                    handle,
                    NativeMethods.ControlCode.SetReparsePoint,
                    deserializer.Buffer,
                    reparseBufferSize,
                    IntPtr.Zero,
                    0,
                    out returnBuffer,
                    IntPtr.Zero))
                {
                    throw new IOException(
                        string.Format(CultureInfo.CurrentCulture, SR.CreateJunctionPointFailed, sourceDirectory, targetDirectory),
                        new Win32Exception());
                }
            }

            handle.Close();
        }

        /// <summary>
        /// Delete the junction point at the specified source directory along with the directory itself.
        /// </summary>
        /// <param name="sourceDirectory">
        /// The junction point path.
        /// </param>
        public static void Delete(string sourceDirectory)
        {
            ValidateSource(sourceDirectory);

            // Open the file.
            if (!IsJunctionPoint(sourceDirectory))
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.DirectoryIsNotAJunctionPoint, sourceDirectory));

            FileAttributes attributes = File.GetAttributes(sourceDirectory);
            SafeFileHandle handle;
            if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
                handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.ListDirectory);
            else
                handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.GenericWrite);

            // Remove the reparse point "stuff" from the directory.
            NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER reparseBuffer = new NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER();
            reparseBuffer.ReparseTag = NativeJunctionPoint.IO_REPARSE_TAG_MOUNT_POINT;
            reparseBuffer.ReparseDataLength = 0; // Addition
            reparseBuffer.Reserved = 0;

            using (StructSerializer serializer = new StructSerializer(
                NativeJunctionPoint.JUNCTION_POINT_BUFFER_SIZE_HEADER + 
                reparseBuffer.ReparseDataLength))
            {
                serializer.Serialize(reparseBuffer);

                using (StructDeserializer deserializer = new StructDeserializer(
                    serializer.Buffer, 
                    checked(
                        NativeJunctionPoint.JUNCTION_POINT_BUFFER_SIZE_HEADER + 
                        reparseBuffer.ReparseDataLength)))
                {
                    int bytesReturned = 0;  // Value not used, but is protocol.
                    if (!NativeMethods.DeviceIoControl(
                        handle,
                        NativeMethods.ControlCode.DeleteReparsePoint,
                        deserializer.Buffer,
                        (uint)deserializer.Length,
                        IntPtr.Zero,
                        0,
                        out bytesReturned,
                        IntPtr.Zero))
                    {
                        throw new IOException(
                            string.Format(CultureInfo.CurrentCulture, SR.DeleteJunctionPointFailed, sourceDirectory),
                            new Win32Exception());
                    }
                }
            }

            handle.Close();
        }

        /// <summary>
        /// Gets the target directory of the specified junction point.
        /// </summary>
        /// <param name="sourceDirectory">
        /// The junction point path.
        /// </param>
        public static string GetTarget(string sourceDirectory)
        {
            ValidateSource(sourceDirectory);

            if (!IsJunctionPoint(sourceDirectory))
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.DirectoryIsNotAJunctionPoint, sourceDirectory));

            return GetJunctionPointTarget(sourceDirectory);
        }

        private static string GetJunctionPointTarget(string sourceDirectory)
        {
            // At this point, we have verified that the given directory is, infact, 
            // a directory. Now attempt to open it for reading.
            SafeFileHandle handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.Read);

            if (handle.IsInvalid)
                throw new IOException(
                    string.Format(CultureInfo.CurrentCulture, SR.GetJunctionPointFailed, sourceDirectory));

            // We need to determine if the directory is a reparse point or not.
            NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER reparseBuffer = new NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER();
            IntPtr outBuffer = Marshal.AllocHGlobal((int)NativeJunctionPoint.JUNCTION_POINT_OUT_BUFFER_SIZE);

            try
            {
                // Determine if this is a reparse point.
                Marshal.StructureToPtr(reparseBuffer, outBuffer, true);

                int returnedBytes;
                bool result = NativeMethods.DeviceIoControl(
                    handle,
                    NativeMethods.ControlCode.GetReparsePoint,
                    IntPtr.Zero,
                    0,
                    outBuffer,
                    NativeJunctionPoint.JUNCTION_POINT_OUT_BUFFER_SIZE,
                    out returnedBytes,
                    IntPtr.Zero);

                if (result == false)
                    throw new Win32Exception(
                        SR.CouldNotAccessReparseDataBuffer);

                reparseBuffer = (NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER)Marshal.PtrToStructure(outBuffer, typeof(NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER));
            }
            finally
            {
                // This should help performance away from the garbage collector.
                Marshal.FreeHGlobal(outBuffer);
                handle.Close();
            }

            string directoryTarget = null;

            // See if the directory is a junction point and get the path of the directory.
            if (reparseBuffer.ReparseTag == NativeJunctionPoint.IO_REPARSE_TAG_MOUNT_POINT)
            {
                try
                {
                    // Reattempt to open the directory for information gathering.
                    handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.ListDirectory);

                    // Allocate a buffer in global memory to receive reparse data.
                    outBuffer = Marshal.AllocHGlobal((int)NativeJunctionPoint.JUNCTION_POINT_OUT_BUFFER_SIZE);

                    // Determine if this is a reparse point.
                    Marshal.StructureToPtr(reparseBuffer, outBuffer, true);
                    int returnedBytes;
                    if (!NativeMethods.DeviceIoControl(handle,
                        NativeMethods.ControlCode.GetReparsePoint,
                        IntPtr.Zero,
                        0,
                        outBuffer,
                        NativeJunctionPoint.JUNCTION_POINT_OUT_BUFFER_SIZE,
                        out returnedBytes,
                        IntPtr.Zero))
                        throw new Win32Exception(
                            SR.CouldNotAccessReparseDataBuffer);

                    // Deserialize the data from the reparse buffer.
                    reparseBuffer = (NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER)Marshal.PtrToStructure(
                        outBuffer,
                        typeof(NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER));
                }
                finally
                {
                    // This will help minimize work done by the garbage collector.
                    Marshal.FreeHGlobal(outBuffer);
                    handle.Close();
                }

                // The target in reparse data prepends file path with "\??\" prefix. This
                // has to be trimmed off, or the ovverride path will be treated as relative.
                directoryTarget = 
                    new string(
                        reparseBuffer.PathBuffer, 
                        0, 
                        reparseBuffer.SubstituteNameLength / sizeof(char)).Substring(4);
            }

            return directoryTarget;
        }

        /// <summary>
        /// Determines whether the specified directory is a junction point.
        /// </summary>
        /// <param name="sourceDirectory">
        /// A supposed directory path.
        /// </param>
        public static bool IsJunctionPoint(string sourceDirectory)
        {
            // Perform input validation.
            try
            {
                ValidateSource(sourceDirectory);
            }
            catch (Exception ex)
            {
                return false;
            }

            // At this point, we have verified that the given directory is, infact, 
            // a directory. Now attempt to open it for reading.
            SafeFileHandle handle = OpenJunctionPoint(sourceDirectory, NativeMethods.CreateFileAccess.Read);

            if (handle.IsInvalid)
            {
                return false;
            }

            // See if the directory is a reparse point.
            NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER reparseBuffer = new NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER();
            IntPtr outBuffer = Marshal.AllocHGlobal((int)NativeJunctionPoint.JUNCTION_POINT_OUT_BUFFER_SIZE);

            bool result;

            try
            {
                // Determine if this is a reparse point.
                Marshal.StructureToPtr(reparseBuffer, outBuffer, true);

                int returnedBytes;
                result = NativeMethods.DeviceIoControl(
                    handle,
                    NativeMethods.ControlCode.GetReparsePoint,
                    IntPtr.Zero,
                    0,
                    outBuffer,
                    NativeJunctionPoint.JUNCTION_POINT_OUT_BUFFER_SIZE,
                    out returnedBytes,
                    IntPtr.Zero);

                if (result)
                    reparseBuffer = (NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER)Marshal.PtrToStructure(outBuffer, typeof(NativeJunctionPoint.REPARSE_GUID_DATA_BUFFER));
            }
            finally
            {
                // This should help performance away from the garbage collector.
                Marshal.FreeHGlobal(outBuffer);
                handle.Close();
            }

            if (result)
            {
                // See if the directory is in fact a junction point.
                if (reparseBuffer.ReparseTag == NativeJunctionPoint.IO_REPARSE_TAG_MOUNT_POINT)
                {
                    // The specified path is a junction point to another location on the system.
                    return true;
                }
            }

            // The specified directory is not a junction point.
            return false;
        }

        private static byte[] NormalizeTargetDirectory(string directory)
        {
            directory = string.Concat(@"\??\", directory).Replace('/', '\\');
            return (new System.Text.UnicodeEncoding()).GetBytes(directory);
        }

        private static SafeFileHandle OpenJunctionPoint(string junctionPointName, NativeMethods.CreateFileAccess fileAccess)
        {
            return NativeMethods.CreateFile(
                NativeJunctionPoint.AddUncPrefixIfNecessary(junctionPointName),
                fileAccess,
                NativeMethods.CreateFileShare.None,
                IntPtr.Zero, 
                NativeMethods.CreateFileMode.OpenExisting,
                NativeMethods.CreateFileFlags.BackupSemantics 
                    | NativeMethods.CreateFileFlags.OpenReparsePoint,
                IntPtr.Zero);
        }

        private static void ValidateSource(string sourceDirectory)
        {
            // Don't allow the directory to be null or empty.
            if (sourceDirectory == null)
                throw new ArgumentNullException("sourceDirectory");
            else if (sourceDirectory.Length == 0)
                throw new ArgumentException(string.Empty, "sourceDirectory");

            // Create a directory info for validation purposes. This will be used
            // to check that the directory does not exist and the parent directory
            // does exist.
            DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirectory);

            // Attribute checking makes uses of the following
            // function calls where applicable and generates FileNotFoundException.
            //
            //  File.Get/SetAttribute
            //  FileInfo.Attribute

            // Attempt to get the requested directory attributes.
            FileAttributes fileAttributes = FileAttributes.Directory;
            try
            {
                fileAttributes = directoryInfo.Attributes;
            }
            catch (FileNotFoundException ex)
            {
                throw new FileNotFoundException(
                    string.Format(CultureInfo.CurrentCulture, SR.FileNotFound, directoryInfo.FullName), ex);
            }

            // Validate that the requested source directory is a valid
            // directory instead of a file or device.
            if (!(fileAttributes == FileAttributes.Directory)
                && !((fileAttributes & FileAttributes.Directory) == FileAttributes.Directory))
            {
                throw new DirectoryNotFoundException(
                    string.Format(CultureInfo.CurrentCulture, SR.DirectoryNotADirectory, directoryInfo.FullName));
            }
        }

        private static void ValidateSource(string sourceDirectory, bool overwrite)
        {
            // Don't allow the directory to be null or empty.
            if (sourceDirectory == null)
                throw new ArgumentNullException("sourceDirectory");
            else if (sourceDirectory.Length == 0)
                throw new ArgumentException(string.Empty, "sourceDirectory");

            // Create a directory info for validation purposes. This will be used
            // to check that the directory does not exist and the parent directory
            // does exist.
            DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirectory);

            // Attribute checking makes uses of the following
            // function calls where applicable and generates FileNotFoundException.
            //
            //  File.Get/SetAttribute
            //  FileInfo.Attribute

            if (directoryInfo.Exists)
            {
                // Attempt to get the requested directory attributes.
                FileAttributes fileAttributes = FileAttributes.Directory;
                try
                {
                    fileAttributes = directoryInfo.Attributes;

                    // Validate that the requested source directory is a valid
                    // directory instead of a file or device.
                    if (!(fileAttributes == FileAttributes.Directory)
                        && !((fileAttributes & FileAttributes.Directory) == FileAttributes.Directory))
                    {
                        throw new DirectoryNotFoundException(
                            string.Format(CultureInfo.CurrentCulture, SR.DirectoryNotADirectory, directoryInfo.FullName));
                    }
                }
                catch (FileNotFoundException ex)
                {
                    // It should not be an issue, if the directory no longer exists.
                }

                if (overwrite)
                {
                    // If we are required to overwrite the directory, then delete it so that
                    // it is recreated for the junction point.
                    directoryInfo.Delete(true);
                }
                else
                {
                    throw new IOException(string.Format(CultureInfo.CurrentCulture, SR.DirectoryAlreadyExists, directoryInfo.FullName));
                }
            }
        }

        private static void ValidateTarget(string targetDirectory)
        {
            // Don't allow the directory to be null or empty.
            if (targetDirectory == null)
                throw new ArgumentNullException("targetDirectory");
            else if (targetDirectory.Length == 0)
                throw new ArgumentException(string.Empty, "targetDirectory");

            // Get the directory information for the target.
            Directory.GetAccessControl(Path.GetFullPath(targetDirectory));
        }
    }
}
