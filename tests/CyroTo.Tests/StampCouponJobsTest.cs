/*
 * Takes members' stamps and coupons through saving, cancelling a save, using a coupon and undoing
 * that use. The tests run one at a time, against the same in-memory service and demo shop as
 * MemberJobsTest, each with its own phone number. A save is cancelled by its order number, and a
 * coupon is used by its number and restored by the confirmation number that the use set. Expected
 * counts follow the stub's rule of one coupon each time the counting stamps reach another ten.
 */
using System;
using System.Globalization;
using System.Linq;
using CyroTo.Model;
using CyroTo.Util;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CyroTo.Tests
{
    /// <summary>
    /// Stamp and coupon jobs, through RestApi with the requests UCStampDialog01 and MemberViewPage
    /// build, each checked through MemberDetailInfo as the member page reads it.
    /// </summary>
    [Collection("PosApi")]
    public class StampCouponJobsTest
    {
        private readonly PosApiFixture api;
        private readonly string token;

        public StampCouponJobsTest(PosApiFixture api)
        {
            this.api = api;
            token = api.SignIn();
        }

        /// <summary>
        /// Saves the first stamps under order number "O" + hp, the number a later cancel looks up,
        /// and returns the detail as the member page reads it.
        /// </summary>
        private JObject NewMemberWithStamps(string hp, int count)
        {
            api.AddMember(token, hp);
            Assert.Equal("0000", api.SaveStamps(token, hp, count, "O" + hp)["resultCd"].ToString());
            return api.Detail(token, hp);
        }

        // MemberViewPage.CouponUseAction
        private JObject UseCoupon(string hp, string couponNo)
        {
            // The stub finds the coupon by barcode_no among the shop's usable coupons. The hp and
            // the other fields are sent as the page sends them.
            StampSaveReq ssd = new StampSaveReq();
            ssd.brand_id = "00000002";
            ssd.branch_id = AppConfiguration.GetAppConfig("shopCd");
            ssd.pos_no = "0001";
            ssd.order_no = "O" + DateTime.Now.ToString("yyyyMMddHHmmss");
            ssd.conf_no = "";
            ssd.barcode_no = couponNo;
            ssd.hp = hp;
            ssd.total_product_cnt = "1";
            ssd.total_price = "0";
            ssd.goods = new[] { new CartGood { code = "99990002", name = "쿠폰사용상품", count = 1 } };
            return RestApi.CouponUse(token, ssd);
        }

        [Fact]
        public void StampsAddUpAndTenGiveOneCoupon()
        {
            // 4 stamps give stampCount 4 % 10 = 4 and no coupon yet.
            JObject mdi = NewMemberWithStamps("01060005005", 4);
            Assert.Equal("4", mdi["stampCount"].ToString());
            Assert.Equal("0", mdi["couponCount"].ToString());

            // 4 + 7 = 11 reaches ten, so one coupon is issued and stampCount shows 11 % 10 = 1.
            api.SaveStamps(token, "01060005005", 7, "O-save-2");
            mdi = api.Detail(token, "01060005005");
            Assert.Equal("1", mdi["stampCount"].ToString());
            Assert.Equal("1", mdi["couponCount"].ToString());
            var stamps = (JArray)mdi["stampLists"];
            Assert.Equal(new[] { 4, 7 }, stamps.Select(s => int.Parse(s["reQ_STP"].ToString())));
            Assert.All(stamps, s => Assert.Equal("N", s["cncL_YN"].ToString()));
            // MemberViewPage cuts the save time out of stP_CONF_NO
            DateTime.ParseExact(stamps[1]["stP_CONF_NO"].ToString().Substring(8), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.Equal("O-save-2", stamps[1]["orD_NO"].ToString());
            var coupon = ((JArray)mdi["couponLists"]).Single();
            Assert.Equal("IF", coupon["cpN_STAT"].ToString());
            Assert.NotEqual("", coupon["cpN_NO"].ToString());
            Assert.NotEqual("", coupon["cpN_NM"].ToString());
            Assert.NotEqual("", coupon["guiD_TXT"].ToString());
            Assert.NotEqual("", coupon["avaL_TERM_END_DT"].ToString());
            Assert.Equal("", coupon["conF_NO"].ToString());

            // A number never signed up is refused before any stamp is stored.
            JObject unknown = api.SaveStamps(token, "01099999999", 1, "O-save-3");
            Assert.NotEqual("0000", unknown["resultCd"].ToString());
            Assert.NotNull(unknown["resultMsg"]);
        }

        [Fact]
        public void CancelledStampStopsCountingAndKeepsItsCoupon()
        {
            NewMemberWithStamps("01070006006", 10);
            api.SaveStamps(token, "01070006006", 2, "O-cancel-2");

            // MemberViewPage.StampSaveCancelAction
            var sscr = new StampSaveCancelReq { conf_no = "", order_no = "O01070006006" };
            // This is the order number NewMemberWithStamps used for the first 10 stamps, so
            // cancelling it leaves only the later 2 counting.
            JObject r = RestApi.StampSaveCancel(token, sscr);
            Assert.Equal("0000", r["resultCd"].ToString());
            JObject mdi = api.Detail(token, "01070006006");
            Assert.Equal("Y", mdi["stampLists"][0]["cncL_YN"].ToString());
            // stampCount is 2 % 10 = 2, while the coupon from the first ten stays usable.
            Assert.Equal("2", mdi["stampCount"].ToString());
            Assert.Equal("1", mdi["couponCount"].ToString());

            // The cancel lookup takes only stamps not yet cancelled, so the repeat finds nothing
            // and is refused.
            JObject again = RestApi.StampSaveCancel(token, sscr);
            Assert.NotEqual("0000", again["resultCd"].ToString());
            Assert.NotNull(again["resultMsg"]);

            // Back at ten: that ten already gave its coupon
            api.SaveStamps(token, "01070006006", 8, "O-cancel-3");
            // 2 + 8 = 10 counting stamps make ActiveStamps / 10 = 1. That equals the tens already
            // rewarded, so no coupon is added.
            Assert.Equal("1", api.Detail(token, "01070006006")["couponCount"].ToString());
        }

        [Fact]
        public void CouponIsUsedOnce()
        {
            string couponNo = NewMemberWithStamps("01080007007", 10)["couponLists"][0]["cpN_NO"].ToString();

            // Using the coupon sets it to UF with a confirmation number and time. couponCount
            // counts only IF coupons, so it drops to 0.
            Assert.Equal("0000", UseCoupon("01080007007", couponNo)["resultCd"].ToString());
            JObject mdi = api.Detail(token, "01080007007");
            var coupon = mdi["couponLists"][0];
            Assert.Equal("UF", coupon["cpN_STAT"].ToString());
            Assert.NotEqual("", coupon["conF_NO"].ToString());
            Assert.NotEqual("", coupon["conF_DTIME"].ToString());
            Assert.Equal("0", mdi["couponCount"].ToString());

            // The use lookup takes only IF coupons, so the second use is refused.
            JObject again = UseCoupon("01080007007", couponNo);
            Assert.NotEqual("0000", again["resultCd"].ToString());
            Assert.NotNull(again["resultMsg"]);
        }

        [Fact]
        public void RestoredCouponIsUsableAgain()
        {
            string couponNo = NewMemberWithStamps("01090008008", 10)["couponLists"][0]["cpN_NO"].ToString();
            UseCoupon("01090008008", couponNo);
            string confNo = api.Detail(token, "01090008008")["couponLists"][0]["conF_NO"].ToString();

            // MemberViewPage.CouponUseCancelAction
            JObject r = RestApi.CouponUseCancel(token, new StampSaveCancelReq { conf_no = confNo, order_no = "" });
            Assert.Equal("0000", r["resultCd"].ToString());
            JObject mdi = api.Detail(token, "01090008008");
            // The undo sets the coupon to IF again and clears its confirmation number, so
            // couponCount is back to 1.
            Assert.Equal("IF", mdi["couponLists"][0]["cpN_STAT"].ToString());
            Assert.Equal("1", mdi["couponCount"].ToString());

            // With the confirmation number cleared, the same undo matches nothing and is refused.
            JObject unknown = RestApi.CouponUseCancel(token, new StampSaveCancelReq { conf_no = confNo, order_no = "" });
            Assert.NotEqual("0000", unknown["resultCd"].ToString());
        }
    }
}
