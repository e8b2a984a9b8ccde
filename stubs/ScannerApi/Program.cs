// Stands in for the ticket server at the URLs in Models.Utils.Constants, which can't be had here.
// It follows ../shared/scanner-api.md: accounts and purchases come from data.json beside it and
// are held in memory; the app reaches it through HTTPS_PROXY=http://127.0.0.1:5080, which opens a
// tunnel with CONNECT, and trusts the certificate that it writes at start through SSL_CERT_FILE.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Connections;

var builder = WebApplication.CreateBuilder(args);
var address = new Uri(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
var request = new CertificateRequest("CN=scanner-api.example", ECDsa.Create(), HashAlgorithmName.SHA256);
var names = new SubjectAlternativeNameBuilder();
names.AddDnsName("scanner-api.example");
request.CertificateExtensions.Add(names.Build());
var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
File.WriteAllText(builder.Configuration["cert"] ?? "scanner-api.crt", certificate.ExportCertificatePem());
builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Parse(address.Host), address.Port, listen =>
{
    listen.Use(Tunnel);
    listen.UseHttps(certificate);
}));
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

// Answers the proxy's CONNECT, after which TLS and the requests run on the same connection; any
// other first request is plain HTTP, which the server does not take.
ConnectionDelegate Tunnel(ConnectionDelegate next) => async connection =>
{
    var input = connection.Transport.Input;
    while (true)
    {
        var read = await input.ReadAsync();
        var head = Encoding.ASCII.GetString(read.Buffer);
        var end = head.IndexOf("\r\n\r\n");
        // Whatever host the CONNECT names, the tunnel ends here rather than at that host as a real
        // proxy's would, so every HTTPS request the app sends is answered by this server.
        if (end >= 0 && head.StartsWith("CONNECT "))
        {
            input.AdvanceTo(read.Buffer.GetPosition(end + 4));
            await connection.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
            await next(connection);
            return;
        }
        if (end >= 0 || read.IsCompleted)
        {
            return;
        }
        input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
    }
};

record LoginRequest(string? username, string? password);

record AdmitRequest(string? quantity);
