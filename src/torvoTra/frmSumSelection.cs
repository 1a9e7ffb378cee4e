/*
 * Shows a sum in a right-aligned read-only box on a small fixed tool window; callers set
 * usrTextSum before showing it.
 */
namespace DaldaTra.Controls.torvoTra
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class frmSumSelection : System.Windows.Forms.Form
	{
		#region Constructors

		public frmSumSelection()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The sum shown; the box is read only, so it can be selected and copied but not changed.
		/// </summary>
		public string usrTextSum
		{
			get { return txtSum.Text; }
			set { txtSum.Text = value; }
		}

		#endregion Properties

		#region Controls

		private System.Windows.Forms.TextBox txtSum;
		/// <summary>
		/// btnClose is both AcceptButton and CancelButton and carries DialogResult.Cancel, so
		/// Enter, Escape and a click all close the form with Cancel.
		/// </summary>
		private System.Windows.Forms.Button btnClose;

		#endregion Controls

		#region Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtSum = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//txtSum
			//
			this.txtSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtSum.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSum.Location = new System.Drawing.Point(6, 12);
			this.txtSum.Name = "txtSum";
			this.txtSum.ReadOnly = true;
			this.txtSum.Size = new System.Drawing.Size(218, 22);
			this.txtSum.TabIndex = 0;
			this.txtSum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			//
			//btnClose
			//
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(149, 44);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;
			//
			//frmSumSelection
			//
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(230, 73);
			this.Controls.Add(this.txtSum);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmSumSelection";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sum Selection";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Windows Form Designer generated code

		#endregion Methods
	}
}
