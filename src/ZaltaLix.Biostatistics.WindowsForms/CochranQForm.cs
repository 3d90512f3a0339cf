using ZaltaLix.Biostatistics;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms 
{
	/// <summary>
	/// Summay description for CochranQForm
	/// </summary>
	public class CochranQForm : SpreadsheetForm 
	{
		/// <summary>
		/// The text box type is kept by the base class and read back as TextBoxType when the first
		/// cell is created on load.
		/// </summary>
		public CochranQForm(Type textBoxType) : base(textBoxType)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Load designer-placed components.
		/// </summary>
		private void InitializeComponent() {
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			ClientSize = new System.Drawing.Size(431, 373);
			Name = "CochranQForm";
			this.Text = "Cochran\x2019s Q Test";
			Load += new System.EventHandler(this.CochranQForm_Load);
			ResumeLayout(false);
		}

		private void CochranQForm_Load(object sender, System.EventArgs e) 
		{
			// Allow twenty columns of data, and two hundred entries in each column.
			this.ColumnCount = 20;
			this.RowCount = 200;

			// Layout is suspended so that adding twenty headings and two hundred row labels does
			// not re-lay out the form after each control. The panels are resumed below, and
			// tableLayoutPanel last of all.
			tableLayoutPanel.SuspendLayout();
			pnlTextBoxes.SuspendLayout();
			pnlColumnHeadings.SuspendLayout();
			pnlRowNumbers.SuspendLayout();
			this.SuspendLayout();

			// Size the form.
			this.Location = new System.Drawing.Point(0, 0);
			// The heading strip is one text box wide per column, so 20 columns give 20 ×
			// NumericTextBoxSize.Width.
			pnlColumnHeadings.Size = new System.Drawing.Size(NumericTextBox.NumericTextBoxSize.Width * this.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
			pnlRowNumbers.Size = new System.Drawing.Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * this.RowCount);

			// Add controls to the form.
			for (int i = 0; i < this.ColumnCount; ++i)
			{
				pnlColumnHeadings.Controls.Add(new ColumnLabel("Group " + (i + 1).ToString(), i * NumericTextBox.NumericTextBoxSize.Width, 0));
			}
			for (int i = 0; i < this.RowCount; ++i)
			{
				pnlRowNumbers.Controls.Add(new RowLabel((i + 1).ToString(), 0, i * NumericTextBox.NumericTextBoxSize.Height));
			}
			// The array is indexed [column, row]. Only cell [0,0] is created here, so every other
			// entry starts as null.
			arrayNumericTextBoxes = new NumericTextBox[this.ColumnCount, this.RowCount];

			AddTextBox(0, 0, this.TextBoxType);
			pnlColumnHeadings.ResumeLayout(true);
			pnlRowNumbers.ResumeLayout(true);
			pnlTextBoxes.ResumeLayout(true);
			this.ResumeLayout(true);
			// Focus has to be set after controls are added, sized, etc.  Otherwise you'll get an exception.
			arrayNumericTextBoxes[0, 0].Focus();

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

			// tableLayoutPanel was suspended first, so it is resumed only after the final size has
			// been set.
			tableLayoutPanel.ResumeLayout(true);
			// The Click handler is attached on each Load rather than in InitializeComponent.
			this.btnCalculate.Click += new System.EventHandler(btnCalculate_Click);
		}//CochranQForm_Load

		/// <summary>
		/// Create a collection of groups from which the Report can be generated.
		/// </summary>
		private void btnCalculate_Click(object sender, System.EventArgs e)
		{
			CochranQGroupsCollection cgcTemp = new CochranQGroupsCollection();
			for (int i = 0; i < this.ColumnCount; ++i)
			{
				// Only cells that exist and hold a decimal are collected. Blank or non-numeric
				// cells below a column's last value are dropped; one above a value stops the
				// calculation, since the columns pair by row.
				List<NumericTextBox> tempList = new List<NumericTextBox>();
				for (int j = 0; j < this.RowCount; ++j)
				{
					// ProcessData() already checks for null and if there is
					// anything in a textbox besides a numeric, and rejects
					// non-numeric data, but this logic is sound on its own.
					if (arrayNumericTextBoxes[i,j] != null 
						&& DecMath.IsDecimal(arrayNumericTextBoxes[i,j].Text))
					{
						if (this.BlankCellAbove(i, j, tempList.Count))
							return;
						tempList.Add(arrayNumericTextBoxes[i,j]);
					}
				}//end for j
				this.dGroupValidator = new GroupValidatorDelegateClass(mGroupValidator);
				// The group number is the 1-based column number, and i is passed as the 0-based
				// column index.
				Group gTemp = new Group((short)(i + 1), tempList.ToArray(), this.dGroupValidator, i);
				// Do not attempt to calculate columns in which no valid data has been entered.
				if (gTemp.GroupStatus() == Status.VALID_DATA_AND_CALCULATED)
				{
					// If Add throws, the calculation stops and no report is opened.
					try { cgcTemp.Add(gTemp); }
					catch (Exception ex) 
					{
						MessageBox.Show(ex.Source + ": " + ex.Message, "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
			}//end for

			// Empty columns were skipped above, so any two filled columns anywhere in the grid are
			// enough.
			if (cgcTemp.k() > 1)
			{
				CochranQReport cqReport = new CochranQReport(cgcTemp);
				cqReport.Show();
			}
			else
			{
				MessageBox.Show("Spreadsheet contains fewer than two columns of data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//btnCalculate_Click

		/// <summary>
		/// Return a ColumnData object with the status of the input.
		/// </summary>
		public ColumnData mGroupValidator(System.Windows.Forms.TextBox[] arrayTextBoxes, int iColumn)
		{
			// Initialize a new ColumnData.
			ColumnData cdTemp = new ColumnData();
			// Initialize the column's PriorStatus to Valid_And_Calculated, regardless of whether there 
			// is any data in the textboxes.
			cdTemp.SetColumnState(Status.VALID_DATA_AND_CALCULATED);
			// No valid data?
			if (arrayTextBoxes.Length == 0)
			{
				// A zero-length array means every cell in the column was blank or rejected by the
				// caller. The column is then marked EMPTY and left out of the collection.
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
	}//CochranQForm
}//namespace
