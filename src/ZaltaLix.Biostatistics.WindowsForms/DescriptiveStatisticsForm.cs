using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// The Descriptive Statistics sheet, and the base of the sheets that keep its names: twenty
	/// numbered columns of two hundred rows, cell [0, 0] made on Load, and Save.
	/// </summary>
	public class DescriptiveStatisticsForm : SpreadsheetForm
	{
		protected SaveFileDialog saveFileDialog;

		public DescriptiveStatisticsForm() : base(typeof(RealTextBox))
		{
			Text = "Descriptive Statistics";
			saveFileDialog = new SaveFileDialog();
			Button btnSave = new Button();
			btnSave.Text = "Save";
			btnSave.Click += new EventHandler(saveFile_Click);
			btnCalculate.Parent.Controls.Add(btnSave);
			arrayNumericTextBoxes = new RealTextBox[ColumnCount, RowCount];
		}

		/// <summary>
		/// Builds the headings, the row numbers and cell [0, 0] on Load, after a subclass's
		/// autoscaling, so that they keep the sizes of the cells made later.
		/// </summary>
		protected override void Spreadsheet_Load(object sender, EventArgs e)
		{
			pnlColumnHeadings.Size = new Size(NumericTextBox.NumericTextBoxSize.Width * ColumnCount, ColumnLabel.ColumnLabelSize.Height);
			for (int i = 0; i < ColumnCount; i++)
				pnlColumnHeadings.Controls.Add(new ColumnLabel((i + 1).ToString(), i * NumericTextBox.NumericTextBoxSize.Width, 0));
			pnlRowNumbers.Size = new Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * RowCount);
			for (int i = 0; i < RowCount; i++)
				pnlRowNumbers.Controls.Add(new RowLabel((i + 1).ToString(), 0, i * NumericTextBox.NumericTextBoxSize.Height));
			AddRealTextBox(0, 0);
		}

		protected Panel ColumnHeadingsPanel
		{
			get { return pnlColumnHeadings; }
		}

		/// <summary>
		/// The cells seen as decimal cells; a sheet of whole numbers sets positiveIntegerTextBoxArray
		/// instead. Both name the one array of cells.
		/// </summary>
		protected RealTextBox[,] realTextBoxArray
		{
			get { return (RealTextBox[,])arrayNumericTextBoxes; }
		}

		protected PositiveIntegerTextBox[,] positiveIntegerTextBoxArray
		{
			get { return (PositiveIntegerTextBox[,])arrayNumericTextBoxes; }
			set { arrayNumericTextBoxes = value; }
		}

		protected RealTextBox AddRealTextBox(int column, int row)
		{
			return (RealTextBox)AddTextBox(column, row, typeof(RealTextBox));
		}

		protected PositiveIntegerTextBox AddPositiveIntegerTextBox(int column, int row, KeyDownHandlerDelegate keyDownHandler)
		{
			return (PositiveIntegerTextBox)AddTextBox(column, row, typeof(PositiveIntegerTextBox), keyDownHandler);
		}

		protected override void calculate_Click(object sender, EventArgs e)
		{
			GroupsCollection groups = ColumnGroups();
			if (groups != null)
				using (DescriptiveStatisticsReport report = new DescriptiveStatisticsReport(groups))
					report.ShowDialog();
		}

		/// <summary>
		/// One Group per column that holds numbers; empty columns are skipped. A column of one
		/// value, or a sheet with no values, gets a message and null.
		/// </summary>
		protected GroupsCollection ColumnGroups()
		{
			GroupsCollection groups = new GroupsCollection();
			dGroupValidator = new GroupValidatorDelegateClass(delegate(TextBox[] textBoxes, int iColumn)
				{ return new ColumnData(true, Status.GROUP_VALID); });
			for (int column = 0; column < ColumnCount; column++)
			{
				List<RealTextBox> textBoxes = new List<RealTextBox>();
				for (int row = 0; row < RowCount; row++)
					if (realTextBoxArray[column, row] != null && DecMath.IsDecimal(realTextBoxArray[column, row].Text))
						textBoxes.Add(realTextBoxArray[column, row]);
				if (textBoxes.Count == 0)
					continue;
				if (textBoxes.Count == 1)
				{
					MessageBox.Show("Group " + (column + 1) + " contains fewer than 2 elements.",
						"Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
				groups.Add(new Group((short)(column + 1), textBoxes.ToArray(), dGroupValidator, column));
			}
			if (groups.k() == 0)
			{
				MessageBox.Show("SpreadsheetForm contains no data.", "SpreadsheetForm Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			return groups;
		}

		/// <summary>
		/// Writes the cells to a comma-separated file, one line a row, up to the last filled column
		/// and row; missing cells are empty fields.
		/// </summary>
		protected virtual void saveFile_Click(object sender, EventArgs e)
		{
			saveFileDialog.Filter = "comma delimited files|*.csv";
			saveFileDialog.DefaultExt = "csv";
			saveFileDialog.AddExtension = true;
			if (saveFileDialog.ShowDialog() == DialogResult.Cancel || saveFileDialog.FileName == "")
				return;
			int columns = 0, rows = 0;
			for (int i = 0; i < ColumnCount; i++)
				for (int j = 0; j < RowCount; j++)
					if (arrayNumericTextBoxes[i, j] != null && arrayNumericTextBoxes[i, j].Text != "")
					{
						columns = Math.Max(columns, i + 1);
						rows = Math.Max(rows, j + 1);
					}
			using (StreamWriter writer = new StreamWriter(saveFileDialog.OpenFile()))
			{
				for (int j = 0; j < rows; j++)
				{
					string[] fields = new string[columns];
					for (int i = 0; i < columns; i++)
						fields[i] = arrayNumericTextBoxes[i, j] == null ? "" : arrayNumericTextBoxes[i, j].Text;
					writer.WriteLine(string.Join(",", fields));
				}
			}
		}
	}
}
