/*
 * Shows N, r, r squared, slope, intercept, their standard errors, t, the degrees of freedom and p
 * for a correlation and regression collection.
 */
using System;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	internal class CorrelationRegressionReport : DescriptiveStatisticsReport
	{
		private CorrelationRegressionGroupsCollection CRGC;

		/// <summary>
		/// The collection also goes to the base as groupsList, but this class's Report_Load writes
		/// only the regression figures.
		/// </summary>
		public CorrelationRegressionReport(CorrelationRegressionGroupsCollection crgc) : base(crgc)
		{
			this.Text = "Correlation and Regression Report";
			CRGC = crgc;
		}

		protected override void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,40}\n\n", "Correlation and Regression Report");
			textBox.Text += String.Format("{0,35}{1,7:N0}\n", "N:  ", CRGC.N());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n", "r:  ", CRGC.R());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n\n", "r squared:  ", CRGC.RSquared());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n", "Slope:  ", CRGC.Slope());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n\n", "Y Intercept:  ", CRGC.YIntercept());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n", "Standard Error of Estimate:  ", CRGC.StandardErrorOfEstimate());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n", "Standard Error of Slope:  ", CRGC.StandardErrorOfSlope());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n\n", "Standard Error of Intercept:  ", CRGC.StandardErrorOfIntercept());
			// t is shown with three decimals and the other figures with five. The labels are
			// right-aligned in 35 characters so that the longest label fits.
			textBox.Text += String.Format("{0,35}{1,12:N3}\n", "t:  ", CRGC.t());
			textBox.Text += String.Format("{0,35}{1,7:N0}\n", "Degrees of Freedom:  ", CRGC.DegreesOfFreedom());
			textBox.Text += String.Format("{0,35}{1,12:N5}\n", "p:  ", CRGC.p());
		}
	}
}
