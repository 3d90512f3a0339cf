using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// The main window: an MDI container whose Tests menu opens each test's data-entry sheet, after
	/// its dimensions dialog where the sheet takes SpreadsheetDimensions.
	/// </summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			Text = "ZaltaLix Biostatistics";
			IsMdiContainer = true;
			ClientSize = new Size(1000, 700);

			ToolStripMenuItem miFile = new ToolStripMenuItem("&File");
			miFile.DropDownItems.Add("E&xit", null, delegate { Close(); });

			ToolStripMenuItem miTests = new ToolStripMenuItem("&Tests");
			miTests.DropDownItems.Add("&Descriptive Statistics", null, delegate { ShowSheet(new DescriptiveStatisticsForm()); });
			miTests.DropDownItems.Add("&t-Test", null, delegate { ShowSheet(new T_TestForm()); });
			miTests.DropDownItems.Add("&Paired t-Test", null, delegate { ShowSheet(new PairedT_TestForm()); });
			miTests.DropDownItems.Add("&One-Way ANOVA", null, delegate { ShowSheet(new OneWayANOVAform()); });
			miTests.DropDownItems.Add("&Repeated Measures ANOVA...", null, delegate
				{
					SpreadsheetDimensions sd = new SpreadsheetDimensions();
					if (AskDimensions(new RepeatedMeasuresANOVADimensionsForm(sd)))
						ShowSheet(new RepeatedMeasuresANOVAform(sd));
				});
			miTests.DropDownItems.Add("&Chi-Squared...", null, delegate
				{
					SpreadsheetDimensions sd = new SpreadsheetDimensions();
					if (AskDimensions(new ChiSquaredDimensionsForm(sd)))
						ShowSheet(new ChiSquaredForm(sd));
				});
			miTests.DropDownItems.Add("&Fisher Exact Test", null, delegate { ShowSheet(new FisherExactTestForm()); });
			miTests.DropDownItems.Add("&Mann-Whitney Test", null, delegate { ShowSheet(new MannWhitneyForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("&Wilcoxon Signed Rank Test", null, delegate { ShowSheet(new WilcoxonForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("&Kruskal-Wallis Test", null, delegate { ShowSheet(new KruskalWallisForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("F&riedman Test", null, delegate { ShowSheet(new FriedmanForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("Cochran &Q Test", null, delegate { ShowSheet(new CochranQForm(typeof(BinaryTextBox))); });
			miTests.DropDownItems.Add("Correlation and Re&gression...", null, delegate
				{
					SpreadsheetDimensions sd = new SpreadsheetDimensions();
					if (AskDimensions(new CorrelationDimensionsForm(sd)))
						ShowSheet(new CorrelationRegressionForm(sd));
				});

			miTests.DropDownItems.Add("&Spearman Rank Order...", null, delegate
				{
					SpreadsheetDimensions sd = new SpreadsheetDimensions();
					if (AskDimensions(new SpearmanDimensionsForm(sd)))
						ShowSheet(new SpearmanForm(sd));
				});

			MenuStrip menuStrip = new MenuStrip();
			menuStrip.Items.AddRange(new ToolStripItem[] { miFile, miTests });
			MainMenuStrip = menuStrip;
			Controls.Add(menuStrip);
		}

		private bool AskDimensions(ChiSquaredDimensionsForm dimensionsForm)
		{
			using (dimensionsForm)
				return dimensionsForm.ShowDialog(this) == DialogResult.OK;
		}

		private void ShowSheet(Form sheet)
		{
			sheet.MdiParent = this;
			sheet.Show();
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
