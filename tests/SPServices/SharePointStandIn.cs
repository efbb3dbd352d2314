using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;

/// <summary>
/// One test's SharePoint stand-in (stubs/sharepoint/server.py) on a free port with a fresh site
/// in a temp dir, made from the seed. Dispose stops it and deletes the dir.
/// </summary>
sealed class SharePointStandIn : IDisposable
{
    readonly Process process;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "spsite-" + Guid.NewGuid().ToString("N"));
    public readonly string SiteUrl;

    // seed, when given, changes the seed's text (a site with other fields or list items).
    public SharePointStandIn(Func<string, string> seed = null)
    {
        string seedFile = Path.Combine(RepoRoot(), "stubs", "sharepoint", "seed.json");
        if (seed != null)
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "seed.json"), seed(File.ReadAllText(seedFile)));
            seedFile = Path.Combine(Dir, "seed.json");
        }
        var start = new ProcessStartInfo("python3")
        {
            Arguments = "\"" + Path.Combine(RepoRoot(), "stubs", "sharepoint", "server.py") + "\" --port 0 --data \"" + Dir + "\" --seed \"" + seedFile + "\"",
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        process = Process.Start(start);
        SiteUrl = process.StandardOutput.ReadLine();
        if (SiteUrl == null) throw new InvalidOperationException("the stand-in did not start");
    }

    static string RepoRoot()
    {
        string dir = Path.GetDirectoryName(typeof(SharePointStandIn).Assembly.Location);
        while (!File.Exists(Path.Combine(dir, "stubs", "sharepoint", "server.py")))
            dir = Path.GetDirectoryName(dir) ?? throw new DirectoryNotFoundException("stubs/sharepoint");
        return dir;
    }

    // The seed's user, as the login page builds the account.
    public LoginAccountInformation Account(string password = "scan-pass")
    {
        return new LoginAccountInformation(SiteUrl, "scan", password, "EXAMPLE", LoginAccountInformation.AuthenticationMethod.Negotiate);
    }

    // A file as the store keeps it on disk.
    public string StoredFile(string libraryRelativePath)
    {
        return Path.Combine(Dir, "files", "Shared Documents", libraryRelativePath.Replace('/', Path.DirectorySeparatorChar));
    }

    // The z:row the site answers for a file of "Documents" (its ows_ values as stored).
    public XmlElement Row(string folderUrl, string name)
    {
        string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + "<GetListItems xmlns=\"http://schemas.microsoft.com/sharepoint/soap/\"><listName>Documents</listName><queryOptions><QueryOptions><Folder>"
            + SecurityEscape(folderUrl) + "</Folder></QueryOptions></queryOptions></GetListItems></soap:Body></soap:Envelope>";
        var request = (HttpWebRequest)WebRequest.Create(SiteUrl + "/_vti_bin/Lists.asmx");
        request.Method = "POST";
        request.ContentType = "text/xml; charset=utf-8";
        request.Headers.Add("SOAPAction", "\"http://schemas.microsoft.com/sharepoint/soap/GetListItems\"");
        request.Credentials = new NetworkCredential("boss", "boss-pass", "EXAMPLE");
        byte[] data = Encoding.UTF8.GetBytes(envelope);
        using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
        var doc = new XmlDocument();
        using (WebResponse response = request.GetResponse())
        using (Stream s = response.GetResponseStream()) doc.Load(s);
        foreach (XmlElement row in doc.GetElementsByTagName("row", "#RowsetSchema"))
            if (row.GetAttribute("ows_FileLeafRef").EndsWith(";#" + name)) return row;
        return null;
    }

    static string SecurityEscape(string text) { return System.Security.SecurityElement.Escape(text); }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        process.Dispose();
        Directory.Delete(Dir, true);
    }
}
