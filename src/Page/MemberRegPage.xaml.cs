/*
 * Registers a new member from the phone number typed on the number pad and shows the result in a
 * dialog. On success it looks the member up, stores it on the main window and moves to page 120.
 * After each registration call, a one-second DispatcherTimer counts down five ticks before it
 * closes the dialog and does the lookup. Pressing the dialog's OK does the same lookup at once.
 * isSuccess carries the last result to whichever of the two handlers runs first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using CyroTo.Model;
using CyroTo.Util;

namespace CyroTo.Page
{
    /// <summary>
    /// MemberRegPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MemberRegPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// TimerCounter holds the ticks left and isSuccess whether the last registration returned
        /// 0000; both are set again on each registration.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        private int TimerCounter = 5;
        private bool isSuccess = false;

        public MemberRegPage()
        {
            InitializeComponent();
            dlg.Visibility = Visibility.Collapsed;
        }
        public void setNumberPadFocus()
        {
            numpad.tbNumber.Focus();
        }

        private void btnAddMember_Click(object sender, RoutedEventArgs e)
        {
            string number = numpad.tbNumber.Text;
            // Shorter input is ignored without a message; the length counts any dashes, which are
            // stripped before sending.
            if (number.Length >= 11)
            {
                string token = ((MainWindow)Application.Current.MainWindow).mToken;
                // 신규 고객 생성
                string shop_cd = AppConfiguration.GetAppConfig("shopCd");
                var res = RestApi.AddTMember(new JObject
                {
                    ["hp"] = number.Replace("-", ""),
                    ["token"] = token,
                    ["joinType"] = "PC",
                    ["shop_cd"] = shop_cd
                });
                if (res == null)
                {
                    MessageBox.Show("서버를 확인해 주세요.");
                    return;
                }

                // 메시지 표시
                timer.Interval = TimeSpan.FromSeconds(1);
                // Removing the handler before adding it keeps a single subscription across
                // repeated registrations, so each tick lowers the counter only once.
                timer.Tick -= timer_Tick;
                timer.Tick += timer_Tick;
                // Five one-second ticks close the dialog after about five seconds.
                TimerCounter = 5;
                timer.Start();
                dlg.Visibility = Visibility.Visible;
                // Only resultCd 0000 counts as success; every other code is shown as an
                // already-registered member.
                if (res["resultCd"].ToString().Equals("0000"))
                {
                    dlg.setMessage("성공", "회원가입을", "성공하였습니다.");
                    isSuccess = true;
                }
                else
                {
                    dlg.setMessage("실패", "이미 가입된", "회원입니다.");
                    isSuccess = false;
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            TimerCounter--;
            // On the fifth tick the dialog closes and the timer stops; the lookup runs only after
            // a successful registration.
            if (TimerCounter == 0)
            {
                dlg.Visibility = Visibility.Collapsed;
                timer.Stop();
                if (isSuccess)
                {
                    string token = ((MainWindow)Application.Current.MainWindow).mToken;
                    // Searches by the number still on the pad; the ?. turns a null response into a
                    // null list.
                    JArray jArrayObject = (JArray)RestApi.SearchMember(new JObject
                    {
                        ["hp"] = numpad.tbNumber.Text.Replace("-",""),
                        ["token"] = token
                    })?["memberInfos"];

                    // The pad is cleared and add010 is called before any navigation, whether or
                    // not a member was found.
                    numpad.setClear();
                    numpad.add010();
                    // Navigates only when exactly one member matches; a null list, no match or
                    // several matches leave the page as it is.
                    if (jArrayObject?.Count == 1)
                    {
                        MemberInfo mi = new MemberInfo();
                        // Name is the last four characters of cell, e.g. 01012345678 gives 5678,
                        // so cell needs at least four characters.
                        mi.Name = jArrayObject[0]["cell"].ToString().Substring(jArrayObject[0]["cell"].ToString().Length - 4, 4);
                        mi.Cell = jArrayObject[0]["cell"].ToString();
                        mi.MbrSn = long.Parse(jArrayObject[0]["mbrSn"].ToString());
                        mi.Memo = jArrayObject[0]["memo"].ToString();
                        ((MainWindow)Application.Current.MainWindow).mi = mi;
                        ((MainWindow)Application.Current.MainWindow).goPage(120);
                    }
                }
            }
        }

        /// <summary>
        /// Stopping the timer first keeps timer_Tick from repeating the lookup; the rest matches
        /// timer_Tick's success path.
        /// </summary>
        private void dlg_COkClick(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            if (isSuccess)
            {
                string token = ((MainWindow)Application.Current.MainWindow).mToken;
                JArray jArrayObject = (JArray)RestApi.SearchMember(new JObject
                {
                    ["hp"] = numpad.tbNumber.Text.Replace("-", ""),
                    ["token"] = token
                })?["memberInfos"];

                numpad.setClear();
                numpad.add010();
                if (jArrayObject?.Count == 1)
                {
                    MemberInfo mi = new MemberInfo();
                    mi.Name = jArrayObject[0]["cell"].ToString().Substring(jArrayObject[0]["cell"].ToString().Length - 4, 4);
                    mi.Cell = jArrayObject[0]["cell"].ToString();
                    mi.MbrSn = long.Parse(jArrayObject[0]["mbrSn"].ToString());
                    mi.Memo = jArrayObject[0]["memo"].ToString();
                    ((MainWindow)Application.Current.MainWindow).mi = mi;
                    ((MainWindow)Application.Current.MainWindow).goPage(120);
                }

            }
        }
    }
}
