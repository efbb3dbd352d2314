using System;
using Xunit;

// FileUpdate turns the values the field editor writes into what the site stores.
public class FieldValueFormatTests
{
    static string Stored(string field, string value)
    {
        using (var sp = new SharePointStandIn())
        {
            SPServicesTests.UploadNew(sp, "f.pdf", fields =>
            {
                SPServicesTests.Set(fields, "DocNumber", "N-1");
                SPServicesTests.Set(fields, field, value);
            }, "");
            return sp.Row(sp.SiteUrl + "/Shared Documents/Invoices/2026", "f.pdf").GetAttribute("ows_" + field);
        }
    }

    [Theory]
    [InlineData("Approved", "1", "1")]
    [InlineData("Tags", ";#Red;#Blue;#", ";#Red;#Blue;#")]
    [InlineData("Owner", "1;#EXAMPLE\\scan;#", "1;#EXAMPLE\\scan")]
    [InlineData("Department", "2;#Engineering", "2;#Engineering")]
    [InlineData("Amount", "1200.5", "1200.5")]
    [InlineData("ScanDate", "", "")]
    public void ValuesAsTheEditorWritesThem(string field, string value, string stored)
    {
        Assert.Equal(stored, Stored(field, value));
    }

    [Fact]
    public void DatesFromThePickerTextOrToday()
    {
        var day = new DateTime(2026, 12, 1);
        Assert.Equal("2026-12-01T00:00:00Z", Stored("ScanDate", day.ToShortDateString()));
        // A date and time picker pair gives "date HH:mm:00".
        Assert.Equal("2026-12-01T09:30:00Z", Stored("ScanDate", day.ToShortDateString() + " 09:30:00"));
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + "T00:00:00Z", Stored("ScanDate", "DateTimeToday"));
    }
}
