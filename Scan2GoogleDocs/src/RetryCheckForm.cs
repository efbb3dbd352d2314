/*
 * Shows the files that failed to upload and lets the user choose what to do with them. The form's
 * DialogResult tells the caller the choice: Retry asks for another upload, and OK covers both
 * finishing and a completed local save. SendItems must be assigned before the form loads, because
 * the Load handler walks that list to count the failures. The constructor first applies the
 * localized font and captions, then gives the three buttons one shared size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Scan2GoogleDocs
{
    public partial class RetryCheckForm : Form
    {
        /// <summary>
        /// Backing field for SendItems; it stays null until the caller assigns a list.
        /// </summary>
        List<SendItem> _SendItems = null;


        public RetryCheckForm()
        {
            InitializeComponent();
            this.Font = new System.Drawing.Font(Localizer.Instance.FontStyle, Localizer.Instance.FontSize);
            button_Retry.Text = Localizer.Instance.Loc("&Retry");
            label_Retry.Text = Localizer.Instance.Loc("Execute the upload procedure again.");
            button_SaveToAnother.Text = Localizer.Instance.Loc("&Save");
            label_SaveTo.Text = Localizer.Instance.Loc("Specify a folder and save the file.");
            button_Finish.Text = Localizer.Instance.Loc("&Finish");
            label_Finish.Text = Localizer.Instance.Loc("End the procedure.");
            this.Text = Localizer.Instance.Loc("Upload failed.");

            // Buttons sized together: Retry, Save and Finish.
            List<Button> button_list = new List<Button>();
            button_list.Add(button_Retry);
            button_list.Add(button_SaveToAnother);
            button_list.Add(button_Finish);
            // Runs after the captions are set, so the sizes it compares belong to the localized
            // text.
            FixButtonSize(button_list);
        }

        private void button_Finish_Click(object sender, EventArgs e)
        {
            // Finish and a completed save both return OK, so the caller cannot tell them apart by
            // the result alone.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public List<SendItem> SendItems
        {
            get
            {
                return _SendItems;
            }
            set
            {
                _SendItems = value;
            }
        }

        private void button_SaveToAnother_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.Description = Localizer.Instance.Loc("Specify a folder as a storage location.");
                fbd.ShowNewFolderButton = true;
                DialogResult result = fbd.ShowDialog();
                // A cancelled or closed folder dialog leaves this form open with nothing copied.
                if (result != DialogResult.OK)
                {
                    fbd.Dispose();
                    return;
                }
                string Destination = fbd.SelectedPath;
                fbd.Dispose();

                // Only items whose SendSucceeded is false are copied. Successful uploads are
                // skipped.
                foreach (SendItem item in SendItems)
                {
                    if (item.SendSucceeded==false)
                    {
                        FileInfo fileinfo = new FileInfo(item.FilePath);
                        string DestinationFilePath = Destination;
                        // Adds a separator only when one is missing. For example, "D:\out" becomes
                        // "D:\out\scan.pdf", and a root such as "C:\" keeps its single backslash.
                        if (DestinationFilePath.EndsWith("\\") == false)
                        {
                            DestinationFilePath = DestinationFilePath + "\\";
                        }
                        DestinationFilePath =DestinationFilePath+ fileinfo.Name;
                        // File.Copy without the overwrite flag throws if the target already
                        // exists. The loop then stops, and files copied before that point stay in
                        // the folder.
                        File.Copy(fileinfo.FullName, DestinationFilePath);
                    }
                }
                //ファイルのコピーがうまくいったらそれでdialogresult.OKで閉じる。
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception err)
            {
                // On any failure the error text is shown and the form stays open, so the user can
                // pick another option.
                MessageBox.Show(err.Message);
            }
        }

        private void button_Retry_Click(object sender, EventArgs e)
        {
            // Retry is the only button that returns DialogResult.Retry, which the caller can test
            // to start another upload.
            this.DialogResult = DialogResult.Retry;
            this.Close();
        }

        private void RetryCheckForm_Load(object sender, EventArgs e)
        {
            int NotSentCount = 0;
            foreach (SendItem item in SendItems)
            {
                if (item.SendSucceeded == false)
                {
                    NotSentCount += 1;
                }
            }
            // Zero and one both use the singular message, while two or more use the plural. For
            // example, 3 failures give "3 files could not be sent."
            if (NotSentCount <= 1)
            {
                label_Description.Text = String.Format(Localizer.Instance.Loc("{0} file could not be sent."), NotSentCount);
            }
            else
            {
                label_Description.Text = String.Format(Localizer.Instance.Loc("{0} files could not be sent."), NotSentCount);
            }
        }

        /// <summary>
        /// Gives every button the widest width and the tallest height found among them. Each
        /// dimension is taken separately, so buttons of 75x25, 90x25 and 80x28 all become 90x28.
        /// </summary>
        private void FixButtonSize(List<Button> button_list)
        {
            Size biggest_button_size = new Size(0, 0);
            foreach (Button button in button_list)
            {
                if (button.Size.Width > biggest_button_size.Width)
                {
                    biggest_button_size.Width = button.Size.Width;
                }
                if (button.Size.Height > biggest_button_size.Height)
                {
                    biggest_button_size.Height = button.Size.Height;
                }
            }
            foreach (Button button in button_list)
            {
                // AutoSize is turned off so the buttons keep the assigned size instead of
                // shrinking back to fit their text.
                button.AutoSize = false;
                button.Size = biggest_button_size;
            }
        }


    }
}
