using System.ComponentModel;
using System.Runtime.InteropServices;

namespace CaltaNor.Library
{
    /// <summary>
    /// Registers the program's hot key with Windows.
    /// </summary>
    internal static class WindowsLibrary
    {
        #region - Types -

        /// <summary>
        /// A window rectangle in screen coordinates, laid out as GetWindowRect fills it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Registers GlobalVariables.HotKeyModifier and HotKeyVirtualKey for the window
        /// GlobalVariables.GlobalWindowHandle, with a new global atom as the hot key id.
        /// </summary>
        internal static void WindowsRegisterHotKey()
        {
            GlobalVariables.GlobalAtomID = SafeNativeMethods.GlobalAddAtom("CaltaNorHotKey");
            if (SafeNativeMethods.RegisterHotKey(GlobalVariables.GlobalWindowHandle, GlobalVariables.GlobalAtomID,
                GlobalVariables.HotKeyModifier, GlobalVariables.HotKeyVirtualKey) == 0)
            {
                CheckLastWin32Error();
            }
        }

        /// <summary>
        /// Unregisters the hot key and deletes its atom.
        /// </summary>
        internal static void WindowsUnRegisterHotKey()
        {
            SafeNativeMethods.UnregisterHotKey(GlobalVariables.GlobalWindowHandle, GlobalVariables.GlobalAtomID);
            SafeNativeMethods.GlobalDeleteAtom(GlobalVariables.GlobalAtomID);
        }

        /// <summary>
        /// Throws a Win32Exception for the last Win32 error, when there is one.
        /// </summary>
        internal static void CheckLastWin32Error()
        {
            int error = Marshal.GetLastWin32Error();
            if (error != 0)
            {
                throw new Win32Exception(error);
            }
        }

        #endregion
    }
}
