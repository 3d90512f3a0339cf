/*
 * Numeric cells for a data sheet, each with a fixed size and font and an optional per-cell
 * key-down delegate that runs before the base key handling. While a cell has focus its text is
 * left-aligned, and after it loses focus the text is right-aligned. The two subclasses filter
 * typed characters in OnKeyPress. PositiveIntegerTextBox lets only digits and control characters
 * through, and RealTextBox also lets through '.' and '-'.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZaltaLix.Biostatistics;

namespace ZaltaLix.Biostatistics.WindowsForms
{
	//	Called by a cell on each key down, before the cell's own handling; the sheet moves between
	//	its cells here.
	public delegate void KeyDownHandlerDelegate(NumericTextBox tbNumeric, KeyEventArgs e);

	//	NumericTextBox is the general class for all TextBoxes on the file.
	public class NumericTextBox:TextBox
	{
		/// <summary>
		/// Holds the two integers passed to the constructor; this class never copies them into
		/// Location.
		/// </summary>
		private Point ptPosition;
		/// <summary>
		/// Static, so every cell gets the same 75 by 22 size and it can be read without an
		/// instance.
		/// </summary>
		public static readonly Size NumericTextBoxSize = new Size(75,22);

		/// <summary>
		/// A single font instance created once for the class and shared by every cell, not one per
		/// box.
		/// </summary>
		private static readonly System.Drawing.Font numericTextBoxFont = 
			new System.Drawing.Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (System.Byte)(0));

		/// <summary>
		/// Stays null when the two-argument constructor is used; OnKeyDown then goes straight to
		/// the base handling.
		/// </summary>
		protected KeyDownHandlerDelegate delKeyDownHandler;

		public NumericTextBox(int iPositionX, int iPositionY) : base()
		{
			ptPosition = new Point(iPositionX, iPositionY);
			BorderStyle = BorderStyle.FixedSingle;
			Font = numericTextBoxFont;
			Size = NumericTextBoxSize;
			TextAlign = HorizontalAlignment.Left;
		}
		
		public NumericTextBox(int iPositionX, int iPositionY, KeyDownHandlerDelegate mKeyDownHandler)
		 	: this(iPositionX, iPositionY)
		{
			delKeyDownHandler = mKeyDownHandler;
		}

		/// <summary>
		/// The delegate runs before base.OnKeyDown raises KeyDown, so any change it makes to e is
		/// what KeyDown subscribers see.
		/// </summary>
		protected override void OnKeyDown (KeyEventArgs e)
		{
			if(delKeyDownHandler != null)
				delKeyDownHandler(this, e);
			base.OnKeyDown (e);
		}

		protected override void OnEnter(EventArgs e) 
		{
			TextAlign = HorizontalAlignment.Left;
			base.OnEnter (e);
		}
		protected override void OnLeave(EventArgs e)
		{
			// Right-aligned once the user leaves the cell. The constructor sets Left, so a cell
			// that was never focused stays left-aligned.
			TextAlign = HorizontalAlignment.Right;
			base.OnLeave (e);
		}

		//
		//	Properties
		//

		public Point Position
		{
			get
			{
				return ptPosition;
			}

			set
			{
				ptPosition = value;
			}
		}
	}
	
	public class PositiveIntegerTextBox:NumericTextBox
	{
		public PositiveIntegerTextBox(int iPosX, int iPosY)
			:base(iPosX, iPosY)
		{
		}
		
		public PositiveIntegerTextBox(int iPositionX, int iPositionY, KeyDownHandlerDelegate 
			mKeyDownHandler):base(iPositionX, iPositionY, mKeyDownHandler)
		{
		}
		
		/// <summary>
		/// Setting Handled to true drops the character. Typing "12a" leaves "12", while Backspace
		/// still works because it is a control character.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char cControl = e.KeyChar;
			if(!Char.IsDigit(cControl) && !Char.IsControl(cControl))
				e.Handled = true;
			else 
				e.Handled = false;
				
			base.OnKeyPress(e);
		}
	}

	public class RealTextBox:NumericTextBox
	{
		public RealTextBox(int iPosX, int iPosY)
			:base(iPosX, iPosY)
		{
		}

		public RealTextBox(int iPositionX, int iPositionY, KeyDownHandlerDelegate 
			mKeyDownHandler):base(iPositionX, iPositionY, mKeyDownHandler)
		{
		}

		/// <summary>
		/// Each character is checked by itself, so whether the whole Text forms a number is left to
		/// the code that later reads it.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char cControl = e.KeyChar;
			// Digits, the decimal point, the minus sign and control characters pass through; any
			// other key is swallowed.
			if(!Char.IsDigit(cControl) && cControl != '.' && cControl != '-' && !Char.IsControl(cControl))
				e.Handled = true;
			else 
				e.Handled = false;

			base.OnKeyPress(e);
		}
	}
}
