// Stands in for the ElsaNix API (/api/v1) and the sign-in service (/oauth2/access_token, /users/me) on this machine.
//   dotnet run --project stubs/Servers -- --urls http://127.0.0.1:5080 --user alice [--email E] [--first-name F] [--last-name L]
// --urls      where to listen (default http://127.0.0.1:5080)
// --user      the one user's name (default alice); --email defaults to <user>@example.com,
//             --first-name to the user name capitalized, --last-name to "Example".
// Each API request is written to standard output as one line: method, path and body.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var config = builder.Configuration;
var userName = config["user"] ?? "alice";
var user = new
{
    userName,
    email = config["email"] ?? $"{userName}@example.com",
    firstName = config["first-name"] ?? char.ToUpperInvariant(userName[0]) + userName.Substring(1),
    lastName = config["last-name"] ?? "Example",
};
var issuedTokens = new ConcurrentDictionary<string, bool>();

var app = builder.Build();

async Task<IResult> Record(HttpRequest request)
{
    var body = await new StreamReader(request.Body).ReadToEndAsync();
    Console.WriteLine($"{request.Method} {request.Path}{request.QueryString} {body.Replace("\r", string.Empty).Replace("\n", " ")}".TrimEnd());
    return Results.Text("{\"ok\":1}", "application/json");
}

app.MapPost("/api/v1/rrs", Record);
app.MapPost("/api/v1/gps", Record);
app.MapPost("/api/v1/events", Record);
app.MapGet("/api/v1/timestamp_fix/{userId}/{localTimeStamp}", Record);

app.MapPost("/oauth2/access_token", () =>
{
    string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
    var accessToken = NewToken();
    issuedTokens[accessToken] = true;
    Console.WriteLine($"POST /oauth2/access_token: token issued for {user.userName}");
    return Results.Json(new
    {
        access_token = accessToken,
        refresh_token = NewToken(),
        id_token = NewToken(),
        token_type = "Bearer",
        expires_in = 3600,
    });
});

app.MapGet("/users/me", (HttpRequest request) =>
{
    var authorization = request.Headers.Authorization.ToString();
    var token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null;
    return token != null && issuedTokens.ContainsKey(token) ? Results.Json(user) : Results.Unauthorized();
});

app.Run();
