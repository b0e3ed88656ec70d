/*
 * Drives parts of the program directly in the test process. It starts the updater through a copied
 * program, registers hot keys around the settings dialog, runs one text capture on a shown window,
 * and calls OCR with tesseract unreachable. These tests write to Settings.Default and
 * GlobalVariables, so values left by one test are seen by the next.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CaltaNor.Library;
using CaltaNor.Properties;
using Xunit;

namespace CaltaNor.Tests
{
    public class PartsTests
    {
        [Fact]
        public void UpdaterStartsTheUpdateProgramInEachMode()
        {
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoUpdate.exe");
            string log = Path.GetTempFileName();
            File.Delete(program);
            // With AutoUpdate.exe removed, Run throws before starting anything, and it names the
            // full missing path.
            Assert.Equal(program, Assert.Throws<FileNotFoundException>(() => new Updater().RunCheckNow()).FileName);

            File.Copy(Path.Combine(TextWindow.Stubs, "update", "AutoUpdate.exe"), program);
            // The copied update program appends its argument to the file named by this variable,
            // one line per start.
            Environment.SetEnvironmentVariable("STUB_UPDATE_LOG", log);
            new Updater().RunCheckNow();
            new Updater().ShowConfiguration();
            new Updater().RunSilent();
            Assert.True(TextWindow.WaitFor(() => File.ReadAllLines(log).Length == 3));
            // The three processes run at the same time and may write in any order, so the lines
            // are sorted before comparing.
            Assert.Equal(new[] { "/checknow", "/configure", "/silent" }, File.ReadAllLines(log).OrderBy(l => l));
        }

        [Fact]
        public void SettingsDialogRegistersTheNewHotKeyInPlaceOfTheOld()
        {
            using (Form window = new Form())
            {
                // The hot keys are registered against this form's window, so they exist only while
                // the form is open.
                GlobalVariables.GlobalWindowHandle = window.Handle.ToInt32();
                Settings.Default.RunOnce = false;
                Settings.Default.HotKeyModifier = 0;
                Settings.Default.HotKeyVirtualKey = (uint)Keys.F9;
                // The settings are loaded so that the first registration uses F9 with no modifier.
                Common.LoadUserSettings();
                WindowsLibrary.WindowsRegisterHotKey();

                using (FormUserSettings dialog = new FormUserSettings())
                {
                    dialog.Show();
                    ((CheckBox)dialog.Controls.Find("checkBoxCtrl", false)[0]).Checked = true;
                    ((ComboBox)dialog.Controls.Find("comboBoxFKey", false)[0]).SelectedItem = "F8";
                    ((ComboBox)dialog.Controls.Find("comboBoxBusinessSystem", false)[0]).SelectedItem = "Yard Manager";
                    ((Button)dialog.Controls.Find("buttonOK", false)[0]).PerformClick();
                }

                Assert.Equal("Yard Manager", Settings.Default.MyBusinessSystem);
                Assert.Contains("Yard Manager", GlobalVariables.BusinessSystemSetting);
                Assert.Equal("Ctrl + F8", Common.GetHotKeyString());
                // Ctrl + F8 is held now, so a second hold of it is refused; F9 is free again.
                Assert.Throws<Win32Exception>(() => WindowsLibrary.WindowsRegisterHotKey());
                GlobalVariables.HotKeyModifier = 0;
                GlobalVariables.HotKeyVirtualKey = (uint)Keys.F9;
                // This registration of F9 succeeds, which shows that the dialog released the old
                // key.
                WindowsLibrary.WindowsRegisterHotKey();
                WindowsLibrary.WindowsUnRegisterHotKey();
                WindowsLibrary.WindowsUnRegisterHotKey();
            }
        }

        [Fact]
        public void PointAndAreaEntriesCaptureAtTheirCoordinates()
        {
            Settings.Default.MyBusinessSystem = "Counter Point";
            Common.LoadUserSettings();
            Common.ExtractSystemSettings();
            GlobalVariables.TextCaptureItem = new TextCaptureItem();
            using (new TextWindow(Point.Empty, "2008 FORD FOCUS", "Parts: 601-00123A 601-00124B"))
            {
                // ProcessTextCapture is private and static, so it is reached by reflection. It
                // runs while the text window is still open.
                typeof(FormMain).GetMethod("ProcessTextCapture", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }

            Assert.Equal(new[] { "601-00123A", "601-00124B" }, GlobalVariables.TextCaptureItem.Items);
            // The fourth value is the short code of the business system "Counter Point".
            Assert.Equal("2008 FORD FOCUS CP", string.Join(" ", GlobalVariables.TextCaptureItem.Year,
                GlobalVariables.TextCaptureItem.Make, GlobalVariables.TextCaptureItem.Model, GlobalVariables.TextCaptureItem.System));
        }

        [Fact]
        public void OcrWithoutTesseractIsNotAvailable()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // With PATH pointing nowhere, tesseract cannot be started. PATH is restored in finally
            // so that later tests can find it again.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try
            {
                // CaptureWindowOCR reports that failure as the string "False" and does not throw.
                Assert.Equal(bool.FalseString, TextCaptureUI.CaptureWindowOCR(0, 200, 0, 100));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
