/*
 * Collects two columns of values, Before and After, and opens a Wilcoxon rank-sum report on them.
 * Loading fixes the grid at 2 columns by 200 rows, lays out heading and row-number labels and
 * creates only the first cell. The calculate click walks each column top to bottom, builds a Group
 * that is checked through mGroupValidator, and adds valid groups to a WilcoxonGroupsCollection.
 * ColumnLabel and RowLabel take their sizes from NumericTextBox.NumericTextBoxSize, so headings
 * sit over cell columns and row numbers beside cell rows. An empty column, a blank gap or a failed
 * add ends the click before any report opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	internal class WilcoxonForm : SpreadsheetForm
	{
		public WilcoxonForm()
		{
			InitializeComponent();
		}

		public WilcoxonForm(Type textBoxType) : base(textBoxType)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(344, 299);
			this.Name = "WilcoxonForm";
			this.ResumeLayout(false);

			this.Text = "Wilcoxon Rank-Sum Test";
			this.Load += new System.EventHandler(this.WilcoxonForm_Load);
		}

		private void WilcoxonForm_Load(object sender, System.EventArgs e)
		{
			// The counts must be set first, because the panel sizes, the row labels and the cell
			// array below all read them.
			this.ColumnCount = 2;
			this.RowCount = 200;

			this.pnlColumnHeadings.SuspendLayout();
			this.pnlRowNumbers.SuspendLayout();
			this.pnlTextBoxes.SuspendLayout();

			// The heading strip is two cell widths wide, and "After" starts one cell width to the
			// right of "Before".
			this.pnlColumnHeadings.Size = new System.Drawing.Size(NumericTextBox.NumericTextBoxSize.Width * this.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
			this.pnlColumnHeadings.Controls.Add(new ColumnLabel("Before", 0, 0));
			this.pnlColumnHeadings.Controls.Add(new ColumnLabel("After", NumericTextBox.NumericTextBoxSize.Width * 1, 0));

			this.pnlRowNumbers.Size = new System.Drawing.Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * this.RowCount);
			for (int x = 0; x < this.RowCount; x++)
			{
				// Labels are one-based while x is zero-based; row x sits at x times the cell
				// height, so label "1" is at y 0.
				this.pnlRowNumbers.Controls.Add(new RowLabel((x + 1).ToString(), 0, x * NumericTextBox.NumericTextBoxSize.Height));
			}

			Size StartingSize = this.Size;
			// Only the width changes: row-label width plus two column widths plus an 80-pixel
			// margin, for example 37 + 2 × cell width + 80.
			this.Size = new System.Drawing.Size(RowLabel.RowLabelSize.Width + this.ColumnCount * ColumnLabel.ColumnLabelSize.Width + 80, StartingSize.Height);

			// Only cell [0,0] is created here, so every other entry stays null until it is added,
			// which is why the loops check for null.
			this.arrayNumericTextBoxes = new NumericTextBox[this.ColumnCount, this.RowCount];
			this.pnlTextBoxes.Controls.Add(this.AddTextBox(0, 0, typeof(RealTextBox)));

			this.pnlColumnHeadings.ResumeLayout(true);
			this.pnlRowNumbers.ResumeLayout(true);
			this.pnlTextBoxes.ResumeLayout(true);

			this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
		}

		private void btnCalculate_Click(object sender, System.EventArgs e)
		{
			WilcoxonGroupsCollection myGroups = new WilcoxonGroupsCollection();
			for (int iColumnNumber = 0; iColumnNumber < this.ColumnCount; iColumnNumber++)
			{
				List<NumericTextBox> TextBoxes = new List<NumericTextBox>();
				for (int iRowNumber = 0; iRowNumber < this.RowCount; iRowNumber++)
				{
					// Blank or non-decimal cells below a column's last value are skipped; one above a
					// value stops the calculation, since the columns pair by row.
					if ((this.arrayNumericTextBoxes[iColumnNumber, iRowNumber] != null) && (DecMath.IsDecimal(this.arrayNumericTextBoxes[iColumnNumber, iRowNumber].Text)))
					{
						if (this.BlankCellAbove(iColumnNumber, iRowNumber, TextBoxes.Count))
							return;
						TextBoxes.Add(this.arrayNumericTextBoxes[iColumnNumber, iRowNumber]);
					}
				}
				// The delegate is rebuilt for each column and kept on the form; Group uses it to
				// classify the collected boxes.
				this.dGroupValidator = new GroupValidatorDelegateClass(this.mGroupValidator);
				// Column 0 becomes group number 1; the zero-based column index is passed as well.
				Group myGroup = new Group((short)(iColumnNumber + 1), TextBoxes.ToArray(), this.dGroupValidator, iColumnNumber);
				if (myGroup.GroupStatus() == Status.Valid)
				{
					try
					{
						// Any exception from Add is reported as columns of unequal length.
						myGroups.Add(myGroup);
					}
					catch (Exception)
					{
						MessageBox.Show("Each column must have an equal number of elements.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				// A status other than Valid or Empty is neither added nor reported, and the loop
				// moves on to the next column.
				if (myGroup.GroupStatus() == Status.Empty)
				{
					MessageBox.Show("Group " + (iColumnNumber + 1).ToString() + " contains no data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}

			WilcoxonReport ftd = new WilcoxonReport(myGroups);
			ftd.Show();
		}

		/// <summary>
		/// Only emptiness is checked: zero boxes gives Empty and not valid, while any other count
		/// is Valid whatever the values are.
		/// </summary>
		public ColumnData mGroupValidator(TextBox[] arrayTextBoxes, int iColumn)
		{
			ColumnData oColumnData = new ColumnData();
			oColumnData.SetColumnState(Status.Valid);
			if (arrayTextBoxes.Length == 0)
			{
				oColumnData.SetColumnState(Status.Empty);
				oColumnData.SetIsValid(false);
				return oColumnData;
			}
			else
			{
				oColumnData.SetIsValid(true);
				return oColumnData;
			}
		}

		/// <summary>
		/// Clear the spreadsheet by loading empty string "" into all textboxes.
		/// </summary>
		protected override void new_Click(object sender, System.EventArgs e)
		{
			for (int iColumnNumber = 0; iColumnNumber < this.ColumnCount; iColumnNumber++)
			{
				for (int iRowNumber = 0; iRowNumber < this.RowCount; iRowNumber++)
				{
					// Cells that were never created are left null and skipped.
					if ((this.arrayNumericTextBoxes != null) && (this.arrayNumericTextBoxes[iColumnNumber, iRowNumber] != null))
					{
						this.arrayNumericTextBoxes[iColumnNumber, iRowNumber].Text = "";
					}
				}
			}

			// Set cursor focus back to the first cell
			this.arrayNumericTextBoxes[0, 0].Focus();
		}
	}

	internal class ColumnLabel : Label
	{
		public ColumnLabel(string sHeading, int iX, int iY)
		{
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Width = NumericTextBox.NumericTextBoxSize.Width;
			this.Height = 18;
			this.TextAlign = ContentAlignment.MiddleCenter;
			this.Text = sHeading;
			this.Font = fntLabel;
			this.Location = new Point(iX, iY);
		}

		/// <summary>
		/// One font is shared by all column labels, created once for the class.
		/// </summary>
		private static Font fntLabel = new Font("Verdana", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

		/// <summary>
		/// The height of 18 matches the height set in the constructor, so the panel sizing agrees
		/// with the labels.
		/// </summary>
		public static Size ColumnLabelSize = new Size(NumericTextBox.NumericTextBoxSize.Width, 18);
	}

	internal class RowLabel : Label
	{
		public RowLabel(string sRowNumber, int iX, int iY)
		{
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Size = new Size(37, NumericTextBox.NumericTextBoxSize.Height);
			this.TextAlign = ContentAlignment.MiddleCenter;
			this.Text = sRowNumber;
			this.Font = fntLabel;
			this.Location = new Point(iX, iY);
		}

		private static Font fntLabel = new Font("Verdana", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

		/// <summary>
		/// The width of 37 matches the size set in the constructor and is the row-label width used
		/// in the form's width.
		/// </summary>
		public static Size RowLabelSize = new Size(37, NumericTextBox.NumericTextBoxSize.Height);
	}
}
