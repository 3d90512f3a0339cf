using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms 
{
	/// <summary>
	/// Summary description for MannWhitneyForm.
	/// </summary>
	public class MannWhitneyForm : SpreadsheetForm
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
			this.SuspendLayout();
			// 
			// components
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(542, 465);
			this.Name = "MannWhitneyForm";
			this.Text = "Mann-Whitney Test";
			this.Load += new System.EventHandler(this.MannWhitneyForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Constructor for Mann-Whitney Test.
		/// </summary>
		public MannWhitneyForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The parameterless constructor builds the form with the base class defaults. This one
		/// passes a text box type to the base.
		/// </summary>
		public MannWhitneyForm(Type typeTextBox) : base(typeTextBox)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Methods

		/// <summary>
		/// Load/Initialize Mann-Whitney Test Data Entry Form.
		/// </summary>
		private void MannWhitneyForm_Load(object sender, System.EventArgs e) 
		{
			// This is a calculation that requires two data columns.
			this.ColumnCount = 2;
			// Allow 200 data points per column.
			this.RowCount = 200;

			// Suspended so that the two hundred row labels are added without a re-layout after
			// each one.
			pnlColumnHeadings.SuspendLayout();
			pnlRowNumbers.SuspendLayout();
			pnlTextBoxes.SuspendLayout();

			// Size the form and spreadsheet.
			pnlColumnHeadings.Size = new System.Drawing.Size(NumericTextBox.NumericTextBoxSize.Width * this.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
			// Add controls to the form.
			for (int i = 0; i < this.ColumnCount; ++i) 
			{
				pnlColumnHeadings.Controls.Add(new ColumnLabel("Group " + (i + 1).ToString(), i * NumericTextBox.NumericTextBoxSize.Width, 0));
			}
			pnlRowNumbers.Size = new System.Drawing.Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * this.RowCount);
			for (int i = 0; i < this.RowCount; ++i) 
			{
				pnlRowNumbers.Controls.Add(new RowLabel("" + (i+1), 0, i * NumericTextBox.NumericTextBoxSize.Height));
			}

			// Sets the width of the form to accomodate exactly two data columns.
			Size clientSize = this.Size;
			// Only the width is changed: row label width plus two columns plus a 37 margin. The
			// height set by the designer is kept.
			this.Size = new Size(RowLabel.RowLabelSize.Width + (this.ColumnCount * ColumnLabel.ColumnLabelSize.Width) + 37, clientSize.Height);

			// Create an array of NumericTextBoxes.
			arrayNumericTextBoxes = new NumericTextBox[this.ColumnCount, this.RowCount];
			// Add textboxes for entering data.
			pnlTextBoxes.Controls.Add(AddTextBox(0, 0, typeof(RealTextBox)));

			pnlColumnHeadings.ResumeLayout(true);
			pnlRowNumbers.ResumeLayout(true);
			pnlTextBoxes.ResumeLayout(true);

			this.btnCalculate.Click += new EventHandler(btnCalculate_Click);
		}//MannWhitneyForm

		private void btnCalculate_Click(object sender, EventArgs e)
		{
			// Calculate.
			MannWhitneyGroupsCollection mwcTemp = new MannWhitneyGroupsCollection();
			for (int i = 0; i < this.ColumnCount; ++i) 
			{
				// Blank and non-numeric cells are left out, so the values in each group are packed
				// together without gaps.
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
				this.dGroupValidator = new GroupValidatorDelegateClass(this.mGroupValidator);
				// The group number is the 1-based column number, and i is the 0-based column
				// index.
				Group gTemp = new Group((short)(i + 1), tempList.ToArray(), this.dGroupValidator, i);
				// Do not attempt to calculate columns in which no valid data has been entered.
				if (gTemp.GroupStatus() == Status.VALID_DATA_AND_CALCULATED) 
				{ 
					// Only two columns exist, so each one must hold data.
					mwcTemp.Add(gTemp); 
				}
				else
				{
					// Unlike the multi-group forms, a single empty column stops the whole
					// calculation.
					MessageBox.Show("Mann-Whitney Test requires two groups of data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}

			// k() is called only as a check. If it throws, the collection is treated as holding no
			// data and no report is opened.
			try { mwcTemp.k(); }
			catch (Exception) 
			{ 
				MessageBox.Show("Spreadsheet contains no data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return; 
			}
			MannWhitneyReport mwReport = new MannWhitneyReport(mwcTemp);
			mwReport.Show();
		}//btnCalculate_Click

		/// <summary>
		/// Return a ColumnData object with the status of the input.
		/// </summary>
		/// <param name="arrayTextBoxes">the textboxes of the current group</param>
		public ColumnData mGroupValidator(TextBox[] arrayTextBoxes, int iColumn) 
		{
			// Initialize a ColumnData.
			ColumnData cdTemp = new ColumnData();
			// Initialize the column's PriorStatus to Valid_And_Calculated, regardless of whether there 
			// is any data in the textboxes.
			cdTemp.SetColumnState(Status.VALID_DATA_AND_CALCULATED);
			// No data?
			if (arrayTextBoxes.Length == 0) 
			{
				// A zero-length array means the caller found no decimal values in this column.
				cdTemp.SetColumnState(Status.EMPTY);
				cdTemp.SetIsValid(false);
				return cdTemp;
			}
			// Valid data?
			cdTemp.SetIsValid(true);
			// Any non-empty array counts as valid, since the caller has already filtered the
			// cells.
			return cdTemp;
		}//mGroupValidator

		#endregion
	}//class
}//namespace
