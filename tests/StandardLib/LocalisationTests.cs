/*
 * Tests Localizer.Instance against a small .loc text, each test inside a LocTestFile that loads it
 * and later clears it and restores the locale. The header maps decimal LCIDs to language names.
 * Each entry ends at an empty line and pairs an English line with its translations. Loc looks up a
 * text by its English line and returns the line for the current locale's language. The tests cover
 * lookup, tilde trimming, replacing the source, line-by-line translation, LCID mapping and the
 * font entry.
 */
using TORVIDEX.SharePointPlugin.SPStandardLib;
using Xunit;

public class LocalisationTests
{
    /// <summary>
    /// The Close entry has no Japanese line and the font entry's German line has no '/'; the cases
    /// below rely on both gaps.
    /// </summary>
    static readonly string[] Source =
    {
        "1033=English",
        "1041=Japanese",
        "1031=German",
        "",
        "; comment",
        "English=Open",
        "Japanese=開く",
        "German=Öffnen",
        "",
        "English=Close",
        "German=Schließen",
        "",
        "English=Save~1",
        "Japanese=保存~1",
        "",
        "English=Message",
        "Japanese=メッセージ",
        "",
        "English=MS Sans Serif/8",
        "Japanese=MS UI Gothic/9",
        "German=Tahoma",
        "",
    };

    [Fact]
    public void LocTranslatesIntoTheLanguageOfTheLocale()
    {
        // 0x0411 is 1041 in decimal, which the header names Japanese.
        using (new LocTestFile(0x0411, Source))
        {
            Assert.Equal("開く", Localizer.Instance.Loc("Open"));
        }
    }

    [Theory]
    [InlineData(1031, "Open", "Öffnen")]      // the LCID is matched in decimal in the header
    [InlineData(1036, "Open", "Open")]        // not in the header: nothing translates
    [InlineData(1041, "Close", "Close")]      // the entry ends at its empty line
    [InlineData(1041, "open", "open")]        // whole-line match
    [InlineData(1041, "Save~1", "保存")]      // '~' and what follows it are dropped
    [InlineData(1041, "Other~1", "Other")]
    [InlineData(1041, "a~b~c", "a~b")]
    public void LocFindsTheEntryByTheHeaderLanguageAndTrimsTilde(int lcid, string text, string expected)
    {
        // The LCID is set after loading here, before it in the test above: both orders work.
        using (new LocTestFile(0, Source))
        {
            Localizer.Instance.SetLocaleID(lcid);
            Assert.Equal(expected, Localizer.Instance.Loc(text));
        }
    }

    [Fact]
    public void AddLocalizeSrcReplacesTheSourceAndIgnoresMissingFiles()
    {
        using (var loc = new LocTestFile(1041, Source))
        {
            // A path to no file keeps the loaded source, so Open still translates.
            Localizer.Instance.AddLocalizeSrc(System.IO.Path.Combine(loc.Dir, "missing.loc"));
            Assert.Equal("開く", Localizer.Instance.Loc("Open"));

            // The new file replaces Source instead of adding to it, so Close now translates and
            // Open falls back to itself.
            Localizer.Instance.AddLocalizeSrc(loc.Write("other.loc", "1041=Japanese", "", "English=Close", "Japanese=閉じる", ""));
            Assert.Equal("閉じる", Localizer.Instance.Loc("Close"));
            Assert.Equal("Open", Localizer.Instance.Loc("Open"));

            Localizer.Instance.ClearLocalizeSrc();
            Assert.Equal("Close", Localizer.Instance.Loc("Close"));
        }
    }

    [Theory]
    [InlineData("Open\r\nMessage", "開く\r\nメッセージ")]
    [InlineData("Open\nUnknown~x", "開く\r\nUnknown")]
    [InlineData("", "")]
    public void LocMultilineTranslatesLineByLine(string text, string expected)
    {
        // A bare "\n" still comes back joined by "\r\n", and an unknown line only loses its tilde
        // part.
        using (new LocTestFile(1041, Source))
        {
            Assert.Equal(expected, Localizer.Instance.LocMultiline(text));
        }
    }

    [Theory]
    [InlineData(0x0c09, 0x0409)]   // English (Australia)
    [InlineData(0x0807, 0x0407)]   // German (Switzerland)
    [InlineData(0x080a, 0x040a)]   // Spanish (Mexico)
    [InlineData(0x0416, 0x0816)]   // Portuguese (Brazil)
    [InlineData(0x0411, 0x0411)]   // Japanese: unchanged
    [InlineData(0x0804, 0x0804)]   // Chinese (PRC): unchanged
    public void GetStandardLCIDMapsVariantsToTheStandardLanguage(int lcid, int expected)
    {
        // A static mapping that needs no loaded file; note that Portuguese goes the other way,
        // 0x0416 to 0x0816.
        Assert.Equal(expected, Localizer.GetStandardLCID(lcid));
    }

    [Theory]
    [InlineData(1041, "MS UI Gothic", 9)]    // "Name/Size" from the .loc
    [InlineData(1031, "MS Sans Serif", 8)]   // no '/': the default font
    [InlineData(1033, "MS Sans Serif", 8)]   // no translation
    public void FontStyleAndFontSizeComeFromTheLocFile(int lcid, string style, int size)
    {
        // FontStyle and FontSize are read while the file is loaded; at 1041 the line "MS UI
        // Gothic/9" splits at '/' into name and size.
        using (new LocTestFile(lcid, Source))
        {
            Assert.Equal(style, Localizer.FontStyle);
            Assert.Equal(size, Localizer.FontSize);
        }
    }
}
