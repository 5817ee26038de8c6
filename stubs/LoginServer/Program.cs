// Stand-in for the login / licence / update server that Zenretia.Login calls over REST
// through IZenretiaRestService. It holds no account, session or licence: every login and licence request is
// refused, as the real service refuses them, and the other routes answer as for a session that does not exist.
// Start: dotnet run --project stubs/LoginServer -- --urls http://127.0.0.1:5080
// (the program finds it through the ZENRETIA_LOGIN_SERVER setting, by default http://127.0.0.1:5080).

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
// The client reads the models' own property names.
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

// Codes as Zenretia.Login reads them (ResultCode, LicenseType, Health, Logout).
const int InvalideData = -1;
const int InvalideLoginInfo = 2;
const int HealthError = 1;
const int AlreadyLogout = 2;

var refusedLogin = new { ErrorCode = InvalideLoginInfo, SessionID = (string?)null, LicenseID = (int?)null };

app.MapGet("/version", (string? ProgramType) => new { FinalVersion = "" });
app.MapPost("/login", () => refusedLogin);
app.MapPost("/login/session", () => refusedLogin);
app.MapPost("/user", () => new { LicenseType = InvalideData });
app.MapPost("/health", () => new { Result = HealthError });
app.MapPost("/logout", () => new { Result = AlreadyLogout });
app.MapPost("/license/list", () => new { Count = InvalideData, License = Array.Empty<object>() });
app.MapPost("/license", () => new { ErrorCode = InvalideLoginInfo });
app.MapPost("/agree", () => new { Result = InvalideData });
app.MapGet("/read", (string? Language) => new { Result = InvalideData, Content = "" });
app.MapPost("/download", () => new { Result = InvalideData, FileBody = "" });
app.MapPost("/download/count", () => new { Result = InvalideData });
app.MapPost("/addon/use", () => new { Result = InvalideData });
app.MapPost("/addon/health", () => new { Result = InvalideData });
app.MapPost("/addon/release", () => new { Result = InvalideData });
app.MapPost("/addon/list", () => new { Count = InvalideData, Addon = Array.Empty<object>() });

app.Run();
