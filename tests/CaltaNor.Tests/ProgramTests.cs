/*
 * Runs the built CaltaNor.exe under mono, as a user would, and drives it with xdotool key presses.
 * Each run gets HOME set to a new temporary directory, so the settings and the log belong to a
 * first-time user. Searches are read back from the file that the browser writes through
 * STUB_BROWSER_LOG.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;

namespace CaltaNor.Tests
{
    /// <summary>
    /// The program run as its user runs it: started for a new user, with the hot key on the screen.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty home.
        /// </summary>
        private readonly string home = Path.Combine(Path.GetTempPath(), "caltanor-" + Guid.NewGuid().ToString("N"));

        private string[] Searches
        {
            // The log does not exist until the first search, and until then this returns an empty
            // array.
            get { return File.Exists(home + "/browser.log") ? File.ReadAllLines(home + "/browser.log") : new string[0]; }
        }

        private Process Start(string arguments)
        {
            Directory.CreateDirectory(home);
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CaltaNor.exe") + " " + arguments)
                { UseShellExecute = false };
            // The program keeps its settings and its log under this home. The log is checked at
            // .local/share/CaltaNor.
            startInfo.EnvironmentVariables["HOME"] = home;
            startInfo.EnvironmentVariables["STUB_BROWSER_LOG"] = home + "/browser.log";
            Process program = Process.Start(startInfo);
            // A first run shows the settings dialog; Enter takes its values.
            Assert.True(TextWindow.WaitFor(() => TextWindow.XDoTool("search --name Settings$").Length > 0));
            // The pauses give the dialog time to take focus, and then give the program time to
            // register its hot key, before keys are sent.
            Thread.Sleep(1000);
            TextWindow.XDoTool("key Return");
            Thread.Sleep(3000);
            return program;
        }

        private static void PressF9AndWaitForTheItemSelection()
        {
            TextWindow.XDoTool("key F9");
            // The wait ends when xdotool's search for the selection window prints more than two
            // lines.
            Assert.True(TextWindow.WaitFor(() => TextWindow.XDoTool("search --name \"^Mivoto F-Key$\"").Split('\n').Length > 2));
            Thread.Sleep(1000);
        }

        [Fact]
        public void HotKeySearchesTheItemOnTheScreenOrThePickedOneOfSeveral()
        {
            using (Process program = Start(string.Empty))
            {
                try
                {
                    using (new TextWindow(new Point(300, 300), "Year: 2008  Make: FORD  Model: FOCUS", "Part: ENGINE  Interchange: 601-00123A"))
                    {
                        TextWindow.XDoTool("key F9");
                        Assert.True(TextWindow.WaitFor(() => Searches.Length == 1));
                    }
                    Assert.Equal("http://www.partsvendor.example/gsearch.aspx?type=hollander&Hollander=1&q=601-00123A&system=PD", Searches[0]);
                    Assert.Contains("Item: 601-00123A Year: 2008 Make: FORD Model: FOCUS Part Type: ENGINE System: PD",
                        File.ReadAllText(home + "/.local/share/CaltaNor/CaltaNor.log"));

                    using (new TextWindow(new Point(300, 300), "Interchange: 601-00123A", "Also 602-55555B"))
                    {
                        // Cancel searches nothing; the second item picked is searched.
                        PressF9AndWaitForTheItemSelection();
                        TextWindow.XDoTool("key Escape");
                        Thread.Sleep(2000);
                        PressF9AndWaitForTheItemSelection();
                        // Down moves to the second listed item, and Return picks it.
                        TextWindow.XDoTool("key Down Return");
                        Assert.True(TextWindow.WaitFor(() => Searches.Length == 2));
                    }
                    Assert.EndsWith("q=602-55555B&system=PD", Searches[1]);
                }
                finally
                {
                    // The program does not end by itself after a search, so it is killed even when
                    // an assertion fails.
                    program.Kill();
                }
            }
        }

        [Fact]
        public void RunOnceEndsAfterTheSettingsDialog()
        {
            using (Process program = Start("/RunOnce"))
            {
                // Started with /RunOnce, the program must exit within 20 seconds once the settings
                // dialog is accepted.
                Assert.True(program.WaitForExit(20000));
            }
        }
    }
}
