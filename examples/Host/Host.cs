// Example host: plays the scanning host's part for one plug-in class. There is no COM here: it loads
// the plug-in assembly, creates the class by its ProgId attribute or full type name, and calls its
// members by reflection, as the host would through ICOTPlugin / ICOTPlugin2 / ICPPPlugin.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

static class Host
{
    const string Usage =
@"usage: mono Host.exe <plugin.dll> <ProgId|full type name> [lcid=<n>] <call> [args]
calls: identity | create | delete <id> | copy <id> | setting <id> | summary <id>
       execute <id> <listfile> <true|false> | export <folder> | import <folder> | supported <ext>
       getaccount <id> | setaccount <id> <url> <user> <password> <domain>
       folderpath <id> | folderdialog <id> | propertydialog <id>";

    static object plugin;

    static int Main(string[] args)
    {
        int a = 2;
        if (args.Length < 3) { Console.Error.WriteLine(Usage); return 2; }
        // The host's language unless an argument gives one.
        int lcid = CultureInfo.CurrentCulture.LCID;
        if (args[a].StartsWith("lcid=")) lcid = int.Parse(args[a++].Substring(5));
        if (args.Length <= a) { Console.Error.WriteLine(Usage); return 2; }

        Assembly asm = Assembly.LoadFrom(args[0]);
        // Assemblies the plug-in names only at run time (the resource reader of its forms) are
        // found beside it, as its installation folder would hold them.
        string dir = System.IO.Path.GetDirectoryName(asm.Location);
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
        {
            string file = System.IO.Path.Combine(dir, new AssemblyName(e.Name).Name + ".dll");
            return System.IO.File.Exists(file) ? Assembly.LoadFrom(file) : null;
        };
        Type[] classes = asm.GetExportedTypes().Where(t => t.IsClass && ProgId(t) != null).ToArray();
        Type type = classes.FirstOrDefault(t => t.FullName == args[1]) ?? classes.FirstOrDefault(t => ProgId(t) == args[1]);
        if (type == null) { Console.Error.WriteLine("no class with ProgId or name " + args[1]); return 2; }
        Console.WriteLine("class {0} (ProgId {1})", type.FullName, ProgId(type));
        plugin = Activator.CreateInstance(type);

        // ICPPPlugin classes have no Connect/SetLanguageID/Disconnect and load nothing themselves:
        // their host connects the assembly's ICOTPlugin class in the same process first.
        Type cot = Has("Connect") ? null : classes.FirstOrDefault(t => t.GetMethod("Connect") != null);
        object cotPlugin = cot == null ? null : Activator.CreateInstance(cot);
        if (cot != null) Console.WriteLine("{0}.Connect -> {1}", cot.Name, cot.GetMethod("Connect").Invoke(cotPlugin, null));
        if (Has("Connect")) Call("Connect");
        if (Has("SetLanguageID")) Call("SetLanguageID", (ushort)lcid);

        string[] p = args.Skip(a + 1).ToArray();
        switch (args[a])
        {
            case "identity":
                foreach (string name in new[] { "Name", "Title", "Description", "Version", "Icon",
                    "ShowSettingButton", "ShowCommonSettingButton", "IsExecutable",
                    "ShowSettingsSummary", "ShowFileNameSetting", "ShowFileTypeSetting" })
                {
                    PropertyInfo pi = type.GetProperty(name);
                    if (pi != null) Console.WriteLine("{0} = {1}", name, pi.GetValue(plugin));
                }
                break;
            case "create": Call("CreateID", Guid.Empty); break;
            case "delete": Call("DeleteID", new Guid(p[0])); break;
            case "copy": Call("CopyID", new Guid(p[0]), Guid.Empty); break;
            case "setting": Call("ShowSetting", new Guid(p[0]), IntPtr.Zero); break;
            case "summary": Call("SettingsSummary", new Guid(p[0]), ""); break;
            case "execute": Call("Execute", new Guid(p[0]), p[1], bool.Parse(p[2]), IntPtr.Zero); break;
            case "export": Call("Export", p[0]); break;
            case "import": Call("Import", p[0]); break;
            case "supported": Call("IsSupportedFileType", p[0], false); break;
            // ICPPPlugin
            case "getaccount": Call("GetAccountInfo", new Guid(p[0]), "", "", "", ""); break;
            case "setaccount": Call("SetAccountInfo", new Guid(p[0]), p[1], p[2], p[3], p[4]); break;
            case "folderpath": Call("GetSendFolderFullPath", new Guid(p[0]), ""); break;
            case "folderdialog": Call("ShowFolderSelectDialog", new Guid(p[0]), IntPtr.Zero, ""); break;
            case "propertydialog": Call("ShowFilePropetyDialog", new Guid(p[0]), IntPtr.Zero); break;
            default: Console.Error.WriteLine(Usage); return 2;
        }

        if (Has("Disconnect")) Call("Disconnect");
        if (cot != null) Console.WriteLine("{0}.Disconnect -> {1}", cot.Name, cot.GetMethod("Disconnect").Invoke(cotPlugin, null));
        return 0;
    }

    static string ProgId(Type t)
    {
        var attr = (ProgIdAttribute)t.GetCustomAttribute(typeof(ProgIdAttribute));
        return attr == null ? null : attr.Value;
    }

    static bool Has(string name)
    {
        return plugin.GetType().GetMethod(name) != null;
    }

    // Calls a member and prints its return value and every argument as it comes back (ref/out).
    static void Call(string name, params object[] args)
    {
        try
        {
            object ret = plugin.GetType().GetMethod(name).Invoke(plugin, args);
            Console.WriteLine("{0} -> {1}{2}", name, ret,
                string.Concat(args.Where(x => !(x is IntPtr)).Select(x => " | " + x)));
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("{0} threw {1}", name, e.InnerException);
        }
    }
}
