/*
 * A dialog control whose title and two message lines are bound to its own properties, with an
 * optional CODE_128 barcode image. Each property setter raises PropertyChanged, and because the
 * control is its own DataContext, the bound text refreshes. The Yes button hands the decision to
 * CLeftClick subscribers; the No button only collapses the control.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyroTo.Uc
{
    /// <summary>
    /// UCSelectDialog01.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCSelectDialog01 : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by the Yes button with this control as sender; with no subscriber, Yes does
        /// nothing.
        /// </summary>
        public event RoutedEventHandler CLeftClick;

        #region BindProperty 선언
        private string _background;
        /// <summary>
        /// The change notification uses the property name as spelled, Backgroud, which bindings
        /// must match.
        /// </summary>
        public string Backgroud
        {
            get { return _background;}
            set {
                _background = value;
                OnPropertyChanged("Backgroud");
            }
        }
        private string _title;
        public string Title
        {
            get { return _title;}
            set {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
        private string _message1;
        public string Message1
        {
            get { return _message1;}
            set {
                _message1 = value;
                OnPropertyChanged("Message1");
            }
        }
        private string _message2;
        public string Message2
        {
            get { return _message2;}
            set {
                _message2 = value;
                OnPropertyChanged("Message2");
            }
        }
        #endregion
        public UCSelectDialog01()
        {
            InitializeComponent();
            // Binding to itself lets the property setters reach the XAML bindings.
            this.DataContext = this;
            // The barcode stays hidden until setBarcode is called.
            barcode.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Each assignment raises its own PropertyChanged, one per text.
        /// </summary>
        public void setMessage(string title, string msg1, string msg2)
        {
            this.Title = title;
            this.Message1 = msg1;
            this.Message2 = msg2;
        }
        /// <summary>
        /// Draws the code (the coupon number) as a barcode into the image and shows it.
        /// </summary>
        public void setBarcode(string code)
        {
            // Encodes at a width of 300 and a height of 80.
            var writer = new ZXing.Presentation.BarcodeWriter
            {
                Format = ZXing.BarcodeFormat.CODE_128,
                Options = new ZXing.Common.EncodingOptions { Width = 300, Height = 80 }
            };
            barcode.Source = writer.Write(code);
            barcode.Visibility = Visibility.Visible;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            if(CLeftClick != null)
            {
                CLeftClick(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// No raises no event, so owners can only see the cancel through Visibility.
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        #region implements INotifyPropertyChanged member
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Raising is skipped when nothing is subscribed.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
