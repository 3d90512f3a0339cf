using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// Summary description for CorrelationDimensionsForm.
	/// </summary>
	class CorrelationDimensionsForm : ChiSquaredDimensionsForm
    {
		public CorrelationDimensionsForm()
		{
		}
		public CorrelationDimensionsForm(SpreadsheetDimensions sd)
            : base(sd)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(9F, 16F);
			this.ClientSize = new Size(345, 196);
			this.Name = "CorrelationDimensionsForm";
			this.Load += new EventHandler(this.CorrelationDimensionsForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Correlation data always has exactly two columns, so the column count is fixed and cannot
		/// be edited.
		/// </summary>
		private void CorrelationDimensionsForm_Load(object sender, System.EventArgs e)
		{
			// this is where to set the constraint if there's one force the columns to have the constraint col value
			this.Text = "Correlation and Regression Dimensions";
			this.tbColumns.ReadOnly = true;
			this.tbColumns.TabStop = false;
			this.tbColumns.Text = "2";	// could be applied as a constraint
			this.tbRows.Size = new Size(32, 23);
			// Caps the dimensions checked by the base dimensions form: 2 columns, and up to 200
			// rows.
			this.byColumnsMaximum = 2;
			this.byRowMaximum = 200;
			// Three digits are enough for values up to 200, the row maximum set above.
			this.tbRows.MaxLength = 3;	// 200 is the maximum number of rows
			tbRows.Focus();
		}
	}
}
