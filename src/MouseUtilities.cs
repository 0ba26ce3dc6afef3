using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Win32 mouse and window helpers. The cursor is read from Win32 because WPF's mouse position
    /// is not updated during a drag and drop.
    /// </summary>
    public static class MouseUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        /// <summary>
        /// Cursor position relative to the given visual.
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse;
            GetCursorPos(out mouse);
            return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
        }

        /// <summary>
        /// Enables or disables mouse and keyboard input to a window (the main window while a
        /// dialog runs).
        /// </summary>
        public static void SetWindowEnabled(IntPtr hwnd, bool enabled)
        {
            EnableWindow(hwnd, enabled);
        }
    }
}
