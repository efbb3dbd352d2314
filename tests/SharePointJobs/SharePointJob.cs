using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPPlugin;
using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;

/// <summary>
/// What the SharePoint job tests share: a preset as the setting wizard leaves it (account of the
/// stand-in's user, a folder, the folder's fields with values), and a person's hand on the open
/// windows (texts, clicks, waits), all on the windows' own thread.
/// </summary>
static class SharePointJob
{
    static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ApplicationSetting));

    /// <summary>
    /// A saved preset for <paramref name="folderPath"/> ("Documents\Contracts") of the stand-in's site,
    /// its first content type's fields as the site gives them with <paramref name="values"/>
    /// ("DocNumber=N-1") set.
    /// </summary>
    public static Guid Preset(SharePointScope scope, SharePointStandIn sp, string folderPath, string comment,
        bool autoInput = true, string password = "scan-pass", params string[] values)
    {
        var run = scope.Connect();
        Guid id = Guid.Empty;
        run.CreateID(ref id);
        new CPP_SPPlugin().SetAccountInfo(id, sp.SiteUrl, "scan", password, "EXAMPLE");
        run.Disconnect();

        string[] parts = folderPath.Split('\\');
        var node = new TreeNodeInformation(parts[parts.Length - 1], parts.Length, sp.SiteUrl + "\\" + folderPath, false, false);
        var service = new SPAccessFieldInformationService(sp.Account());
        service.SetSelectedFileUploadTreeNodeInfo(node);
        node.URL = service.GetDocLibURL();
        DocLibFieldInformation fields = service.GetDocLibInfo().FindDefaultContentTypeDocLibFieldInfo();
        var saved = new DocLibFieldInformation { ContentTypeInfo = fields.ContentTypeInfo };
        saved.FieldInfoList.AddRange(fields.FieldInfoList.Select(f => new FieldInformation(f)));
        foreach (string value in values)
        {
            string[] nameValue = value.Split(new[] { '=' }, 2);
            saved.FieldInfoList.Single(f => f.FieldName == nameValue[0]).FieldValue = nameValue[1];
        }

        Change(id, setting =>
        {
            setting.SelectedFileUploadTreeNodeInfo = node;
            setting.CheckinComment = comment;
            setting.IsAutoInputIndex = autoInput;
            setting.DocLibFieldInfo = saved;
        });
        return id;
    }

    /// <summary>The preset as saved in the settings file.</summary>
    public static FileUploadSetting Saved(Guid id)
    {
        using (var stream = File.OpenRead(SharePointScope.SettingsFileOf(id)))
            return ((ApplicationSetting)Serializer.Deserialize(stream)).FindFileUploadSettng(id);
    }

    static void Change(Guid id, Action<FileUploadSetting> change)
    {
        string file = SharePointScope.SettingsFileOf(id);
        ApplicationSetting all;
        using (var stream = File.OpenRead(file)) all = (ApplicationSetting)Serializer.Deserialize(stream);
        change(all.FindFileUploadSettng(id));
        using (var stream = File.Create(file)) Serializer.Serialize(stream, all);
    }

    public static string Value(FileUploadSetting setting, string field)
    {
        return setting.DocLibFieldInfo.FieldInfoList.Single(f => f.FieldName == field).FieldValue;
    }

    public static Control Find(Form form, string name)
    {
        return form.Controls.Find(name, true)[0];
    }

    public static T On<T>(Form form, Func<T> read)
    {
        return (T)form.Invoke(read);
    }

    public static void Do(Form form, Action act)
    {
        form.Invoke(act);
    }

    public static void SetText(Form form, string name, string text)
    {
        Do(form, () => Find(form, name).Text = text);
    }

    /// <summary>Clicks without waiting, as the click may open a modal window.</summary>
    public static void Click(Form form, string button)
    {
        Click(form, (Button)Find(form, button));
    }

    public static void Click(Form form, Button button)
    {
        OnScreen.Click(form, () => button);
    }

    public static void Until(Form form, Func<bool> done)
    {
        DateTime until = DateTime.Now.AddSeconds(20);
        while (!On(form, done))
        {
            if (DateTime.Now > until) throw new TimeoutException("the window did not get there");
            Thread.Sleep(20);
        }
    }

    /// <summary>Waits for a message box (Mono's MessageBoxForm), answers it and gives its text.</summary>
    public static string Answer(DialogResult answer = DialogResult.OK)
    {
        Form box = SharePointScope.WaitFor("MessageBoxForm");
        var text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        string caption = On(box, () => (string)text.GetValue(box));
        Do(box, () => box.DialogResult = answer);
        Closed(box);
        return caption;
    }

    public static void Closed(Form form)
    {
        for (DateTime until = DateTime.Now.AddSeconds(20); form.IsHandleCreated && !form.IsDisposed; Thread.Sleep(20))
            if (DateTime.Now > until) throw new TimeoutException(form.GetType().Name + " did not close");
    }

    /// <summary>Closes a window that may have just opened (until it has, a close is lost).</summary>
    public static void Dismiss(Form form)
    {
        for (DateTime until = DateTime.Now.AddSeconds(20); form.IsHandleCreated && !form.IsDisposed; )
        {
            if (DateTime.Now > until) throw new TimeoutException(form.GetType().Name + " did not close");
            try { form.BeginInvoke(new Action(form.Close)); } catch (InvalidOperationException) { }
            Thread.Sleep(200);
        }
    }

    public static string Rows(ListView list)
    {
        return On(list.FindForm(), () => string.Join(" | ", list.Items.Cast<ListViewItem>()
            .Select(item => string.Join(",", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text)))));
    }
}
