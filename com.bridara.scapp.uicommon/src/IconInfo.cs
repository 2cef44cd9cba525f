/*
 * Sequential layout keeps these fields in the order of the Win32 ICONINFO structure for native
 * interop.
 */
using System;
using System.Runtime.InteropServices;

namespace com.bridara.scapp.uicommon
{
    [StructLayout(LayoutKind.Sequential)]
    public struct IconInfo
    {
        public bool fIcon;
        public int xHotspot;
        public int yHotspot;
        public IntPtr hbmMask;
        public IntPtr hbmColor;
    }
}
