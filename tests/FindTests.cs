/*
 * Runs usrFind, usrFindRegex and the find dialog over a fixed three by three grid of fruit names,
 * and checks which cell becomes current after each search. The expected cells show searches that
 * start after the current cell, go by column or by row, up or down, wrap when asked, and leave the
 * current cell in place when nothing matches.
 */
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DaldaTra.Controls.torvoTra;
using Xunit;

namespace TorvoTraTests
{
    public class FindTests
    {
        /// <summary>
        ///        A        B           C
        ///   0  apple    Pear        x
        ///   1  pear     apple pie   y
        ///   2  kiwi     APPLE       z
        /// </summary>
        static Host Fruit()
        {
            DataTable t = Host.Strings("A", "B", "C");
            t.Rows.Add("apple", "Pear", "x");
            t.Rows.Add("pear", "apple pie", "y");
            t.Rows.Add("kiwi", "APPLE", "z");
            return new Host(t);
        }

        static void AssertAt(Host h, int col, int row)
        {
            Assert.Equal(new[] { col, row }, new[] { h.Grid.CurrentCell.ColumnIndex, h.Grid.CurrentCell.RowIndex });
        }

        [Fact]
        public void FindSearchesByColumnOrRowUpOrDownAndWraps()
        {
            using (Host h = Fruit())
            {
                // From apple at the top left, the next pear down column A is on row 1. The next
                // call goes across the row and stops at Pear in column B, so case is ignored
                // there.
                Assert.True(h.Grid.usrFind("pear", true, false, false, false, false));
                AssertAt(h, 0, 1);
                h.Grid.CurrentCell = h.Grid[0, 0];
                Assert.True(h.Grid.usrFind("pear", false, false, false, false, false));
                AssertAt(h, 1, 0);

                h.Grid.CurrentCell = h.Grid[0, 0];
                // An upward search from the top left is expected to reach APPLE at the bottom of
                // column B. The next upward search, by row, is expected to reach apple pie just
                // above it.
                Assert.True(h.Grid.usrFind("apple", true, true, false, false, false));
                AssertAt(h, 1, 2);
                Assert.True(h.Grid.usrFind("apple", false, true, false, false, false));
                AssertAt(h, 1, 1);

                h.Grid.CurrentCell = h.Grid[0, 2];
                // From kiwi, the last cell of column A, only wrapping back to the top reaches
                // apple.
                Assert.True(h.Grid.usrFind("apple", true, false, false, false, true));
                AssertAt(h, 0, 0);
            }
        }

        [Fact]
        public void FindMatchesCaseWholeFieldActiveColumnAndSkipsHiddenColumns()
        {
            using (Host h = Fruit())
            {
                h.Grid.CurrentCell = h.Grid[1, 1];
                Assert.True(h.Grid.usrFind("apple", true, false, false, true, false));
                AssertAt(h, 0, 0);
                Assert.True(h.Grid.usrFind("apple", true, false, true, false, false));
                AssertAt(h, 1, 2);

                h.Grid.CurrentCell = h.Grid[1, 0];
                // kiwi is only in column A, so this search from column B is expected to fail and
                // leave the current cell where it was.
                Assert.False(h.Grid.usrFind("kiwi", true, false, false, false, true));
                AssertAt(h, 1, 0);

                h.Grid.Columns["B"].Visible = false;
                h.Grid.CurrentCell = h.Grid[0, 0];
                // pie appears only in the hidden column B, so nothing matches.
                Assert.False(h.Grid.usrFind("pie", false, false, false, false, false));
            }
        }

        [Fact]
        public void FindRegexMovesToTheNextMatchingCell()
        {
            using (Host h = Fruit())
            {
                // Only apple pie has lowercase letters followed by a space at its start.
                Assert.True(h.Grid.usrFindRegex(new Regex("^[a-z]+ "), false, false, false));
                AssertAt(h, 1, 1);
                Assert.True(h.Grid.usrFindRegex(new Regex("^k"), true, true, false));
                AssertAt(h, 0, 2);
                Assert.False(h.Grid.usrFindRegex(new Regex("^q"), true, false, false));
            }
        }

        [Fact]
        public void FindDialogPrefillsTheCurrentCellAndFindsNext()
        {
            using (Host h = Fruit())
            {
                h.Grid.CurrentCell = h.Grid[0, 1];
                string title = null, prefill = null, result = null;
                // The dialog's Find What box is prefilled with the current cell, pear, and Find
                // Next moves on to Pear at the top of column B.
                Host.Modal(() => h.Grid.usrFind(), () =>
                {
                    frmSearch dlg = Host.Top<frmSearch>();
                    title = dlg.Text;
                    prefill = Host.Find<ComboBox>(dlg, "cboFindWhat").Text;
                    Host.Find<Button>(dlg, "btnFindNext").PerformClick();
                    AssertAt(h, 1, 0);
                    Host.Find<ComboBox>(dlg, "cboFindWhat").Text = "melon";
                    Host.Find<Button>(dlg, "btnFindNext").PerformClick();
                    // A failed search writes its result to txtResults and leaves the current cell
                    // where the previous find put it.
                    result = Host.Find<TextBox>(dlg, "txtResults").Text;
                });
                Assert.Equal("Find in Host", title);
                Assert.Equal("pear", prefill);
                Assert.Equal("No Match Found", result);
                AssertAt(h, 1, 0);
            }
        }
    }
}
