/*
 * Builds a plain-text Cochran Q report when the dialog loads. It calls B and then G on the shared
 * collection, then writes a heading and four labelled values into the text box.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System;
    using ZaltaLix.Biostatistics;

    internal class CochranQReport : DescriptiveStatisticsReport
    {
        private CochranQGroupsCollection CQGC;

        public CochranQReport(CochranQGroupsCollection cqgc) : base(cqgc)
        {
            this.CQGC = cqgc;
        }

        protected override void Report_Load(object sender, EventArgs e)
        {
            // B and G run before any value is read, so the lines below reflect whatever they do to
            // CQGC.
            this.CQGC.B();
            this.CQGC.G();
            this.Text = "Cochran Q Test Report";
            this.textBox.Text = string.Format("{0,30}\n\n", "Cochran Q Test Report");
            // Labels are right-aligned in 20 characters. k and N print as whole numbers in 6
            // characters, and Q and p print with four decimals in 11.
            this.textBox.Text = this.textBox.Text + string.Format("{0,20}{1,6:N0}\n", "k:  ", this.CQGC.k());
            this.textBox.Text = this.textBox.Text + string.Format("{0,20}{1,6:N0}\n", "N:  ", this.CQGC.N());
            this.textBox.Text = this.textBox.Text + string.Format("{0,20}{1,11:N4}\n", "Q:  ", this.CQGC.Q());
            this.textBox.Text = this.textBox.Text + string.Format("{0,20}{1,11:N4}\n", "p:  ", this.CQGC.p());
        }
    }
}
