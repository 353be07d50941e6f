/*
 * Static wrappers for the back-end REST calls. Most methods build a RestSharp request against the
 * server address read from app config, add a Bearer token, send a JSON body and parse the response
 * text into a JObject. GetAuth is the call that sends the User and gets the token. The other
 * methods take that token either as a parameter or as the "token" field of an input JObject. In
 * every method with a try block, any exception becomes a null return, so callers must check for
 * null.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using CyroTo.Model;

namespace CyroTo.Util
{
    class RestApi
    {
        /// <summary>
        /// A static initializer, so the setting is read once when the class is first used. Nothing
        /// in this class reassigns it.
        /// </summary>
        private static string SERVERADDR = AppConfiguration.GetAppConfig("serveraddr");
        /// <summary>
        /// 토큰받기
        /// </summary>
        public static JObject GetAuth(User user)
        {
            // SecurityProtocol is a process-wide ServicePointManager setting. Every networked
            // method here sets TLS 1.2 before connecting.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Auth/GetToken");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Content-Type", "application/json");
                // The User model is serialized to a JSON string here, and that string is what gets
                // passed as the body.
                string jsonString = JsonConvert.SerializeObject(user);
                request.AddJsonBody(jsonString);
                // Content is the raw response text. A reply that is not a JSON object makes Parse
                // throw, and the catch turns that into null.
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                // All failures look alike to the caller, because a null result is the only signal.
                return null;
            }
        }
        /// <summary>
        /// 상품리스트가져오기
        /// </summary>
        public static JObject GetProducts(string token)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                // Sent as a POST with no body, so only the token header identifies the caller.
                var request = new RestRequest("/api/Product/GetProducts");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Content-Type", "application/json");
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 가맹점 및 유저 정보 불러오기
        /// </summary>
        public static JObject GetAgentUserInfo(string token)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Agent/GetAgentUserInfo");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Content-Type", "application/json");
                // This is the only call in this class sent as a GET.
                return JObject.Parse(client.Get(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 스탬프 적립하기
        /// </summary>
        public static JObject StampSave(string token, StampSaveReq req)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Stamp/StampSave");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Content-Type", "application/json");
                // The request model is serialized as is, so the body's field names come from
                // StampSaveReq's JSON mapping.
                string jsonString = JsonConvert.SerializeObject(req);
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 스탬프 취소하기
        /// </summary>
        public static JObject StampSaveCancel(string token, StampSaveCancelReq req)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Stamp/StampSaveCancel");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Content-Type", "application/json");
                string jsonString = JsonConvert.SerializeObject(req);
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 쿠폰조회
        /// </summary>
        public static JObject CouponInfo(string token, CouponInfoRequest req)
        {
            // Sends nothing and returns a new empty JObject, never null, whatever token and req
            // hold.
            return new JObject();
        }
        /// <summary>
        /// 쿠폰사용
        /// </summary>
        public static JObject CouponUse(string token, StampSaveReq req)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Coupon/CouponUse");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Content-Type", "application/json");
                // CouponUse takes the StampSaveReq model as its body type, and the serialized
                // request is posted to the coupon endpoint.
                string jsonString = JsonConvert.SerializeObject(req);
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 쿠폰사용취소
        /// </summary>
        public static JObject CouponUseCancel(string token, StampSaveCancelReq req)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Coupon/CouponUseCancel");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Content-Type", "application/json");
                // The cancel call uses the StampSaveCancelReq model, the same model the stamp
                // cancel uses.
                string jsonString = JsonConvert.SerializeObject(req);
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 멤버 조회하기
        /// </summary>
        public static JObject SearchMember(JObject json)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Member/SearchMember");
                request.AddHeader("Accept", "*/*");
                // The input JObject must carry "token" and "hp". If a key is missing, the indexer
                // yields null and ToString throws, which ends in a null result.
                request.AddHeader("Authorization", "Bearer " + json["token"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // The body is built by string concatenation with mbrsn fixed at "0". For example,
                // hp 01012345678 gives {"hp":"01012345678","mbrsn":"0" }.
                string jsonString = "{\"hp\":\"" + json["hp"].ToString() + "\",\"mbrsn\":\"0\" }";
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 유저상세정보
        /// </summary>
        public static JObject MemberDetailInfo(JObject json)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Member/MemberDetailInfo");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + json["token"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // Same shape as SearchMember, but mbrsn comes from the input, so the JObject also
                // needs an "mbrsn" key.
                string jsonString = "{\"hp\":\"" + json["hp"].ToString() + "\",\"mbrsn\":\"" + json["mbrsn"].ToString() + "\" }";
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 임시유저등록하기
        /// </summary>
        public static JObject AddTMember(JObject json)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Member/AddTempMember");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + json["token"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // Needs "hp" and "joinType" in the input, and posts to the AddTempMember path.
                string jsonString = "{\"hp\":\"" + json["hp"].ToString() + "\",\"joinType\":\"" + json["joinType"].ToString() + "\"}";
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 메모저장하기
        /// </summary>
        public static JObject UpdateMemberMemo(JObject json)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Member/UpdateMemberMemo");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + json["token"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // Unlike the other Member calls, the whole input JObject is serialized as the
                // body, including its "token" field.
                string jsonString = JsonConvert.SerializeObject(json);
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 가맹점 고객정보 보기
        /// </summary>
        public static JObject GetAgentCustomerInfos(JObject json)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            try
            {
                var client = new RestClient(SERVERADDR);
                var request = new RestRequest("/api/Member/GetAgentCustomerInfos");
                request.AddHeader("Accept", "*/*");
                request.AddHeader("Authorization", "Bearer " + json["token"].ToString());
                request.AddHeader("Content-Type", "application/json");
                // The body is a constant, so only "token" is read from the input JObject.
                string jsonString = "{\"brand_id\":\"\"}";
                request.AddJsonBody(jsonString);
                return JObject.Parse(client.Post(request).Content);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
