/*
 * Provides spreadsheet forms whose size is fixed at construction. SpreadsheetDimensions carries
 * the column and row counts. FixedDimensionsForm builds the grid on load, and can clear it or fill
 * it from a CSV file. CorrelationRegressionForm specialises it into a real-number X/Y grid whose
 * columns become validated Groups passed to a report. The cell array arrayNumericTextBoxes is
 * indexed [column, row] and is shared by creation, clearing, file loading and calculation, so
 * CreateSpreadSheet has to run before any of the others.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using ZaltaLix.Biostatistics;

    /// <summary>
    /// Plain holder for grid size; the parameterless constructor leaves both counts at 0.
    /// </summary>
    public class SpreadsheetDimensions
    {
        public int iColumns;
        public int iRows;

        public SpreadsheetDimensions()
        {
        }

        public SpreadsheetDimensions(int iCols, int iRws)
        {
            this.iColumns = iCols;
            this.iRows = iRws;
        }
    }

    internal class FixedDimensionsForm : SpreadsheetForm
    {
        public FixedDimensionsForm()
        {
        }

        /// <summary>
        /// The counts are copied from sd before Load, because Spreadsheet_Load builds the grid from
        /// ColumnCount and RowCount.
        /// </summary>
        public FixedDimensionsForm(SpreadsheetDimensions sd, Type typeOfTextBox) : base(typeOfTextBox)
        {
            base.ColumnCount = sd.iColumns;
            base.RowCount = sd.iRows;
        }

        protected override void Spreadsheet_Load(object sender, EventArgs e)
        {
            this.CreateSpreadSheet();
        }

        protected override void CreateSpreadSheet()
        {
            // Layout is suspended on the panels and the form while controls are added, so the grid
            // lays out once when resumed.
            this.tableLayoutPanel.SuspendLayout();
            this.pnlTextBoxes.SuspendLayout();
            this.pnlColumnHeadings.SuspendLayout();
            this.pnlRowNumbers.SuspendLayout();
            base.SuspendLayout();
            base.Location = new Point(0, 0);
            // Panel sizes are multiples of the cell size; for example, 3 rows of cells 20 pixels
            // high give a row-number panel 60 high.
            this.pnlColumnHeadings.Size = new Size(NumericTextBox.NumericTextBoxSize.Width * base.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
            this.pnlRowNumbers.Size = new Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * base.RowCount);
            // Row labels are numbered from 1 and stacked one cell height apart. No column labels
            // are added here, so subclasses supply them.
            for (int i = 0; i < base.RowCount; i++)
            {
                this.pnlRowNumbers.Controls.Add(new RowLabel((i + 1).ToString(), 0, i * NumericTextBox.NumericTextBoxSize.Height));
            }
            // AddTextBox is called for every column and row pair, and the clearing and
            // file-loading loops then index each slot directly.
            this.arrayNumericTextBoxes = new NumericTextBox[base.ColumnCount, base.RowCount];
            for (int j = 0; j < base.ColumnCount; j++)
            {
                for (int k = 0; k < base.RowCount; k++)
                {
                    this.AddTextBox(j, k, base.TextBoxType);
                }
            }
            this.pnlColumnHeadings.ResumeLayout(true);
            this.pnlRowNumbers.ResumeLayout(true);
            this.pnlTextBoxes.ResumeLayout(true);
            base.ResumeLayout(true);
            // Indexing [0, 0] requires at least one column and one row.
            this.arrayNumericTextBoxes[0, 0].Focus();
            // The form takes its parent's client size and shrinks to the grid plus fixed margins
            // only where that is smaller. For example, a grid needing 227 pixels in an 800-wide
            // parent gives a width of 227, while one needing 900 stays at 800. A Parent must exist
            // here.
            int width = base.Parent.ClientSize.Width;
            int height = base.Parent.ClientSize.Height;
            int gridWidth = RowLabel.RowLabelSize.Width + (base.ColumnCount * ColumnLabel.ColumnLabelSize.Width) + 27;
            int gridHeight = ColumnLabel.ColumnLabelSize.Height + (base.RowCount * RowLabel.RowLabelSize.Height) + 73;
            if (gridWidth < width)
            {
                width = gridWidth;
            }
            if (gridHeight < height)
            {
                height = gridHeight;
            }
            base.Size = new Size(width, height);
            this.tableLayoutPanel.ResumeLayout(true);
            this.Text = "Fixed Dimensions";
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.ClientSize = new Size(546, 433);
            base.Name = "FixedDimensionsForm";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Clears every cell to an empty string without rebuilding the grid, so the sizes and
        /// labels stay as they are.
        /// </summary>
        protected override void new_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < base.ColumnCount; i++)
            {
                for (int j = 0; j < base.RowCount; j++)
                {
                    this.arrayNumericTextBoxes[i, j].Text = "";
                }
            }
            this.arrayNumericTextBoxes[0, 0].Focus();
        }

        protected override void openFile_Click(object sender, EventArgs e)
        {
            // FileName is reset to empty before the dialog opens, so an empty name afterwards
            // means no file was chosen.
            this.openFileDialog.CheckFileExists = true;
            this.openFileDialog.CheckPathExists = true;
            this.openFileDialog.DefaultExt = "csv";
            this.openFileDialog.Filter = "comma delimited files|*.csv";
            this.openFileDialog.Multiselect = false;
            this.openFileDialog.Title = "Open File";
            this.openFileDialog.FileName = "";
            DialogResult result = this.openFileDialog.ShowDialog();
            if ((this.openFileDialog.FileName != "") && (result != DialogResult.Cancel))
            {
                // All cells are cleared first, so cells the file does not reach end up empty
                // rather than keeping old values.
                for (int i = 0; i < base.ColumnCount; i++)
                {
                    for (int j = 0; j < base.RowCount; j++)
                    {
                        this.arrayNumericTextBoxes[i, j].Text = "";
                    }
                }
                // The whole file is read into memory and the reader is closed before any cell is
                // changed.
                List<string> lines = new List<string>();
                using (StreamReader reader = new StreamReader(this.openFileDialog.OpenFile()))
                {
                    string line = "";
                    while ((line = reader.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                }
                int column = 0;
                int row = 0;
                foreach (string line in lines)
                {
                    // Each line is one row and each comma ends one field. Characters are read one
                    // at a time until Read returns -1 at the end of the line.
                    column = 0;
                    using (StringReader lineReader = new StringReader(line))
                    {
                        string field = "";
                        while (true)
                        {
                            int character = lineReader.Read();
                            char ch = (char) character;
                            // For an integer grid, a decimal point or minus sign aborts the whole
                            // load with a message, and cells already filled from earlier lines
                            // keep their values.
                            if (base.TextBoxType == typeof(PositiveIntegerTextBox))
                            {
                                switch (ch)
                                {
                                    case '.':
                                    case '-':
                                        MessageBox.Show("This spreadsheet will not accept negative or floating-point numbers.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        return;
                                }
                            }
                            // Characters outside the accepted set are dropped rather than
                            // rejected. For a real grid, "1 2" becomes "12" and "x4.5" becomes
                            // "4.5", and spaces and quotes vanish.
                            if (((base.TextBoxType == typeof(RealTextBox)) && char.IsDigit(ch)) || (((ch == '.') || (ch == '-')) && (base.TextBoxType == typeof(RealTextBox))))
                            {
                                field = field + ch;
                            }
                            if ((base.TextBoxType == typeof(PositiveIntegerTextBox)) && char.IsDigit(ch))
                            {
                                field = field + ch;
                            }
                            // At a comma or at the end of the line, the gathered field goes to the
                            // current cell. For example, "3,4,5" on a two-column grid fills
                            // columns 0 and 1 and discards 5, while an empty line still writes ""
                            // into column 0.
                            if ((ch == ',') || (character == -1))
                            {
                                if ((column < base.ColumnCount) && (row < base.RowCount))
                                {
                                    this.arrayNumericTextBoxes[column, row].Text = field;
                                    this.arrayNumericTextBoxes[column, row].TextAlign = HorizontalAlignment.Right;
                                }
                                column++;
                                field = "";
                            }
                            if (character == -1)
                            {
                                break;
                            }
                        }
                    }
                    row++;
                }
                // Focus moves to Calculate so the loaded data can be processed with one keystroke.
                this.btnCalculate.Focus();
            }
        }
    }

    /// <summary>
    /// Two-column real-number form labelled X and Y, whose columns become the paired groups for the
    /// correlation and regression report.
    /// </summary>
    internal class CorrelationRegressionForm : FixedDimensionsForm
    {
        public CorrelationRegressionForm(SpreadsheetDimensions sd) : base(sd, typeof(RealTextBox))
        {
        }

        protected override void CreateSpreadSheet()
        {
            // The title is set after base.CreateSpreadSheet, replacing the one it assigns.
            base.CreateSpreadSheet();
            this.Text = "Correlation and Regression";            
            // The labels go at x offsets 0 and one cell width, above the first two columns.
            this.pnlColumnHeadings.Controls.Add(new ColumnLabel("X", 0, 0));
            this.pnlColumnHeadings.Controls.Add(new ColumnLabel("Y", NumericTextBox.NumericTextBoxSize.Width, 0));
            System.Drawing.Size clSize = this.Size;
            // Widens the already-sized form by a quarter; the cast truncates, so 401 becomes 501.
            this.Size = new System.Drawing.Size((int)(1.25 * clSize.Width), clSize.Height);
        }

        protected override void calculate_Click(object sender, EventArgs e)
        {            
            CorrelationRegressionGroupsCollection collection = new CorrelationRegressionGroupsCollection();
            bool hasData = false;
            // Each column becomes one group made only of cells that parse as decimals; blank or
            // unparsable cells below its last value are skipped, not counted as zero, and one
            // above a value stops the calculation, since X and Y pair by row.
            for (int i = 0; i < base.ColumnCount; i++)
            {
                List<NumericTextBox> textBoxes = new List<NumericTextBox>();
                for (int j = 0; j < base.RowCount; j++)
                {
                    if ((this.arrayNumericTextBoxes[i, j] != null) && (DecMath.IsDecimal(this.arrayNumericTextBoxes[i, j].Text)))
                    {
                        if (this.BlankCellAbove(i, j, textBoxes.Count))
                            return;
                        textBoxes.Add(this.arrayNumericTextBoxes[i, j]);
                    }
                }
                this.dGroupValidator = new GroupValidatorDelegateClass(this.mCorrelationRegressionGroupValidator);
                Group group = new Group((short)(i + 1), textBoxes.ToArray(), this.dGroupValidator, i);
                // Uninitialized groups are skipped. Any other non-valid status ends the
                // calculation with no message here; the validator below shows its own message
                // before returning GROUP_INPUT_ERROR.
                switch (group.GroupStatus())
                {
                    case Status.GROUP_UNINITIALIZED:
                        continue;

                    case Status.GROUP_VALID:
                    {
                        try
                        {
                            // An exception from Add is reported as unequal group lengths and stops
                            // the calculation.
                            collection.Add(group);
                        }
                        catch (Exception)
                        {
                            System.Windows.Forms.MessageBox.Show("Groups in a Paired t-Test must have an equal number of elements.", "SpreadsheetForm Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            return; 
                        }
                        hasData = true;
                        continue;
                    }

                    default:
                        return;
                }
            }
            if (!hasData)
            {
                System.Windows.Forms.MessageBox.Show("SpreadsheetForm contains no data.", "SpreadsheetForm Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            else
            {
                // At least two valid groups are required, so a grid with only one filled column
                // reaches the message below.
                int iOfValidGroupsInCollection = 0;
                foreach (Group group in collection)
                {
                    if (group.GroupStatus() == Status.GROUP_VALID)
                    {
                        iOfValidGroupsInCollection++;
                    }
                }
                if (iOfValidGroupsInCollection < 2)
                {
                    System.Windows.Forms.MessageBox.Show("The correlation and regression analysis requires two Groups.", "SpreadsheetForm Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                else
                {
                    // The report is modal and is disposed when it closes.
                    using (CorrelationRegressionReport report = new CorrelationRegressionReport(collection))
                        report.ShowDialog();
                }
            }
        }

        /// <summary>
        /// A group with at least three values is valid. Fewer values produce a message naming the
        /// 1-based column and an input-error status.
        /// </summary>
        public ColumnData mCorrelationRegressionGroupValidator(TextBox[] lstTextBoxes, int iColumn)
        {
            ColumnData data = new ColumnData();
            data.SetColumnState(Status.GROUP_VALID);
            if (lstTextBoxes.Length < 3)
            {
                MessageBox.Show("Group " + (iColumn + 1) + " contains fewer than 3 elements.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                data.SetColumnState(Status.GROUP_INPUT_ERROR);
                data.SetIsValid(false);
                return data;
            }
            data.SetIsValid(true);
            return data;
        }
    }
}
