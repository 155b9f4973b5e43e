using System;
using System.Runtime.InteropServices;

namespace _prironor.OutlookIntegration.Helpers
{
    /// <summary>
    /// Gives the native window handle of an Office window (explorer or inspector) through IOleWindow;
    /// zero where the object has none.
    /// </summary>
    public class OfficeWin32Window
    {
        [ComImport]
        [Guid("00000114-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleWindow
        {
            void GetWindow(out IntPtr phwnd);

            void ContextSensitiveHelp([In, MarshalAs(UnmanagedType.Bool)] bool fEnterMode);
        }

        public OfficeWin32Window(object windowObject)
        {
            var oleWindow = windowObject as IOleWindow;
            if (oleWindow != null)
            {
                oleWindow.GetWindow(out var handle);
                this.Handle = handle;
            }
        }

        public IntPtr Handle { get; }
    }
}
