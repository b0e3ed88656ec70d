using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using CaltaNor.Properties;

namespace CaltaNor.Library
{
    /// <summary>
    /// Settings, log and the rules that read the captured text of a business system.
    /// </summary>
    internal static class Common
    {
        #region - Fields -

        private static readonly object logLock = new object();
        private static readonly char[] wordSeparators = new char[] { ' ', '\t' };

        #endregion

        #region - Properties -

        /// <summary>
        /// Gets the title of the program, from its assembly title attribute.
        /// </summary>
        internal static string AssemblyTitle
        {
            get
            {
                AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(
                    typeof(Common).Assembly, typeof(AssemblyTitleAttribute));
                return title == null ? string.Empty : title.Title;
            }
        }

        /// <summary>
        /// Gets the path of the business systems data file, beside the program.
        /// </summary>
        internal static string BusinessSystemsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BusinessSystems.xml"); }
        }

        /// <summary>
        /// Gets the path of the log file, in the user's local application data folder.
        /// </summary>
        internal static string LogFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "CaltaNor", "CaltaNor.log");
            }
        }

        #endregion

        #region - Settings -

        /// <summary>
        /// Load the hot key and the chosen business system from the user settings.
        /// </summary>
        internal static void LoadUserSettings()
        {
            GlobalVariables.HotKeyModifier = Settings.Default.HotKeyModifier;
            GlobalVariables.HotKeyVirtualKey = Settings.Default.HotKeyVirtualKey;

            XElement system = LoadBusinessSystems()
                .FirstOrDefault(e => (string)e.Attribute("Name") == Settings.Default.MyBusinessSystem);
            GlobalVariables.BusinessSystemSetting = system == null ? string.Empty : system.ToString();
        }

        /// <summary>
        /// Save the hot key and the other user settings.
        /// </summary>
        internal static void SaveUserSettings()
        {
            Settings.Default.HotKeyModifier = GlobalVariables.HotKeyModifier;
            Settings.Default.HotKeyVirtualKey = GlobalVariables.HotKeyVirtualKey;
            Settings.Default.Save();
        }

        /// <summary>
        /// The names of the business systems in the data file.
        /// </summary>
        /// <returns>The names, in the order of the file.</returns>
        internal static string[] GetBusinessSystemNames()
        {
            return LoadBusinessSystems().Select(e => (string)e.Attribute("Name")).ToArray();
        }

        /// <summary>
        /// The business systems of the data file.
        /// </summary>
        /// <returns>One element for each business system.</returns>
        private static IEnumerable<XElement> LoadBusinessSystems()
        {
            return XDocument.Load(BusinessSystemsFile).Root.Elements("BusinessSystem");
        }

        /// <summary>
        /// The hot key as text, such as "Ctrl + F9".
        /// </summary>
        /// <returns>The modifiers and the key, joined by " + ".</returns>
        internal static string GetHotKeyString()
        {
            List<string> keys = new List<string>();
            if ((GlobalVariables.HotKeyModifier & 2) != 0) { keys.Add("Ctrl"); }
            if ((GlobalVariables.HotKeyModifier & 1) != 0) { keys.Add("Alt"); }
            if ((GlobalVariables.HotKeyModifier & 4) != 0) { keys.Add("Shift"); }
            keys.Add(((Keys)GlobalVariables.HotKeyVirtualKey).ToString());
            return string.Join(" + ", keys.ToArray());
        }

        /// <summary>
        /// Append a time-stamped line to the log file.
        /// </summary>
        /// <param name="message">String value of the message to log.</param>
        internal static void LogMessages(string message)
        {
            lock (logLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                    + " " + message + Environment.NewLine);
            }
        }

        #endregion

        #region - Text Capture Rules -

        /// <summary>
        /// Read the capture entries of GlobalVariables.BusinessSystemSetting into
        /// GlobalVariables.TextCaptureSettings.
        /// </summary>
        internal static void ExtractSystemSettings()
        {
            List<TextCaptureSetting> settings = new List<TextCaptureSetting>();
            if (!string.IsNullOrEmpty(GlobalVariables.BusinessSystemSetting))
            {
                foreach (XElement capture in XElement.Parse(GlobalVariables.BusinessSystemSetting).Elements("TextCapture"))
                {
                    TextCaptureSetting setting = new TextCaptureSetting
                    {
                        Type = (string)capture.Attribute("Type") ?? TextCaptureTypes.WINDOW,
                        Left = (int?)capture.Attribute("Left") ?? 0,
                        Top = (int?)capture.Attribute("Top") ?? 0,
                        Right = (int?)capture.Attribute("Right") ?? 0,
                        Bottom = (int?)capture.Attribute("Bottom") ?? 0,
                        ItemDisplayLabel = (string)capture.Attribute("ItemDisplayLabel"),
                        SupportUnFormattedHollander = (bool?)capture.Attribute("SupportUnFormattedHollander") ?? false,
                        SupportHollanderScan = (bool?)capture.Attribute("SupportHollanderScan") ?? false,
                        ItemsSettings = new List<DataSetting>()
                    };

                    foreach (XElement data in capture.Elements("DataSetting"))
                    {
                        DataSetting dataSetting = new DataSetting
                        {
                            Type = (string)data.Attribute("Type"),
                            Constant = (string)data.Attribute("Constant"),
                            FirstRowIdentifiers = data.Elements("FirstRowIdentifier").Select(e => e.Value).ToList(),
                            Row = (int?)data.Attribute("Row") ?? 0,
                            Column = (int?)data.Attribute("Column") ?? 0,
                            Label = (string)data.Attribute("Label"),
                            Length = (int?)data.Attribute("Length") ?? 0,
                            WordIndex = (int?)data.Attribute("WordIndex") ?? 0,
                            WordIndexFromLast = (int?)data.Attribute("WordIndexFromLast") ?? 0,
                            SplitFlag = (bool?)data.Attribute("SplitFlag") ?? false,
                            MinLength = (int?)data.Attribute("MinLength") ?? 0,
                            MaxLength = (int?)data.Attribute("MaxLength") ?? 0,
                            CheckValid = (bool?)data.Attribute("CheckValid") ?? false
                        };

                        switch (dataSetting.Type)
                        {
                            case DataSettingTypes.ITEM: setting.ItemsSettings.Add(dataSetting); break;
                            case DataSettingTypes.YEAR: setting.YearSetting = dataSetting; break;
                            case DataSettingTypes.MAKE: setting.MakeSetting = dataSetting; break;
                            case DataSettingTypes.MODEL: setting.ModelSetting = dataSetting; break;
                            case DataSettingTypes.PARTTYPE: setting.PartTypeSetting = dataSetting; break;
                            case DataSettingTypes.SYSTEM: setting.SystemSetting = dataSetting; break;
                        }
                    }

                    settings.Add(setting);
                }
            }

            GlobalVariables.TextCaptureSettings = settings;
            GlobalVariables.ItemDisplayLabel = settings.Count > 0 ? settings[0].ItemDisplayLabel : string.Empty;
            GlobalVariables.IsSettingsExtracted = true;
        }

        /// <summary>
        /// The values that one data setting takes from captured text. Row, Column, WordIndex and
        /// WordIndexFromLast count from 1, and 0 leaves them unused; row 1 is the row that holds
        /// one of the FirstRowIdentifiers, or the first row when there are none.
        /// </summary>
        /// <param name="data">The captured text.</param>
        /// <param name="setting">The data setting; null gives no values.</param>
        /// <returns>The values found, in the order of the text.</returns>
        internal static List<string> GetItemsFromData(string data, DataSetting setting)
        {
            List<string> items = new List<string>();
            if (setting == null || data == null) { return items; }
            if (!string.IsNullOrEmpty(setting.Constant))
            {
                items.Add(setting.Constant);
                return items;
            }

            List<string> rows = data.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
            if (setting.FirstRowIdentifiers != null && setting.FirstRowIdentifiers.Count > 0)
            {
                int first = rows.FindIndex(r => setting.FirstRowIdentifiers.Any(
                    i => r.IndexOf(i, StringComparison.OrdinalIgnoreCase) >= 0));
                if (first < 0) { return items; }
                rows = rows.Skip(first).ToList();
            }
            if (setting.Row > 0)
            {
                rows = rows.Skip(setting.Row - 1).Take(1).ToList();
            }

            foreach (string row in rows)
            {
                string value = row;
                if (!string.IsNullOrEmpty(setting.Label))
                {
                    int index = value.IndexOf(setting.Label, StringComparison.OrdinalIgnoreCase);
                    if (index < 0) { continue; }
                    value = value.Substring(index + setting.Label.Length);
                }
                else if (setting.Column > 0)
                {
                    if (value.Length < setting.Column) { continue; }
                    value = value.Substring(setting.Column - 1);
                }

                value = value.Trim();
                if (setting.Length > 0 && value.Length > setting.Length)
                {
                    value = value.Substring(0, setting.Length);
                }

                string[] words = value.Split(wordSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (setting.WordIndex > 0)
                {
                    if (words.Length < setting.WordIndex) { continue; }
                    words = new string[] { words[setting.WordIndex - 1] };
                }
                else if (setting.WordIndexFromLast > 0)
                {
                    if (words.Length < setting.WordIndexFromLast) { continue; }
                    words = new string[] { words[words.Length - setting.WordIndexFromLast] };
                }
                else if (!setting.SplitFlag)
                {
                    words = new string[] { value };
                }

                foreach (string word in words)
                {
                    string item = word.Trim();
                    if (item.Length == 0 ||
                        (setting.MinLength > 0 && item.Length < setting.MinLength) ||
                        (setting.MaxLength > 0 && item.Length > setting.MaxLength) ||
                        (setting.CheckValid && !item.Any(char.IsDigit)))
                    {
                        continue;
                    }
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// A year as four digits: "08" gives "2008" and "97" gives "1997".
        /// </summary>
        /// <param name="year">A year of two or four digits.</param>
        /// <returns>The four digit year, or empty when the value is no year.</returns>
        internal static string Get4DigitYear(string year)
        {
            string value = GetStringValue(year);
            if (!Regex.IsMatch(value, @"^(\d{2}|\d{4})$")) { return string.Empty; }
            if (value.Length == 4) { return value; }

            // Two digits up to next year's belong to this century, the others to the last.
            int twoDigits = int.Parse(value, CultureInfo.InvariantCulture);
            int century = twoDigits <= (DateTime.Now.Year + 1) % 100 ? 2000 : 1900;
            return (century + twoDigits).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A string value that is never null.
        /// </summary>
        /// <param name="value">The value, or null.</param>
        /// <returns>Empty for null, otherwise the trimmed value.</returns>
        internal static string GetStringValue(string value)
        {
            return value == null ? string.Empty : value.Trim();
        }

        /// <summary>
        /// Whether a capture found nothing at all.
        /// </summary>
        /// <param name="item">The captured item.</param>
        /// <returns>True when it has no items and no vehicle fields.</returns>
        internal static bool IsTextCaptureItemEmpty(TextCaptureItem item)
        {
            return item.Items.Count == 0 &&
                string.IsNullOrEmpty(item.Year) && string.IsNullOrEmpty(item.Make) &&
                string.IsNullOrEmpty(item.Model) && string.IsNullOrEmpty(item.PartType) &&
                string.IsNullOrEmpty(item.System);
        }

        /// <summary>
        /// The Hollander number of an item, in the form the search takes.
        /// </summary>
        /// <param name="item">The selected item.</param>
        /// <returns>The Hollander number, or empty when the item holds none.</returns>
        internal static string GetInterchangeFromHollander(string item)
        {
            string value = GetStringValue(item).Replace('—', '-').Replace(" ", string.Empty);
            if (!value.Contains("-") && Regex.IsMatch(value, @"^\d{6}") &&
                GlobalVariables.TextCaptureSettings != null &&
                GlobalVariables.TextCaptureSettings.Exists(s => s.SupportUnFormattedHollander))
            {
                value = value.Insert(3, "-");
            }

            Match match = Regex.Match(value, @"\d{3}-\d{3,10}\w{0,6}");
            return match.Success ? match.Value : string.Empty;
        }

        #endregion
    }
}
