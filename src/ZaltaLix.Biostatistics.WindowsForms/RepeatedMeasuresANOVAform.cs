/*
 * Runs a repeated measures ANOVA on the integer grid inherited from ChiSquaredForm, reusing its
 * grid setup, cell navigation and file handling. On load it retitles the form and enlarges it, and
 * Calculate checks that every cell is filled, turns each column into a numbered group and shows a
 * report built from those groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SA = ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
    class RepeatedMeasuresANOVAform: ChiSquaredForm
    {

        public RepeatedMeasuresANOVAform(SpreadsheetDimensions sd)
            : base(sd)
        {
            // The base form_Load is subscribed in the base constructor, so it runs first and sizes
            // the form before this handler scales it.
            Load += new EventHandler(RepeatedMeasuresANOVAform_Load);          
        }

        private void RepeatedMeasuresANOVAform_Load(object sender, EventArgs e)
        {
            this.Text = "Repeated Measures ANOVA";

            // Scales the size the base handler left by half again, e.g. 400 by 300 becomes 600 by
            // 450.
            this.Size = new Size( 
                    Convert.ToInt32(1.5*this.Size.Width),
                    Convert.ToInt32(1.5*this.Size.Height)
                                );
        }
        protected override void calculate_Click(object sender, EventArgs e)
        {
            // make sure a cell grid table is complete
            for (int i = 0; i < ColumnCount; i++)
            {
                for (int j = 0; j < RowCount; j++)
                {
                    // An empty or never-created cell stops the calculation, so every conversion
                    // below has text to read.
                    if (positiveIntegerTextBoxArray[i, j] == null ||
                        positiveIntegerTextBoxArray[i, j].Text == "")
                    {
                        MessageBox.Show("Contingency table is incomplete. Place values in all the cells.",
                            "SpreadsheetForm Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        FirstPositiveIntegerTextBox.Focus();
                        return;
                    }
                }
            }

            // go through all the cells in the cell grid and create the RepeatedMeasuresANOVAGroupsCollection.
            System.Collections.Generic.List<SA.Group> groupsCollection = new System.Collections.Generic.List<SA.Group>(ColumnCount);
            for (int i = 0; i < ColumnCount; i++)
            {
                // Group numbers start at 1, so column 0 becomes group 1.
                SA.Group newGroup = new SA.Group((short)(i + 1));
                for (int j = 0; j < RowCount; j++)
                {
                    // Values are added in row order, so row j holds the same position in every
                    // group.
                    newGroup.Add(Convert.ToDecimal(this.positiveIntegerTextBoxArray[i, j].Text));
                }
                groupsCollection.Add(newGroup);
            }
            SA.RepeatedMeasuresANOVAGroupsCollection oRepeatedMeasuresANOVAGroupsCollection = 
                new SA.RepeatedMeasuresANOVAGroupsCollection(groupsCollection);
            using (RepeatedMeasuresANOVAReport oReport = 
                new RepeatedMeasuresANOVAReport(oRepeatedMeasuresANOVAGroupsCollection))
                oReport.ShowDialog();
        }
    }
}
