/*
 * Shows the chi-squared value, its degrees of freedom and p for the ChiSquaredArray it is given.
 */
using System;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	internal class ChiSquaredReport : DescriptiveStatisticsReport
	{
		private ChiSquaredArray CSA;

		public ChiSquaredReport(ChiSquaredArray csa) : base()
		{
			this.Text = "Chi-Squared Report";
			CSA = csa;
		}

		protected override void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,30}\n\n", "Chi-Squared Report");
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "Chi-squared:  ", CSA.ChiSquared());
			// The degrees of freedom are whole numbers, so they use N0 in a narrower field.
			textBox.Text += String.Format("{0,25}{1,7:N0}\n", "Degrees of Freedom:  ", CSA.DegreesOfFreedom());
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "p:  ", CSA.p());
		}
	}
}
