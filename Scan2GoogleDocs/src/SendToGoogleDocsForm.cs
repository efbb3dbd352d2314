/*
 * Runs one of three Google Docs operations (upload files, list folders and files, create a folder)
 * on a worker thread while a modal progress dialog shows status and a second thread animates a
 * spinner. When the form is shown, the worker logs in through GoogleDocWebConnection, dispatches
 * on Operation, and sends every UI change back to the UI thread with Invoke: label text, progress
 * bar, captcha prompt, abort check and the final close. The caller sets Operation, Client and that
 * operation's inputs before showing the form, and Items, Files and ExceptionList expose the
 * results. The Cancel button sets a locked flag that the worker polls. User closes are refused
 * until the worker closes the dialog itself. GDocContentTypeList is a table, created on first use,
 * that maps file extensions to HTTP content types and is used to reject unsupported uploads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// Implementation of GoogleDoc Operation
    /// </summary>
    public class SendToGoogleDocsForm :  Form
    {
        /// <summary>
        /// These delegate types let the worker thread call form methods through Control.Invoke, so
        /// those methods run on the UI thread.
        /// </summary>
        protected delegate bool CaptchaProcessDelegate(CaptchaException excp, GoogleAuth auth);
        protected delegate void DisposeDialogDelegate(System.Windows.Forms.DialogResult result);
        protected delegate void InitProgressBarDelegate(int count, int step);
        protected delegate bool IsAbortDelegate();
        public delegate void PerformProgressBarStepDelegate();
        protected delegate void SetLabelTextDelegate(string txt);
        /// <summary>
        /// Chooses which branch SendToGoogleDocProcess_Main runs. For the two non-upload
        /// operations, Load hides the progress bar and the Cancel button.
        /// </summary>
        public enum GDocOperation
        {
            SendToFiles,
            RetrieveFoldersAndFiles,
            CreateFolder
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label_NowProcessing;
        private System.Windows.Forms.ProgressBar progressBar_Progress;
        private System.Windows.Forms.Button button_Abort;
        private System.Windows.Forms.PictureBox pictureBox_Progress;

            /// <summary>
            ///List of detected exceptions
            /// </summary>
        private List<Exception> _ExceptionList = new List<Exception>();
            /// <summary>
            /// Result of GoogleDoc Operation
            /// </summary>
        private GoogleDocItem[] _Items;
        /// <summary>
        /// Filled only by RetrieveFoldersAndFiles and left null by the other operations.
        /// </summary>
        private GoogleDocItem[] _Files;
        /// <summary>
        /// Replaced through the Client setter. During upload its TargetCollectionId and AddStar are
        /// read.
        /// </summary>
        private GoogleDocUser _Client = new GoogleDocUser();
            /// <summary>
            /// List of files to send
            /// </summary>
        private List<SendItem> _SendFileList;
            /// <summary>
            /// Advances the progress bar by one step.
            /// </summary>
        public SendToGoogleDocsForm.PerformProgressBarStepDelegate PerformProgressBarStepProc;
            /// <summary>
            ///Set when the user aborts the operation.
            /// </summary>
        private bool _IsAbort;
            /// <summary>
            ///Process contens
            /// </summary>
        private GDocOperation _Operaton;

        /// <summary>
        /// Inputs for the CreateFolder operation, passed unchanged to connector.CreateCollection.
        /// </summary>
        private string _CreateFolderName = String.Empty;
        protected string _ParentFolderId = String.Empty;
        /// <summary>
        /// Lock for _IsAbort. The UI thread writes the flag on Cancel and the worker reads it
        /// through AbortCheck.
        /// </summary>
        private object syncAbort = new object();
        /// <summary>
        /// Set only by DisposeDialog. Until then form_closing_cancel cancels every close reported
        /// as UserClosing, so the user cannot dismiss the dialog in mid-operation.
        /// </summary>
        private bool AllowClose = false;
        /// <summary>
        /// The spinner thread is joined and cleared when the form really closes.
        /// </summary>
        private Thread ActionSpinnerThread = null;
        private object syncActionSpinner = new object();
        /// <summary>
        /// Loop condition of ShowSpinnerProc. It is read and written only through the locked
        /// IsActionSpinner property.
        /// </summary>
        private bool _IsActionSpinner = true;

        /// <summary>
        /// After the designer builds the controls, their placeholder texts and the font are
        /// replaced with localized values.
        /// </summary>
        public SendToGoogleDocsForm()
        {
            InitializeComponent();
            this.Font = new Font(Localizer.Instance.FontStyle, Localizer.Instance.FontSize);
            this.Text = Localizer.Instance.Loc("Processing");
            label_NowProcessing.Text = Localizer.Instance.Loc("Processing...");
            button_Abort.Text = Localizer.Instance.Loc("&Cancel");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The Load, Shown and FormClosing handlers wired here drive the worker and spinner
        /// lifecycles. ControlBox is off, so the dialog has no close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_NowProcessing = new System.Windows.Forms.Label();
            this.progressBar_Progress = new System.Windows.Forms.ProgressBar();
            this.button_Abort = new System.Windows.Forms.Button();
            this.pictureBox_Progress = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Progress)).BeginInit();
            this.SuspendLayout();
            // 
            // label_NowProcessing
            // 
            this.label_NowProcessing.AutoEllipsis = true;
            this.label_NowProcessing.Location = new System.Drawing.Point(66, 12);
            this.label_NowProcessing.Name = "label_NowProcessing";
            this.label_NowProcessing.Size = new System.Drawing.Size(349, 27);
            this.label_NowProcessing.TabIndex = 0;
            this.label_NowProcessing.Text = "label1";
            // 
            // progressBar_Progress
            // 
            this.progressBar_Progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar_Progress.Location = new System.Drawing.Point(68, 42);
            this.progressBar_Progress.Name = "progressBar_Progress";
            this.progressBar_Progress.Size = new System.Drawing.Size(349, 25);
            this.progressBar_Progress.TabIndex = 1;
            // 
            // button_Abort
            // 
            this.button_Abort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Abort.AutoSize = true;
            this.button_Abort.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Abort.Location = new System.Drawing.Point(342, 73);
            this.button_Abort.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Abort.Name = "button_Abort";
            this.button_Abort.Size = new System.Drawing.Size(75, 25);
            this.button_Abort.TabIndex = 2;
            this.button_Abort.Text = "Abort";
            this.button_Abort.UseVisualStyleBackColor = true;
            this.button_Abort.Click += new System.EventHandler(this.button_Abort_Click);
            // 
            // pictureBox_Progress
            // 
            this.pictureBox_Progress.Location = new System.Drawing.Point(5, 12);
            this.pictureBox_Progress.Name = "pictureBox_Progress";
            this.pictureBox_Progress.Size = new System.Drawing.Size(55, 55);
            this.pictureBox_Progress.TabIndex = 3;
            this.pictureBox_Progress.TabStop = false;
            // 
            // SendToGoogleDocsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(429, 102);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_Progress);
            this.Controls.Add(this.button_Abort);
            this.Controls.Add(this.progressBar_Progress);
            this.Controls.Add(this.label_NowProcessing);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendToGoogleDocsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ShowProgressForm";
            this.Load += new System.EventHandler(this.SendToGoogleDocsForm_Load);
            this.Shown += new System.EventHandler(this.SendToGoogleDocsForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form_closing_cancel);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Progress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Runs on the UI thread. It shows a modal CaptchaForm with the image carried by the
        /// exception. On OK it copies the typed text and the exception's token into auth and
        /// returns true. Any other result leaves auth unchanged and returns false.
        /// </summary>
        protected bool _CaptchaProcessDelegate(CaptchaException excp, GoogleAuth auth)
        {
            bool haveCaptcha = false;
            CaptchaForm captchaForm = new CaptchaForm();
            captchaForm.StartPosition = FormStartPosition.CenterParent;
            captchaForm.SetCaptchaImage(excp._CaptchaImage);
            if (captchaForm.ShowDialog() == DialogResult.OK)
            {
                auth.LoginCaptcha = captchaForm.CaptchaString;
                auth.LoginToken = excp._CaptchaToken;
                haveCaptcha = true;
            }
            // ShowDialog does not dispose the form when it closes, so it is disposed here.
            captchaForm.Dispose();
            return haveCaptcha;
        }

        /// <summary>
        /// Registered on the connector as the captcha callback and called from the worker thread.
        /// Invoke blocks the worker until the user answers the captcha dialog on the UI thread.
        /// </summary>
        protected bool _CaptchaProcess(CaptchaException excp, GoogleAuth auth)
        {
            SendToGoogleDocsForm.CaptchaProcessDelegate d = new SendToGoogleDocsForm.CaptchaProcessDelegate(this._CaptchaProcessDelegate);
            return (bool)this.Invoke(d, new object[] { excp, auth });
        }

        /// <summary>
        /// Holds one entry per failed upload, or the single exception that ended the worker. Every
        /// path that adds an entry also sets the result to Cancel.
        /// </summary>
        public List<Exception> ExceptionList 
        {
            get { return _ExceptionList; }
        }

        /// <summary>
        /// Holds the uploaded or starred items for SendToFiles, the collections for
        /// RetrieveFoldersAndFiles, or the created collection for CreateFolder. It stays null if
        /// nothing was assigned.
        /// </summary>
        public GoogleDocItem[] Items 
        {
            get { return _Items; }
        }
    
        public GoogleDocItem[] Files
        {
            get { return _Files; }
        }

        /// <summary>
        /// These setters are write-only. Their values must be set before the form is shown, because
        /// the worker starts reading them from the Shown handler.
        /// </summary>
        public GoogleDocUser Client
        {
            set { _Client = value; }
        }

        public List<SendItem> SendFileList
        {
            set { _SendFileList = value; }
        }

        public string CreateFolderName
        {
            set { _CreateFolderName = value; }
        }

        public string ParentFolderId
        {
            set { _ParentFolderId = value; }
        }

        /// <summary>
        /// UI-thread helper. The worker reaches it only through Invoke with SetLabelTextDelegate.
        /// </summary>
        protected void SetLabelText(string txt)
        {
            label_NowProcessing.Text = txt;

        }

        /// <summary>
        /// Sets the maximum to the number of upload chunks. The minimum is left at the control's
        /// default.
        /// </summary>
        protected void InitProgressBar(int count, int step)
        {
            progressBar_Progress.Maximum = count;
            progressBar_Progress.Step = step;
        }

        /// <summary>
        /// Also exposed through the public PerformProgressBarStepProc delegate, which
        /// ScanToGoogleDocProcess_SendFiles_Main assigns.
        /// </summary>
        protected void PerformProgressBarStep()
        {
            progressBar_Progress.PerformStep();
        }

        /// <summary>
        /// Called through Invoke as the worker's last step, and ends the modal dialog with the
        /// given result.
        /// </summary>
        protected void DisposeDialog(DialogResult result)
        {
           // Close() from code still reports CloseReason.UserClosing (and Mono closes a modal form
           // as soon as DialogResult is set), so AllowClose must be set first or
           // form_closing_cancel would cancel this close.
           AllowClose = true;
           DialogResult = result;
           Close();
        }

        /// <summary>
        /// Read under syncAbort because button_Abort_Click writes the flag.
        /// </summary>
        protected bool IsAbort()
        {
            bool ret = false;
            Monitor.Enter(syncAbort);
            ret = _IsAbort;
            Monitor.Exit(syncAbort);
            return ret;
        }

        public GDocOperation Operation
        {
            get { return _Operaton; }
            set { _Operaton = value; }
        }

        /// <summary>
        /// Called from the worker thread. It reads the flag on the UI thread and throws
        /// OperationCanceledException when the flag is set. Inside the upload loop the exception is
        /// caught per file, so each remaining file is recorded as a failure. Before login, the
        /// exception ends the whole worker.
        /// </summary>
        public void AbortCheck()
        {
            SendToGoogleDocsForm.IsAbortDelegate d = new SendToGoogleDocsForm.IsAbortDelegate(IsAbort);
            bool abort = (bool)Invoke(d);
            if (abort)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Login failures propagate to SendToGoogleDocProcess, which records them and closes the
        /// dialog with Cancel.
        /// </summary>
        protected void SendToGoogleDocProcess_LoginTry(ref GoogleDocWebConnection connector)
    {
            try
            {
                connector.Initialize();
            }
            catch (Exception excp)
            {
                throw excp;
            }
        }

        /// <summary>
        /// Works in two passes: first it counts upload chunks to size the progress bar, then it
        /// uploads each file and collects the results and errors.
        /// </summary>
        protected void ScanToGoogleDocProcess_SendFiles_Main(ref GoogleDocWebConnection connector, ref DialogResult result)
        {
            SendToGoogleDocsForm.SetLabelTextDelegate setLabelTextDelegate = new SetLabelTextDelegate(SetLabelText);
            PerformProgressBarStepProc = new PerformProgressBarStepDelegate(PerformProgressBarStep);
            SendToGoogleDocsForm.InitProgressBarDelegate initProgressBarDelegate = new InitProgressBarDelegate(InitProgressBar);
            // Each existing file adds one step per READ_SIZE chunk, rounded up. For example, with
            // READ_SIZE 100 a 250-byte file goes 250, 150, 50, -50 and adds 3 steps. Missing and
            // empty files add none.
            int progressSize = 0;
            // Check max progress size.
            int readSize = GoogleDocumentsListDataAPI.READ_SIZE;
            for (int i = 0; i < _SendFileList.Count; i++)
            {
                FileInfo fileInfo = new FileInfo(_SendFileList[i].FilePath);
                if (fileInfo.Exists)
                {
                    long RestLength = fileInfo.Length;
                    while (RestLength > 0)
                    {
                        progressSize++;
                        RestLength -= readSize;
                    }
                }
            }
            // With a step of 1, each PerformStep advances the bar by one chunk.
            Invoke(initProgressBarDelegate, new object[] { progressSize, 1 });

            // Send to files to google docs.
            for (int i = 0; i < _SendFileList.Count; i++)
            {
                FileInfo fileInfo = new FileInfo(_SendFileList[i].FilePath);
                try
                {
                    TorvidexTrace.Instance.TraceLog(string.Format("File index:{0}, {1}", i, fileInfo.FullName));
                    // The abort flag is checked once per file, before that file's upload starts.
                    AbortCheck();
                    Invoke(setLabelTextDelegate, new object[] { 
                        string.Format(Localizer.Instance.Loc("Processing")+ " : {0} / {1}... {2}",
                        i + 1, _SendFileList.Count, fileInfo.Name) });

                    // The extension is checked before existence, so a missing file with an
                    // unsupported extension is reported as unsupported.
                    if (!GDocContentTypeList.Instance.IsSupportedExtension(fileInfo.Extension))
                    {
                        throw new Scan2Google_NotSupportedExtensionException(fileInfo.Extension);
                    }
                    if (!fileInfo.Exists)
                    {
                        throw new FileNotFoundException();
                    }

                    GoogleDocItem[] TempItems = connector.UploadFile(
                        fileInfo.FullName, _Client.TargetCollectionId, this);

                    // With AddStar set, only a single-item upload result is starred and kept.
                    // Results that are null or hold several items add nothing to Items, but the
                    // file still counts as succeeded.
                    if (_Client.AddStar)
                    {
                        if (TempItems != null)
                        {
                            if (TempItems.Length == 1) // only one star is added.
                            {
                                GoogleDocItem[] StarredItems = connector.AddStar(TempItems[0]);
                                if (_Items != null)
                                {
                                    _Items = _Items.Concat(StarredItems).ToArray();
                                }
                                else
                                {
                                    _Items = StarredItems;
                                }
                            }
                        }
                    }
                    else
                    {
                        // _Items accumulates results across files. It starts null, so the first
                        // result is assigned directly.
                        if (_Items != null)
                        {
                            _Items = _Items.Concat(TempItems).ToArray();
                        }
                        else
                        {
                            _Items = TempItems;
                        }
                    }

                    // Reached only when every step for this file completed without throwing.
                    _SendFileList[i].SendSucceeded = true;
                }
                catch (Exception excp)
                {
                    // One failed file does not stop the loop. The message is prefixed with the
                    // file name, and the dialog result becomes Cancel even if other files
                    // succeeded.
                    _ExceptionList.Add(new Exception(fileInfo.Name + " : " + ShowError.GetMessageFromException(excp)));
                    result = DialogResult.Cancel;
                    _SendFileList[i].SendSucceeded = false;
                }
            }		
        }

        //////////////////// Three operations //////////////////
        //1.Send to google docs operation

        protected void ScanToGoogleDocProcess_SendFiles(
            ref GoogleDocWebConnection connector, ref DialogResult result)
        {
            ScanToGoogleDocProcess_SendFiles_Main(ref connector, ref result);
        }

        // 2.Get collections

        protected void ScanToGooleDocProcess_RetrieveFolders_and_Files(
            ref GoogleDocWebConnection connector)
        {
            // Only the label is updated here, since Load hides the progress bar for this
            // operation. Collections go to Items and files go to Files.
            SendToGoogleDocsForm.SetLabelTextDelegate setLabelTextDelegate = new SetLabelTextDelegate(SetLabelText);
            Invoke(setLabelTextDelegate, new object[] {Localizer.Instance.Loc("Processing...")});
            _Items = connector.GetCollections();
            _Files = connector.GetFiles();
        }       
        
        // 3.Create folder operation

        protected void ScanToGoogleDocProcess_CreateFolder(
            ref GoogleDocWebConnection connector)
        {
            // The value returned by CreateCollection becomes Items.
            SendToGoogleDocsForm.SetLabelTextDelegate setLabelTextDelegate = new SetLabelTextDelegate(SetLabelText);
            Invoke(setLabelTextDelegate, new object[] {Localizer.Instance.Loc("Creating a folder...")});
            _Items = connector.CreateCollection(_CreateFolderName, _ParentFolderId);
        }

        // Method jump processing operation

        protected void SendToGoogleDocProcess_Main(ref GoogleDocWebConnection connector, ref DialogResult result)
        {
            // An operation value outside the three cases does nothing, and the dialog still closes
            // with OK.
            switch (_Operaton)
            {
                case GDocOperation.SendToFiles:
                    // Implementation about send-to processing
                    ScanToGoogleDocProcess_SendFiles(ref connector, ref result);
                    break;
                case GDocOperation.RetrieveFoldersAndFiles:
                    // Implementation about retrieve folders and documents
                    ScanToGooleDocProcess_RetrieveFolders_and_Files(ref connector);
                    break;
                case GDocOperation.CreateFolder:
                    // Implementation about create folder
                    ScanToGoogleDocProcess_CreateFolder(ref connector);
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Entry point of the worker thread started by the Shown handler. It shows the login
        /// status, checks for abort, builds the connection with the captcha callback, logs in, runs
        /// the chosen operation, pauses, and closes the dialog. Any exception that escapes is added
        /// to ExceptionList and turns the result into Cancel.
        /// </summary>
        protected void SendToGoogleDocProcess()
        {
            TorvidexTrace.Instance.TraceLog("SendToGoogleDocProcess start");
            SendToGoogleDocsForm.DisposeDialogDelegate d = new SendToGoogleDocsForm.DisposeDialogDelegate(DisposeDialog);
            DialogResult result = DialogResult.OK;

            try
            {
                SendToGoogleDocsForm.SetLabelTextDelegate setLabelTextDelegate = new SetLabelTextDelegate(SetLabelText);
                Invoke(setLabelTextDelegate, new object[]{Localizer.Instance.Loc("Processing...")});

                Invoke(setLabelTextDelegate, new object[] {Localizer.Instance.Loc("Logging in...")});  
                AbortCheck();
                GoogleDocWebConnection connector = new GoogleDocWebConnection(_Client);
                connector.SetRequiredCaptchaCallBack(_CaptchaProcess);
                SendToGoogleDocProcess_LoginTry(ref connector);
                
                SendToGoogleDocProcess_Main(ref connector, ref result);

                // Keeps the final status on screen for a second before the dialog closes.
                Thread.Sleep(1000);
                TorvidexTrace.Instance.TraceLog(string.Format("SendToGoogleDocProcess end, DialogResult : {0}", result));

            }
            catch (Exception excp)
            {
                _ExceptionList.Add(excp);
                result = DialogResult.Cancel;
            }

            // This call sits outside the try so the dialog closes on both success and failure.
            // Without it the form would stay open, since user closes are refused.
            Invoke(d, new object[] { result });
        }
        //////////////////// End Three operations /////////////////

        #region form operations

        private bool IsActionSpinner
        {
            // Locked because the spinner thread reads this value while the UI thread clears it
            // during close.
            get
            {
                Monitor.Enter(syncActionSpinner);
                bool ret = _IsActionSpinner;
                Monitor.Exit(syncActionSpinner);
                return ret;
            }
            set
            {
                Monitor.Enter(syncActionSpinner);
                _IsActionSpinner = value;
                Monitor.Exit(syncActionSpinner);
            }
        }

        /// <summary>
        /// Runs on the spinner thread. Every 100 ms it loads embedded frame spinner_N, with N
        /// cycling 0 to 11, and hands it to the UI thread. A frame whose resource is missing is
        /// skipped, but its turn still passes.
        /// </summary>
        private void ShowSpinnerProc()
        {
            int cnt = 0;
            while (IsActionSpinner)
            {
                string key = string.Format("Scan2GoogleDocs.Images.spinner_{0}.png", cnt);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(key);
                if (stream != null)
                {
                    // The picture box belongs to the UI thread. BeginInvoke does not wait, so the
                    // Join in form_closing_cancel cannot block this loop; the replaced frame is freed.
                    Bitmap frame = new Bitmap(stream);
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        Image old = pictureBox_Progress.Image;
                        pictureBox_Progress.Image = frame;
                        if (old != null) old.Dispose();
                    }));
                }
                Thread.Sleep(100);

                cnt++;
                // Wraps after frame 11, so the twelve frames repeat.
                if (cnt >= 12)
                {
                    cnt = 0;
                }
            }
        }

        /// <summary>
        /// Starts the worker first, then the spinner. Both are foreground threads because
        /// IsBackground is left unset.
        /// </summary>
        private void SendToGoogleDocsForm_Shown(object sender, EventArgs e)
        {
            Thread thread = new Thread(new ThreadStart(
                this.SendToGoogleDocProcess));
            thread.Start();
            IsActionSpinner = true;
            ActionSpinnerThread = new System.Threading.Thread(new
                System.Threading.ThreadStart(this.ShowSpinnerProc));
            ActionSpinnerThread.Start();
        }

        /// <summary>
        /// Trace
        /// </summary>        
        public void Trace()
        {
            TorvidexTrace.Instance.TraceLog("---Trace SendToGoogleDocsForm start");
            _Client.Trace();
            TorvidexTrace.Instance.TraceLog("---Trace SendToGoogleDocsForm end");
        }

        #endregion

        /// <summary>
        /// Only sets the flag and disables the button. The worker stops when it next calls
        /// AbortCheck, and the dialog closes only after the worker calls DisposeDialog.
        /// </summary>
        private void button_Abort_Click(object sender, EventArgs e)
        {
            Monitor.Enter(syncAbort);
            _IsAbort = true;
            Monitor.Exit(syncAbort);
            button_Abort.Enabled = false;
        }

        /// <summary>
        /// A user close before AllowClose is set gets cancelled. Any other close, including the one
        /// from DisposeDialog, stops the spinner loop and waits for its thread to end.
        /// </summary>
        private void form_closing_cancel(object sender, FormClosingEventArgs e)
        {
            if ((e.CloseReason == CloseReason.UserClosing) && !AllowClose)
            {
                e.Cancel = true;
            }
            else
            {
                IsActionSpinner = false;
                ActionSpinnerThread.Join();
                ActionSpinnerThread = null;
            }
        }

        /// <summary>
        /// For the folder operations this hides the bar and the button, then shrinks the client
        /// height to the bottom of the picture box plus padding and margin. It then places the
        /// label at the vertical centre minus a quarter of its height; with the designed height 27,
        /// that offset is 6 after integer division.
        /// </summary>
        private void SendToGoogleDocsForm_Load(object sender, EventArgs e)
        {
            if(Operation == GDocOperation.CreateFolder ||
                Operation == GDocOperation.RetrieveFoldersAndFiles)
            {
                progressBar_Progress.Visible = false;
                button_Abort.Enabled = false;
                button_Abort.Visible = false;
                Size cliSize = new Size(Size.Width, pictureBox_Progress.Location.Y 
                    + pictureBox_Progress.Size.Height + Padding.Vertical + 
                    pictureBox_Progress.Margin.Vertical);
                this.ClientSize = cliSize;
                int centerOfCliHeight = ClientSize.Height / 2;
                int diffv = label_NowProcessing.Height / 4;
                label_NowProcessing.Location = new System.Drawing.Point(
                    label_NowProcessing.Location.X, centerOfCliHeight - diffv);
                
            }         
        }
    }

    /// <summary>
    /// Holds a single shared instance, created on first access to Instance.
    /// </summary>
    public class GDocContentTypeList
    {
        private static GDocContentTypeList _Instance;

        private List<GDocContentType> _List = new List<GDocContentType>();

        private GDocContentTypeList()
        {
            Init();
        }

        public static GDocContentTypeList Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new GDocContentTypeList();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Returns early when the list is already filled, so repeated calls add no duplicates. The
        /// mixed case of the extensions does not matter, because lookups ignore case.
        /// </summary>
        public void Init()
        {
            if (_List.Count > 0){ return;}
            _List.Add(new GDocContentType("csv", "text/csv"));
            _List.Add(new GDocContentType("tsv", "text/tab-separated-values"));
            _List.Add(new GDocContentType("tab", "text/tab-separated-values"));
            _List.Add(new GDocContentType("html", "text/html"));
            _List.Add(new GDocContentType("HTM", "text/html"));
            _List.Add(new GDocContentType("DOC", "application/msword"));
            _List.Add(new GDocContentType("DOCX", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"));
            _List.Add(new GDocContentType("ODS", "application/x-vnd.oasis.opendocument.spreadsheet"));
            _List.Add(new GDocContentType("ODT", "application/vnd.oasis.opendocument.text"));
            _List.Add(new GDocContentType("RTF", "application/rtf"));
            _List.Add(new GDocContentType("SXW", "application/vnd.sun.xml.writer"));
            _List.Add(new GDocContentType("TXT", "text/plain"));
            _List.Add(new GDocContentType("XLS", "application/vnd.ms-excel"));
            _List.Add(new GDocContentType("XLSX", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));
            _List.Add(new GDocContentType("PDF", "application/pdf"));
            _List.Add(new GDocContentType("PPT", "application/vnd.ms-powerpoint"));
            _List.Add(new GDocContentType("PPS", "application/vnd.ms-powerpoint"));
            _List.Add(new GDocContentType("WMF", "image/x-wmf"));
        }

        /// <summary>
        /// Removes every dot from both extensions and compares them in upper invariant case, so
        /// ".pdf" matches "PDF". HTM and HTML are separate entries. An extension that is not listed
        /// throws Scan2Google_NotSupportedExtensionException.
        /// </summary>
        public string ExtensionToContentType(string ext)
        {
            foreach (var item in _List)
            {
                string instanceExt = ext.Replace(".", "");
                string listExt = item.Extension.Replace(".", "");
                if (instanceExt.ToUpperInvariant().Equals(listExt.ToUpperInvariant()))
                {
                    return item.HttpContentType;
                }
            }
            throw new Scan2Google_NotSupportedExtensionException(ext);
        }

        /// <summary>
        /// Uses the same matching as ExtensionToContentType but returns false instead of throwing.
        /// The upload loop calls it before sending each file.
        /// </summary>
        public bool IsSupportedExtension(string extension)
        {
            foreach (var item in _List)
            {
                string instanceExt = extension.Replace(".", "");
                string listExt = item.Extension.Replace(".", "");
                if (instanceExt.ToUpperInvariant().Equals(listExt.ToUpperInvariant()))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
