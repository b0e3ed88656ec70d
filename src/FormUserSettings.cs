/*
 * Settings dialog for the business system, the hot key, the screen capture method and three flags.
 * Load copies the values from Settings.Default into the controls. OK writes them back and saves
 * them. After the first run, OK also reapplies the hot key and business system through Common and
 * WindowsLibrary. The hot key modifiers use bit 2 for Ctrl, 1 for Alt and 4 for Shift, the same
 * bits that Common.GetHotKeyString reads. Cancel only closes the dialog with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using CaltaNor.Library;
using CaltaNor.Properties;

namespace CaltaNor
{
    public class FormUserSettings : Form
    {
        #region - Fields -

        private ComboBox comboBoxBusinessSystem;
        private CheckBox checkBoxCtrl;
        private CheckBox checkBoxAlt;
        private CheckBox checkBoxShift;
        private ComboBox comboBoxFKey;
        private ComboBox comboBoxCaptureMethod;
        private CheckBox checkBoxUseCoordinates;
        private CheckBox checkBoxHollanderScan;
        private CheckBox checkBoxDebug;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion

        #region - Constructor -

        /// <summary>
        /// Initializes a new instance of the FormUserSettings class.
        /// </summary>
        public FormUserSettings()
        {
            InitializeComponent();
        }

        #endregion

        #region - Events -

        /// <summary>
        /// Event handler for the FormUserSettings Load event: shows the saved settings.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void FormUserSettings_Load(object sender, EventArgs e)
        {
            this.Text = Common.AssemblyTitle + " Settings";
            this.comboBoxBusinessSystem.Items.AddRange(Common.GetBusinessSystemNames());
            // A saved name that is not in the list leaves SelectedIndex at -1, which the next
            // check handles.
            this.comboBoxBusinessSystem.SelectedItem = Settings.Default.MyBusinessSystem;
            if (this.comboBoxBusinessSystem.SelectedIndex < 0 && this.comboBoxBusinessSystem.Items.Count > 0)
            {
                // Falls back to the first system so that OK never saves a null name while the list
                // has entries.
                this.comboBoxBusinessSystem.SelectedIndex = 0;
            }

            for (int key = 1; key <= 12; key++) { this.comboBoxFKey.Items.Add("F" + key); }
            // The items run from F1 to F12 in order, so the index is the offset from Keys.F1; a
            // saved Keys.F9 selects index 8, "F9".
            this.comboBoxFKey.SelectedIndex = (int)Settings.Default.HotKeyVirtualKey - (int)Keys.F1;
            // Each check box tests its own bit; a saved modifier of 6 (2 | 4) checks Ctrl and
            // Shift and leaves Alt clear.
            this.checkBoxCtrl.Checked = (Settings.Default.HotKeyModifier & 2) != 0;
            this.checkBoxAlt.Checked = (Settings.Default.HotKeyModifier & 1) != 0;
            this.checkBoxShift.Checked = (Settings.Default.HotKeyModifier & 4) != 0;

            this.comboBoxCaptureMethod.SelectedItem = Settings.Default.ScreenCaptureMethod;
            this.checkBoxUseCoordinates.Checked = Settings.Default.UseCoordinates;
            this.checkBoxHollanderScan.Checked = Settings.Default.HollanderScan;
            this.checkBoxDebug.Checked = Settings.Default.Debug;
        }

        /// <summary>
        /// Event handler for the OK button: saves the settings and, when the program is already
        /// running, registers the new hot key and loads the chosen business system.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">The EventArgs that contains the event data.</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Settings.Default.MyBusinessSystem = (string)this.comboBoxBusinessSystem.SelectedItem;
                // Builds the modifier from the same bits that Load reads; Ctrl with Shift gives 2
                // | 4 = 6.
                Settings.Default.HotKeyModifier = (uint)((this.checkBoxCtrl.Checked ? 2 : 0) |
                    (this.checkBoxAlt.Checked ? 1 : 0) | (this.checkBoxShift.Checked ? 4 : 0));
                // Reverses the mapping used in Load: index 8 gives Keys.F1 + 8, which is Keys.F9.
                Settings.Default.HotKeyVirtualKey = (uint)((int)Keys.F1 + this.comboBoxFKey.SelectedIndex);
                Settings.Default.ScreenCaptureMethod = (string)this.comboBoxCaptureMethod.SelectedItem;
                Settings.Default.UseCoordinates = this.checkBoxUseCoordinates.Checked;
                Settings.Default.HollanderScan = this.checkBoxHollanderScan.Checked;
                Settings.Default.Debug = this.checkBoxDebug.Checked;
                Settings.Default.Save();

                // On the first run FormMain loads the settings and registers the hot key itself.
                if (!Settings.Default.RunOnce)
                {
                    // The old key is unregistered before LoadUserSettings copies the new modifier,
                    // key and business system into GlobalVariables, so the registration afterwards
                    // uses the new values.
                    WindowsLibrary.WindowsUnRegisterHotKey();
                    Common.LoadUserSettings();
                    WindowsLibrary.WindowsRegisterHotKey();
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged and the user is not told; the dialog still closes.
                Common.LogMessages("Error: FormUserSettings - " + ex.Message);
            }
            finally
            {
                // Runs even after an exception, so the caller always gets DialogResult.OK, even
                // when the save failed.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #endregion

        #region - Designer -

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label labelBusinessSystem;
            System.Windows.Forms.Label labelHotKey;
            System.Windows.Forms.Label labelCaptureMethod;
            this.comboBoxBusinessSystem = new System.Windows.Forms.ComboBox();
            this.checkBoxCtrl = new System.Windows.Forms.CheckBox();
            this.checkBoxAlt = new System.Windows.Forms.CheckBox();
            this.checkBoxShift = new System.Windows.Forms.CheckBox();
            this.comboBoxFKey = new System.Windows.Forms.ComboBox();
            this.comboBoxCaptureMethod = new System.Windows.Forms.ComboBox();
            this.checkBoxUseCoordinates = new System.Windows.Forms.CheckBox();
            this.checkBoxHollanderScan = new System.Windows.Forms.CheckBox();
            this.checkBoxDebug = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            labelBusinessSystem = new System.Windows.Forms.Label();
            labelHotKey = new System.Windows.Forms.Label();
            labelCaptureMethod = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelBusinessSystem
            // 
            labelBusinessSystem.AutoSize = true;
            labelBusinessSystem.ForeColor = System.Drawing.Color.Navy;
            labelBusinessSystem.Location = new System.Drawing.Point(12, 15);
            labelBusinessSystem.Name = "labelBusinessSystem";
            labelBusinessSystem.TabIndex = 0;
            labelBusinessSystem.Text = "Business System:";
            // 
            // comboBoxBusinessSystem
            // 
            this.comboBoxBusinessSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBusinessSystem.Location = new System.Drawing.Point(120, 12);
            this.comboBoxBusinessSystem.Name = "comboBoxBusinessSystem";
            this.comboBoxBusinessSystem.Size = new System.Drawing.Size(180, 21);
            this.comboBoxBusinessSystem.TabIndex = 1;
            // 
            // labelHotKey
            // 
            labelHotKey.AutoSize = true;
            labelHotKey.ForeColor = System.Drawing.Color.Navy;
            labelHotKey.Location = new System.Drawing.Point(12, 45);
            labelHotKey.Name = "labelHotKey";
            labelHotKey.TabIndex = 2;
            labelHotKey.Text = "F-Key:";
            // 
            // checkBoxCtrl
            // 
            this.checkBoxCtrl.AutoSize = true;
            this.checkBoxCtrl.Location = new System.Drawing.Point(120, 44);
            this.checkBoxCtrl.Name = "checkBoxCtrl";
            this.checkBoxCtrl.TabIndex = 3;
            this.checkBoxCtrl.Text = "Ctrl";
            // 
            // checkBoxAlt
            // 
            this.checkBoxAlt.AutoSize = true;
            this.checkBoxAlt.Location = new System.Drawing.Point(165, 44);
            this.checkBoxAlt.Name = "checkBoxAlt";
            this.checkBoxAlt.TabIndex = 4;
            this.checkBoxAlt.Text = "Alt";
            // 
            // checkBoxShift
            // 
            this.checkBoxShift.AutoSize = true;
            this.checkBoxShift.Location = new System.Drawing.Point(205, 44);
            this.checkBoxShift.Name = "checkBoxShift";
            this.checkBoxShift.TabIndex = 5;
            this.checkBoxShift.Text = "Shift";
            // 
            // comboBoxFKey
            // 
            this.comboBoxFKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFKey.Location = new System.Drawing.Point(255, 42);
            this.comboBoxFKey.Name = "comboBoxFKey";
            this.comboBoxFKey.Size = new System.Drawing.Size(45, 21);
            this.comboBoxFKey.TabIndex = 6;
            // 
            // labelCaptureMethod
            // 
            labelCaptureMethod.AutoSize = true;
            labelCaptureMethod.ForeColor = System.Drawing.Color.Navy;
            labelCaptureMethod.Location = new System.Drawing.Point(12, 75);
            labelCaptureMethod.Name = "labelCaptureMethod";
            labelCaptureMethod.TabIndex = 7;
            labelCaptureMethod.Text = "Screen Capture:";
            // 
            // comboBoxCaptureMethod
            // 
            this.comboBoxCaptureMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCaptureMethod.Items.AddRange(new object[] {
            "Automatic",
            "Window",
            "FullText",
            "OCR",
            "OCR(MDI)"});
            this.comboBoxCaptureMethod.Location = new System.Drawing.Point(120, 72);
            this.comboBoxCaptureMethod.Name = "comboBoxCaptureMethod";
            this.comboBoxCaptureMethod.Size = new System.Drawing.Size(180, 21);
            this.comboBoxCaptureMethod.TabIndex = 8;
            // 
            // checkBoxUseCoordinates
            // 
            this.checkBoxUseCoordinates.AutoSize = true;
            this.checkBoxUseCoordinates.Location = new System.Drawing.Point(120, 102);
            this.checkBoxUseCoordinates.Name = "checkBoxUseCoordinates";
            this.checkBoxUseCoordinates.TabIndex = 9;
            this.checkBoxUseCoordinates.Text = "Use Coordinates";
            // 
            // checkBoxHollanderScan
            // 
            this.checkBoxHollanderScan.AutoSize = true;
            this.checkBoxHollanderScan.Location = new System.Drawing.Point(120, 125);
            this.checkBoxHollanderScan.Name = "checkBoxHollanderScan";
            this.checkBoxHollanderScan.TabIndex = 10;
            this.checkBoxHollanderScan.Text = "Hollander Scan";
            // 
            // checkBoxDebug
            // 
            this.checkBoxDebug.AutoSize = true;
            this.checkBoxDebug.Location = new System.Drawing.Point(120, 148);
            this.checkBoxDebug.Name = "checkBoxDebug";
            this.checkBoxDebug.TabIndex = 11;
            this.checkBoxDebug.Text = "Debug";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(144, 180);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(225, 180);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            // 
            // FormUserSettings
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(314, 215);
            this.Controls.Add(labelBusinessSystem);
            this.Controls.Add(this.comboBoxBusinessSystem);
            this.Controls.Add(labelHotKey);
            this.Controls.Add(this.checkBoxCtrl);
            this.Controls.Add(this.checkBoxAlt);
            this.Controls.Add(this.checkBoxShift);
            this.Controls.Add(this.comboBoxFKey);
            this.Controls.Add(labelCaptureMethod);
            this.Controls.Add(this.comboBoxCaptureMethod);
            this.Controls.Add(this.checkBoxUseCoordinates);
            this.Controls.Add(this.checkBoxHollanderScan);
            this.Controls.Add(this.checkBoxDebug);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUserSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormUserSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
