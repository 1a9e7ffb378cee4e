/*
 * Shows frmCopySpecial on the grid with chosen options, presses Copy and compares the clipboard
 * text. The cases cover fixed-width padding, wrapping with dividers and row numbers,
 * comma-delimited quoting, and HTML escaping together with the byte offsets in the clipboard
 * header.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DaldaTra.Controls.torvoTra;
using Xunit;

namespace TorvoTraTests
{
    public class CopySpecialTests
    {
        /// <summary>Shows frmCopySpecial on the grid as a host does, sets it up and presses Copy.</summary>
        static void CopySpecial(Host h, Action<frmCopySpecial> setUp)
        {
            // Clearing first makes a copy that put nothing on the clipboard fail the comparison,
            // instead of matching text left from an earlier copy.
            Clipboard.Clear();
            using (frmCopySpecial dlg = new frmCopySpecial())
            {
                dlg.DataGrid = h.Grid;
                setUp(dlg);
                Host.Modal(() => dlg.ShowDialog(h.Form), () => Host.Find<Button>(dlg, "btnCopy").PerformClick());
            }
        }

        static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        [Fact]
        public void FixedWidthPadsEachColumnToItsWidestText()
        {
            using (Host h = new Host(Host.People()))
            {
                h.Select(new[] { 0, 1 }, 0, 1);
                CopySpecial(h, dlg =>
                {
                    dlg.ApplColumnDividers = false;
                    dlg.ApplRowDividers = false;
                    dlg.ApplFixedWidthColumnSpacing = 2;
                });
                // Name's width is its five dashes plus the spacing of 2, giving 7 characters, and
                // Age's is three plus 2, giving 5; every line keeps its trailing padding.
                Assert.Equal(Lines("Name   Age  ", "-----  ---  ", "Ada    36   ", "Grace  45   "), Clipboard.GetText());
            }
        }

        [Fact]
        public void FixedWidthWrapsLongTextUnderItsColumnWithDividersAndRowNumbers()
        {
            DataTable t = Host.Strings("A", "B", "C", "D");
            // C is exactly the wrap length of 10 and D is 25 characters long, so only D wraps,
            // into pieces of 10, 10 and 5.
            t.Rows.Add("aaaa", "bbb", new string('c', 10), new string('d', 25));
            using (Host h = new Host(t))
            {
                h.Select(new[] { 0, 1, 2, 3 }, 0);
                CopySpecial(h, dlg =>
                {
                    dlg.ApplWrapColumnText = true;
                    dlg.ApplFixedWidthWrapLength = 10;
                    dlg.ApplIncludeRowNumbers = true;
                });
                // Each column is as wide as its widest text up to the wrap length: A is 4, B is 3,
                // and C and D are 10. The first two characters of each line hold the row number.
                string line = "  +----+---+----------+----------+";
                Assert.Equal(Lines(line, "  |A   |B  |C         |D         |", line,
                    "1 |aaaa|bbb|cccccccccc|dddddddddd|",
                    "  |    |   |          |dddddddddd|",
                    "  |    |   |          |ddddd     |", line), Clipboard.GetText());

                // Assert.Throws wants the exact type, so -1 as the first argument must raise
                // System.Exception itself, not a subclass.
                Assert.Throws<Exception>(() => h.Grid.usrDataTableToString(-1, false, false, false, 1));
            }
        }

        [Fact]
        public void CommaDelimitedQuotesEachValueAndDoublesQuotes()
        {
            DataTable t = Host.People();
            t.Rows[1][0] = "O'Neil";
            using (Host h = new Host(t))
            {
                h.Select(new[] { 0, 1 }, 0, 1);
                CopySpecial(h, dlg => dlg.ApplFormat = "CommaDelimited");
                // Each value is wrapped in single quotes, the quote in O'Neil is doubled, and the
                // second line opens with the delimiter.
                Assert.Equal(Lines("'Ada','36'", ",'O''Neil','45'"), Clipboard.GetText());
            }
        }

        [Fact]
        public void HtmlEscapesTextSharesStylesAndUsesTheClipboardHtmlFormat()
        {
            DataTable t = Host.People();
            // Characters that HTML must escape, plus a letter that takes two bytes in UTF-8.
            t.Rows[0][0] = "<b>&ü";
            using (Host h = new Host(t))
            {
                h.Select(new[] { 0, 1 }, 0, 1);
                CopySpecial(h, dlg => { dlg.ApplFormat = "HTML"; dlg.ApplHtmlFontSize = 9; });

                string html = Clipboard.GetText();
                Assert.Contains("font-size:9pt;", html);
                Assert.Contains("<tr><th>Name</th><th style='text-align:right'>Age</th></tr>", html);
                Assert.Contains("<td class='style1'>&lt;b&gt;&amp;ü</td><td class='style2'>36</td>", html);
                Assert.Contains("<td class='style1'>Grace</td><td class='style2'>45</td>", html);
                // Two classes cover both rows, so cells styled alike share one class.
                Assert.DoesNotContain("style3", html);

                string format = (string)Clipboard.GetData(DataFormats.Html);
                // StartHTML in the header is a nine-digit byte offset to the HTML, which follows
                // unchanged and equals the text format.
                Assert.StartsWith("Version:1.0\r\nStartHTML:000000101", format);
                Assert.EndsWith(html, format);
                // The offsets count UTF-8 bytes, so the ü counts twice.
                Assert.Equal(101, Encoding.UTF8.GetByteCount(format.Substring(0, format.IndexOf("<html>"))));
                Assert.Contains("EndHTML:" + Encoding.UTF8.GetByteCount(format).ToString("000000000"), format);
            }
        }
    }
}
