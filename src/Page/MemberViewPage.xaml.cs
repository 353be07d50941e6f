/*
 * Shows one member's stamps and coupons and lets the user use or restore coupons, cancel stamp
 * saves and edit the memo. GetMemberInfo must be called first: it stores the member, fetches the
 * detail data and rebuilds both lists. Clicking a list row opens a confirmation dialog and
 * remembers the row. The dialog's left button runs the matching action, which posts to the REST
 * API with the main window's token. On result code "0000" the action calls GetMemberInfo again so
 * the counts and lists show the change.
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
using CyroTo.Uc;

namespace CyroTo.Page
{
    /// <summary>
    /// MemberViewPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MemberViewPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Set by GetMemberInfo and read by every action and by the memo edit, which all expect it
        /// to be set already.
        /// </summary>
        private MemberInfo mMemberInfo;
        /// <summary>
        /// Coupon row from the last click in the coupon list, set even when no dialog opens; the
        /// confirm handler checks its status again.
        /// </summary>
        private CouponDataInfo mCurrentCdi;
        /// <summary>
        /// Stamp row last offered for cancellation; it is set only when the cancel dialog opens.
        /// </summary>
        private StampDataInfo mCurrentStampInfoItem;

        /// <summary>
        /// Sent as total_product_cnt when a coupon is used.
        /// </summary>
        private int mStampCount = 1;

        public MemberViewPage()
        {
            InitializeComponent();

        }

        public void GetMemberInfo(MemberInfo mi)
        {
            // Dialogs are closed first, so a reload after an action does not leave one open over
            // the new data.
            dlgStamp.Visibility = Visibility.Collapsed;
            dlgStampSaveCancel.Visibility = Visibility.Collapsed;
            dlgCouponUse.Visibility = Visibility.Collapsed;

            mMemberInfo = mi;

            lbName.Content = mi.Name;
            lbCell.Content = mi.Cell;
            lbMemo.Content = mi.Memo;

            string accessToken = (Application.Current.MainWindow as MainWindow).mToken;

            // Hyphens are stripped from the phone here, as in the member search.
            JObject mdi = RestApi.MemberDetailInfo(new JObject
            {
                ["hp"] = mi.Cell.Replace("-", ""),
                ["token"] = accessToken,
                ["mbrsn"] = mi.MbrSn
            });
            if (mdi == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            lbStampCnt.Content = $"{mdi["stampCount"].ToString()}개";
            lbCouponCnt.Content = $"{mdi["couponCount"].ToString()}개";

            // Both arrays must be in the response; an empty array sets the list's ItemsSource to
            // null.
            JArray jsArray = (JArray)mdi["stampLists"];
            JArray jcArray = (JArray)mdi["couponLists"];

            if (jsArray.Count == 0)
            {
                stampListView.ItemsSource = null;
            }
            else
            {
                //스탬프 리스트
                var objStampInfo = new List<StampDataInfo>() { };

                for (int i = 0; i < jsArray.Count; i++)
                {
                    var sdi = new StampDataInfo();
                    // The keys keep the server's mixed casing, e.g. stP_CONF_NO; JObject lookups
                    // are case-sensitive, so they must match exactly.
                    sdi.STP_CONF_NO = jsArray[i]["stP_CONF_NO"].ToString();
                    sdi.ORD_NO = jsArray[i]["orD_NO"].ToString();
                    sdi.REQ_STP = int.Parse(jsArray[i]["reQ_STP"].ToString());
                    sdi.CNCL_YN = jsArray[i]["cncL_YN"].ToString();

                    // The registration time comes from STP_CONF_NO itself: the 14 characters after
                    // position 8 are read as yyyyMMddHHmmss and rebuilt as yyyy-MM-dd HH:mm:ss, so
                    // the number needs at least 22 characters.
                    string dt = jsArray[i]["stP_CONF_NO"].ToString().Substring(8);
                    var madt = dt.Substring(0, 4) + "-" + dt.Substring(4, 2) + "-" + dt.Substring(6, 2);
                    var matm = dt.Substring(8, 2) + ":" + dt.Substring(10, 2) + ":" + dt.Substring(12, 2);

                    sdi.REG_DTIME = madt + " " + matm;

                    objStampInfo.Add(sdi);
                }
                stampListView.ItemsSource = objStampInfo;
            }

            if (jcArray.Count == 0)
            {
                couponListView.ItemsSource = null;
            }
            else
            {
                //쿠폰 리스트
                var objCouponInfo = new List<CouponDataInfo>() { };

                for (int i = 0; i < jcArray.Count; i++)
                {
                    var cdi = new CouponDataInfo();
                    cdi.CPN_NO = jcArray[i]["cpN_NO"].ToString();
                    cdi.AVAL_TERM_END_DT = jcArray[i]["avaL_TERM_END_DT"].ToString();

                    // Status codes become display labels, and the handlers below compare against
                    // these labels, so the label text also decides which action a row offers; a
                    // code other than IF, UF or IC leaves CPN_STAT unset.
                    if (jcArray[i]["cpN_STAT"].ToString().Equals("IF"))
                    {
                        cdi.CPN_STAT = "사용가능";
                    }
                    else if (jcArray[i]["cpN_STAT"].ToString().Equals("UF"))
                    {
                        cdi.CPN_STAT = "사용완료";
                    }
                    else if (jcArray[i]["cpN_STAT"].ToString().Equals("IC"))
                    {
                        cdi.CPN_STAT = "발행취소";
                    }

                    cdi.CPN_NM = jcArray[i]["cpN_NM"].ToString();
                    cdi.GUID_TXT = jcArray[i]["guiD_TXT"].ToString();
                    cdi.CONF_NO = jcArray[i]["conF_NO"].ToString();

                    // conF_DTIME may be missing from a coupon, and it is then stored as an empty
                    // string.
                    if (jcArray[i]["conF_DTIME"] != null)
                    {
                        cdi.CONF_DTIME = jcArray[i]["conF_DTIME"].ToString();
                    }
                    else
                    {
                        cdi.CONF_DTIME = "";
                    }

                    objCouponInfo.Add(cdi);
                }
                couponListView.ItemsSource = objCouponInfo;
            }

        }

        private void couponListView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mCurrentCdi = (CouponDataInfo)(sender as ListView).SelectedItem;
            System.Windows.Point mouseXY = e.GetPosition(this);
           
            if (mCurrentCdi != null)
            {
                // Only clicks with an X position on the page under 350 open a dialog; clicks
                // further right select the row without acting on it.
                if (mouseXY.X < 350)
                {
                    // A usable coupon offers use and a used coupon offers restoring; a cancelled
                    // coupon opens nothing.
                    if (mCurrentCdi.CPN_STAT.Equals("사용가능"))
                    {
                        dlgCouponUse.Visibility = Visibility.Visible;
                        dlgCouponUse.setMessage("쿠폰사용하기", "발행된 쿠폰을 .", "사용합니다");
                        dlgCouponUse.setBarcode(mCurrentCdi.CPN_NO);
                        dlgCouponUse.Backgroud = "#ff7823";
                    }
                    else if (mCurrentCdi.CPN_STAT.Equals("사용완료"))
                    {
                        dlgCouponUse.Visibility = Visibility.Visible;
                        dlgCouponUse.setMessage("쿠폰사용취소", "사용된 쿠폰을 ", "복원합니다.");
                        dlgCouponUse.setBarcode(mCurrentCdi.CPN_NO);
                        dlgCouponUse.Backgroud = "#ff7823";
                    }
                }
            }
        }

        private void lbStampCnt_Click(object sender, RoutedEventArgs e)
        {
            // Shows dlgStamp; in this page only GetMemberInfo hides it again.
            dlgStamp.Visibility = Visibility.Visible;
        }

        //스탬프
        private void stampListView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StampDataInfo selectedItem = (StampDataInfo)(sender as ListView).SelectedItem;
            System.Windows.Point mouseXY = e.GetPosition(this);
            if (selectedItem != null)
            {
                if (mouseXY.X < 350)
                {
                    // Stamp saves already cancelled (CNCL_YN "Y") are not offered for cancelling
                    // again.
                    if (!selectedItem.CNCL_YN.Equals("Y"))
                    {
                        dlgStampSaveCancel.Visibility = Visibility.Visible;
                        dlgStampSaveCancel.setMessage("스탬프적립취소", "적립된스탬프를", "취소합니다.");
                        dlgStampSaveCancel.Backgroud = "#ff7823";
                        mCurrentStampInfoItem = selectedItem;
                    }
                }
            }
        }
        /// <summary>
        /// The left button confirms: the cancel is sent by order number after CNCL_YN is checked
        /// again, and the dialog closes either way.
        /// </summary>
        private void dlgStampSaveCancel_CLeftClick(object sender, RoutedEventArgs e)
        {
            if (mCurrentStampInfoItem != null)
            {
                if (!mCurrentStampInfoItem.CNCL_YN.Equals("Y"))
                {
                    StampSaveCancelAction(mCurrentStampInfoItem.ORD_NO);
                }
            }
            dlgStampSaveCancel.Visibility = Visibility.Collapsed;
        }
        private void dlgCouponUse_CLeftClick(object sender, RoutedEventArgs e)
        {
            if (mCurrentCdi != null)
            {
                // A use is sent by coupon number. Restoring needs the confirmation number from the
                // earlier use, so a used coupon with an empty CONF_NO only closes the dialog.
                if (mCurrentCdi.CPN_STAT.Equals("사용가능"))
                {
                    CouponUseAction(mCurrentCdi.CPN_NO);
                }
                else if (mCurrentCdi.CPN_STAT.Equals("사용완료"))
                {
                    if(mCurrentCdi.CONF_NO.Length > 0)
                    {
                        CouponUseCancelAction(mCurrentCdi.CONF_NO);
                    }
                }
            }

            dlgCouponUse.Visibility = Visibility.Collapsed;
        }

        private void CouponUseAction(string couponNo)
        {

            string shopCd = AppConfiguration.GetAppConfig("shopCd");

            //쿠폰 사용하기
            StampSaveReq ssd = new StampSaveReq();

            // brand_id and pos_no are fixed values; branch_id comes from the shopCd saved at
            // login.
            ssd.brand_id = "00000002";
            ssd.branch_id = shopCd;
            ssd.pos_no = "0001";

            // The order number is "O", then shopCd, then pos_no, then local time as
            // yyyyMMddHHmmss; e.g. shopCd "S1" gives "OS10001" followed by 14 time digits.
            string orderNo = string.Format("O{0}{1}{2}", shopCd, ssd.pos_no, DateTime.Now.ToString("yyyyMMddHHmmss"));

            ssd.order_no = orderNo;
            ssd.conf_no = "";
            // The coupon number travels in barcode_no; conf_no stays empty for a new use.
            ssd.barcode_no = couponNo;

            ssd.hp = mMemberInfo.Cell;
            ssd.total_product_cnt = mStampCount.ToString();
            ssd.total_price = "0";

            // A single goods line with count 1 and zero price is sent, matching total_price "0".
            IList<CartGood> ilst = new List<CartGood>();

            CartGood cg = new CartGood();

            cg.code = "99990002";
            cg.name = "쿠폰사용상품";
            cg.price = 0;
            cg.count = 1;
            cg.totalprice = 0;

            ilst.Add(cg);
            ssd.goods = ilst;


            string accessToken = (Application.Current.MainWindow as MainWindow).mToken;

            JObject r = RestApi.CouponUse(accessToken, ssd);
            if (r == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            // Only "0000" counts as success, and the member is reloaded before the message so the
            // lists already show the change.
            if (r["resultCd"].ToString().Equals("0000"))
            {
                GetMemberInfo(mMemberInfo);
                MessageBox.Show("쿠폰 사용 완료되었습니다."); 
            }
            else
            {
                // Any other code is shown with its resultMsg, and the lists stay as they were.
                MessageBox.Show($"{r["resultCd"].ToString()} : {r["resultMsg"].ToString()}");
            }

        }

        private void CouponUseCancelAction(string confno)
        {
            // Coupon restore and stamp cancel share StampSaveCancelReq: this call fills conf_no
            // and leaves order_no empty, and StampSaveCancelAction does the reverse.
            StampSaveCancelReq sscr = new StampSaveCancelReq();

            sscr.conf_no = confno;
            sscr.order_no = "";

            string accessToken = (Application.Current.MainWindow as MainWindow).mToken;

            JObject r = RestApi.CouponUseCancel(accessToken, sscr);
            if (r == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            if (r["resultCd"].ToString().Equals("0000"))
            {
                GetMemberInfo(mMemberInfo);
                MessageBox.Show($"{r["resultCd"].ToString()} : {r["resultMsg"].ToString()}");
            }
            else
            {
                MessageBox.Show($"{r["resultCd"].ToString()} : {r["resultMsg"].ToString()}");
            }

        }

        private void StampSaveCancelAction(string orderNo)
        {
            StampSaveCancelReq sscr = new StampSaveCancelReq();

            sscr.conf_no = "";
            sscr.order_no = orderNo;

            string accessToken = (Application.Current.MainWindow as MainWindow).mToken;

            JObject r = RestApi.StampSaveCancel(accessToken, sscr);
            if (r == null)
            {
                MessageBox.Show("서버를 확인해 주세요.");
                return;
            }

            if (r["resultCd"].ToString().Equals("0000"))
            {
                GetMemberInfo(mMemberInfo);
                MessageBox.Show($"{r["resultCd"].ToString()} : {r["resultMsg"].ToString()}");
            }
            else
            {
                MessageBox.Show($"{r["resultCd"].ToString()} : {r["resultMsg"].ToString()}");
            }

        }

        private void lbCouponCnt_Click(object sender, RoutedEventArgs e)
        {
            // Switches the tab control to its second tab.
            tabctrl.SelectedIndex = 1;
        }

        private void lbMemo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens a modal memo editor filled with the memo now shown; the update runs only when
            // the dialog returns true.
            var ci = new MemoDialog("메모:", lbMemo.Content.ToString());

            if (ci.ShowDialog() == true)
            {
                string answer = ci.Answer;

                string accessToken = (Application.Current.MainWindow as MainWindow).mToken;
                string shop_cd = AppConfiguration.GetAppConfig("shopCd");

                // Unlike the detail request, the phone is sent as stored, hyphens included,
                // together with the shop code saved at login.
                JObject r = RestApi.UpdateMemberMemo(new JObject
                {
                    ["hp"] = mMemberInfo.Cell,
                    ["memo"] = answer,
                    ["token"] = accessToken,
                    ["shop_cd"] = shop_cd
                });

                // The local memo and its label change only on "0000"; a null response or any other
                // code leaves them unchanged and shows no message.
                if( r != null)
                {
                    if (r["resultCd"].ToString().Equals("0000"))
                    {
                        mMemberInfo.Memo = answer;
                        lbMemo.Content = answer;
                    }
                }

            }
        }


    }
}
