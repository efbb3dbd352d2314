using TORVIDEX.SharePointPlugin.SPStandardLib;
using Xunit;

public class Smoke
{
    [Fact]
    public void Standard() { Assert.Equal(0x0409, BelreLio.GetStandardLCID(0x0c09)); }
}
