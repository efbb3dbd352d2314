using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPPlugin;
using Xunit;

// The plug-in's windows as the host's calls open them (Xvfb with a window manager, see test.sh).
public class SharePointScreenTests
{
    // Whether the error window's OK, Details >> and details box are each shown whole: inside the
    // client area of every parent up to the window.
    static string ErrorWindowShows(Form error)
    {
        return OnScreen.On(error, () => string.Join(" ",
            new[] { "button_OK", "button_Detail", "textBox_ErrorDetail" }.Select(name =>
            {
                Control c = OnScreen.Find(error, name);
                bool whole = c.Visible && c.Width > 0 && c.Height > 0;
                for (; whole && c != error; c = c.Parent) whole = c.Parent.ClientRectangle.Contains(c.Bounds);
                return whole;
            })));
    }

    [Fact]
    public void ShowSettingOpensTheWizardOnTheLoginPageAndCancelAsks()
    {
        using (var scope = new SharePointScope())
        {
            var p = scope.ConnectV2();
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            string seen = SharePointScope.WhileOpen("SettingWizardForm", wizard =>
            {
                string page = (string)wizard.Invoke(new Func<string>(() =>
                {
                    // The user name box lies inside the account box, below its caption.
                    Control user = wizard.Controls.Find("textBox_user", true)[0], box = user.Parent.Parent;
                    bool userShown = box.RectangleToScreen(box.DisplayRectangle).Contains(user.RectangleToScreen(user.ClientRectangle));
                    return wizard.Controls.Find("panel_Login", true)[0].Visible + " " + userShown + " " + wizard.Text;
                }));
                wizard.BeginInvoke(new Action(() => ((Button)wizard.Controls.Find("button_Cancel", true)[0]).PerformClick()));
                // Cancel asks before the input is dropped: Yes.
                Form ask = SharePointScope.WaitFor("MessageBoxForm");
                string question = ask.Text;
                ask.Invoke(new Action(() => ask.DialogResult = DialogResult.Yes));
                return page + " | " + question;
            }, () => Assert.Equal(0, p.ShowSetting(id, IntPtr.Zero)));
            Assert.Equal("True True Detail Settings | Confirmation", seen);
        }
    }

    [Fact]
    public void ExecuteWithoutAccountShowsTheError()
    {
        using (var scope = new SharePointScope())
        {
            var p = scope.ConnectV2();
            Guid id = Guid.Empty;
            p.CreateID(ref id);
            string list = scope.Write("list.txt", scope.Write("scan.pdf", "%PDF"));
            string shown = SharePointScope.WhileOpen("ErrorMessageForm", error =>
            {
                string text = SharePointScope.TextOf(error, "label_ErrorMessage") + " | " + ErrorWindowShows(error);
                error.Invoke(new Action(error.Close));
                return text;
            }, () => Assert.Equal("COT_ExecuteException", Record.Exception(() => p.Execute(id, list, true, IntPtr.Zero)).GetType().Name));
            // The plug-in's own errors have no details: OK alone.
            Assert.Equal("URL or user name of Microsoft SharePoint site to connect to has not been input. | True False False", shown);
            // Nothing was sent, so nothing is deleted.
            Assert.True(File.Exists(Path.Combine(scope.Dir, "scan.pdf")));
        }
    }

    // A style set before Show is the bar's; Dispose after Close (a using block) does not throw.
    [Fact]
    public void ProgressDialogTakesTheStyleSetBeforeShowAndDisposesAfterClose()
    {
        using (new SharePointScope())
        {
            var progress = new TORVIDEX.SharePointPlugin.SPPlugin.UI.ProgressDialog { Style = ProgressBarStyle.Continuous };
            progress.Show();
            var shown = (TORVIDEX.SharePointPlugin.SPPlugin.UI.ProgressBarForm)OnScreen.WaitFor("ProgressBarForm");
            ProgressBarStyle style = OnScreen.On(shown, () => shown.ProgressBar.Style);
            progress.Close();
            // Disposed later, as when a result window is shown between the two.
            SharePointJob.Closed(shown);
            progress.Dispose();
            Assert.Equal(ProgressBarStyle.Continuous, style);
        }
    }

    [Fact]
    public void IsExecutableIsFalseWhileAnUploadRuns()
    {
        using (var scope = new SharePointScope())
        {
            var run1 = scope.Connect();
            Guid id = Guid.Empty;
            run1.CreateID(ref id);
            // Nothing listens on this port: the upload fails once it tries to connect.
            new CPP_SPPlugin().SetAccountInfo(id, "http://127.0.0.1:9/sites/scan", "alice", "pw", "");
            run1.Disconnect();
            SharePointScope.SetInFile(id, "alice", "Shared Documents", "http://127.0.0.1:9/sites/scan/Shared Documents");
            var p = scope.ConnectV2();
            string list = scope.Write("list.txt", scope.Write("scan.pdf", "%PDF"));
            Assert.True(p.IsExecutable);
            string during = SharePointScope.WhileOpen("ProgressBarForm", progress =>
                {
                    bool executable = (bool)progress.Invoke(new Func<bool>(() => p.IsExecutable));
                    // The upload goes on and its failed connection is shown.
                    Form error = SharePointScope.WaitFor("ErrorMessageForm");
                    string title = (string)error.Invoke(new Func<string>(() => error.Text));
                    // OK and Details >> inside the window; Details >> shows the code, a second click hides it.
                    string shows = ErrorWindowShows(error);
                    Button detail = (Button)OnScreen.Find(error, "button_Detail");
                    error.Invoke(new Action(detail.PerformClick));
                    shows += " | " + ErrorWindowShows(error) + " " + SharePointScope.TextOf(error, "textBox_ErrorDetail").Split('\n')[1].Trim();
                    error.Invoke(new Action(detail.PerformClick));
                    shows += " | " + ErrorWindowShows(error);
                    error.Invoke(new Action(error.Close));
                    return executable + " " + title + " | " + shows;
                },
                () => Assert.Equal("COT_ExecuteException", Record.Exception(() => p.Execute(id, list, false, IntPtr.Zero)).GetType().Name));
            Assert.Equal("False Error occurred. | True True False | True True True 0x1008 | True True False", during);
            Assert.True(p.IsExecutable);
        }
    }
}
