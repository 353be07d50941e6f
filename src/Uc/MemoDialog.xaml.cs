/*
 * Modal prompt window that shows a question with a pre-filled answer, exposes the edited text
 * through Answer, and closes with a true DialogResult when OK is clicked.
 */
using System.Windows;

namespace CyroTo.Uc
{
    /// <summary>
    /// MemoDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MemoDialog : Window
    {
        public MemoDialog(string question, string defaultAnswer = "")
        {
            InitializeComponent();
            lblQuestion.Content = question;
            txtAnswer.Text = defaultAnswer;
        }

        public string Answer
        {
            get { return txtAnswer.Text; }
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Runs after the first render, so the text box is on screen and can take focus.
        /// </summary>
        private void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // Selecting all lets the first keystroke replace the default answer.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }
    }
}
