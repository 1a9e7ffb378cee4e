using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DaldaTra.Controls.torvoTra;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorvoTraTests
{
    /// <summary>
    /// Hosts a torvoTra the way a program does: on a shown Form, after ApplyDefaultSettings,
    /// bound to a DataTable.
    /// </summary>
    public sealed class Host : IDisposable
    {
        public readonly Form Form = new Form { Text = "Host", Width = 800, Height = 400 };
        public readonly torvoTra Grid = new torvoTra();

        public Host(DataTable table)
        {
            Form.Controls.Add(Grid);
            Grid.ApplyDefaultSettings();
            Grid.DataSource = table;
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>Name (string), Age (int), Joined (DateTime); row 2 has a null name.</summary>
        public static DataTable People()
        {
            DataTable t = new DataTable("People");
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Age", typeof(int));
            t.Columns.Add("Joined", typeof(DateTime));
            t.Rows.Add("Ada", 36, new DateTime(2020, 1, 15));
            t.Rows.Add("Grace ", 45, new DateTime(2019, 6, 1, 9, 30, 0, 250));
            t.Rows.Add(DBNull.Value, 28, new DateTime(2021, 11, 3));
            t.Rows.Add("Linus", 52, new DateTime(2018, 3, 20));
            return t;
        }

        /// <summary>A table of string columns with the given names.</summary>
        public static DataTable Strings(params string[] columns)
        {
            DataTable t = new DataTable();
            foreach (string name in columns)
                t.Columns.Add(name, typeof(string));
            return t;
        }

        /// <summary>
        /// Puts the grid's columns in the given order the way the Customize dialog does: each
        /// taken out, added back and given its display position.
        /// </summary>
        public void Arrange(params string[] names)
        {
            for (int i = 0; i < names.Length; i++)
            {
                DataGridViewColumn column = Grid.Columns[names[i]];
                Grid.Columns.Remove(column);
                Grid.Columns.Add(column);
                column.DisplayIndex = i;
            }
        }

        /// <summary>Selects the cells of the given column indexes in the given rows.</summary>
        public void Select(int[] cols, params int[] rows)
        {
            Grid.ClearSelection();
            Grid.CurrentCell = Grid[cols[0], rows[0]];
            foreach (int r in rows)
                foreach (int c in cols)
                    Grid[c, r].Selected = true;
        }

        /// <summary>
        /// Shows a modal dialog through show and, from timers inside its message loop, runs one
        /// step a tick. Each step has a timer of its own, so a step that opens a nested modal (a
        /// message box) is answered by the next step. Forms still open after the last step, or
        /// after a failed step, are cancelled.
        /// </summary>
        public static void Modal(Action show, params Action[] steps)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Exception error = null;
            bool done = false;
            Action<int> schedule = null;
            schedule = i =>
            {
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    timer.Dispose();
                    if (done)
                        return;
                    if (i < steps.Length && error == null)
                    {
                        schedule(i + 1);
                        try { steps[i](); }
                        catch (Exception ex) { error = new Exception("step " + i + " failed", ex); }
                        return;
                    }
                    List<Form> open = Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList();
                    open.Reverse();
                    foreach (Form f in open)
                        f.DialogResult = DialogResult.Cancel;
                    if (open.Count > 0)
                        schedule(i);
                };
                timer.Start();
            };
            schedule(0);
            show();
            done = true;
            if (error != null)
                throw error;
        }

        /// <summary>The newest open form of type T.</summary>
        public static T Top<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Last();
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
