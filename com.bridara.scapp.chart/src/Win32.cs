using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace com.bridara.scapp.chart
{
    /// <summary>
    /// Windows 8 pointer (touch) API used by ChartSelectAreaPanel and InteractionOutput. Under Mono
    /// no pointer message arrives, so these are only declared.
    /// </summary>
    internal static class Win32
    {
        public const int WM_POINTERUPDATE = 0x0245;
        public const int WM_POINTERDOWN = 0x0246;
        public const int WM_POINTERUP = 0x0247;
        public const int WM_POINTERLEAVE = 0x024A;

        [Flags]
        public enum POINTER_FLAGS : uint
        {
            NONE = 0x00000000,
            NEW = 0x00000001,
            INRANGE = 0x00000002,
            INCONTACT = 0x00000004,
            FIRSTBUTTON = 0x00000010,
            SECONDBUTTON = 0x00000020,
            PRIMARY = 0x00002000,
            CONFIDENCE = 0x00004000,
            CANCELED = 0x00008000,
            DOWN = 0x00010000,
            UPDATE = 0x00020000,
            UP = 0x00040000,
        }

        [Flags]
        public enum INTERACTION_FLAGS : uint
        {
            NONE = 0x00000000,
            BEGIN = 0x00000001,
            END = 0x00000002,
            CANCEL = 0x00000004,
            INERTIA = 0x00000008,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public System.Drawing.Point ToPoint()
            {
                return new System.Drawing.Point(X, Y);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTER_INFO
        {
            public int PointerType;
            public uint PointerId;
            public uint FrameId;
            public POINTER_FLAGS PointerFlags;
            public IntPtr SourceDevice;
            public IntPtr HwndTarget;
            public POINT PtPixelLocation;
            public POINT PtHimetricLocation;
            public POINT PtPixelLocationRaw;
            public POINT PtHimetricLocationRaw;
            public uint Time;
            public uint HistoryCount;
            public int InputData;
            public uint KeyStates;
            public ulong PerformanceCount;
            public int ButtonChangeType;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct INTERACTION_CONTEXT_OUTPUT
        {
            public int Interaction;
            public INTERACTION_FLAGS InteractionFlags;
            public int InputType;
            public float X;
            public float Y;
        }

        public static int GET_POINTER_ID(IntPtr wParam)
        {
            return (int)((long)wParam & 0xFFFF);
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool GetPointerInfo(int pointerId, ref POINTER_INFO pointerInfo);

        public static void CheckLastError()
        {
            int error = Marshal.GetLastWin32Error();
            if (error != 0)
                throw new Win32Exception(error);
        }
    }
}
