using System;
using System.Windows.Forms;
using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// Unpaired t-Test sheet: the paired sheet's two columns, whose groups may differ in size;
	/// each needs at least two values.
	/// </summary>
	public class T_TestForm : PairedT_TestForm
	{
		public T_TestForm()
		{
			this.Text = "t-Test";
		}

		protected override void calculate_Click(object sender, EventArgs e)
		{
			GroupsCollection groups = ColumnGroups();
			if (groups == null)
				return;
			if (groups.k() < 2)
			{
				MessageBox.Show("The t-Test requires two Groups.", "SpreadsheetForm Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			using (T_TestReport report = new T_TestReport(groups))
				report.ShowDialog();
		}
	}
}
