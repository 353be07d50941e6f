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
long lastMbrSn = 0;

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
    var account = accounts.FirstOrDefault(a => a.UserId == user.UserId && a.Password == user.Password);
    if (account == null) return new { token = "" };
    var token = Guid.NewGuid().ToString("N");
    sessions[token] = account;
    return new { token };
});

// Every other call needs the bearer token of a signed-in account.
var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
{
    var authorization = context.HttpContext.Request.Headers.Authorization.ToString();
    if (!authorization.StartsWith("Bearer ") || !sessions.TryGetValue(authorization["Bearer ".Length..], out var account))
        return Results.Unauthorized();
    context.HttpContext.Items["account"] = account;
    return await next(context);
});

Account AccountOf(HttpContext http) => (Account)http.Items["account"]!;
IEnumerable<Member> MembersOf(HttpContext http) => members.Where(m => m.ShopCd == AccountOf(http).ShopCd);
Member? MemberOf(HttpContext http, string hp) => MembersOf(http).FirstOrDefault(m => m.Cell == hp);

api.MapGet("/Agent/GetAgentUserInfo", (HttpContext http) =>
{
    var account = AccountOf(http);
    var token = http.Request.Headers.Authorization.ToString()["Bearer ".Length..];
    return new { account.ShopCd, account.ShopName, UserToken = token };
});

api.MapPost("/Member/AddTempMember", (HttpContext http, MemberReq req) =>
{
    if (MemberOf(http, req.Hp) != null) return new Result("1001", "이미 가입된 회원입니다.");
    members.Add(new Member { MbrSn = ++lastMbrSn, Cell = req.Hp, ShopCd = AccountOf(http).ShopCd });
    return new Result("0000", "회원가입을 성공하였습니다.");
});

api.MapPost("/Member/SearchMember", (HttpContext http, MemberReq req) => new
{
    MemberInfos = MembersOf(http).Where(m => m.Cell.Contains(req.Hp)).Select(m => new { m.MbrSn, m.Cell, m.Memo })
});

api.MapPost("/Member/MemberDetailInfo", (HttpContext http, MemberReq req) =>
{
    var member = MemberOf(http, req.Hp);
    if (member == null) return Results.Ok(new Result("1002", "회원을 찾을 수 없습니다."));
    return Results.Ok(new
    {
        StampCount = 0,
        CouponCount = 0,
        StampLists = Array.Empty<object>(),
        CouponLists = Array.Empty<object>()
    });
});

api.MapPost("/Member/UpdateMemberMemo", (HttpContext http, MemberReq req) =>
{
    var member = MemberOf(http, req.Hp);
    if (member == null) return new Result("1002", "회원을 찾을 수 없습니다.");
    member.Memo = req.Memo ?? "";
    return new Result("0000", "메모를 저장하였습니다.");
});

api.MapPost("/Member/GetAgentCustomerInfos", (HttpContext http) => new
{
    MemberInfos = MembersOf(http).Select(m => new { m.MbrNm, m.Cell, TotReqStp = 0, TotCpnIf = 0, TotCpnUf = 0 })
});

app.Run();

record Account(string UserId, string Password, string ShopCd, string ShopName);
record User(string UserId, string Password);
record MemberReq(string Hp, string? Memo);
record Result(string ResultCd, string ResultMsg);

class Member
{
    public long MbrSn { get; set; }
    public string Cell { get; set; } = "";
    public string MbrNm { get; set; } = "";
    public string Memo { get; set; } = "";
    public string ShopCd { get; set; } = "";
}
