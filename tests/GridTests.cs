/*
 * Binds the People table and other small tables to the grid through Host and checks its behaviour:
 * binding defaults, highlight colours, copying, sorting and filtering on the current cell, sizing,
 * whitespace markers, pivoting, conditional formatting, the formatted data source, and key, mouse
 * and data error handling. The expectations rest on People's values: Ada aged 36, Grace with a
 * trailing space aged 45, a null name aged 28, and Linus aged 52.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace TorvoTraTests
{
    public class GridTests
    {
        static string[] Headers(DataTable t)
        {
            return t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
        }

        /// <summary>
        /// Finds the protected handler on DataGridView by its name and its exact event-args type,
        /// so a single overload is picked, and invokes it on the control as if the event had
        /// happened.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            typeof(DataGridView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        [Fact]
        public void BindingShowsTheTableWithTheDefaults()
        {
            using (Host h = new Host(Host.People()))
            {
                Assert.Equal(new[] { "Name", "Age", "Joined" }, h.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(4, h.Grid.RowCount);
                Assert.Equal("Ada", h.Grid[0, 0].Value);
                Assert.True(h.Grid.ReadOnly);
                Assert.False(h.Grid.AllowUserToAddRows);
                Assert.Equal(DataGridViewSelectionMode.CellSelect, h.Grid.SelectionMode);

                // Binding again is expected to reset SelectionMode to CellSelect, even though it
                // was just changed.
                h.Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                h.Grid.DataSource = Host.People();
                Assert.Equal(DataGridViewSelectionMode.CellSelect, h.Grid.SelectionMode);
            }
        }

        [Fact]
        public void HighlightingColoursNullEmptyAndWhitespaceCellsByTheFirstRule()
        {
            DataTable t = new DataTable();
            t.Columns.Add("Text", typeof(string));
            // One row each for null, empty, leading and trailing spaces, a tab, the middle dot and
            // plain text.
            foreach (object v in new object[] { DBNull.Value, "", " lead", "trail ", "\t", "·", "plain" })
                t.Rows.Add(v);
            using (Host h = new Host(t))
            {
                h.Grid.usrIsHighlightNullValues = true;
                h.Grid.usrIsHighlightEmptyStrings = true;
                h.Grid.usrIsHighlightWhitespace = true;
                h.Grid.usrNullValueBackgroundColor = Color.Red;
                h.Grid.usrEmptyStringBackgroundColor = Color.Green;
                h.Grid.usrWhitespaceBackgroundColor = Color.Blue;
                // The styles are read only after Refresh and DoEvents have let the grid repaint.
                h.Grid.Refresh();
                Application.DoEvents();

                // Each cell gets one colour: null is red, the empty string green rather than blue,
                // every whitespace case including the middle dot blue, and plain text stays
                // Color.Empty.
                Color[] expected = { Color.Red, Color.Green, Color.Blue, Color.Blue, Color.Blue, Color.Blue, Color.Empty };
                Assert.Equal(expected, Enumerable.Range(0, t.Rows.Count).Select(r => h.Grid[0, r].Style.BackColor));
            }
        }

        [Fact]
        public void CopyTakesOneCellAloneOrTheBoundingBoxInDisplayOrderWithHeaders()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Grid.Columns["Joined"].DefaultCellStyle.Format = "yyyy-MM-dd";
                // A single cell is copied as its bare value, with no header and no newline.
                h.Select(new[] { 1 }, 1);
                h.Grid.CopySelectionToClipboard();
                Assert.Equal("45", Clipboard.GetText());

                // After Arrange, grid column 0 is Joined and column 2 is Name. With Age hidden,
                // the box from Joined on row 0 to Name on row 1 covers just those two columns.
                h.Arrange("Joined", "Age", "Name");
                h.Grid.Columns["Age"].Visible = false;
                h.Grid.ClearSelection();
                h.Grid[0, 0].Selected = true;
                h.Grid[2, 1].Selected = true;
                h.Grid.CopySelectionToClipboard();
                // The copy is tab-separated with a header line; Joined uses its display format and
                // Grace keeps its trailing space.
                Assert.Equal("Joined\tName\r\n2020-01-15\tAda\r\n2019-06-01\tGrace \r\n".Replace("\r\n", Environment.NewLine), Clipboard.GetText());

                h.Grid.ClearSelection();
                h.Grid.CopySelectionToClipboard();
                Assert.StartsWith("Joined", Clipboard.GetText());
            }
        }

        [Fact]
        public void SortOnTheCurrentColumnAscendingDescendingAndNone()
        {
            using (Host h = new Host(Host.People()))
            {
                Assert.Equal("none", h.Grid.usrSortedColumnText);
                // Column 1 is Age. Sorting ascending puts 28 first, descending puts 52 first, and
                // removing the sort brings back table order with Ada's 36 first.
                h.Grid.CurrentCell = h.Grid[1, 0];
                h.Grid.usrColumnSortAscending();
                Assert.Equal("[Age]", h.Grid.usrRowSort);
                Assert.Equal(28, h.Grid[1, 0].Value);
                h.Grid.usrColumnSortDescending();
                Assert.Equal("[Age] DESC", h.Grid.usrSortedColumnText);
                Assert.Equal(52, h.Grid[1, 0].Value);
                h.Grid.usrColumnSortNone();
                Assert.Equal("none", h.Grid.usrSortedColumnText);
                Assert.Equal(36, h.Grid[1, 0].Value);
            }
        }

        [Fact]
        public void FilterOnTheCurrentCellAddsConditionsAndIsRemoved()
        {
            DataTable t = Host.People();
            // Adds a second person aged 36 whose name holds a quote, and whose Joined time lacks
            // only the 250 milliseconds of Grace's.
            t.Rows.Add("O'Neil", 36, new DateTime(2019, 6, 1, 9, 30, 0, 0));
            using (Host h = new Host(t))
            {
                Assert.False(h.Grid.usrIsFiltered);
                Assert.Equal("none", h.Grid.usrRowFilterDisplayText);

                h.Grid.CurrentCell = h.Grid[1, 0];
                h.Grid.usrFilterOnCurrentCellAdditive();
                // Even the numeric Age is compared as quoted text, and the display text adds the
                // number of matching rows.
                Assert.Equal("[Age] = '36'", h.Grid.usrRowFilter);
                Assert.True(h.Grid.usrIsFiltered);
                Assert.Equal("[Age] = '36' (2 rows)", h.Grid.usrRowFilterDisplayText);

                h.Grid.CurrentCell = h.Grid[0, 1];
                h.Grid.usrFilterOnCurrentCellAdditive();
                // The second condition is joined with and, and the quote in O'Neil is doubled;
                // only the added row matches both conditions.
                Assert.Equal("[Age] = '36' and [Name] = 'O''Neil'", h.Grid.usrRowFilter);
                Assert.Equal(1, h.Grid.RowCount);

                h.Grid.usrFilterRemove();
                Assert.False(h.Grid.usrIsFiltered);
                Assert.Equal(5, h.Grid.RowCount);

                h.Grid.CurrentCell = h.Grid[0, 2];
                h.Grid.usrFilterOnCurrentCellAdditive();
                // The name on row 2 is null, so the condition becomes is NULL instead of a
                // comparison.
                Assert.Equal("[Name] is NULL", h.Grid.usrRowFilter);
                h.Grid.usrFilterRemove();

                h.Grid.CurrentCell = h.Grid[2, 1];
                h.Grid.usrFilterOnCurrentCellAdditive();
                Assert.Equal("[Joined] = '2019-06-01 09:30:00.250'", h.Grid.usrRowFilter);
                // Only Grace's row matches, because the filter keeps milliseconds and the added
                // row has none.
                Assert.Equal(1, h.Grid.RowCount);
            }
        }

        [Fact]
        public void ColumnsSizeToTheirTextOrOneWidthAndRowsToOneLine()
        {
            DataTable t = Host.People();
            t.Rows.Add(new string('W', 200), 1, DateTime.Today);
            using (Host h = new Host(t))
            using (Bitmap b = new Bitmap(1, 1, PixelFormat.Format32bppArgb))
            using (Graphics g = Graphics.FromImage(b))
            {
                // With 4 as the first argument, the 200-character name in the fifth row is
                // expected to go unmeasured. So Name fits Grace plus 10, Age fits its header, and
                // Joined adds 30 rather than 10.
                h.Grid.usrAutoSizeCols(4, 1000);
                Assert.Equal((int)(g.MeasureString("Grace", h.Grid.Font).Width + 10), h.Grid.Columns["Name"].Width);
                Assert.Equal((int)(g.MeasureString("Age", h.Grid.Font).Width + 10), h.Grid.Columns["Age"].Width);
                Assert.Equal((int)(g.MeasureString(t.Rows[0][2].ToString(), h.Grid.Font).Width + 30), h.Grid.Columns["Joined"].Width);

                // When every row is measured, the long name gives Name a width of 300 even though
                // the limit passed is 1000, while a limit of 20 caps Joined at 20.
                h.Grid.usrAutoSizeCols(-1, 1000);
                Assert.Equal(300, h.Grid.Columns["Name"].Width);
                h.Grid.usrAutoSizeCols(-1, 20);
                Assert.Equal(20, h.Grid.Columns["Joined"].Width);

                h.Grid.usrAutoSizeColsFixed(55);
                Assert.All(h.Grid.Columns.Cast<DataGridViewColumn>(), c => Assert.Equal(55, c.Width));

                h.Grid.usrAutoSizeRows();
                // One line of text: the measured height of A plus 4, truncated to int.
                int height = (int)(g.MeasureString("A", h.Grid.Font).Height + 4);
                Assert.All(h.Grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(height, r.Height));
            }
        }

        [Fact]
        public void WhitespaceIsShownAsMarkersAndHiddenAgain()
        {
            DataTable t = Host.People();
            t.Rows[0][0] = "a b\tc";
            using (Host h = new Host(t))
            {
                h.Grid.usrShowWhitespace(true);
                Assert.True(h.Grid.usrIsWhitespaceVisible);
                // The markers go into the DataTable itself: a space becomes ·, a tab becomes »,
                // null stays DBNull, and turning them off writes the original characters back.
                Assert.Equal("a·b»c", t.Rows[0][0]);
                Assert.Equal("Grace·", t.Rows[1][0]);
                Assert.Equal(DBNull.Value, t.Rows[2][0]);

                h.Grid.usrShowWhitespace(false);
                Assert.Equal("a b\tc", t.Rows[0][0]);
                Assert.Equal("Grace ", t.Rows[1][0]);
            }
        }

        [Fact]
        public void PivotTurnsTheSelectedRowsIntoRecords()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Grid.Columns["Joined"].DefaultCellStyle.Format = "yyyy-MM-dd";
                h.Arrange("Joined", "Name", "Age");
                h.Grid.Columns["Age"].Visible = false;
                // After Arrange the columns run Joined, Name, Age; the selection covers rows 1 and
                // 2, and usrFirstSelectedRow reports 1.
                h.Select(new[] { 1 }, 2, 1);
                Assert.Equal(1, h.Grid.usrFirstSelectedRow);

                // Each visible column becomes a row of formatted values in display order. Hidden
                // Age is left out, a null name stays DBNull, and records are numbered from one.
                DataTable p = h.Grid.usrPivotSelection(10);
                Assert.Equal(new[] { "Column", "Record 2", "Record 3" }, Headers(p));
                Assert.Equal(new object[] { "Joined", "2019-06-01", "2021-11-03" }, p.Rows[0].ItemArray);
                Assert.Equal(new object[] { "Name", "Grace ", DBNull.Value }, p.Rows[1].ItemArray);
                Assert.Equal(2, p.Rows.Count);

                Assert.Equal(new[] { "Column", "Record 2" }, Headers(h.Grid.usrPivotSelection(1)));
            }
            // Clone copies the columns but no rows, so the pivot has only its Column header.
            using (Host h = new Host(Host.People().Clone()))
                Assert.Equal(new[] { "Column" }, Headers(h.Grid.usrPivotSelection(10)));
        }

        [Fact]
        public void ConditionalFormatColoursMatchesAndHighlightCountsThem()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Grid[1, 1].Style.BackColor = Color.Pink;
                // Colours are given fore then back. With the fourth argument true, cells that
                // don't match are set to ControlText on the window colour, which wipes the pink.
                h.Grid.usrConditionalFormat(new Regex("^A"), Color.Red, Color.Yellow, true, false);
                Assert.Equal(Color.Yellow, h.Grid[0, 0].Style.BackColor);
                Assert.Equal(Color.Red, h.Grid[0, 0].Style.ForeColor);
                Assert.Equal(SystemColors.Window, h.Grid[1, 1].Style.BackColor);
                Assert.Equal(SystemColors.ControlText, h.Grid[1, 0].Style.ForeColor);

                // With the fourth argument false, earlier colours stay; with the fifth true, every
                // cell of the matching row, Linus on row 3, is coloured.
                h.Grid.usrConditionalFormat(new Regex("^L"), Color.White, Color.Black, false, true);
                Assert.All(Enumerable.Range(0, 3), c => Assert.Equal(Color.Black, h.Grid[c, 3].Style.BackColor));
                Assert.Equal(Color.Yellow, h.Grid[0, 0].Style.BackColor);

                h.Grid.Columns["Age"].Visible = false;
                // Hidden Age is skipped. Of the visible text, only Ada and Grace contain an a in
                // either case, and Linus's row keeps its black.
                Assert.Equal(2, h.Grid.usrHighlight(new Regex("a", RegexOptions.IgnoreCase), Color.Orange));
                Assert.Equal(Color.Orange, h.Grid[0, 1].Style.BackColor);
                Assert.Equal(Color.Black, h.Grid[0, 3].Style.BackColor);
            }
        }

        [Fact]
        public void DataSourceFormattedCopiesTheCurrentRowsAndVisibleColumns()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Grid.usrRowSort = "[Age] DESC";
                h.Grid.Columns["Name"].HeaderText = "Full Name";
                h.Grid.Columns["Joined"].Visible = false;

                // Rows follow the current sort, headers use HeaderText, and hidden Joined is left
                // out.
                DataTable f = h.Grid.DataSourceFormatted;
                Assert.Equal(new[] { "Full Name", "Age" }, Headers(f));
                Assert.Equal(new object[] { 52, 45, 36, 28 }, f.Rows.Cast<DataRow>().Select(r => r[1]));
                Assert.Equal("Linus", f.Rows[0][0]);
            }
        }

        [Fact]
        public void EndKeyAndHeaderAndCellClicksMoveTheSelection()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Grid.Columns["Joined"].Visible = false;
                h.Grid.CurrentCell = h.Grid[0, 1];
                // End, sent through PreProcessMessage, is expected to go to the last visible
                // column on the same row, which is column 1 because Joined is hidden.
                Message m = Message.Create(h.Grid.Handle, 256, (IntPtr)(int)Keys.End, IntPtr.Zero);
                h.Grid.PreProcessMessage(ref m);
                Assert.Equal(1, h.Grid.CurrentCell.ColumnIndex);
                Assert.Equal(1, h.Grid.CurrentCell.RowIndex);

                // A row header click switches to RowHeaderSelect, selects row 2 and moves the
                // current cell there.
                Raise(h.Grid, "OnRowHeaderMouseClick", new DataGridViewCellMouseEventArgs(-1, 2, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(DataGridViewSelectionMode.RowHeaderSelect, h.Grid.SelectionMode);
                Assert.True(h.Grid.Rows[2].Selected);
                Assert.Equal(2, h.Grid.CurrentCell.RowIndex);

                // DataGridView refuses ColumnHeaderSelect while any column is automatically
                // sortable, so sorting is turned off first.
                foreach (DataGridViewColumn c in h.Grid.Columns)
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                Raise(h.Grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(0, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(DataGridViewSelectionMode.ColumnHeaderSelect, h.Grid.SelectionMode);
                Assert.True(h.Grid.Columns[0].Selected);
                Assert.Equal(0, h.Grid.CurrentCell.ColumnIndex);

                h.Grid.CurrentCell = h.Grid[1, 3];
                // A plain cell click returns to CellSelect and selects the clicked cell.
                Raise(h.Grid, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(1, 3, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(DataGridViewSelectionMode.CellSelect, h.Grid.SelectionMode);
                Assert.True(h.Grid[1, 3].Selected);

                DataGridViewDataErrorEventArgs error = new DataGridViewDataErrorEventArgs(new FormatException(), 1, 0, DataGridViewDataErrorContexts.Formatting);
                // OnDataError is protected, and its first argument asks for the default error
                // dialog when no handler runs; the grid is expected to set Cancel.
                typeof(DataGridView).GetMethod("OnDataError", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(h.Grid, new object[] { true, error });
                Assert.True(error.Cancel);
            }
        }
    }
}
