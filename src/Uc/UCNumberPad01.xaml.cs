/*
 * Phone-number keypad. Digit buttons append to the shared StringBuilder sb, and funcSetPhoneNumber
 * redraws tbNumber as groups of 3, 4 and the rest, joined by dashes. The buffer starts as "010".
 * The reset key clears it and restores that prefix, the backspace key drops the last digit, and
 * appends stop at 11 characters.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CyroTo.Uc
{
    public partial class UCNumberPad01 : UserControl
    {
        public string Title
        {
            get;
            set;
        }
        public int MaxLength
        {
            get;
            set;
        }
        public StringBuilder sb = new StringBuilder();
        public UCNumberPad01()
        {
            this.InitializeComponent();

            this.DataContext = this;
            sb.Append("010");
            funcSetPhoneNumber();
        }

        /// <summary>
        /// Leaves the buffer empty, without the "010" prefix; call add010 to put it back.
        /// </summary>
        public void setClear()
        {
            sb.Clear();
            tbNumber.Clear();
        }
        public void add010()
        {
            sb.Append("010");
            funcSetPhoneNumber();
        }
        private void funcSetPhoneNumber()
        {
            if (sb.Length < 4)
            {
                tbNumber.Text = sb.ToString();
            }
            else if (sb.Length >= 4 && sb.Length < 8)
            {
                // Example: the buffer 01012 (length 5) shows as 010-12.
                tbNumber.Text = sb.ToString().Substring(0, 3) + "-" + sb.ToString().Substring(3, sb.Length-3);
            }
            else
            {
                // Example: 01012345678 (length 11) shows as 010-1234-5678, and length 8 gives a
                // one-digit last group.
                tbNumber.Text = sb.ToString().Substring(0, 3) + "-" + sb.ToString().Substring(3, 4) + "-" + sb.ToString().Substring(7, sb.Length - 7);
            }
            // Puts the caret after the last character so the number reads as typed.
            tbNumber.Select(tbNumber.Text.Length, 0);
            tbNumber.Focus();
        }

        private void num00_Click(object sender, RoutedEventArgs e)
        {
            // 11 digits fill a 3-4-4 number, so further presses are ignored.
            if (sb.Length < 11)
            {
                // The pressed button's Content text is what gets appended, so any button wired to
                // this handler adds its own label.
                sb.Append(((Button)sender).Content.ToString());
                funcSetPhoneNumber();
            }
        }

        private void numf01_Click(object sender, RoutedEventArgs e)
        {
            setClear();
            // setClear leaves the buffer empty, so the prefix is re-added here before redrawing.
            sb.Append("010");
            funcSetPhoneNumber();

        }

        private void numf02_Click(object sender, RoutedEventArgs e)
        {
            if (sb.Length > 0)
            {
                string retVal = sb.ToString();
                sb.Clear();
                // Rebuilds the buffer without its last character. Backspacing can also erase the
                // "010" prefix.
                sb.Append(retVal.Substring(0, retVal.Length - 1));
                funcSetPhoneNumber();
            }
        }
    }    
}
