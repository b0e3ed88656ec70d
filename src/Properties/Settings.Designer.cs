namespace CaltaNor.Properties
{
    /// <summary>
    /// The user settings of the program, kept per user between runs.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True until the first run has shown the settings dialog.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool RunOnce
        {
            get { return ((bool)(this["RunOnce"])); }
            set { this["RunOnce"] = value; }
        }

        /// <summary>
        /// The name of a business system in BusinessSystems.xml.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Parts Desk")]
        public string MyBusinessSystem
        {
            get { return ((string)(this["MyBusinessSystem"])); }
            set { this["MyBusinessSystem"] = value; }
        }

        /// <summary>
        /// Automatic, Window, FullText, OCR or OCR(MDI).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Automatic")]
        public string ScreenCaptureMethod
        {
            get { return ((string)(this["ScreenCaptureMethod"])); }
            set { this["ScreenCaptureMethod"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseCoordinates
        {
            get { return ((bool)(this["UseCoordinates"])); }
            set { this["UseCoordinates"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HollanderScan
        {
            get { return ((bool)(this["HollanderScan"])); }
            set { this["HollanderScan"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Debug
        {
            get { return ((bool)(this["Debug"])); }
            set { this["Debug"] = value; }
        }

        /// <summary>
        /// The hot key modifiers as RegisterHotKey takes them: 1 Alt, 2 Ctrl, 4 Shift.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint HotKeyModifier
        {
            get { return ((uint)(this["HotKeyModifier"])); }
            set { this["HotKeyModifier"] = value; }
        }

        /// <summary>
        /// The virtual key of the hot key; 120 is F9.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public uint HotKeyVirtualKey
        {
            get { return ((uint)(this["HotKeyVirtualKey"])); }
            set { this["HotKeyVirtualKey"] = value; }
        }
    }
}
