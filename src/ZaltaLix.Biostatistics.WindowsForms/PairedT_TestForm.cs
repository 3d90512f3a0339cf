/*
 * Collects two columns of paired real numbers and runs a paired t-test on them. On load the grid
 * is set to 2 columns by 200 rows, the column headings are replaced with "Trial 1" and "Trial 2",
 * and a cell is created in the second column. When Calculate is clicked, each column's decimal
 * cells are gathered in row order, checked by mPairedT_TestGroupValidator and added to a paired
 * collection. The report opens only if two valid columns were added.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using ZaltaLix.Biostatistics;

    public class PairedT_TestForm : DescriptiveStatisticsForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Paired t-test form: two columns of up to 200 paired values.
        /// </summary>
        public PairedT_TestForm()
        {
            this.InitializeComponent();
        }

        protected override void calculate_Click(object sender, EventArgs e)
        {
            PairedT_TestGroupsCollection collection = new PairedT_TestGroupsCollection();
            bool hasData = false;
            // Columns are the outer loop because the array is indexed [column, row]. Values are
            // kept in row order, so the nth value of each column forms the nth pair.
            for (int i = 0; i < base.ColumnCount; i++)
            {
                List<RealTextBox> textBoxes = new List<RealTextBox>();
                for (int j = 0; j < base.RowCount; j++)
                {
                    // Null cells and cells whose text is not a decimal are passed over.
                    if ((this.realTextBoxArray[i, j] != null) && (DecMath.IsDecimal(this.realTextBoxArray[i, j].Text)))
                    {
                        if (this.BlankCellAbove(i, j, textBoxes.Count))
                            return;
                        textBoxes.Add(this.realTextBoxArray[i, j]);
                    }
                }
                // Each column is kept only if it has at least 3 decimal values; empty columns are
                // skipped.
                this.dGroupValidator = new GroupValidatorDelegateClass(this.mPairedT_TestGroupValidator);
                // Group numbers are 1-based for display, while the zero-based column index goes to
                // the validator, which adds 1 for its own message.
                Group group = new Group((short)(i + 1), textBoxes.ToArray(), this.dGroupValidator, i);
                switch (group.GroupStatus())
                {
                    case Status.GROUP_UNINITIALIZED:
                        continue;

                    case Status.GROUP_VALID:
                    {
                        try
                        {
                            // The paired collection rejects groups of different sizes by throwing;
                            // any exception here is reported as a size mismatch.
                            collection.Add(group);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Groups in a Paired t-Test must have an equal number of elements.", "Spreadsheet Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        hasData = true;
                        continue;
                    }

                    // A column with 1 or 2 values, marked GROUP_INPUT_ERROR by the validator,
                    // lands here. Its message has already been shown, so the calculation stops
                    // without another.
                    default:
                        return;
                }
            }
            // hasData is set only after a successful Add, so a grid with no decimal values at all
            // reaches this message.
            if (!hasData)
            {
                MessageBox.Show("SpreadsheetForm contains no data.", "SpreadsheetForm Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // For example, one column of 5 values with an empty second column gives 1 here and
                // the two-groups message, while two columns of 5 values each give 2 and open the
                // report.
                int validGroups = 0;
                foreach (Group group in collection)
                {
                    if (group.GroupStatus() == Status.GROUP_VALID)
                    {
                        validGroups++;
                    }
                }
                if (validGroups < 2)
                {
                    MessageBox.Show("The Paired t-Test requires two Groups.", "SpreadsheetForm Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    // ShowDialog blocks until the report closes, and the using block then disposes
                    // it.
                    using (PairedT_TestReport report = new PairedT_TestReport(collection))
                        report.ShowDialog();
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="System.Windows.Forms.Control.set_Text(System.String)", Justification="The text will not be localized.")]
        public ColumnData mPairedT_TestGroupValidator(TextBox[] arrayTextBoxes, int iColumn)
        {
            ColumnData data = new ColumnData();
            // The state starts as GROUP_VALID and is overwritten only by the two checks below.
            data.SetColumnState(Status.GROUP_VALID);
            // An empty column is skipped by calculate_Click.
            if (arrayTextBoxes.Length == 0)
            {
                data.SetColumnState(Status.GROUP_UNINITIALIZED);
                data.SetIsValid(false);
                return data;
            }
            // Fewer than 3 pairs gives too few degrees of freedom to be useful, so the column is
            // flagged and a message is shown.
            if (arrayTextBoxes.Length < 3)
            {
                MessageBox.Show("Group " + (iColumn + 1) + " contains fewer than 3 elements.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                data.SetColumnState(Status.GROUP_INPUT_ERROR);
                data.SetIsValid(false);
                return data;
            }
            data.SetIsValid(true);
            return data;
        }

        private void PairedT_TestForm_Load(object sender, EventArgs e)
        {
            // The counts are set first because the panel size and the headings below are computed
            // from ColumnCount.
            base.ColumnCount = 2;
            base.RowCount = 200;
            // The count is taken once before the loop, because removing controls shrinks the
            // collection; removing at index 0 each time empties it.
            int count = this.ColumnHeadingsPanel.Controls.Count;
            this.ColumnHeadingsPanel.SuspendLayout();
            for (int i = 0; i < count; i++)
            {
                Control control = this.ColumnHeadingsPanel.Controls[0];
                this.ColumnHeadingsPanel.Controls.RemoveAt(0);
                // Removed controls are disposed explicitly, because removing alone would not
                // release their window handles.
                control.Dispose();
            }
            this.ColumnHeadingsPanel.ResumeLayout(true);
            // For two columns the panel is two text boxes wide, which replaces the 150-pixel width
            // set in InitializeComponent.
            this.ColumnHeadingsPanel.Size = new Size(NumericTextBox.NumericTextBoxSize.Width * base.ColumnCount, ColumnLabel.ColumnLabelSize.Height);
            for (int j = 0; j < base.ColumnCount; j++)
            {
                // Each label sits one text box width to the right of the previous one, so heading
                // j lines up over column j.
                this.ColumnHeadingsPanel.Controls.Add(new ColumnLabel("Trial " + (j + 1).ToString(), j * NumericTextBox.NumericTextBoxSize.Width, 0));
            }
            // Creates the cell at column 1, row 0, so the second column exists from the start.
            this.AddRealTextBox(1, 0);
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not from a finalizer,
            // and only when it exists.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the starting client size and title and subscribes the Load handler that rebuilds
        /// the headings.
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.ColumnHeadingsPanel.Size = new Size(150, 18);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(680, 470);
            base.Name = "PairedT_TestForm";
            this.Text = "Paired t-Test";
            base.Load += new EventHandler(this.PairedT_TestForm_Load);
            base.ResumeLayout(false);
        }
    }
}
