/*
 * Declares user32 and kernel32 entry points for registering global hotkeys, managing global atoms,
 * and reading the foreground window and its screen rectangle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace CaltaNor.Library
{
  [SuppressUnmanagedCodeSecurity]
  internal static class SafeNativeMethods
  {
    /// <summary>
    /// The int return maps to a Win32 BOOL, so zero means failure; SetLastError lets callers then
    /// read the cause through Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    internal static extern int RegisterHotKey
     (
       int hwnd,
       int id,
       uint fsModifiers,
       uint vk
     );

    [DllImport("user32.dll", SetLastError = true)]
    internal static extern int UnregisterHotKey
     (
       int hwnd,
       int id
     );

    /// <summary>
    /// CharSet.Unicode binds this to GlobalAddAtomW, which returns zero on failure.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    internal static extern UInt16 GlobalAddAtom
     (
       String s
     );

    [DllImport("kernel32.dll", SetLastError = true)]
    internal static extern UInt16 GlobalDeleteAtom
     (
       UInt16 atom
     );

    [DllImport("user32.dll", SetLastError = true)]
    internal static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll", SetLastError = true)]
    internal static extern int GetWindowRect(IntPtr hWnd, out WindowsLibrary.RECT rect);
  }
}
