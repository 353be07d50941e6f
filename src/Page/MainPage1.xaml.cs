/*
 * Shows the signed-in user id and shop name from app configuration, opens the admin site with the
 * stored token, logs out by blanking the stored login keys, and exports the shop's customer list
 * to an Excel workbook. The export asks for confirmation on the UI thread, then runs the REST call
 * and the Excel automation on a BackgroundWorker. Every outcome comes back as a message string, or
 * as an exception, which the completion handler shows. Configuration values are read once in the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CyroTo.Util;
using Newtonsoft.Json.Linq;
using System.Diagnostics;

namespace CyroTo.Page
{
    /// <summary>
    /// MainPage1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainPage1 : System.Windows.Controls.Page
    {
        /// <summary>
        /// Filled once by the constructor; admintoken goes to the admin site and shopname names the
        /// exported file.
        /// </summary>
        private string admintoken = "";
        private string shopname;
        private string userid;

        public MainPage1()
        {
            InitializeComponent();
            shopname = AppConfiguration.GetAppConfig("shopName");
            userid = AppConfiguration.GetAppConfig("userid");
            admintoken = AppConfiguration.GetAppConfig("usertoken");
            this.userName.Text = userid;
            this.shopName.Text = shopname;
        }

        private void goHomepage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the admin login address with the stored token placed in its query string,
            // using the system's default handler for web links.
            Process.Start(string.Format("https://admin.example/Login/LoginTokenAction?USR_TOKN={0}", admintoken));
        }

        private void logOut_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Blanks each stored login and shop key, autologin included, then switches the main
            // window to page 1.
            AppConfiguration.SetAppConfig("userid", "");
            AppConfiguration.SetAppConfig("userpw", "");
            AppConfiguration.SetAppConfig("shopCd", "");
            AppConfiguration.SetAppConfig("shopName", "");
            AppConfiguration.SetAppConfig("usertoken", "");
            AppConfiguration.SetAppConfig("autologin", "");
            ((MainWindow)Application.Current.MainWindow).goPage(1);
        }

        private void downloadExcel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MessageBox.Show("엑셀 파일을 다운로드 하시겠습니까?", "확인", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The token is read here on the UI thread and captured by the lambda, so the
                // worker thread never touches MainWindow.
                string token = ((MainWindow)Application.Current.MainWindow).mToken;
                // 백그라운드 작업 시작
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (s, args) => Worker_DoWork(s, args, token); 
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                worker.RunWorkerAsync();

            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e, string token)
        {
            
            // Runs on the worker thread; a null response or a null memberInfos list ends the work
            // with a message instead of an exception.
            var res = RestApi.GetAgentCustomerInfos(new JObject
            {
                ["token"] = token,
            });
            if (res == null)
            {
                e.Result = "서버를 확인해 주세요.";
                return;
            }


            var dataItems = (JArray)res["memberInfos"];
            if (dataItems == null)
            {
                e.Result = "데이터를 확인해 주세요.";
                return;
            }


            // 엑셀 객체 생성
            var excelApp = new Microsoft.Office.Interop.Excel.Application();
            try
            {
                excelApp.Workbooks.Add();
                var excelSheet = (Microsoft.Office.Interop.Excel._Worksheet)excelApp.ActiveSheet;

                // 컬럼 설정
                string[] headers = { "번호", "대리점명", "고객명", "전화번호", "총발행스탬프수", "현재스탬프수", "총발행쿠폰수", "사용가능쿠폰수", "사용한쿠폰수" };
                for (int i = 0; i < headers.Length; i++)
                {
                    excelSheet.Cells[1, i + 1] = headers[i];
                    // Width is twice the header's character count, e.g. 고객명 (3 characters) gives
                    // 6.
                    excelSheet.Columns[i + 1].ColumnWidth = headers[i].Length * 2;
                }

                // 데이터 시작 줄 설정
                int row = 2;
                string shopNameText = string.Empty;
                // Controls belong to the UI thread, so the shop name text is read through
                // Dispatcher.Invoke, which blocks until the value is copied.
                this.Dispatcher.Invoke(() => shopNameText = this.shopName.Text);

                foreach (var item in dataItems)
                {
                    // Column A is a 1-based running number: data starts on row 2, so row 2 gets 1.
                    excelSheet.Cells[row, "A"] = row - 1;
                    excelSheet.Cells[row, "B"] = shopNameText;
                    excelSheet.Cells[row, "C"] = item["mbrNm"];
                    // Each record needs cell, totReqStp, totCpnIf and totCpnUf; a missing or
                    // non-numeric value throws, ending the export, and the completion handler
                    // shows the exception message.
                    excelSheet.Cells[row, "D"] = FormatPhoneNumber(item["cell"].ToString());
                    excelSheet.Cells[row, "E"] = item["totReqStp"];
                    // Column F is the total stamp count modulo 10, e.g. 23 stamps gives 3.
                    excelSheet.Cells[row, "F"] = int.Parse(item["totReqStp"].ToString()) % 10;
                    // Column G is the sum of the two coupon counts written to H and I, e.g. 2 and
                    // 5 give 7.
                    excelSheet.Cells[row, "G"] = int.Parse(item["totCpnIf"].ToString()) + int.Parse(item["totCpnUf"].ToString());
                    excelSheet.Cells[row, "H"] = item["totCpnIf"];
                    excelSheet.Cells[row, "I"] = item["totCpnUf"];
                    row++;
                }

                // The file name carries the time down to the second, so exports made in different
                // seconds get different names.
                string localtime = DateTime.Now.ToString("yyyyMMddHHmmss");
                // 엑셀 파일 저장
                string savePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) +
                                  "\\" + shopname + "_" + localtime + "_고객현황" + ".xlsx";
                // Saved on the desktop as shop name, timestamp and 고객현황, with the .xlsx extension.
                excelSheet.SaveAs(savePath);

                // 작업 완료 메시지 전달
                e.Result = $"엑셀 파일이 저장되었습니다: {savePath}";
            }
            finally
            {
                // Quits Excel after saving, or after a failure, so the automation instance does not
                // stay running.
                excelApp.Quit();
            }

        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Every DoWork path that ends sets Result to a message string; a failed run leaves its
            // exception in Error instead. Either is shown on the UI thread.
            MessageBox.Show(e.Error != null ? e.Error.Message : e.Result.ToString());
        }


        private string FormatPhoneNumber(string phoneNumber)
        {
            if (phoneNumber.Length == 10)
            {
                // Ten characters split 3-3-4, e.g. 0311234567 becomes 031-123-4567; eleven split
                // 3-4-4, e.g. 01012345678 becomes 010-1234-5678. Text of the right length that is
                // not all digits does not match and comes back unchanged.
                return Regex.Replace(phoneNumber, @"(\d{3})(\d{3})(\d{4})", "$1-$2-$3");
            }
            else if (phoneNumber.Length == 11)
            {
                return Regex.Replace(phoneNumber, @"(\d{3})(\d{4})(\d{4})", "$1-$2-$3");
            }
            return phoneNumber; // If it doesn't match the expected lengths, return it as-is
        }
    }
}
