/*
 * A Spearman rank order sheet that reuses the correlation sheet's grid and validator but reports
 * rank correlation. Calculate gathers each column's numeric cells into a Group. It stops on a
 * blank cell above a value, on a group the validator rejects, or on columns of unequal length. If
 * all columns pass, it shows a SpearmanReport for the collection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// Spearman rank order sheet: the correlation sheet's X and Y columns, ranked.
	/// </summary>
	internal class SpearmanForm : CorrelationRegressionForm
	{
		public SpearmanForm(SpreadsheetDimensions sd) : base(sd)
		{
		}

		protected override void CreateSpreadSheet()
		{
			// The base builds the grid first, and only the window title is replaced afterwards.
			base.CreateSpreadSheet();
			this.Text = "Spearman Rank Order Correlation";
		}

		protected override void calculate_Click(object sender, EventArgs e)
		{
			SpearmanRankSumGroupsCollection collection = new SpearmanRankSumGroupsCollection();
			// The correlation sheet's validator judges each column, so Spearman accepts the same
			// columns that sheet does.
			this.dGroupValidator = new GroupValidatorDelegateClass(this.mCorrelationRegressionGroupValidator);
			for (int i = 0; i < base.ColumnCount; i++)
			{
				List<NumericTextBox> list = new List<NumericTextBox>();
				for (int j = 0; j < base.RowCount; j++)
					if (DecMath.IsDecimal(this.arrayNumericTextBoxes[i, j].Text))
					{
						// list.Count values lie above row j. If that count is not j, some cell
						// above is blank. For example, values in rows 0 and 2 reach row 2 with
						// count 1, so the method reports a blank in row 2 and the calculation
						// stops.
						if (this.BlankCellAbove(i, j, list.Count))
							return;
						list.Add(this.arrayNumericTextBoxes[i, j]);
					}
				// The validator shows its own message for a column of fewer than 3 values.
				Group group = new Group((short)(i + 1), list.ToArray(), this.dGroupValidator, i);
				// If the validator rejects the group, nothing is reported beyond the validator's
				// own message.
				if (group.GroupStatus() != Status.GROUP_VALID)
					return;
				try
				{
					// The collection throws when the new group's size differs from the groups
					// already added, and that exception becomes the message below.
					collection.Add(group);
				}
				catch (Exception)
				{
					MessageBox.Show("Groups in a Spearman rank order correlation must have an equal number of elements.", "SpreadsheetForm Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
			}
			using (SpearmanReport report = new SpearmanReport(collection))
				report.ShowDialog();
		}
	}

	internal class SpearmanReport : DescriptiveStatisticsReport
	{
		private SpearmanRankSumGroupsCollection SRSGC;

		/// <summary>
		/// The base also receives the collection as groupsList, but the override below does not use
		/// it.
		/// </summary>
		public SpearmanReport(SpearmanRankSumGroupsCollection srsgc) : base(srsgc)
		{
			this.Text = "Spearman Rank Order Correlation Report";
			SRSGC = srsgc;
		}

		protected override void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,45}\n\n", "Spearman Rank Order Correlation Report");
			textBox.Text += String.Format("{0,25}{1,7:N0}\n", "N:  ", SRSGC.N());
			textBox.Text += String.Format("{0,25}{1,12:N5}\n", "rs:  ", SRSGC.Rs());
			// For fewer than 5 pairs p() has no answer but its message.
			string p;
			try
			{
				// p() is used as text here, so whatever it returns is printed as it stands, with
				// no numeric format.
				p = SRSGC.p();
			}
			catch (Exception exception)
			{
				p = exception.Message;
			}
			textBox.Text += String.Format("{0,25}{1}\n", "p:  ", p);
		}
	}
}
