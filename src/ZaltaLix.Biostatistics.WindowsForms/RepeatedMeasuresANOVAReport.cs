/*
 * Writes a fixed-width repeated-measures ANOVA report into the base window's text box, using a
 * collection the caller builds and passes in. The base is constructed with no groups, so every
 * figure, the per-group rows included, comes from that collection. The table adds within-subjects
 * and error rows to the between and within rows. A mean square is printed only for the between and
 * error rows, and F and p follow.
 */
using System;
using System.Windows.Forms;

using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	//	Descriptive Statistics report window.
	internal class RepeatedMeasuresANOVAReport:DescriptiveStatisticsReport
	{
	/// <summary>
	/// Stores the caller's collection as given, not a copy, and reads it only when the report
	/// loads.
	/// </summary>
	private RepeatedMeasuresANOVAGroupsCollection AGL;

		public RepeatedMeasuresANOVAReport(RepeatedMeasuresANOVAGroupsCollection rmagc):base()
		{
			AGL = rmagc;
		}
		
		protected override void Report_Load(object sender, EventArgs e)
		{
			// The 30-character title in a 50-wide field gets 20 leading spaces.
			textBox.Text  = String.Format("{0,50}\n\n", "Repeated Measures ANOVA Report"); 

			textBox.Text += "                              Sample         Standard      Sum of\n";
			textBox.Text += "                              Standard       Error of      Squared\n";
			textBox.Text += "Group      N       Mean       Deviation      the Mean      Deviates\n";
			textBox.Text += "-----     ---  ------------  ------------  ------------  ------------\n";

			int k;
			Group G;
			// Uses the collection's k() and indexer, because the base list was never given groups
			// here.
			for(k = 0; k < AGL.k(); k++)
			{
				G = AGL[k];
				textBox.Text += String.Format("{0,5}{1,8}{2,14:N3}{3,14:N3}{4,14:N3}{5,14:N3}\n",
					                         G.Number(), G.n(), G.Mean(), G.SampleStandardDeviation(),
					                         G.StandardErrorOfMean(), G.SumOfSquaredDeviates());
			}
			textBox.Text += String.Format("{0,4}{1,8}{2,14:N3}{3,14:N3}{4,14:N3}{5,14:N3}\n\n",
			   "Total", AGL.nTotalElements(), AGL.MeanTotalElements(), AGL.SampleStandardDeviation(), 
			   AGL.StandardErrorOfMean(), AGL.SumOfSquaredDeviatesTotal());

			textBox.Text += String.Format("{0,28}{1,12}\n", "", "Sum of   ");
			textBox.Text += String.Format("{0,28}{1,12}{2,12}{3,12}\n", "", "Squared  ", "Degrees of", "Mean    ");
			textBox.Text += String.Format("{0,28}{1,12}{2,12}{3,12}\n", "", "Deviates ", "Freedom   ", "Square  ");
			textBox.Text += String.Format("{0,28}{1,12}{2,12}{3,12}\n", "", "----------", "----------", "----------");

			textBox.Text += String.Format("{0,28}{1,12:N3}{2,12:N0}{3,12:N3}\n\n", "between groups  ",
			                      AGL.SumOfSquaredDeviatesBetweenGroups(), AGL.DegreesOfFreedomBetweenGroups(), AGL.MeanSquareBetweenGroups());

			// The within-groups and within-subjects rows have no mean-square column, so their
			// format stops after degrees of freedom.
			textBox.Text += String.Format("{0,28}{1,12:N3}{2,12:N0}\n", "within groups  ",
			                      AGL.SumOfSquaredDeviatesWithinGroups(),  AGL.DegreesOfFreedomWithinGroups());

			textBox.Text += String.Format("{0,28}{1,12:N3}{2,12:N0}\n", "within subjects  ",
			                      AGL.SumOfSquaredDeviatesForSubjects(), AGL.DegreesOfFreedomSubjects());

			// The error row is the only row after between groups that prints a mean square. The
			// blank line after it sets F and p apart from the table.
			textBox.Text += String.Format("{0,28}{1,12:N3}{2,12:N0}{3,12:N3}\n\n", "error  ",
			                      AGL.SumOfSquaredDeviatesError(), AGL.DegreesOfFreedomError(), AGL.MeanSquareError());
			
			textBox.Text += String.Format("{0,28}{1,12:N3}\n\n", "F:  ", AGL.F());
			
			// No trailing newline, so p is the last line of the report text.
			textBox.Text += String.Format("{0,28}{1,12:N3}", "p:  ", AGL.p());
		}
	}
}
