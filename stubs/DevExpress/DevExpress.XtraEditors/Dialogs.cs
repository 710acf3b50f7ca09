// Stand-in for the DevExpress message box and file dialogs (XtraMessageBox, XtraOpenFileDialog, XtraFolderBrowserDialog).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraMessageBoxArgs
    {
        public XtraMessageBoxArgs()
        {
            ImageOptions = new ImageOptions();
        }

        public event EventHandler<XtraMessageShowingArgs> Showing;

        public string Caption { get; set; }

        public string Text { get; set; }

        public DialogResult[] Buttons { get; set; }

        public Icon Icon { get; set; }

        public ImageOptions ImageOptions { get; }

        internal void OnShowing(XtraMessageShowingArgs e)
        {
            Showing?.Invoke(this, e);
        }
    }

    public class XtraMessageShowingArgs : EventArgs
    {
        internal XtraMessageShowingArgs(XtraForm form)
        {
            Form = form;
        }

        /// <summary>
        /// The message form about to be shown; its buttons are SimpleButtons in Controls.
        /// </summary>
        public XtraForm Form { get; }
    }

    /// <summary>
    /// Shows a modal message form of its own (listed in Application.OpenForms): the text, an
    /// optional icon and one SimpleButton per result with DialogResult set. Show returns the
    /// result of the pressed button (Cancel when the form is closed otherwise).
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var args = new XtraMessageBoxArgs { Text = text, Caption = caption, Buttons = ResultsOf(buttons), Icon = IconOf(icon) };
            return Show(args);
        }

        public static DialogResult Show(XtraMessageBoxArgs args)
        {
            var results = args.Buttons == null || args.Buttons.Length == 0 ? new[] { DialogResult.OK } : args.Buttons;
            using (var form = new MessageForm(args.Caption, args.Text, args.Icon ?? args.ImageOptions.Icon, results))
            {
                args.OnShowing(new XtraMessageShowingArgs(form));
                return form.ShowDialog(Form.ActiveForm);
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        private static Icon IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Information:
                    return SystemIcons.Information;
                default:
                    return null;
            }
        }

        private sealed class MessageForm : XtraForm
        {
            private const int Gap = 12;
            private readonly SimpleButton[] buttons;

            public MessageForm(string caption, string text, Icon icon, DialogResult[] results)
            {
                Text = caption ?? "";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterScreen;
                int left = Gap;
                if (icon != null)
                {
                    var picture = new PictureBox { Image = icon.ToBitmap(), Size = new Size(32, 32), Location = new Point(Gap, Gap), Name = "icon" };
                    Controls.Add(picture);
                    left += 32 + Gap;
                }
                var label = new Label { Text = text ?? "", AutoSize = true, MaximumSize = new Size(560, 0), Location = new Point(left, Gap), Name = "text" };
                Controls.Add(label);
                buttons = results.Select(result => new SimpleButton { Text = TextOf(result), DialogResult = result, Size = new Size(88, 24), Name = "button" + result }).ToArray();
                Controls.AddRange(buttons);
                AcceptButton = buttons[0];
                CancelButton = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel || b.DialogResult == DialogResult.No) ?? (buttons.Length == 1 ? buttons[0] : null);
            }

            /// <summary>
            /// Lays the buttons out at the bottom right with the sizes they have now (a Showing
            /// handler may have changed them).
            /// </summary>
            protected override void OnLoad(EventArgs e)
            {
                var label = Controls["text"];
                int textBottom = Math.Max(label.Bottom, Controls["icon"]?.Bottom ?? 0);
                int rowWidth = buttons.Sum(b => b.Width) + Gap * (buttons.Length - 1);
                int width = Math.Max(Math.Max(label.Right, rowWidth + Gap) + Gap, 240);
                int buttonHeight = buttons.Max(b => b.Height);
                ClientSize = new Size(width, textBottom + Gap * 2 + buttonHeight + Gap);
                int x = width - Gap - rowWidth;
                foreach (var button in buttons)
                {
                    button.Location = new Point(x, textBottom + Gap * 2);
                    x += button.Width + Gap;
                }
                base.OnLoad(e);
            }

            /// <summary>
            /// The captions are fixed German texts here. DevExpress takes the message box button
            /// captions from its localizer, which gives English texts unless the application is
            /// localized.
            /// </summary>
            private static string TextOf(DialogResult result)
            {
                switch (result)
                {
                    case DialogResult.Cancel:
                        return "Abbrechen";
                    case DialogResult.Abort:
                        return "Abbruch";
                    case DialogResult.Retry:
                        return "Wiederholen";
                    case DialogResult.Ignore:
                        return "Ignorieren";
                    case DialogResult.Yes:
                        return "Ja";
                    case DialogResult.No:
                        return "Nein";
                    default:
                        return "OK";
                }
            }
        }
    }

    /// <summary>
    /// Wraps the standard system open-file dialog and passes through only these four settings. The
    /// DevExpress class shows its own skinned dialog.
    /// </summary>
    public class XtraOpenFileDialog : Component
    {
        private readonly OpenFileDialog dialog = new OpenFileDialog();

        public string Title
        {
            get { return dialog.Title; }
            set { dialog.Title = value; }
        }

        public string Filter
        {
            get { return dialog.Filter; }
            set { dialog.Filter = value; }
        }

        public bool CheckFileExists
        {
            get { return dialog.CheckFileExists; }
            set { dialog.CheckFileExists = value; }
        }

        public string FileName
        {
            get { return dialog.FileName; }
            set { dialog.FileName = value; }
        }

        public DialogResult ShowDialog()
        {
            return dialog.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dialog.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Wraps the standard system folder dialog. The DevExpress class draws its own skinned dialog.
    /// </summary>
    public class XtraFolderBrowserDialog : Component
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public string SelectedPath
        {
            get { return dialog.SelectedPath; }
            set { dialog.SelectedPath = value; }
        }

        public bool ShowNewFolderButton
        {
            get { return dialog.ShowNewFolderButton; }
            set { dialog.ShowNewFolderButton = value; }
        }

        public DialogResult ShowDialog()
        {
            return dialog.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dialog.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
