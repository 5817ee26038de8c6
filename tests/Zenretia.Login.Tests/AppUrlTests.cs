using Zenretia.Login.Models;

namespace Zenretia.Login.Tests;

public class AppUrlTests
{
    [Fact]
    public void SessionLinkGivesSessionLogin()
    {
        var url = new AppUrl(["Zenretia.Nest.exe", "%2F%2Flg%2Fmdid%3D42%26ses%3Dabc"]);

        Assert.True(url.UseSessionLogin);
        Assert.False(url.UseWebDownload);
        Assert.Equal("42", url.MdID);
        Assert.Equal("abc", url.SessionKey);
        // as a browser hands the link over, with its scheme
        Assert.Equal("abc", new AppUrl(["Zenretia.Nest.exe", "app://lg/mdid=42&ses=abc"]).SessionKey);
    }

    [Fact]
    public void DownloadLinkGivesWebDownload()
    {
        var url = new AppUrl(["Zenretia.Nest.exe", "//dn/itid=IT7&io=3&cart=9"]);

        Assert.True(url.UseWebDownload);
        Assert.False(url.UseSessionLogin);
        Assert.Equal("IT7", url.ItID);
        Assert.Equal(3, url.IoNo);
        Assert.Equal(9, url.CartID);
    }

    [Theory]
    [InlineData("//lg/mdid=42")]
    [InlineData("//lg")]
    public void LinkWithAPartMissingGivesNeither(string link)
    {
        var url = new AppUrl(["Zenretia.Nest.exe", link]);

        Assert.False(url.UseSessionLogin);
        Assert.False(url.UseWebDownload);
    }
}
