/*
 * Exercises the Common parsing helpers on fixed screen texts, checking only the values they
 * return. Screen is a label-style capture on two lines. Table is a grid whose header row is found
 * by an identifier. The Hollander test changes the shared GlobalVariables.TextCaptureSettings, so
 * it depends on that global state.
 */
using System.Collections.Generic;
using System.Linq;
using CaltaNor.Library;
using Xunit;

namespace CaltaNor.Tests
{
    public class CommonTests
    {
        private const string Screen = "Year: 2008  Make: FORD  Model: FOCUS\nPart: ENGINE  Interchange: 601-00123A";
        private const string Table = "Yard Manager\r\nStock Year Make Model Hollander\r\nS1001 2008 FORD FOCUS 60100123A\r\nS1002 1997 AUDI A4 X";

        [Fact]
        public void LabelAndWordRulesTakeTheirWord()
        {
            // The label "model:" matches "Model:" despite the case, and WordIndex 1 takes the
            // first word after it.
            Assert.Equal(new[] { "FOCUS" }, Common.GetItemsFromData(Screen, new DataSetting { Label = "model:", WordIndex = 1 }));
            // Counting from the last word with WordIndexFromLast 1 takes the final word of the
            // screen text, "601-00123A".
            Assert.Equal(new[] { "601-00123A" }, Common.GetItemsFromData(Screen, new DataSetting { WordIndexFromLast = 1, CheckValid = true }));
            Assert.Empty(Common.GetItemsFromData(Screen, new DataSetting { Label = "VIN:" }));
            Assert.Empty(Common.GetItemsFromData(Screen, null));
            // When Constant is set, it is returned even though a Label is also given.
            Assert.Equal(new[] { "PD" }, Common.GetItemsFromData(Screen, new DataSetting { Constant = "PD", Label = "Year:" }));
        }

        [Fact]
        public void RowRulesCountFromTheIdentifiedRow()
        {
            List<string> identifiers = new List<string> { "stock" };
            // Row 2 counts from the "Stock" row, giving "S1001 2008 …". Column 7 is one-based:
            // "S1001 " fills columns 1 to 6, so four characters from column 7 give "2008".
            Assert.Equal(new[] { "2008" }, Common.GetItemsFromData(Table, new DataSetting { FirstRowIdentifiers = identifiers, Row = 2, Column = 7, Length = 4 }));
            Assert.Equal(new[] { "AUDI" }, Common.GetItemsFromData(Table, new DataSetting { FirstRowIdentifiers = identifiers, Row = 3, WordIndex = 3 }));
            // With no identifiers, Row 1 is the first line of the text.
            Assert.Equal(new[] { "Yard Manager" }, Common.GetItemsFromData(Table, new DataSetting { Row = 1 }));
            Assert.Empty(Common.GetItemsFromData(Table, new DataSetting { FirstRowIdentifiers = new List<string> { "VIN" } }));
        }

        [Fact]
        public void SplitValuesAreFilteredByLengthAndDigits()
        {
            DataSetting setting = new DataSetting { Label = "Parts:", SplitFlag = true, MinLength = 4, MaxLength = 10, CheckValid = true };
            // "ABCDEF" has no digits, "12" is shorter than 4, and "601-00124-LONG" has 14
            // characters, more than 10. That leaves two values, in their order in the text.
            Assert.Equal(new[] { "601-00123A", "1234" },
                Common.GetItemsFromData("Parts: 601-00123A ABCDEF 12 601-00124-LONG 1234", setting));
        }

        [Fact]
        public void YearsBecomeFourDigits()
        {
            // Two-digit years gain a century ("08" becomes 2008, "97" becomes 1997). A single
            // digit or a word yields an empty string.
            Assert.Equal(new[] { "2008", "1997", "1985", "", "" },
                new[] { "08", "97", "1985", "8", "FORD" }.Select(Common.Get4DigitYear));
        }

        [Fact]
        public void HollanderNumbersAreFormattedForTheSearch()
        {
            GlobalVariables.TextCaptureSettings = new List<TextCaptureSetting> { new TextCaptureSetting() };
            Assert.Equal("601-00123A", Common.GetInterchangeFromHollander(" 601 — 00123A"));
            Assert.Equal(string.Empty, Common.GetInterchangeFromHollander("60100123A"));
            Assert.Equal(string.Empty, Common.GetInterchangeFromHollander("ENGINE"));
            // Once the first capture setting allows unformatted numbers, the bare "60100123A" is
            // formatted like the spaced one.
            GlobalVariables.TextCaptureSettings[0].SupportUnFormattedHollander = true;
            Assert.Equal("601-00123A", Common.GetInterchangeFromHollander("60100123A"));
        }
    }
}
