/*
 * Shows the caption, message and image passed to the constructor; OK closes with DialogResult.OK,
 * Enter also triggers it, and TopMost keeps the dialog above other windows.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SelreNex
{
    /// <summary>
    /// Small status dialog: an image, a message and an OK button, with the given caption.
    /// </summary>
    public class Dlg_StatusMessage : XtraForm
    {
        private PictureEdit peImage;
        private LabelControl lblMessage;
        private SimpleButton btnOK;

        public Dlg_StatusMessage(string caption, string text, Image image)
        {
            InitializeComponent();
            this.Text = caption;
            this.lblMessage.Text = text;
            this.peImage.Image = image;
        }

        private void InitializeComponent()
        {
            this.peImage = new PictureEdit();
            this.lblMessage = new LabelControl();
            this.btnOK = new SimpleButton();
            this.SuspendLayout();
            // 
            // peImage
            // 
            this.peImage.Location = new Point(14, 14);
            this.peImage.Name = "peImage";
            this.peImage.Size = new Size(40, 40);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.lblMessage.Location = new Point(66, 14);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(330, 60);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(306, 86);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 26);
            this.btnOK.Text = "OK";
            // 
            // Dlg_StatusMessage
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(410, 124);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.peImage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Name = "Dlg_StatusMessage";
            this.ResumeLayout(false);
        }
    }
}
