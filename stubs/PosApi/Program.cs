// Stand-in for the POS web service that src/Util/RestApi.cs talks to, which can't be had here.
// A small minimal-API server that holds its data in memory and answers the calls the program's pages
// make, with the JSON keys that they read; its accounts come from accounts.json beside it.
// Start: dotnet run --project stubs/PosApi --urls http://127.0.0.1:5000
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var accounts = JsonSerializer.Deserialize<List<Account>>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json")), JsonSerializerOptions.Web)!;
var sessions = new Dictionary<string, Account>();
var members = new List<Member>();
long serial = 0; // member, stamp, coupon and approval numbers

// One request at a time, so the in-memory data needs no further locking.
var gate = new SemaphoreSlim(1);
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try { await next(context); }
    finally { gate.Release(); }
});

app.MapPost("/api/Auth/GetToken", (User user) =>
{
    var account = accounts.FirstOrDefault(a => a.UserId == user.userId && a.Password == user.password);
    if (account == null) return new { token = "" };
    var token = Guid.NewGuid().ToString("N");
    sessions[token] = account;
    return new { token };
});

// Every other call needs the bearer token of a signed-in account.
var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
{
    var authorization = context.HttpContext.Request.Headers.Authorization.ToString();
    var token = authorization.StartsWith("Bearer ") ? authorization["Bearer ".Length..] : "";
    if (!sessions.ContainsKey(token)) return Results.Unauthorized();
    context.HttpContext.Items["token"] = token;
    return await next(context);
});

string TokenOf(HttpContext http) => (string)http.Items["token"]!;
Account AccountOf(HttpContext http) => sessions[TokenOf(http)];
IEnumerable<Member> MembersOf(HttpContext http) => members.Where(m => m.ShopCd == AccountOf(http).ShopCd);
Member? MemberOf(HttpContext http, string hp) => MembersOf(http).FirstOrDefault(m => m.Cell == hp);
IEnumerable<Coupon> CouponsOf(HttpContext http) => MembersOf(http).SelectMany(m => m.Coupons);
string Now() => DateTime.Now.ToString("yyyyMMddHHmmss");

api.MapGet("/Agent/GetAgentUserInfo", (HttpContext http) =>
{
    var account = AccountOf(http);
    return new { account.ShopCd, account.ShopName, UserToken = TokenOf(http) };
});

api.MapPost("/Member/AddTempMember", (HttpContext http, MemberReq req) =>
{
    if (MemberOf(http, req.hp) != null) return new Result("1001", "이미 가입된 회원입니다.");
    members.Add(new Member { MbrSn = ++serial, Cell = req.hp, ShopCd = AccountOf(http).ShopCd });
    return new Result("0000", "회원가입을 성공하였습니다.");
});

api.MapPost("/Member/SearchMember", (HttpContext http, MemberReq req) => new
{
    MemberInfos = MembersOf(http).Where(m => m.Cell.Contains(req.hp)).Select(m => new { m.MbrSn, m.Cell, m.Memo })
});

api.MapPost("/Member/MemberDetailInfo", (HttpContext http, MemberReq req) =>
{
    var member = MemberOf(http, req.hp);
    if (member == null) return Results.Ok(new Result("1002", "회원을 찾을 수 없습니다."));
    return Results.Ok(new
    {
        StampCount = member.ActiveStamps % 10,
        CouponCount = member.CouponsIn("IF"),
        StampLists = member.Stamps,
        CouponLists = member.Coupons
    });
});

api.MapPost("/Member/UpdateMemberMemo", (HttpContext http, MemberReq req) =>
{
    var member = MemberOf(http, req.hp);
    if (member == null) return new Result("1002", "회원을 찾을 수 없습니다.");
    member.Memo = req.memo ?? "";
    return new Result("0000", "메모를 저장하였습니다.");
});

api.MapPost("/Member/GetAgentCustomerInfos", (HttpContext http) => new
{
    MemberInfos = MembersOf(http).Select(m => new { m.MbrNm, m.Cell, TotReqStp = m.ActiveStamps, TotCpnIf = m.CouponsIn("IF"), TotCpnUf = m.CouponsIn("UF") })
});

api.MapPost("/Stamp/StampSave", (HttpContext http, StampSaveReq req) =>
{
    var member = MemberOf(http, req.hp);
    if (member == null) return new Result("1002", "회원을 찾을 수 없습니다.");
    member.Stamps.Add(new Stamp { STP_CONF_NO = $"{++serial:D8}{Now()}", ORD_NO = req.order_no, REQ_STP = int.Parse(req.total_product_cnt) });
    // One usable coupon each time the stamps that count reach another ten; never twice for the same ten.
    while (member.RewardedTens < member.ActiveStamps / 10)
    {
        member.RewardedTens++;
        member.Coupons.Add(new Coupon
        {
            CPN_NO = $"{DateTime.Now:yyMMdd}{++serial:D6}",
            CPN_NM = "스탬프 10개 적립 쿠폰",
            GUID_TXT = "스탬프 10개를 모아 발행된 쿠폰입니다.",
            AVAL_TERM_END_DT = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd")
        });
    }
    return new Result("0000", "적립이 완료되었습니다.");
});

api.MapPost("/Stamp/StampSaveCancel", (HttpContext http, StampSaveCancelReq req) =>
{
    var stamp = MembersOf(http).SelectMany(m => m.Stamps).FirstOrDefault(s => s.ORD_NO == req.order_no && s.CNCL_YN == "N");
    if (stamp == null) return new Result("1003", "취소할 적립 내역이 없습니다.");
    stamp.CNCL_YN = "Y";
    return new Result("0000", "적립이 취소되었습니다.");
});

api.MapPost("/Coupon/CouponUse", (HttpContext http, StampSaveReq req) =>
{
    var coupon = CouponsOf(http).FirstOrDefault(c => c.CPN_NO == req.barcode_no && c.CPN_STAT == "IF");
    if (coupon == null) return new Result("1004", "사용할 수 없는 쿠폰입니다.");
    coupon.CPN_STAT = "UF";
    coupon.CONF_NO = $"{++serial:D8}";
    coupon.CONF_DTIME = Now();
    return new Result("0000", "쿠폰을 사용하였습니다.");
});

api.MapPost("/Coupon/CouponUseCancel", (HttpContext http, StampSaveCancelReq req) =>
{
    var coupon = CouponsOf(http).FirstOrDefault(c => c.CONF_NO == req.conf_no && c.CPN_STAT == "UF");
    if (coupon == null) return new Result("1005", "사용 내역이 없는 쿠폰입니다.");
    coupon.CPN_STAT = "IF";
    coupon.CONF_NO = "";
    coupon.CONF_DTIME = "";
    return new Result("0000", "쿠폰 사용이 취소되었습니다.");
});

app.Run();

record Account(string UserId, string Password, string ShopCd, string ShopName);
// Requests in the keys that RestApi sends, answers in the service's own field names.
record User(string userId, string password);
record MemberReq(string hp, string? memo);
record StampSaveReq(string order_no, string barcode_no, string hp, string total_product_cnt);
record StampSaveCancelReq(string order_no, string conf_no);
record Result(string ResultCd, string ResultMsg);

class Member
{
    public long MbrSn { get; set; }
    public string Cell { get; set; } = "";
    public string MbrNm { get; set; } = "";
    public string Memo { get; set; } = "";
    public string ShopCd { get; set; } = "";
    public List<Stamp> Stamps { get; } = new();
    public List<Coupon> Coupons { get; } = new();
    public int RewardedTens { get; set; }
    public int ActiveStamps => Stamps.Where(s => s.CNCL_YN == "N").Sum(s => s.REQ_STP);
    public int CouponsIn(string stat) => Coupons.Count(c => c.CPN_STAT == stat);
}

class Stamp
{
    public string STP_CONF_NO { get; set; } = ""; // 8 characters, then the save time as yyyyMMddHHmmss
    public string ORD_NO { get; set; } = "";
    public int REQ_STP { get; set; }
    public string CNCL_YN { get; set; } = "N";
}

class Coupon
{
    public string CPN_NO { get; set; } = "";
    public string AVAL_TERM_END_DT { get; set; } = "";
    public string CPN_STAT { get; set; } = "IF"; // IF usable, UF used
    public string CPN_NM { get; set; } = "";
    public string GUID_TXT { get; set; } = "";
    public string CONF_NO { get; set; } = "";
    public string CONF_DTIME { get; set; } = "";
}
