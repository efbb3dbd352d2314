/*
 * Asks the user for the name of a new folder in a small fixed-size dialog. The constructor places
 * a localized label, one text box and OK/Cancel buttons. The buttons' DialogResult values close a
 * modal showing of the form, and AcceptButton and CancelButton map Enter and Escape to them. The
 * caller reads CreateCollectionName afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    // 新規フォルダ作成フォーム：作成するフォルダ名を入力してもらう
    public class CreateCollectionForm : Form
    {
        private Label label_Description = new Label();
        private TextBox textBox_Name = new TextBox();
        private Button button_OK = new Button();
        private Button button_Cancel = new Button();

        public CreateCollectionForm()
        {
            this.Font = new Font(Localizer.Instance.FontStyle, Localizer.Instance.FontSize);
            this.Text = Localizer.Instance.Loc("Create new folder");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 90);

            label_Description.Text = Localizer.Instance.Loc("Enter the name of the new folder.");
            label_Description.SetBounds(10, 8, 300, 20);
            textBox_Name.SetBounds(10, 30, 300, 22);
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_OK.SetBounds(154, 58, 75, 25);
            button_OK.DialogResult = DialogResult.OK;
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            button_Cancel.SetBounds(235, 58, 75, 25);
            button_Cancel.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { label_Description, textBox_Name, button_OK, button_Cancel });
            this.AcceptButton = button_OK;
            this.CancelButton = button_Cancel;
        }

        // 入力されたフォルダ名
        public string CreateCollectionName
        {
            // Returns the typed text unchanged, so an empty or whitespace-only name reaches the
            // caller as it is.
            get { return textBox_Name.Text; }
        }
    }
}
