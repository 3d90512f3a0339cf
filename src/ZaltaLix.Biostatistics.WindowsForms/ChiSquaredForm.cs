using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZaltaLix.Biostatistics;
using ZaltaLix.Biostatistics.WindowsForms;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// Summary description for newChiSquaredForm.
	/// </summary>
	public class ChiSquaredForm : DescriptiveStatisticsForm
	{
		/// <summary>
		/// Grid width and height taken from the dimensions passed in; both stay zero when the
		/// parameterless constructor is used.
		/// </summary>
		private int Column_Count;
		private int Row_Count;

		protected PositiveIntegerTextBox FirstPositiveIntegerTextBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ChiSquaredForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The counts must be stored before InitializeComponent, because form_Load copies them into
		/// ColumnCount and RowCount when the form loads.
		/// </summary>
		public ChiSquaredForm(SpreadsheetDimensions sd)
		{
			Column_Count = sd.iColumns;
			Row_Count = sd.iRows;
			InitializeComponent();
		}

		/// <summary>
		/// Re-centres the form inside its parent's client area whenever its size changes. Example:
		/// parent 800 wide, form 400 wide gives x = 200.
		/// </summary>
		private void size_Changed(object sender, System.EventArgs e)
		{
			// Until the form is hosted in its parent (autoscaling in the constructor can resize it
			// first), there is nothing to centre in.
			Control c = Parent;
			if (c == null)
				return;
			Size size = c.ClientSize;
			int x = (size.Width - Size.Width) / 2;
			int y = (size.Height - Size.Height) / 2;

			Location = new Point(x,y);
		}
		/// <summary>
		/// Rebuilds the headings, the row numbers and the first cell for the current ColumnCount by
		/// RowCount, then shrinks the form to fit the grid.
		/// </summary>
		protected virtual void form_Load(object sender, System.EventArgs e)
		{
			// Copied from the constructor's values, so the loops below size everything from the
			// dimensions passed in.
			ColumnCount = Column_Count;
			RowCount = Row_Count;

			int iCount;
	
			iCount = this.ColumnHeadingsPanel.Controls.Count;
			this.ColumnHeadingsPanel.SuspendLayout();

			// purge existing column labels to allow table to be resized
			for (int i = 0; i < iCount; i++) 
			{
				// Always takes index 0, because each RemoveAt shifts the remaining labels down one
				// place.
				Control c = this.ColumnHeadingsPanel.Controls[0];
				this.ColumnHeadingsPanel.Controls.RemoveAt(0);
				c.Dispose();
			}

			// One heading per column, each one text box wide, so the headings line up with the
			// cells below.
			this.ColumnHeadingsPanel.Size = new Size(NumericTextBox.NumericTextBoxSize.Width* ColumnCount,ColumnLabel.ColumnLabelSize.Height);

			for(int i=0; i < ColumnCount; i++)
			{
				this.ColumnHeadingsPanel.Controls.Add(new ColumnLabel((i+1).ToString(),i*NumericTextBox.NumericTextBoxSize.Width,0));
			}
			this.ColumnHeadingsPanel.ResumeLayout(true);

			// do the same for the row numbers column adjacent to the text boxes
			iCount = this.pnlRowNumbers.Controls.Count;
			this.pnlRowNumbers.SuspendLayout();

			for (int i = 0; i < iCount; i++) 
			{
				Control c = this.pnlRowNumbers.Controls[0];
				this.pnlRowNumbers.Controls.RemoveAt(0);
				c.Dispose();
			}
			this.pnlRowNumbers.Size = new Size(RowLabel.RowLabelSize.Width, NumericTextBox.NumericTextBoxSize.Height * RowCount);

			for(int i=0; i < RowCount; i++)
			{		
				this.pnlRowNumbers.Controls.Add(new RowLabel((i+1).ToString(),0, i * NumericTextBox.NumericTextBoxSize.Height));
			}
			this.pnlRowNumbers.ResumeLayout(true);

			// set up for the data entry (text boxes)
			this.pnlTextBoxes.SuspendLayout();
			// Drops the first control on the text-box panel before the grid is rebuilt; the panel
			// must hold at least one control at this point.
			this.pnlTextBoxes.Controls.RemoveAt(0);

			// Indexed [column, row]; null means the cell has not been created yet.
			this.positiveIntegerTextBoxArray = new PositiveIntegerTextBox[ColumnCount,RowCount];

			// Only cell (0,0) is created up front; the arrow-key handler adds the other cells as
			// the user moves.
			this.FirstPositiveIntegerTextBox = this.AddPositiveIntegerTextBox(0,0,new KeyDownHandlerDelegate(KeyDownHandler));
			this.FirstPositiveIntegerTextBox.Focus();

			this.pnlTextBoxes.ResumeLayout(true);

			// set the overall dimensions of the form
			Size size = this.Size;
			int nNewWidth = size.Width;
			int nNewHeight = size.Height;
			// The form only ever shrinks to fit the grid, never grows. The +27 and +73 add room
			// for borders, the title bar and the buttons.
			if (RowLabel.RowLabelSize.Width + (ColumnCount * ColumnLabel.ColumnLabelSize.Width)+27 < nNewWidth)
				nNewWidth = RowLabel.RowLabelSize.Width + (ColumnCount * ColumnLabel.ColumnLabelSize.Width)+27;
			if (ColumnLabel.ColumnLabelSize.Height + (RowCount * RowLabel.RowLabelSize.Height)+73 < nNewHeight)
				nNewHeight = ColumnLabel.ColumnLabelSize.Height + (RowCount * RowLabel.RowLabelSize.Height)+73;
			this.Size = new Size(nNewWidth, nNewHeight);
			this.ResumeLayout(false);
		}

		// contingency table interactive data entry event handlers
		private void KeyDownHandler(NumericTextBox tbNumeric, System.Windows.Forms.KeyEventArgs e)
		{
			// Position holds X = column and Y = row, the same order as
			// positiveIntegerTextBoxArray.
			Point p = tbNumeric.Position;
			string tbText = tbNumeric.Text;

			switch (e.KeyValue)
			{
				case 13: // new line/carriage return
				case 40: // down
				{
					// this cell is at the bottom of the cell grid, do nothing
					if (p.Y == RowCount-1)
						return;
					try
					{
						// Enter or Down only moves on once the cell holds a whole number that fits
						// in an int; empty or bad text keeps focus here.
						Convert.ToInt32(tbText);
					}
					catch (System.Exception)
					{
						return;
					}
						// if the cell below this one already exists - set focus there
					if (this.positiveIntegerTextBoxArray[p.X,p.Y+1] != null)
					{
						this.positiveIntegerTextBoxArray[p.X,p.Y+1].Focus();
					}
						// if the cell does not exist - create it and set focus
					else if ( p.Y < RowCount-1 )
					{
						this.AddPositiveIntegerTextBox(p.X, p.Y+1, new KeyDownHandlerDelegate(KeyDownHandler));
						this.positiveIntegerTextBoxArray[p.X,p.Y+1].Focus();
					}
					break;
				}
				case 37: // left
				{
					// this cell is at the left of the cell grid, do nothing
					if (p.X == 0)
						return;
						// if a cell exists to the left of the current cell, set the focus
					else if (this.positiveIntegerTextBoxArray[p.X-1,p.Y] != null)
					{
						this.positiveIntegerTextBoxArray[p.X-1,p.Y].Focus();
					}
						// neither the cell exists nor the column - create it and set focus
					else if (p.Y == 0)
					{
						if (this.positiveIntegerTextBoxArray[p.X-1,0] != null)
						{
							this.positiveIntegerTextBoxArray[p.X-1,0].Focus();
						}
						else
						{
							this.AddPositiveIntegerTextBox(p.X-1, 0, new KeyDownHandlerDelegate(KeyDownHandler)).Focus();
						}
					}
						// look for a bottom-most cell in the column to the left of the current cell
					else 
					{
						// When [p.X-1,0] is null (a file's blank field), i is 0 and that cell is
						// created.
						for (int i = 0; i < RowCount; i++)
							if (this.positiveIntegerTextBoxArray[p.X-1,i]  == null)
							{
									// as soon as we find one, if it has not text, set it focus
								if (i > 0 && this.positiveIntegerTextBoxArray[p.X-1,i-1].Text.Length == 0)
								{
									this.positiveIntegerTextBoxArray[p.X-1,i-1].Focus();
								}
									// or, create one and do the same
								else
								{
									this.AddPositiveIntegerTextBox(p.X-1, i, new KeyDownHandlerDelegate(KeyDownHandler)).Focus();
								}
								return;
							}
					}
					break;
				}
				case 38: // up
				{
					// this cell is at the top of the cell grid, do nothing
					if (p.Y == 0)
						return;
						// otherwise, set focus to it; a file's blank field leaves no cell there, so
						// create it first
					if (this.positiveIntegerTextBoxArray[p.X,p.Y-1] == null)
						this.AddPositiveIntegerTextBox(p.X, p.Y-1, new KeyDownHandlerDelegate(KeyDownHandler));
					this.positiveIntegerTextBoxArray[p.X,p.Y-1].Focus();
					break;
				}
				case 39: // right
				{
					// this cell is at the right of the cell grid, do nothing
					if (p.X == ColumnCount-1)
						return;
						// if a cell exists to the right of the current cell, set the focus
					else if (this.positiveIntegerTextBoxArray[p.X+1,p.Y] != null)
					{
						this.positiveIntegerTextBoxArray[p.X+1,p.Y].Focus();
					}
						// neither the cell exists nor the column - create it and set focus
					else if (p.Y == 0)
					{
						if (this.positiveIntegerTextBoxArray[p.X+1,0] != null)
						{
							this.positiveIntegerTextBoxArray[p.X+1,0].Focus();
						}
						else
						{
							this.AddPositiveIntegerTextBox(p.X+1, 0, new KeyDownHandlerDelegate(KeyDownHandler)).Focus();
						}
					}
						// look for the first column that's shorter, or create the next column
						// and set focus
					else if (this.positiveIntegerTextBoxArray[p.X+1,0] == null)
					{
						this.AddPositiveIntegerTextBox(p.X+1, 0, new KeyDownHandlerDelegate(KeyDownHandler)).Focus();
						break;
					}
					else
					{
						for (int i = 0; i < RowCount; i++)
							if (this.positiveIntegerTextBoxArray[p.X+1,i]  == null)
							{
									// as soon as we find one, if it has not text, set it focus
								if (this.positiveIntegerTextBoxArray[p.X+1,i-1].Text.Length == 0)
								{
									this.positiveIntegerTextBoxArray[p.X+1,i-1].Focus();
								}
									// or, create one and do the same
								else
								{
									this.AddPositiveIntegerTextBox(p.X+1, i, new KeyDownHandlerDelegate(KeyDownHandler)).Focus();
								}
								return;
							}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Every cell must exist and hold text before the chi-squared array is built.
		/// </summary>
		protected override void calculate_Click(object sender, System.EventArgs e)
		{
			// make sure a cell grid table is complete
			for (int i = 0; i < ColumnCount; i++)
			{
				for (int j = 0; j < RowCount; j++)
				{
					if (this.positiveIntegerTextBoxArray[i,j] == null ||
						this.positiveIntegerTextBoxArray[i,j].Text == "")
					{
						MessageBox.Show("Contingency table is incomplete. Place values in all the cells.", 
							"SpreadsheetForm Error",
							MessageBoxButtons.OK, 
							MessageBoxIcon.Error);
						this.FirstPositiveIntegerTextBox.Focus();
						return;
					}
				}
			}

			// go through all the cells in the cell grid and put them in a Chi-squared array.
			ChiSquaredArray oChiSquaredArray = new ChiSquaredArray(ColumnCount, RowCount);
			// Passes the text boxes themselves; ChiSquaredArray reads their values.
			oChiSquaredArray.Add(ColumnCount,RowCount,this.positiveIntegerTextBoxArray);

			using (ChiSquaredReport oReport = new ChiSquaredReport(oChiSquaredArray))
				oReport.ShowDialog();
		}

		protected override void openFile_Click(object sender, System.EventArgs e)
		{
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.DefaultExt = "csv";
			openFileDialog.Filter = "comma delimited files|*.csv";
			openFileDialog.Multiselect = false;
			openFileDialog.Title = "Open File";
			openFileDialog.FileName = "";

			DialogResult dlgResult = openFileDialog.ShowDialog();

			if (openFileDialog.FileName != "" && 
				dlgResult != DialogResult.Cancel)
			{
				// Makes sure the overflow warning is shown once per file, not once per extra
				// value.
				bool bExtraneousData = false;
				// after user has selected a file, read it in

				// first clear out any existing text boxes, releasing their window handles
				for (int i = 0; i < ColumnCount; i++)
					for (int j = 0; j < RowCount; j++)
					{
						this.positiveIntegerTextBoxArray[i,j]?.Dispose();
						this.positiveIntegerTextBoxArray[i,j] = null;
					}

				// Both the array and the panel are cleared, so the two stay in step before the
				// cells are recreated from the file.
				this.pnlTextBoxes.Controls.Clear();

				System.Collections.Generic.List<string> inData = new System.Collections.Generic.List<string>();
				using (System.IO.StreamReader sr = new System.IO.StreamReader(openFileDialog.OpenFile()))
				{
					string sDataLine = "";
					while ((sDataLine = sr.ReadLine()) != null)
					{
						inData.Add(sDataLine);
					}
				}

				int i1 = 0;
				{
					int j = 0;
					foreach (string line in inData)
					{
						i1 = 0;
						using (System.IO.StringReader sr = new System.IO.StringReader(line))
						{
							string s = "";
							int i;
							char c;
						
							// read this line one character at a time
							do
							{
								// When a line or the file runs past the grid, the loop breaks out
								// for this line. After the first warning, extra values are read
								// but not stored.
								if (i1 >= ColumnCount || j >= RowCount)
								{
									if (bExtraneousData == false)
									{
										MessageBox.Show("This file contains more data than will fit in the specified contingency table.\r\nExtraneous data will be discarded.",
											"File Error",
											MessageBoxButtons.OK,
											MessageBoxIcon.Error);
										bExtraneousData = true;
										break;
									}
								}
								i = sr.Read();
								c = (char)i;
								// A decimal point or minus sign rejects the whole file. Cells
								// loaded so far are kept, and a fresh (0,0) cell is added.
								if (c == '.' || c == '-')
								{
									MessageBox.Show("This file contains floating-point or negative numbers.\r\nThis test requires positive integers.",
										"File Error",
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
									sr.Close();
									this.AddPositiveIntegerTextBox(0,0, new KeyDownHandlerDelegate(KeyDownHandler)).Focus();
									return;
								}
								else if (char.IsDigit(c))
									s += c;
								else if (c == ',' || i == -1)
								{
									if (i1 < ColumnCount && j < RowCount)
									{
										PositiveIntegerTextBox pTxtBox;
										pTxtBox = this.AddPositiveIntegerTextBox(i1++,j, new KeyDownHandlerDelegate(KeyDownHandler));
										if (pTxtBox != null)
										{
											pTxtBox.Text = s;
											pTxtBox.TextAlign = HorizontalAlignment.Right;
										}
										s = "";
									}
								}
							} while (i != -1);
							j++; // next line
						}
					}
				}
				{
					// Empty cells from blank fields are removed, so the grid goes back to "not
					// created" at those spots.
					for (int i = 0; i < ColumnCount; i++)
						for (int j = 0; j < RowCount; j++)
							if (this.positiveIntegerTextBoxArray[i,j] != null  && this.positiveIntegerTextBoxArray[i,j].Text.Length == 0)
							{
								this.pnlTextBoxes.Controls.Remove(this.positiveIntegerTextBoxArray[i,j]);
								this.positiveIntegerTextBoxArray[i,j].Dispose();
								this.positiveIntegerTextBoxArray[i,j] = null;
							}

					// set focus to calculate button
					this.btnCalculate.Focus();
				}
			}
		}

		protected override void saveFile_Click(object sender, System.EventArgs e)
		{
			this.saveFileDialog.Filter = "comma delimited files|*.csv";
			this.saveFileDialog.DefaultExt = "csv";
			this.saveFileDialog.AddExtension = true;
			DialogResult dlgResult = this.saveFileDialog.ShowDialog();
			
			if (this.saveFileDialog.FileName != "" && dlgResult != DialogResult.Cancel)
			{
					int iMaxWidth = 0;
					int iMaxHeight = 0;

					// The saved width runs to the last column that holds a cell; a file's blank
					// fields leave gaps, which are written as empty fields.
					for (int i = 0; i < ColumnCount; i++)
						for (int j = 0; j < RowCount; j++)
							if (this.positiveIntegerTextBoxArray[i,j] != null && i >= iMaxWidth)
								iMaxWidth = i + 1;

					for (int i = 0; i < iMaxWidth; i++)
					{
						// The saved height runs to the lowest cell of any column; shorter columns and
						// gaps are written as empty fields.
						for (int j = 0; j < RowCount; j++)
							if (this.positiveIntegerTextBoxArray[i,j] != null && j >= iMaxHeight)
								iMaxHeight = j + 1;
					}

				string[,] strngArray;
				strngArray = new string[iMaxWidth, iMaxHeight];

				// go through all the cells in the cell grid and put them in a string array.
				// make sure to include commas at the end of a string that's followed
				// by another value
				for (int i = 0; i < iMaxWidth; i++)
					for (int j = 0; j < iMaxHeight; j++)
					{
						if (this.positiveIntegerTextBoxArray[i,j] == null)
							strngArray[i,j] = ",";
						else
							strngArray[i,j] = this.positiveIntegerTextBoxArray[i,j].Text + ",";
					}

				using (System.IO.StreamWriter sr = new System.IO.StreamWriter(saveFileDialog.OpenFile()))
				{
					for (int j = 0; j < iMaxHeight; j++)
					{
						string s = "";
						for (int i = 0; i < iMaxWidth; i++)
							s += strngArray[i, j];
						// Removes the trailing comma from the last field on each line. Example:
						// "1,2," becomes "1,2".
						s = s.Substring(0, s.Length - 1);
						sr.WriteLine(s);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ColumnHeadingsPanel
			// 
			this.ColumnHeadingsPanel.Size = new Size(1500, 18);
			// 
			// pnlRowNumbers
			// 
			this.pnlRowNumbers.Size = new Size(37, 4400);
			// 
			// newChiSquaredForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(475, 356);
			this.Name = "newChiSquaredForm";
			this.Text = "Chi-Squared";
			this.Load += new System.EventHandler(this.form_Load);
			this.SizeChanged += new System.EventHandler(this.size_Changed);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
