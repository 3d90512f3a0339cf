/*
 * The application's MDI main window and entry point. Each Tests menu item builds one data-entry
 * sheet and shows it as a child window. Sheets whose size the user chooses go through the
 * two-factory ShowSheet. That overload shows a dimensions dialog bound to a fresh
 * SpreadsheetDimensions, and it builds the sheet from that object only after OK. The other sheets
 * are built and shown at once.
 */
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
			// Both factories receive the same SpreadsheetDimensions object, so the sheet gets
			// whatever the dialog wrote.
			miTests.DropDownItems.Add("&Repeated Measures ANOVA...", null, delegate { ShowSheet(sd => new RepeatedMeasuresANOVADimensionsForm(sd), sd => new RepeatedMeasuresANOVAform(sd)); });
			// Every dimensions factory must return a ChiSquaredDimensionsForm or one of its
			// subclasses, because that is the type ShowSheet accepts.
			miTests.DropDownItems.Add("&Chi-Squared...", null, delegate { ShowSheet(sd => new ChiSquaredDimensionsForm(sd), sd => new ChiSquaredForm(sd)); });
			miTests.DropDownItems.Add("&Fisher Exact Test", null, delegate { ShowSheet(new FisherExactTestForm()); });
			miTests.DropDownItems.Add("&Mann-Whitney Test", null, delegate { ShowSheet(new MannWhitneyForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("&Wilcoxon Signed Rank Test", null, delegate { ShowSheet(new WilcoxonForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("&Kruskal-Wallis Test", null, delegate { ShowSheet(new KruskalWallisForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("Fr&iedman Test", null, delegate { ShowSheet(new FriedmanForm(typeof(RealTextBox))); });
			miTests.DropDownItems.Add("Cochran &Q Test", null, delegate { ShowSheet(new CochranQForm(typeof(BinaryTextBox))); });
			miTests.DropDownItems.Add("Correlation and Re&gression...", null, delegate { ShowSheet(sd => new CorrelationDimensionsForm(sd), sd => new CorrelationRegressionForm(sd)); });
			miTests.DropDownItems.Add("&Spearman Rank Order...", null, delegate { ShowSheet(sd => new SpearmanDimensionsForm(sd), sd => new SpearmanForm(sd)); });

			MenuStrip menuStrip = new MenuStrip();
			menuStrip.Items.AddRange(new ToolStripItem[] { miFile, miTests });
			MainMenuStrip = menuStrip;
			Controls.Add(menuStrip);
		}

		/// <summary>
		/// Asks for the dimensions, then opens the sheet made with them; Cancel opens nothing.
		/// </summary>
		private void ShowSheet(Func<SpreadsheetDimensions, ChiSquaredDimensionsForm> dimensionsForm,
			Func<SpreadsheetDimensions, Form> sheet)
		{
			// Each menu click creates a new dimensions object, so one sheet's size never carries
			// over to the next.
			SpreadsheetDimensions sd = new SpreadsheetDimensions();
			// The using block disposes the dialog before the sheet is built. The sheet keeps only
			// sd, not the dialog.
			using (ChiSquaredDimensionsForm dialog = dimensionsForm(sd))
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
			ShowSheet(sheet(sd));
		}

		private void ShowSheet(Form sheet)
		{
			// Setting MdiParent places the sheet inside this window rather than as a separate
			// top-level form.
			sheet.MdiParent = this;
			sheet.Show();
		}

		/// <summary>
		/// Windows Forms and its common file dialogs need a single-threaded apartment on the UI
		/// thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
