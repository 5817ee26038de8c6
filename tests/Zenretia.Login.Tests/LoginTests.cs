using Zenretia.Login.Models;
using Zenretia.Login.Services;

namespace Zenretia.Login.Tests;

[Collection(nameof(LoginServerFixture))]
public class LoginTests
{
    [Fact]
    public async Task ServerRefusesLoginAndLicence()
    {
        var rest = new ZenretiaRestService();

        var login = await rest.Login(new LoginReq { ID = "user@example.com", Password = "secret" });
        var session = await rest.SessionLogin(new SessionLoginReq { WebID = "web", ID = "42" });
        var license = await rest.License(new LicenseReq { SessionID = "any", LicenseID = 1 });
        var licenses = await rest.LicenseList(new CommonReq { SessionID = "any" });

        Assert.Equal(ResultCode.InvalideLoginInfo, login.ErrorCode);
        Assert.True(string.IsNullOrEmpty(login.SessionID));
        Assert.Equal(ResultCode.InvalideLoginInfo, session.ErrorCode);
        Assert.Equal(ResultCode.InvalideLoginInfo, license.ErrorCode);
        Assert.Empty(licenses.License);
    }

    [Fact]
    public void LoginServiceReportsTheUserNotAuthenticated()
    {
        var service = new ZenretiaLoginService(nameof(LauncherType.Placement), new ZenretiaRestService());

        Assert.Equal(ResultCode.InvalideLoginInfo, service.SetLicense(1, false));
        Assert.False(service.IsAuthenticated);
        Assert.False(service.IsNormalUser);
    }
}
