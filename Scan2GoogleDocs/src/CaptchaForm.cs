/*
 * Shows a CAPTCHA image in a fixed-size dialog and collects the characters the user reads from it.
 * The constructor places a localized label, a zooming picture box, a text box and OK/Cancel
 * buttons at fixed pixel positions. The caller passes the image bytes to SetCaptchaImage and, once
 * the dialog closes with OK, reads the answer from CaptchaString.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    // CAPTCHA入力フォーム：サーバーの画像を表示し、読んだ文字を入力してもらう
    public class CaptchaForm : Form
    {
        private PictureBox pictureBox_Captcha = new PictureBox();
        private Label label_Description = new Label();
        private TextBox textBox_Captcha = new TextBox();
        private Button button_OK = new Button();
        private Button button_Cancel = new Button();

        public CaptchaForm()
        {
            this.Font = new Font(Localizer.Instance.FontStyle, Localizer.Instance.FontSize);
            this.Text = Localizer.Instance.Loc("Enter the characters shown");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(320, 170);

            label_Description.Text = Localizer.Instance.Loc("Type the characters you see in the picture.");
            label_Description.SetBounds(10, 8, 300, 20);
            pictureBox_Captcha.SetBounds(10, 30, 300, 70);
            pictureBox_Captcha.SizeMode = PictureBoxSizeMode.Zoom;
            textBox_Captcha.SetBounds(10, 106, 300, 22);
            button_OK.Text = Localizer.Instance.Loc("OK");
            button_OK.SetBounds(154, 136, 75, 25);
            // Each button carries a DialogResult, so clicking it closes a modal showing of the
            // form with that result without any click handler.
            button_OK.DialogResult = DialogResult.OK;
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            button_Cancel.SetBounds(235, 136, 75, 25);
            button_Cancel.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { label_Description, pictureBox_Captcha, textBox_Captcha, button_OK, button_Cancel });
            this.AcceptButton = button_OK;
            this.CancelButton = button_Cancel;
        }

        // CAPTCHA画像（サーバーから取得したバイト列）を表示する
        public void SetCaptchaImage(byte[] image)
        {
            // Null or empty input returns without touching the picture box, so an image shown
            // earlier stays visible.
            if (image == null || image.Length == 0)
            {
                return;
            }
            // The MemoryStream is not closed here; an Image made by Image.FromStream needs its
            // stream for as long as the image is in use.
            pictureBox_Captcha.Image = Image.FromStream(new MemoryStream(image));
        }

        // 入力されたCAPTCHA文字列
        public string CaptchaString
        {
            get { return textBox_Captcha.Text; }
        }
    }
}
