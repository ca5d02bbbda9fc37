using System;
using System.ComponentModel;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace ElteLix.Library
{
    public class SafeLocalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private const int LMEM_FIXED = 0x0000;

        public SafeLocalAllocHandle()
            : base(true)
        { }

        public SafeLocalAllocHandle(IntPtr existing)
            : base(true)
        {
            this.SetHandle(existing);
        }

        public static SafeLocalAllocHandle Allocate(int numBytes)
        {
            SafeLocalAllocHandle safeHandle = NativeMethods.LocalAlloc(LMEM_FIXED, (uint)numBytes);

            if (safeHandle.IsInvalid)
            {
                throw new Win32Exception();
            }

            return safeHandle;
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.LocalFree(this.handle) == IntPtr.Zero;
        }
    }

    public class SafePrinterHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafePrinterHandle()
            : base(true)
        { }

        public SafePrinterHandle(IntPtr existing)
            : base(true)
        {
            this.SetHandle(existing);
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.ClosePrinter(this.handle);
        }
    }
}
