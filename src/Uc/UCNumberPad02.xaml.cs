/*
 * Short numeric keypad that holds four digits by default. Digit buttons append to sb up to
 * MaxLength, the reset key empties it, and the backspace key drops the last digit. tbNumber
 * mirrors the buffer without formatting, and pressing Return raises KEnterAction for the host.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyroTo.Uc
{
    public partial class UCNumberPad02 : UserControl
    {
        public event RoutedEventHandler KEnterAction;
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
        public UCNumberPad02()
        {
            this.InitializeComponent();

            this.DataContext = this;
            this.MaxLength = 4;
        }

        public void setClear()
        {
            sb.Clear();
            tbNumber.Clear();
        }

        private void funcSetPhoneNumber()
        {
            // The display is rewritten only while the buffer holds fewer than five characters.
            // With the default MaxLength of 4, that covers every state.
            if (sb.Length < 5)
            {
                tbNumber.Text = sb.ToString();
            }            
            // Keeps the caret at the end and focus in the box after every change.
            tbNumber.Select(tbNumber.Text.Length, 0);
            tbNumber.Focus();
        }

        private void num00_Click(object sender, RoutedEventArgs e)
        {
            if (sb.Length < MaxLength)
            {
                sb.Append(((Button)sender).Content.ToString());
                funcSetPhoneNumber();
            }
        }

        private void numf01_Click(object sender, RoutedEventArgs e)
        {
            setClear();
            // Redraws after clearing so focus returns to the now empty box.
            funcSetPhoneNumber();

        }

        private void numf02_Click(object sender, RoutedEventArgs e)
        {
            if (sb.Length > 0)
            {
                string retVal = sb.ToString();
                sb.Clear();
                sb.Append(retVal.Substring(0, retVal.Length - 1));
                funcSetPhoneNumber();
            }
        }
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Only the Return key raises the event, and only when a handler is attached.
            if (e.Key == Key.Return && this.KEnterAction != null)
            {
                this.KEnterAction(this, new RoutedEventArgs());
            }
        }
    }
}
