using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaltaNor.Tests
{
    /// <summary>
    /// A window of the business system: lines of text shown on the screen, on a thread of its own.
    /// </summary>
    internal sealed class TextWindow : IDisposable
    {
        private Form form;

        internal TextWindow(Point location, params string[] lines)
        {
            using (ManualResetEvent shown = new ManualResetEvent(false))
            {
                Thread thread = new Thread(() =>
                {
                    form = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual,
                        Location = location, Size = new Size(700, 120), BackColor = Color.White };
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // The first line sits at the left edge and later lines are indented 30
                        // pixels, each 42 pixels lower; for example, line i = 2 is at (30, 89).
                        form.Controls.Add(new Label { Text = lines[i], Font = new Font("DejaVu Sans", 16), AutoSize = true,
                            Location = new Point(i == 0 ? 0 : 30, 5 + 42 * i) });
                    }
                    form.Shown += (s, e) => shown.Set();
                    // Application.Run blocks until the form closes, which is why the window needs
                    // a thread of its own.
                    Application.Run(form);
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                shown.WaitOne();
                // The extra second gives the window time to be drawn before anything reads the
                // screen.
                Thread.Sleep(1000);
            }
        }

        public void Dispose()
        {
            // Invoke runs Close on the thread that created the form, which ends Application.Run
            // there.
            form.Invoke(new Action(form.Close));
        }

        /// <summary>
        /// The folder of the stand-ins.
        /// </summary>
        internal static string Stubs
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"); }
        }

        /// <summary>
        /// Runs xdotool with arguments and returns what it prints.
        /// </summary>
        internal static string XDoTool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments)
                { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Waits up to 30 seconds for a condition.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            // 150 tries with 200 ms pauses make the 30 seconds, and the final check decides the
            // result.
            for (int i = 0; i < 150 && !condition(); i++) { Thread.Sleep(200); }
            return condition();
        }
    }
}
