/*
 * Writes a fixed-width text report for a one-way ANOVA into the base window's text box. The groups
 * passed to the constructor go to the base and are also copied into an ANOVAGroupsCollection. Each
 * group row is read from the base groupsList, while the Total row and the between/within table, F
 * and p come from the collection's own methods. The columns line up only because the header
 * strings and the format widths match.
 */
using System;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	//	ANOVA Descriptive Statistics report window.
	internal class OneWayANOVAReport:DescriptiveStatisticsReport
	{
		/// <summary>
		/// Holds the same groups as the base list, in the same order. The parameterless constructor
		/// leaves it empty.
		/// </summary>
		private ANOVAGroupsCollection AGL;

		public OneWayANOVAReport():base()
		{
			this.Text = "One-Way Analysis of Variance (ANOVA)";
			AGL = new ANOVAGroupsCollection();
		}
		
		public OneWayANOVAReport(GroupsCollection groups):base(groups)
		{
			this.Text = "One-Way Analysis of Variance (ANOVA)";
			AGL = new ANOVAGroupsCollection();
			// The base constructor runs before this body, so whatever it placed in groupsList is
			// copied here.
			foreach(Group G in groupsList)
				AGL.Add(G);
		}
		
		protected override void Report_Load(object sender, EventArgs e)
		{
			// Right-aligns the 36-character title in a 55-wide field, which puts 19 spaces before
			// it.
			textBox.Text  = String.Format("{0,55}\n\n", "One-Way Analysis of Variance (ANOVA)"); 

			textBox.Text += "                              Sample         Standard      Sum of\n";
			textBox.Text += "                              Standard       Error of      Squared\n";
			textBox.Text += "Group      N       Mean       Deviation      the Mean      Deviates\n";
			textBox.Text += "-----     ---  ------------  ------------  ------------  ------------\n";

			int k;
			Group G;
			for(k = 0; k < groupsList.k(); k++)
			{
				G = groupsList[k];
				// Widths 5 and 8, then four fields of 14, match the header dashes. N3 adds
				// thousands separators and three decimals, so a mean of 1234.5 prints as
				// "1,234.500".
				textBox.Text += String.Format("{0,5}{1,8}{2,14:N3}{3,14:N3}{4,14:N3}{5,14:N3}\n",
					                         G.Number(), G.n(), G.Mean(), G.SampleStandardDeviation(),
					                         G.StandardErrorOfMean(), G.SumOfSquaredDeviates());
			}
			// A width is only a minimum, so "Total" (5 characters) still prints whole in the
			// 4-wide field and stays aligned with the group numbers.
			textBox.Text += String.Format("{0,4}{1,8}{2,14:N3}{3,14:N3}{4,14:N3}{5,14:N3}\n\n",
			   "Total", AGL.nTotalElements(), AGL.MeanTotalElements(), AGL.SampleStandardDeviation(), 
			   AGL.StandardErrorOfMean(), AGL.SumOfSquaredDeviatesTotal());

			textBox.Text += String.Format("{0,28}{1,12}\n", "", "Sum of   ");
			textBox.Text += String.Format("{0,28}{1,12}{2,12}{3,12}\n", "", "Squared  ", "Degrees of", "Mean    ");
			textBox.Text += String.Format("{0,28}{1,12}{2,12}{3,12}\n", "", "Deviates ", "Freedom   ", "Square  ");
			textBox.Text += String.Format("{0,28}{1,12}{2,12}{3,12}\n", "", "----------", "----------", "----------");

			// Degrees of freedom use N0, which prints no decimals. The empty 28-wide first column
			// right-aligns each label, and the trailing spaces in the labels set the gap before
			// the numbers.
			textBox.Text += String.Format("{0,28}{1,12:N3}{2,12:N0}{3,12:N3}\n", "between groups  ",
			                      AGL.SumOfSquaredDeviatesBetweenGroups(), AGL.DegreesOfFreedomBetweenGroups(), AGL.MeanSquareBetweenGroups());
			textBox.Text += String.Format("{0,28}{1,12:N3}{2,12:N0}{3,12:N3}\n\n", "within groups  ",
			                      AGL.SumOfSquaredDeviatesWithinGroups(),  AGL.DegreesOfFreedomWithinGroups(), AGL.MeanSquareWithinGroups());
  
         	textBox.Text += String.Format("{0,28}{1,12:N3}\n", "F:  ", AGL.F());
			// The p line has no trailing newline, so it ends the report text.
			textBox.Text += String.Format("{0,28}{1,12:N3}", "p:  ", AGL.p());
		}
	}
}
