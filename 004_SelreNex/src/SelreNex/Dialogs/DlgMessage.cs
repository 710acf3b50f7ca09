/*
 * Stands in for MessageBox with a DevExpress form. The private constructor lays out the form, sets
 * the icon, turns link markup into LinkLabel link areas and adds one button for each result of the
 * chosen button set. Show runs the form modally and disposes it afterwards. Clicking a link hands
 * the stored URL to the shell. The button panel flows right to left, so the first result of each
 * set ends up rightmost.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SelreNex.Dialogs
{
    /// <summary>
    /// Message dialog whose text may carry links written as &lt;href=URL&gt;label&lt;/href&gt;; a
    /// link opens its URL through the shell.
    /// </summary>
    public class DlgMessage : XtraForm
    {
        /// <summary>
        /// Group 1 is the URL up to the first '&gt;' and group 2 the label. The lazy match stops at
        /// the first closing tag. Because '.' excludes newlines, a label that spans lines is not
        /// matched and its markup stays in the text.
        /// </summary>
        private static readonly Regex HrefPattern = new Regex("<href=([^>]*)>(.*?)</href>");

        private PictureBox picIcon;
        private LinkLabel lblText;
        private FlowLayoutPanel pnlButtons;

        private DlgMessage(string caption, string text, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            InitializeComponent();
            this.Text = caption;
            // MessageBoxIcon.None maps to null, which leaves the picture box empty.
            this.picIcon.Image = IconFor(icon)?.ToBitmap();
            SetText(text);
            foreach (DialogResult result in ResultsFor(buttons))
            {
                SimpleButton button = new SimpleButton { Text = LabelFor(result), DialogResult = result, Width = 90 };
                this.pnlButtons.Controls.Add(button);
            }
        }

        /// <summary>
        /// Shows the message modally and returns the button the user pressed.
        /// </summary>
        public static DialogResult Show(string caption, string text, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            // The using block disposes the form once ShowDialog returns the DialogResult of the
            // pressed button, or Cancel if the window is closed.
            using (DlgMessage dlg = new DlgMessage(caption, text, icon, buttons))
                return dlg.ShowDialog();
        }

        private void SetText(string text)
        {
            // Null text shows as an empty message.
            string plain = text ?? string.Empty;
            Match match;
            // Each link's label replaces its markup; the label's position becomes the link area.
            while ((match = HrefPattern.Match(plain)).Success)
            {
                // Each pass searches the shortened string from its start, so the match index
                // always refers to the current text and the link offset stays correct. For
                // example, "See <href=U>here</href>." matches at 4 with the label "here". The text
                // becomes "See here." and the link covers 4 characters from index 4.
                plain = plain.Substring(0, match.Index) + match.Groups[2].Value + plain.Substring(match.Index + match.Length);
                this.lblText.Links.Add(match.Index, match.Groups[2].Value.Length, match.Groups[1].Value);
            }
            this.lblText.Text = plain;
        }

        private void LblText_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkData is the URL from group 1. Shell execution lets the system choose the program
            // that opens it.
            Process.Start(new ProcessStartInfo(e.Link.LinkData.ToString()) { UseShellExecute = true });
        }

        private static Icon IconFor(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        private static DialogResult[] ResultsFor(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                // MessageBoxButtons.OK and any unlisted value give a single OK button.
                default: return new[] { DialogResult.OK };
            }
        }

        private static string LabelFor(DialogResult result)
        {
            switch (result)
            {
                // Cancel and Abort share the same caption. Any result not listed here, including
                // OK, is labelled "OK".
                case DialogResult.Cancel: return "Abbrechen";
                case DialogResult.Yes: return "Ja";
                case DialogResult.No: return "Nein";
                case DialogResult.Retry: return "Wiederholen";
                case DialogResult.Abort: return "Abbrechen";
                case DialogResult.Ignore: return "Ignorieren";
                default: return "OK";
            }
        }

        private void InitializeComponent()
        {
            this.picIcon = new PictureBox();
            this.lblText = new LinkLabel();
            this.pnlButtons = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Location = new Point(14, 14);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(32, 32);
            // 
            // lblText
            // 
            this.lblText.Location = new Point(58, 14);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(380, 96);
            this.lblText.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LblText_LinkClicked);
            // 
            // pnlButtons
            // 
            this.pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButtons.Location = new Point(14, 118);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(424, 34);
            // 
            // DlgMessage
            // 
            this.ClientSize = new Size(452, 164);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.picIcon);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Name = "DlgMessage";
            this.ResumeLayout(false);
        }
    }
}
