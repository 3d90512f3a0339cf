using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	//			One-Way Analysis of Variance (ANOVA)	
	//  
	//      Sample         Standard      Sum of
	//      Standard       Error of      Squared
	//      Deviation      the Mean      Deviates
	//  Group      N       Mean          
	//----- -----------  ------------  ------------  ------------
	//xxxxx xxxxxxxxxxx.xxxxxxxxxxx.xxxxxxxxxxxx.xxxxxxxxxxxx.xxxxxxxxxxxx
	//Total xxxxxxxxxxx.xxxxxxxxxxx.xxxxxxxxxxxx.xxxxxxxxxxxx.xxxxxxxxxxxx
	//                                Sum of
	//                                Squared     Degrees of     Mean
	//                                Deviates    Freedom        Square
	//                                ----------  ----------  ----------
	//between groups           xxxxxxxxxxx.xxx xxxxxxxxxxx.xxx xxxxxxxxxxx.xxx
	//within groups            xxxxxxxxxxx.xxx xxxxxxxxxxx.xxx xxxxxxxxxxx.xxx
	//
	//F:  xxxxxxxxxxx.xxx
	//p:  xxxxxxxxxxx.xxx

	//	The form that receives the key data.
	public class OneWayANOVAform:DescriptiveStatisticsForm
	{
		private System.ComponentModel.IContainer components;
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null)) 
				components.Dispose();

			base.Dispose (disposing);
		}

		//	A requirement for Windows Forms dsigner.  If you modify 
		//	this, you must use the Windows Forms editor.
		private void InitializeComponent()
		{
			this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(435, 374);
            this.Name = "OneWayANOVAform";
            this.Text = "One-Way Analysis of Variance (ANOVA)";
            this.ResumeLayout(false);
		}


		//
		//  Constructor(s)
		//

		public OneWayANOVAform()
		{
			InitializeComponent();
		}

		protected override void calculate_Click(object sender, EventArgs e)
		{
			ANOVAGroupsCollection gc = new ANOVAGroupsCollection();
			Group G;
			bool HasDataForGroups = false;

			int rc, cc;
			
			for(cc = 0; cc < ColumnCount; cc++)
			{
				List<RealTextBox> lstTextBoxes = new List<RealTextBox>();
				// Cells that are empty or do not parse as decimal are dropped silently, so a
				// column with stray text is judged only by its numeric cells.
				for(rc = 0; rc < RowCount; rc++)
					if(realTextBoxArray[cc, rc] != null
						&& DecMath.IsDecimal(realTextBoxArray[cc, rc].Text))
							lstTextBoxes.Add(realTextBoxArray[cc, rc]);
				// A new delegate is made for every column but always wraps the same validator, so
				// each Group is checked by mANOVAGroupValidator.
				dGroupValidator = new GroupValidatorDelegateClass(mANOVAGroupValidator);
				G = new Group((Int16) (cc+1), lstTextBoxes.ToArray(), dGroupValidator, cc);
				// EMPTY skips the column; RETURN, FAILURE and any other status abort the whole
				// calculation with no report, so one bad column blocks every group.
				switch (G.GroupStatus())
				{
					case Status.EMPTY: 
						continue;
		
					case Status.RETURN:
						return;

					case Status.SUCCESS:
						gc.Add(G);
						HasDataForGroups = true;
						continue;	
	
					case Status.FAILURE:
						return;

					default:
						return;
				}
			}

			//	Make sure at least one Group was entered into the GroupsCollection.
			if(!HasDataForGroups)
			{
				MessageBox.Show("SpreadsheetForm contains no data.", "SpreadsheetForm Error", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			//	Make sure there are at least two Groups (k = 2) in the GroupsCollection.
			int iControl = 0;
			// Every group in gc was added only on SUCCESS, so this count equals gc's size as long
			// as GroupStatus does not change after construction.
			foreach(Group Gp in gc)
			{
				if(Gp.GroupStatus() == Status.SUCCESS)
				++iControl;
			}
			// A single group cannot give between-group variance, so the report needs at least two.
			if(iControl < 2)
			{
				MessageBox.Show("The One-Way Analysis of Variance (ANOVA) requires at least two Groups.",
					"SpreadsheetForm Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
				
			//	Open an instance of the Descriptive Statistics Form with the 
			//	supplied Groups.
			using (OneWayANOVAReport report = new OneWayANOVAReport (gc))
				report.ShowDialog();
		}
		public ColumnData mANOVAGroupValidator(TextBox[] lstTextBoxes, int iColumn)
		{
			ColumnData d = new ColumnData();

			d.SetColumnState(Status.SUCCESS);

			// The one-element case is tested first because it must show its message and stop the
			// calculation, while an empty column is only skipped.
			if(lstTextBoxes.Length == 1)
			{
				MessageBox.Show("Group " + (iColumn + 1) + " contains fewer than 2 elements.",
					"Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
				d.SetColumnState(Status.RETURN);
				d.SetIsValid(false);

				return d;
			}

			// A column with no values stays valid but is marked EMPTY, so calculate_Click ignores
			// it rather than failing.
			if(lstTextBoxes.Length == 0)
				d.SetColumnState(Status.EMPTY);

			d.SetIsValid(true);
			return d;
		}
	}
}
