// Stand-in for the Windows screen-text capture library that the program uses at home, which
// cannot be had here. It reads the text in a rectangle of the screen by grabbing that part of the
// screen and handing the image to tesseract, which must be on PATH.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TextCapture
{
    public static class ScreenText
    {
        /// <summary>
        /// The text shown in a rectangle of the screen.
        /// </summary>
        /// <returns>The text, with one line for each line on the screen.</returns>
        /// <exception cref="System.ComponentModel.Win32Exception">tesseract cannot be started.</exception>
        public static string Read(Rectangle area)
        {
            string image = Path.Combine(Path.GetTempPath(), "screentext-" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                using (Bitmap bitmap = new Bitmap(Math.Max(area.Width, 1), Math.Max(area.Height, 1)))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(area.Location, Point.Empty, bitmap.Size);
                    }
                    bitmap.Save(image, ImageFormat.Png);
                }

                ProcessStartInfo startInfo = new ProcessStartInfo("tesseract", "\"" + image + "\" stdout")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process tesseract = Process.Start(startInfo))
                {
                    string text = tesseract.StandardOutput.ReadToEnd();
                    tesseract.WaitForExit();
                    if (tesseract.ExitCode != 0)
                    {
                        throw new InvalidOperationException(tesseract.StandardError.ReadToEnd());
                    }
                    return string.Join("\n", text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            finally
            {
                File.Delete(image);
            }
        }
    }
}
