/*
 * Shows a progress window on its own STA thread, so a worker thread can keep running while the
 * window stays responsive. Callers set properties from any thread. Each setter stores the value in
 * a volatile field and, once the form exists, runs the matching Set method on the form's thread
 * with Invoke. Show starts the thread, and Run builds the form from the stored fields, positions
 * it and blocks in ShowDialog; Show returns only after the form's first activation signals an
 * event. A Cancel click or a user attempt to close the window only raises Canceled, which the
 * caller polls; the window goes away only through Close.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;
using TORVIDEX.SharePointPlugin.SPAccessLib;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    public class ProgressDialog : IDisposable
    {
        /// <summary>
        /// Each backing field is written on the caller's thread and read on the dialog thread;
        /// volatile lets those reads see the latest write without a lock. The values here are used
        /// as they are if nothing is set before Show.
        /// </summary>
        private volatile string _title = Localizer.Instance.Loc("Progress status");
        private volatile Font _font = new Font(Localizer.FontStyle, Localizer.FontSize);
        private volatile string _cancel = Localizer.Instance.Loc("Cancel");
        private volatile int _minimum = 0;
        private volatile int _maximum = 100;
        private volatile int _value = 0;
        private volatile ProgressBarStyle _style = ProgressBarStyle.Marquee;
        private volatile string _message = "";
        private volatile bool _canceled = false;
        private volatile bool _cancelbtn_visible = true;
        /// <summary>
        /// Assigned on the dialog thread inside Run, so it stays null until Show; while it is null
        /// the setters only store their value, and Run later copies that value onto the form.
        /// </summary>
        private volatile ProgressBarForm form;
        private ManualResetEvent startEvent;
        /// <summary>
        /// Guards against a second Show, so one instance displays one dialog.
        /// </summary>
        private bool showed = false;
        /// <summary>
        /// Set by Close before it closes the form, so Event_Form_Closing can tell that close apart
        /// from one the user started.
        /// </summary>
        private volatile bool closing = false;
        private Form ownerForm = null;
        private Thread thread;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                if (form != null)
                {
                    // Invoke blocks until SetTitle has run on the dialog thread, so the new title
                    // is applied when the setter returns; every setter below follows the same
                    // pattern.
                    form.Invoke(new MethodInvoker(SetTitle));
                }
            }
        }

        public string ButtonCancelText
        {
            get
            {
                return _cancel;
            }
            set
            {
                _cancel = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetCancelButtonText));
                }
            }
        }

        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetFont));
                }
            }
        }

        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetProgressMinimum));
                }
            }
        }

        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetProgressMaximun));
                }
            }
        }

        public ProgressBarStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetProgressStyle));
                }
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // WinForms throws if Value falls outside Minimum..Maximum, and Invoke passes that
                // exception back to the caller, so widen the range before moving the value beyond
                // it.
                _value = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetProgressValue));
                }
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetMessage));
                }
            }
        }

        public bool CancelButtonVisible
        {
            get
            {
                return _cancelbtn_visible;
            }
            set
            {
                _cancelbtn_visible = value;
                if (form != null)
                {
                    form.Invoke(new MethodInvoker(SetCancelButtonVisible));
                }
            }
        }

        /// <summary>
        /// Read-only to callers. It becomes true when the user clicks Cancel or tries to close the
        /// window, and the dialog stays open until Close is called.
        /// </summary>
        public bool Canceled
        {
            get
            {
                return _canceled;
            }
        }

        private void Run()
        {
            SPWriteLog.Instance.Debug("Start");
            // The form is created here, on the STA thread, so every later change to it from
            // another thread must go through form.Invoke.
            form = new ProgressBarForm();
            {
                form.Text = _title;
                form.Font = _font;
                form.ButtonCancel.Text = _cancel;
                form.ButtonCancel.Click += new EventHandler(Event_ButtonCancel_Click);
                form.Closing += new CancelEventHandler(Event_Form_Closing);
                form.Activated += new EventHandler(Event_Form_Activated);

                form.LabelProgressBar.Text = _message;
                form.ProgressBar.Minimum = _minimum;
                form.ProgressBar.Maximum = _maximum;
                form.ProgressBar.Value = _value;
                form.ProgressBar.Style = _style;
                // The button is left as the form builds it unless it is to be hidden, in which
                // case SetCancelButtonVisible hides it and resizes the form.
                if (!_cancelbtn_visible)
                {
                    SetCancelButtonVisible();
                }

                int x = 0;
                int y = 0;
                // With an owner, the dialog is centred over it. An owner with Left 100 and Width
                // 800 and a form with Width 400 give x = 100 + (800 - 400) / 2 = 300, and y is
                // found the same way. The dialog is not TopMost then.
                if (ownerForm != null)
                {
                    x = ownerForm.Left + (ownerForm.Width - form.Width) / 2;
                    y = ownerForm.Top + (ownerForm.Height - form.Height) / 2;
                    form.TopMost = false;
                }
                else
                {
                    // Without an owner, the form is placed so its right and bottom edges meet
                    // ScreenWidth and ScreenHeight, and TopMost keeps it above other windows.
                    x = form.ScreenWidth - form.Width;
                    y = form.ScreenHeight - form.Height;
                    form.TopMost = true;
                }
                Rectangle CenterRec = new Rectangle(x, y, form.Width, form.Height);
                form.DesktopBounds = CenterRec;

                // Runs this thread's message loop until the form closes, which only happens
                // through Close; the Dispose after it then lets the thread end.
                form.ShowDialog();

                form.Dispose();
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetProgressValue()
        {
            SPWriteLog.Instance.Debug("Start");
            // Skips the update once the form has been disposed.
            if (form != null && !form.IsDisposed)
            {
                form.ProgressBar.Value = _value;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetMessage()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.LabelProgressBar.Text = _message;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetTitle()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.Text = _title;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetFont()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.Font = _font;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetCancelButtonText()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.ButtonCancel.Text = _cancel;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetCancelButtonVisible()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                // The new height is taken from the button's top edge. With Y 80 and Height 23, a
                // visible button gives a form height of 80 + 10 = 90, and a hidden one gives 80 +
                // 23 + 10 = 113.
                int labely = form.ButtonCancel.Location.Y;
                form.ButtonCancel.Visible = _cancelbtn_visible;

                int newheight =
                    (_cancelbtn_visible) ? labely : labely + form.ButtonCancel.Height;
                form.Size = new Size(form.Width, newheight + 10);
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetProgressMaximun()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.ProgressBar.Maximum = _maximum;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetProgressMinimum()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.ProgressBar.Minimum = _minimum;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void SetProgressStyle()
        {
            SPWriteLog.Instance.Debug("Start");
            if (form != null && !form.IsDisposed)
            {
                form.ProgressBar.Style = _style;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void Event_ButtonCancel_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // Only records the request. The dialog stays open, and it is up to the caller to poll
            // Canceled and call Close.
            _canceled = true;
            SPWriteLog.Instance.Debug("End");
        }

        private void Event_Form_Closing(object sender, CancelEventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            if (!closing)
            {
                // Any close not started by Close, such as one from the window's close box, is
                // refused and counted as a cancel request, so the dialog cannot vanish while the
                // caller still updates it.
                e.Cancel = true;
                _canceled = true;
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void Event_Form_Activated(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            // Activated fires each time the form regains focus; removing the handler makes the
            // event get set only once, after the form is first active.
            form.Activated -= new EventHandler(this.Event_Form_Activated);
            startEvent.Set();
            SPWriteLog.Instance.Debug("End");
        }

        public void Show(Form owner)
        {
            SPWriteLog.Instance.Debug("Start");
            if (showed)
            {
                // Thrown when Show is called a second time on the same instance.
                throw new SPControlException(SPAccessLibException.SPACCESS_ERROR_UNKNOWN);
            }
            showed = true;
            _canceled = false;
            startEvent = new ManualResetEvent(false);
            ownerForm = owner;
            thread = new Thread(new ThreadStart(Run));
            thread.IsBackground = true;
            // WinForms needs a single-threaded apartment for its UI thread; as a background
            // thread, it does not keep the process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits until the form is active, so form is assigned and ready for Invoke when Show
            // returns.
            startEvent.WaitOne();
            // The handler that set it has removed itself, so the event is not needed again.
            startEvent.Close();
            SPWriteLog.Instance.Debug("End");
        }

        public void Show()
        {
            SPWriteLog.Instance.Debug("Start");
            this.Show(null);
            SPWriteLog.Instance.Debug("End");
        }

        public void Close()
        {
            SPWriteLog.Instance.Debug("Start");

            if (!closing)
            {
                // Set before the close so that Event_Form_Closing lets this one through.
                closing = true;

                // form.Close runs on the dialog thread; ShowDialog then returns in Run, which
                // disposes the form.
                form.Invoke(new MethodInvoker(form.Close));
            }

            SPWriteLog.Instance.Debug("End");
        }

        public void Dispose()
        {
            SPWriteLog.Instance.Debug("Start");
            // After Close, Run has disposed the form itself once ShowDialog returned.
            if (!closing)
            {
                // The form is still open, so it is disposed on its own thread through Invoke.
                form.Invoke(new MethodInvoker(form.Dispose));
            }
            SPWriteLog.Instance.Debug("End");
        }
    }
}
