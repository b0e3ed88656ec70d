/*
 * Runs a hidden tray application that registers a global hot key and, when the key is pressed,
 * captures text from the active window, pulls part numbers and vehicle details out of it, and
 * opens a browser search for the chosen part. FormMain_Load stores the window handle, registers
 * the hot key and starts a delayed update check on a separate thread. WndProc receives the hot key
 * message and calls ProcessHotKeyData on the UI thread. ProcessHotKeyData resets the shared
 * GlobalVariables.TextCaptureItem, ProcessTextCapture fills it from each capture setting, and the
 * result is chosen, searched, logged and reported in a tray balloon. Dispose unregisters the hot
 * key and saves user settings, once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using CaltaNor.Library;
using System.Threading;
using System.Text;
using System.IO;
using System.Security.Principal;
using CaltaNor.Properties;
using System.Text.RegularExpressions;
using System.Web;

namespace CaltaNor
{
    /// <summary>
    /// Hidden, minimized form with no taskbar button whose only visible parts are the tray icon,
    /// its context menu and balloon tips; the form exists to own a window handle that receives hot
    /// key messages.
    /// </summary>
    public class FormMain : Form
    {
        #region - Fields -

        /// <summary>
        /// Set at the end of the first Dispose so cleanup runs once, and checked in FormMain_Load
        /// to stop setup after RunOnce has closed the form.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Created only when not in command-line first-run mode, so it stays null in that mode; the
        /// Exit handler aborts it.
        /// </summary>
        private Thread threadSilentUpdate;
        /// <summary>
        /// Static so the static ProcessTextCapture can record why OCR failed; ProcessHotKeyData
        /// clears it on each hot key press and appends it to the "Unable to find" balloon.
        /// </summary>
        private static string ocrMessage;

        /// <summary>
        /// Owns the context menu and tray icon created in InitializeComponent, and Dispose disposes
        /// it, which removes the tray icon.
        /// </summary>
        private IContainer components;
        private ContextMenuStrip contextMenuStripMain;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem checkUpdatesToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem autoUpdatesToolStripMenuItem;
        /// <summary>
        /// Carries every user-facing message through ShowMessage, and its text shows the title plus
        /// the current hot key string.
        /// </summary>
        private NotifyIcon notifyIconTaskBar;
        private ToolStripMenuItem aboutToolStripMenuItem;

        #endregion

        #region - Constructor -

        /// <summary>
        /// Initializes a new instance of the FormMain class.
        /// </summary>
        public FormMain()
        {
            // Builds the menu and tray icon and hooks FormMain_Load to the Load event; the tray
            // icon becomes visible here, before Load runs.
            InitializeComponent();
        }

        #endregion

        #region - Events -

        /// <summary>
        /// Event handler for the FormMain Load event.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Any failure during startup is only logged, so the application keeps running in the
            // tray, possibly without a registered hot key.
            try
            {
                // First launch after install: the settings dialog is shown before user settings
                // are loaded, so the values chosen there are the ones LoadUserSettings then reads.
                if (Settings.Default.RunOnce) 
                {
                    ShowMessage("Select your Settings.");
                    RunOnce();
                }

                // Runs on every start, after the first-run dialog when there is one.
                Common.LoadUserSettings();    // Load User Settings

                // Configure Application
                if (disposed) { return; }

                // Reading Handle forces the window handle to be created, so a window exists for
                // WndProc to receive the hot key message even though the form is never shown; the
                // handle is stored before the hot key is registered.
                GlobalVariables.GlobalWindowHandle = this.Handle.ToInt32();
                WindowsLibrary.WindowsRegisterHotKey();
                // Hides the form, which only serves as a message target.
                this.Visible = false;
                this.Text = Common.AssemblyTitle;
                // Example: a hot key string of "F9" gives tray text of the title followed by " (
                // F9 ) ".
                this.notifyIconTaskBar.Text = Common.AssemblyTitle + " ( " + Common.GetHotKeyString() + " ) ";

                // Start the Updater service
                if (!GlobalVariables.IsCmdRunOnce)
                {
                    // The thread is not marked as background, so while it sleeps or runs it keeps
                    // the process alive after the form closes; the Exit handler aborts it and ends
                    // the process explicitly.
                    threadSilentUpdate = new Thread(StartSilentUpdate);
                    threadSilentUpdate.Start();
                }

                // Startup balloon confirming the business system and hot key in effect.
                this.ShowMessage(string.Format(CultureInfo.CurrentCulture, 
                    "Business System: {0}\nF-Key: {1}", Settings.Default.MyBusinessSystem, Common.GetHotKeyString()));
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace is dropped.
                Common.LogMessages("Error: FormMain_Load - " + ex.Message);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">The Boolean value which represents whether the resources 
        /// managed by the container or not.</param>
        protected override void Dispose(bool disposing)
        {
            // Guard so a second Dispose call neither unregisters the hot key nor saves settings
            // again.
            if (!disposed)
            {
                try
                {
                    // Managed components are released only on an explicit Dispose, not from a
                    // finalizer.
                    if (disposing && (components != null))
                    {
                        components.Dispose();
                    }

                    // Unregistering and saving run on both the disposing and the finalizer paths.
                    WindowsLibrary.WindowsUnRegisterHotKey();
                    Common.SaveUserSettings();
                    // Set only when both calls succeed; if either throws, the flag stays false,
                    // yet base.Dispose still runs from the finally block.
                    disposed = true;
                }
                finally
                {
                    // Runs even when unregistering or saving throws, so the form's own resources
                    // are always released.
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// A callback method to process messages.
        /// </summary>
        /// <param name="m">The Message structure representing the message.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The message is checked here and then always handed on to base.WndProc in the finally
            // block, so default processing also happens for hot key messages and when handling
            // throws.
            try
            {
                // Process hot key message
                if (m.Msg == 0x0312)
                {
                    // WParam carries the id given when the hot key was registered; only the id in
                    // GlobalVariables.GlobalAtomID triggers a capture, and other hot key ids are
                    // ignored.
                    if (m.WParam.ToInt32() == GlobalVariables.GlobalAtomID)
                    {
                        // Runs synchronously on the UI thread, so the selection dialog and capture
                        // block message processing until they finish.
                        this.ProcessHotKeyData();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so a failed capture cannot break the message
                // loop.
                Common.LogMessages("Error: WndProc - " + ex.Message);
            }
            finally
            {
                base.WndProc(ref m);
            }
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Run first time after installation.
        /// </summary>
        private void RunOnce()
        {
            // Any failure is only logged; if it happens before Save, RunOnce is never persisted as
            // false and the dialog appears again on the next launch.
            try
            {
                // Copies stored values from a previous application version into the current
                // settings before the dialog shows them.
                Settings.Default.Upgrade();
                // Set to true while the dialog is open, where the settings form can see that this
                // is the first run.
                Settings.Default.RunOnce = true;
                using (FormUserSettings frm = new FormUserSettings())
                {
                    frm.ShowDialog();
                }
                // Cleared and saved only after the dialog closes, whatever result it returns, so
                // later launches skip first-run setup.
                Settings.Default.RunOnce = false;
                Settings.Default.Save();

                // The ShowDialog call above has no owner window, as the form has not been shown at
                // this point.
                this.ShowMessage("Your Settings saved.");
                
                // if running from command line, exit after first run
                if (GlobalVariables.IsCmdRunOnce)
                {
                    // Gives the confirmation balloon two seconds before the process exits in
                    // command-line first-run mode.
                    Thread.Sleep(2000);
                    this.Close();
                    // Ends the message loop; Close above runs Dispose, which is what makes
                    // FormMain_Load stop early.
                    Application.Exit(); 
                }
            }
            catch (Exception ex)
            {
                Common.LogMessages("Error: RunOnce - " + ex.Message);
            }
        }

        /// <summary>
        /// Show ToolTip of the Notifications.
        /// </summary>
        /// <param name="message">String value of the message to show.</param>
        private void ShowMessage(string message)
        {
            // Every balloon uses the assembly title as its heading and asks for a 9000 ms display
            // time.
            this.notifyIconTaskBar.ShowBalloonTip(9000, Common.AssemblyTitle, message, ToolTipIcon.Info);
        }

        /// <summary>
        /// Event handler for the Settings Menu.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item and a double-click on the tray icon both lead to ShowSettings.
            this.ShowSettings();
        }

        /// <summary>
        /// Show the Settings dialog.
        /// </summary>
        private void ShowSettings()
        {
            // Modal with this form as owner; the using block disposes the dialog after it closes.
            using (FormUserSettings frm = new FormUserSettings())
            {
                frm.ShowDialog(this);
            }
            // Refreshes the tray text after the dialog closes, as the hot key may have been
            // changed there.
            this.notifyIconTaskBar.Text = Common.AssemblyTitle + " ( " + Common.GetHotKeyString() + " ) ";
        }

        /// <summary>
        /// Event handler for doubleclick on the notify icon in taskbar.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void notifyIconTaskBar_DoubleClick(object sender, EventArgs e)
        {
            // Same path as the Settings menu item.
            ShowSettings();
        }

        /// <summary>
        /// Event handler for the Check for Updates Menu.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void checkUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A missing file is reported with its own message in a balloon, and the file path is
            // also logged; any other error shows a generic balloon.
            try
            {
                // A new updater is created for each click; no updater instance is kept between
                // calls.
                Updater caltaNorUpdater = new Updater();
                caltaNorUpdater.RunCheckNow();
            }
            catch (FileNotFoundException fnfe)
            {
                Common.LogMessages("Error: CheckUpdatesMenu - " + fnfe.Message + " File Path: " + fnfe.FileName);
                this.ShowMessage(fnfe.Message);
            }
            catch (Exception ex)
            {
                Common.LogMessages("Error: CheckUpdatesMenu - " + ex.Message);
                this.ShowMessage("Error Check for Updates!");
            }
        }

        /// <summary>
        /// Event handler for the Auto Updates Menu.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void autoUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same error handling as the check-for-updates handler, and its file-not-found log
            // entry uses the same "CheckUpdatesMenu" label.
            try
            {
                Updater caltaNorUpdater = new Updater();
                caltaNorUpdater.ShowConfiguration();
            }
            catch (FileNotFoundException fnfe)
            {
                Common.LogMessages("Error: CheckUpdatesMenu - " + fnfe.Message + " File Path: " + fnfe.FileName);
                this.ShowMessage(fnfe.Message);
            }
            catch (Exception ex)
            {
                Common.LogMessages("Error: AutoUpdatesMenu - " + ex.Message);
                this.ShowMessage("Error Auto Updates!");
            }
        }

        /// <summary>
        /// Start the Updater in the silent mode.
        /// </summary>
        private static void StartSilentUpdate()
        {
            // Runs on threadSilentUpdate; failures are only logged because there is no UI to
            // report to from this thread.
            try
            {
                // Waits one minute after startup before the first silent update check.
                Thread.Sleep(60000);
                Updater caltaNorUpdater = new Updater();
                caltaNorUpdater.RunSilent();
            }
            catch (FileNotFoundException fnfe)
            {
                // Missing-file errors are logged with the file path that caused them.
                Common.LogMessages("Error: StartSilentUpdate - " + fnfe.Message + " File Path: " + fnfe.FileName);
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Common.LogMessages("Error: StartSilentUpdate - " + ex.Message);
            }
        }

        /// <summary>
        /// Event handler for the About Menu.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the product page in the default browser; a failure to start the browser is
            // only logged.
            try
            {
                System.Diagnostics.Process.Start("http://www.partsvendor.example/FKey");
            }
            catch (Exception ex)
            {
                Common.LogMessages("Error: AboutMenu - " + ex.Message);
            }
        }

        /// <summary>
        /// Event handler for the Exit Menu.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The outer try swallows every exception so that the finally block is always reached
            // and ends the process.
            try
            {
                try
                {
                    // Stops the update thread whether it is still sleeping or already running the
                    // updater.
                    this.threadSilentUpdate.Abort();
                }
                catch (ThreadAbortException) { }
                // Close triggers Dispose, so the hot key is unregistered and settings are saved
                // before the process ends.
                this.Close();
            }
            catch (Exception) { }
            finally
            {
                // Application.Exit stops the message loop, and Environment.Exit(0) then ends the
                // process even if any foreground thread is still running.
                Application.Exit();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Process Hot Key Action.
        /// </summary>
        private void ProcessHotKeyData()
        {
            // Each hot key press builds a fresh capture result, so nothing carries over from the
            // previous press.
            try
            {
                // Set when the capture yields nothing, when a single item maps to nothing, or when
                // no item exists; it triggers the "Unable to find" balloon.
                bool messageNotFound = false;
                GlobalVariables.TextCaptureItem = new TextCaptureItem();
                GlobalVariables.TextCaptureItem.SelectedItem = string.Empty;
                ocrMessage = string.Empty;

                // OCR capture can be slow, so a wait balloon is shown first; the comparison is on
                // the upper-cased setting, so "ocr(mdi)" also matches.
                if (Settings.Default.ScreenCaptureMethod.ToUpper(CultureInfo.CurrentCulture) == "OCR" ||
                    Settings.Default.ScreenCaptureMethod.ToUpper(CultureInfo.CurrentCulture) == "OCR(MDI)")
                {
                    ShowMessage("Processing OCR Request. Please wait...");
                }

                // Runs before ProcessTextCapture; keep this order when moving either call.
                Common.ExtractSystemSettings();

                // Perform Text Capture
                ProcessTextCapture();

                // Display Item Selection Dialog
                if (!Common.IsTextCaptureItemEmpty(GlobalVariables.TextCaptureItem))
                {
                    // Several candidates open the selection dialog, one is taken as is, and with
                    // none SelectedItem stays empty.
                    if (GlobalVariables.TextCaptureItem.Items.Count > 1) 
                    {
                        using (FormItemSelection frmSelect = new FormItemSelection())
                        {
                            frmSelect.ShowDialog(this);
                        }
                    }
                    else if (GlobalVariables.TextCaptureItem.Items.Count == 1) 
                    { 
                        // Example: Items of ["123-45678"] sets SelectedItem to "123-45678" without
                        // showing a dialog.
                        GlobalVariables.TextCaptureItem.SelectedItem = GlobalVariables.TextCaptureItem.Items[0]; 
                    }

                    // Open Browser to Search Add-On Page
                    if (!string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.SelectedItem))
                    {
                        // The search uses the converted value, while the balloon and the log show
                        // the item as it was selected.
                        string SelectedItem = GlobalVariables.TextCaptureItem.SelectedItem;
                        // An empty result here counts as "not found".
                        SelectedItem = Common.GetInterchangeFromHollander(SelectedItem);

                        if (!string.IsNullOrEmpty(SelectedItem))
                        {
                            // Placeholders in the template are replaced with URL-encoded capture
                            // values, so spaces and symbols in the item or system cannot break the
                            // query string.
                            string url = "http://www.partsvendor.example/gsearch.aspx?type=hollander&Hollander=1&q={i}&system={s}";

                            url = url.Replace("{i}", HttpUtility.UrlEncode(SelectedItem));
                            url = url.Replace("{y}", HttpUtility.UrlEncode(GlobalVariables.TextCaptureItem.Year));
                            url = url.Replace("{m}", HttpUtility.UrlEncode(GlobalVariables.TextCaptureItem.Make));
                            url = url.Replace("{o}", HttpUtility.UrlEncode(GlobalVariables.TextCaptureItem.Model));
                            url = url.Replace("{t}", HttpUtility.UrlEncode(GlobalVariables.TextCaptureItem.PartType));
                            url = url.Replace("{s}", HttpUtility.UrlEncode(GlobalVariables.TextCaptureItem.System));

                            // Opens the search in the default browser.
                            System.Diagnostics.Process.Start(url);
                            // The first line of the balloon pairs the display label with the
                            // selected item.
                            string message = string.Format(CultureInfo.CurrentCulture, 
                                "{0}: {1}", GlobalVariables.ItemDisplayLabel, GlobalVariables.TextCaptureItem.SelectedItem);

                            // The vehicle line is added when at least one of year, make, model
                            // display or part type has a value; Common.GetStringValue formats each
                            // of the four values.
                            if (!string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.Year) || 
                                !string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.Make) ||
                                !string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.ModelDisplay) || 
                                !string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.PartType))
                            {
                                message += string.Format(CultureInfo.CurrentCulture, "\n{0} {1} {2}\nPart Type: {3}",
                                    Common.GetStringValue(GlobalVariables.TextCaptureItem.Year), 
                                    Common.GetStringValue(GlobalVariables.TextCaptureItem.Make), 
                                    Common.GetStringValue(GlobalVariables.TextCaptureItem.ModelDisplay),
                                    Common.GetStringValue(GlobalVariables.TextCaptureItem.PartType));
                            }

                            ShowMessage(message);
                        }
                        else
                        {
                            // The selected item converted to an empty value, so there is nothing
                            // to search for.
                            messageNotFound = true;
                        }
                    }
                    else if (GlobalVariables.TextCaptureItem.Items.Count == 0)
                    {
                        // Reached only when SelectedItem is empty; with several items and an empty
                        // selection after the dialog, neither flag nor balloon is set and the
                        // press ends silently after logging.
                        messageNotFound = true;
                    }

                    // log to file
                    StringBuilder str = new StringBuilder();
                    // The log line is written whether or not a search was opened, listing every
                    // candidate together with the selected item and the parsed vehicle fields.
                    str.Append("Items: " + string.Join(", ", GlobalVariables.TextCaptureItem.Items.ToArray()));
                    str.Append(" Item: " + GlobalVariables.TextCaptureItem.SelectedItem);
                    str.Append(" Year: " + GlobalVariables.TextCaptureItem.Year);
                    str.Append(" Make: " + GlobalVariables.TextCaptureItem.Make);
                    str.Append(" Model: " + GlobalVariables.TextCaptureItem.Model);
                    str.Append(" Part Type: " + GlobalVariables.TextCaptureItem.PartType);
                    str.Append(" System: " + GlobalVariables.TextCaptureItem.System);
                    Common.LogMessages(str.ToString());
                }
                else { messageNotFound = true; }

                // Reports failure using the display label of the first capture setting; an empty
                // settings list makes that index throw, which the catch below reports as a generic
                // error.
                if (messageNotFound)
                {
                    string msg = string.Format(CultureInfo.CurrentCulture, 
                        "Unable to find {0}.\nBusiness System: {1} ",
                        GlobalVariables.TextCaptureSettings[0].ItemDisplayLabel, Settings.Default.MyBusinessSystem);

                    // Adds the OCR unavailability reason recorded by ProcessTextCapture.
                    if (!string.IsNullOrEmpty(ocrMessage)) { msg = msg + "\n" + ocrMessage;  }

                    ShowMessage(msg);
                }
            }
            catch (Exception ex)
            {
                // Errors rethrown by ProcessTextCapture also end up here.
                Common.LogMessages("Error: ProcessHotKeyData - " + ex.Message);
                this.ShowMessage("Error occured!");
            }
        }

        /// <summary>
        /// Process Text Capture.
        /// </summary>
        private static void ProcessTextCapture()
        {
            // Fills GlobalVariables.TextCaptureItem, which the caller must create beforehand; it
            // reads each capture setting in order and merges what each one finds.
            try
            {
                string textData = string.Empty;
                // The active window's bounds are read once and shared by every capture setting
                // that uses window coordinates.
                long windowHandle = TextCaptureUI.GetActiveWindowHnd();
                WindowsLibrary.RECT rc;
                int retval = SafeNativeMethods.GetWindowRect(new IntPtr(windowHandle), out rc);
                // GetWindowRect returns zero on failure, and only then is the last Win32 error
                // checked.
                if (retval == 0)
                {
                    WindowsLibrary.CheckLastWin32Error();
                }

                int left = rc.Left;
                int right = rc.Right;
                int top = rc.Top;
                int bottom = rc.Bottom;

                // loop capture for alternate settings
                foreach (TextCaptureSetting TCS in GlobalVariables.TextCaptureSettings)
                {
                    // The type is upper-cased before matching, so the TextCaptureTypes constants
                    // must be upper-case to match.
                    switch(TCS.Type.ToUpper(CultureInfo.CurrentCulture))
                    {
                        // Point and area captures use the setting's own coordinates; every other
                        // type falls through to the global capture method.
                        case TextCaptureTypes.POINT:
                            textData = TextCaptureUI.CapturePoint(TCS.Left, TCS.Top);
                            break;
                        case TextCaptureTypes.AREA:
                            textData = TextCaptureUI.CaptureRectangle(TCS.Left, TCS.Right, TCS.Top, TCS.Bottom);
                            break;
                        default:
                            // The global ScreenCaptureMethod picks the capture technique, and
                            // UseCoordinates decides whether it is limited to the active window's
                            // bounds.
                            switch (Settings.Default.ScreenCaptureMethod.ToUpper(CultureInfo.CurrentCulture))
                            {
                                case "WINDOW":
                                    if (Settings.Default.UseCoordinates)
                                    { textData = TextCaptureUI.CaptureWindow(left, right, top, bottom); }
                                    else
                                    { textData = TextCaptureUI.CaptureWindow(); }
                                    break;
                                case "FULLTEXT":
                                    if (Settings.Default.UseCoordinates)
                                    { textData = TextCaptureUI.CaptureWindowFullText(left, right, top, bottom); }
                                    else
                                    { textData = TextCaptureUI.CaptureWindowFullText(); }
                                    break;
                                case "OCR":
                                    if (Settings.Default.UseCoordinates)
                                    { textData = TextCaptureUI.CaptureWindowOCR(left, right, top, bottom); }
                                    else
                                    { textData = TextCaptureUI.CaptureWindowOCR(); }
                                    // The OCR capture returns the text "False" when OCR cannot be
                                    // used; this becomes empty data plus a reason that is shown in
                                    // the failure balloon.
                                    if (textData == bool.FalseString)
                                    {
                                        textData = string.Empty;
                                        ocrMessage = "OCR is not available.";
                                    }
                                    break;
                                case "OCR(MDI)":
                                    if (Settings.Default.UseCoordinates)
                                    { textData = TextCaptureUI.CaptureWindowOCRMODI(left, right, top, bottom); }
                                    else
                                    { textData = TextCaptureUI.CaptureWindowOCRMODI(); }
                                    // Same "False" result as the OCR branch, with its own reason
                                    // text.
                                    if (textData == bool.FalseString)
                                    {
                                        textData = string.Empty;
                                        ocrMessage = "OCR (Microsoft Office Document Imaging) is not available.";
                                    }
                                    break;
                                // Any unrecognized or automatic method uses the automatic capture.
                                default:
                                    if (Settings.Default.UseCoordinates)
                                    { textData = TextCaptureUI.CaptureWindowAutomatic(left, right, top, bottom); }
                                    else
                                    { textData = TextCaptureUI.CaptureWindowAutomatic(); }
                                    break;
                            }
                            break;
                    }

                    // Raw captured text is logged only in debug mode.
                    if (Settings.Default.Debug) { Common.LogMessages("Text Captured Data: " + textData); }

                    // Parse Text Captured Data
                    if (!string.IsNullOrEmpty(textData))
                    {
                        // parse item
                        if (TCS.ItemsSettings != null)
                        {
                            // Every data setting adds its matches to the shared item list, so
                            // items build up across all capture settings.
                            foreach (DataSetting dataSetting in TCS.ItemsSettings)
                            {
                                List<string> items = Common.GetItemsFromData(textData, dataSetting);
                                if (items.Count > 0)
                                {
                                    foreach (String item in items)
                                    {
                                        // check for duplicate item
                                        string findresult = GlobalVariables.TextCaptureItem.Items.Find(s => s == item);
                                        if (string.IsNullOrEmpty(findresult)) { GlobalVariables.TextCaptureItem.Items.Add(item); }
                                    }
                                }
                            }
                        }

                        // parse hollander items
                        if (Settings.Default.HollanderScan || GlobalVariables.TextCaptureSettings[0].SupportHollanderScan)
                        {
                            // Matches a word-boundary start, three digits, a hyphen or em dash, 3
                            // to 10 digits and up to 6 word characters; Example: "see 123-4567AB"
                            // yields "123-4567AB", while "12-3456" yields nothing.
                            Regex reg = new Regex(@"\b\d{3}(-|—)\d{3,10}\w{0,6}", RegexOptions.IgnoreCase);
                            MatchCollection matches = reg.Matches(textData);
                            foreach (Match matchItem in matches)
                            {
                                string item = matchItem.ToString();
                                // check for duplicate item
                                string findresult = GlobalVariables.TextCaptureItem.Items.Find(s => s == item);
                                if (string.IsNullOrEmpty(findresult)) { GlobalVariables.TextCaptureItem.Items.Add(item); }
                            }
                        }

                        // parse year
                        if (string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.Year))
                        {
                            List<string> items = Common.GetItemsFromData(textData, TCS.YearSetting);
                            if (items.Count > 0)
                            {
                                // Only the first match is used, normalized through
                                // Common.Get4DigitYear.
                                GlobalVariables.TextCaptureItem.Year = Common.Get4DigitYear(items[0]);
                            }
                        }

                        // parse make
                        if (string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.Make))
                        {
                            // As with year, only the first match is kept, and only if no earlier
                            // setting found a make.
                            List<string> items = Common.GetItemsFromData(textData, TCS.MakeSetting);
                            if (items.Count > 0)
                            {
                                GlobalVariables.TextCaptureItem.Make = items[0];
                            }
                        }

                        // parse model
                        if (string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.Model))
                        {
                            // Model is filled here, while the balloon in ProcessHotKeyData shows
                            // ModelDisplay instead.
                            List<string> items = Common.GetItemsFromData(textData, TCS.ModelSetting);
                            if (items.Count > 0)
                            {
                                GlobalVariables.TextCaptureItem.Model = items[0];
                            }
                        }

                        // parse part type
                        if (string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.PartType))
                        {
                            // First match wins, as for the other vehicle fields.
                            List<string> items = Common.GetItemsFromData(textData, TCS.PartTypeSetting);
                            if (items.Count > 0)
                            {
                                GlobalVariables.TextCaptureItem.PartType = items[0];
                            }
                        }

                        // parse system
                        if (string.IsNullOrEmpty(GlobalVariables.TextCaptureItem.System))
                        {
                            // Feeds the system placeholder of the search URL in ProcessHotKeyData.
                            List<string> items = Common.GetItemsFromData(textData, TCS.SystemSetting);
                            if (items.Count > 0)
                            {
                                GlobalVariables.TextCaptureItem.System = items[0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, the exception is rethrown so ProcessHotKeyData shows its error
                // balloon; whatever items were parsed before the failure remain in the shared
                // capture item.
                Common.LogMessages("Error: ProcessTextCapture - " + ex.Message); throw;
            }
        }

        #endregion

        #region - Designer -

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label labelApp;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.contextMenuStripMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconTaskBar = new System.Windows.Forms.NotifyIcon(this.components);
            labelApp = new System.Windows.Forms.Label();
            this.contextMenuStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelApp
            // 
            labelApp.AutoSize = true;
            labelApp.BackColor = System.Drawing.Color.White;
            labelApp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            labelApp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            labelApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelApp.ForeColor = System.Drawing.Color.Red;
            labelApp.Location = new System.Drawing.Point(-3, 31);
            labelApp.Name = "labelApp";
            labelApp.Size = new System.Drawing.Size(206, 58);
            labelApp.TabIndex = 1;
            labelApp.Text = "Mivoto Products \r\nF-Key";
            labelApp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            labelApp.UseCompatibleTextRendering = true;
            // 
            // contextMenuStripMain
            // 
            this.contextMenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.checkUpdatesToolStripMenuItem,
            this.autoUpdatesToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStripMain.Name = "contextMenuStripMain";
            this.contextMenuStripMain.Size = new System.Drawing.Size(196, 136);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.settingsToolStripMenuItem.ForeColor = System.Drawing.Color.Navy;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.settingsToolStripMenuItem.Text = "Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // checkUpdatesToolStripMenuItem
            // 
            this.checkUpdatesToolStripMenuItem.ForeColor = System.Drawing.Color.Navy;
            this.checkUpdatesToolStripMenuItem.Name = "checkUpdatesToolStripMenuItem";
            this.checkUpdatesToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.checkUpdatesToolStripMenuItem.Text = "Check for Updates...";
            this.checkUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkUpdatesToolStripMenuItem_Click);
            // 
            // autoUpdatesToolStripMenuItem
            // 
            this.autoUpdatesToolStripMenuItem.ForeColor = System.Drawing.Color.Navy;
            this.autoUpdatesToolStripMenuItem.Name = "autoUpdatesToolStripMenuItem";
            this.autoUpdatesToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.autoUpdatesToolStripMenuItem.Text = "Auto Updates...";
            this.autoUpdatesToolStripMenuItem.Click += new System.EventHandler(this.autoUpdatesToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.ForeColor = System.Drawing.Color.Navy;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.aboutToolStripMenuItem.Text = "About Mivoto F-Key...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // notifyIconTaskBar
            // 
            this.notifyIconTaskBar.ContextMenuStrip = this.contextMenuStripMain;
            this.notifyIconTaskBar.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconTaskBar.Icon")));
            this.notifyIconTaskBar.Visible = true;
            this.notifyIconTaskBar.DoubleClick += new System.EventHandler(this.notifyIconTaskBar_DoubleClick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(203, 172);
            this.Controls.Add(labelApp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.contextMenuStripMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
