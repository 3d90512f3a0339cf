/*
 * Shows the two-tailed p of a FisherExactArray.
 */
using System;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	internal class FisherExactReport : DescriptiveStatisticsReport
	{
		private FisherExactArray FEA;

		public FisherExactReport(FisherExactArray fea) : base()
		{
			this.Text = "Fisher Exact Test Report";
			FEA = fea;
		}

		protected override void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,35}\n\n", "Fisher Exact Test Report");
			textBox.Text += String.Format("{0,25}{1,12:N5}\n", "p (two-tailed):  ", FEA.p());
		}
	}
}
