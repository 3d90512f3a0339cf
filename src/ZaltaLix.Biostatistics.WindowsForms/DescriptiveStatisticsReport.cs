/*
 * A report window whose whole content is a read-only, non-wrapping RichTextBox in a monospaced
 * font, filled in by the virtual Report_Load when the window loads. The base version writes one
 * row of descriptive statistics per group in groupsList. Subclasses keep the window and override
 * Report_Load with their own figures.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// Descriptive Statistics report window, and the base of every report: a read-only text in a
	/// fixed-width font, written by Report_Load when the window loads.
	/// </summary>
	public class DescriptiveStatisticsReport : Form
	{
		protected GroupsCollection groupsList;
		protected RichTextBox textBox;

		public DescriptiveStatisticsReport()
		{
			this.Text = "Descriptive Statistics";
			this.ClientSize = new Size(720, 480);
			textBox = new RichTextBox();
			textBox.Dock = DockStyle.Fill;
			textBox.ReadOnly = true;
			textBox.WordWrap = false;
			// The monospaced font keeps the padded String.Format columns lined up under their
			// headings.
			textBox.Font = new Font(FontFamily.GenericMonospace, 9.75F);
			this.Controls.Add(textBox);
			// The text is written on Load, not here. By Load, a subclass constructor has already
			// stored its own collection, which is assigned only after this base constructor
			// returns.
			this.Load += new EventHandler(Report_Load);
		}

		/// <summary>
		/// groupsList is set only by this constructor. Reports built with the parameterless one
		/// override Report_Load and do not read it.
		/// </summary>
		public DescriptiveStatisticsReport(GroupsCollection groups) : this()
		{
			groupsList = groups;
		}

		protected virtual void Report_Load(object sender, EventArgs e)
		{
			textBox.Text  = String.Format("{0,55}\n\n", "Descriptive Statistics Report");

			textBox.Text += "                                                                Sample      Standard\n";
			textBox.Text += "                                                               Standard     Error of\n";
			textBox.Text += "Group     N        Mean      Median     Minimum     Maximum   Deviation     the Mean\n";
			textBox.Text += "-----   ---  ----------  ----------  ----------  ----------  ----------  -----------\n";

			foreach (Group G in groupsList)
			{
				// The field widths 5, 6, five times 12, and 13 add up to 84 characters, matching
				// the dashed underline of the headings.
				textBox.Text += String.Format("{0,5}{1,6}{2,12:N3}{3,12:N3}{4,12:N3}{5,12:N3}{6,12:N3}{7,13:N3}\n",
					G.Number(), G.n(), G.Mean(), G.Median(), G.Minimum(), G.Maximum(),
					G.SampleStandardDeviation(), G.StandardErrorOfMean());
			}
		}
	}
}
