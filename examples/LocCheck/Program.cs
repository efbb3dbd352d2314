using System;
using System.IO;
using System.Text;
using TORVIDEX.SharePointPlugin.SPStandardLib;

/// <summary>
/// Loads a .loc file, sets an LCID, prints the three .loc checks' results and the translations
/// of the strings given after them.
/// Usage: LocCheck.exe &lt;file.loc&gt; &lt;LCID, decimal&gt; [strings...]
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        int lcid;
        if (args.Length < 2 || !File.Exists(args[0]) || !int.TryParse(args[1], out lcid))
        {
            Console.Error.WriteLine("usage: LocCheck.exe <file.loc> <LCID, decimal> [strings...]");
            return 2;
        }

        // As the plug-ins do: the standard LCID of the language, then the .loc source.
        Localizer.Instance.SetLocaleID(Localizer.GetStandardLCID(lcid));
        Localizer.Instance.AddLocalizeSrc(args[0]);
        Console.WriteLine("LCID: " + Localizer.localeID);

        Print("LocFileDuplicateCheck", Localizer.Instance.LocFileDuplicateCheck());
        Print("LocFileAmpersandCheck", Localizer.Instance.LocFileAmpersandCheck());
        Print("LocFileDialogAccessKeyCheck", Localizer.Instance.LocFileDialogAccessKeyCheck());

        Console.WriteLine("== Loc");
        for (int i = 2; i < args.Length; i++)
        {
            Console.WriteLine(args[i] + " => " + Localizer.Instance.Loc(args[i]));
        }
        return 0;
    }

    static void Print(string check, string result)
    {
        Console.WriteLine("== " + check);
        Console.WriteLine(result.Replace("\r\n", Environment.NewLine).Trim('\n', '\r'));
    }
}
