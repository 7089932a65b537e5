/*
 * Checks how FileListItem turns a data file and a list of column specs into one row: the text of
 * each column in ColData, its alignment in ColAlign, and the ordering given by Compare. Each test
 * writes a one-Packet XML file with Files.Packet into a fresh temp folder. A column spec is a
 * tab-separated header, element path and optional type code, while "Name" alone stands for the
 * item's name.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Library.Tests
{
    public class FileListItemTests
    {
        [Fact]
        public void RowShowsTheNameAndTheValuesOfItsFile()
        {
            string f_path = Files.Packet(Files.NewFolder(), "Quote", "Customer", "Acme");
            // The Name column takes the name passed in, and the Customer column takes the Data
            // attribute of Packet/Customer.
            FileListItem row = new FileListItem(f_path, "Quote", Files.Columns("Name", "Customer\tPacket/Customer"));
            Assert.Equal(new[] { "Quote", "Acme" }, row.ColData);
            // With no columns at all, ColData still holds the name as its one entry.
            FileListItem plain = new FileListItem(f_path, "Quote", new ArrayList());
            Assert.Equal(new[] { "Quote" }, plain.ColData);
        }

        [Fact]
        public void ColumnsThatCannotBeReadStayEmpty()
        {
            string folder = Files.NewFolder();
            string f_path = Files.Packet(folder, "Quote", "Customer", "Acme");
            // A path to an element that does not exist, and a spec with more than three
            // tab-separated parts, both leave their column as "".
            FileListItem row = new FileListItem(f_path, "Quote",
                Files.Columns("Lost\tPacket/Nobody", "Long\tPacket/Customer\t\tmore"));
            Assert.Equal(new[] { "", "" }, row.ColData);
            // The root here is Other, not Data, so the column stays empty even though
            // Packet/Customer exists beneath it.
            File.WriteAllText(folder + "Other.XML", "<Other><Packet><Customer Data=\"Acme\"/></Packet></Other>");
            row = new FileListItem(folder + "Other.XML", "Other", Files.Columns("Customer\tPacket/Customer"));
            Assert.Equal(new[] { "" }, row.ColData);
        }

        [Fact]
        public void TypeCodesFormatInTheCurrentCultureAndAlign()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture makes '.' the group separator and ',' the decimal point, so the
            // expected strings prove the current culture is used; the finally block restores the
            // old culture for the tests that run after this one.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string f_path = Files.Packet(Files.NewFolder(), "Quote",
                    "Count", "1234", "Total", "1234.5", "Rate", "12.5", "Due", "2026-03-04", "Bad", "many");
                FileListItem row = new FileListItem(f_path, "Quote", Files.Columns(
                    "Count\tPacket/Count\tI", "Total\tPacket/Total\tD2", "Price\tPacket/Total\t$1",
                    "Rate\tPacket/Rate\t%1", "Due\tPacket/Due\t#", "Month\tPacket/Due\t#MM/yyyy",
                    "Bad\tPacket/Bad\tI", "Text\tPacket/Bad"));
                Assert.Equal(new[] { "1.234", "1.234,50", "$1.234,5", "12,5%", "04.03.2026", "03.2026", "0", "many" }, row.ColData);
                // Numeric codes align as 2, date codes as 1 and plain text as 0, and the number
                // column whose value fell back to "0" is still aligned as 2.
                Assert.Equal(new[] { 2, 2, 2, 2, 1, 1, 2, 0 }, row.ColAlign);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CompareStopsAtTheFirstDifferenceAndIgnoresCase()
        {
            string folder = Files.NewFolder();
            ArrayList columns = Files.Columns("Name", "Customer\tPacket/Customer");
            FileListItem alpha = new FileListItem(Files.Packet(folder, "a1", "Customer", "zed"), "alpha", columns);
            FileListItem upper = new FileListItem(Files.Packet(folder, "a2", "Customer", "ZED"), "ALPHA", columns);
            FileListItem beta = new FileListItem(Files.Packet(folder, "b", "Customer", "abc"), "beta", columns);
            // The names and the customers differ only in case, so the two rows compare as equal.
            Assert.Equal(0, alpha.Compare(upper));
            // The rows already differ at the Name column, so the "abc" customer of beta, which
            // would sort first, plays no part.
            Assert.True(alpha.Compare(beta) < 0);
            Assert.True(beta.Compare(alpha) > 0);
        }
    }
}
