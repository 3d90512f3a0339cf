using System;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// A class for an unpaired t-Test report, given the means, standard deviations, and the number in each of two groups.
	/// </summary>
	internal class T_TestReport : DescriptiveStatisticsReport
	{
		/// <summary>
		/// A collection for an unpaired t-Test on a treatment group and control group.
		/// </summary>
		private T_TestGroupsCollection TGL;

		/// <summary>
		/// Copies the groups into a t-test collection, which supplies the pooled figures: standard
		/// error of the difference, degrees of freedom, t and p.
		/// </summary>
		public T_TestReport(GroupsCollection groups) : base(groups)
		{
			this.Text = "t-Test";
			this.TGL = new T_TestGroupsCollection();
			foreach (Group groupCurrent in this.groupsList)
			{
				TGL.Add(groupCurrent);
			}
		}

		/// <summary>
		/// Long method for rendering the t-Test.
		/// </summary>
		protected override void Report_Load(object sender, System.EventArgs e)
		{
			this.textBox.Text = string.Format("{0,35}\n\n", "t-Test Report");
			this.textBox.Text += string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", "", "", "", "", "Standard");
			this.textBox.Text += string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", "", "", "", "Standard", "Error of");
			this.textBox.Text += string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", "Group", "N", "Mean", "Deviation", "the Mean");
			this.textBox.Text += string.Format("{0,5}{1,14}{2,14}{3,14}{4,14}\n", "-----", "---", "-------", "-----------", "----------");

			// Only the first two groups are reported; the constructor's collection must hold at
			// least two or indexing throws.
			Group groupA, groupB;
			groupA = this.groupsList[0];
			groupB = this.groupsList[1];
			this.textBox.Text += string.Format("{0,5}{1,14}{2,14:N3}{3,14:N3}{4,14:N3}\n", groupA.Number(), groupA.n(), groupA.Mean(), groupA.SampleStandardDeviation(), groupA.StandardErrorOfMean());
			this.textBox.Text += string.Format("{0,5}{1,14}{2,14:N3}{3,14:N3}{4,14:N3}\n", groupB.Number(), groupB.n(), groupB.Mean(), groupB.SampleStandardDeviation(), groupB.StandardErrorOfMean());

			// The difference is shown as an absolute value, so the order of the groups does not
			// change its sign.
			this.textBox.Text += string.Format("{0,23}{1,10:N3}\n\n", "Difference:  ", DecMath.Abs(groupA.Mean() - groupB.Mean()));

			this.textBox.Text += string.Format("{0,35}\n", "Estimated Standard Error of  ");
			this.textBox.Text += string.Format("{0,35}{1,10:N3}\n\n", "the Difference of the Means: ", TGL.EstimatedStandardErrorOfDifferenceOfMeans());

			// N0 shows degrees of freedom as a whole number, e.g. 18.4 prints as 18.
			this.textBox.Text += string.Format("{0,35}{1,6:N0}\n\n", "Degrees of Freedom: ", TGL.DegreesOfFreedom());
			this.textBox.Text += string.Format("{0,35}{1,10:N3}\n\n", "t: ", TGL.t());
			this.textBox.Text += string.Format("{0,35}{1,10:N3}\n\n", "p: ", TGL.p());
		}
	}
}
