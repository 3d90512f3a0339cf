/*
 * Runs a two-tailed Fisher exact test on a fixed 2×2 grid of positive integers. The load handler
 * titles the form and enlarges it. Calculate checks that every cell is filled, then passes the
 * grid to FisherExactArray and shows the report modally.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using System.Windows.Forms;
    using ZaltaLix.Biostatistics;

    internal class FisherExactTestForm : ChiSquaredForm
    {
        public FisherExactTestForm() : base(new SpreadsheetDimensions(2, 2))
        {
            base.Load += new EventHandler(this.FisherExactTestform_Load);
        }

        private void FisherExactTestform_Load(object sender, EventArgs e)
        {
            this.Text = "Fisher Exact Test (Two-Tail)";
            System.Drawing.Size size = base.Size;
            // Scales both sides by 1.5; Convert.ToInt32 rounds halves to even, so a width of 301
            // becomes 451.5 and then 452.
            base.Size = new System.Drawing.Size(System.Convert.ToInt32(1.5 * size.Width), System.Convert.ToInt32(1.5 * size.Height));
        }

        protected override void calculate_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < base.ColumnCount; i++)
            {
                for (int j = 0; j < base.RowCount; j++)
                {
                    // A missing or empty cell stops the calculation, so the array is never built
                    // from a partial table.
                    if ((this.positiveIntegerTextBoxArray[i, j] == null) || (this.positiveIntegerTextBoxArray[i, j].Text == ""))
                    {
                        MessageBox.Show("Contingency table is incomplete. Place values in all the cells.", "SpreadsheetForm Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.FirstPositiveIntegerTextBox.Focus();
                        return;
                    }
                }
            }
            FisherExactArray array = new FisherExactArray();
            array.Add(base.ColumnCount, base.RowCount, this.positiveIntegerTextBoxArray);
            // The using block disposes the report once the modal dialog closes.
            using (FisherExactReport report = new FisherExactReport(array))
                report.ShowDialog();
        }
    }
}
