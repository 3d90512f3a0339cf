/*
 * A modal dialog that reads a column count and a row count and writes them into a
 * SpreadsheetDimensions owned by the caller, who passes the same object on to the sheet it builds.
 * Cancel closes the dialog and leaves the object as it was. OK closes it only after both numbers
 * pass the range check. Otherwise a message box is shown and the dialog stays open for another
 * try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	/// <summary>
	/// Asks for the columns and rows of a sheet. OK writes them into the SpreadsheetDimensions
	/// when both are whole numbers from 2 up to their maxima; otherwise a message is shown and the
	/// dialog stays open.
	/// </summary>
	public class ChiSquaredDimensionsForm : Form
	{
		protected TextBox tbColumns;
		protected TextBox tbRows;
		/// <summary>
		/// These upper limits appear in the range check and in the error message. The MaxLength
		/// values of 2 and 3 leave room for the two digits of 20 and the three digits of 200.
		/// </summary>
		protected byte byColumnsMaximum = 20;
		protected byte byRowMaximum = 200;

		private SpreadsheetDimensions sdDimensions;

		public ChiSquaredDimensionsForm() : this(new SpreadsheetDimensions())
		{
		}

		public ChiSquaredDimensionsForm(SpreadsheetDimensions sd)
		{
			// The object is written only in ok_Click, so it changes only on a valid OK.
			sdDimensions = sd;
			SuspendLayout();
			Label lblColumns = new Label();
			lblColumns.Text = "Columns:";
			lblColumns.Location = new Point(40, 30);
			tbColumns = new TextBox();
			tbColumns.Location = new Point(160, 27);
			tbColumns.Size = new Size(32, 23);
			tbColumns.MaxLength = 2;
			tbColumns.TabIndex = 0;
			Label lblRows = new Label();
			lblRows.Text = "Rows:";
			lblRows.Location = new Point(40, 70);
			tbRows = new TextBox();
			tbRows.Location = new Point(160, 67);
			tbRows.Size = new Size(40, 23);
			tbRows.MaxLength = 3;
			tbRows.TabIndex = 1;
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.Location = new Point(140, 130);
			btnOK.TabIndex = 2;
			// OK has no DialogResult of its own. The dialog closes only when ok_Click sets one,
			// which it does after validation.
			btnOK.Click += new EventHandler(ok_Click);
			Button btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(230, 130);
			btnCancel.TabIndex = 3;
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { lblColumns, tbColumns, lblRows, tbRows, btnOK, btnCancel });
			// With this setting, Enter runs ok_Click and Escape acts as Cancel.
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(345, 196);
			Text = "Chi-Squared Dimensions";
			ResumeLayout(false);
		}

		private void ok_Click(object sender, EventArgs e)
		{
			int iColumns, iRows;
			// The conditions short-circuit, so the rows are checked only once the columns pass.
			// For example, columns "1" or "abc" show the message at once, and so do columns 5 with
			// rows 250.
			if (!int.TryParse(tbColumns.Text, out iColumns) || iColumns < 2 || iColumns > byColumnsMaximum ||
				!int.TryParse(tbRows.Text, out iRows) || iRows < 2 || iRows > byRowMaximum)
			{
				MessageBox.Show("Enter from 2 to " + byColumnsMaximum + " columns and from 2 to " +
					byRowMaximum + " rows.", "Dimensions Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			sdDimensions.iColumns = iColumns;
			sdDimensions.iRows = iRows;
			// Setting DialogResult on a form shown modally closes it, and ShowDialog returns OK to
			// the caller.
			DialogResult = DialogResult.OK;
		}
	}
}
