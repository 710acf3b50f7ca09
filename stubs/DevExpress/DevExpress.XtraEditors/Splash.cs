// Stand-in for DevExpress.XtraSplashScreen and DevExpress.XtraWaitForm: a wait form shown modeless on the calling thread.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>
    /// Shows one splash form at a time, modeless, on the calling (UI) thread. Default is the
    /// manager of the shown form and null while none is shown. SetWaitFormDescription passes the
    /// text to a WaitForm and then lets the message loop run once, so the form repaints and a
    /// Cancel button on it gets its click while the caller keeps working.
    /// </summary>
    public class SplashScreenManager
    {
        private readonly Form form;

        private SplashScreenManager(Form form)
        {
            this.form = form;
        }

        public static SplashScreenManager Default { get; private set; }

        public bool IsSplashFormVisible
        {
            get { return !form.IsDisposed && form.Visible; }
        }

        public static void ShowForm(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            Show(parentForm, (Form)Activator.CreateInstance(splashFormType));
        }

        public static void CloseForm()
        {
            var manager = Default;
            if (manager == null)
            {
                return;
            }
            Default = null;
            if (!manager.form.IsDisposed)
            {
                manager.form.Close();
                manager.form.Dispose();
            }
        }

        public static void ShowDefaultWaitForm(string caption, string description)
        {
            var waitForm = new DefaultWaitForm();
            waitForm.SetCaption(caption);
            waitForm.SetDescription(description);
            Show(Form.ActiveForm, waitForm);
        }

        public static void CloseDefaultWaitForm()
        {
            CloseForm();
        }

        public void SetWaitFormDescription(string description)
        {
            if (form is WaitForm waitForm && !form.IsDisposed)
            {
                waitForm.SetDescription(description);
            }
            Application.DoEvents();
        }

        private static void Show(Form parentForm, Form splash)
        {
            CloseForm();
            splash.ShowInTaskbar = false;
            if (parentForm != null && !parentForm.IsDisposed && parentForm.Visible)
            {
                splash.StartPosition = FormStartPosition.Manual;
                splash.Location = new Point(
                    parentForm.Left + (parentForm.Width - splash.Width) / 2,
                    parentForm.Top + (parentForm.Height - splash.Height) / 2);
                splash.Show(parentForm);
            }
            else
            {
                splash.StartPosition = FormStartPosition.CenterScreen;
                splash.Show();
            }
            Default = new SplashScreenManager(splash);
            Application.DoEvents();
        }

        /// <summary>
        /// The built-in wait form: a caption and a description line.
        /// </summary>
        private sealed class DefaultWaitForm : WaitForm
        {
            private readonly Label caption;
            private readonly Label description;

            public DefaultWaitForm()
            {
                FormBorderStyle = FormBorderStyle.FixedSingle;
                ControlBox = false;
                ClientSize = new Size(300, 70);
                caption = new Label { Name = "caption", Location = new Point(12, 12), Size = new Size(276, 20), Font = new Font(Font, FontStyle.Bold) };
                description = new Label { Name = "description", Location = new Point(12, 38), Size = new Size(276, 20) };
                Controls.Add(caption);
                Controls.Add(description);
            }

            public override void SetCaption(string text)
            {
                caption.Text = text;
            }

            public override void SetDescription(string text)
            {
                description.Text = text;
            }
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>
    /// Base of the forms shown by SplashScreenManager; derived forms show caption and description.
    /// </summary>
    public class WaitForm : XtraForm
    {
        public WaitForm()
        {
            ShowInTaskbar = false;
        }

        public virtual void SetCaption(string caption)
        {
        }

        public virtual void SetDescription(string description)
        {
        }
    }
}
