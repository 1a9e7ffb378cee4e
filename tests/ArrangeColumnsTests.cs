/*
 * Drives the column arrangement dialog opened by usrArrangeColumns through steps that act on its
 * controls while it is open, then checks the grid. Helpers find the top dialog and its controls by
 * name, select list items by text, and read the visible column names in display order. The cases
 * apply choices with OK, refuse OK when no column is selected or the filter is bad, cancel, and
 * drop an item from the other list at a chosen spot.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DaldaTra.Controls.torvoTra;
using Xunit;

namespace TorvoTraTests
{
    public class ArrangeColumnsTests
    {
        /// <summary>
        /// Looked up on every call, so each step sees whichever frmArrangeColumns is on top at that
        /// moment.
        /// </summary>
        static frmArrangeColumns Dialog()
        {
            return Host.Top<frmArrangeColumns>();
        }

        static T Find<T>(string name) where T : Control
        {
            return Host.Find<T>(Dialog(), name);
        }

        /// <summary>
        /// Sets Selected on every item, so only items whose text equals column stay selected and
        /// any earlier choice is cleared.
        /// </summary>
        static void Select(string list, string column)
        {
            foreach (ListViewItem item in Find<ListView>(list).Items)
                item.Selected = item.Text == column;
        }

        static void Customize(Host h, params Action[] steps)
        {
            int width = 0, height = 0;
            Host.Modal(() => h.Grid.usrArrangeColumns(h.Form, ref width, ref height, "People", false), steps);
        }

        /// <summary>
        /// Hidden columns are dropped and the rest are ordered by DisplayIndex, which gives the
        /// left-to-right order the user sees.
        /// </summary>
        static string[] Shown(Host h)
        {
            return h.Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray();
        }

        [Fact]
        public void OkAppliesColumnsFilterSortFormatAndNullText()
        {
            using (Host h = new Host(Host.People()))
            {
                Customize(h, () =>
                {
                    // Taking Name and Age out and then putting Age back places Age after Joined,
                    // as the first assertion expects.
                    Select("lvwSelected", "Name");
                    Find<Button>("cmdUnselect").PerformClick();
                    Select("lvwSelected", "Age");
                    Find<Button>("cmdUnselect").PerformClick();
                    Select("lvwUnselected", "Age");
                    Find<Button>("cmdSelect").PerformClick();
                    Find<TextBox>("txtFilter").Text = "Age > 30";
                    Find<TextBox>("txtSort").Text = "Age DESC";
                    Find<TextBox>("txtDisplayNullValuesAs").Text = "(null)";
                    DataGridView formats = Find<DataGridView>("dgvFormatting");
                    formats.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Joined").Cells[2].Value = "yyyy";
                    Find<Button>("cmdOK").PerformClick();
                });

                Assert.Equal(new[] { "Joined", "Age" }, Shown(h));
                Assert.Equal(3, h.Grid.ColumnCount);
                Assert.False(h.Grid.Columns["Name"].Visible);
                Assert.Equal("Age > 30", h.Grid.usrRowFilter);
                Assert.Equal("Age DESC", h.Grid.usrRowSort);
                Assert.Equal(3, h.Grid.RowCount);
                Assert.Equal("yyyy", h.Grid.Columns["Joined"].DefaultCellStyle.Format);
                Assert.Equal("(null)", h.Grid.RowsDefaultCellStyle.NullValue);
                Assert.Equal("2018", h.Grid[h.Grid.Columns["Joined"].Index, 0].FormattedValue);

                // Resetting shows Name again and restores both the display order and the
                // collection order to the table's.
                h.Grid.usrResetColumnOrder();
                Assert.Equal(new[] { "Name", "Age", "Joined" }, Shown(h));
                Assert.Equal(new[] { "Name", "Age", "Joined" }, h.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            }
        }

        [Fact]
        public void NoColumnOrABadFilterKeepsTheDialogOpenAndCancelLeavesTheGrid()
        {
            using (Host h = new Host(Host.People()))
            {
                bool openAfterNoColumns = false, openAfterBadFilter = false;
                // After each rejected OK, a step sets DialogResult.OK on whatever form is on top;
                // the following step then records whether the dialog is still visible.
                Customize(h,
                    () => { Find<Button>("cmdUnselectAll").PerformClick(); Find<Button>("cmdOK").PerformClick(); },
                    () => Host.Top<Form>().DialogResult = DialogResult.OK,
                    () =>
                    {
                        openAfterNoColumns = Dialog().Visible;
                        Find<Button>("cmdSelectAll").PerformClick();
                        Find<TextBox>("txtFilter").Text = "Age >";
                        Find<Button>("cmdOK").PerformClick();
                    },
                    () => Host.Top<Form>().DialogResult = DialogResult.OK,
                    () => { openAfterBadFilter = Dialog().Visible; Find<Button>("cmdCancel").PerformClick(); });

                Assert.True(openAfterNoColumns);
                Assert.True(openAfterBadFilter);
                Assert.Equal(new[] { "Name", "Age", "Joined" }, Shown(h));
                Assert.Equal("", h.Grid.usrRowFilter);
            }
        }

        [Fact]
        public void ADropFromTheOtherListLandsOnTheItemDroppedOn()
        {
            System.Data.DataTable t = Host.Strings("A", "B", "C", "D");
            t.Rows.Add("a", "b", "c", "d");
            using (Host h = new Host(t))
            {
                string[] selected = null;
                Customize(h, () =>
                {
                    // With B moved out, the selected list reads A, C, D, so item index 2 is D.
                    Select("lvwSelected", "B");
                    Find<Button>("cmdUnselect").PerformClick();
                    ListView target = Find<ListView>("lvwSelected");
                    Select("lvwUnselected", "B");
                    Rectangle third = target.Items[2].Bounds;
                    // The point is five pixels into D and halfway down, converted to screen
                    // coordinates because DragEventArgs positions use them.
                    Point drop = target.PointToScreen(new Point(third.Left + 5, third.Top + third.Height / 2));
                    // OnDragDrop is protected, so it is invoked by reflection, with the data
                    // stored under the format name this test uses for a drag from the unselected
                    // list.
                    typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[]
                    {
                        new DragEventArgs(new DataObject("dbView.ArrangeColumns.Unselected"), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move)
                    });
                    selected = target.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                });
                // B takes the place of D, the item it was dropped on, and D moves down.
                Assert.Equal(new[] { "A", "C", "B", "D" }, selected);
            }
        }
    }
}
