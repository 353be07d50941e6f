using System.Windows;
using System.Windows.Controls;

namespace CyroTo.Page
{
    /// <summary>
    /// MainMenuPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainMenuPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Holds a MediaElement only; no media source or playback is set up in this code.
        /// </summary>
        public MainMenuPage()
        {
            InitializeComponent();
        }
    }
}
