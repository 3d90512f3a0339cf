/*
 * Shows n, W, T+, T-, Zw, p, Zt and a critical value of p for a Wilcoxon signed rank collection.
 * Only the critical value is guarded, so an exception from any earlier figure stops the report at
 * that line.
 */
using System;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	internal class WilcoxonReport : DescriptiveStatisticsReport
	{
		private WilcoxonGroupsCollection WGC;

		public WilcoxonReport(WilcoxonGroupsCollection wgc) : base(wgc)
		{
			this.Text = "Wilcoxon Signed Rank Test Report";
			WGC = wgc;
		}

		protected override void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,40}\n\n", "Wilcoxon Signed Rank Test Report");
			textBox.Text += String.Format("{0,25}{1,7:N0}\n", "n:  ", WGC.n());
			textBox.Text += String.Format("{0,25}{1,7:N0}\n", "W:  ", WGC.W());
			textBox.Text += String.Format("{0,25}{1,9:N1}\n", "T+:  ", WGC.Tplus());
			textBox.Text += String.Format("{0,25}{1,9:N1}\n\n", "T-:  ", WGC.Tminus());
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "Zw:  ", WGC.Zw());
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "p:  ", WGC.p());
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "Zt:  ", WGC.Zt());
			// Outside the table of critical values, CriticalValue's message is the answer.
			try
			{
				// The label completes the phrase "Critical Value of p <=" with the value read from
				// the table.
				textBox.Text += String.Format("{0,25}{1,12:N4}\n", "Critical Value of p <= ", WGC.CriticalValue());
			}
			catch (Exception exception)
			{
				textBox.Text += String.Format("{0,25}{1,12}\n", "Critical Value:  ", exception.Message);
			}
		}
	}
}
