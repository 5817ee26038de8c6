using Zenretia.Common;

namespace Zenretia.Tests.Common;

public class CommonUtilTests
{
    [Fact]
    public void SameTextEncryptsDifferentlyEachTimeAndDecryptsBack()
    {
        var first = "marker".Encrypt("key");
        var second = "marker".Encrypt("key");

        Assert.NotEqual(first, second);
        Assert.Equal("marker", first.Decrypt("key"));
        Assert.Equal("marker", second.Decrypt("key"));
    }
}
