/*
 * Tests the grid's selection sum: ShownSum opens the sum dialog through Host.Modal and reads its
 * text, and each test selects cells with Host.Select, then checks the dialog text, the cell count
 * or the formatted sum.
 */
using System.Data;
using System.Globalization;
using System.Threading;
using DaldaTra.Controls.torvoTra;
using Xunit;

namespace TorvoTraTests
{
    public class SumSelectionTests
    {
        static string ShownSum(Host h)
        {
            string shown = null;
            // The second action reads the text of the topmost frmSumSelection into the captured
            // local, which ShownSum then returns.
            Host.Modal(() => h.Grid.usrShowSumSelection(), () => shown = Host.Top<frmSumSelection>().usrTextSum);
            return shown;
        }

        [Fact]
        public void TheSumDialogShowsTheSumOfTheNumbersSelected()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Grid.SumSelection += h.Grid.usrShowSumSelection;
                h.Select(new[] { 0, 1 }, 0, 1, 2);
                Assert.Equal("109", ShownSum(h));
                // Two rows by three columns gives six selected cells.
                Assert.Equal(6, h.Grid.usrCountSelection());

                h.Select(new[] { 0 }, 0, 1);
                Assert.Equal("", ShownSum(h));
                Assert.Equal("", h.Grid.usrSumSelectionFormatted());
            }
        }

        [Fact]
        public void TheFormattedSumGroupsThousandsAndKeepsTheDecimals()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture fixes the separators to comma and dot on any machine; the finally
            // block restores the previous culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                DataTable t = new DataTable();
                t.Columns.Add("Amount", typeof(decimal));
                t.Rows.Add(1000.25m);
                t.Rows.Add(234.25m);
                t.Rows.Add(1000m);
                using (Host h = new Host(t))
                {
                    h.Select(new[] { 0 }, 0, 1);
                    // 1000.25 plus 234.25 gives 1234.50, grouped with both decimals kept; the lone
                    // 1000 below shows none.
                    Assert.Equal("1,234.50", h.Grid.usrSumSelectionFormatted());
                    h.Select(new[] { 0 }, 2);
                    Assert.Equal("1,000", h.Grid.usrSumSelectionFormatted());
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
