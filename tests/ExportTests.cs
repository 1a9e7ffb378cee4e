/*
 * Exports the grid through DataTableToFile to a temporary CSV, then checks each written line and
 * the .info.txt file that holds AdditionalInformation. The second case first rearranges and hides
 * columns, then checks the export, column auto-sizing and the filter built from the current cell.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using DaldaTra.Controls.torvoTra;
using Xunit;

namespace TorvoTraTests
{
    public class ExportTests
    {
        /// <summary>
        /// Text takes double quotes with embedded quotes doubled, booleans take single quotes, and
        /// dates take # around the given format, while numbers get no qualifier, as the expected
        /// lines show.
        /// </summary>
        static clsExportToFileDefinition Definition(string file)
        {
            clsExportToFileDefinition def = new clsExportToFileDefinition();
            def.FileName = file;
            def.IncludeFieldNamesOnFirstRow = true;
            def.FieldDelimiter = ",";
            def.LineDelimiter = "\n";
            def.TextQualifier = "\"";
            def.BooleanQualifier = "'";
            def.DateTimeQualifier = "#";
            def.DateTimeFormatString = "yyyy-MM-dd HH:mm";
            def.AdditionalInformation = "exported for a test";
            return def;
        }

        [Fact]
        public void ExportWritesTheVisibleColumnsWithQualifiersAndAnInfoFile()
        {
            DataTable t = Host.People();
            t.Columns.Add("Active", typeof(bool));
            t.Rows[0][0] = "Ada \"the first\"";
            t.Rows[0]["Active"] = true;
            // A GUID name avoids clashes in the temp folder, and the finally block deletes both
            // files even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                using (Host h = new Host(t))
                {
                    h.Grid.DataTableToFile(Definition(file));
                }
                string[] lines = File.ReadAllText(file).Split('\n');
                Assert.Equal("\"Name\",\"Age\",\"Joined\",\"Active\"", lines[0]);
                Assert.Equal("\"Ada \"\"the first\"\"\",36,#2020-01-15 00:00#,'True'", lines[1]);
                // The third data row has a null name and a null Active, written as empty fields
                // with no qualifiers.
                Assert.Equal(",28,#2021-11-03 00:00#,", lines[3]);
                // A header and four rows, each ended by the line delimiter, split into five lines
                // plus an empty sixth piece.
                Assert.Equal(6, lines.Length);
                Assert.Equal("exported for a test", File.ReadAllText(file + ".info.txt"));
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + ".info.txt");
            }
        }

        [Fact]
        public void ExportFilterAndSizingFindTableColumnsByNameAfterTheColumnsAreRearranged()
        {
            DataTable t = Host.People();
            t.Columns.Add("Active", typeof(bool));
            t.Rows[0]["Active"] = false;
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                using (Host h = new Host(t))
                using (Bitmap b = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Only the arrangement changes, so writing Joined first and skipping hidden
                    // Age needs table columns found by name, not by grid index.
                    h.Arrange("Joined", "Name", "Age", "Active");
                    h.Grid.Columns["Age"].Visible = false;
                    h.Grid.DataTableToFile(Definition(file));
                    Assert.Equal("#2020-01-15 00:00#,\"Ada\",'False'", File.ReadAllText(file).Split('\n')[1]);

                    h.Grid.usrAutoSizeCols(-1, 1000);
                    // The expected width is the measured text of Grace plus 10, truncated to int.
                    Assert.Equal((int)(g.MeasureString("Grace", h.Grid.Font).Width + 10), h.Grid.Columns["Name"].Width);

                    h.Grid.CurrentCell = h.Grid[0, 1];
                    h.Grid.usrFilterOnCurrentCellAdditive();
                    // After Arrange, grid column 0 is Joined, and the filter writes its value with
                    // milliseconds.
                    Assert.Equal("[Joined] = '2019-06-01 09:30:00.250'", h.Grid.usrRowFilter);
                }
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + ".info.txt");
            }
        }
    }
}
