/*
 * Looks up members by phone number and passes the chosen one to the main window.
 * SearchMemberAction runs from the search button or the number pad's Enter key. It sends the pad's
 * digits with the stored token, reports the match count in lbInfo and fills a list dialog.
 * Clicking a row stores that MemberInfo in MainWindow.mi, switches the page and resets the pad.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using CyroTo.Model;
using CyroTo.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Windows.Threading;

namespace CyroTo.Page
{
    /// <summary>
    /// MemberSearchPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MemberSearchPage : System.Windows.Controls.Page
    {
        public MemberSearchPage()
        {
            InitializeComponent();

            // The result list stays hidden until a search finds members.
            dlgList.Visibility = Visibility.Hidden;
            lbInfo.Content = "";
        }
        public void setNumberPadFocus()
        {
            numpad.tbNumber.Focus();
        }
        
        private void btnSearchMember_Click(object sender, RoutedEventArgs e)
        {
            SearchMemberAction();
        }

        public void SearchMemberAction()
        {
            lbInfo.Content = "";

            string tel = numpad.tbNumber.Text;

            // Input shorter than four characters is rejected before any request is made; hyphens
            // are removed only in the value that is sent.
            if (tel.Length < 4)
            {
                lbInfo.Content = "번호를 입력하세요.";
                return;
            }

            string accessToken = (Application.Current.MainWindow as MainWindow).mToken;

            JObject mr = RestApi.SearchMember(new JObject
            {
                ["hp"] = tel.Replace("-", ""),
                ["token"] = accessToken
            });
            if (mr == null)
            {
                lbInfo.Content = "서버를 확인해 주세요.";
                return;
            }

            // The response must contain a memberInfos array; an empty array is reported as no
            // member and does not show the list dialog.
            JArray jarray = (JArray)mr["memberInfos"];
            if (jarray.Count == 0)
            {
                lbInfo.Content = "회원이 존재하지 않습니다.";
                return;
            }
            else
            {
                lbInfo.Content = $"회원이 {jarray.Count}명 있습니다.";
            }


            List<MemberInfo> objMemberInfo = new List<MemberInfo>() { };

            for (int i = 0; i < jarray.Count; i++)
            {
                var mi = new MemberInfo();
                // Name is the last four characters of cell, e.g. a cell of "12-3456" gives "3456".
                mi.Name = jarray[i]["cell"].ToString().Substring(jarray[i]["cell"].ToString().Length - 4, 4);
                mi.Cell = jarray[i]["cell"].ToString();
                mi.MbrSn = long.Parse(jarray[i]["mbrSn"].ToString());
                mi.Memo = jarray[i]["memo"].ToString();
                objMemberInfo.Add(mi);
            }

            dlgList.Visibility = Visibility.Visible;
            memberListView.ItemsSource = objMemberInfo;

        }

        private void memberListView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MemberInfo mi = (MemberInfo)(sender as ListView).SelectedItem;

            // SelectedItem is null when the click lands outside a row, and then nothing changes.
            if (mi != null)
            {
                dlgList.Visibility = Visibility.Hidden;
                (Application.Current.MainWindow as MainWindow).mi = mi;
                (Application.Current.MainWindow as MainWindow).goPage(120);
                numpad.setClear();
                lbInfo.Content = "";
            }
        }

        private void numpad_KEnterAction(object sender, RoutedEventArgs e)
        {
            SearchMemberAction();
        }
        
    }
}
