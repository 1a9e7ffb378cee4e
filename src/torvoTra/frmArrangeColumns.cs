/*
 * Lets the user pick which columns of a torvoTra grid are visible and in what order, set each
 * column's format string and the text shown for nulls, and edit the grid's row filter and sort
 * text. The caller runs Initialize first. It fills two ListViews from the grid's columns in
 * display order, with visible columns on the right and hidden ones on the left. Load then wires
 * the list events, builds an editable table of formats and picks the starting tab. Buttons,
 * double-clicks and drag and drop all end in MoveItems, which moves ListViewItems whose Tag holds
 * the grid column object itself. cmdOK_Click writes everything back in a fixed order and stops at
 * the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DaldaTra.Controls.torvoTra
{
	/// <summary>
	/// Dialog that edits which columns of a torvoTra grid show and in what order, their format
	/// strings, the text shown for null values, and the row filter and sort. The grid is changed
	/// only in cmdOK_Click; Cancel leaves it as it was.
	/// </summary>
	public class frmArrangeColumns : System.Windows.Forms.Form
	{
		/// <summary>
		/// Grid being edited; set by Initialize and read by Load, cmdReset_Click and cmdOK_Click,
		/// so Initialize must run before the form loads.
		/// </summary>
		private torvoTra _dgv;
		/// <summary>
		/// The grid's data table; cmdReset_Click walks its columns to rebuild the selected list in
		/// table column order.
		/// </summary>
		private System.Data.DataTable _dt;
		/// <summary>
		/// When true, Load opens the dialog on the Formatting tab instead of the selection tab.
		/// </summary>
		private bool _isDisplayFormat;

		/// <summary>
		/// Column positions in dgvFormatting; they match the order in which Load adds "Column
		/// Name", "Data Type" and "Format String" to the formatting table.
		/// </summary>
		private const int _FMT_COL_NAME = 0;
		private const int _FMT_COL_DATATYPE = 1;
		private const int _FMT_COL_FORMATSTRING = 2;

		#region Code to support drag and drop
		// Modified to work within dbView component

		private bool m_blnIsMouseDownUnselected = false;
		/// <summary>
		/// Where the mouse went down in the unselected list; MouseMove compares against it to
		/// decide when a press becomes a drag.
		/// </summary>
		private System.Drawing.Point _ptMouseDownUnselected = new Point();
		/// <summary>
		/// Set by MouseDown on the selected list and cleared by MouseUp or when a drag starts, so a
		/// single press starts at most one drag.
		/// </summary>
		private bool _blnIsMouseDownSelected = false;
		private System.Drawing.Point _ptMouseDownSelected = new Point();
		#endregion

		#region "Windows Form Designer generated code "

		/// <summary>
		/// Builds the controls only; the lists stay empty until Initialize is called with a grid.
		/// </summary>
		public frmArrangeColumns()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
        }

        /// <summary>
        /// Must be called before the form is shown, because Load reads _dgv and _dt. The name
        /// argument goes into the window title.
        /// </summary>
        public void Initialize(torvoTra dgv, string name, bool isDisplayFormat)
        {
            // Replaces the placeholder title set in InitializeComponent.
            this.Text = string.Format("Customize {0}", name);
            _dgv = dgv;
            // The grid's DataSource is read here as a DataTable.
            _dt = _dgv.DataSource;
            _isDisplayFormat = isDisplayFormat;


            // ********************************************
            // Setup lvwUnselected
            // ********************************************

            lvwUnselected.Items.Clear();
            // Both lists get the same setup; only the unselected one is sorted.
            lvwUnselected.BringToFront();
            lvwUnselected.AllowDrop = true;
            lvwUnselected.FullRowSelect = true;

            // columns are used only for multiline items
            // so hide headers
            // note - headers MUST have at least one column defined
            lvwUnselected.HeaderStyle = ColumnHeaderStyle.None;

            // don't hide selection, or else when the user
            // clicks the 'View' button or double-clicks an item,
            // it will show as not selected
            lvwUnselected.HideSelection = false;

            // set to 'Details' view in order to allow multi-line items
            lvwUnselected.View = View.Details;

            // set up columns in lvwUnselected
            lvwUnselected.Columns.Add("Column1", 0, HorizontalAlignment.Left);
            // Each item carries its name twice: subitem 0 sits in the zero-width Column1 and stays
            // hidden, and the copy in subitem 1 is what shows. The 4 pixels trimmed from the width
            // leave room for the border.
            lvwUnselected.Columns.Add("Column2", lvwUnselected.Width - 4, HorizontalAlignment.Left);

            // set sort order
            lvwUnselected.Sorting = SortOrder.Ascending;


            // ********************************************
            // Setup lvwSelected
            // ********************************************

            lvwSelected.Items.Clear();
            lvwSelected.BringToFront();
            lvwSelected.AllowDrop = true;
            lvwSelected.FullRowSelect = true;

            // columns are used only for multiline items
            // so hide headers
            // note - headers MUST have at least one column defined
            lvwSelected.HeaderStyle = ColumnHeaderStyle.None;

            // don't hide selection, or else when the user
            // clicks the 'View' button or double-clicks an item,
            // it will show as not selected
            lvwSelected.HideSelection = false;

            // set to 'Details' view in order to allow multi-line items
            lvwSelected.View = View.Details;

            // set up columns in lvwSelected
            lvwSelected.Columns.Add("Column1", 0, HorizontalAlignment.Left);
            // Same two-column layout as the unselected list; HandleListView_KeyDown copies the
            // text from subitem 1.
            lvwSelected.Columns.Add("Column2", lvwSelected.Width - 4, HorizontalAlignment.Left);

            // ********************************************
            // populate visible list with existing visible
            // columns in sorted display order
            // ********************************************
            System.Collections.Generic.SortedList<int, System.Windows.Forms.DataGridViewColumn> colSort = new System.Collections.Generic.SortedList<int, System.Windows.Forms.DataGridViewColumn>();

            // DisplayIndex values are distinct within a grid, so the keys don't collide, and
            // SortedList returns the columns in on-screen order, not collection order.
            foreach (System.Windows.Forms.DataGridViewColumn col in _dgv.Columns)
            {
                // add item to datagridviewcolumn list
                colSort.Add(col.DisplayIndex, col);
            }

            // add each column (with header)
            System.Windows.Forms.ListViewItem lvi;
            
            // Items are added in display order, so the selected list starts in the grid's current
            // left-to-right order; the unselected list re-sorts by name because its Sorting is
            // Ascending.
            foreach (System.Windows.Forms.DataGridViewColumn col in colSort.Values)
            {
                // create new listview item
                lvi = new System.Windows.Forms.ListViewItem();

                // store name (column display header) column display text
                lvi.Text = col.Name;
                // store column text color
                lvi.ForeColor = col.DefaultCellStyle.ForeColor;
                // store column (as object) for later reference
                lvi.Tag = col;
                // add text for 'large' sortable view
                lvi.SubItems.Add(lvi.Text);

                // if col is visible, add to visible col list
                if (col.Visible == true)
                {
                    // add LVI to selected columns list
                    lvwSelected.Items.Add(lvi);
                }
                else
                {
                    // add LVI to unselected columns list
                    lvwUnselected.Items.Add(lvi);
                }
            }

            // The lists now hold their own references to the columns through each item's Tag.
            colSort = null;

            // ********************************************
            // populate filter and sort string textboxes
            // ********************************************
            this.txtFilter.Text = _dgv.usrRowFilter;
            // The boxes start with the grid's current values; cmdOK_Click compares the trimmed
            // text against these and assigns only when it differs.
            this.txtSort.Text = _dgv.usrRowSort;
            
        }
		#endregion

        
        #region event handlers

        // Add
        private void lvwUnselected_DoubleClick(Object sender, System.EventArgs e)
        {
            // Moves the selected items to the end of the other list; with nothing selected,
            // MoveItems returns without changing anything.
            MoveItems(lvwUnselected, lvwSelected, new Point(0, 0), false);
        }

        // Remove
        private void lvwSelected_DoubleClick(Object sender, System.EventArgs e)
        {
            // Same as the unselected handler, but in the opposite direction.
            MoveItems(lvwSelected, lvwUnselected, new Point(0, 0), false);
        }

        /// <summary>
        /// A point of 0,0 means no drop position, so items are appended.
        /// </summary>
        private void cmdSelect_Click(Object sender, System.EventArgs e)
        {
            MoveItems(lvwUnselected, lvwSelected, new Point(0, 0), false);
        }
        private void cmdUnselect_Click(Object sender, System.EventArgs e)
        {
            MoveItems(lvwSelected, lvwUnselected, new Point(0, 0), false);
        }
        private void cmdSelectAll_Click(Object sender, System.EventArgs e)
        {
            // Moves every item, selected or not, keeping their relative order.
            MoveItems(lvwUnselected, lvwSelected, new Point(0, 0), true);
        }

        private void cmdUnselectAll_Click(Object sender, System.EventArgs e)
        {
            // Hides every column; cmdOK_Click later refuses to close while the selected list is
            // empty.
            MoveItems(lvwSelected, lvwUnselected, new Point(0, 0), true);
        }

        /// <summary>
        /// Items can belong to only one ListView at a time, so each moved item is detached into
        /// tempList first. Both loops run from the end, which reverses the order in tempList, and
        /// the insert loop reads tempList from the end again, restoring the original order.
        /// Example: with B and D selected in A,B,C,D,E, tempList holds D,B and the target receives
        /// B then D.
        /// </summary>
        private void MoveItems(ListView lvwSource, ListView lvwTarget, Point ptScreen, bool blnIsMoveAll)
        {
            // *******************************************
            // adds selected items from source list to target list
            //
            // if blnIsMoveAll is True, it will move all items (not just selected) in list
            //
            // if ptScreen is 0,0 it moves to end of list
            // otherwise it uses ptScreen to determine insertion point
            // (used with drag and drop)
            // *******************************************

            ListViewItem lvwItem;
            int intTargetIndex;
            int intInsertAt = 0;
            Point ptTarget;
            // A scratch list that is never shown; it only holds items while they belong to no
            // visible list.
            ListView tempList = new ListView();

            // determine insertion point

            if (ptScreen.X == 0 & ptScreen.Y == 0)
            {
                lvwItem = null;
            }
            else
            {
                // Drag events report screen coordinates, so the point is converted into
                // target-list coordinates before hit-testing.
                ptTarget = lvwTarget.PointToClient(ptScreen);
                // Returns null when the pointer is over empty space below the last item, which
                // leads to an append.
                lvwItem = lvwTarget.GetItemAt(ptTarget.X, ptTarget.Y);
            }

            if (lvwItem == null)
            {
                // -1 means append at the end of the target.
                intTargetIndex = -1;
            }
            else
            {
                intTargetIndex = lvwItem.Index;
            }

            // Cleared so the variable can be reused by the loops below.
            lvwItem = null;

            if (blnIsMoveAll == true)
            {
                // move all items from lvwSource to tempList
                for (int intCounter = lvwSource.Items.Count - 1; intCounter >= 0; intCounter += -1)
                {
                    lvwItem = lvwSource.Items[intCounter];
                    lvwSource.Items.Remove(lvwItem);
                    tempList.Items.Add(lvwItem);
                }

                // Index used later to pick the next source item; after a move-all the source is
                // empty, so nothing is selected.
                intInsertAt = 0;
            }
            else
            {
                // move selected items from lvwSource to tempList
                for (int intCounter = lvwSource.SelectedItems.Count - 1; intCounter >= 0; intCounter += -1)
                {
                    lvwItem = lvwSource.SelectedItems[intCounter];
                    // The loop runs down to 0, so this ends as the index of the lowest selected
                    // item. The selection step and the same-list adjustment both use it.
                    intInsertAt = lvwItem.Index;
                    lvwSource.Items.Remove(lvwItem);
                    tempList.Items.Add(lvwItem);
                }
            }

            // Returning here leaves the target's selection untouched when nothing was moved.
            if (tempList.Items.Count == 0)
            {
                // nothing found, return...
                return;
            }

            // remove previous selection from lvwTarget
            lvwTarget.SelectedItems.Clear();

            // adjust target insert point if target is same as source list
            if (lvwSource == lvwTarget && intTargetIndex > intInsertAt)
            {
                intTargetIndex -= 1;
            }

            // insert items from tempList to lvwTarget
            for (int intCounter = tempList.Items.Count - 1; intCounter >= 0; intCounter += -1)
            {
                lvwItem = tempList.Items[intCounter];
                tempList.Items.Remove(lvwItem);

                // Insert with a rising index keeps the moved block in order. In the unselected
                // list, Ascending sorting places items by name whatever index is used.
                if (intTargetIndex < 0)
                {
                    lvwTarget.Items.Add(lvwItem);
                }
                else
                {
                    lvwTarget.Items.Insert(intTargetIndex, lvwItem);
                    intTargetIndex += 1;
                }
            }

            // select the next entry in the source after the move
            if (lvwSource != lvwTarget)
            {
                if (lvwSource.Items.Count > 0)
                {
                    // Clamp to the last item when the moved block was at the end of the list.
                    if (intInsertAt > lvwSource.Items.Count - 1)
                    {
                        lvwSource.Items[lvwSource.Items.Count - 1].Selected = true;
                    }
                    else
                    {
                        lvwSource.Items[intInsertAt].Selected = true;
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds both lists from the data table so that every table column is visible, in table
        /// column order. The grid is still unchanged until OK.
        /// </summary>
        private void cmdReset_Click(Object sender, System.EventArgs e)
        {
            // ********************************************
            // Reset to defaults
            //   - all columns visible
            // ********************************************

            lvwUnselected.Items.Clear();
            lvwSelected.Items.Clear();

            ListViewItem lvi;

            for (int intCounter = 0; intCounter <= _dt.Columns.Count - 1; intCounter++)
            {
                lvi = new ListViewItem();
                // Each data table column needs a grid column of the same name. Grid columns whose
                // names are not in the table appear in neither list.
                lvi.Text = _dgv.Columns[_dt.Columns[intCounter].ColumnName].Name;
                lvi.Tag = _dgv.Columns[_dt.Columns[intCounter].ColumnName];
                lvi.ForeColor = _dgv.Columns[_dt.Columns[intCounter].ColumnName].DefaultCellStyle.ForeColor;

                // add text for 'large' sortable view
                lvi.SubItems.Add(lvi.Text);

                // Appended in the order of the table columns; the old display order is ignored.
                lvwSelected.Items.Add(lvi);
            }
        }
        /// <summary>
        /// cmdCancel also has DialogResult Cancel and is the form's CancelButton, so Esc and the
        /// button both close the dialog this way.
        /// </summary>
        private void cmdCancel_Click(Object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// cmdOK has no DialogResult of its own: the dialog closes only when the last line sets OK,
        /// and each failure path below returns with DialogResult None to keep it open.
        /// </summary>
        private void cmdOK_Click(Object sender, System.EventArgs e)
        {
            // At least one column must stay visible.
            if (lvwSelected.Items.Count == 0)
            {
                MessageBox.Show(this, "No Columns Selected", "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.None;
                return;
            }


            // ********************************************
            // add filter string to dbView
            // will raise error if invalid, but will show original message from .net
            // but don't do any fancy error handling for user - might allow future versions
            // to validate while typing.
            // ********************************************
            try
            {
                // Filter, then sort, then columns, null text and formats are applied in that
                // order. A failure at a later step returns with the earlier steps already applied
                // to the grid.
                if (_dgv.usrRowFilter != this.txtFilter.Text.Trim())
                {
                    _dgv.usrRowFilter = this.txtFilter.Text.Trim();
                }
            }
            catch (System.Exception exFilter)
            {
                MessageBox.Show(this, exFilter.Message, "Invalid Filter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.None;
                return;
            }


            // ********************************************
            // add sort string to dbView
            // will raise error if invalid, but will show original message from .net
            // but don't do any fancy error handling for user
            // ********************************************
            try
            {
                // Compared and assigned in trimmed form, like the filter.
                if (_dgv.usrRowSort != this.txtSort.Text.Trim())
                {
                    _dgv.usrRowSort = this.txtSort.Text.Trim();
                }
            }
            catch (System.Exception exSort)
            {
                MessageBox.Show(this, exSort.Message, "Invalid Sort", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.None;
                return;
            }

            
            // ********************************************
            // go through visible columns
            // then go through invisible columns
            // using list index as display order
            // ********************************************

            // Each column is taken out right before it is added back, so the same column object
            // held in the item's Tag can be added again; a column can belong to only one grid at a
            // time. Visible columns get display positions in list order starting at 0.
            for (int intCounter = 0; intCounter < lvwSelected.Items.Count; intCounter += 1)
            {
                // Tag holds the same DataGridViewColumn object that Initialize or cmdReset_Click
                // took from the grid.
                _dgv.Columns.Remove((System.Windows.Forms.DataGridViewColumn)lvwSelected.Items[intCounter].Tag);
                _dgv.Columns.Add((System.Windows.Forms.DataGridViewColumn)lvwSelected.Items[intCounter].Tag);
                _dgv.Columns[_dgv.Columns.Count - 1].Visible = true;
                _dgv.Columns[_dgv.Columns.Count - 1].DisplayIndex = intCounter;
            }

            // Hidden columns are re-added after all visible ones and also get positions from 0 in
            // their list order. Setting a DisplayIndex shifts the other columns, but the visible
            // columns keep their order relative to each other, and only they are drawn.
            for (int intCounter = 0; intCounter < lvwUnselected.Items.Count; intCounter += 1)
            {
                _dgv.Columns.Remove((System.Windows.Forms.DataGridViewColumn)lvwUnselected.Items[intCounter].Tag);
                _dgv.Columns.Add((System.Windows.Forms.DataGridViewColumn)lvwUnselected.Items[intCounter].Tag);
                _dgv.Columns[_dgv.Columns.Count - 1].Visible = false;
                _dgv.Columns[_dgv.Columns.Count - 1].DisplayIndex = intCounter;
            }


            // ********************************************
            // format objects
            // ********************************************

            if (txtDisplayNullValuesAs.Text.Trim().Length == 0)
            {
                // Note - leave set to null (not DbNull.Value or String.Empty)
                // as that effects column width
                _dgv.RowsDefaultCellStyle.NullValue = null;
            }
            else
            {
                // The trimmed text is shown in every cell whose value is null.
                _dgv.RowsDefaultCellStyle.NullValue = txtDisplayNullValuesAs.Text.Trim();
            }


            // Declared outside the try so the catch can name the row that failed. Rows processed
            // before the failure keep their new format.
            string colFormat = string.Empty;
            string colName = string.Empty;
            try
            {
                // Rows of dgvFormatting come from the table built in Load, one per grid column.
                foreach (DataGridViewRow row in dgvFormatting.Rows)
                {
                    colName = row.Cells[_FMT_COL_NAME].Value.ToString().Trim();
                    // An empty cell gives an empty string, which clears that column's format.
                    colFormat = row.Cells[_FMT_COL_FORMATSTRING].Value.ToString().Trim();

                    // An unknown column name makes the indexer return null, and the exception ends
                    // up in the catch below.
                    _dgv.Columns[colName].DefaultCellStyle.Format = colFormat;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(this, ex.Message,
                    string.Format("Invalid Format String '{0}' For Column '{1}", colFormat, colName),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                DialogResult = DialogResult.None;
                return;
            }

            // Reached only when every step succeeded; setting it closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs once when the form first loads, after Initialize has set _dgv, so the handlers
        /// below are attached only once.
        /// </summary>
        private void frmArrangeColumns_Load(System.Object sender, System.EventArgs e)
        {

            // Lays out the selection tab before the form is first drawn. The handler reads neither
            // argument, so nulls are enough.
            frmArrangeColumns_Resize(null, null);

            // ********************************************
            // setup event handlers programmatically
            // ********************************************

            // double clicked (add/remove from unselected selected depending on list)
            this.lvwUnselected.DoubleClick += new EventHandler(lvwUnselected_DoubleClick);
            this.lvwSelected.DoubleClick += new EventHandler(lvwSelected_DoubleClick);

            // mouse down (used for drag and drop)
            this.lvwUnselected.MouseDown += new MouseEventHandler(lvwUnselected_MouseDown);
            this.lvwSelected.MouseDown += new MouseEventHandler(lvwSelected_MouseDown);

            // mouse move (used for drag and drop)
            this.lvwUnselected.MouseMove += new MouseEventHandler(lvwUnselected_MouseMove);
            this.lvwSelected.MouseMove += new MouseEventHandler(lvwSelected_MouseMove);

            // mouse up (used for drag and drop)
            this.lvwUnselected.MouseUp += new MouseEventHandler(lvwUnselected_MouseUp);
            this.lvwSelected.MouseUp += new MouseEventHandler(lvwSelected_MouseUp);

            // drag enter (used for drag and drop)
            this.lvwUnselected.DragEnter += new DragEventHandler(lvwUnselected_DragEnter);
            this.lvwSelected.DragEnter += new DragEventHandler(lvwSelected_DragEnter);

            // drag drop (used for drag and drop)
            this.lvwUnselected.DragDrop += new DragEventHandler(lvwUnselected_DragDrop);
            this.lvwSelected.DragDrop += new DragEventHandler(lvwSelected_DragDrop);

            // support select all (ctrl-A)
            this.lvwUnselected.KeyDown += new System.Windows.Forms.KeyEventHandler(HandleListView_KeyDown);
            this.lvwSelected.KeyDown += new System.Windows.Forms.KeyEventHandler(HandleListView_KeyDown);
            // support select all (ctrl-A)
            txtFilter.KeyDown += new KeyEventHandler(txtFilter_KeyDown);

            // The selection tab is the default, because InitializeComponent adds the Formatting
            // tab first; the Formatting tab is chosen at the end when _isDisplayFormat is set.
            this.tabCustomize.SelectedTab = this.tpgSortFilter;

            // ********************************************
            // Setup Format datagridview
            // ********************************************

            System.Data.DataTable dtFormatting = new System.Data.DataTable();
            // Column order here must match the _FMT_COL_* constants used by cmdOK_Click and
            // dgvFormatting_KeyDown.
            dtFormatting.Columns.Add("Column Name");
            dtFormatting.Columns.Add("Data Type");
            dtFormatting.Columns.Add("Format String");

            // Every grid column needs a data table column of the same name, or the DataType lookup
            // below fails.
            System.Data.DataTable dtDatasource = _dgv.DataSource;

            // loop through all columns
            foreach (DataGridViewColumn col in _dgv.Columns)
            {
                // add each row to table
                dtFormatting.Rows.Add(new object[] {
                                        col.Name,
                                        dtDatasource.Columns[col.Name].DataType,
                                        col.DefaultCellStyle.Format
                                    });
            }

            // setup datagrid
            dgvFormatting.AllowUserToAddRows = false;
            dgvFormatting.AllowUserToDeleteRows = false;
            dgvFormatting.AllowUserToOrderColumns = false;
            dgvFormatting.Font = _dgv.Font;
            // Binding the table creates the three grid columns that the loops below adjust.
            dgvFormatting.DataSource = dtFormatting;

            // disable sorting
            for (int colcnt = 0; colcnt < dgvFormatting.Columns.Count; colcnt++)
            {
                // Sorting is turned off so that row i keeps matching grid column i, which the
                // colour loop relies on.
                dgvFormatting.Columns[colcnt].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // display row headers
            dgvFormatting.RowHeadersWidth = dgvFormatting.ColumnHeadersHeight;
            // Sized again in Shown, once the form is visible.
            dgvFormatting.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            // set one cell read only
            dgvFormatting.Columns[_FMT_COL_NAME].ReadOnly = true;
            // Only the Format String column stays editable.
            dgvFormatting.Columns[_FMT_COL_DATATYPE].ReadOnly = true;

            // change color of each row to column color
            for (int rowcnt = 0; rowcnt < dgvFormatting.Rows.Count; rowcnt++)
            {
                // Row index equals grid column index because the rows were added in _dgv.Columns
                // order and cannot be re-sorted. Each row takes on its column's text colour, as
                // the list items do.
                dgvFormatting.Rows[rowcnt].DefaultCellStyle.ForeColor = _dgv.Columns[rowcnt].DefaultCellStyle.ForeColor;
            }

            // ********************************************
            // set other textboxes
            // ********************************************
            
            if (_dgv.RowsDefaultCellStyle.NullValue != null)
            {
                // A null NullValue shows as an empty box; cmdOK_Click turns an empty box back into
                // null.
                this.txtDisplayNullValuesAs.Text = _dgv.RowsDefaultCellStyle.NullValue.ToString();
            }
            else
            {
                this.txtDisplayNullValuesAs.Text = string.Empty;
            }


            // if we are customizing formatting, select that tab to start
            if (_isDisplayFormat)
            {
                // Chosen last so it overrides the default tab picked above.
                this.tabCustomize.SelectedTab = this.tpgFormat;
            }
        }

        /// <summary>
        /// Runs once the form is first shown, after Load.
        /// </summary>
        private void frmArrangeColumns_Shown(object sender, EventArgs e)
        {
            // fire autoresize once object is visible - this lets us use current font settings
            // for column width calculations
            dgvFormatting.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        
        /// <summary>
        /// This section is needed so multiple datagridviews may be displayed, and tabbed through.
        /// This section arranges controls depending on the size of the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmArrangeColumns_Resize(object sender, EventArgs e)
        {
            // as this is only used on one tab, need to reference the tab
            // of the tabControl, rather than the tabControl itself
            
            // arrange selection and ordering tab controls
            pnlButtons.Left = tpgSortFilter.Width / 2 - pnlButtons.Width / 2;
            // Centres the button panel on the selection tab and fits the lists on either side.
            // Example with the designer's tab width 530 and panel width 44: the panel's left edge
            // is 265 - 22 = 243, the left list is 243 - 6 = 237 wide, and the right list starts at
            // 243 + 44 + 3 = 290 and is 530 - 290 - 12 = 228 wide.
            lvwUnselected.Left = 3;
            lvwUnselected.Width = pnlButtons.Left - (2 * 3);
            lblUnselected.Left = lvwUnselected.Left;
            lvwSelected.Left = pnlButtons.Left + pnlButtons.Width + 3;
            lvwSelected.Width = tpgSortFilter.Width - lvwSelected.Left - (2 * 6);
            lblSelected.Left = lvwSelected.Left;
            // The instructions label takes its left edge and width from the selected-list label.
            lblInstructions.Left = lblSelected.Left;
            lblInstructions.Width = lblSelected.Width;
        }


        /// <summary>
        /// Records the press so that MouseMove can tell a drag from a click.
        /// </summary>
        private void lvwUnselected_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // this is only used for DnD
            m_blnIsMouseDownUnselected = true;
            _ptMouseDownUnselected = new Point(e.X, e.Y);
        }

        private void lvwSelected_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // this is only used for DnD
            _blnIsMouseDownSelected = true;
            _ptMouseDownSelected = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Starts a drag only while a press is active, something is selected and the mouse has
        /// moved.
        /// </summary>
        private void lvwUnselected_MouseMove(Object sender, MouseEventArgs e)
        {
            // If left mouse down, start drag & drop
            if (m_blnIsMouseDownUnselected == false)
            {
                // mouse not left button down (DnD in progress)
                return;
            }

            if (lvwUnselected.SelectedItems.Count == 0)
            {
                // do not drag if nothing selected
                return;
            }

            // More than 1 pixel in either direction counts as a drag.
            if ((System.Math.Abs(_ptMouseDownUnselected.X - e.X) > 1) | (System.Math.Abs(_ptMouseDownUnselected.Y - e.Y) > 1))
            {
                // ok, at least 1 x or y pixel move - could be a click...
                m_blnIsMouseDownUnselected = false;

                // The payload is only a marker string naming the source list; the items themselves
                // are moved by MoveItems when the drop happens.
                lvwUnselected.DoDragDrop("dbView.ArrangeColumns.Unselected", DragDropEffects.Move);
            }

        }

        private void lvwSelected_MouseMove(Object sender, MouseEventArgs e)
        {
            // If left mouse down, start drag & drop
            if (_blnIsMouseDownSelected == false)
            {
                // mouse not left button down (DnD in progress)
                return;
            }

            if (lvwSelected.SelectedItems.Count == 0)
            {
                // do not drag if nothing selected
                return;
            }

            if ((System.Math.Abs(_ptMouseDownSelected.X - e.X) > 1) | (System.Math.Abs(_ptMouseDownSelected.Y - e.Y) > 1))
            {
                // ok, at least 1 x or y pixel move - could be a click...
                _blnIsMouseDownSelected = false;

                // The ".Selected" marker lets both drop targets tell that the items come from the
                // selected list.
                lvwSelected.DoDragDrop("dbView.ArrangeColumns.Selected", DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Ends the press, so later moves without a new MouseDown don't start a drag.
        /// </summary>
        private void lvwUnselected_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // this is only used for DnD
            this.m_blnIsMouseDownUnselected = false;
        }

        private void lvwSelected_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // this is only used for DnD
            this._blnIsMouseDownSelected = false;
        }

        /// <summary>
        /// Leaving Effect unchanged rejects the drop.
        /// </summary>
        private void lvwUnselected_DragEnter(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.String") == false)
            {
                // not our drag and drop
                return;
            }

            // Only drags from the selected list are accepted, so items can't be dragged within the
            // unselected list; that list keeps its name order anyway.
            if ((string)e.Data.GetData("System.String") != "dbView.ArrangeColumns.Selected")
            {
                // not our drag and drop
                return;
            }

            // enable drag
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Any marker that starts with "dbView.ArrangeColumns" is accepted, so the selected list
        /// takes drags from either list, which allows reordering within it.
        /// </summary>
        private void lvwSelected_DragEnter(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.String") == false)
            {
                // not our drag and drop
                return;
            }

            if (((string)e.Data.GetData("System.String")).StartsWith("dbView.ArrangeColumns") == false)
            {
                // not our drag and drop
                return;
            }

            // enable drag
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Repeats the DragEnter checks before moving anything.
        /// </summary>
        private void lvwUnselected_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.String") == false)
            {
                // not our drag and drop
                return;
            }

            if ((string)e.Data.GetData("System.String") != "dbView.ArrangeColumns.Selected")
            {
                // not our drag and drop
                return;
            }


            // e.X and e.Y are screen coordinates; MoveItems converts them to find the item under
            // the drop point.
            this.MoveItems(lvwSelected, lvwUnselected, new Point(e.X, e.Y), false);

        }

        private void lvwSelected_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.String") == false)
            {
                // not our drag and drop
                return;
            }

            // Read once and used for both the prefix check and the choice of source list.
            string strData = (string)e.Data.GetData("System.String");

            if (strData.StartsWith("dbView.ArrangeColumns") == false)
            {
                // not our drag and drop
                return;
            }

            if (strData == "dbView.ArrangeColumns.Unselected")
            {
                this.MoveItems(this.lvwUnselected, this.lvwSelected, new Point(e.X, e.Y), false);
            }
            else
            {
                // drag and drop within Arrange columns
                this.MoveItems(lvwSelected, lvwSelected, new Point(e.X, e.Y), false);
            }
        }

        /// <summary>
        /// Attached to both lists in Load. Ctrl+A selects every item and Ctrl+C copies the visible
        /// text of a single selected item.
        /// </summary>
        private void HandleListView_KeyDown(Object sender, KeyEventArgs e)
        {
            // ctrl-A supporting select all
            // doesn't work in listview
            if (e.Control & e.KeyCode == Keys.A)
            {
                //--- works without this - but let's be re-entrant with vs.net designer 
                ListView tmpListView = (ListView)sender;

                // Selecting every item one by one.
                for (int intCounter = 0; intCounter <= tmpListView.Items.Count - 1; intCounter++)
                {
                    tmpListView.Items[intCounter].Selected = true;
                }

                return;
            }


            if (e.Control & e.KeyCode == Keys.C)
            {
                //--- works without this - but let's be re-entrant with vs.net designer 
                ListView tmpListView = (ListView)sender;

                // Only one item is copied; with zero or several selected, nothing goes to the
                // clipboard.
                if (tmpListView.SelectedItems.Count == 1)
                {
                    Clipboard.SetText(tmpListView.SelectedItems[0].SubItems[1].Text);
                }
            }
        }

        /// <summary>
        /// Ctrl+A selects the whole filter text; other keys are left to the text box.
        /// </summary>
        private void txtFilter_KeyDown(Object sender, KeyEventArgs e)
        {
            // ctrl-A
            if (e.Control & e.KeyCode == Keys.A)
            {
                txtFilter.SelectAll();
            }
        }

        /// <summary>
        /// Each link handler passes its constant address to Process.Start.
        /// </summary>
        private void lnkMSDNRowFilter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            const string DataViewFilterInformation = "http://msdn2.microsoft.com/en-us/library/system.data.dataview.rowfilter.aspx";

            // Process.Start is given the address string as its only argument.
            System.Diagnostics.Process.Start(DataViewFilterInformation);
        }

        private void lnkMSDNRowSort_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same pattern as the row filter link, with the sort address.
            const string DataViewSortInformation = "http://msdn2.microsoft.com/en-us/library/system.data.dataview.sort.aspx";

            System.Diagnostics.Process.Start(DataViewSortInformation);
        }

        private void linkMSDNStandardDateTimeFormats_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Format links on the Formatting tab use the same pattern.
            const string _MSDN_STANDARD_DATETIME_FORMATS_URL = @"http://msdn2.microsoft.com/en-us/library/az4se3k1.aspx";
            System.Diagnostics.Process.Start(_MSDN_STANDARD_DATETIME_FORMATS_URL);
        }

        private void linkMSDNCustomDateTimeFormats_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            const string _MSDN_CUSTOM_DATETIME_FORMATS_URL = @"http://msdn2.microsoft.com/en-us/library/8kb3ddd4.aspx";
            System.Diagnostics.Process.Start(_MSDN_CUSTOM_DATETIME_FORMATS_URL);
        }

        private void linkMSDNStandardNumberFormats_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            const string _MSDN_STANDARD_NUMBER_FORMATS_URL = @"http://msdn2.microsoft.com/en-us/library/dwhawy9k.aspx";
            System.Diagnostics.Process.Start(_MSDN_STANDARD_NUMBER_FORMATS_URL);
        }

        private void linkMSDNCustomNumberFormats_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            const string _MSDN_CUSTOM_NUMBER_FORMATS_URL = @"http://msdn2.microsoft.com/en-us/library/0c899ak8.aspx";
            System.Diagnostics.Process.Start(_MSDN_CUSTOM_NUMBER_FORMATS_URL);
        }

        /// <summary>
        /// Handles pasting and clearing in a single Format String cell, since the other columns are
        /// read-only.
        /// </summary>
        private void dgvFormatting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.V && Clipboard.ContainsText() &&
                dgvFormatting.SelectedCells.Count == 1 &&
                dgvFormatting.SelectedCells[0].ColumnIndex == _FMT_COL_FORMATSTRING)
            {
                // Replaces the cell's value with the clipboard text; cmdOK_Click trims it later.
                dgvFormatting.SelectedCells[0].Value = Clipboard.GetText();
                return;
            }

            if (e.KeyCode == Keys.Delete &&
                dgvFormatting.SelectedCells.Count == 1 &&
                dgvFormatting.SelectedCells[0].ColumnIndex == _FMT_COL_FORMATSTRING)
            {
                // Delete stores an empty string, which cmdOK_Click applies as "no format".
                dgvFormatting.SelectedCells[0].Value = string.Empty;
                return;
            }
        }

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose; base.Dispose then
			// releases the form and its controls.
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);

		}

		//Required by the Windows Form Designer
		private System.ComponentModel.Container components = null;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		internal System.Windows.Forms.Button cmdReset;
		internal System.Windows.Forms.Panel pnlButtons;
		internal System.Windows.Forms.Button cmdSelect;
		internal System.Windows.Forms.Button cmdUnselectAll;
		internal System.Windows.Forms.Button cmdUnselect;
		internal System.Windows.Forms.Button cmdSelectAll;
		internal System.Windows.Forms.ListView lvwSelected;
		internal System.Windows.Forms.ListView lvwUnselected;
		internal System.Windows.Forms.Label lblUnselected;
		internal System.Windows.Forms.Label lblSelected;
		internal System.Windows.Forms.Button cmdOK;
		internal System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TextBox txtFilter;
		private System.Windows.Forms.LinkLabel lnkMSDNRowFilter;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.Label lblColumnSelection;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.Label lblSort;
		private System.Windows.Forms.TextBox txtSort;
		private System.Windows.Forms.TabControl tabCustomize;
		private System.Windows.Forms.TabPage tpgSortFilter;
		private System.Windows.Forms.TabPage tpgFormat;
		private System.Windows.Forms.DataGridView dgvFormatting;
		private System.Windows.Forms.Panel pnlFormatOptions;
		private System.Windows.Forms.LinkLabel linkMSDNStandardNumberFormats;
		private System.Windows.Forms.LinkLabel linkMSDNCustomNumberFormats;
		private System.Windows.Forms.LinkLabel linkMSDNStandardDateTimeFormats;
		private System.Windows.Forms.LinkLabel linkMSDNCustomDateTimeFormats;
		private System.Windows.Forms.TextBox txtDisplayNullValuesAs;
		private System.Windows.Forms.Label lblDisplayNullValuesAs;
		private System.Windows.Forms.Label lblOptionsNote;
		private System.Windows.Forms.LinkLabel lnkMSDNRowSort;

        /// <summary>
        /// Creates and places the controls and wires the buttons, links and form events. The filter
        /// and sort controls are created hidden, but Initialize still sets their text and
        /// cmdOK_Click still reads it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmArrangeColumns));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.cmdSelect = new System.Windows.Forms.Button();
            this.cmdUnselectAll = new System.Windows.Forms.Button();
            this.cmdUnselect = new System.Windows.Forms.Button();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.cmdReset = new System.Windows.Forms.Button();
            this.lvwSelected = new System.Windows.Forms.ListView();
            this.lvwUnselected = new System.Windows.Forms.ListView();
            this.lblUnselected = new System.Windows.Forms.Label();
            this.lblSelected = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.lnkMSDNRowFilter = new System.Windows.Forms.LinkLabel();
            this.lblFilter = new System.Windows.Forms.Label();
            this.lblColumnSelection = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.lblSort = new System.Windows.Forms.Label();
            this.txtSort = new System.Windows.Forms.TextBox();
            this.tabCustomize = new System.Windows.Forms.TabControl();
            this.tpgSortFilter = new System.Windows.Forms.TabPage();
            this.lnkMSDNRowSort = new System.Windows.Forms.LinkLabel();
            this.tpgFormat = new System.Windows.Forms.TabPage();
            this.dgvFormatting = new System.Windows.Forms.DataGridView();
            this.pnlFormatOptions = new System.Windows.Forms.Panel();
            this.lblOptionsNote = new System.Windows.Forms.Label();
            this.txtDisplayNullValuesAs = new System.Windows.Forms.TextBox();
            this.lblDisplayNullValuesAs = new System.Windows.Forms.Label();
            this.linkMSDNStandardNumberFormats = new System.Windows.Forms.LinkLabel();
            this.linkMSDNCustomNumberFormats = new System.Windows.Forms.LinkLabel();
            this.linkMSDNStandardDateTimeFormats = new System.Windows.Forms.LinkLabel();
            this.linkMSDNCustomDateTimeFormats = new System.Windows.Forms.LinkLabel();
            this.pnlButtons.SuspendLayout();
            this.tabCustomize.SuspendLayout();
            this.tpgSortFilter.SuspendLayout();
            this.tpgFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormatting)).BeginInit();
            this.pnlFormatOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlButtons.Controls.Add(this.cmdSelect);
            this.pnlButtons.Controls.Add(this.cmdUnselectAll);
            this.pnlButtons.Controls.Add(this.cmdUnselect);
            this.pnlButtons.Controls.Add(this.cmdSelectAll);
            this.pnlButtons.Controls.Add(this.cmdReset);
            this.pnlButtons.Location = new System.Drawing.Point(244, 58);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(44, 176);
            this.pnlButtons.TabIndex = 3;
            // 
            // cmdSelect
            // 
            this.cmdSelect.Location = new System.Drawing.Point(4, 3);
            this.cmdSelect.Name = "cmdSelect";
            this.cmdSelect.Size = new System.Drawing.Size(34, 28);
            this.cmdSelect.TabIndex = 0;
            this.cmdSelect.Text = ">";
            this.cmdSelect.Click += new System.EventHandler(this.cmdSelect_Click);
            // 
            // cmdUnselectAll
            // 
            this.cmdUnselectAll.Location = new System.Drawing.Point(4, 112);
            this.cmdUnselectAll.Name = "cmdUnselectAll";
            this.cmdUnselectAll.Size = new System.Drawing.Size(34, 28);
            this.cmdUnselectAll.TabIndex = 3;
            this.cmdUnselectAll.Text = "<<";
            this.cmdUnselectAll.Click += new System.EventHandler(this.cmdUnselectAll_Click);
            // 
            // cmdUnselect
            // 
            this.cmdUnselect.Location = new System.Drawing.Point(4, 36);
            this.cmdUnselect.Name = "cmdUnselect";
            this.cmdUnselect.Size = new System.Drawing.Size(34, 28);
            this.cmdUnselect.TabIndex = 1;
            this.cmdUnselect.Text = "<";
            this.cmdUnselect.Click += new System.EventHandler(this.cmdUnselect_Click);
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Location = new System.Drawing.Point(4, 80);
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Size = new System.Drawing.Size(34, 28);
            this.cmdSelectAll.TabIndex = 2;
            this.cmdSelectAll.Text = ">>";
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdReset
            // 
            this.cmdReset.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.cmdReset.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cmdReset.Image = ((System.Drawing.Image)(resources.GetObject("cmdReset.Image")));
            this.cmdReset.Location = new System.Drawing.Point(4, 145);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Size = new System.Drawing.Size(34, 28);
            this.cmdReset.TabIndex = 6;
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // lvwSelected
            // 
            this.lvwSelected.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom));
            this.lvwSelected.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lvwSelected.HideSelection = false;
            this.lvwSelected.Location = new System.Drawing.Point(294, 58);
            this.lvwSelected.Name = "lvwSelected";
            this.lvwSelected.Size = new System.Drawing.Size(224, 389);
            this.lvwSelected.TabIndex = 5;
            this.lvwSelected.UseCompatibleStateImageBehavior = false;
            // 
            // lvwUnselected
            // 
            this.lvwUnselected.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom));
            this.lvwUnselected.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lvwUnselected.HideSelection = false;
            this.lvwUnselected.Location = new System.Drawing.Point(13, 58);
            this.lvwUnselected.Name = "lvwUnselected";
            this.lvwUnselected.Size = new System.Drawing.Size(225, 389);
            this.lvwUnselected.TabIndex = 2;
            this.lvwUnselected.UseCompatibleStateImageBehavior = false;
            // 
            // lblUnselected
            // 
            this.lblUnselected.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblUnselected.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblUnselected.Location = new System.Drawing.Point(17, 39);
            this.lblUnselected.Name = "lblUnselected";
            this.lblUnselected.Size = new System.Drawing.Size(208, 16);
            this.lblUnselected.TabIndex = 1;
            this.lblUnselected.Text = "Unselected Columns";
            // 
            // lblSelected
            // 
            this.lblSelected.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSelected.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblSelected.Location = new System.Drawing.Point(286, 39);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(156, 16);
            this.lblSelected.TabIndex = 4;
            this.lblSelected.Text = "Selected Columns";
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.cmdOK.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cmdOK.Location = new System.Drawing.Point(372, 487);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 12;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.cmdCancel.Location = new System.Drawing.Point(453, 487);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 13;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // txtFilter
            // 
            this.txtFilter.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilter.BackColor = System.Drawing.Color.Yellow;
            this.txtFilter.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtFilter.HideSelection = false;
            this.txtFilter.Location = new System.Drawing.Point(9, 341);
            this.txtFilter.Multiline = true;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(513, 40);
            this.txtFilter.TabIndex = 8;
            this.txtFilter.Visible = false;
            // 
            // lnkMSDNRowFilter
            // 
            this.lnkMSDNRowFilter.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lnkMSDNRowFilter.AutoSize = true;
            this.lnkMSDNRowFilter.BackColor = System.Drawing.Color.Yellow;
            this.lnkMSDNRowFilter.Location = new System.Drawing.Point(334, 325);
            this.lnkMSDNRowFilter.Name = "lnkMSDNRowFilter";
            this.lnkMSDNRowFilter.Size = new System.Drawing.Size(190, 13);
            this.lnkMSDNRowFilter.TabIndex = 9;
            this.lnkMSDNRowFilter.TabStop = true;
            this.lnkMSDNRowFilter.Text = "( MSDN Row Filter Information )";
            this.lnkMSDNRowFilter.Visible = false;
            this.lnkMSDNRowFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMSDNRowFilter_LinkClicked);
            // 
            // lblFilter
            // 
            this.lblFilter.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilter.AutoSize = true;
            this.lblFilter.BackColor = System.Drawing.Color.Yellow;
            this.lblFilter.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblFilter.Location = new System.Drawing.Point(6, 325);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(115, 13);
            this.lblFilter.TabIndex = 7;
            this.lblFilter.Text = "Row Filter String";
            this.lblFilter.Visible = false;
            // 
            // lblColumnSelection
            // 
            this.lblColumnSelection.AutoSize = true;
            this.lblColumnSelection.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblColumnSelection.Location = new System.Drawing.Point(6, 3);
            this.lblColumnSelection.Name = "lblColumnSelection";
            this.lblColumnSelection.Size = new System.Drawing.Size(194, 13);
            this.lblColumnSelection.TabIndex = 0;
            this.lblColumnSelection.Text = "Column Selection && Ordering";
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lblInstructions.Location = new System.Drawing.Point(206, 3);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(311, 26);
            this.lblInstructions.TabIndex = 12;
            this.lblInstructions.Text = "Drag fields up or down in list to change order.\r\nDouble-clicking a field will als" +
                "o move it between lists.";
            // 
            // lblSort
            // 
            this.lblSort.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSort.AutoSize = true;
            this.lblSort.BackColor = System.Drawing.Color.Yellow;
            this.lblSort.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSort.Location = new System.Drawing.Point(6, 390);
            this.lblSort.Name = "lblSort";
            this.lblSort.Size = new System.Drawing.Size(107, 13);
            this.lblSort.TabIndex = 10;
            this.lblSort.Text = "Row Sort String";
            this.lblSort.Visible = false;
            // 
            // txtSort
            // 
            this.txtSort.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSort.BackColor = System.Drawing.Color.Yellow;
            this.txtSort.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSort.HideSelection = false;
            this.txtSort.Location = new System.Drawing.Point(9, 406);
            this.txtSort.Multiline = true;
            this.txtSort.Name = "txtSort";
            this.txtSort.Size = new System.Drawing.Size(513, 41);
            this.txtSort.TabIndex = 11;
            this.txtSort.Visible = false;
            // 
            // tabCustomize
            // 
            this.tabCustomize.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.tabCustomize.Controls.Add(this.tpgFormat);
            this.tabCustomize.Controls.Add(this.tpgSortFilter);
            this.tabCustomize.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.tabCustomize.Location = new System.Drawing.Point(2, 2);
            this.tabCustomize.Name = "tabCustomize";
            this.tabCustomize.SelectedIndex = 0;
            this.tabCustomize.Size = new System.Drawing.Size(538, 479);
            this.tabCustomize.TabIndex = 14;
            // 
            // tpgSortFilter
            // 
            this.tpgSortFilter.Controls.Add(this.lvwSelected);
            this.tpgSortFilter.Controls.Add(this.lvwUnselected);
            this.tpgSortFilter.Controls.Add(this.lnkMSDNRowSort);
            this.tpgSortFilter.Controls.Add(this.lblFilter);
            this.tpgSortFilter.Controls.Add(this.lblInstructions);
            this.tpgSortFilter.Controls.Add(this.txtSort);
            this.tpgSortFilter.Controls.Add(this.lblColumnSelection);
            this.tpgSortFilter.Controls.Add(this.txtFilter);
            this.tpgSortFilter.Controls.Add(this.lblSelected);
            this.tpgSortFilter.Controls.Add(this.pnlButtons);
            this.tpgSortFilter.Controls.Add(this.lnkMSDNRowFilter);
            this.tpgSortFilter.Controls.Add(this.lblSort);
            this.tpgSortFilter.Controls.Add(this.lblUnselected);
            this.tpgSortFilter.Location = new System.Drawing.Point(4, 22);
            this.tpgSortFilter.Name = "tpgSortFilter";
            this.tpgSortFilter.Padding = new System.Windows.Forms.Padding(3);
            this.tpgSortFilter.Size = new System.Drawing.Size(530, 453);
            this.tpgSortFilter.TabIndex = 0;
            this.tpgSortFilter.Text = "Selection and Ordering";
            this.tpgSortFilter.UseVisualStyleBackColor = true;
            // 
            // lnkMSDNRowSort
            // 
            this.lnkMSDNRowSort.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.lnkMSDNRowSort.AutoSize = true;
            this.lnkMSDNRowSort.BackColor = System.Drawing.Color.Yellow;
            this.lnkMSDNRowSort.Location = new System.Drawing.Point(334, 390);
            this.lnkMSDNRowSort.Name = "lnkMSDNRowSort";
            this.lnkMSDNRowSort.Size = new System.Drawing.Size(186, 13);
            this.lnkMSDNRowSort.TabIndex = 13;
            this.lnkMSDNRowSort.TabStop = true;
            this.lnkMSDNRowSort.Text = "( MSDN Row Sort Information )";
            this.lnkMSDNRowSort.Visible = false;
            this.lnkMSDNRowSort.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMSDNRowSort_LinkClicked);
            // 
            // tpgFormat
            // 
            this.tpgFormat.Controls.Add(this.dgvFormatting);
            this.tpgFormat.Controls.Add(this.pnlFormatOptions);
            this.tpgFormat.Location = new System.Drawing.Point(4, 22);
            this.tpgFormat.Name = "tpgFormat";
            this.tpgFormat.Padding = new System.Windows.Forms.Padding(3);
            this.tpgFormat.Size = new System.Drawing.Size(530, 453);
            this.tpgFormat.TabIndex = 1;
            this.tpgFormat.Text = "Formatting";
            this.tpgFormat.UseVisualStyleBackColor = true;
            // 
            // dgvFormatting
            // 
            this.dgvFormatting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormatting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormatting.Location = new System.Drawing.Point(3, 3);
            this.dgvFormatting.Name = "dgvFormatting";
            this.dgvFormatting.Size = new System.Drawing.Size(524, 357);
            this.dgvFormatting.TabIndex = 0;
            this.dgvFormatting.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvFormatting_KeyDown);
            // 
            // pnlFormatOptions
            // 
            this.pnlFormatOptions.Controls.Add(this.lblOptionsNote);
            this.pnlFormatOptions.Controls.Add(this.txtDisplayNullValuesAs);
            this.pnlFormatOptions.Controls.Add(this.lblDisplayNullValuesAs);
            this.pnlFormatOptions.Controls.Add(this.linkMSDNStandardNumberFormats);
            this.pnlFormatOptions.Controls.Add(this.linkMSDNCustomNumberFormats);
            this.pnlFormatOptions.Controls.Add(this.linkMSDNStandardDateTimeFormats);
            this.pnlFormatOptions.Controls.Add(this.linkMSDNCustomDateTimeFormats);
            this.pnlFormatOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFormatOptions.Location = new System.Drawing.Point(3, 360);
            this.pnlFormatOptions.Name = "pnlFormatOptions";
            this.pnlFormatOptions.Size = new System.Drawing.Size(524, 90);
            this.pnlFormatOptions.TabIndex = 1;
            // 
            // lblOptionsNote
            // 
            this.lblOptionsNote.AutoSize = true;
            this.lblOptionsNote.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblOptionsNote.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lblOptionsNote.Location = new System.Drawing.Point(288, 7);
            this.lblOptionsNote.Name = "lblOptionsNote";
            this.lblOptionsNote.Size = new System.Drawing.Size(210, 39);
            this.lblOptionsNote.TabIndex = 6;
            this.lblOptionsNote.Text = "Note - Use Options form to \r\npermanently change formatting \r\nselections.  (menu" +
                " Tools > Options)\r\n";
            // 
            // txtDisplayNullValuesAs
            // 
            this.txtDisplayNullValuesAs.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDisplayNullValuesAs.Location = new System.Drawing.Point(143, 10);
            this.txtDisplayNullValuesAs.Name = "txtDisplayNullValuesAs";
            this.txtDisplayNullValuesAs.Size = new System.Drawing.Size(129, 21);
            this.txtDisplayNullValuesAs.TabIndex = 1;
            // 
            // lblDisplayNullValuesAs
            // 
            this.lblDisplayNullValuesAs.AutoSize = true;
            this.lblDisplayNullValuesAs.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblDisplayNullValuesAs.Location = new System.Drawing.Point(3, 13);
            this.lblDisplayNullValuesAs.Name = "lblDisplayNullValuesAs";
            this.lblDisplayNullValuesAs.Size = new System.Drawing.Size(133, 13);
            this.lblDisplayNullValuesAs.TabIndex = 0;
            this.lblDisplayNullValuesAs.Text = "Display Null Values As";
            // 
            // linkMSDNStandardNumberFormats
            // 
            this.linkMSDNStandardNumberFormats.AutoSize = true;
            this.linkMSDNStandardNumberFormats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.linkMSDNStandardNumberFormats.Location = new System.Drawing.Point(3, 51);
            this.linkMSDNStandardNumberFormats.Name = "linkMSDNStandardNumberFormats";
            this.linkMSDNStandardNumberFormats.Size = new System.Drawing.Size(195, 13);
            this.linkMSDNStandardNumberFormats.TabIndex = 2;
            this.linkMSDNStandardNumberFormats.TabStop = true;
            this.linkMSDNStandardNumberFormats.Text = "MSDN Standard Number Format Strings";
            this.linkMSDNStandardNumberFormats.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMSDNStandardNumberFormats_LinkClicked);
            // 
            // linkMSDNCustomNumberFormats
            // 
            this.linkMSDNCustomNumberFormats.AutoSize = true;
            this.linkMSDNCustomNumberFormats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.linkMSDNCustomNumberFormats.Location = new System.Drawing.Point(3, 69);
            this.linkMSDNCustomNumberFormats.Name = "linkMSDNCustomNumberFormats";
            this.linkMSDNCustomNumberFormats.Size = new System.Drawing.Size(187, 13);
            this.linkMSDNCustomNumberFormats.TabIndex = 3;
            this.linkMSDNCustomNumberFormats.TabStop = true;
            this.linkMSDNCustomNumberFormats.Text = "MSDN Custom Number Format Strings";
            this.linkMSDNCustomNumberFormats.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMSDNCustomNumberFormats_LinkClicked);
            // 
            // linkMSDNStandardDateTimeFormats
            // 
            this.linkMSDNStandardDateTimeFormats.AutoSize = true;
            this.linkMSDNStandardDateTimeFormats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.linkMSDNStandardDateTimeFormats.Location = new System.Drawing.Point(230, 51);
            this.linkMSDNStandardDateTimeFormats.Name = "linkMSDNStandardDateTimeFormats";
            this.linkMSDNStandardDateTimeFormats.Size = new System.Drawing.Size(204, 13);
            this.linkMSDNStandardDateTimeFormats.TabIndex = 4;
            this.linkMSDNStandardDateTimeFormats.TabStop = true;
            this.linkMSDNStandardDateTimeFormats.Text = "MSDN Standard DateTime Format Strings";
            this.linkMSDNStandardDateTimeFormats.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMSDNStandardDateTimeFormats_LinkClicked);
            // 
            // linkMSDNCustomDateTimeFormats
            // 
            this.linkMSDNCustomDateTimeFormats.AutoSize = true;
            this.linkMSDNCustomDateTimeFormats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.linkMSDNCustomDateTimeFormats.Location = new System.Drawing.Point(230, 69);
            this.linkMSDNCustomDateTimeFormats.Name = "linkMSDNCustomDateTimeFormats";
            this.linkMSDNCustomDateTimeFormats.Size = new System.Drawing.Size(196, 13);
            this.linkMSDNCustomDateTimeFormats.TabIndex = 5;
            this.linkMSDNCustomDateTimeFormats.TabStop = true;
            this.linkMSDNCustomDateTimeFormats.Text = "MSDN Custom DateTime Format Strings";
            this.linkMSDNCustomDateTimeFormats.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMSDNCustomDateTimeFormats_LinkClicked);
            // 
            // frmArrangeColumns
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(543, 515);
            this.ControlBox = false;
            this.Controls.Add(this.tabCustomize);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Name = "frmArrangeColumns";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Customize {0} Display";
            this.Load += new System.EventHandler(this.frmArrangeColumns_Load);
            this.Shown += new System.EventHandler(this.frmArrangeColumns_Shown);
            this.Resize += new System.EventHandler(this.frmArrangeColumns_Resize);
            this.pnlButtons.ResumeLayout(false);
            this.tabCustomize.ResumeLayout(false);
            this.tpgSortFilter.ResumeLayout(false);
            this.tpgSortFilter.PerformLayout();
            this.tpgFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormatting)).EndInit();
            this.pnlFormatOptions.ResumeLayout(false);
            this.pnlFormatOptions.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
