/*
 * Checks that SPAccessLibException maps a numeric error code to a fixed English message through
 * both the static ToErrorMessage and an instance's SimpleError, with unknown codes falling back to
 * the text for 65535.
 */
using TORVIDEX.SharePointPlugin.SPAccessLib;
using Xunit;

public class SPAccessLibExceptionTests
{
    [Theory]
    [InlineData(257, "Access to Microsoft SharePoint site was denied. Check user name, password and domain.")]
    [InlineData(4105, "Cannot check in file because required properties have not been input.")]
    [InlineData(65535, "An unknown error has occurred.")]
    [InlineData(12345, "An unknown error has occurred.")]   // unknown codes give 65535's text
    public void ErrorCodesGiveTheirEnglishKey(int code, string expected)
    {
        Assert.Equal(expected, SPAccessLibException.ToErrorMessage(code));
        // The message passed to the constructor does not change SimpleError, which is expected to
        // depend on the code alone.
        Assert.Equal(expected, new SPAccessLibException("server said no", code).SimpleError);
    }
}
