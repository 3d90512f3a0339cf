using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms 
{
	/// <summary>
	/// Summary description for SpearmanDimensionsForm.
	/// </summary>
	internal class SpearmanDimensionsForm : ChiSquaredDimensionsForm
	{
		#region Constructors
		
		/// <summary>
		/// This constructor does not call InitializeComponent, so the settings for a fixed
		/// two-column layout are not applied on this path.
		/// </summary>
		public SpearmanDimensionsForm() : base()
		{
		}

		public SpearmanDimensionsForm(SpreadsheetDimensions sd)
			: base(sd)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// tbRows
			// 
			this.tbRows.MaxLength = 3;
			this.tbRows.Size = new System.Drawing.Size(32, 23);
			this.tbRows.TabIndex = 0;
			// 
			// tbColumns
			// 
			this.tbColumns.ReadOnly = true;
			this.tbColumns.TabIndex = 99;
			this.tbColumns.Text = "2";
			// 
			// SpearmanDimensionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
			this.ClientSize = new System.Drawing.Size(345, 196);
			this.Name = "SpearmanDimensionsForm";
			this.Text = "Spearman Rank Order Dimensions";
			this.Load += new System.EventHandler(this.SpearmanDimensionsForm_Load);
			this.ResumeLayout(false);

		}

		#region Events

		// OnLoad
		private void SpearmanDimensionsForm_Load(Object sender, EventArgs e) 
		{
			// Spearman sheets always have exactly two columns, with up to 200 rows.
			this.byColumnsMaximum = 2;
			this.byRowMaximum = 200;
			// Only three characters in a number.
			this.tbRows.MaxLength = 3;
			this.tbRows.Focus();
		}
		#endregion

	}//SpearmanDimensionsForm
}//namespace
