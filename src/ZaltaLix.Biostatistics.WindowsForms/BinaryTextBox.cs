/*
 * Restricts a numeric text box so that typed characters other than 0 and 1 are dropped in
 * OnKeyPress, while control keys such as Backspace still pass. Both constructors only forward the
 * position and the optional key-down handler to NumericTextBox.
 */
namespace ZaltaLix.Biostatistics.WindowsForms
{
    using System.Windows.Forms;

    public class BinaryTextBox : NumericTextBox
    {
        public BinaryTextBox(int iPosX, int iPosY) : base(iPosX, iPosY)
        {
        }

        public BinaryTextBox(int iPositionX, int iPositionY, KeyDownHandlerDelegate mKeyDownHandler) : base(iPositionX, iPositionY, mKeyDownHandler)
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            // Setting Handled to true drops the character; base.OnKeyPress then runs with that
            // decision already set.
            if (!this.IsBinary(c) && !char.IsControl(c))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
            base.OnKeyPress(e);
        }

        private bool IsBinary(char c)
        {
            if ((c != '0') && (c != '1'))
            {
                return false;
            }
            return true;
        }
    }
}
