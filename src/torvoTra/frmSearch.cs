/*
 * A find dialog that collects a search term and options and passes them to the grid's usrFind. It
 * shows "No Match Found" in a read-only box when usrFind returns false. The two-argument
 * constructor stores the grid and pre-fills the search text. The parameterless constructor leaves
 * _dgv unset, so Find Next needs the other one. Each Find Next click runs one usrFind call; this
 * class keeps no search position of its own.
 */
namespace DaldaTra.Controls.torvoTra
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class frmSearch : System.Windows.Forms.Form
	{
		#region Constructors

		public frmSearch()
		{
			InitializeComponent();
		}

		public frmSearch(torvoTra dgv, string title)
		{
			InitializeComponent();
			_dgv = dgv;
			// Pre-fills only when there is a current cell with a non-blank value. For example, "
			// 42 " becomes "42".
			if (_dgv.CurrentCell != null && _dgv.CurrentCell.Value != null && _dgv.CurrentCell.Value.ToString().Trim().Length > 0)
			{
				this.cboFindWhat.Text = _dgv.CurrentCell.Value.ToString().Trim();
			}
			this.Text = "Find in " + title;
		}

		#endregion Constructors

		#region Controls

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblFindWhat;
		private System.Windows.Forms.ComboBox cboFindWhat;
		private System.Windows.Forms.CheckBox chkResultMatchWholeField;
		private System.Windows.Forms.CheckBox chkResultMatchCase;
		private System.Windows.Forms.CheckBox chkResultSearchUp;
		private System.Windows.Forms.GroupBox grpResultOptions;
		private System.Windows.Forms.RadioButton optResultSearchByColumns;
		private System.Windows.Forms.RadioButton optResultSearchByRows;
		private System.Windows.Forms.CheckBox chkResultActiveColumnOnly;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TextBox txtResults;

		#endregion Controls

		#region Fields

		private torvoTra _dgv;

		#endregion Fields

		#region Methods

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnFindNext_Click(object sender, System.EventArgs e)
		{
			// The search text is trimmed before the call. Search order is passed as a by-columns
			// flag; false means the By Row option is chosen. A true result clears any earlier "No
			// Match Found" message.
			if (_dgv.usrFind(cboFindWhat.Text.Trim(), optResultSearchByColumns.Checked, chkResultSearchUp.Checked,
				chkResultMatchWholeField.Checked, chkResultMatchCase.Checked, chkResultActiveColumnOnly.Checked))
			{
				this.txtResults.Clear();
			}
			else
			{
				this.txtResults.Text = "No Match Found";
			}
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblFindWhat = new System.Windows.Forms.Label();
			this.cboFindWhat = new System.Windows.Forms.ComboBox();
			this.chkResultMatchWholeField = new System.Windows.Forms.CheckBox();
			this.chkResultMatchCase = new System.Windows.Forms.CheckBox();
			this.chkResultSearchUp = new System.Windows.Forms.CheckBox();
			this.grpResultOptions = new System.Windows.Forms.GroupBox();
			this.optResultSearchByColumns = new System.Windows.Forms.RadioButton();
			this.optResultSearchByRows = new System.Windows.Forms.RadioButton();
			this.chkResultActiveColumnOnly = new System.Windows.Forms.CheckBox();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.txtResults = new System.Windows.Forms.TextBox();
			this.grpResultOptions.SuspendLayout();
			this.SuspendLayout();
			//
			//lblFindWhat
			//
			this.lblFindWhat.AutoSize = true;
			this.lblFindWhat.Location = new System.Drawing.Point(3, 16);
			this.lblFindWhat.Name = "lblFindWhat";
			this.lblFindWhat.Size = new System.Drawing.Size(53, 13);
			this.lblFindWhat.TabIndex = 0;
			this.lblFindWhat.Text = "Fi&nd what";
			//
			//cboFindWhat
			//
			this.cboFindWhat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cboFindWhat.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cboFindWhat.FormattingEnabled = true;
			this.cboFindWhat.Location = new System.Drawing.Point(75, 12);
			this.cboFindWhat.Name = "cboFindWhat";
			this.cboFindWhat.Size = new System.Drawing.Size(299, 22);
			this.cboFindWhat.TabIndex = 1;
			//
			//chkResultMatchWholeField
			//
			this.chkResultMatchWholeField.AutoSize = true;
			this.chkResultMatchWholeField.Location = new System.Drawing.Point(75, 74);
			this.chkResultMatchWholeField.Name = "chkResultMatchWholeField";
			this.chkResultMatchWholeField.Size = new System.Drawing.Size(109, 17);
			this.chkResultMatchWholeField.TabIndex = 3;
			this.chkResultMatchWholeField.Text = "Match &whole field";
			this.chkResultMatchWholeField.UseVisualStyleBackColor = true;
			//
			//chkResultMatchCase
			//
			this.chkResultMatchCase.AutoSize = true;
			this.chkResultMatchCase.Location = new System.Drawing.Point(75, 51);
			this.chkResultMatchCase.Name = "chkResultMatchCase";
			this.chkResultMatchCase.Size = new System.Drawing.Size(82, 17);
			this.chkResultMatchCase.TabIndex = 2;
			this.chkResultMatchCase.Text = "Match &case";
			this.chkResultMatchCase.UseVisualStyleBackColor = true;
			//
			//chkResultSearchUp
			//
			this.chkResultSearchUp.AutoSize = true;
			this.chkResultSearchUp.Location = new System.Drawing.Point(75, 97);
			this.chkResultSearchUp.Name = "chkResultSearchUp";
			this.chkResultSearchUp.Size = new System.Drawing.Size(75, 17);
			this.chkResultSearchUp.TabIndex = 4;
			this.chkResultSearchUp.Text = "Search &up";
			this.chkResultSearchUp.UseVisualStyleBackColor = true;
			//
			//grpResultOptions
			//
			this.grpResultOptions.BackColor = System.Drawing.SystemColors.Control;
			this.grpResultOptions.Controls.Add(this.optResultSearchByColumns);
			this.grpResultOptions.Controls.Add(this.optResultSearchByRows);
			this.grpResultOptions.Location = new System.Drawing.Point(219, 51);
			this.grpResultOptions.Name = "grpResultOptions";
			this.grpResultOptions.Size = new System.Drawing.Size(98, 65);
			this.grpResultOptions.TabIndex = 6;
			this.grpResultOptions.TabStop = false;
			this.grpResultOptions.Text = "Search Order";
			//
			//optResultSearchByColumns
			//
			this.optResultSearchByColumns.AutoSize = true;
			this.optResultSearchByColumns.Checked = true;
			this.optResultSearchByColumns.Location = new System.Drawing.Point(6, 19);
			this.optResultSearchByColumns.Name = "optResultSearchByColumns";
			this.optResultSearchByColumns.Size = new System.Drawing.Size(75, 17);
			this.optResultSearchByColumns.TabIndex = 0;
			this.optResultSearchByColumns.TabStop = true;
			this.optResultSearchByColumns.Text = "&By Column";
			this.optResultSearchByColumns.UseVisualStyleBackColor = true;
			//
			//optResultSearchByRows
			//
			this.optResultSearchByRows.AutoSize = true;
			this.optResultSearchByRows.Location = new System.Drawing.Point(6, 42);
			this.optResultSearchByRows.Name = "optResultSearchByRows";
			this.optResultSearchByRows.Size = new System.Drawing.Size(62, 17);
			this.optResultSearchByRows.TabIndex = 1;
			this.optResultSearchByRows.Text = "By R&ow";
			this.optResultSearchByRows.UseVisualStyleBackColor = true;
			//
			//chkResultActiveColumnOnly
			//
			this.chkResultActiveColumnOnly.AutoSize = true;
			this.chkResultActiveColumnOnly.Location = new System.Drawing.Point(75, 120);
			this.chkResultActiveColumnOnly.Name = "chkResultActiveColumnOnly";
			this.chkResultActiveColumnOnly.Size = new System.Drawing.Size(115, 17);
			this.chkResultActiveColumnOnly.TabIndex = 5;
			this.chkResultActiveColumnOnly.Text = "Acti&ve column only";
			this.chkResultActiveColumnOnly.UseVisualStyleBackColor = true;
			//
			//btnFindNext
			//
			this.btnFindNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFindNext.Location = new System.Drawing.Point(218, 149);
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size(75, 23);
			this.btnFindNext.TabIndex = 7;
			this.btnFindNext.Text = "&Find Next";
			this.btnFindNext.UseVisualStyleBackColor = true;
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			//
			//btnClose
			//
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(299, 149);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			//
			//txtResults
			//
			this.txtResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtResults.Enabled = false;
			this.txtResults.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtResults.Location = new System.Drawing.Point(6, 179);
			this.txtResults.Name = "txtResults";
			this.txtResults.ReadOnly = true;
			this.txtResults.Size = new System.Drawing.Size(368, 22);
			this.txtResults.TabIndex = 14;
			//
			//frmSearch
			//
			this.AcceptButton = this.btnFindNext;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(380, 206);
			this.Controls.Add(this.txtResults);
			this.Controls.Add(this.chkResultMatchWholeField);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.chkResultMatchCase);
			this.Controls.Add(this.chkResultSearchUp);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.grpResultOptions);
			this.Controls.Add(this.chkResultActiveColumnOnly);
			this.Controls.Add(this.lblFindWhat);
			this.Controls.Add(this.cboFindWhat);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmSearch";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmSearch";
			this.grpResultOptions.ResumeLayout(false);
			this.grpResultOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Windows Form Designer generated code

		#endregion Methods
	}
}
