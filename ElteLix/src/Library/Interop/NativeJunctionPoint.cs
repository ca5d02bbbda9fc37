// Reparse point buffers of the Win32 FSCTL_*_REPARSE_POINT calls used by JunctionPoint (Windows only),
// and the unmanaged buffers that carry them.
namespace ElteLix.Library
{
    using System;
    using System.Runtime.InteropServices;

    internal static class NativeJunctionPoint
    {
        internal const uint IO_REPARSE_TAG_MOUNT_POINT = 0xA0000003;

        /// <summary>
        /// Size of ReparseTag, ReparseDataLength and Reserved.
        /// </summary>
        internal const int JUNCTION_POINT_BUFFER_SIZE_HEADER = 8;

        internal const uint JUNCTION_POINT_OUT_BUFFER_SIZE = 16 * 1024;

        [StructLayout(LayoutKind.Sequential)]
        internal struct REPARSE_DATA_BUFFER
        {
            public uint ReparseTag;
            public ushort ReparseDataLength;
            public ushort Reserved;
            public ushort SubstituteNameOffset;
            public ushort SubstituteNameLength;
            public ushort PrintNameOffset;
            public ushort PrintNameLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x3FF0)]
            public byte[] PathBuffer;
            /// <summary>
            /// Header and data length; after the buffer, so it is not part of what the system reads.
            /// </summary>
            public int TotalDataBufferLength;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct REPARSE_GUID_DATA_BUFFER
        {
            public uint ReparseTag;
            public ushort ReparseDataLength;
            public ushort Reserved;
            public ushort SubstituteNameOffset;
            public ushort SubstituteNameLength;
            public ushort PrintNameOffset;
            public ushort PrintNameLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x1FF8)]
            public char[] PathBuffer;
        }

        internal static string AddUncPrefixIfNecessary(string path)
        {
            if (path.StartsWith(@"\\?\", StringComparison.Ordinal))
                return path;
            if (path.StartsWith(@"\\", StringComparison.Ordinal))
                return @"\\?\UNC\" + path.Substring(2);
            return @"\\?\" + path;
        }
    }

    /// <summary>
    /// Unmanaged memory that a structure is written into.
    /// </summary>
    internal sealed class StructSerializer : IDisposable
    {
        private int size;

        public StructSerializer(int size)
        {
            this.size = size;
            this.Buffer = Marshal.AllocHGlobal(size);
        }

        public IntPtr Buffer { get; private set; }

        public void Serialize(object structure)
        {
            int needed = Marshal.SizeOf(structure);
            if (needed > this.size)
            {
                this.Buffer = Marshal.ReAllocHGlobal(this.Buffer, (IntPtr)needed);
                this.size = needed;
            }
            Marshal.StructureToPtr(structure, this.Buffer, false);
        }

        public void Dispose()
        {
            if (this.Buffer != IntPtr.Zero)
                Marshal.FreeHGlobal(this.Buffer);
            this.Buffer = IntPtr.Zero;
        }
    }

    /// <summary>
    /// A copy of the first length bytes of a serialized structure, handed to a native call.
    /// </summary>
    internal sealed class StructDeserializer : IDisposable
    {
        public StructDeserializer(IntPtr source, int length)
        {
            byte[] bytes = new byte[length];
            Marshal.Copy(source, bytes, 0, length);
            this.Buffer = Marshal.AllocHGlobal(length);
            Marshal.Copy(bytes, 0, this.Buffer, length);
            this.Length = length;
        }

        public IntPtr Buffer { get; private set; }

        public int Length { get; private set; }

        public void Dispose()
        {
            if (this.Buffer != IntPtr.Zero)
                Marshal.FreeHGlobal(this.Buffer);
            this.Buffer = IntPtr.Zero;
        }
    }
}
