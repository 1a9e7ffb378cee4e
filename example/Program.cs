using System;
using System.Data;
using System.Windows.Forms;
using DaldaTra.Controls.torvoTra;

namespace Example
{
    /// <summary>
    /// The shortest host of the grid: one form, one bound torvoTra, its three events joined.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            DataTable table = new DataTable("People");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            table.Columns.Add("Joined", typeof(DateTime));
            table.Rows.Add("Ada", 36, new DateTime(2020, 1, 15));
            table.Rows.Add("Grace ", 45, new DateTime(2019, 6, 1, 9, 30, 0));
            table.Rows.Add(DBNull.Value, 28, new DateTime(2021, 11, 3));
            table.Rows.Add("Linus", 52, new DateTime(2018, 3, 20));

            Form form = new Form();
            form.Text = "torvoTra example";
            form.Width = 600;
            form.Height = 300;

            torvoTra grid = new torvoTra();
            form.Controls.Add(grid);
            grid.ApplyDefaultSettings();
            // NotSortable columns let Shift+Space and a header click select a column. Set as each
            // column is added, since Mono makes the columns again when the form is shown.
            grid.ColumnAdded += delegate(object sender, DataGridViewColumnEventArgs e)
            {
                e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            };
            grid.DataSource = table;

            grid.Find += grid.usrFind;
            grid.SumSelection += grid.usrShowSumSelection;
            grid.CopySpecial += delegate
            {
                using (frmCopySpecial dlg = new frmCopySpecial())
                {
                    dlg.DataGrid = grid;
                    dlg.ShowDialog(form);
                }
            };

            Application.Run(form);
        }
    }
}
