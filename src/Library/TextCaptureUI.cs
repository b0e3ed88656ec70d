using System;
using System.Drawing;
using System.Windows.Forms;
using TextCapture;

namespace CaltaNor.Library
{
    /// <summary>
    /// Captures the text shown on the screen, through the screen-text capture library.
    /// </summary>
    internal static class TextCaptureUI
    {
        #region - Fields -

        /// <summary>
        /// The height of the line of text read at a point.
        /// </summary>
        private const int PointLineHeight = 40;

        #endregion

        #region - Methods -

        /// <summary>
        /// The handle of the active (foreground) window.
        /// </summary>
        internal static long GetActiveWindowHnd()
        {
            return SafeNativeMethods.GetForegroundWindow().ToInt64();
        }

        /// <summary>
        /// The text of the line that starts at a point of the screen.
        /// </summary>
        /// <param name="x">The left of the text.</param>
        /// <param name="y">The middle of the line.</param>
        internal static string CapturePoint(int x, int y)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            return CaptureRectangle(x, screen.Right, y - PointLineHeight / 2, y + PointLineHeight / 2);
        }

        /// <summary>
        /// The text in a rectangle of the screen.
        /// </summary>
        internal static string CaptureRectangle(int left, int right, int top, int bottom)
        {
            return ScreenText.Read(Rectangle.FromLTRB(left, top, right, bottom));
        }

        /// <summary>
        /// The text of the active window.
        /// </summary>
        internal static string CaptureWindow()
        {
            return CaptureActiveWindow(CaptureWindow);
        }

        /// <summary>
        /// The text of the active window within a rectangle of the screen.
        /// </summary>
        internal static string CaptureWindow(int left, int right, int top, int bottom)
        {
            return CaptureRectangle(left, right, top, bottom);
        }

        /// <summary>
        /// The full text of the active window.
        /// </summary>
        internal static string CaptureWindowFullText()
        {
            return CaptureActiveWindow(CaptureWindowFullText);
        }

        /// <summary>
        /// The full text of the active window within a rectangle of the screen.
        /// </summary>
        internal static string CaptureWindowFullText(int left, int right, int top, int bottom)
        {
            return CaptureRectangle(left, right, top, bottom);
        }

        /// <summary>
        /// The text of the active window, read by OCR; bool.FalseString when OCR cannot run.
        /// </summary>
        internal static string CaptureWindowOCR()
        {
            return CaptureActiveWindow(CaptureWindowOCR);
        }

        /// <summary>
        /// The text in a rectangle of the screen, read by OCR; bool.FalseString when OCR cannot run.
        /// </summary>
        internal static string CaptureWindowOCR(int left, int right, int top, int bottom)
        {
            try
            {
                return CaptureRectangle(left, right, top, bottom);
            }
            catch (Exception ex)
            {
                Common.LogMessages("Error: CaptureWindowOCR - " + ex.Message);
                return bool.FalseString;
            }
        }

        /// <summary>
        /// The text of the active window, read by document imaging OCR; bool.FalseString when OCR
        /// cannot run.
        /// </summary>
        internal static string CaptureWindowOCRMODI()
        {
            return CaptureActiveWindow(CaptureWindowOCRMODI);
        }

        /// <summary>
        /// The text in a rectangle of the screen, read by document imaging OCR; bool.FalseString
        /// when OCR cannot run.
        /// </summary>
        internal static string CaptureWindowOCRMODI(int left, int right, int top, int bottom)
        {
            return CaptureWindowOCR(left, right, top, bottom);
        }

        /// <summary>
        /// The text of the active window, read by OCR when the window text holds none.
        /// </summary>
        internal static string CaptureWindowAutomatic()
        {
            return CaptureActiveWindow(CaptureWindowAutomatic);
        }

        /// <summary>
        /// The text in a rectangle of the screen, read by OCR when the window text holds none.
        /// </summary>
        internal static string CaptureWindowAutomatic(int left, int right, int top, int bottom)
        {
            string text = CaptureWindowFullText(left, right, top, bottom);
            if (string.IsNullOrEmpty(text))
            {
                text = CaptureWindowOCR(left, right, top, bottom);
            }
            return text;
        }

        /// <summary>
        /// Capture the rectangle of the active window on the screen.
        /// </summary>
        /// <param name="capture">The capture, with (left, right, top, bottom).</param>
        private static string CaptureActiveWindow(Func<int, int, int, int, string> capture)
        {
            WindowsLibrary.RECT rc;
            if (SafeNativeMethods.GetWindowRect(new IntPtr(GetActiveWindowHnd()), out rc) == 0)
            {
                WindowsLibrary.CheckLastWin32Error();
            }
            return capture(rc.Left, rc.Right, rc.Top, rc.Bottom);
        }

        #endregion
    }
}
