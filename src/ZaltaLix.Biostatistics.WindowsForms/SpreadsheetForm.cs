using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// The data-entry sheet: cells indexed [column, row] under the column headings and beside the
	/// row numbers, with New, Open and Calculate below. A sheet creates the cells it starts with;
	/// Enter, Down and the arrow keys create and focus the next cell.
	/// </summary>
	public class SpreadsheetForm : Form
	{
		protected Type TextBoxType;
		protected int ColumnCount = 20;
		protected int RowCount = 200;

		protected TableLayoutPanel tableLayoutPanel;
		protected Panel pnlColumnHeadings;
		protected Panel pnlRowNumbers;
		protected Panel pnlTextBoxes;
		protected NumericTextBox[,] arrayNumericTextBoxes;
		protected GroupValidatorDelegateClass dGroupValidator;
		protected Button btnCalculate;
		protected OpenFileDialog openFileDialog;

		public SpreadsheetForm() : this(typeof(RealTextBox))
		{
		}

		public SpreadsheetForm(Type textBoxType)
		{
			TextBoxType = textBoxType;
			SuspendLayout();
			// Headings, row numbers and cells scroll together in one panel.
			pnlColumnHeadings = new Panel();
			pnlColumnHeadings.Location = new Point(RowLabel.RowLabelSize.Width, 0);
			pnlRowNumbers = new Panel();
			pnlRowNumbers.Location = new Point(0, ColumnLabel.ColumnLabelSize.Height);
			pnlTextBoxes = new Panel();
			pnlTextBoxes.Location = new Point(RowLabel.RowLabelSize.Width, ColumnLabel.ColumnLabelSize.Height);
			Panel pnlSheet = new Panel();
			pnlSheet.Dock = DockStyle.Fill;
			pnlSheet.AutoScroll = true;
			pnlSheet.Controls.AddRange(new Control[] { pnlColumnHeadings, pnlRowNumbers, pnlTextBoxes });

			Button btnNew = new Button();
			btnNew.Text = "New";
			btnNew.Click += new EventHandler(new_Click);
			Button btnOpen = new Button();
			btnOpen.Text = "Open";
			btnOpen.Click += new EventHandler(openFile_Click);
			btnCalculate = new Button();
			btnCalculate.Text = "Calculate";
			btnCalculate.Click += new EventHandler(calculate_Click);
			FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
			pnlButtons.AutoSize = true;
			pnlButtons.Dock = DockStyle.Fill;
			// One row of buttons as narrow as their text.
			pnlButtons.WrapContents = false;
			pnlButtons.ControlAdded += delegate(object sender, ControlEventArgs e)
				{
					e.Control.AutoSize = true;
					((Button)e.Control).AutoSizeMode = AutoSizeMode.GrowAndShrink;
				};
			pnlButtons.Controls.AddRange(new Control[] { btnNew, btnOpen, btnCalculate });

			tableLayoutPanel = new TableLayoutPanel();
			tableLayoutPanel.Dock = DockStyle.Fill;
			tableLayoutPanel.ColumnCount = 1;
			tableLayoutPanel.RowCount = 2;
			tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutPanel.Controls.Add(pnlSheet, 0, 0);
			tableLayoutPanel.Controls.Add(pnlButtons, 0, 1);
			Controls.Add(tableLayoutPanel);

			openFileDialog = new OpenFileDialog();
			ClientSize = new Size(640, 440);
			Load += new EventHandler(Spreadsheet_Load);
			ResumeLayout(false);
		}

		/// <summary>
		/// A sheet shrinks to fit a small grid, but not below the width of its buttons.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, Math.Max(width, 280), height, specified);
		}

		/// <summary>
		/// Sheets that build their grid on Load override this or add their own Load handler.
		/// </summary>
		protected virtual void Spreadsheet_Load(object sender, EventArgs e)
		{
		}

		protected virtual void CreateSpreadSheet()
		{
		}

		/// <summary>
		/// Creates the cell [column, row] of the given type at its place in the grid, with the
		/// sheet's key handler unless another is given, and returns it.
		/// </summary>
		protected NumericTextBox AddTextBox(int column, int row, Type textBoxType, KeyDownHandlerDelegate keyDownHandler = null)
		{
			NumericTextBox textBox = (NumericTextBox)Activator.CreateInstance(textBoxType, column, row,
				keyDownHandler ?? new KeyDownHandlerDelegate(KeyDownHandler));
			textBox.Location = new Point(column * NumericTextBox.NumericTextBoxSize.Width, row * NumericTextBox.NumericTextBoxSize.Height);
			arrayNumericTextBoxes[column, row] = textBox;
			pnlTextBoxes.Size = new Size(NumericTextBox.NumericTextBoxSize.Width * ColumnCount, NumericTextBox.NumericTextBoxSize.Height * RowCount);
			pnlTextBoxes.Controls.Add(textBox);
			return textBox;
		}

		/// <summary>
		/// Enter and Down go to the cell below, the other arrows to their neighbour; a cell that
		/// does not exist yet is created, of the same type, and takes the focus.
		/// </summary>
		private void KeyDownHandler(NumericTextBox tbNumeric, KeyEventArgs e)
		{
			Point p = tbNumeric.Position;
			switch (e.KeyCode)
			{
				case Keys.Enter:
				case Keys.Down: p.Y++; break;
				case Keys.Up: p.Y--; break;
				case Keys.Left: p.X--; break;
				case Keys.Right: p.X++; break;
				default: return;
			}
			if (p.X < 0 || p.Y < 0 || p.X >= ColumnCount || p.Y >= RowCount)
				return;
			(arrayNumericTextBoxes[p.X, p.Y] ?? AddTextBox(p.X, p.Y, tbNumeric.GetType())).Focus();
		}

		/// <summary>
		/// On a sheet whose rows are subjects, the value in [column, row] is to be the count-th of its
		/// column: fewer values above it mean a blank cell among them, which would pair the values below
		/// it with the wrong subjects. That gets a message and true.
		/// </summary>
		protected bool BlankCellAbove(int column, int row, int count)
		{
			if (count == row)
				return false;
			MessageBox.Show("Group " + (column + 1) + " has a blank cell in row " + (count + 1) + ".",
				"Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return true;
		}

		protected virtual void calculate_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clears every cell; the cells themselves stay.
		/// </summary>
		protected virtual void new_Click(object sender, EventArgs e)
		{
			foreach (NumericTextBox textBox in arrayNumericTextBoxes)
				if (textBox != null)
					textBox.Text = "";
			if (arrayNumericTextBoxes[0, 0] != null)
				arrayNumericTextBoxes[0, 0].Focus();
		}

		/// <summary>
		/// Loads a comma-separated file, one line a row and one field a column, creating the cells
		/// it needs; what lies beyond the grid is dropped.
		/// </summary>
		protected virtual void openFile_Click(object sender, EventArgs e)
		{
			openFileDialog.Filter = "comma delimited files|*.csv";
			openFileDialog.Title = "Open File";
			openFileDialog.FileName = "";
			if (openFileDialog.ShowDialog() == DialogResult.Cancel || openFileDialog.FileName == "")
				return;
			foreach (NumericTextBox textBox in arrayNumericTextBoxes)
				if (textBox != null)
					textBox.Text = "";
			string[] lines = File.ReadAllLines(openFileDialog.FileName);
			for (int row = 0; row < lines.Length && row < RowCount; row++)
			{
				string[] fields = lines[row].Split(',');
				for (int column = 0; column < fields.Length && column < ColumnCount; column++)
				{
					NumericTextBox textBox = arrayNumericTextBoxes[column, row] ?? AddTextBox(column, row, TextBoxType);
					textBox.Text = fields[column].Trim();
					textBox.TextAlign = HorizontalAlignment.Right;
				}
			}
			btnCalculate.Focus();
		}
	}
}
