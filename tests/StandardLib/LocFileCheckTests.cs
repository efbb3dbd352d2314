/*
 * Tests Localizer.Instance's three .loc reports: texts used twice, ampersand use, and access keys
 * clashing within one form. Each case loads the source through LocTestFile with LCID 1041 and
 * compares the returned report exactly. Line numbers in the reports count from the source's first
 * line, comment and blank lines included.
 */
using TORVIDEX.SharePointPlugin.SPStandardLib;
using Xunit;

public class LocFileCheckTests
{
    /// <summary>
    /// The row of asterisks that frames each form name in the access-key report.
    /// </summary>
    const string Stars = "**********************************************************";

    /// <summary>
    /// Any check name other than "duplicate" or "ampersand" runs the access-key check. Disposing
    /// LocTestFile clears the source and puts the locale back after each call.
    /// </summary>
    static string Check(string check, string source)
    {
        using (new LocTestFile(1041, source))
        {
            switch (check)
            {
                case "duplicate": return Localizer.Instance.LocFileDuplicateCheck();
                case "ampersand": return Localizer.Instance.LocFileAmpersandCheck();
                default: return Localizer.Instance.LocFileDialogAccessKeyCheck();
            }
        }
    }

    [Fact]
    public void DuplicateCheckReportsTextsUsedTwice()
    {
        Assert.Equal(
            "検索ヒット数:2 / 検索ワード:OK\r\n3行目 / English=OK\r\n5行目 / German=OK\r\n\r\n",
            Check("duplicate", "1041=Japanese\n\nEnglish=OK\nJapanese=了解\nGerman=OK\n"));
    }

    [Theory]
    // three equal texts are reported once, with comments and empty translations left out
    [InlineData("English=OK\n;English=OK\nGerman=OK\nJapanese=\nFrench=OK\nEnglish=\n",
        "検索ヒット数:3 / 検索ワード:OK\r\n1行目 / English=OK\r\n3行目 / German=OK\r\n5行目 / French=OK\r\n\r\n")]
    [InlineData("1041=Japanese\n\nEnglish=OK\nJapanese=了解\n", "")]
    public void DuplicateCheckRules(string source, string expected)
    {
        // A source with no repeated text yields an empty string, not a success line.
        Assert.Equal(expected, Check("duplicate", source));
    }

    [Fact]
    public void AmpersandCheckReportsATranslationWithoutTheAmpersand()
    {
        // English and Japanese both carry an access key, so the German line without '&' is
        // reported. The Close block has no '&' in any language and is not reported.
        Assert.Equal(
            "以下の翻訳文に&が含まれていません。その他の言語の翻訳文から&の有無を確認して下さい。\r\n => 5行目 / German=Öffnen\r\n\r\n",
            Check("ampersand", "1041=Japanese\n\nEnglish=&Open\nJapanese=開く(&O)\nGerman=Öffnen\n\nEnglish=Close\nJapanese=閉じる\n"));
    }

    [Theory]
    [InlineData("English=Save&\n;comment\nJapanese=保&存&\n\n",
        "以下の翻訳文の文末に&が付加されています。\r\n => 1行目 / English=Save&\r\n\r\n"
        + "以下の翻訳文の文末に&が付加されています。\r\n => 3行目 / Japanese=保&存&\r\n\r\n"
        + "以下の翻訳文内に&が2個含まれています。\r\n => 3行目 / Japanese=保&存&\r\n\r\n")]
    [InlineData("1041=Japanese\n\nEnglish=&Open\nJapanese=開く(&O)\n\nEnglish=Close\nJapanese=閉じる\n\n", "チェックOK!")]
    public void AmpersandCheckRules(string source, string expected)
    {
        Assert.Equal(expected, Check("ampersand", source));
    }

    [Fact]
    public void AccessKeyCheckReportsKeysUsedTwiceInOneForm()
    {
        // &Open and &options clash as the same key whether the letter is upper or lower case. Keys
        // in the Japanese lines are compared apart from the English ones, and the report also
        // names &S as a key already in use.
        Assert.Equal(
            "\r\n" + Stars + "\r\nMainForm\r\n" + Stars + "\r\n\r\n"
            + "以下の翻訳文のアクセスキー &O が重複しています。 &O 以外に変更してください\r\n"
            + "ただし &S はすでに使用されています。\r\n"
            + " => 3行目:English=&Open\r\n => 7行目:English=&options\r\n\r\n",
            Check("accesskey", ";@FORM MainForm\n;@START\nEnglish=&Open\nJapanese=開く(&O)\nEnglish=&Save\nJapanese=保存(&S)\nEnglish=&options\nJapanese=オプション(&P)\n;@END\n"));
    }

    [Theory]
    // a definition referenced before it stands is checked with its own line numbers
    [InlineData(";@START\nEnglish=&Save\n;@Buttons\n;@END\n;@DEFINE:Buttons\nEnglish=&Stop\n;@ENDDEFINE\n",
        "以下の翻訳文のアクセスキー &S が重複しています。 &S 以外に変更してください\r\n"
        + "ただし はすでに使用されています。\r\n => 2行目:English=&Save\r\n => 6行目:English=&Stop\r\n\r\n")]
    // languages are compared apart, lines outside ;@START/;@END not at all, each section reports
    [InlineData(";@START\nEnglish=&Open\nGerman=&Offnen\n;@END\nEnglish=&Over\n;@START\nEnglish=&Close\n;@END\n",
        "チェックOK!\r\nチェックOK!\r\n")]
    // a trailing '&' gives no key, the other lines are still checked
    [InlineData(";@START\nEnglish=&Open\nEnglish=Save&\n;@END\n", "チェックOK!\r\n")]
    public void AccessKeyCheckRules(string source, string expected)
    {
        // An empty list of keys in use still prints the "ただし ... " line, as in the definition
        // case.
        Assert.Equal(expected, Check("accesskey", source));
    }
}
