/*
 * Shows a list of error messages taken from exceptions, each with the "right_red" icon. Callers
 * pass exceptions to SetError before the form loads, and the Load handler then copies the
 * collected strings into the list view. Messages added after Load do not appear.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    public partial class ShowErrorForm : Form
    {
        public ShowErrorForm()
        {
            InitializeComponent();
            this.Font = new System.Drawing.Font(Localizer.Instance.FontStyle, Localizer.Instance.FontSize);
            this.Text = Localizer.Instance.Loc("Error");
            label_Description.Text = Localizer.Instance.Loc("The following error occurred. Confirm the error and click [OK].");
            button_OK.Text = Localizer.Instance.Loc("OK");
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice shows both sets of errors.
        /// </summary>
        public void SetError(List<Exception> ExceptionList)
        {
            foreach (Exception err in ExceptionList)
            {
                ErrorStringList.Add(ShowError.GetMessageFromException(err));
            }
        }
        
        private void button_OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ShowErrorForm_Load(object sender, EventArgs e)
        {
            foreach (string message in ErrorStringList)
            {
                ErrorMessage_listView.Items.Add(message, RightRed_imageList.Images.IndexOfKey("right_red"));
            }
            // With HeaderSize, the last and only column fills the remaining width of the list
            // view.
            ErrorMessage_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        private void ShowErrorForm_ResizeEnd(object sender, EventArgs e)
        {
            // Resizing the column again after a resize keeps it matched to the new list width.
            ErrorMessage_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }
    }
}
