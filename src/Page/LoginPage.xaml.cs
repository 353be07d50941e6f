/*
 * Signs a user in against the REST API and keeps the session for the main window. The constructor
 * fills in the saved id and password. When autologin is "true" it starts a one-shot timer that
 * calls LoginAction, and the Enter key in the password box and the button call it too. LoginAction
 * gets a token and then the agent user info. Only when both succeed does it save the credentials
 * and shop data to app configuration, switch the main window's page and turn autologin back on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using CyroTo.Model;
using CyroTo.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Threading;

namespace CyroTo.Page
{
    /// <summary>
    /// LoginPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Last token returned by GetAuth; it is also copied to MainWindow.mToken, which the other
        /// pages read for their requests.
        /// </summary>
        private string token = "";

        DispatcherTimer timer = new DispatcherTimer();

        private string mUserId = "";
        private string mPw = "";
        private string autologin = "";
        public LoginPage()
        {
            InitializeComponent();

            version.Content = (Application.Current.MainWindow as MainWindow).strVersion;


            mUserId = AppConfiguration.GetAppConfig("userid");
            mPw = AppConfiguration.GetAppConfig("userpw");
            // 비밀번호는 이 PC의 사용자 계정으로 암호화되어 저장된다; 풀리지 않는 값은 암호화 전에 저장된 그대로 쓴다.
            try
            {
                if (mPw.Length > 0) mPw = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(mPw), null, DataProtectionScope.CurrentUser));
            }
            catch (FormatException) { }
            catch (CryptographicException) { }
            autologin = AppConfiguration.GetAppConfig("autologin");

            if (mUserId.Length > 0)
            {
                tbId.Text = mUserId;
                tbPw.Password = mPw;
            }
            // Going through a 1 ms timer lets the constructor finish and the page appear before
            // the network login runs; timer_Tick stops the timer before anything else, so the
            // login fires only once.
            if (autologin.Equals("true"))
            {
                timer.Interval = TimeSpan.FromMilliseconds(1);
                timer.Tick += timer_Tick;
                timer.Start();
            }

        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();

            LoginAction();
        }

        private void tbPw_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                LoginAction();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            LoginAction();
        }

        private void LoginAction()
        {

            User user = new User();

            user.userId = tbId.Text;
            user.password = tbPw.Password;

            JObject auth = RestApi.GetAuth(user);

            if (auth == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            if (auth["token"] == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            token = auth["token"].ToString();
            (Application.Current.MainWindow as MainWindow).mToken = token;

            // An empty token means the server answered but did not accept the credentials, so
            // autologin is set to false and the next start does not log in with them
            // automatically.
            if (string.IsNullOrEmpty(token))
            {
                MessageBox.Show("로그인 정보를 다시 확인해 주세요.");
                AppConfiguration.SetAppConfig("autologin", "false");
                return;
            }


            //로그인성공시 사용자 토큰 얻어오기
            JObject userRes = RestApi.GetAgentUserInfo(token);

            // Nothing is saved unless this second call also succeeds, so a failed login leaves the
            // stored id, password and shop values as they were.
            if (userRes == null || userRes["shopCd"] == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            AppConfiguration.SetAppConfig("userid", user.userId);
            // The password is encrypted for the current Windows user with ProtectedData and
            // Base64-encoded, which is the form the constructor decodes.
            AppConfiguration.SetAppConfig("userpw", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(user.password), null, DataProtectionScope.CurrentUser)));

            AppConfiguration.SetAppConfig("shopCd", userRes["shopCd"].ToString());
            AppConfiguration.SetAppConfig("shopName", userRes["shopName"].ToString());
            AppConfiguration.SetAppConfig("usertoken", userRes["userToken"].ToString());

            (Application.Current.MainWindow as MainWindow).goPage(2);
            (Application.Current.MainWindow as MainWindow).SetSmallMode();

            // Autologin is set to true only here, after navigation, so an early return keeps its
            // previous value, except in the empty-token case above.
            AppConfiguration.SetAppConfig("autologin", "true");
        }

    }
}
