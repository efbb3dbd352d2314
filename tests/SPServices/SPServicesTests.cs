/*
 * Runs SPAccessLib's services against a fresh SharePointStandIn in each test, covering connection
 * checks, tree browsing, field information per content type, file lists, uploads with check-out,
 * update and check-in, and user and group queries. Node builds a TreeNodeInformation from a
 * backslash path, and FieldService binds a field service to such a node. Most service calls
 * therefore need SetSelectedFileUploadTreeNodeInfo to have run first. UploadNew chains the upload
 * calls in their required order and is shared with FieldValueFormatTests. Failures are checked
 * through ErrorCode, which expects an SPAccessLibException and returns its code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using Xunit;

// SPAccessLib's services, each against a fresh stand-in site (stubs/sharepoint, seed.json).
public class SPServicesTests
{
    static int ErrorCode(Action call)
    {
        // Assert.Throws fails the test if the call returns normally or throws any other exception
        // type, including a derived one.
        return Assert.Throws<SPAccessLibException>(call).ErrorCode;
    }

    // A node as the folder page's TreeView hands it on: no URL, only its path.
    static TreeNodeInformation Node(SharePointStandIn sp, string path)
    {
        // For "Documents\\Invoices" the parts are Documents and Invoices, so the node gets the
        // name "Invoices", Level 2 and the FullPath site URL plus "\Documents\Invoices", with both
        // flags false.
        string[] parts = path.Split('\\');
        return new TreeNodeInformation(parts[parts.Length - 1], parts.Length, sp.SiteUrl + "\\" + path, false, false);
    }

    static SPAccessFieldInformationService FieldService(SharePointStandIn sp, string path)
    {
        // The node is set right after construction, because the field calls read the selected
        // folder from it.
        var service = new SPAccessFieldInformationService(sp.Account());
        service.SetSelectedFileUploadTreeNodeInfo(Node(sp, path));
        return service;
    }

    [Fact]
    public void ConnectionRightWrongPasswordAndUnreachable()
    {
        using (var sp = new SharePointStandIn())
        {
            LoginAccountInformation account = sp.Account();
            // With the right password this returns without throwing and rewrites AuthMethod on the
            // account it was given.
            CheckConnection.ValidateAuthMethod(account);
            // The stand-in asks for Basic, which is neither NTLM nor Negotiate.
            Assert.Equal(LoginAccountInformation.AuthenticationMethod.NotDefined, account.AuthMethod);

            Assert.Equal(257, ErrorCode(() => CheckConnection.ValidateAuthMethod(sp.Account("wrong"))));
            // Listening on port 0 makes the system pick a free port, and stopping at once leaves
            // nothing there, so the connection fails and gives 4104.
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            int port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            var unreachable = new LoginAccountInformation("http://127.0.0.1:" + port + "/sites/scan", "scan", "scan-pass", "EXAMPLE",
                LoginAccountInformation.AuthenticationMethod.Negotiate);
            Assert.Equal(4104, ErrorCode(() => CheckConnection.ValidateAuthMethod(unreachable)));
        }
    }

    [Fact]
    public void LibrariesThenSubfoldersOfATreeNode()
    {
        using (var sp = new SharePointStandIn())
        {
            var service = new SPAccessTreeNodeService(sp.Account());
            List<TreeNodeInformation> libraries = service.GetDocLibTreeNodeInfoList();
            // The hidden library is left out; the one the user may not read is disabled.
            Assert.Equal(new[] { "Documents", "Archive", "Private" }, libraries.Select(n => n.Name));
            Assert.Equal(new[] { true, false, false }, libraries.Select(n => n.IsExistSubFolder));
            Assert.Equal(new[] { false, false, true }, libraries.Select(n => n.IsDisabled));
            // FullPath uses the library's shown name with backslashes, while URL uses its folder,
            // "Shared Documents", with slashes, and libraries sit at Level 1.
            Assert.Equal(sp.SiteUrl + "\\Documents", libraries[0].FullPath);
            Assert.Equal(1, libraries[0].Level);
            Assert.Equal(sp.SiteUrl + "/Shared Documents", libraries[0].URL);

            // Subfolders are read from the selected node, so it must be set before
            // GetSubFolderTreeNodeInfoList.
            service.SetSelectedFileUploadTreeNodeInfo(Node(sp, "Documents"));
            List<TreeNodeInformation> folders = service.GetSubFolderTreeNodeInfoList();
            Assert.Equal(new[] { "Contracts", "Invoices" }, folders.Select(n => n.Name));
            Assert.Equal(new[] { false, true }, folders.Select(n => n.IsExistSubFolder));
            Assert.Equal(sp.SiteUrl + "\\Documents\\Invoices", folders[1].FullPath);
            Assert.Equal(2, folders[1].Level);

            service.SetSelectedFileUploadTreeNodeInfo(Node(sp, "Documents\\Invoices"));
            // Level grows by one for each path segment: Invoices is 2, so its year folder is 3.
            TreeNodeInformation year = Assert.Single(service.GetSubFolderTreeNodeInfoList());
            Assert.Equal(sp.SiteUrl + "\\Documents\\Invoices\\2026", year.FullPath);
            Assert.Equal(3, year.Level);
        }
    }

    [Fact]
    public void FieldInformationPerContentTypeTypedAndWithDefaults()
    {
        using (var sp = new SharePointStandIn())
        {
            DocLibInformation lib = FieldService(sp, "Documents\\Invoices").GetDocLibInfo();
            Assert.Equal(new[] { "Scanned Document", "Document" }, lib.DocLibFieldInfoList.Select(d => d.ContentTypeInfo.Name));
            // The first listed content type is also the default.
            Assert.Equal("Scanned Document", lib.DefaultContentTypeInfo.Name);

            List<FieldInformation> scanned = lib.FindFieldInfoListFromName("Scanned Document");
            // Each content type's list is expected to begin with a ContentType choice that names
            // every type, and its value in each list is that list's own type.
            var contentType = Assert.IsType<TypeChoiceInfo>(scanned[0]);
            Assert.Equal("ContentType", contentType.FieldName);
            Assert.Equal("Dropdown", contentType.Format);
            Assert.Equal(new[] { "Scanned Document", "Document" }, contentType.ChoiceMenuList);
            Assert.Equal("Document", ((TypeChoiceInfo)lib.FindFieldInfoListFromName("Document")[0]).FieldValue);

            // Skip(1) drops that leading ContentType field, and GroupBy with First keeps one class
            // per field name, so a field that appears in both types is counted once.
            var types = lib.DocLibFieldInfoList.SelectMany(d => d.FieldInfoList.Skip(1)).GroupBy(f => f.FieldName)
                .ToDictionary(g => g.Key, g => g.First().GetType());
            Assert.Equal(typeof(TypeFileInfo), types["FileLeafRef"]);
            Assert.Equal(typeof(TypeTextInfo), types["Title"]);
            Assert.Equal(typeof(TypeNoteInfo), types["Summary"]);
            Assert.Equal(typeof(TypeURLInfo), types["Link"]);
            Assert.Equal(typeof(TypeNumberInfo), types["Pages"]);
            Assert.Equal(typeof(TypeCurrencyInfo), types["Amount"]);
            Assert.Equal(typeof(TypeBooleanInfo), types["Approved"]);
            Assert.Equal(typeof(TypeDateTimeInfo), types["ScanDate"]);
            Assert.Equal(typeof(TypeChoiceInfo), types["Tags"]);
            Assert.Equal(typeof(TypeLookupInfo), types["Department"]);
            Assert.Equal(typeof(TypeUserInfo), types["Reviewers"]);

            FieldInformation docNumber = scanned.Single(f => f.FieldName == "DocNumber");
            // Required, ReadOnly and Type are held as strings such as "TRUE" and "FALSE", not as
            // bools.
            Assert.Equal(new[] { "TRUE", "FALSE", "Text" }, new[] { docNumber.Required, docNumber.ReadOnly, docNumber.Type });
            // A date that defaults to today keeps the literal "DateTimeToday" until upload, where
            // FileUpdate turns it into a date.
            Assert.Equal("DateTimeToday", scanned.Single(f => f.FieldName == "ScanDate").FieldValue);
            var category = (TypeChoiceInfo)scanned.Single(f => f.FieldName == "Category");
            // A choice field starts out with its default as its value.
            Assert.Equal(new[] { "Invoice", "Invoice" }, new[] { category.FieldValue, category.DefaultValue });
            Assert.Equal(new[] { "Invoice", "Contract", "Other" }, category.ChoiceMenuList);
            List<FieldInformation> document = lib.FindFieldInfoListFromName("Document");
            var priority = (TypeChoiceInfo)document.Single(f => f.FieldName == "Priority");
            Assert.Equal(new[] { "RadioButtons", "TRUE" }, new[] { priority.Format, priority.FillInChoice });
            var pages = (TypeNumberInfo)document.Single(f => f.FieldName == "Pages");
            // Min, Max and Percentage are strings too, e.g. "1", "1000" and "FALSE".
            Assert.Equal(new[] { "1", "1000", "FALSE" }, new[] { pages.Min, pages.Max, pages.Percentage });
            var approvers = (TypeUserInfo)document.Single(f => f.FieldName == "Approvers");
            Assert.Equal(new[] { "UserMulti", "TRUE", "PeopleOnly", "12" }, new[] { approvers.Type, approvers.Mult, approvers.UserSelectionMode, approvers.UserSelectionScope });

            // The lookup form's list: the target list's items, ID and shown field.
            var department = (TypeLookupInfo)scanned.Single(f => f.FieldName == "Department");
            // GetLookupValueList takes an account and queries the site, giving each target item's
            // ID with its shown field.
            Assert.Equal(new[] { "1 Sales", "2 Engineering", "3 Support" },
                department.GetLookupValueList(sp.Account()).Select(v => v.ID + " " + v.Value));
        }
    }

    [Fact]
    public void FileListOfTheSelectedFolder()
    {
        using (var sp = new SharePointStandIn())
        {
            SPAccessFieldInformationService service = FieldService(sp, "Documents\\Invoices");
            // The URL is that of the selected folder, not just the library's root.
            Assert.Equal(sp.SiteUrl + "/Shared Documents/Invoices", service.GetDocLibURL());
            // Assert.Single expects only the file, so the folder's 2026 subfolder is not listed.
            ContentInformation invoice = Assert.Single(service.GetFileTypeContentInfoList());
            Assert.Equal(sp.SiteUrl + "/Shared Documents/Invoices/invoice-0001.txt", invoice.DecodedAbsUrl);
            // The size is given as a string, and CheckoutUser is "" for a file nobody has checked
            // out.
            Assert.Equal(new[] { "invoice-0001.txt", "13", "EXAMPLE\\taro", "" },
                new[] { invoice.FileLeafRef, invoice.FileSizeDisplay, invoice.Modified_x0020_By, invoice.CheckoutUser });

            service = FieldService(sp, "Documents\\Contracts");
            // The overload that takes a DocLibInformation gives the same kind of list, and a file
            // checked out by another user shows that user in both CheckoutUser and
            // CheckedOutTitle.
            ContentInformation contract = Assert.Single(service.GetFileTypeContentInfoListFromDocLibInfo(service.GetDocLibInfo()));
            Assert.Equal(new[] { "contract-a.txt", "Boss", "Boss" }, new[] { contract.FileLeafRef, contract.CheckoutUser, contract.CheckedOutTitle });

            // The upload's credential check: a wrong password is 257.
            var wrong = new SPAccessFieldInformationService(sp.Account("wrong"));
            wrong.SetSelectedFileUploadTreeNodeInfo(Node(sp, "Documents\\Invoices"));
            Assert.Equal(257, ErrorCode(() => wrong.GetFileTypeContentInfoList()));
        }
    }

    /// <summary>
    /// A new file as ControlFileUpload.FileUploadAndCheckin sends it: upload, check out, find the
    /// new item, write the fields, check in.
    /// </summary>
    internal static void UploadNew(SharePointStandIn sp, string name, string contentType, Action<List<FieldInformation>> setValues, string comment)
    {
        // Every upload goes to the Documents\Invoices\2026 folder.
        SPAccessFieldInformationService fieldService = FieldService(sp, "Documents\\Invoices\\2026");
        DocLibInformation lib = fieldService.GetDocLibInfo();
        // For "f.pdf" this gives the site URL plus "/Shared Documents/Invoices/2026/f.pdf".
        string url = fieldService.GetDocLibURL() + "/" + name;
        string local = Path.Combine(sp.Dir, name);
        // The content "scanned " + name is what the upload test later reads back from the store.
        File.WriteAllText(local, "scanned " + name);

        var service = new SPAccessFileUploadAndUpdateService(sp.Account());
        service.FileUpload(local, url);
        // The file is checked out before its fields are written and checked in again at the end.
        service.CheckOutFile(url);
        // The new item is found by file name among the folder's files, and Single throws if it is
        // missing or appears twice.
        ContentInformation item = fieldService.GetFileTypeContentInfoList().Single(c => Path.GetFileName(c.DecodedAbsUrl) == name);
        lib.SetSelectContentTypeInfo(contentType);
        // The list belongs to the library object itself, so setValues edits it in place and
        // FileUpdate sends those edits.
        List<FieldInformation> fields = lib.FindSelectContentTypeFieldInfoList();
        setValues(fields);
        // FileUpdate gets the library's shown name, the file URL, the found item and the edited
        // fields.
        service.FileUpdate("Documents", url, item, fields);
        service.CheckInFile(url, comment, SPCheckinType.OverwriteCheckIn);
    }

    internal static void Set(List<FieldInformation> fields, string name, string value)
    {
        // Single throws if the list has no field with this name or has it twice.
        fields.Single(f => f.FieldName == name).FieldValue = value;
    }

    [Fact]
    public void UploadUpdateAndCheckInReachTheStore()
    {
        using (var sp = new SharePointStandIn())
        {
            UploadNew(sp, "scan 1.pdf", "Scanned Document", fields =>
            {
                Set(fields, "DocNumber", "N-7");
                Set(fields, "Owner", "3;#EXAMPLE\\taro;#");
                Set(fields, "ScanStation", "ignored: read-only");
            }, "scanned today");

            Assert.Equal("scanned scan 1.pdf", File.ReadAllText(sp.StoredFile("Invoices/2026/scan 1.pdf")));
            var row = sp.Row(sp.SiteUrl + "/Shared Documents/Invoices/2026", "scan 1.pdf");
            // The check-in comment is stored as "<item ID>;#comment", the user value loses its
            // trailing ";#", Category keeps its default "Invoice", and CheckoutUser is empty again
            // after check-in.
            Assert.Equal(new[] { "N-7", "3;#EXAMPLE\\taro", "Invoice", row.GetAttribute("ows_ID") + ";#scanned today", "" },
                new[] { row.GetAttribute("ows_DocNumber"), row.GetAttribute("ows_Owner"), row.GetAttribute("ows_Category"),
                        row.GetAttribute("ows__CheckinComment"), row.GetAttribute("ows_CheckoutUser") });

            // An existing file is overwritten, after its check-out (FileUpload always overwrites).
            var service = new SPAccessFileUploadAndUpdateService(sp.Account());
            string url = sp.SiteUrl + "/Shared Documents/Invoices/2026/scan 1.pdf";
            File.WriteAllText(Path.Combine(sp.Dir, "again"), "second scan");
            service.CheckOutFile(url);
            service.FileUpload(Path.Combine(sp.Dir, "again"), url);
            // This time a minor check-in is used.
            service.CheckInFile(url, "again", SPCheckinType.MinorCheckIn);
            Assert.Equal("second scan", File.ReadAllText(sp.StoredFile("Invoices/2026/scan 1.pdf")));
        }
    }

    [Fact]
    public void CheckInWithAnEmptyRequiredValueIs4105AndAnotherUsersCheckOutIs4100()
    {
        using (var sp = new SharePointStandIn())
        {
            // An empty required DocNumber makes UploadNew fail with 4105.
            Assert.Equal(4105, ErrorCode(() => UploadNew(sp, "no-number.pdf", "Scanned Document", fields => Set(fields, "DocNumber", ""), "")));

            var service = new SPAccessFileUploadAndUpdateService(sp.Account());
            string contract = sp.SiteUrl + "/Shared Documents/Contracts/contract-a.txt";
            // The contract file is checked out by another user, so checking it out and overwriting
            // it are both expected to give 4100.
            Assert.Equal(4100, ErrorCode(() => service.CheckOutFile(contract)));
            // The local "no-number.pdf" is the file written by the failed upload above.
            Assert.Equal(4100, ErrorCode(() => service.FileUpload(Path.Combine(sp.Dir, "no-number.pdf"), contract)));
        }
    }

    [Fact]
    public void UsersAndGroupsOfTheSite()
    {
        using (var sp = new SharePointStandIn())
        {
            var service = new SPAccessUserAndGroupWebService(sp.Account());
            // Groups come back in ID order, each with its ID and name.
            Assert.Equal(new[] { "10 Scan Members", "11 Scan Owners", "12 Managers" }, service.GetGroupInfoListFromSite().Select(g => g.ID + " " + g.Name));
            Assert.Equal(new[] { "EXAMPLE\\scan", "EXAMPLE\\taro" }, service.GetUserInfoListFromGroupName("Scan Members").Select(u => u.LoginName));
            // isUserOnly leaves the domain group out.
            Assert.Equal(new[] { "1", "2", "3" }, service.GetUserInfoListFromWeb(true).Select(u => u.ID));
            // Without isUserOnly the domain group, ID 4, is listed too.
            Assert.Equal(new[] { "1", "2", "3", "4" }, service.GetUserInfoListFromWeb(false).Select(u => u.ID));
            // Only its members may list "Managers".
            Assert.Equal(257, ErrorCode(() => service.GetUserInfoListFromGroupName("Managers")));
            // IsUnauthorized is expected to be true for scope "12", the ID of the Managers group
            // this account may not list, and false for "0".
            Assert.True(new TypeUserInfo { UserSelectionScope = "12" }.IsUnauthorized(sp.Account()));
            Assert.False(new TypeUserInfo { UserSelectionScope = "0" }.IsUnauthorized(sp.Account()));
        }
    }
}
