/*
 * Collects treatment columns for a Friedman test on a fixed 20-by-200 grid. The load handler sets
 * the size, adds the labels T 1 to T 20 and the row numbers, creates only the first text box, and
 * wires up Calculate. Calculate turns each column of decimal cells into a Group checked by
 * mGroupValidator, collects the valid groups, and opens the report when collection.k() is greater
 * than 1.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ZaltaLix.Biostatistics;

    public class FriedmanForm : SpreadsheetForm
    {
        public FriedmanForm(Type textBoxType) : base(textBoxType)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.ClientSize = new Size(441, 374);
            base.Name = "FriedmanForm";
            this.Text = "Friedman Test";
            base.Load += new EventHandler(this.FriedmanForm_Load);
            base.ResumeLayout(false);
        }

        private void FriedmanForm_Load(object sender, EventArgs e)
        {
            // The dimensions are fixed here on Load rather than passed in, and they are set before
            // any panel is sized from them.
            base.ColumnCount = 20;
            base.RowCount = 200;
            this.tableLayoutPanel.SuspendLayout();
            this.pnlTextBoxes.SuspendLayout();
            this.pnlColumnHeadings.SuspendLayout();
            this.pnlRowNumbers.SuspendLayout();
            base.SuspendLayout();
            base.Location = new Point(0, 0);
            this.pnlColumnHeadings.Size = new Size(NumericTextBox.NumericTextBoxSize.Width * base.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
            this.pnlRowNumbers.Size = new Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * base.RowCount);
            for (int i = 0; i < base.ColumnCount; i++)
            {
                this.pnlColumnHeadings.Controls.Add(new ColumnLabel("T " + (i + 1).ToString(), i * NumericTextBox.NumericTextBoxSize.Width, 0));
            }
            for (int j = 0; j < base.RowCount; j++)
            {
                this.pnlRowNumbers.Controls.Add(new RowLabel((j + 1).ToString(), 0, j * NumericTextBox.NumericTextBoxSize.Height));
            }
            this.arrayNumericTextBoxes = new NumericTextBox[base.ColumnCount, base.RowCount];
            // Only slot [0, 0] gets a text box here. The other slots of the new array start null,
            // and the calculate loop's null test skips them.
            this.AddTextBox(0, 0, base.TextBoxType);
            this.pnlColumnHeadings.ResumeLayout(true);
            this.pnlRowNumbers.ResumeLayout(true);
            this.pnlTextBoxes.ResumeLayout(true);
            base.ResumeLayout(true);
            this.arrayNumericTextBoxes[0, 0].Focus();
            // The form takes its parent's client size and shrinks to the grid plus margins only
            // where that is smaller; a Parent must exist here.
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
            // The handler is subscribed on Load, so it runs only once the grid exists.
            base.btnCalculate.Click += new EventHandler(this.btnCalculate_Click);
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            FriedmanGroupsCollection collection = new FriedmanGroupsCollection();
            for (int i = 0; i < base.ColumnCount; i++)
            {
                List<NumericTextBox> textBoxes = new List<NumericTextBox>();
                for (int j = 0; j < base.RowCount; j++)
                {
                    if ((this.arrayNumericTextBoxes[i, j] != null) && (DecMath.IsDecimal(this.arrayNumericTextBoxes[i, j].Text)))
                    {
                        // When BlankCellAbove returns true, the calculation stops before a group
                        // is built for this column.
                        if (this.BlankCellAbove(i, j, textBoxes.Count))
                            return;
                        textBoxes.Add(this.arrayNumericTextBoxes[i, j]);
                    }
                }
                this.dGroupValidator = new GroupValidatorDelegateClass(this.mGroupValidator);
                Group group = new Group((short)(i + 1), textBoxes.ToArray(), this.dGroupValidator, i);
                // Groups that are not valid, such as empty columns, are left out without a
                // message.
                if (group.GroupStatus() == Status.GROUP_VALID)
                {
                    try
                    {
                        collection.Add(group);
                    }
                    catch (Exception exception)
                    {
                        // A failure in Add shows the exception's source and message and stops
                        // before any report opens.
                        MessageBox.Show(exception.Source + ": " + exception.Message, "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
            }
            if (collection.k() > 1)
            {
                // The report is shown non-modally, so this form stays usable while it is open.
                new FriedmanReport(collection).Show();
            }
            else
            {
                MessageBox.Show("Spreadsheet contains fewer than two columns of data.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// An empty column is marked uninitialized and skipped; a column with one or more values is
        /// valid, with no minimum count.
        /// </summary>
        public ColumnData mGroupValidator(TextBox[] arrayTextBoxes, int iColumn)
        {
            ColumnData data = new ColumnData();
            data.SetColumnState(Status.GROUP_VALID);
            if (arrayTextBoxes.Length == 0)
            {
                data.SetColumnState(Status.GROUP_UNINITIALIZED);
                data.SetIsValid(false);
                return data;
            }
            data.SetIsValid(true);
            return data;
        }
    }
}
