/*
 * Confirmation panel that binds to itself. setMessage fills Title and the two message lines, and
 * each setter raises PropertyChanged so the XAML bindings redraw. The close button hides the
 * control and then raises COkClick so the host can react.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyroTo.Uc
{
    /// <summary>
    /// UCConfirmDialog01.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCConfirmDialog01 : UserControl, INotifyPropertyChanged
    {
        string _title;
        string _message1;
        string _message2;
        public string Title
        {
            get { return this._title; }
            set { this._title = value; this.OnPropertyChanged("Title"); }
        }
        public string Message1
        {
            get { return this._message1; }
            set { this._message1 = value; this.OnPropertyChanged("Message1"); }
        }
        public string Message2
        {
            get { return this._message2; }
            set { this._message2 = value; this.OnPropertyChanged("Message2"); }
        }

        public event RoutedEventHandler COkClick;

        public UCConfirmDialog01()
        {
            InitializeComponent();

            // The control is its own binding source, so bindings to Title, Message1 and Message2
            // resolve against these properties.
            this.DataContext = this;
        }

        public void setMessage(string title, string msg1, string msg2)
        {
            Title = title;
            Message1 = msg1;
            Message2 = msg2;
        }

        public void Refresh()
        {
            // Overwrites only Message1 with the current local time text, and Title and Message2
            // keep their values.
            Message1 = DateTime.Now.ToString();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Collapsed also removes the panel from layout. This happens before COkClick fires, so
            // handlers already see it closed.
            this.Visibility = Visibility.Collapsed;
            if (this.COkClick != null)
            {
                this.COkClick(this, new RoutedEventArgs());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the check and the
            // call cannot turn the invocation into a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
