/*
 * Shows each group's size and rank sum, then N, H, the degrees of freedom and p for a
 * Kruskal-Wallis collection.
 */
using System;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	internal class KruskalWallisReport : DescriptiveStatisticsReport
	{
		private KruskalWallisGroupsCollection KWGC;

		public KruskalWallisReport(KruskalWallisGroupsCollection kwgc) : base(kwgc)
		{
			this.Text = "Kruskal-Wallis Test Report";
			KWGC = kwgc;
		}

		protected override void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,35}\n\n", "Kruskal-Wallis Test Report");
			textBox.Text += "Group     n  Sum of Ranks\n";
			textBox.Text += "-----   ---  ------------\n";
			// KWGC[i] and KWGC.R[i] share the index i, so each rank sum prints on its own group's
			// row.
			for (int i = 0; i < KWGC.k(); ++i)
				textBox.Text += String.Format("{0,5}{1,6}{2,14:N1}\n", KWGC[i].Number(), KWGC[i].n(), KWGC.R[i]);
			textBox.Text += String.Format("\n{0,25}{1,7:N0}\n", "N:  ", KWGC.N());
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "H:  ", KWGC.H());
			textBox.Text += String.Format("{0,25}{1,7:N0}\n", "Degrees of Freedom:  ", KWGC.DegreesOfFreedom());
			textBox.Text += String.Format("{0,25}{1,12:N4}\n", "p:  ", KWGC.p());
		}
	}
}
