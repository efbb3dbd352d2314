/*
 * Checks that the saved settings objects survive an XmlSerializer round trip, that elements
 * missing from the XML read back as empty strings and empty lists, and that
 * LoginAccountInformation.ToString leaves the password out. RoundTrip serializes to text and reads
 * it back with the same serializer. FromXml only deserializes, so it shows what a bare element
 * yields.
 */
using System.IO;
using System.Xml.Serialization;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using Xunit;

public class SavedObjectsTests
{
    static T RoundTrip<T>(T value)
    {
        var xml = new XmlSerializer(typeof(T));
        var writer = new StringWriter();
        xml.Serialize(writer, value);
        // Deserialize returns object, hence the cast, and it reads from a new StringReader over
        // the written text.
        return (T)xml.Deserialize(new StringReader(writer.ToString()));
    }

    static T FromXml<T>(string text)
    {
        return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(text));
    }

    [Fact]
    public void SettingsObjectsRoundTripThroughXmlSerializer()
    {
        // The password is written and read back unchanged, as the assertion below expects.
        var account = RoundTrip(new LoginAccountInformation("http://127.0.0.1/site", "bob", "p@ss", "CORP", LoginAccountInformation.AuthenticationMethod.NTLM));
        Assert.Equal(new[] { "http://127.0.0.1/site", "bob", "p@ss", "CORP", "NTLM" },
            new[] { account.SiteUrl, account.UserName, account.Password, account.Domain, account.AuthMethod.ToString() });

        // FullPath uses backslashes while URL uses slashes, and GetDocLibName is expected to give
        // "Shared Documents", the segment after the site.
        var node = RoundTrip(new TreeNodeInformation("Sub", 2, @"http://127.0.0.1/site\Shared Documents\Sub", true, false) { URL = "http://127.0.0.1/site/Shared Documents/Sub" });
        Assert.Equal("Shared Documents", node.GetDocLibName());
        Assert.Equal(2, node.Level);
        Assert.True(node.IsExistSubFolder);
        Assert.Equal("http://127.0.0.1/site/Shared Documents/Sub", node.URL);

        // The wizard saves each server field as a base FieldInformation copy.
        var number = new TypeNumberInfo { FieldName = "Price", FieldValue = "0.25", DisplayName = "Price", Type = "Number", Required = "TRUE", Percentage = "TRUE", isDefaultFormula = true };
        var docLib = new DocLibFieldInformation();
        docLib.ContentTypeInfo.ID = "0x0101";
        docLib.ContentTypeInfo.Name = "Document";
        // The result is expected to come back as a plain FieldInformation that still holds the
        // base fields and isDefaultFormula.
        docLib.FieldInfoList.Add(new FieldInformation(number));
        var saved = RoundTrip(docLib);
        FieldInformation field = saved.FieldInfoList[0];
        Assert.Equal("0x0101 Document", saved.ContentTypeInfo.ID + " " + saved.ContentTypeInfo.Name);
        Assert.Equal(typeof(FieldInformation), field.GetType());
        Assert.Equal(new[] { "Price", "0.25", "Price", "Number", "TRUE" }, new[] { field.FieldName, field.FieldValue, field.DisplayName, field.Type, field.Required });
        Assert.True(field.isDefaultFormula);
    }

    [Fact]
    public void MissingElementsReadAsEmptyStringsAndLists()
    {
        // Callers use the values without null checks.
        var account = FromXml<LoginAccountInformation>("<LoginAccountInformation />");
        Assert.Equal("", account.SiteUrl + account.UserName + account.Password + account.Domain);

        // A node read from an empty element is expected to give "" as its library name.
        Assert.Equal("", FromXml<TreeNodeInformation>("<TreeNodeInformation />").GetDocLibName());

        var docLib = FromXml<DocLibFieldInformation>("<DocLibFieldInformation />");
        // Reading ID requires ContentTypeInfo to be non-null, and Assert.Empty throws on a null
        // list, so both objects must exist after reading an empty element.
        Assert.Equal("", docLib.ContentTypeInfo.ID);
        Assert.Empty(docLib.FieldInfoList);
    }

    [Fact]
    public void AccountTextForTheLogLeavesThePasswordOut()
    {
        // The text must still carry the user name and site URL.
        string text = new LoginAccountInformation("http://127.0.0.1/site", "bob", "s3cret", "CORP", LoginAccountInformation.AuthenticationMethod.Negotiate).ToString();

        Assert.DoesNotContain("s3cret", text);
        Assert.Contains("bob", text);
        Assert.Contains("http://127.0.0.1/site", text);
    }
}
