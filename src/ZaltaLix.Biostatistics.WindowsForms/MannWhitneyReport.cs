/*
 * Shows a Mann-Whitney test as fixed-width text. The constructor copies the groups the base report
 * received into a Mann-Whitney collection. The load handler then reads the counts, rank sums, U,
 * U', T and the z and p values from that collection and writes them line by line into the report's
 * text box. Nullable results that have no value are left out, so the number of lines varies.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using ZaltaLix.Biostatistics;

    internal class MannWhitneyReport : DescriptiveStatisticsReport
    {
        /// <summary>
        /// Filled once in the constructor and only read afterwards by Report_Load; every figure in
        /// the report comes from it rather than from the base group list.
        /// </summary>
        private MannWhitneyGroupsCollection mannWhitneyGroupsCollection;

        /// <summary>
        /// Copies the groups into a Mann-Whitney collection, which provides rank sums and U; the
        /// first group is n1.
        /// </summary>
        public MannWhitneyReport(GroupsCollection groups) : base(groups)
        {
            this.Text = "Mann-Whitney Test";
            this.mannWhitneyGroupsCollection = new MannWhitneyGroupsCollection();
            foreach (Group group in base.groupsList)
            {
                this.mannWhitneyGroupsCollection.Add(group);
            }
        }

        protected override void Report_Load(object sender, EventArgs e)
        {
            // The first assignment replaces whatever the text box held, and each later line
            // appends to it. Labels are right-aligned in 25 characters and values in 5, so every
            // label ends at the same column.
            this.textBox.Text = string.Format("{0,35}\n\n", "Mann-Whitney Test");
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5}\n", "n1:  ", this.mannWhitneyGroupsCollection.N1());
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5:N0}\n\n", "R1:  ", this.mannWhitneyGroupsCollection.R1());
            // Unlike n1, n2 is read directly from the second group of the collection rather than
            // from a collection method.
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5}\n", "n2:  ", this.mannWhitneyGroupsCollection[1].n());
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5:N0}\n\n", "R2:  ", this.mannWhitneyGroupsCollection.R2());
            // The N0 format prints U, U' and T with no decimal places, rounding any fraction.
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5:N0}\n", "U:  ", this.mannWhitneyGroupsCollection.U());
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5:N0}\n\n", "U’:  ", this.mannWhitneyGroupsCollection.UPrime());
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5:N0}\n", "T:  ", this.mannWhitneyGroupsCollection.t());
            // The standard deviation and Zt are nullable and shown only when computed; Pt is
            // always printed.
            if (this.mannWhitneyGroupsCollection.StandardDeviationT().HasValue)
            {
                this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,5:N4}\n", "Standard Deviation:  ", this.mannWhitneyGroupsCollection.StandardDeviationT());
            }
            if (this.mannWhitneyGroupsCollection.Zt().HasValue)
            {
                this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,10:N4}\n", "Zt:  ", this.mannWhitneyGroupsCollection.Zt());
            }
            // Pt goes through Convert.ToDecimal so that the N4 format applies the same way
            // whatever numeric type pT returns.
            this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,10:N4}\n\n", "Pt:  ", System.Convert.ToDecimal(this.mannWhitneyGroupsCollection.pT()));
            // The uncorrected z and p follow the corrected pair and, like Zt, print only when the
            // collection returns a value. Their field is 10 characters wide so that four decimals
            // fit.
            if (this.mannWhitneyGroupsCollection.ZtUncorrected().HasValue)
            {
                this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,10:N4}\n", "Zt (uncorrected):  ", this.mannWhitneyGroupsCollection.ZtUncorrected());
            }
            if (this.mannWhitneyGroupsCollection.pTUncorrected().HasValue)
            {
                this.textBox.Text = this.textBox.Text + string.Format("{0,25}{1,10:N4}\n", "Pt (uncorrected):  ", System.Convert.ToDecimal(this.mannWhitneyGroupsCollection.pTUncorrected()));
            }
        }
    }
}
