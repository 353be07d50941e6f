/*
 * Hosts the program's pages in one frame and switches between them by the number passed to goPage.
 * The constructor reads the assembly version into strVersion and then opens the sign-in page. Each
 * top-bar button calls goPage with a fixed number. The fields are public, so state can be shared
 * through the window. In particular, mi is read when page 120 opens, so it has to be set before
 * that call.
 */
using System.Windows;
using CyroTo.Model;
using CyroTo.Page;

namespace CyroTo
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        public string strVersion = "";
        public string mToken = "";
        public MemberInfo mi;

        public MainWindow()
        {
            InitializeComponent();
            strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            goPage(1);
        }

        /// <summary>
        /// 페이지 이동: 1 로그인, 2 메인, 3 메뉴, 100 회원검색, 110 회원가입, 120 회원정보
        /// </summary>
        public void goPage(int page)
        {
            // The bar is hidden only on the sign-in page. A number with no case below, such as 5,
            // still shows the bar and leaves the frame where it was.
            topBar.Visibility = page == 1 ? Visibility.Collapsed : Visibility.Visible;
            switch (page)
            {
                case 1:
                    mainFrame.Navigate(new LoginPage());
                    break;
                case 2:
                    mainFrame.Navigate(new MainPage1());
                    break;
                case 3:
                    mainFrame.Navigate(new MainMenuPage());
                    break;
                case 100:
                    MemberSearchPage searchPage = new MemberSearchPage();
                    mainFrame.Navigate(searchPage);
                    searchPage.setNumberPadFocus();
                    break;
                case 110:
                    MemberRegPage regPage = new MemberRegPage();
                    mainFrame.Navigate(regPage);
                    regPage.setNumberPadFocus();
                    break;
                case 120:
                    MemberViewPage viewPage = new MemberViewPage();
                    // The member comes from mi as it stands at this call and is handed over before
                    // navigating.
                    viewPage.GetMemberInfo(mi);
                    mainFrame.Navigate(viewPage);
                    break;
            }
        }

        /// <summary>
        /// 작은 화면: 창 크기를 보이는 페이지에 맞춘다.
        /// </summary>
        public void SetSmallMode()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            goPage(2);
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            goPage(100);
        }

        private void btnReg_Click(object sender, RoutedEventArgs e)
        {
            goPage(110);
        }

        private void btnMenu_Click(object sender, RoutedEventArgs e)
        {
            goPage(3);
        }
    }
}
