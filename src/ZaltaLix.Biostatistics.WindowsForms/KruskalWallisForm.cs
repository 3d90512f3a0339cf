using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms 
{
	/// <summary>
	/// Summary description for KruskalWallisForm
	/// </summary>
	public class KruskalWallisForm : SpreadsheetForm 
	{
		#region Constructors

		public KruskalWallisForm() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The text box type is kept by the base class and used for the first cell created on load.
		/// </summary>
		public KruskalWallisForm(Type typeTextBox) : base(typeTextBox)
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Load designer-placed components.
		/// </summary>
		private void InitializeComponent() {
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			ClientSize = new System.Drawing.Size(505, 396);
			Name = "KruskalWallisForm";
			this.Text = "Kruskal-Wallis Test";
			Load += new System.EventHandler(this.KruskalWallisForm_Load);
			ResumeLayout(false);
		}

		#region Events

		// OnLoad
		private void KruskalWallisForm_Load(Object sender, EventArgs e) 
		{
			// Allow twenty columns of data, and two hundred entries in each column.
			this.ColumnCount = 20;
			this.RowCount = 200;

			// Suspended so that the many labels are added without a re-layout after each one.
			// tableLayoutPanel is resumed only after the form size is set.
			tableLayoutPanel.SuspendLayout();
			pnlTextBoxes.SuspendLayout();
			pnlColumnHeadings.SuspendLayout();
			pnlRowNumbers.SuspendLayout();
			this.SuspendLayout();

			// Size the form and spreadsheet.
			this.Location = new System.Drawing.Point(0, 0);
			pnlColumnHeadings.Size = new System.Drawing.Size(NumericTextBox.NumericTextBoxSize.Width * this.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
			pnlRowNumbers.Size = new System.Drawing.Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * this.RowCount);
		
			// Add controls to the form.
			for (int i = 0; i < this.ColumnCount; ++i) 
			{
				pnlColumnHeadings.Controls.Add(new ColumnLabel("Group " + (i+1).ToString(), i * NumericTextBox.NumericTextBoxSize.Width, 0));
			}
			for (int i = 0; i < this.RowCount; ++i) 
			{
				pnlRowNumbers.Controls.Add(new RowLabel((i+1).ToString(), 0, i * NumericTextBox.NumericTextBoxSize.Height));
			}
			// The array is indexed [column, row]. Only [0,0] is created here, and the other
			// entries stay null until they are filled elsewhere.
			arrayNumericTextBoxes = new NumericTextBox[this.ColumnCount,this.RowCount];
			
			AddTextBox(0, 0, this.TextBoxType);
			pnlColumnHeadings.ResumeLayout(true);
			pnlRowNumbers.ResumeLayout(true);
			pnlTextBoxes.ResumeLayout(true);
			this.ResumeLayout(true);

			// Focus has to be set after controls are added, sized, etc.  Otherwise you'll get an exception.
			arrayNumericTextBoxes[0,0].Focus();

			// Set form size.
			int tempWidth = this.Parent.ClientSize.Width;
			int tempHeight = this.Parent.ClientSize.Height;
			if ((RowLabel.RowLabelSize.Width + (this.ColumnCount * ColumnLabel.ColumnLabelSize.Width) + 27) < tempWidth) 
			{
				tempWidth = RowLabel.RowLabelSize.Width + (this.ColumnCount * ColumnLabel.ColumnLabelSize.Width) + 27;
			}
			if ((ColumnLabel.ColumnLabelSize.Height + (this.RowCount * RowLabel.RowLabelSize.Height) + 73) < tempHeight) 
			{
				tempHeight = ColumnLabel.ColumnLabelSize.Height + (this.RowCount * RowLabel.RowLabelSize.Height) + 73;
			}
			this.Size = new System.Drawing.Size(tempWidth, tempHeight);

			tableLayoutPanel.ResumeLayout(true);
			this.btnCalculate.Click += new EventHandler(btnCalculate_Click);
		}//OnLoad

		/// <summary>
		/// Event handler on Calculate! button.
		/// </summary>
		private void btnCalculate_Click(object sender, EventArgs e)
		{
			// Calculate.
			KruskalWallisGroupsCollection kwcTemp = new KruskalWallisGroupsCollection();
			for (int i = 0; i < this.ColumnCount; ++i) 
			{
				// Only cells that exist and hold a decimal are kept, so each group is packed
				// together without the blank rows.
				List<NumericTextBox> tempList = new List<NumericTextBox>();
				for (int j = 0; j < this.RowCount; ++j)
				{
					// ProcessData() already checks for null and if there is
					// anything in a textbox besides a numeric, and rejects
					// non-numeric data, but this logic is sound on its own.
					if (arrayNumericTextBoxes[i,j] != null 
						&& DecMath.IsDecimal(arrayNumericTextBoxes[i,j].Text))
					{
						tempList.Add(arrayNumericTextBoxes[i,j]);
					}
				}//end for j
				this.dGroupValidator = new GroupValidatorDelegateClass(mGroupValidator);
				// The group number is the 1-based column number, and i is the 0-based column
				// index.
				Group gTemp = new Group((short)(i + 1), tempList.ToArray(), this.dGroupValidator, i);
				// Do not attempt to calculate columns in which no valid data has been entered.
				if (gTemp.GroupStatus() == Status.VALID_DATA_AND_CALCULATED) 
				{ 
					// If Add fails, the message names the 1-based column and no report is opened.
					try { kwcTemp.Add(gTemp); }
					catch (Exception)
					{
						MessageBox.Show("Group " + (i + 1).ToString() + " contains no data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
			}//end for i
			// Empty columns were skipped, so at least two filled columns anywhere in the grid are
			// needed.
			if (kwcTemp.k() > 1)
			{
				KruskalWallisReport kwReport = new KruskalWallisReport(kwcTemp);
				kwReport.Show();
			}
			else
			{
				MessageBox.Show("Spreadsheet contains fewer than two columns of data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//btnCalculate_Click

		/// <summary>
		/// Return a ColumnData object with the status of the input.
		/// </summary>
		public ColumnData mGroupValidator(TextBox[] arrayTextBoxes, int iColumn)
		{
			// Initialize a new ColumnData.
			ColumnData cdTemp = new ColumnData();
			// Initialize the column's PriorStatus to Valid_And_Calculated, regardless of whether there 
			// is any data in the textboxes.
			cdTemp.SetColumnState(Status.VALID_DATA_AND_CALCULATED);
			// No valid data?
			if (arrayTextBoxes.Length == 0) 
			{
				// A zero-length array marks the column EMPTY, so it is left out of the collection.
				cdTemp.SetColumnState(Status.EMPTY);
				cdTemp.SetIsValid(false);
				return cdTemp;
			}
			// Valid data?
			cdTemp.SetIsValid(true);
			// The values are not re-checked here, because the caller passes in only cells that
			// parsed as decimals.
			return cdTemp;
		}//mGroupValidator

		// New!
		protected override void new_Click(Object sender, EventArgs e)
		{
			// Clearing empties the text of existing cells but keeps the cells themselves. Entries
			// that are null are skipped.
			for (int i = 0; i < this.ColumnCount; ++i) 
			{
				for (int j = 0; j < this.RowCount; ++j) 
				{
					if (arrayNumericTextBoxes != null && arrayNumericTextBoxes[i,j] != null) 
					{ 
						arrayNumericTextBoxes[i,j].Text = ""; 
					}
				}//inner for
			}//outer for
			// Return the focus back to the first text box.
			arrayNumericTextBoxes[0,0].Focus();
		}//new_Click
		#endregion	
	}//KruskalWallisForm
}//namespace
