/*
 * Extends DataGridView into a read-only viewer for a bound DataTable, adding copying, sorting,
 * filtering, searching, highlighting, text and HTML conversion and file export. Sort and filter
 * state lives in the DataTable's DefaultView as DataView expression strings, and the sort members
 * save the current cell's column and row indexes before changing the sort and restore them
 * afterwards. The copy, plain-text and HTML routines share one approach: they take the bounding
 * box of SelectedCells in display order, map display positions back to column indexes with
 * GetColumnIndexesInDisplayIndexOrder, and skip hidden columns. PreProcessMessage and the header
 * and cell click handlers switch SelectionMode among cell, row-header and column-header selection.
 * Keyboard shortcuts raise CopySpecial, Find and SumSelection for the host form to handle.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member


using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace DaldaTra.Controls.torvoTra
{
    /// <summary>
    /// Many public members read DataSource as a DataTable and work on its DefaultView, so they
    /// expect a table to be bound first. The usr highlight fields below are read on every
    /// formatting pass rather than applied once, so changing them takes effect the next time a cell
    /// is painted.
    /// </summary>
    public class torvoTra : DataGridView
    {
        /// <summary>
        /// Returned by usrSortedColumnText when the view has no sort, and reused by
        /// usrRowFilterDisplayText when the view has no filter, so both report "none" the same way.
        /// </summary>
        private const string _SORTED_COLUMN_TEXT_NONE = "none";

        /// <summary>
        /// Read by torvoTra_CellFormatting for each cell it formats. The null check wins over the
        /// other two: a DBNull cell gets the null color and is never tested for empty or whitespace
        /// text.
        /// </summary>
        public bool                           usrIsHighlightNullValues = false;
        public bool                           usrIsHighlightEmptyStrings = false;
        public bool                           usrIsHighlightWhitespace = false;
        /// <summary>
        /// Records the last mode passed to usrShowWhitespace, where true means spaces and tabs in
        /// string cells have been replaced by visible marker characters in the DataTable itself.
        /// </summary>
        public bool                           usrIsWhitespaceVisible = false;
        /// <summary>
        /// All three colors start as SystemColors.Window, the default cell background, so turning
        /// on a highlight flag shows no change until its matching color is also set.
        /// </summary>
        public Color                          usrNullValueBackgroundColor = SystemColors.Window;
        public Color                          usrEmptyStringBackgroundColor = SystemColors.Window;
        public Color                          usrWhitespaceBackgroundColor = SystemColors.Window;

        /// <summary>
        /// Raised with no arguments from PreProcessMessage for Ctrl+Shift+C, Ctrl+F and
        /// Ctrl+Shift+S respectively. If no handler is attached the key is still reported as
        /// handled, so the grid never sees it.
        /// </summary>
        public event CopySpecialDelegate CopySpecial;
        public event FindDelegate        Find;
        public event SumSelectionDelegate SumSelection;

        #region constructor

        /// <summary>
        /// Wires the click, formatting, data-error and column-added handlers only; grid behaviour
        /// such as read-only mode and docking is left to ApplyDefaultSettings, which the owner
        /// calls separately.
        /// </summary>
        public torvoTra()
        {
            ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(torvoTra_ColumnHeaderMouseClick);
            RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(torvoTra_RowHeaderMouseClick);
            CellMouseClick += new DataGridViewCellMouseEventHandler(torvoTra_CellMouseClick);
            DataError += new DataGridViewDataErrorEventHandler(torvoTra_DataError);
            CellFormatting += new DataGridViewCellFormattingEventHandler(torvoTra_CellFormatting);
            ColumnAdded += new DataGridViewColumnEventHandler(TorvoTra_ColumnAdded);
        }

        private void TorvoTra_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Every new column gets a fill weight of 10 instead of DataGridView's default of 100.
            // The grid caps the sum of all fill weights at 65535, so the smaller weight lets about
            // ten times as many columns be added before that cap is reached.
            e.Column.FillWeight = 10;
        }

        #endregion constructor

        #region private event methods

        /// <summary>
        /// Colors a cell's own Style from its raw Value, in this order: DBNull first, then an empty
        /// string, then leading or trailing whitespace. Only one color is applied per pass.
        /// </summary>
        private void torvoTra_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (usrIsHighlightNullValues && Rows[e.RowIndex].Cells[e.ColumnIndex].Value == DBNull.Value)
            {
                Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = usrNullValueBackgroundColor;
            }
            else if (usrIsHighlightEmptyStrings || usrIsHighlightWhitespace)
            {
                // Tabs and the two whitespace markers written by usrShowWhitespace are turned back
                // into spaces before testing, so the whitespace check gives the same answer
                // whether whitespace is shown or hidden. For example "abc·" becomes "abc ", which
                // ends with a space and gets the whitespace color.
                string value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Replace('\t', ' ').Replace('·', ' ').Replace('»', ' ');

                // Length 0 only matches a truly empty string; a cell holding only spaces has a
                // length above zero and falls through to the whitespace test instead.
                if (usrIsHighlightEmptyStrings && value.Length == 0)
                {
                    Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = usrEmptyStringBackgroundColor;
                }
                else if (usrIsHighlightWhitespace && (value.EndsWith(" ") || value.StartsWith(" ")))
                {
                    Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = usrWhitespaceBackgroundColor;
                }
            }
        }

        private void torvoTra_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Marks the failing operation as cancelled. Because a handler is attached, the grid
            // does not show its default data-error dialog for cells whose values cannot be
            // formatted or parsed.
            e.Cancel = true;
        }

        #endregion private event methods

        #region public methods

        /// <summary>
        /// Turns the grid into a read-only, single-cell-selection view that fills its parent, with
        /// rows that cannot be added, deleted or resized and columns that cannot be reordered by
        /// the user.
        /// </summary>
        public void ApplyDefaultSettings()
        {
            AllowUserToOrderColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            ReadOnly = true;
            SelectionMode = DataGridViewSelectionMode.CellSelect;

            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // Row headers are made just wider than the column header row is tall; for a header
            // height of 23 the row header width becomes 26.
            RowHeadersWidth = ColumnHeadersHeight + 3;
            this.TabStop = false;
            // Wrapping lets cell text containing line breaks or long text show on several lines if
            // the rows are tall enough.
            DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            BorderStyle = BorderStyle.None;
        }

        #endregion public methods

        #region public properties

        /// <summary>
        /// Hides the base DataSource, which is typed object, with a DataTable-typed property; the
        /// getter casts whatever is bound to DataTable, and null is passed straight through.
        /// </summary>
        public DataTable DataSource
        {
            get {
                if (base.DataSource == null)
                    return null;
                else
                    return (DataTable)base.DataSource; 
            }
            set { 
                // Selection mode is reset to single-cell selection before binding, so a row or
                // column selection mode left by an earlier click or shortcut does not carry over
                // to the new data.
                SelectionMode = DataGridViewSelectionMode.CellSelect;
                base.DataSource = value; 
            }
        }

        /// <summary>
        /// Builds a new DataTable from the values the grid currently holds, with columns named by
        /// header text and typed by each column's ValueType. Rows follow the grid's row order, so a
        /// sorted or filtered view is copied as shown.
        /// </summary>
        public DataTable DataSourceFormatted
        {
            get
            {
                DataTable dt = new DataTable();
                // Columns are added in column-collection order, not display order, so a column the
                // user has moved on screen keeps its collection position in the copy.
                for (int c = 0; c < ColumnCount; c++)
                    dt.Columns.Add(Columns[c].HeaderText, Columns[c].ValueType);

                // Each grid row becomes one DataRow, filled cell by cell with the underlying Value
                // rather than the formatted text.
                for (int r = 0; r < RowCount; r++)
                {
                    DataRow row = dt.NewRow();
                    for (int c = 0; c < ColumnCount; c++)
                        row[c] = this[c, r].Value;

                    dt.Rows.Add(row);
                }

                // Hidden columns are removed afterwards, walking from the last index down, because
                // removing at index c shifts every later column left and a forward loop would skip
                // the column after each removal.
                for (int c = ColumnCount-1; c >= 0; c--)
                {
                    if (Columns[c].Visible == false)
                        dt.Columns.RemoveAt(c);
                }

                return dt;
            }
        }

        #endregion public properties

        #region private properties

        /// <summary>
        /// True when no table is bound or when the grid has no rows or no columns. The text, HTML,
        /// delimited-text, sum and find methods return early on it.
        /// </summary>
        private bool IsEmpty
        {
            get
            {
                if (DataSource == null)
                    return true;

                if (RowCount == 0)
                    return true;

                if (ColumnCount == 0)
                    return true;

                return false;
            }
        }

        #endregion private properties

        #region copy

        //--------------------------------
        // copy
        //--------------------------------

        public void CopySelectionToClipboard()
        {
            // With nothing selected nothing is copied. A single cell is copied without a header.
            // Any larger selection is copied as its bounding box with a header line.
            if (SelectedCells.Count == 0)
                return;

            // A single selected cell is copied as its formatted text alone, with no header line
            // and no trailing line break.
            if (SelectedCells.Count == 1)
            {
                Clipboard.SetText(SelectedCells[0].FormattedValue.ToString());
                return;
            }

            //--------------------------
            // get display format
            //--------------------------

            int[] colIndexesInOrder = GetColumnIndexesInDisplayIndexOrder();

            //--------------------------
            // determine visible values
            //--------------------------

            int rMin = SelectedCells[0].RowIndex;
            int rMax = SelectedCells[0].RowIndex;
            // Column bounds are kept as display indexes rather than collection indexes, so the
            // copied block follows the on-screen column order even after columns have been moved.
            int cMin = Columns[SelectedCells[0].ColumnIndex].DisplayIndex;
            int cMax = Columns[SelectedCells[0].ColumnIndex].DisplayIndex;

            foreach (DataGridViewCell cell in SelectedCells)
            {
                // The else-if is enough here because rMin never exceeds rMax: a row index below
                // rMin cannot also be above rMax, so only one of the two bounds can move per cell.
                // The same holds for the column bounds.
                if (cell.RowIndex < rMin)
                    rMin = cell.RowIndex;
                else if (cell.RowIndex > rMax)
                    rMax = cell.RowIndex;

                if (Columns[cell.ColumnIndex].DisplayIndex < cMin)
                    cMin = Columns[cell.ColumnIndex].DisplayIndex;
                else if (Columns[cell.ColumnIndex].DisplayIndex > cMax)
                    cMax = Columns[cell.ColumnIndex].DisplayIndex;
            }

            //-------------------
            // create string
            //-------------------

            StringBuilder sb = new StringBuilder();
            bool isFirstColumn = true;

            // Builds the header line from every visible column in the box, joined by tabs.
            // isFirstColumn keeps a tab from coming before the first visible column even when the
            // leftmost column in the box is hidden.
            for (int c = cMin; c <= cMax; c++)
            {
                if (Columns[colIndexesInOrder[c]].Visible)
                {
                    if (isFirstColumn)
                        isFirstColumn = false;
                    else
                        sb.Append('\t');

                    // Line breaks inside a header are flattened to spaces so the header stays one
                    // line and each following line lines up with one grid row.
                    sb.Append(Columns[colIndexesInOrder[c]].HeaderText.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " "));
                }
            }

            sb.Append(Environment.NewLine);

            // Every row and every visible column inside the bounding box is copied, including
            // cells that lie inside it but were not selected, so a ragged selection becomes a full
            // rectangle.
            for (int r = rMin; r <= rMax; r++)
            {
                isFirstColumn = true;

                for (int c = cMin; c <= cMax; c++)
                {
                    if (Columns[colIndexesInOrder[c]].Visible)
                    {
                        if (isFirstColumn)
                            isFirstColumn = false;
                        else
                            sb.Append('\t');

                        sb.Append(Rows[r].Cells[colIndexesInOrder[c]].FormattedValue.ToString());
                    }
                }

                sb.Append(Environment.NewLine);
            }

            // The result is tab-separated lines, each ending with Environment.NewLine, which
            // spreadsheet programs paste as a grid of cells.
            Clipboard.SetText(sb.ToString());
        }

        #endregion copy

        #region sort

        //--------------------------------
        // sort
        //--------------------------------

        public string usrRowSort
        {
            // Returns the DataView sort expression, such as "[Name], [Age] DESC", or an empty
            // string when no sort is set.
            get { return DataSource.DefaultView.Sort; }
            // Sets any DataView sort expression directly. The current cell's column and row
            // indexes are saved first because re-sorting reorders the rows; the cell at the same
            // position is reselected afterwards, which may now hold a different record.
            set
            {
                int colIndex = -1;
                int rowIndex = -1;

                if (CurrentCell != null)
                {
                    colIndex = CurrentCell.ColumnIndex;
                    rowIndex = CurrentCell.RowIndex;
                }

                DataSource.DefaultView.Sort = value;

                // Both indexes stay -1 when there was no current cell, so nothing is restored in
                // that case.
                if (colIndex >= 0 && rowIndex >= 0)
                    CurrentCell = this[colIndex, rowIndex];
            }
        }

        /// <summary>
        /// Gives the sort expression for display, with "none" in place of an empty expression.
        /// </summary>
        public string usrSortedColumnText
        {
            get
            {
                string colAndDirection = DataSource.DefaultView.Sort;

                if (colAndDirection == string.Empty)
                    colAndDirection = _SORTED_COLUMN_TEXT_NONE;

                return colAndDirection;
            }
        }

        /// <summary>
        /// Sorts the view by the current cell's column, ascending, using that column's
        /// DataPropertyName in brackets so names with spaces are accepted. Does nothing when the
        /// grid has no rows.
        /// </summary>
        public void usrColumnSortAscending()
        {
            if (RowCount == 0)
                return;

            // Ctrl adds this column to the existing sort instead of replacing it.
            bool isControlPressed = ((ModifierKeys & Keys.Control)
                == Keys.Control);

            // The existing sort is read before it is replaced, so Ctrl can extend it with another
            // key.
            string oldSort = DataSource.DefaultView.Sort;

            int currentColIndex = -1;
            int currentRowIndex = -1;

            if (CurrentCell != null)
            {
                currentColIndex = CurrentCell.ColumnIndex;
                currentRowIndex = CurrentCell.RowIndex;
            }

            // With Ctrl held and a sort already set, the column is appended as a further key: an
            // existing "[Name]" becomes "[Name], [Age]". Otherwise the sort is replaced by this
            // column alone.
            if (isControlPressed && oldSort.Length > 0)
                DataSource.DefaultView.Sort = oldSort + string.Format(", [{0}]", Columns[CurrentCell.ColumnIndex].DataPropertyName);
            else
                DataSource.DefaultView.Sort = string.Format("[{0}]", Columns[CurrentCell.ColumnIndex].DataPropertyName);

            // Restores the current cell to the same column and row position after the rows have
            // moved.
            if (currentColIndex >= 0 && currentRowIndex >= 0)
                CurrentCell = this[currentColIndex, currentRowIndex];
        }

        /// <summary>
        /// Same flow as usrColumnSortAscending, but each key it writes carries DESC.
        /// </summary>
        public void usrColumnSortDescending()
        {
            if (RowCount == 0)
                return;

            bool isControlPressed = ((ModifierKeys & Keys.Control)
                == Keys.Control);

            string oldSort = DataSource.DefaultView.Sort;

            int currentColIndex = -1;
            int currentRowIndex = -1;

            if (CurrentCell != null)
            {
                currentColIndex = CurrentCell.ColumnIndex;
                currentRowIndex = CurrentCell.RowIndex;
            }

            // With Ctrl held, "[Name]" becomes "[Name], [Age] DESC"; the existing keys keep their
            // own directions.
            if (isControlPressed && oldSort.Length > 0)
                DataSource.DefaultView.Sort = oldSort + string.Format(", [{0}] DESC", Columns[CurrentCell.ColumnIndex].DataPropertyName);
            else
                DataSource.DefaultView.Sort = string.Format("[{0}] DESC", Columns[CurrentCell.ColumnIndex].DataPropertyName);

            if (currentColIndex >= 0 && currentRowIndex >= 0)
                CurrentCell = this[currentColIndex, currentRowIndex];
        }

        /// <summary>
        /// Clears the view's sort so rows fall back to the table's own order, keeping the current
        /// cell at the same position.
        /// </summary>
        public void usrColumnSortNone()
        {
            if (RowCount == 0)
                return;

            int currentColIndex = -1;
            int currentRowIndex = -1;

            if (CurrentCell != null)
            {
                currentColIndex = CurrentCell.ColumnIndex;
                currentRowIndex = CurrentCell.RowIndex;
            }

            DataSource.DefaultView.Sort = string.Empty;

            if (currentColIndex >= 0 && currentRowIndex >= 0)
                CurrentCell = this[currentColIndex, currentRowIndex];
        }

        #endregion sort

        #region column sizing

        //--------------------------------
        // column sizing
        //--------------------------------

        public void usrAutoSizeCols(int numberOfRowsToTest,
            int maxWidth)
        {
            // Sizes every grid column from the text of up to numberOfRowsToTest rows of the bound
            // table, measured in the grid's font, then caps each width at maxWidth and finally at
            // 300.
            if (DataSource == null)
                return;

            DataTable dataSource = DataSource;

            // A negative count or one larger than the table means all rows are measured. A count
            // of zero measures only the column names.
            if (numberOfRowsToTest < 0 || numberOfRowsToTest > dataSource.Rows.Count)
                    numberOfRowsToTest = dataSource.Rows.Count;

            // A 1×1 bitmap gives a Graphics object to measure text with, without drawing on the
            // control itself. Both are disposed when sizing ends.
            using (Bitmap b = new Bitmap(1, 1,
                PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    double cellWidth;
                    double width;

                    for (int c = 0; c < dataSource.Columns.Count; c++)
                    {
                        // The starting width is the measured column name, so a column is never
                        // narrower than its name, before capping.
                        width = g.MeasureString(dataSource.Columns[c].
                            ColumnName, Font).Width;

                        for (int r = 0; r < numberOfRowsToTest; r++)
                        {
                            // Each value is trimmed before measuring, so leading and trailing
                            // spaces do not widen a column. The widest value seen so far is kept.
                            cellWidth = g.MeasureString(dataSource.Rows[r][c].ToString().Trim(),
                                Font).Width;

                            if (cellWidth > width)
                                width = cellWidth;
                        }

                        // DateTime columns get 30 extra pixels and all other types get 10. For
                        // example, a widest text of 85.3 in a string column becomes 95.3, stored
                        // as 95 after truncation.
                        if (dataSource.Columns[c].DataType.ToString() ==
                            "System.DateTime")
                            width += 30;
                        else
                            width += 10;

                        if (width > maxWidth)
                            width = maxWidth;

                        // Grid columns are looked up by the table's ColumnName, so this assumes
                        // each grid column is named after its table column.
                        Columns[dataSource.Columns[c].ColumnName].Width = (int)width;
                    }

                    // limit the size of any individual column
                    // to 300 pixels

                    for (int c = 0; c < dataSource.Columns.Count; c++)
                    {
                        // This second pass matches table and grid columns by position, not by
                        // name, and lowers any width above 300 regardless of the maxWidth passed
                        // in.
                        if (Columns[c].Width > 300)
                            Columns[c].Width = 300;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the first N grid columns the same width, where N is the number of columns in the
        /// bound table.
        /// </summary>
        public void usrAutoSizeColsFixed(int width)
        {
            if (DataSource == null)
                return;

            DataTable dataSource = DataSource;

            for (int c = 0; c < dataSource.Columns.Count; c++)
            {
                Columns[c].Width = width;
            }
        }

        #endregion column sizing

        #region row sizing

        //--------------------------------
        // row sizing
        //--------------------------------

        public void usrAutoSizeRows()
        {
            // Sets every row to one fixed height: the measured height of the letter "A" in the
            // grid's font plus 4 pixels. Row content is not measured, so wrapped text is not taken
            // into account.
            if (DataSource == null)
                return;

            using (Bitmap b = new Bitmap(1, 1,
                PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    double height = g.MeasureString("A", Font).Height + 4;

                    foreach (DataGridViewRow row in Rows)
                    {
                        row.Height = (int)height;
                    }
                }
            }
        }

        #endregion row sizing

        #region filter

        //--------------------------------
        // filter
        //--------------------------------

        public string usrRowFilterDisplayText
        {
            // Shows the filter expression followed by the number of rows that pass it, for example
            // "[City] = 'X' (12 rows)", or "none" when no filter is set.
            get
            {
                DataTable table = DataSource;

                if (table.DefaultView.RowFilter.Length == 0)
                    return _SORTED_COLUMN_TEXT_NONE;
                else
                    return string.Format("{0} ({1} rows)",
                        table.DefaultView.RowFilter,
                        table.DefaultView.Count);
            }
        }


        /// <summary>
        /// Reads and writes the DataView row filter, trimming both ways so surrounding spaces never
        /// reach or come back from the view.
        /// </summary>
        public string usrRowFilter
        {
            get { return DataSource.DefaultView.RowFilter.Trim(); }
            set { DataSource.DefaultView.RowFilter = value.Trim(); }
        }

        /// <summary>
        /// Turns a cell value into a quoted DataView filter literal. DateTime values are written
        /// with year first down to milliseconds; any other value is trimmed, and single quotes are
        /// doubled so they survive inside the quoted literal, for example O'Neil becomes 'O''Neil'.
        /// </summary>
        private string usrFilterValueString(object value, Type type)
        {
            if (type.ToString() == "System.DateTime")
                return string.Format("'{0}'",
                    ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff"));
            else
                return string.Format("'{0}'",
                    value.ToString().Trim().Replace("'", "''"));
        }

        /// <summary>
        /// Adds a condition on the current cell's value to the view's filter: equality normally,
        /// inequality with Ctrl held, and "is NULL" or "not ... is NULL" for DBNull values.
        /// </summary>
        public void usrFilterOnCurrentCellAdditive()
        {
            if (CurrentCell == null)
                return;

            DataTable table = DataSource;

            // The value's type comes from the table column named by DataPropertyName, while the
            // filter text below names the column by its header text.
            Type type = table.Columns[Columns[CurrentCell.ColumnIndex].DataPropertyName].DataType;
            object value = CurrentCell.Value;
            string colHeader = Columns[CurrentCell.ColumnIndex].HeaderText;

            bool isControlPressed = ((ModifierKeys & Keys.Control)
                == Keys.Control);

            // With no filter yet the condition becomes the whole filter. Otherwise it is joined
            // with " and ", so each click narrows the rows further: "[A] = '1'" plus a Ctrl-click
            // on B holding x gives "[A] = '1' and [B] <> 'x'".
            if (table.DefaultView.RowFilter.Length == 0)
            {
                if (isControlPressed)
                {
                    // DBNull has no literal form in a filter, so null cells are matched with "is
                    // NULL" instead of "=" or "<>".
                    if (value is DBNull)
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format("not [{0}] is NULL", colHeader);
                    else
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format("[{0}] <> {1}",
                            colHeader, usrFilterValueString(value, type));
                }
                else
                {
                    if (value is DBNull)
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format("[{0}] is NULL", colHeader);
                    else
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format("[{0}] = {1}",
                            colHeader, usrFilterValueString(value, type));
                }
            }
            else
            {
                if (isControlPressed)
                {
                    if (value is DBNull)
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format(" and not [{0}] is NULL", colHeader);
                    else
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format(" and [{0}] <> {1}",
                            colHeader, usrFilterValueString(value, type));
                }
                else
                {
                    if (value is DBNull)
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format(" and [{0}] is NULL", colHeader);
                    else
                        table.DefaultView.RowFilter = table.DefaultView.RowFilter +
                            string.Format(" and [{0}] = {1}",
                            colHeader, usrFilterValueString(value, type));
                }
            }
        }

        public void usrFilterRemove()
        {
            // Clears every condition added by usrFilterOnCurrentCellAdditive or usrRowFilter at
            // once.
            DataSource.DefaultView.RowFilter = string.Empty;
        }

        /// <summary>
        /// Unlike the other filter members, this one checks for a missing table and reports false
        /// instead of reading the view.
        /// </summary>
        public bool usrIsFiltered
        {
            get
            {
                if (DataSource == null)
                    return false;

                return DataSource.DefaultView.RowFilter.Length != 0;
            }
        }

        #endregion filter


        #region whitespace

        //--------------------------------
        // whitespace
        //--------------------------------

        public void usrShowWhitespace(bool isWhitespaceVisible)
        {
            //--------------------------------
            // set variable
            //--------------------------------

            usrIsWhitespaceVisible = isWhitespaceVisible;

            //--------------------------------
            // get data
            //--------------------------------

            Type stringType = System.Type.GetType("System.String");

            // The real whitespace characters are swapped with the markers in the next array,
            // position by position: space with '·' and tab with '»'.
            char[] spaces = { ' ', '\t' };
            char[] dots = { '·', '»' };

            string text;

            DataTable table = DataSource;

            //--------------------------------
            // adjust whitespace
            //--------------------------------

            for (int c = 0; c < table.Columns.Count; c++)
            {
                // Only columns typed as string are touched; numbers, dates and other types keep
                // their values.
                if (table.Columns[c].DataType.Equals(stringType))
                {
                    for (int r = 0; r < table.Rows.Count; r++)
                    {
                        // DBNull cells are skipped, so the cast to string below only runs on real
                        // string values.
                        if (table.Rows[r][c] != DBNull.Value)
                        {
                            text = (string)table.Rows[r][c];

                            if (isWhitespaceVisible)
                            {
                                // The values in the DataTable itself are rewritten, not just their
                                // display, so exports and copies taken while whitespace is shown
                                // contain the marker characters.
                                if (text.IndexOfAny(spaces) >= 0)
                                    table.Rows[r][c] = text.Replace(' ', '·').Replace('\t', '»');
                            }
                            else
                            {
                                // Hiding reverses the swap, turning every '·' back into a space
                                // and every '»' back into a tab. A cell is only written back when
                                // it contains a marker.
                                if (text.IndexOfAny(dots) >= 0)
                                    table.Rows[r][c] = text.Replace('·', ' ').Replace('»', '\t');
                            }
                        }
                    }
                }
            }
        }

        #endregion whitespace

        #region header arrangement

        //--------------------------------
        // header arrangement
        //--------------------------------

        public void usrResetColumnOrder()
        {
            // The grid columns are collected in the DataTable's column order, and each is taken
            // out and added back in that order.
            Dictionary<string, DataGridViewColumn> columns =
                new Dictionary<string, DataGridViewColumn>();

            // Collects each grid column under its table column name, in table column order.
            DataTable table = DataSource;

            int c = 0;
            for (; c < table.Columns.Count; c++)
            {
                columns.Add(table.Columns[c].ColumnName,
                    Columns[table.Columns[c].ColumnName]);
            }

            c = 0;
            foreach(KeyValuePair<string, DataGridViewColumn> column in columns)
            {
                Columns.Remove(column.Value);
                // Every column is also made visible, so resetting the order also brings back
                // columns the user had hidden.
                column.Value.Visible = true;
                column.Value.DisplayIndex = c++;
                Columns.Add(column.Value);
            }
        }

        //---------------------------------
        // methods for copy and conversions
        //---------------------------------

        private int[] GetColumnIndexesInDisplayIndexOrder()
        {
            // Maps each display position to the column's collection index. Display indexes in a
            // DataGridView run from 0 to ColumnCount − 1 with no repeats, so each slot of the
            // result is filled once.
            SortedDictionary<int, int> sort =
                new SortedDictionary<int, int>();

            for (int c = 0; c < ColumnCount; c++)
            {
                sort.Add(Columns[c].DisplayIndex,
                    Columns[c].Index);
            }

            int[] columnIndexes = new int[ColumnCount];

            foreach (KeyValuePair<int, int> item in sort)
            {
                // Worked example: columns A, B and C with display indexes 2, 0 and 1 give the
                // array [1, 2, 0], so position 0 on screen is column B.
                columnIndexes[item.Key] = item.Value;
            }

            return columnIndexes;
        }

        /// <summary>
        /// Same mapping as above, but only for visible columns, packed into a shorter array. Hidden
        /// columns are left out rather than leaving gaps.
        /// </summary>
        private int[] GetVisibleColumnIndexesInDisplayIndexOrder()
        {
            SortedDictionary<int, int> sort =
                new SortedDictionary<int, int>();

            for (int c = 0; c < ColumnCount; c++)
            {
                if (Columns[c].Visible)
                {
                    sort.Add(Columns[c].DisplayIndex,
                        Columns[c].Index);
                }
            }

            int[] columnIndexes = new int[sort.Count];
            int newIndex = 0;

            foreach (KeyValuePair<int, int> item in sort)
            {
                // Entries come out of the sorted dictionary in display order, so newIndex gives
                // the n-th visible column on screen.
                columnIndexes[newIndex++] = item.Value;
            }

            return columnIndexes;
        }

        #endregion header arrangement

        #region table to string text conversions

        //--------------------------------
        // table to string text conversions
        //--------------------------------

        public StringBuilder usrDataTableToString(int maxColWidth,
            bool isColDividers, bool isRowDividers, bool isRowNumbers,
            int columnSpacing)
        {
            //--------------------------------
            // declarations
            //--------------------------------

            StringBuilder sb = new StringBuilder();
            // The divider line is built once and reused above the header, below it and, when
            // asked, after each row.
            StringBuilder horizontalLine = new StringBuilder();
            int currentWidth;
            string value;
            StringBuilder[] rowLines;

            // Columns are separated by columnSpacing spaces, or by a single "|" when column
            // dividers are on.
            string spacer = new string(' ', columnSpacing);
            string rowNumberFormat = string.Empty;
            string rowNumberSpacer = string.Empty;

            if (isColDividers)
                spacer = "|";

            // A width of zero means no cap and no wrapping, and any positive value both caps and
            // wraps; only negative values are rejected.
            if (maxColWidth < 0)
            {
                throw new Exception(string.Format(
                    "Invalid Column Width ({0})",
                    maxColWidth));
            }

            //--------------------------
            // is empty
            //--------------------------

            if (IsEmpty)
                return new StringBuilder();

            // Nothing is printed without a selection, because the printed block is the bounding
            // box of the selection.
            if (SelectedCells.Count == 0)
                return new StringBuilder();

            //--------------------------
            // get display format
            //--------------------------

            int[] colIndexesInOrder = GetColumnIndexesInDisplayIndexOrder();

            //--------------------------
            // row headers
            //--------------------------

            if (isRowNumbers)
            {
                // The row number format has as many zeros as the row count has digits, plus a
                // space. With 250 rows it is "000 ", so row 7 prints as "007 ", and the spacer is
                // 4 spaces to match.
                rowNumberFormat = new string('0',
                    Rows.Count.ToString().Length) + " ";

                rowNumberSpacer = new string(' ',
                    Rows.Count.ToString().Length + 1);
            }

            //--------------------------
            // determine visible values
            //--------------------------

            int rMin = SelectedCells[0].RowIndex;
            int rMax = SelectedCells[0].RowIndex;
            int cMin = Columns[SelectedCells[0].ColumnIndex].DisplayIndex;
            int cMax = Columns[SelectedCells[0].ColumnIndex].DisplayIndex;

            foreach (DataGridViewCell cell in SelectedCells)
            {
                if (cell.RowIndex < rMin)
                    rMin = cell.RowIndex;
                else if (cell.RowIndex > rMax)
                    rMax = cell.RowIndex;

                if (Columns[cell.ColumnIndex].DisplayIndex < cMin)
                    cMin = Columns[cell.ColumnIndex].DisplayIndex;
                else if (Columns[cell.ColumnIndex].DisplayIndex > cMax)
                    cMax = Columns[cell.ColumnIndex].DisplayIndex;
            }

            //--------------------------
            // determine column widths
            // for the visible columns
            //--------------------------

            int[] colWidths = new int[cMax - cMin + 1];

            // Each visible column's width is the longest of its header and its right-trimmed cell
            // texts in the box, capped at maxColWidth when that is above zero. Hidden columns keep
            // width 0.
            for (int c = cMin; c <= cMax; c++)
            {
                if (Columns[colIndexesInOrder[c]].Visible)
                {
                    // Header width uses the full header length, including any line breaks; the
                    // header is cut to the width later when printed.
                    currentWidth = Columns[colIndexesInOrder[c]].HeaderText.Length;

                    if (currentWidth > colWidths[c - cMin])
                    {
                        if (maxColWidth == 0)
                            colWidths[c - cMin] = currentWidth;
                        else
                        {
                            if (currentWidth > maxColWidth)
                                colWidths[c - cMin] = maxColWidth;
                            else
                                colWidths[c - cMin] = currentWidth;
                        }
                    }

                    for (int r = rMin; r <= rMax; r++)
                    {
                        // Cell widths are measured after trailing spaces are trimmed, to match how
                        // the cells are printed below.
                        currentWidth = Rows[r].Cells[colIndexesInOrder[c]].FormattedValue.ToString().TrimEnd().Length;

                        if (currentWidth > colWidths[c - cMin])
                        {
                            if (maxColWidth == 0)
                                colWidths[c - cMin] = currentWidth;
                            else
                            {
                                if (currentWidth > maxColWidth)
                                    colWidths[c - cMin] = maxColWidth;
                                else
                                    colWidths[c - cMin] = currentWidth;
                            }
                        }
                    }
                }
            }

            //-------------------
            // create horizontal line
            //-------------------

            if (isRowNumbers)
                horizontalLine.Append(rowNumberSpacer);

            if (isColDividers)
                horizontalLine.Append('+');

            // With dividers the line looks like "+-----+---+"; without them each run of dashes is
            // followed by the column spacing, so the line lines up with the header.
            for (int c = cMin; c <= cMax; c++)
            {
                if (Columns[colIndexesInOrder[c]].Visible)
                {
                    horizontalLine.Append(new string('-', colWidths[c - cMin]));

                    if (isColDividers)
                        horizontalLine.Append('+');
                    else
                        horizontalLine.Append(spacer);
                }
            }

            // The divider is prefixed by the row-number spacer when row numbers are on, so it
            // starts in line with the cells rather than the numbers.
            horizontalLine.Append(Environment.NewLine);

            //-------------------
            // create header
            //-------------------

            if (isColDividers)
                sb.Append(horizontalLine.ToString());

            // The header is always prefixed by the row-number spacer, which is an empty string
            // when row numbers are off.
            sb.Append(rowNumberSpacer);

            if (isColDividers)
                sb.Append(spacer);

            for (int c = cMin; c <= cMax; c++)
            {
                if (Columns[colIndexesInOrder[c]].Visible)
                {
                    // A header longer than its column, which can only happen when maxColWidth caps
                    // it, is cut to fit before padding.
                    value = Columns[colIndexesInOrder[c]].HeaderText.Replace('\n', ' ');

                    if (value.Length > colWidths[c - cMin])
                        value = value.Substring(0, colWidths[c - cMin]);

                    sb.Append(value.PadRight(colWidths[c - cMin]));
                    sb.Append(spacer);
                }
            }

            sb.Append(Environment.NewLine);
            // The header is always followed by a divider line, whether or not column dividers were
            // asked for.
            sb.Append(horizontalLine.ToString());

            //-------------------
            // add rows
            //-------------------

            if (maxColWidth == 0)
            {
                // With no width cap each row prints on exactly one line, each cell padded to its
                // column width.
                for (int r = rMin; r <= rMax; r++)
                {
                    if (isRowNumbers)
                        sb.Append((r + 1).ToString(rowNumberFormat));

                    if (isColDividers)
                        sb.Append(spacer);

                    for (int c = cMin; c <= cMax; c++)
                    {
                        if (Columns[colIndexesInOrder[c]].Visible)
                        {
                            // Line breaks and tabs inside a value are turned into spaces so the
                            // value cannot break the line or shift the columns.
                            value = Rows[r].Cells[colIndexesInOrder[c]].FormattedValue.ToString().Replace(Environment.NewLine, " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").TrimEnd();

                            sb.Append(value.PadRight(colWidths[c - cMin]));
                            sb.Append(spacer);
                        }
                    }

                    sb.Append(Environment.NewLine);

                    if (isRowDividers)
                        sb.Append(horizontalLine.ToString());
                }
            }
            else
            {
                StringBuilder linePrefix;

                for (int r = rMin; r <= rMax; r++)
                {
                    // rowLines holds one builder per printed line of this row, starting with one;
                    // extra lines are added only when a cell wraps.
                    rowLines = new StringBuilder[1];
                    rowLines[0] = new StringBuilder();

                    //-------------------
                    // new row
                    //-------------------

                    linePrefix = new StringBuilder();

                    if (isRowNumbers)
                    {
                        // The row number goes straight into the output before the row's lines are
                        // copied, so it sits in front of the first line only; the extra lines
                        // begin with the spacer from linePrefix instead.
                        sb.Append((r + 1).ToString(rowNumberFormat));
                        linePrefix.Append(rowNumberSpacer);
                    }

                    if (isColDividers)
                    {
                        rowLines[0].Append(spacer);
                        linePrefix.Append(spacer);
                    }

                    //-------------------
                    // add cell data
                    //-------------------

                    for (int c = cMin; c <= cMax; c++)
                    {
                        if (Columns[colIndexesInOrder[c]].Visible)
                        {
                            //-------------------
                            // add divider from prior cell
                            //-------------------

                            if (c > cMin)
                            {
                                // This adds blank space for the previous column to linePrefix,
                                // the prefix used by extra lines. Only a column with a width
                                // above zero counts, so a hidden column leaves no gap.
                                for (int d = c - cMin - 1; d >= 0; d--)
                                {
                                    if (colWidths[d] > 0)
                                    {
                                        linePrefix.Append(new string(' ', colWidths[d]));
                                        linePrefix.Append(spacer);
                                        break;
                                    }
                                }
                            }

                            //-------------------
                            // process cell value
                            //-------------------

                            value = Rows[r].Cells[colIndexesInOrder[c]].FormattedValue.ToString().Replace(Environment.NewLine, " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").TrimEnd();

                            // Values shorter than the cap fit on the first line. Every extra line
                            // already opened by an earlier wrapping cell gets blanks of this
                            // column's width, so later columns stay aligned on those lines.
                            if (value.Length < maxColWidth)
                            {
                                rowLines[0].Append(value.PadRight(colWidths[c - cMin]));
                                rowLines[0].Append(spacer);

                                for (int i = 1; i <= rowLines.Length - 1; i++)
                                {
                                    rowLines[i].Append(" ".PadRight(colWidths[c - cMin]));
                                    rowLines[i].Append(spacer);
                                }
                            }
                            else
                            {
                                // A value at least as long as the cap is cut into cap-sized
                                // pieces, one per line. currentWidth counts the lines used so far
                                // by this cell, not a width.
                                currentWidth = 0;

                                //-------------------
                                // add initial data
                                //-------------------

                                for (int i = 1; i <= value.Length / maxColWidth; i++)
                                {
                                    currentWidth++;

                                    // rowLines holds one builder per printed line of this row. It
                                    // grows the first time a cell needs more lines than any cell
                                    // before it.
                                    if (rowLines.Length < currentWidth)
                                    {
                                        Array.Resize<StringBuilder>(ref rowLines, currentWidth);
                                        rowLines[currentWidth - 1] = new StringBuilder();
                                        rowLines[currentWidth - 1].Append(linePrefix.ToString());
                                    }

                                    rowLines[currentWidth - 1].Append(value.Substring((currentWidth - 1) * maxColWidth, maxColWidth));
                                    rowLines[currentWidth - 1].Append(spacer);
                                }

                                //-------------------
                                // add remaining data
                                //-------------------

                                if (value.Length % maxColWidth > 0)
                                {
                                    currentWidth++;

                                    if (rowLines.Length < currentWidth)
                                    {
                                        // Each extra line of a wrapped cell starts from linePrefix,
                                        // so columns left of this cell keep their place in the new
                                        // line.
                                        Array.Resize<StringBuilder>(ref rowLines, currentWidth);
                                        rowLines[currentWidth - 1] = new StringBuilder();
                                        rowLines[currentWidth - 1].Append(linePrefix.ToString());
                                    }

                                    rowLines[currentWidth - 1].Append(value.Substring((currentWidth - 1) * maxColWidth).PadRight(colWidths[c - cMin]));
                                    rowLines[currentWidth - 1].Append(spacer);
                                }

                                //-------------------
                                // add cell data
                                //-------------------

                                for (int i = currentWidth; i <= rowLines.Length - 1; i++)
                                {
                                    // Lines opened by earlier cells that this cell did not reach
                                    // get blanks of its width, so every line of the row has the
                                    // same number of columns.
                                    rowLines[i].Append(new string(' ', colWidths[c - cMin]));
                                    rowLines[i].Append(spacer);
                                }
                            }
                        }
                    }

                    //-------------------
                    // copy to stringbuilder
                    //-------------------

                    for (int i = 0; i <= rowLines.Length - 1; i++)
                    {
                        // All lines of the row are written in order, then an optional divider, so
                        // a wrapped row prints as a block of lines.
                        sb.Append(rowLines[i].ToString());
                        sb.Append(Environment.NewLine);
                    }

                    if (isRowDividers)
                        sb.Append(horizontalLine.ToString());
                }
            }

            return sb;
        }

        /// <summary>
        /// Builds an HTML page with one table of the selection's bounding box. Each distinct
        /// combination of cell colors, bold and right alignment becomes one CSS class in the page
        /// head.
        /// </summary>
        public StringBuilder usrDataTableToHTML(decimal fontSize)
        {
            // more HTML info
            //
            // htmlguru   http://www.htmlguru.com/
            // simple     http://www.simplehtmltutorial.com/
            // w3schools  http://www.w3schools.com/Tags/

            //--------------------------------
            // declarations
            //--------------------------------

            if (IsEmpty)
                return new StringBuilder();

            if (SelectedCells.Count == 0)
                return new StringBuilder();

            //--------------------------
            // get display format
            //--------------------------

            int[] colIndexesInOrder = GetColumnIndexesInDisplayIndexOrder();

            //--------------------------
            // determine visible values
            //--------------------------

            int rMin = SelectedCells[0].RowIndex;
            int rMax = SelectedCells[0].RowIndex;
            int cMin = Columns[SelectedCells[0].ColumnIndex].DisplayIndex;
            int cMax = Columns[SelectedCells[0].ColumnIndex].DisplayIndex;

            foreach (DataGridViewCell cell in SelectedCells)
            {
                if (cell.RowIndex < rMin)
                    rMin = cell.RowIndex;
                else if (cell.RowIndex > rMax)
                    rMax = cell.RowIndex;

                if (Columns[cell.ColumnIndex].DisplayIndex < cMin)
                    cMin = Columns[cell.ColumnIndex].DisplayIndex;
                else if (Columns[cell.ColumnIndex].DisplayIndex > cMax)
                    cMax = Columns[cell.ColumnIndex].DisplayIndex;
            }

            // Right alignment is decided per column from its ValueType, indexed by collection
            // index, so the lookups below use colIndexesInOrder[c].
            bool[] isNumericColumn = new bool[ColumnCount];

            for (int c = 0; c < ColumnCount; c++)
                isNumericColumn[c] = IsNumericDataType(Columns[c].ValueType);

            //--------------------------
            // build head
            //--------------------------

            StringBuilder head = new StringBuilder();
            head.AppendLine("<head>");
            head.AppendLine("<style type='text/css'>");
            // The font size is written with decimal.ToString in the current culture, so a size of
            // 9.5 appears as "9.5pt".
            head.AppendLine("table {font-family:arial;font-size:"+ fontSize.ToString() + "pt;border-style:solid;border-width:1px;border-collapse:collapse;border-color:gray;}");
            head.AppendLine("td {border-style:solid;border-width:1px;}");
            head.AppendLine("th {border-style:solid;border-width:1px;background-color:Whitesmoke;}");

            //--------------------------
            // build table
            //--------------------------

            StringBuilder table = new StringBuilder();
            // The body is built in its own builder because style rules are still being added to
            // the head while the rows are processed.
            table.AppendLine("<body>");
            table.AppendLine("<table cellpadding='2'>");

            //--------------------------
            // add header
            //--------------------------

            string value;

            table.Append("<tr>");

            for (int c = cMin; c <= cMax; c++)
            {
                if (Columns[colIndexesInOrder[c]].Visible)
                {
                    value = Columns[colIndexesInOrder[c]].HeaderText;

                    // Numeric column headers are right-aligned to sit over their right-aligned
                    // values.
                    if (isNumericColumn[colIndexesInOrder[c]])
                        table.Append("<th style='text-align:right'>");
                    else
                        table.Append("<th>");

                    // The ampersand is escaped first; otherwise the "&" in "&lt;" and "&gt;" would
                    // be escaped a second time.
                    table.Append(value.Trim().Replace("&", "&amp;").
                        Replace("<", "&lt;").Replace(">", "&gt;").
                        Replace("\r\n", "<br>").Replace("\r", "<br>").
                        Replace("\n", "<br>").Replace("\t", " ").Trim());

                    table.Append("</th>");
                }
            }

            table.AppendLine("</tr>");

            //--------------------------
            // add rows
            //--------------------------

            Dictionary<string, string> stylesAdded = new Dictionary<string, string>();
            int styleIndex = 0;

            for (int r = rMin; r <= rMax; r++)
            {
                table.Append("<tr>");

                for (int c = cMin; c <= cMax; c++)
                {
                    if (Columns[colIndexesInOrder[c]].Visible)
                    {
                        StringBuilder attributes = new StringBuilder();

                        //--------------------------
                        // add style attributes
                        //--------------------------

                        Color foreColor = Rows[r].Cells[colIndexesInOrder[c]].InheritedStyle.ForeColor;

                        // Colors come from InheritedStyle, so styles set on the cell, row, column
                        // or grid all appear in the HTML.
                        if (!foreColor.IsEmpty)
                        {
                            // Each channel is written as two hex digits: a red value of 10 gives
                            // "A", padded to "0A", so the color is always six digits after "#".
                            attributes.Append(string.Format("color:#{0}{1}{2};",
                                foreColor.R.ToString("X").PadLeft(2, '0'),
                                foreColor.G.ToString("X").PadLeft(2, '0'),
                                foreColor.B.ToString("X").PadLeft(2, '0')));
                        }

                        Color backColor = Rows[r].Cells[colIndexesInOrder[c]].InheritedStyle.BackColor;

                        if (!backColor.IsEmpty)
                        {
                            attributes.Append(string.Format("background-color:#{0}{1}{2};",
                                backColor.R.ToString("X").PadLeft(2, '0'),
                                backColor.G.ToString("X").PadLeft(2, '0'),
                                backColor.B.ToString("X").PadLeft(2, '0')));
                        }

                        if (Rows[r].Cells[colIndexesInOrder[c]].InheritedStyle.Font.Bold)
                        {
                            attributes.Append("font-weight:bold;");
                        }

                        if (isNumericColumn[colIndexesInOrder[c]])
                        {
                            attributes.Append("text-align:right;");
                        }

                        //--------------------------
                        // add td tag
                        //--------------------------

                        if (attributes.Length == 0)
                            table.Append("<td>");
                        else
                        {
                            // The braces make the attribute string a complete CSS rule body, and
                            // that full string also serves as the key for finding an identical
                            // style seen earlier.
                            attributes.Insert(0, "{");
                            attributes.Append("}");

                            string key = attributes.ToString();

                            // The first cell with a new style combination creates class style1,
                            // the next new one style2, and so on; later cells with the same
                            // combination reuse that class, so the head has one rule per distinct
                            // look.
                            if (!stylesAdded.ContainsKey(key))
                            {
                                string styleName = "style" + (++styleIndex).ToString();

                                stylesAdded.Add(key, styleName);

                                // Rules are added to the head while rows are still being written,
                                // which is why the head's closing tags are only appended after the
                                // last row.
                                head.AppendLine("." + styleName + " " + key);
                            }

                            table.Append(string.Format("<td class='{0}'>", stylesAdded[key]));
                        }

                        //--------------------------
                        // process cell value
                        //--------------------------

                        table.Append(Rows[r].Cells[colIndexesInOrder[c]].FormattedValue.ToString().TrimEnd().Replace("&", "&amp;").
                            Replace("<", "&lt;").Replace(">", "&gt;").
                            Replace("\r\n", "<br>").Replace("\r", "<br>").
                            Replace("\n", "<br>").Replace("\t", " ").Trim());

                        table.Append("</td>");
                    }
                }

                table.AppendLine("</tr>");
            }

            //--------------------------
            // clean up
            //--------------------------

            head.AppendLine("</style>");
            head.AppendLine("</head>");

            table.AppendLine("</table>");
            table.AppendLine("</body>");

            //--------------------------
            // combine all
            //--------------------------

            StringBuilder all = new StringBuilder();
            // The page is put together as html, then head, then table body, each separated by a
            // blank line.
            all.AppendLine("<html>");

            all.AppendLine();
            all.Append(head);
            all.AppendLine();

            all.Append(table);
            all.AppendLine();

            all.AppendLine("</html>");

            return all;
        }

        /// <summary>
        /// Turns the selection into quoted, comma-separated text through the grid's own clipboard
        /// formatting, without copying anything to the clipboard.
        /// </summary>
        public StringBuilder usrDataTableToCommaDelimitedText()
        {
            //--------------------------------
            // declarations
            //--------------------------------

            if (IsEmpty)
                return new StringBuilder();

            if (SelectedCells.Count == 0)
                return new StringBuilder();

            //--------------------------
            // change format of clipboard copy
            //--------------------------

            ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

            //--------------------------
            // get clipboard data
            //--------------------------

            DataObject dataObject = GetClipboardContent();
            // GetClipboardContent already gives tab-separated lines for the selected cells,
            // without headers because of the copy mode set above.
            StringBuilder sb = new StringBuilder();

            if (dataObject == null)
                return sb;

            // Each line is read as plain text, so one grid row becomes one output line.
            using (StringReader sr = new StringReader(
                dataObject.GetText(TextDataFormat.Text)))
            {
                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    // Single quotes are doubled first, so the quotes added in the next steps are
                    // the only single ones left.
                    line = line.Replace("'", "''");

                    // Each tab between cells becomes "','", closing one quoted value and opening
                    // the next.
                    line = line.Replace("\t", "','");

                    // Every line gets a leading comma and is wrapped in quotes: a row with cells a
                    // and b becomes ",'a','b'".
                    line = ",'" + line + "'";

                    sb.AppendLine(line);
                }
            }

            // Only the very first character, the first line's leading comma, is removed; later
            // lines keep theirs, so consecutive lines join into one comma-separated list.
            return sb.Remove(0, 1);
        }

        #endregion table to string text conversions


        #region keyboard commands (preprocess)

        //--------------------------------
        // keyboard commands (preprocess)
        //--------------------------------

        public override bool PreProcessMessage(ref Message msg)
        {
            // WM_KEYDOWN = 256
            // WM_KEYUP = 257

            if (msg.Msg != 256)
                return base.PreProcessMessage(ref msg);

            // For a key-down message the WParam carries the virtual key code, which maps onto the
            // Keys enumeration.
            Keys keyCode = (Keys)(int)msg.WParam;
            bool isShiftPressed = ((ModifierKeys & Keys.Shift)
                == Keys.Shift);
            bool isControlPressed = ((ModifierKeys & Keys.Control)
                == Keys.Control);

            // Shift+Space selects the current column and Ctrl+Space selects the current row. Both
            // switch the selection mode first, because a whole column or row can only be selected
            // in the matching mode. Without a current cell (an empty grid) Space goes on to the grid.
            if (keyCode == Keys.Space && CurrentCell != null)
            {
                if (isShiftPressed)
                {
                    // A whole column can only be selected in a column selection mode, so the mode
                    // is switched before the column is selected.
                    if (SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
                        SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

                    Columns[CurrentCell.ColumnIndex].Selected = true;
                    return true; // tell input control to ignore key
                }
                else if (isControlPressed)
                {
                    if (SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
                        SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

                    Rows[CurrentCell.RowIndex].Selected = true;
                    return true; // tell input control to ignore key
                }

                return base.PreProcessMessage(ref msg);
            }
            else if (keyCode == Keys.End)
            {
                // End moves to the last visible cell of the current row and scrolls it into view;
                // afterwards the key still goes on to the grid, since this branch does not return
                // true.
                if (ColumnCount > 0 && RowCount > 0 && CurrentRow != null)
                {
                    // Searching from the last column down finds the rightmost cell that is
                    // visible, skipping hidden columns at the end.
                    for (int c = ColumnCount - 1; c >= 0; c--)
                    {
                        if (this[c, CurrentRow.Index].Visible)
                        {
                            CurrentCell = this[c, CurrentRow.Index];

                            // An exception from setting the first displayed column is swallowed,
                            // so the current cell still moves even when the scroll fails.
                            try
                            {
                                FirstDisplayedScrollingColumnIndex = c;
                            }
                            catch
                            {
                                // ignore error
                            }

                            break;
                        }
                    }
                }
            }
            else if (isControlPressed && isShiftPressed && keyCode == Keys.C)
            {
                // Ctrl+Shift+C is tested before plain Ctrl+C because the Ctrl+C test below does
                // not exclude Shift and would otherwise catch it.
                if (CopySpecial != null)
                    CopySpecial();

                return true; // tell input control to ignore key
            }
            else if (isControlPressed && keyCode == Keys.C)
            {
                // Ctrl+C runs this class's own copy with a header line, and returning true keeps
                // the grid's built-in copy from running too.
                CopySelectionToClipboard();

                return true; // tell input control to ignore key
            }
            else if (isControlPressed && !isShiftPressed && keyCode == Keys.F)
            {
                // Ctrl+F needs Shift to be up; Ctrl+Shift+F is passed on to the grid.
                if (Find != null)
                    Find();

                return true; // tell input control to ignore key
            }
            else if (isControlPressed && isShiftPressed && keyCode == Keys.S)
            {
                if (SumSelection != null)
                    SumSelection();

                return true; // tell input control to ignore key
            }

            // Any other key, and any message other than key-down, goes to the grid's normal
            // handling.
            return base.PreProcessMessage(ref msg);
        }

        #endregion keyboard commands

        #region private methods

        private void torvoTra_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks report -1 for the row or column index and are left to the header click
            // handlers.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            // A click on a cell leaves any whole-row or whole-column mode set earlier, returning
            // to single-cell selection.
            if (SelectionMode != DataGridViewSelectionMode.CellSelect)
                SelectionMode = DataGridViewSelectionMode.CellSelect;

            // Marks the current cell as selected after the mode change.
            CurrentCell.Selected = true;
        }

        private void torvoTra_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Switches to row-header selection before selecting the row, because a row can only be
            // selected as a whole in that mode.
            if (SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            Rows[e.RowIndex].Selected = true;

            // Keeps the current column and moves the current cell to the clicked row, so the
            // current cell lies inside the selected row.
            CurrentCell = this[CurrentCell.ColumnIndex, e.RowIndex];
        }

        private void torvoTra_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only columns whose SortMode is NotSortable get column selection. Clicks on sortable
            // columns return here and are left to the grid's own header sorting.
            if (Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
                return;

            if (SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
                SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            Columns[e.ColumnIndex].Selected = true;

            // With rows present, the current cell moves into the clicked column while staying on
            // the same row.
            if (RowCount > 0)
                CurrentCell = this[e.ColumnIndex, CurrentCell.RowIndex];
        }

        private bool IsNumericDataType(Type type)
        {
            // The type name is cut after its first 7 characters, dropping the "System." prefix,
            // and lower-cased: "System.Int32" becomes "int32". Only the nine types listed count as
            // numeric.
            switch (type.ToString().Substring(7).ToLower())
            {
                case "int16":
                case "int32":
                case "int64":
                case "uint16":
                case "uint32":
                case "uint64":
                case "decimal":
                case "single":
                case "double":
                    return true;

                default:
                    return false;
            }
        }

        #endregion private methods 

        #region basic grid functions

        //-------------------------------
        // basic grid functions
        //-------------------------------

        public void usrArrangeColumns(Form parent,
            ref int width, ref int height, string name, bool isDisplayFormat)
        {
            // The dialog is only made larger, never smaller, than the size the caller passes in.
            using (frmArrangeColumns dlg = new frmArrangeColumns())
            {
                if (width > dlg.Width)
                    dlg.Width = width;

                if (height > dlg.Height)
                    dlg.Height = height;

                dlg.Initialize(this, name, isDisplayFormat);

                // Runs modally, owned by the given form.
                dlg.ShowDialog(parent);

                // The dialog's final size is handed back through the ref parameters, so the caller
                // can pass it in again next time.
                width = dlg.Width;
                height = dlg.Height;

                dlg.Close();
            }
        }

        public void usrShowSumSelection()
        {
            decimal sum = usrSumSelection();

            using (frmSumSelection dlg = new frmSumSelection())
            {
                // decimal.MinValue is the marker usrSumSelection returns when nothing could be
                // summed; it is shown as an empty text rather than as a number.
                if (sum == decimal.MinValue)
                    dlg.usrTextSum = string.Empty;
                else
                    dlg.usrTextSum = sum.ToString();

                dlg.ShowDialog(FindForm());
            }
        }

        /// <summary>
        /// Formats the sum with thousands separators and as many decimal places as the sum itself
        /// carries.
        /// </summary>
        public string usrSumSelectionFormatted()
        {
            decimal sum = usrSumSelection();

            if (sum == decimal.MinValue)
                return string.Empty;

            string decimalValue = sum.ToString();

            // Counts the digits after '.' in the sum's default text. For 1234.50 the text is
            // "1234.50", '.' sits at index 4, so 7 − 5 = 2 places and the format "#,##0.00" gives
            // "1,234.50".
            int index = decimalValue.IndexOf('.');

            if (index < 0)
                index = 0;
            else
                index = decimalValue.Length - (index + 1);

            // A sum with no '.' gets a format without decimals, such as "1,235" style grouping for
            // whole numbers.
            if (index == 0)
                return sum.ToString("#,##0");
            else
                return sum.ToString("#,##0." + new string('0', index));
        }

        /// <summary>
        /// Adds up every selected cell whose text parses as a number and returns decimal.MinValue
        /// when none do, so a real total of zero can be told apart from no numbers at all.
        /// </summary>
        public decimal usrSumSelection()
        {
            string s;
            decimal d;
            decimal decimalSum = 0;
            bool isValue = false;

            if (IsEmpty)
                return decimal.MinValue;

            foreach (DataGridViewCell cell in SelectedCells)
            {
                // Values are read through ToString and trimmed, so " 12 " counts as 12, and blank
                // cells are skipped.
                s = cell.Value.ToString().Trim();

                if (s.Length == 0)
                    continue;

                // Parsing uses the invariant culture with all number styles allowed, so "1,000.5"
                // parses as 1000.5. Text that fails to parse is ignored: cells "10", "abc" and
                // "2.5" sum to 12.5.
                if (decimal.TryParse(s,
                    System.Globalization.NumberStyles.Any,
                    System.Globalization.NumberFormatInfo.InvariantInfo,
                    out d))
                {
                    isValue = true;
                    decimalSum += d;
                }
            }

            if (isValue)
                return decimalSum;
            else
                return decimal.MinValue;
        }

        /// <summary>
        /// Counts every selected cell, including blank and non-numeric ones.
        /// </summary>
        public int usrCountSelection()
        {
            return SelectedCells.Count;
        }

        /// <summary>
        /// Turns a block of records on its side: one output row per visible grid column in display
        /// order, and one output column per record from the first to the last selected row.
        /// </summary>
        public DataTable usrPivotSelection(int intMaxRows)
        {
            //--------------------------
            // determine visible values
            //--------------------------

            // An empty grid has no current cell, and gives the Column column alone below.
            int rMin = CurrentCell == null ? 0 : CurrentCell.RowIndex;
            int rMax = rMin;

            foreach (DataGridViewCell cell in SelectedCells)
            {
                if (cell.RowIndex < rMin)
                    rMin = cell.RowIndex;
                else if (cell.RowIndex > rMax)
                    rMax = cell.RowIndex;
            }

            // The record range is capped at intMaxRows counted from the first row: rows 4 to 9
            // with a cap of 3 give rows 4 to 6, shown as Record 5 to Record 7.
            if (rMax - rMin + 1 > intMaxRows)
                rMax = rMin + intMaxRows - 1;

            //--------------------------

            DataRow dr;
            DataTable dtRecord = new DataTable();

            // The first column holds the grid column's Name; every other output column is typed as
            // string.
            dtRecord.Columns.Add("Column", System.Type.GetType("System.String"));

            if (!IsEmpty)
            {
                // A SortedList keyed by DisplayIndex puts the visible columns in on-screen order.
                SortedList<int, int> lst = new SortedList<int, int>();

                foreach (DataGridViewColumn col in Columns)
                {
                    if (col.Visible)
                        lst.Add(col.DisplayIndex, col.Index);
                }

                for (int r = rMin; r <= rMax; r++)
                {
                    // Record columns are numbered from 1, so grid row index r is titled "Record
                    // r+1".
                    dtRecord.Columns.Add("Record " + (r + 1).ToString(), System.Type.GetType("System.String"));
                }

                foreach (int i in lst.Values)
                {
                    dr = dtRecord.NewRow();
                    dr[0] = Columns[i].Name;

                    for (int r = rMin; r <= rMax; r++)
                    {
                        // DBNull stays a null in the output, so it can be told apart from an empty
                        // string; any other value is copied as its formatted text.
                        if (Rows[r].Cells[i].Value is DBNull)
                            dr[r - rMin + 1] = DBNull.Value;
                        else
                            dr[r - rMin + 1] = Rows[r].Cells[i].FormattedValue.ToString();
                    }

                    dtRecord.Rows.Add(dr);
                }

                lst = null;
            }

            return dtRecord;
        }

        /// <summary>
        /// The lowest row index among the current cell and all selected cells, starting from the
        /// current cell's row.
        /// </summary>
        public int usrFirstSelectedRow
        {
            get
            {
                int rMin = CurrentCell.RowIndex;

                foreach (DataGridViewCell cell in SelectedCells)
                {
                    if (cell.RowIndex < rMin)
                        rMin = cell.RowIndex;
                }

                return rMin;
            }
        }

        #endregion basic grid functions 

        #region find - dialog

        //-------------------------------
        // find - dialog
        //-------------------------------

        public void usrFind()
        {
            // Opens the search dialog modally over the parent form, passing that form's title in.
            using (frmSearch frm = new frmSearch(this, FindForm().Text))
            {
                frm.ShowDialog(FindForm());
            }
        }

        /// <summary>
        /// Finds the next visible cell holding findWhat, moves the current cell there and returns
        /// true, or returns false after a full pass. The current cell itself is never tested, so
        /// calling again moves on to the next match.
        /// </summary>
        public bool usrFind(string findWhat,
            bool isSearchByColumn, bool isSearchUp,
            bool isMatchWholeWord, bool isMatchCase,
            bool isActiveColumnOnly)
        {
            if (IsEmpty)
                return false;

            int rCurrent = CurrentCell.RowIndex;
            int cCurrent = CurrentCell.ColumnIndex;

            int MaxRowIndex = Rows.Count - 1;
            int MaxColIndex = Columns.Count - 1;

            // findWhat is lower-cased once here; usrIsFindMatch lower-cases each cell value to
            // match when case is ignored.
            if (!isMatchCase)
                findWhat = findWhat.ToLower();

            // Column order forward: rest of the current column below the current cell, columns to
            // the right top to bottom, then columns to the left, then the top of the current
            // column, wrapping round. Backward runs the same path in reverse. With
            // isActiveColumnOnly only the current column is searched.
            if (isSearchByColumn || isActiveColumnOnly)
            {
                if (isSearchUp)
                {
                    // stuff before
                    for (int r = rCurrent - 1; r >= 0; r--)
                    {
                        if (usrIsFindMatch(cCurrent, r, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }

                    if (!isActiveColumnOnly)
                    {
                        // below
                        for (int c = cCurrent - 1; c >= 0; c--)
                        {
                            for (int r = MaxRowIndex; r >= 0; r--)
                            {
                                if (usrIsFindMatch(c, r, findWhat,
                                    isMatchWholeWord, isMatchCase))
                                    return true;
                            }
                        }

                        // right
                        for (int c = MaxColIndex; c > cCurrent; c--)
                        {
                            for (int r = MaxRowIndex; r >= 0; r--)
                            {
                                if (usrIsFindMatch(c, r, findWhat,
                                    isMatchWholeWord, isMatchCase))
                                    return true;
                            }
                        }
                    }

                    // stuff after
                    for (int r = MaxRowIndex; r > rCurrent; r--)
                    {
                        if (usrIsFindMatch(cCurrent, r, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }
                }
                else
                {
                    // stuff after
                    for (int r = rCurrent + 1; r <= MaxRowIndex; r++)
                    {
                        if (usrIsFindMatch(cCurrent, r, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }

                    if (!isActiveColumnOnly)
                    {
                        // right
                        for (int c = cCurrent + 1; c <= MaxColIndex; c++)
                        {
                            for (int r = 0; r <= MaxRowIndex; r++)
                            {
                                if (usrIsFindMatch(c, r, findWhat,
                                    isMatchWholeWord, isMatchCase))
                                    return true;
                            }
                        }

                        // below
                        for (int c = 0; c < cCurrent; c++)
                        {
                            for (int r = 0; r <= MaxRowIndex; r++)
                            {
                                if (usrIsFindMatch(c, r, findWhat,
                                    isMatchWholeWord, isMatchCase))
                                    return true;
                            }
                        }
                    }

                    // stuff before
                    for (int r = 0; r < rCurrent; r++)
                    {
                        if (usrIsFindMatch(cCurrent, r, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }
                }
            }
            else
            {
                // Row order forward: rest of the current row to the right, then each row below
                // left to right, then rows above, then the start of the current row. Backward runs
                // the same path in reverse.
                if (isSearchUp)
                {
                    // stuff before
                    for (int c = cCurrent - 1; c >= 0; c--)
                    {
                        if (usrIsFindMatch(c, rCurrent, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }

                    // above
                    for (int r = rCurrent - 1; r >= 0; r--)
                    {
                        for (int c = MaxColIndex; c >= 0; c--)
                        {
                            if (usrIsFindMatch(c, r, findWhat,
                                isMatchWholeWord, isMatchCase))
                                return true;
                        }
                    }

                    // below
                    for (int r = MaxRowIndex; r > rCurrent; r--)
                    {
                        for (int c = MaxColIndex; c >= 0; c--)
                        {
                            if (usrIsFindMatch(c, r, findWhat,
                                isMatchWholeWord, isMatchCase))
                                return true;
                        }
                    }

                    // stuff after
                    for (int c = MaxColIndex; c > cCurrent; c--)
                    {
                        if (usrIsFindMatch(c, rCurrent, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }
                }
                else
                {
                    // stuff after
                    for (int c = cCurrent + 1; c <= MaxColIndex; c++)
                    {
                        if (usrIsFindMatch(c, rCurrent, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }

                    // below
                    for (int r = rCurrent + 1; r <= MaxRowIndex; r++)
                    {
                        for (int c = 0; c <= MaxColIndex; c++)
                        {
                            if (usrIsFindMatch(c, r, findWhat,
                                isMatchWholeWord, isMatchCase))
                                return true;
                        }
                    }

                    // above
                    for (int r = 0; r < rCurrent; r++)
                    {
                        for (int c = 0; c <= MaxColIndex; c++)
                        {
                            if (usrIsFindMatch(c, r, findWhat,
                                isMatchWholeWord, isMatchCase))
                                return true;
                        }
                    }

                    // stuff before
                    for (int c = 0; c < cCurrent; c++)
                    {
                        if (usrIsFindMatch(c, rCurrent, findWhat,
                            isMatchWholeWord, isMatchCase))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tests one cell and makes it the current cell on a match. Whole-word matching here means
        /// the entire cell text equals findWhat, not a word inside it.
        /// </summary>
        private bool usrIsFindMatch(int col, int row, string findWhat,
            bool isMatchWholeWord, bool isMatchCase)
        {
            // The formatted text is compared, the same text the user sees, not the underlying
            // value.
            string value = this[col, row].FormattedValue.ToString();

            // Hidden columns never match, so the search loops can step over every column without
            // checking visibility themselves.
            if (!Columns[col].Visible)
                return false;

            if (isMatchCase)
            {
                if (isMatchWholeWord)
                {
                    if (value.Equals(findWhat))
                    {
                        CurrentCell = this[col, row];
                        return true;
                    }
                }
                else
                {
                    if (value.IndexOf(findWhat) >= 0)
                    {
                        CurrentCell = this[col, row];
                        return true;
                    }
                }
            }
            else
            {
                if (isMatchWholeWord)
                {
                    // Ignoring case relies on findWhat already being lower-cased by the caller;
                    // only the cell value is lower-cased here.
                    if (value.ToLower().Equals(findWhat))
                    {
                        CurrentCell = this[col, row];
                        return true;
                    }
                }
                else
                {
                    if (value.ToLower().IndexOf(findWhat) >= 0)
                    {
                        CurrentCell = this[col, row];
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same search order as usrFind, but each cell's formatted text is tested against a regular
        /// expression, so case and whole-cell matching are controlled by the pattern and its
        /// options.
        /// </summary>
        public bool usrFindRegex(Regex findWhatRegex,
            bool isSearchByColumn, bool isSearchUp,
            bool isActiveColumnOnly)
        {
            if (IsEmpty)
                return false;

            int rCurrent = CurrentCell.RowIndex;
            int cCurrent = CurrentCell.ColumnIndex;

            int MaxRowIndex = Rows.Count - 1;
            int MaxColIndex = Columns.Count - 1;

            if (isSearchByColumn || isActiveColumnOnly)
            {
                if (isSearchUp)
                {
                    // stuff before
                    for (int r = rCurrent - 1; r >= 0; r--)
                    {
                        if (usrFindRegexMatch(cCurrent, r, findWhatRegex))
                            return true;
                    }

                    if (!isActiveColumnOnly)
                    {
                        // below
                        for (int c = cCurrent - 1; c >= 0; c--)
                        {
                            for (int r = MaxRowIndex; r >= 0; r--)
                            {
                                if (usrFindRegexMatch(c, r, findWhatRegex))
                                    return true;
                            }
                        }

                        // right
                        for (int c = MaxColIndex; c > cCurrent; c--)
                        {
                            for (int r = MaxRowIndex; r >= 0; r--)
                            {
                                if (usrFindRegexMatch(c, r, findWhatRegex))
                                    return true;
                            }
                        }
                    }
                    // stuff after
                    for (int r = MaxRowIndex; r > rCurrent; r--)
                    {
                        if (usrFindRegexMatch(cCurrent, r, findWhatRegex))
                            return true;
                    }
                }
                else
                {
                    // stuff after
                    for (int r = rCurrent + 1; r <= MaxRowIndex; r++)
                    {
                        if (usrFindRegexMatch(cCurrent, r, findWhatRegex))
                            return true;
                    }

                    if (!isActiveColumnOnly)
                    {
                        // right
                        for (int c = cCurrent + 1; c <= MaxColIndex; c++)
                        {
                            for (int r = 0; r <= MaxRowIndex; r++)
                            {
                                if (usrFindRegexMatch(c, r, findWhatRegex))
                                    return true;
                            }
                        }

                        // below
                        for (int c = 0; c < cCurrent; c++)
                        {
                            for (int r = 0; r <= MaxRowIndex; r++)
                            {
                                if (usrFindRegexMatch(c, r, findWhatRegex))
                                    return true;
                            }
                        }
                    }
                    // stuff before
                    for (int r = 0; r < rCurrent; r++)
                    {
                        if (usrFindRegexMatch(cCurrent, r, findWhatRegex))
                            return true;
                    }
                }
            }
            else
            {
                if (isSearchUp)
                {
                    // stuff before
                    for (int c = cCurrent - 1; c >= 0; c--)
                    {
                        if (usrFindRegexMatch(c, rCurrent, findWhatRegex))
                            return true;
                    }

                    // above
                    for (int r = rCurrent - 1; r >= 0; r--)
                    {
                        for (int c = MaxColIndex; c >= 0; c--)
                        {
                            if (usrFindRegexMatch(c, r, findWhatRegex))
                                return true;
                        }
                    }

                    // below
                    for (int r = MaxRowIndex; r > rCurrent; r--)
                    {
                        for (int c = MaxColIndex; c >= 0; c--)
                        {
                            if (usrFindRegexMatch(c, r, findWhatRegex))
                                return true;
                        }
                    }

                    // stuff after
                    for (int c = MaxColIndex; c > cCurrent; c--)
                    {
                        if (usrFindRegexMatch(c, rCurrent, findWhatRegex))
                            return true;
                    }
                }
                else
                {
                    // stuff after
                    for (int c = cCurrent + 1; c <= MaxColIndex; c++)
                    {
                        if (usrFindRegexMatch(c, rCurrent, findWhatRegex))
                            return true;
                    }

                    // below
                    for (int r = rCurrent + 1; r <= MaxRowIndex; r++)
                    {
                        for (int c = 0; c <= MaxColIndex; c++)
                        {
                            if (usrFindRegexMatch(c, r, findWhatRegex))
                                return true;
                        }
                    }

                    // above
                    for (int r = 0; r < rCurrent; r++)
                    {
                        for (int c = 0; c <= MaxColIndex; c++)
                        {
                            if (usrFindRegexMatch(c, r, findWhatRegex))
                                return true;
                        }
                    }

                    // stuff before
                    for (int c = 0; c < cCurrent; c++)
                    {
                        if (usrFindRegexMatch(c, rCurrent, findWhatRegex))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tests one cell against the pattern; on a match it makes the cell current and raises
        /// SelectionChanged, and hidden columns never match.
        /// </summary>
        public bool usrFindRegexMatch(int col, int row,
            Regex findWhatRegex)
        {
            string value = this[col, row].FormattedValue.ToString();

            if (!Columns[col].Visible)
                return false;

            if (findWhatRegex.Match(value).Success)
            {
                CurrentCell = this[col, row];
                // SelectionChanged is raised directly after moving the current cell, so listeners
                // are told about the new position.
                OnSelectionChanged(new EventArgs());
                return true;
            }

            return false;
        }

        #endregion find - dialog

        #region conditional formatting and highlighting

        //-------------------------------
        // conditional formatting and highlighting
        //-------------------------------
        
        public void usrConditionalFormat(Regex regexFindWhat,
            Color matchForeColor, Color matchBackColor,
            bool isResetUnmatchedValues, bool isColorEntireRow)
        {
            // Colors every visible cell whose formatted text matches the pattern, or whole rows
            // when isColorEntireRow is set. Unmatched cells are reset to the system text and
            // window colors only when isResetUnmatchedValues is true.
            for (int row = 0; row < RowCount; row++)
            {
                for (int col = 0; col < ColumnCount; col++)
                {
                    if (Columns[col].Visible)
                    {
                        if (regexFindWhat.Match(this[col, row].
                            FormattedValue.ToString()).Success)
                        {
                            // A match colors every cell of the row, including hidden columns, with
                            // the given colors.
                            if (isColorEntireRow)
                            {
                                for (int c = 0; c < ColumnCount; c++)
                                {
                                    this[c, row].Style.ForeColor = matchForeColor;
                                    this[c, row].Style.BackColor = matchBackColor;
                                }

                                // Leaving the column loop after coloring a row stops later
                                // unmatched cells in that row from being reset to the default
                                // colors by the branch below.
                                break;
                            }

                            this[col, row].Style.ForeColor = matchForeColor;
                            this[col, row].Style.BackColor = matchBackColor;
                        }
                        else if (isResetUnmatchedValues)
                        {
                            // Resetting uses the system colors rather than clearing the style, so
                            // any color set earlier on the cell is overwritten.
                            this[col, row].Style.ForeColor = SystemColors.ControlText;
                            this[col, row].Style.BackColor = SystemColors.Window;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the back color of every visible cell whose formatted text matches and returns how
        /// many matched. It never clears the color of cells that do not match.
        /// </summary>
        public int usrHighlight(Regex regexFindWhat,
            Color highlightColor)
        {
            int matchCount = 0;

            for (int row = 0; row < RowCount; row++)
            {
                for (int col = 0; col < ColumnCount; col++)
                {
                    if (Columns[col].Visible)
                    {
                        if (regexFindWhat.Match(this[col, row].
                            FormattedValue.ToString()).Success)
                        {
                            matchCount++;
                            this[col, row].Style.BackColor = highlightColor;
                        }
                    }
                }
            }

            return matchCount;
        }

        #endregion conditional formatting and highlighting

        #region data table to file export

        //---------------------------------
        // data table to file export
        //---------------------------------

        public void DataTableToFile(clsExportToFileDefinition exportDef)
        {
            //--------------------------
            // get file info and clear readonly
            //--------------------------

            FileInfo file = new FileInfo(exportDef.FileName);

            // Any read-only or other attribute on an existing file is cleared, so the writer can
            // overwrite it.
            if (file.Exists)
                file.Attributes = FileAttributes.Normal;

            //--------------------------
            // export
            //--------------------------

            using (StreamWriter sw = new StreamWriter(file.FullName, false))
            {
                // get visible columns and their data types

                int[] colInd = GetVisibleColumnIndexesInDisplayIndexOrder();
                // Only visible columns are exported, in on-screen order, each with its table data
                // type for FormatValue.
                string[] colDataTypes = new string[colInd.Length];

                DataTable dataTable = DataSource;

                // Column types are looked up in the DataTable by the grid column's data property
                // name, since the grid's columns may have been reordered.
                for (int x = 0; x < colDataTypes.Length; x++)
                    colDataTypes[x] = dataTable.Columns[Columns[colInd[x]].DataPropertyName].DataType.ToString();

                // create field rows

                if (exportDef.IncludeFieldNamesOnFirstRow)
                {
                    // The header line is formatted as text, so headers get the text qualifier
                    // whatever their column's type.
                    for (int x = 0; x < colInd.Length; x++)
                    {
                        // Each field is followed by the field delimiter, except the last, which is
                        // followed by the line delimiter.
                        sw.Write(FormatValue(Columns[colInd[x]].HeaderText,
                            typeof(string).ToString(), exportDef));

                        if (x == colInd.Length - 1)
                            sw.Write(exportDef.LineDelimiter);
                        else
                            sw.Write(exportDef.FieldDelimiter);
                    }
                }

                // create result rows

                for (int y = 0; y < RowCount; y++)
                {
                    // The grid's new-row placeholder is skipped, so only real data rows are
                    // written.
                    if (!Rows[y].IsNewRow)
                    {
                        for (int x = 0; x < colInd.Length; x++)
                        {
                            // DBNull cells write nothing, but their delimiter is still written so
                            // the field count per line stays the same.
                            if (!(this[colInd[x], y].Value is DBNull))
                                sw.Write(FormatValue(this[colInd[x], y].Value.ToString(),
                                    colDataTypes[x], exportDef));

                            if (x == colInd.Length - 1)
                                sw.Write(exportDef.LineDelimiter);
                            else
                                sw.Write(exportDef.FieldDelimiter);
                        }
                    }
                }

                // Flushing and closing inside the using block writes out all buffered text before
                // the second file is created.
                sw.Flush();
                sw.Close();
            }

            // create definition file

            using (StreamWriter sw = new StreamWriter(exportDef.FileName + ".info.txt", false))
            {
                // A second file, named by appending ".info.txt" to the export file name, holds the
                // definition's additional information text; "out.csv" gets "out.csv.info.txt".
                sw.Write(exportDef.AdditionalInformation);
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Applies the export definition's qualifiers and formats to one value based on its
        /// column's type name. Types that are not DateTime, Boolean, Char or String are written
        /// unchanged.
        /// </summary>
        private string FormatValue(string value, string type,
            clsExportToFileDefinition def)
        {
            switch (type)
            {
                case "System.DateTime":
                    // With neither a date qualifier nor a date format, DateTime values are written
                    // exactly as their ToString text.
                    if (def.DateTimeQualifier.Length == 0 &&
                        def.DateTimeFormatString.Length == 0)

                        return value;

                    // A qualifier without a format only wraps the original text in the qualifier.
                    if (def.DateTimeFormatString.Length == 0)
                    {
                        return string.Format("{0}{1}{0}",
                            def.DateTimeQualifier, value);
                    }
                    else
                    {
                        // Blank date text is written as an empty string, without qualifiers and
                        // without parsing.
                        if (value.Trim().Length == 0)
                            return value.Trim();

                        // The value is parsed back into a DateTime and rewritten with the export's
                        // format string, then wrapped in the qualifier, which may be empty.
                        return string.Format("{0}{1}{0}",
                            def.DateTimeQualifier,
                            DateTime.Parse(value).ToString(def.DateTimeFormatString));
                    }

                case "System.Boolean":
                    // Booleans are wrapped in their qualifier only when one is set.
                    if (def.BooleanQualifier.Length == 0)
                        return value;

                    return string.Format("{0}{1}{0}", def.BooleanQualifier, value);

                case "System.Char":
                case "System.String":
                    if (def.TextQualifier.Length == 0)
                        return value;

                    // Text without the qualifier is simply wrapped. Otherwise each qualifier
                    // inside is replaced by DoubleTextQualifier first: with a qualifier " and a
                    // doubled form "", the value a"b is written as "a""b".
                    if (value.IndexOf(def.TextQualifier) == -1)
                        return string.Format("{0}{1}{0}", def.TextQualifier, value);
                    else
                        return string.Format("{0}{1}{0}", def.TextQualifier,
                            value.Replace(def.TextQualifier,
                            def.DoubleTextQualifier));

                default:
                    return value;
            }
        }

        #endregion data table to file export
    }
}
