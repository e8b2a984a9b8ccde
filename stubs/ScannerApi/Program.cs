// Stands in for the ticket server at the URLs in Models.Utils.Constants, which can't be had here.
// It follows ../shared/scanner-api.md: accounts and purchases come from data.json beside it and
// are held in memory; the app reaches it through HTTP_PROXY=http://127.0.0.1:5080.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null)
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
var purchases = data["purchases"]!.AsArray();
var tokens = new HashSet<string>();
var lastHistoryId = purchases.SelectMany(p => p!["histories"]!.AsArray()).Select(h => int.Parse((string)h!["Id"]!)).DefaultIfEmpty(0).Max();

bool Authorized(HttpRequest request)
{
    var header = request.Headers.Authorization.ToString();
    lock (tokens)
    {
        return header.StartsWith("Bearer ") && tokens.Contains(header.Substring(7));
    }
}

JsonNode? Purchase(string code) => purchases.FirstOrDefault(p => (string?)p!["uniqid"] == code);

app.MapPost("/api/token", (LoginRequest login) =>
{
    var account = data["accounts"]!.AsArray().FirstOrDefault(a => (string?)a!["email"] == login.username && (string?)a["password"] == login.password);
    if (account == null)
    {
        return Results.Json(new { Status = false });
    }
    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
    lock (tokens)
    {
        tokens.Add(token);
    }
    return Results.Json(new { Status = true, FullName = (string?)account["fullName"], Account = login.username, Token = token });
});

app.MapGet("/api/ticket/{code}", (string code, HttpRequest request) =>
{
    if (!Authorized(request))
    {
        return Results.Unauthorized();
    }
    lock (purchases)
    {
        var purchase = Purchase(code);
        return purchase == null ? Results.NotFound() : Results.Text(purchase.ToJsonString(), "application/json");
    }
});

app.MapPost("/api/scan-ticket/{uniqid}", (string uniqid, AdmitRequest admit, HttpRequest request) =>
{
    if (!Authorized(request))
    {
        return Results.Unauthorized();
    }
    lock (purchases)
    {
        var purchase = Purchase(uniqid);
        if (purchase == null)
        {
            return Results.NotFound();
        }
        var left = (int)purchase["quantity"]!;
        if (!int.TryParse(admit.quantity, out var count) || count < 1 || count > left)
        {
            return Results.Text($"Cannot admit {admit.quantity}: {left} left", statusCode: 400);
        }
        purchase["quantity"] = left - count;
        purchase["histories"]!.AsArray().Add(new JsonObject
        {
            ["Id"] = (++lastHistoryId).ToString(),
            ["Quantity"] = count.ToString(),
            ["Date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffffff"),
        });
        return Results.Text(purchase.ToJsonString(), "application/json");
    }
});

app.Run();

record LoginRequest(string? username, string? password);

record AdmitRequest(string? quantity);
