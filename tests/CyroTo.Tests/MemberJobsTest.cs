/*
 * Checks sign-in and member jobs against the in-memory service that PosApiFixture starts. xUnit
 * builds a new instance for each test, so each test signs in for a fresh token on the same demo
 * account and shop. Members persist across the whole collection, so each test signs up its own
 * phone number.
 */
using System.Linq;
using CyroTo.Model;
using CyroTo.Util;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CyroTo.Tests
{
    /// <summary>
    /// Sign-in and member jobs, through RestApi with the requests the pages build.
    /// </summary>
    [Collection("PosApi")]
    public class MemberJobsTest
    {
        private readonly PosApiFixture api;
        private readonly string token;

        public MemberJobsTest(PosApiFixture api)
        {
            this.api = api;
            token = api.SignIn();
        }

        private JObject AddMember(string hp)
        {
            return api.AddMember(token, hp);
        }

        /// <summary>
        /// The stub matches any member of the token's shop whose phone contains the digits
        /// anywhere. The single hits asserted for "2002" and "3003" therefore hold only while no
        /// other test's number contains those digits.
        /// </summary>
        private JArray Search(string digits)
        {
            // MemberSearchPage.SearchMemberAction
            return (JArray)RestApi.SearchMember(new JObject { ["hp"] = digits, ["token"] = token })["memberInfos"];
        }

        [Fact]
        public void SignInGivesTokenAndShop_WrongPasswordGivesEmptyToken()
        {
            Assert.NotEqual("", token);
            JObject userRes = RestApi.GetAgentUserInfo(token);
            // The shop code and name are the demo account's entry in the stub's accounts file,
            // looked up by this token.
            Assert.Equal("00000101", userRes["shopCd"].ToString());
            Assert.Equal("데모매장", userRes["shopName"].ToString());
            Assert.NotEqual("", userRes["userToken"].ToString());

            // A wrong password finds no account, and the stub answers with an empty token rather
            // than an error status.
            JObject auth = RestApi.GetAuth(new User { userId = "demo", password = "wrong" });
            Assert.Equal("", auth["token"].ToString());
        }

        [Fact]
        public void SignUpSucceedsOnceForANumber()
        {
            Assert.Equal("0000", AddMember("01020001001")["resultCd"].ToString());
            JObject again = AddMember("01020001001");
            // Signing up the same number again gets code 1001 from the stub, which is tested only
            // as not "0000".
            Assert.NotEqual("0000", again["resultCd"].ToString());
            Assert.NotNull(again["resultMsg"]);
        }

        [Fact]
        public void SearchByFourDigitsFindsTheMember()
        {
            AddMember("01030002002");
            JArray found = Search("2002");
            var member = Assert.Single(found);
            Assert.Equal("01030002002", member["cell"].ToString());
            Assert.True(long.Parse(member["mbrSn"].ToString()) > 0);
            Assert.Equal("", member["memo"].ToString());

            Assert.Empty(Search("9999"));
        }

        [Fact]
        public void MemoIsSavedAndShownBySearch()
        {
            AddMember("01040003003");
            // MemberViewPage.lbMemo_MouseLeftButtonUp
            JObject res = RestApi.UpdateMemberMemo(new JObject
            {
                ["hp"] = "01040003003",
                ["memo"] = "단골 손님",
                ["token"] = token,
                ["shop_cd"] = AppConfiguration.GetAppConfig("shopCd")
            });
            Assert.Equal("0000", res["resultCd"].ToString());
            Assert.Equal("단골 손님", Search("3003").Single()["memo"].ToString());
        }

        [Fact]
        public void CustomerListHoldsTheShopsMembersWithTotals()
        {
            AddMember("01050004004");
            // Saves of 12, 3 and 10 stamps give running totals of 12, 15 and 25. These cross ten
            // and twenty, so two coupons are issued.
            api.SaveStamps(token, "01050004004", 12, "O-list-1");
            api.SaveStamps(token, "01050004004", 3, "O-list-2");
            api.SaveStamps(token, "01050004004", 10, "O-list-3");
            // Cancelling the 3-stamp order leaves 12 + 10 = 22 counting stamps and takes no coupon
            // back.
            RestApi.StampSaveCancel(token, new StampSaveCancelReq { order_no = "O-list-2", conf_no = "" });
            JArray coupons = (JArray)api.Detail(token, "01050004004")["couponLists"];
            // Using the first coupon leaves one usable (IF) and one used (UF), the two totals
            // checked below.
            RestApi.CouponUse(token, new StampSaveReq { hp = "01050004004", barcode_no = coupons[0]["cpN_NO"].ToString() });

            // MainPage1.Worker_DoWork
            var dataItems = (JArray)RestApi.GetAgentCustomerInfos(new JObject { ["token"] = token })["memberInfos"];
            var item = dataItems.Single(i => i["cell"].ToString() == "01050004004");
            Assert.Equal("", item["mbrNm"].ToString());
            Assert.Equal(22, int.Parse(item["totReqStp"].ToString()));
            Assert.Equal(1, int.Parse(item["totCpnIf"].ToString()));
            Assert.Equal(1, int.Parse(item["totCpnUf"].ToString()));
        }

        [Fact]
        public void RefusedCallGivesNull()
        {
            // The service refuses tokens it never issued, and the test expects RestApi to give
            // null for that answer.
            Assert.Null(RestApi.SearchMember(new JObject { ["hp"] = "1234", ["token"] = "not-signed-in" }));
            Assert.Null(RestApi.GetAgentUserInfo("not-signed-in"));
        }
    }
}
