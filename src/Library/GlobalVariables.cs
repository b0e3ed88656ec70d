/*
 * Holds process-wide state in static properties, plus plain data classes for text capture:
 * TextCaptureItem carries captured values, and TextCaptureSetting pairs four bounds with one
 * DataSetting per captured field. No code here fills or reads these values, except the computed
 * ModelDisplay property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CaltaNor.Library
{
    /// <summary>
    /// Every property is static and mutable with no locking, so any caller can overwrite it. Until
    /// set, strings and the list read as null, numbers as zero and flags as false.
    /// </summary>
    internal static class GlobalVariables
    {
        internal static int GlobalWindowHandle { get; set; }
        internal static UInt16 GlobalAtomID { get; set; }

        internal static uint HotKeyModifier { get; set; }
        internal static uint HotKeyVirtualKey { get; set; }
        internal static string BusinessSystemSetting { get; set; }

        internal static TextCaptureItem TextCaptureItem { get; set; }
        internal static bool IsSettingsExtracted { get; set; }
        internal static List<TextCaptureSetting> TextCaptureSettings { get; set; }
        internal static bool IsCmdRunOnce { get; set; }

        internal static string ItemDisplayLabel { get; set; }
    }
    internal class TextCaptureItem
    {
        internal TextCaptureItem()
        {
            // Only Items is created up front, so callers can add to it at once; SelectedItem and
            // the other strings stay null until assigned.
            Items = new List<string>();
        }
        internal List<string> Items { get; set; }
        internal string SelectedItem { get; set; }
        internal string Year { get; set; }
        internal string Make { get; set; }
        internal string Model { get; set; }

        internal string ModelDisplay
        {
            get
            {
                // Both values pass through Common.GetStringValue before comparison, and the result
                // returns the raw Model. For example, Make "Ford" with Model "FORD" yields an
                // empty string, while Model "Focus" yields "Focus".
                string carmake = Common.GetStringValue(Make);
                string model = Common.GetStringValue(Model);

                if (carmake.ToUpper(CultureInfo.CurrentCulture)
                    == model.ToUpper(CultureInfo.CurrentCulture))
                    return string.Empty;
                else
                    return Model;
            }
        }

        internal string PartType { get; set; }
        internal string System { get; set; }
    }

    internal class TextCaptureSetting
    {
        internal string Type { get; set; }
        internal int Left { get; set; }
        internal int Top { get; set; }
        internal int Right { get; set; }
        internal int Bottom { get; set; }
        internal string ItemDisplayLabel { get; set; }
        internal bool SupportUnFormattedHollander { get; set; }
        internal bool SupportHollanderScan { get; set; }

        /// <summary>
        /// The setting lists and DataSetting references are never created here, so they stay null
        /// until assigned.
        /// </summary>
        internal List<DataSetting> ItemsSettings { get; set; }
        internal DataSetting YearSetting { get; set; }
        internal DataSetting MakeSetting { get; set; }
        internal DataSetting ModelSetting { get; set; }
        internal DataSetting PartTypeSetting { get; set; }
        internal DataSetting SystemSetting { get; set; }

    }

    internal class DataSetting
    {
        internal string Type { get; set; }
        internal string Constant { get; set; }
        /// <summary>
        /// Not initialized by the class, so this list is null unless a caller sets it.
        /// </summary>
        internal List<string> FirstRowIdentifiers { get; set; }
        internal int Row { get; set; }
        internal int Column { get; set; }
        internal string Label { get; set; }
        internal int Length { get; set; }
        internal int WordIndex { get; set; }
        internal int WordIndexFromLast { get; set; }
        internal bool SplitFlag { get; set; }
        internal int MinLength { get; set; }
        internal int MaxLength { get; set; }

        internal bool CheckValid { get; set; }
    }
}
