/*
 * Shows a modal prompt for a file that already exists at the upload destination and reports the
 * user's choice through DialogResult: Yes to overwrite, No to skip, Cancel to stop, or OK after a
 * successful rename. The constructor stores the file name and the folder's path list, wires the
 * handlers and applies text direction. Load then localizes the texts and equalizes button widths.
 * After the dialog closes, the caller reads FileName and IsCheckBoxAllSameProcessChecked.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI;
using System.Collections.Generic;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    public partial class ConfirmOverWriteForm : TorvidexBaseForm
    {
        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams handleParam = base.CreateParams;
                // Adding this class style disables the title-bar close button, so the dialog has
                // to be answered through its buttons.
                handleParam.ClassStyle = handleParam.ClassStyle | 0x200; // CS_NOCLOSE
                return handleParam;
            }
        }

        /// <summary>
        /// Holds the input name, and is replaced by the name from the rename dialog only when that
        /// dialog ends with a result other than Cancel.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Holds the caller's list by reference and hands it unchanged to the rename dialog.
        /// </summary>
        private List<string> FilePathListInSelectFolder { get; set; }

        public ConfirmOverWriteForm(string inputFileName, List<string> fileFullPathList)
        {
            SPWriteLog.Instance.Debug("Start");

            // Initialize
            InitializeComponent();
            
            FilePathListInSelectFolder = fileFullPathList;
            FileName = inputFileName;

            // These handlers are attached after InitializeComponent because the controls only
            // exist from that point. Localization waits for Load.
            checkBox_AllSameProcess.CheckedChanged += Event_CheckBoxAllSameProcess_CheckedChanged;
            button_Rename.Click += Event_ButtonRename_Click;
            Load += Event_ConfirmOverWriteForm_Load;

            //言語切り替え
            SetR2LOrL2R(Localizer.localeID);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// コントロール内のすべてのテキスト表示を、
        /// 現在の言語でカルチャに応じたものに変更します。
        /// </summary>
        private void InitializeControlsText()
        {
            SPWriteLog.Instance.Debug("Start");

            Text = Localizer.Instance.Loc("File overwrite confirmation");
            // Names longer than the limit are cut and get "..." appended. With a limit of 10, a
            // 14-character name shows its first 10 characters followed by "...".
            var fileName = FileName.Length > SPPluginDefine.FileNameLabelMaxLength ? FileName.Substring(0, SPPluginDefine.FileNameLabelMaxLength) + "..." : FileName;
            label_FileName.Text = string.Format(Localizer.Instance.Loc("File name: {0}"), fileName);
            label_OverWriteComment.Text = Localizer.Instance.Loc("already exists in storage location.");
            label_OverWriteComment2.Text = Localizer.Instance.Loc("Overwrite existing file with new file?");
            button_Yes.Text = Localizer.Instance.Loc("&Yes");
            label_ButtonYes.Text = Localizer.Instance.Loc("Overwrite and register at upload destination.");
            button_Rename.Text = Localizer.Instance.Loc("&Change name...");
            label_ButtonRename.Text = Localizer.Instance.Loc("Change name and register at upload destination.");
            button_No.Text = Localizer.Instance.Loc("&No");
            label_ButtonNo.Text = Localizer.Instance.Loc("Do not upload file, skip to next file to upload.");
            button_Cancel.Text = Localizer.Instance.Loc("Cancel");
            label_ButtonCancel.Text = Localizer.Instance.Loc("Cancel uploading. Do not upload remaining files.");
            checkBox_AllSameProcess.Text = Localizer.Instance.Loc("&Execute same process from next");
            label_CheckBoxAllSameProcess.Text = Localizer.Instance.Loc("Turn on to execute same process as process selected as confirmed for overwriting of remaining files.");

            //フォント設定
            Font = new System.Drawing.Font(Localizer.FontStyle, Localizer.FontSize);

            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Collects controls depth first, listing each child before its own descendants, so nested
        /// controls inside the table layout panels are included.
        /// </summary>
        private Control[] GetAllControls(Control ctrl)
        {
            SPWriteLog.Instance.Trace("Start");

            var al = new ArrayList();
            foreach (Control c in ctrl.Controls)
            {
                al.Add(c);
                al.AddRange(GetAllControls(c));
            }

            SPWriteLog.Instance.Trace("End");
            return (Control[])al.ToArray(typeof(Control));
        }

        private Button[] GetAllButtonControls(Control ctrl)
        {
            SPWriteLog.Instance.Debug("Start");

            Control[] controls = GetAllControls(ctrl);
            var arrayList = new ArrayList();
            foreach (Control c in controls)
            {
                // Compares exact types, so subclasses of Button are excluded. The check box is not
                // a Button either, so only the four dialog buttons are returned.
                if (typeof(Button) == c.GetType())
                {
                    arrayList.Add(c);
                }
            }
            SPWriteLog.Instance.Debug("End");
            return (Button[])arrayList.ToArray(typeof(Button));
        }

        /// <summary>
        /// Gives every button a minimum width equal to the widest one and keeps each button's
        /// height. If Rename auto-sizes to 94 and the others to 75, all four get a minimum of 94.
        /// </summary>
        private void AlignButtonSizeWidth()
        {
            SPWriteLog.Instance.Debug("Start");

            var button = GetAllButtonControls(this);
            int maxWidth = 0;
            foreach (var b in button)
            {
                if (maxWidth < b.Width) { maxWidth = b.Width; }
            }
            foreach (var b in button)
            {
                b.MinimumSize = new System.Drawing.Size(maxWidth, b.Height);
            }

            SPWriteLog.Instance.Debug("End");
        }

        #region event

        private void Event_ConfirmOverWriteForm_Load(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            //ローカライズされた文字列をコントロールにセットする
            InitializeControlsText();

            Application.EnableVisualStyles();
            BringToFrontAndActivate.Execute(this);
            // This runs after InitializeControlsText so that widths are measured from the
            // localized captions and font.
            AlignButtonSizeWidth();

            SPWriteLog.Instance.Debug("End");
        }

        private void Event_ButtonRename_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            //名前を変更ボタンのクリック
            var renameForm = new ConfirmRenameForm(FileName, FilePathListInSelectFolder);
            var dialogResult = renameForm.ShowDialog();
            // Any result other than Cancel counts as a completed rename. The dialog then returns
            // OK, which the caller can tell apart from Yes, No and Cancel.
            if (dialogResult != System.Windows.Forms.DialogResult.Cancel)
            {
                FileName = renameForm.FileName;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            // Disposal is explicit because a form shown with ShowDialog is not disposed when it
            // closes. The call is reached on both paths.
            renameForm.Dispose();

            SPWriteLog.Instance.Debug("End");
        }

        private void Event_CheckBoxAllSameProcess_CheckedChanged(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");

            //名前を変更ボタンとキャンセルボタンの有効を逆にする
            if (checkBox_AllSameProcess.Checked)
            {
                // While the box is checked, only Yes or No can be chosen as the answer that
                // carries over to the remaining files.
                button_Rename.Enabled = false;
                button_Cancel.Enabled = false;
            }
            else
            {
                button_Rename.Enabled = true;
                button_Cancel.Enabled = true;
            }

            SPWriteLog.Instance.Debug("End");
        }

        public bool IsCheckBoxAllSameProcessChecked()
        {
            SPWriteLog.Instance.Debug("Call");

            // Meant to be read after the dialog closes, together with DialogResult.
            return checkBox_AllSameProcess.Checked;
        }

        #endregion
    }
}
