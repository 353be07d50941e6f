/*
 * Lets staff pick a stamp count from 1 to 30 and send it as a stamp save request for the member
 * held on the main window. The count lives in mStampCount and is shown in lbStampCnt with the 개
 * suffix. It goes back to 1 after a successful save or when No is pressed. Once the server
 * answers, with success or an error code, the main window goes to page 2 in small mode. A null
 * response only shows a message and stays on the dialog.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CyroTo.Model;
using CyroTo.Util;

namespace CyroTo.Uc
{
    /// <summary>
    /// UCStampDialog01.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCStampDialog01 : UserControl
    {
        /// <summary>
        /// The constructor sets this to 1; the plus and minus handlers keep it between 1 and 30.
        /// </summary>
        int mStampCount = 0;
        public UCStampDialog01()
        {
            InitializeComponent();
            this.DataContext = this;
            mStampCount = 1;
        }

        private void lbStampMinus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mStampCount--;
            // Minus clamps at 1: from 1 it drops to 0 and is set back to 1.
            if (mStampCount == 0) mStampCount = 1;
            lbStampCnt.Content = string.Format("{0}개", mStampCount);
        }

        private void lbStampPlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Plus stops at 30, so a click at 30 changes nothing.
            if (mStampCount < 30)
            {
                mStampCount++;
                lbStampCnt.Content = string.Format("{0}개", mStampCount);
            }
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            string shopCd = AppConfiguration.GetAppConfig("shopCd");
            // 스탬프 적립 전문생성
            StampSaveReq req = new StampSaveReq();
            req.brand_id = "00000002";
            req.branch_id = shopCd;
            req.pos_no = "0001";
            // The order number is O, the shop code, the pos number and a 14-digit timestamp, e.g.
            // shop code 123 gives O1230001 followed by the timestamp; two saves in the same second
            // share it.
            string orderNo = string.Format("O{0}{1}{2}", shopCd, req.pos_no, DateTime.Now.ToString("yyyyMMddHHmmss"));
            req.order_no = orderNo;
            req.conf_no = "";
            req.barcode_no = "";
            // The phone number comes from mi on the main window, which must be set before Yes is
            // pressed.
            req.hp = ((MainWindow)Application.Current.MainWindow).mi.Cell;
            req.total_product_cnt = mStampCount.ToString();
            req.total_price = "0";
            // A single zero-priced cart line carries the stamp count as its quantity, matching
            // total_product_cnt.
            List<CartGood> goods = new List<CartGood>();
            CartGood good = new CartGood();
            good.code = "99990001"; // 스탬프적립상품 코드
            good.name = "스탬프적립상품"; // 스탬프적립상품 명
            good.price = 0;
            good.count = mStampCount;
            good.totalprice = 0;
            goods.Add(good);
            req.goods = goods;

            JObject res = RestApi.StampSave(((MainWindow)Application.Current.MainWindow).mToken, req);
            if (res == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }
            // Only resultCd 0000 resets the count; other codes show the code and message, and both
            // paths then navigate below.
            if (res["resultCd"].ToString().Equals("0000"))
            {
                mStampCount = 1;
                lbStampCnt.Content = string.Format("{0}개", mStampCount);
                MessageBox.Show("적립이 완료되었습니다.");
            }
            else
            {
                MessageBox.Show(string.Format("{0} : {1}", res["resultCd"].ToString(), res["resultMsg"].ToString()));
            }
            ((MainWindow)Application.Current.MainWindow).goPage(2);
            ((MainWindow)Application.Current.MainWindow).SetSmallMode();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            mStampCount = 1;
            lbStampCnt.Content = string.Format("{0}개", mStampCount);
            this.Visibility = Visibility.Collapsed;
        }
    }
}
