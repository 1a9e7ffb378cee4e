/*
 * Lets the user choose how a grid's data is copied to the clipboard: fixed-width text,
 * comma-delimited text or HTML. The caller sets DataGrid, and optionally the Appl* properties,
 * before showing the form, and can read the Appl* properties afterward to keep the choices. On
 * Copy, btnCopy_Click reads the checked format and its option controls, asks the grid for the
 * formatted text, and places it on the clipboard. The radio and checkbox handlers keep the option
 * panels, the description label and the enabled states in step with the current choice.
 */
namespace DaldaTra.Controls.torvoTra
{
	using System;
	using System.Drawing;
	using System.Text;
	//
	using System.ComponentModel;
	using System.Windows.Forms;

	public class frmCopySpecial : System.Windows.Forms.Form
	{
		#region Constructors

		public frmCopySpecial()
		{
			InitializeComponent();
			optFixedWidth.CheckedChanged += new System.EventHandler(
				this.HandleRadioButtonCheckedChanged
				);
			optHTML.CheckedChanged += new System.EventHandler(
				this.HandleRadioButtonCheckedChanged
				);
			optCommaDelimited.CheckedChanged += new System.EventHandler(
				this.HandleRadioButtonCheckedChanged
				);
			optFixedWidth.Checked = true;
			chkWrapColumnText.Enabled = true;
			// The wrap length is used only when wrapping, which starts unchecked.
			nudFixedWidthWrapLength.Enabled = chkWrapColumnText.Checked;
			nudFixedWidthWrapLength.Value = 40;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The getter returns "FixedWidth", "CommaDelimited", "HTML", or an empty string when no
		/// option is checked. The setter is case-insensitive and ignores surrounding spaces. It
		/// must not be given null, because ToLower is called on it.
		/// </summary>
		public string ApplFormat
		{
			get
			{
				if (optFixedWidth.Checked)
				{
					return "FixedWidth";
				}
				else if (optCommaDelimited.Checked)
				{
					return "CommaDelimited";
				}
				else if (optHTML.Checked)
				{
					return "HTML";
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				// ToLower then Trim lets " Html " match "html". Any unrecognised name falls back
				// to fixed width.
				switch (value.ToLower().Trim())
				{
					case "fixedwidth":
						optFixedWidth.Checked = true;
						break;

					case "commadelimited":
						optCommaDelimited.Checked = true;
						break;

					case "html":
						optHTML.Checked = true;
						break;

					default:
						optFixedWidth.Checked = true;
						break;
				}
			}
		}

		public bool ApplWrapColumnText
		{
			get { return chkWrapColumnText.Checked; }
			set { chkWrapColumnText.Checked = value; }
		}

		/// <summary>
		/// NumericUpDown rejects values outside its Minimum..Maximum range. InitializeComponent
		/// sets the minimum here to 10.
		/// </summary>
		public decimal ApplFixedWidthWrapLength
		{
			get { return nudFixedWidthWrapLength.Value; }
			set { nudFixedWidthWrapLength.Value = value; }
		}

		public bool ApplRowDividers
		{
			get { return chkRowDividers.Checked; }
			set { chkRowDividers.Checked = value; }
		}

		public bool ApplColumnDividers
		{
			get { return chkColDividers.Checked; }
			set { chkColDividers.Checked = value; }
		}

		public bool ApplIncludeRowNumbers
		{
			get { return chkIncludeRowNumbers.Checked; }
			set { chkIncludeRowNumbers.Checked = value; }
		}

		/// <summary>
		/// InitializeComponent sets this range to 6..12, with a default of 9.
		/// </summary>
		public decimal ApplHtmlFontSize
		{
			get { return nudHtmlFontSize.Value; }
			set { nudHtmlFontSize.Value = value; }
		}

		/// <summary>
		/// The designer caps this at 3.
		/// </summary>
		public decimal ApplFixedWidthColumnSpacing
		{
			get { return nudFixedWidthColumnSpacing.Value; }
			set { nudFixedWidthColumnSpacing.Value = value; }
		}

		/// <summary>
		/// Must be set before Copy is clicked, because btnCopy_Click calls methods on it directly.
		/// </summary>
		public torvoTra DataGrid
		{
			get { return _dgd; }
			set { _dgd = value; }
		}

		#endregion Properties

		#region Controls

		internal System.Windows.Forms.NumericUpDown nudFixedWidthWrapLength;
		internal System.Windows.Forms.Button btnCopy;
		internal System.Windows.Forms.Button btnCancel;

		#endregion Controls

		#region Fields

		private torvoTra _dgd;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion Fields

		#region Methods

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Builds the text for the checked format, then puts it on the clipboard as plain text. For
		/// HTML it also adds the clipboard HTML format.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			StringBuilder sbData = null;

			if (optFixedWidth.Checked)
			{
				// Wrapping off passes 0. Wrapping on passes the spinner value truncated to int,
				// e.g. 40. Divider, row-number and spacing settings are passed whatever the wrap
				// state.
				int intWrapCharCount = 0;
				if (chkWrapColumnText.Checked)
				{
					intWrapCharCount = (int)nudFixedWidthWrapLength.Value;
				}
				sbData = _dgd.usrDataTableToString(intWrapCharCount, chkColDividers.Checked, chkRowDividers.Checked,
					chkIncludeRowNumbers.Checked, (int)nudFixedWidthColumnSpacing.Value);
			}
			else if (optCommaDelimited.Checked)
			{
				sbData = _dgd.usrDataTableToCommaDelimitedText();
			}
			else if (optHTML.Checked)
			{
				sbData = _dgd.usrDataTableToHTML(nudHtmlFontSize.Value);
			}
			else
			{
				return;
			}
			// A null or empty result leaves the clipboard untouched. The button's designer
			// DialogResult of OK is still set by WinForms before this handler runs.
			if (sbData == null || sbData.Length == 0)
			{
				return;
			}
			else
			{
				DataObject doData = new DataObject();
				// The Text format is always set, so targets that do not read HTML still receive
				// the same string.
				doData.SetData(DataFormats.Text, sbData.ToString());

				if (optHTML.Checked)
				{
					doData.SetData(DataFormats.Html, BuildClipboardHtmlFormat(sbData.ToString()));
				}

				// Passing true asks the clipboard to keep the data after this application exits.
				Clipboard.SetDataObject(doData, true);
				this.DialogResult = DialogResult.OK;
				// Requires the form to have an Owner, i.e. shown with an owner window.
				this.Owner.Focus();
			}
		}

		/// <summary>
		/// Builds the clipboard HTML header. Its five lines are 13+21+19+25+23 = 101 bytes with
		/// CRLF line ends, so the HTML always begins at offset 101. Offsets count UTF-8 bytes.
		/// </summary>
		private string BuildClipboardHtmlFormat(string strHTML)
		{
			// The capacity is only an initial size hint. The header lines make the result longer.
			StringBuilder sbClipboardFormat = new StringBuilder(strHTML.Length);
			// Nine-digit padding keeps the header at 101 bytes for any size; e.g. 500 bytes of
			// HTML give EndHTML and EndFragment 000000601.
			string strEndHTMLLength = (Encoding.UTF8.GetByteCount(strHTML) + 101).ToString().PadLeft(9, '0');
			sbClipboardFormat.Append("Version:1.0\r\n");
			sbClipboardFormat.Append("StartHTML:000000101\r\n");
			sbClipboardFormat.Append("EndHTML:" + strEndHTMLLength + "\r\n");
			sbClipboardFormat.Append("StartFragment:000000101\r\n");
			sbClipboardFormat.Append("EndFragment:" + strEndHTMLLength + "\r\n");
			sbClipboardFormat.Append(strHTML);
			return sbClipboardFormat.ToString();
		}

		/// <summary>
		/// pnlFixedWidth and pnlHTML share the same location and size, so only one is made visible.
		/// Comma-delimited has no options, so it hides both.
		/// </summary>
		private void HandleRadioButtonCheckedChanged(object sender, System.EventArgs e)
		{
			if (optFixedWidth.Checked)
			{
				pnlFixedWidth.Visible = true;
				pnlHTML.Visible = false;
				lblDescription.Text = "Copies selected cells in a fixed-pitch font\n" +
					"suitable for pasting into text documents.";
			}
			else if (optCommaDelimited.Checked)
			{
				pnlFixedWidth.Visible = false;
				pnlHTML.Visible = false;
				lblDescription.Text = "Copies selected cells in a comma-delimited format\n" +
					"suitable for pasting into SQL 'IN' lists.";
			}
			else if (optHTML.Checked)
			{
				pnlFixedWidth.Visible = false;
				pnlHTML.Visible = true;
				lblDescription.Text = "Copies selected cells in a HTML format\n" +
					"suitable for pasting into Word or Outlook.";
			}
		}

		/// <summary>
		/// Dividers and wrap length apply only while wrapping. This keeps them enabled exactly when
		/// wrapping is checked.
		/// </summary>
		private void chkWrapColumnText_CheckedChanged(object sender, System.EventArgs e)
		{
			chkColDividers.Enabled = chkWrapColumnText.Checked;
			chkRowDividers.Enabled = chkWrapColumnText.Checked;
			nudFixedWidthWrapLength.Enabled = chkWrapColumnText.Checked;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.nudFixedWidthWrapLength = new System.Windows.Forms.NumericUpDown();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.chkWrapColumnText = new System.Windows.Forms.CheckBox();
			this.chkRowDividers = new System.Windows.Forms.CheckBox();
			this.chkColDividers = new System.Windows.Forms.CheckBox();
			this.chkIncludeRowNumbers = new System.Windows.Forms.CheckBox();
			this.grpFormat = new System.Windows.Forms.GroupBox();
			this.optCommaDelimited = new System.Windows.Forms.RadioButton();
			this.optHTML = new System.Windows.Forms.RadioButton();
			this.optFixedWidth = new System.Windows.Forms.RadioButton();
			this.pnlFixedWidth = new System.Windows.Forms.Panel();
			this.nudFixedWidthColumnSpacing = new System.Windows.Forms.NumericUpDown();
			this.lblFixedWidthColumnSpacing = new System.Windows.Forms.Label();
			this.pnlHTML = new System.Windows.Forms.Panel();
			this.lblHtmlFontSize = new System.Windows.Forms.Label();
			this.nudHtmlFontSize = new System.Windows.Forms.NumericUpDown();
			this.lblDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudFixedWidthWrapLength)).BeginInit();
			this.grpFormat.SuspendLayout();
			this.pnlFixedWidth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFixedWidthColumnSpacing)).BeginInit();
			this.pnlHTML.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHtmlFontSize)).BeginInit();
			this.SuspendLayout();
			// 
			// nudFixedWidthWrapLength
			// 
			this.nudFixedWidthWrapLength.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudFixedWidthWrapLength.Location = new System.Drawing.Point(178, 94);
			this.nudFixedWidthWrapLength.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudFixedWidthWrapLength.Name = "nudFixedWidthWrapLength";
			this.nudFixedWidthWrapLength.Size = new System.Drawing.Size(44, 23);
			this.nudFixedWidthWrapLength.TabIndex = 5;
			this.nudFixedWidthWrapLength.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(347, 236);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 29);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCopy.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCopy.Location = new System.Drawing.Point(266, 236);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(75, 29);
			this.btnCopy.TabIndex = 4;
			this.btnCopy.Text = "&Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// chkWrapColumnText
			// 
			this.chkWrapColumnText.Location = new System.Drawing.Point(14, 92);
			this.chkWrapColumnText.Name = "chkWrapColumnText";
			this.chkWrapColumnText.Size = new System.Drawing.Size(177, 26);
			this.chkWrapColumnText.TabIndex = 4;
			this.chkWrapColumnText.Text = "&Wrap Column Text At";
			this.chkWrapColumnText.CheckedChanged += new System.EventHandler(this.chkWrapColumnText_CheckedChanged);
			// 
			// chkRowDividers
			// 
			this.chkRowDividers.Checked = true;
			this.chkRowDividers.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkRowDividers.Location = new System.Drawing.Point(14, 9);
			this.chkRowDividers.Name = "chkRowDividers";
			this.chkRowDividers.Size = new System.Drawing.Size(151, 30);
			this.chkRowDividers.TabIndex = 0;
			this.chkRowDividers.Text = "&Row Dividers";
			// 
			// chkColDividers
			// 
			this.chkColDividers.Checked = true;
			this.chkColDividers.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkColDividers.Location = new System.Drawing.Point(14, 34);
			this.chkColDividers.Name = "chkColDividers";
			this.chkColDividers.Size = new System.Drawing.Size(137, 30);
			this.chkColDividers.TabIndex = 1;
			this.chkColDividers.Text = "Column Dividers";
			// 
			// chkIncludeRowNumbers
			// 
			this.chkIncludeRowNumbers.Location = new System.Drawing.Point(14, 123);
			this.chkIncludeRowNumbers.Name = "chkIncludeRowNumbers";
			this.chkIncludeRowNumbers.Size = new System.Drawing.Size(177, 23);
			this.chkIncludeRowNumbers.TabIndex = 6;
			this.chkIncludeRowNumbers.Text = "Include Row &Numbers";
			// 
			// grpFormat
			// 
			this.grpFormat.Controls.Add(this.optCommaDelimited);
			this.grpFormat.Controls.Add(this.optHTML);
			this.grpFormat.Controls.Add(this.optFixedWidth);
			this.grpFormat.Location = new System.Drawing.Point(12, 12);
			this.grpFormat.Name = "grpFormat";
			this.grpFormat.Size = new System.Drawing.Size(160, 169);
			this.grpFormat.TabIndex = 0;
			this.grpFormat.TabStop = false;
			this.grpFormat.Text = "Format";
			// 
			// optCommaDelimited
			// 
			this.optCommaDelimited.AutoSize = true;
			this.optCommaDelimited.Location = new System.Drawing.Point(14, 101);
			this.optCommaDelimited.Name = "optCommaDelimited";
			this.optCommaDelimited.Size = new System.Drawing.Size(139, 20);
			this.optCommaDelimited.TabIndex = 2;
			this.optCommaDelimited.TabStop = true;
			this.optCommaDelimited.Text = "Comma-&Delimited";
			this.optCommaDelimited.UseVisualStyleBackColor = true;
			// 
			// optHTML
			// 
			this.optHTML.AutoSize = true;
			this.optHTML.Location = new System.Drawing.Point(14, 64);
			this.optHTML.Name = "optHTML";
			this.optHTML.Size = new System.Drawing.Size(62, 20);
			this.optHTML.TabIndex = 1;
			this.optHTML.TabStop = true;
			this.optHTML.Text = "&HTML";
			this.optHTML.UseVisualStyleBackColor = true;
			// 
			// optFixedWidth
			// 
			this.optFixedWidth.AutoSize = true;
			this.optFixedWidth.Location = new System.Drawing.Point(14, 29);
			this.optFixedWidth.Name = "optFixedWidth";
			this.optFixedWidth.Size = new System.Drawing.Size(105, 20);
			this.optFixedWidth.TabIndex = 0;
			this.optFixedWidth.TabStop = true;
			this.optFixedWidth.Text = "&Fixed-Width";
			this.optFixedWidth.UseVisualStyleBackColor = true;
			// 
			// pnlFixedWidth
			// 
			this.pnlFixedWidth.Controls.Add(this.nudFixedWidthColumnSpacing);
			this.pnlFixedWidth.Controls.Add(this.nudFixedWidthWrapLength);
			this.pnlFixedWidth.Controls.Add(this.lblFixedWidthColumnSpacing);
			this.pnlFixedWidth.Controls.Add(this.chkWrapColumnText);
			this.pnlFixedWidth.Controls.Add(this.chkIncludeRowNumbers);
			this.pnlFixedWidth.Controls.Add(this.chkRowDividers);
			this.pnlFixedWidth.Controls.Add(this.chkColDividers);
			this.pnlFixedWidth.Location = new System.Drawing.Point(187, 21);
			this.pnlFixedWidth.Name = "pnlFixedWidth";
			this.pnlFixedWidth.Size = new System.Drawing.Size(234, 160);
			this.pnlFixedWidth.TabIndex = 2;
			// 
			// nudFixedWidthColumnSpacing
			// 
			this.nudFixedWidthColumnSpacing.Location = new System.Drawing.Point(147, 63);
			this.nudFixedWidthColumnSpacing.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudFixedWidthColumnSpacing.Name = "nudFixedWidthColumnSpacing";
			this.nudFixedWidthColumnSpacing.Size = new System.Drawing.Size(44, 23);
			this.nudFixedWidthColumnSpacing.TabIndex = 3;
			this.nudFixedWidthColumnSpacing.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lblFixedWidthColumnSpacing
			// 
			this.lblFixedWidthColumnSpacing.Location = new System.Drawing.Point(30, 67);
			this.lblFixedWidthColumnSpacing.Name = "lblFixedWidthColumnSpacing";
			this.lblFixedWidthColumnSpacing.Size = new System.Drawing.Size(121, 22);
			this.lblFixedWidthColumnSpacing.TabIndex = 2;
			this.lblFixedWidthColumnSpacing.Text = "Column Spacing";
			// 
			// pnlHTML
			// 
			this.pnlHTML.Controls.Add(this.lblHtmlFontSize);
			this.pnlHTML.Controls.Add(this.nudHtmlFontSize);
			this.pnlHTML.Location = new System.Drawing.Point(187, 21);
			this.pnlHTML.Name = "pnlHTML";
			this.pnlHTML.Size = new System.Drawing.Size(234, 160);
			this.pnlHTML.TabIndex = 1;
			// 
			// lblHtmlFontSize
			// 
			this.lblHtmlFontSize.AutoSize = true;
			this.lblHtmlFontSize.Location = new System.Drawing.Point(11, 11);
			this.lblHtmlFontSize.Name = "lblHtmlFontSize";
			this.lblHtmlFontSize.Size = new System.Drawing.Size(70, 16);
			this.lblHtmlFontSize.TabIndex = 0;
			this.lblHtmlFontSize.Text = "Font &Size";
			// 
			// nudHtmlFontSize
			// 
			this.nudHtmlFontSize.Location = new System.Drawing.Point(87, 9);
			this.nudHtmlFontSize.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this.nudHtmlFontSize.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
			this.nudHtmlFontSize.Name = "nudHtmlFontSize";
			this.nudHtmlFontSize.Size = new System.Drawing.Size(43, 23);
			this.nudHtmlFontSize.TabIndex = 0;
			this.nudHtmlFontSize.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblDescription.Location = new System.Drawing.Point(12, 184);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(125, 48);
			this.lblDescription.TabIndex = 3;
			this.lblDescription.Text = "Description Line 1\r\nDescription Line 2\r\nDescription Line 3";
			// 
			// frmCopySpecial
			// 
			this.AcceptButton = this.btnCopy;
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(431, 269);
			this.ControlBox = false;
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.grpFormat);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.pnlFixedWidth);
			this.Controls.Add(this.pnlHTML);
			this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmCopySpecial";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Copy Special";
			((System.ComponentModel.ISupportInitialize)(this.nudFixedWidthWrapLength)).EndInit();
			this.grpFormat.ResumeLayout(false);
			this.grpFormat.PerformLayout();
			this.pnlFixedWidth.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudFixedWidthColumnSpacing)).EndInit();
			this.pnlHTML.ResumeLayout(false);
			this.pnlHTML.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHtmlFontSize)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Methods
		private System.Windows.Forms.GroupBox grpFormat;
		private System.Windows.Forms.RadioButton optHTML;
		private System.Windows.Forms.RadioButton optFixedWidth;
		private System.Windows.Forms.Panel pnlFixedWidth;
		private System.Windows.Forms.Panel pnlHTML;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblHtmlFontSize;
		private System.Windows.Forms.NumericUpDown nudHtmlFontSize;
		private System.Windows.Forms.RadioButton optCommaDelimited;
		internal System.Windows.Forms.NumericUpDown nudFixedWidthColumnSpacing;
		internal System.Windows.Forms.Label lblFixedWidthColumnSpacing;
		internal System.Windows.Forms.CheckBox chkWrapColumnText;
		internal System.Windows.Forms.CheckBox chkRowDividers;
		internal System.Windows.Forms.CheckBox chkColDividers;
		internal System.Windows.Forms.CheckBox chkIncludeRowNumbers;
	}
}
