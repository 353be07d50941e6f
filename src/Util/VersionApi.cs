/*
 * Posts a version check for a user, version name and MAC address to a fixed server address and
 * parses the reply into a JObject. Any exception, including a reply that is not a JSON object,
 * returns null. Unlike RestApi, the address here is a constant in this class and not read from app
 * config.
 */
using System;
using System.Net;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace CyroTo.Util
{
    class VersionApi
    {
        private static string SERVERADDR = "http://localhost:6001";
        /// <summary>
        /// 버전 체크하기
        /// </summary>
        public static JObject checkUpdateVersion(string userid, string versionname, string macaddr)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                // Values are attached with AddParameter, not as a JSON body, and only Accept is
                // set as a header.
                var request = new RestRequest("/api/version/mztax/_pc");
                request.AddHeader("Accept", "application/json");
                request.AddParameter("modeluuid", "YOUR_MODEL_UUID");
                request.AddParameter("userid", userid);
                request.AddParameter("userid1", null);
                request.AddParameter("userid2", null);
                request.AddParameter("pbid", null);
                request.AddParameter("versionname", versionname);
                request.AddParameter("mode", "latest");
                request.AddParameter("macaddr", macaddr);
                // Parse throws on any reply that is not a JSON object, and the catch below turns
                // that into null.
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
