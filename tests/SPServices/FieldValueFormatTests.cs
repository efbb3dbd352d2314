/*
 * Uploads one file per case into Invoices/2026 through SPServicesTests.UploadNew with a single
 * field set, then reads that field's ows_ attribute from the stored row, which shows how
 * FileUpdate converts editor values. Stored also checks that the row took the chosen content type.
 * For "Scanned Document" it fills the required DocNumber, because an empty value makes the upload
 * fail with 4105.
 */
using System;
using Xunit;

// FileUpdate turns the values the field editor writes into what the site stores.
public class FieldValueFormatTests
{
    static string Stored(string field, string value, string contentType = "Scanned Document")
    {
        using (var sp = new SharePointStandIn())
        {
            SPServicesTests.UploadNew(sp, "f.pdf", contentType, fields =>
            {
                if (contentType == "Scanned Document") SPServicesTests.Set(fields, "DocNumber", "N-1");
                SPServicesTests.Set(fields, field, value);
            }, "");
            // The row is found by its folder URL and its file name.
            var row = sp.Row(sp.SiteUrl + "/Shared Documents/Invoices/2026", "f.pdf");
            Assert.Equal(contentType, row.GetAttribute("ows_ContentType"));
            return row.GetAttribute("ows_" + field);
        }
    }

    /// <summary>
    /// Multi-choice text keeps its ";#" wrapping, a user value loses its trailing ";#", and an
    /// empty date stays empty.
    /// </summary>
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

    // With another content type chosen, the item takes it and that type's fields.
    [Theory]
    [InlineData("Link", "http://example.com/a, Example", "http://example.com/a, Example")]
    [InlineData("Link", "http://, ", "")]
    public void ValuesOfAnotherContentType(string field, string value, string stored)
    {
        Assert.Equal(stored, Stored(field, value, "Document"));
    }

    [Fact]
    public void DatesFromThePickerTextOrToday()
    {
        var day = new DateTime(2026, 12, 1);
        // ToShortDateString follows the current culture, so the value is in the same form the
        // picker would write, and it is stored as "yyyy-MM-ddTHH:mm:ssZ".
        Assert.Equal("2026-12-01T00:00:00Z", Stored("ScanDate", day.ToShortDateString()));
        // A date and time picker pair gives "date HH:mm:00".
        Assert.Equal("2026-12-01T09:30:00Z", Stored("ScanDate", day.ToShortDateString() + " 09:30:00"));
        // The literal "DateTimeToday" is replaced by today's date at midnight.
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + "T00:00:00Z", Stored("ScanDate", "DateTimeToday"));
    }
}
