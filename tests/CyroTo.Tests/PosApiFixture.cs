using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CyroTo.Model;
using CyroTo.Util;
using Newtonsoft.Json.Linq;
using Xunit;

// Every test shares the program's one settings file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyroTo.Tests
{
    /// <summary>
    /// Starts the POS service replacement (stubs/PosApi) on a free loopback port and points
    /// the setting serveraddr at it before RestApi is first used.
    /// </summary>
    public class PosApiFixture
    {
        public PosApiFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string url = $"http://127.0.0.1:{port}";
            AppConfiguration.SetAppConfig("serveraddr", url);
            Task.Run(() => Assembly.Load("PosApi").EntryPoint.Invoke(null, new object[] { new[] { "--urls", url } }));

            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("PosApi did not start");
        }

        /// <summary>
        /// Signs the sample account in, as LoginPage does.
        /// </summary>
        public string SignIn()
        {
            return RestApi.GetAuth(new User { userId = "demo", password = "demo1234" })["token"].ToString();
        }

        /// <summary>
        /// Signs a member up, as MemberRegPage does.
        /// </summary>
        public JObject AddMember(string token, string hp)
        {
            return RestApi.AddTMember(new JObject
            {
                ["hp"] = hp,
                ["token"] = token,
                ["joinType"] = "PC",
                ["shop_cd"] = AppConfiguration.GetAppConfig("shopCd")
            });
        }

        /// <summary>
        /// Saves stamps with the request UCStampDialog01 builds, under the given order number.
        /// </summary>
        public JObject SaveStamps(string token, string hp, int count, string orderNo)
        {
            StampSaveReq req = new StampSaveReq();
            req.brand_id = "00000002";
            req.branch_id = AppConfiguration.GetAppConfig("shopCd");
            req.pos_no = "0001";
            req.order_no = orderNo;
            req.conf_no = "";
            req.barcode_no = "";
            req.hp = hp;
            req.total_product_cnt = count.ToString();
            req.total_price = "0";
            req.goods = new List<CartGood> { new CartGood { code = "99990001", name = "스탬프적립상품", price = 0, count = count, totalprice = 0 } };
            return RestApi.StampSave(token, req);
        }

        /// <summary>
        /// The member's details, as MemberViewPage.GetMemberInfo asks for them.
        /// </summary>
        public JObject Detail(string token, string hp)
        {
            return RestApi.MemberDetailInfo(new JObject { ["hp"] = hp, ["token"] = token, ["mbrsn"] = 1 });
        }
    }

    [CollectionDefinition("PosApi")]
    public class PosApiCollection : ICollectionFixture<PosApiFixture>
    {
    }
}
