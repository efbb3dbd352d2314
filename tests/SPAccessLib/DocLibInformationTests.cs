/*
 * Builds a DocLibInformation in memory with two content types and checks its lookup, selection and
 * value-copy methods. Library feeds the ContentType helper's entries into DocLibFieldInfoList and
 * points DefaultContentTypeInfo at the first entry's ContentTypeInfo, so every test starts from
 * the same fixture. Assert.Same is used throughout, so each lookup is expected to hand back the
 * stored list or object itself, which later edits then reach.
 */
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using Xunit;

public class DocLibInformationTests
{
    /// <summary>A library with two content types, "Document" (the default) and "Form".</summary>
    static DocLibInformation Library()
    {
        var doc = ContentType("0x0101", "Document", "Title", "Status");
        var form = ContentType("0x0102", "Form", "Title", "Owner");
        var lib = new DocLibInformation();
        lib.DocLibFieldInfoList.Add(doc);
        lib.DocLibFieldInfoList.Add(form);
        // The default is the very ContentTypeInfo instance held by the first entry, not an equal
        // copy, and the default lookups are expected to return that entry's own objects.
        lib.DefaultContentTypeInfo = doc.ContentTypeInfo;
        return lib;
    }

    static DocLibFieldInformation ContentType(string id, string name, params string[] fields)
    {
        var info = new DocLibFieldInformation();
        info.ContentTypeInfo.ID = id;
        info.ContentTypeInfo.Name = name;
        foreach (string field in fields)
            info.FieldInfoList.Add(new FieldInformation { FieldName = field, FieldValue = name + "-" + field });
        return info;
    }

    [Fact]
    public void LookupsFindTheContentTypeByIdOrNameAndGiveNullForUnknownOnes()
    {
        DocLibInformation lib = Library();

        // Index 1 is the "Form" entry, and lookups by ID and by name must both resolve to it.
        Assert.Same(lib.DocLibFieldInfoList[1].FieldInfoList, lib.FindFieldInfoListFromID("0x0102"));
        Assert.Same(lib.DocLibFieldInfoList[1].FieldInfoList, lib.FindFieldInfoListFromName("Form"));
        Assert.Same(lib.DocLibFieldInfoList[1], lib.FindDocLibFieldInfoFromID("0x0102"));
        Assert.Same(lib.DocLibFieldInfoList[1].ContentTypeInfo, lib.FindContentTypeInfo("Form"));
        Assert.Same(lib.DocLibFieldInfoList[0].FieldInfoList, lib.FindDefaultContentTypeFieldInfoList());
        Assert.Same(lib.DocLibFieldInfoList[0], lib.FindDefaultContentTypeDocLibFieldInfo());

        Assert.Null(lib.FindFieldInfoListFromID("0x0103"));
        // "Form " with a trailing space gives null, so names must match exactly; the next two
        // lines show that a name is not accepted where an ID is expected, or the other way round.
        Assert.Null(lib.FindFieldInfoListFromName("Form "));
        Assert.Null(lib.FindDocLibFieldInfoFromID("Form"));
        Assert.Null(lib.FindContentTypeInfo("0x0102"));
    }

    [Fact]
    public void SelectionIsEmptyUntilSetAndAnUnknownNameKeepsIt()
    {
        DocLibInformation lib = Library();
        // The plug-in falls back to the default content type while nothing is selected.
        Assert.Null(lib.FindSelectContentTypeFieldInfoList());
        Assert.Null(lib.FindSelectContentTypeDocLibFieldInfo());

        // Once a selection is set, the selected-list lookup returns the Form entry's own list.
        lib.SetSelectContentTypeInfo("Form");
        Assert.Same(lib.DocLibFieldInfoList[1].FieldInfoList, lib.FindSelectContentTypeFieldInfoList());

        // An unknown name keeps the earlier "Form" selection instead of clearing it.
        lib.SetSelectContentTypeInfo("No such type");
        Assert.Same(lib.DocLibFieldInfoList[1], lib.FindSelectContentTypeDocLibFieldInfo());

        // A content type read from the settings file is matched by its ID.
        lib.SetSelectContentTypeInfo(new ContentTypeInformation { ID = "0x0101", Name = "Old name" });
        // "Old name" matches no entry, yet the first entry is selected, so the ID alone decides.
        Assert.Same(lib.DocLibFieldInfoList[0].FieldInfoList, lib.FindSelectContentTypeFieldInfoList());
    }

    [Fact]
    public void SameFieldValuesAreCopiedByFieldNameIntoThatContentTypeOnly()
    {
        DocLibInformation lib = Library();
        var values = new List<FieldNameValue>
        {
            new FieldNameValue { FieldName = "Title", FieldValue = "Report" },
            new FieldNameValue { FieldName = "Owner", FieldValue = "1;#alice" },
            new FieldNameValue { FieldName = "Unknown", FieldValue = "x" },
        };

        // The target is fetched with FindContentTypeInfo, so it is the stored Form instance.
        lib.SetSameFieldValueFromNameValueList(lib.FindContentTypeInfo("Form"), values);

        // Title and Owner take the new values in the list's own order, while "Unknown" has no
        // field in Form and is dropped.
        Assert.Equal(new[] { "Report", "1;#alice" }, lib.FindFieldInfoListFromName("Form").ConvertAll(f => f.FieldValue));
        // Document also has a Title field, but it keeps "Document-Title", so only the given
        // content type is written.
        Assert.Equal(new[] { "Document-Title", "Document-Status" }, lib.FindFieldInfoListFromName("Document").ConvertAll(f => f.FieldValue));
    }
}
