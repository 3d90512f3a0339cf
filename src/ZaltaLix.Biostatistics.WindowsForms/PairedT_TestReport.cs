/*
 * Renders a paired t-test as fixed-width text. The constructor passes the groups to the base
 * report and also adds them to a paired collection. The load handler prints a table of N, mean,
 * standard deviation and standard error for the first two groups of the base list, then the
 * absolute difference of their means. It ends with the paired statistics, t and p, all read from
 * that collection.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using ZaltaLix.Biostatistics;

    internal class PairedT_TestReport : DescriptiveStatisticsReport
    {
        /// <summary>
        /// Holds the same groups as the base list. The difference, variance, degrees of freedom, t
        /// and p lines all come from it.
        /// </summary>
        private PairedT_TestGroupsCollection PTGL;

        /// <summary>
        /// Rebuilds the groups as a paired collection, so the group pairing rule is applied again
        /// here.
        /// </summary>
        public PairedT_TestReport(GroupsCollection groups) : base(groups)
        {
            this.Text = "Paired t-Test Report";
            this.PTGL = new PairedT_TestGroupsCollection();
            foreach (Group group in base.groupsList)
            {
                this.PTGL.Add(group);
            }
        }

        protected override void Report_Load(object sender, EventArgs e)
        {
            // The table header spans three lines so that the multi-word column titles stack, with
            // "Standard Error of the Mean" split across all three. The first assignment replaces
            // any earlier text.
            this.textBox.Text = string.Format("{0,50}\n\n", "Paired t-Test Report");
            this.textBox.Text = this.textBox.Text + string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", new object[] { "", "", "", "", "Standard" });
            this.textBox.Text = this.textBox.Text + string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", new object[] { "", "", "", "Standard", "Error of" });
            this.textBox.Text = this.textBox.Text + string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", new object[] { "Group", "N", "Mean", "Deviation", "the Mean" });
            this.textBox.Text = this.textBox.Text + string.Format("{0,5}{1,15}{2,14}{3,14}{4,14}\n", new object[] { "-----", "---", "-------", "-----------", "----------" });
            // Assumes exactly two groups in order; the form guarantees at least two before opening
            // this report.
            Group groupA = base.groupsList[0];
            Group groupB = base.groupsList[1];
            // Each row prints the group's number, its count and three statistics rounded to three
            // decimals, in 14-character right-aligned columns under the header.
            this.textBox.Text = this.textBox.Text + string.Format("{0,5}{1,14}{2,14:N3}{3,14:N3}{4,14:N3}\n", new object[] { groupA.Number(), groupA.n(), groupA.Mean(), groupA.SampleStandardDeviation(), groupA.StandardErrorOfMean() });
            this.textBox.Text = this.textBox.Text + string.Format("{0,5}{1,14}{2,14:N3}{3,14:N3}{4,14:N3}\n", new object[] { groupB.Number(), groupB.n(), groupB.Mean(), groupB.SampleStandardDeviation(), groupB.StandardErrorOfMean() });
            // Gives the absolute difference of the two means, so it never shows a sign.
            this.textBox.Text = this.textBox.Text + string.Format("{0,23}{1,10:N3}\n\n", "Difference:  ", ZaltaLix.Biostatistics.DecMath.Abs(groupA.Mean() - groupB.Mean()));
            // Labels are padded with leading spaces by hand rather than with a width field, so
            // changing a label's text shifts its value unless the padding is adjusted to match.
            this.textBox.Text = this.textBox.Text + string.Format("{0}{1,9:N3}\n", "                     Sum of the Differences Between the Means: ", this.PTGL.SumOfDifferences());
            this.textBox.Text = this.textBox.Text + string.Format("{0}{1,9:N3}\n", "                    Mean of the Differences Between the Means: ", this.PTGL.MeanOfDifferences());
            this.textBox.Text = this.textBox.Text + string.Format("{0}{1,9:N3}\n", " Sum of Squared Deviates of the Differences Between the Means: ", this.PTGL.SumOfSquaredDeviatesOfDifferences());
            this.textBox.Text = this.textBox.Text + string.Format("{0}{1,9:N3}\n", "                         Estimated Variance of the Population: ", this.PTGL.EstimatedPopulationVariance());
            this.textBox.Text = this.textBox.Text + string.Format("{0}{1,9:N3}\n", "Estimated Standard Error of the Differences Between the Means: ", this.PTGL.EstimatedStandardErrorOfDifferencesOfMeans());
            this.textBox.Text = this.textBox.Text + string.Format("{0}{1,5:N0}\n\n", "                                           Degrees of Freedom: ", this.PTGL.DegreesOfFreedom());
            // t and p are printed with three decimals, each followed by a blank line.
            this.textBox.Text = this.textBox.Text + string.Format("{0,35}{1,10:N3}\n\n", "t: ", this.PTGL.t());
            this.textBox.Text = this.textBox.Text + string.Format("{0,35}{1,10:N3}\n\n", "p: ", this.PTGL.p());
        }
    }
}
