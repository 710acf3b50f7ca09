/*
 * Shows an error form with a fixed German notice, a collapsible details box holding the error
 * text, and a "Weiter" button that closes it. Each constructor sets the text and caption, computes
 * a DPI scale factor and shrinks the form to its collapsed height. Details_Click switches between
 * the collapsed and expanded heights and shows or hides the text box. Links clicked inside the
 * details text are opened through the shell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace SelreNex.staticFunctions
{
    public class DlgError : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// This is the ratio of the current DPI to 96, so heights given at 96 DPI keep their size.
        /// At 120 DPI it is 1.25, which turns the collapsed height of 159 into 199 and the expanded
        /// height of 311 into 389.
        /// </summary>
        private readonly float scaleFactor = 1f;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTxtError;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraEditors.SimpleButton btnDetails;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SimpleButton btnWeiter;
        private DevExpress.XtraEditors.LabelControl labelControl4;

        public DlgError(string err, string caption)
        {
            InitializeComponent();
            this.CenterToParent();
            this.TopMost = true;

            scaleFactor = ((float)this.DeviceDpi) / 96f;

            // The designer's client height is 351. Setting 159 cuts the form off above the details
            // box, which starts at y 165.
            this.Height = System.Convert.ToInt32(159 * this.scaleFactor);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.richTxtError.Text = err;
            this.Text = caption;
        }

        public DlgError(Exception err, string caption)
        {
            InitializeComponent();
            this.CenterToParent();
            TopMost = true;

            scaleFactor = ((float)DeviceDpi) / 96f;
            this.Height = System.Convert.ToInt32(159 * scaleFactor);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            // Exception.ToString includes the type, message and stack trace, so the details show
            // more than the message alone. A null err throws NullReferenceException here.
            this.richTxtError.Text = err.ToString();
            this.Text = caption;
        }

        /// <summary>
        /// The Visible flag of the text box decides the state. Each click flips the visibility, the
        /// form height and the arrow icon together.
        /// </summary>
        private void Details_Click(object sender, EventArgs e)
        {
            if (this.richTxtError.Visible == true)
            {

                this.Height = System.Convert.ToInt32(159 * this.scaleFactor);


                this.richTxtError.Visible = false;

                this.btnDetails.ImageOptions.Image = Properties.Resources.movedown_16x16;
            }
            else
            {
                this.Height = System.Convert.ToInt32(311 * this.scaleFactor);

                this.richTxtError.Visible = true;

                this.btnDetails.ImageOptions.Image = Properties.Resources.moveup_16x16;
            }
        }

        /// <summary>
        /// The inner this.Close() takes no arguments, so it resolves to the parameterless
        /// Form.Close and not back to this handler.
        /// </summary>
        private void Close(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// With UseShellExecute, the link text is handed to the default handler for its scheme,
        /// such as a browser for http links.
        /// </summary>
        private void richTxtError_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo(e.LinkText)
            {
                UseShellExecute = true,
            };
            Process.Start(sInfo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout below places the details box at y 165, under the buttons at y 116. It also
        /// starts with Visible false, which matches the collapsed height set by the constructors.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgError));
            this.richTxtError = new System.Windows.Forms.RichTextBox();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.btnDetails = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.btnWeiter = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // richTxtError
            // 
            this.richTxtError.Location = new System.Drawing.Point(14, 165);
            this.richTxtError.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.richTxtError.Name = "richTxtError";
            this.richTxtError.ReadOnly = true;
            this.richTxtError.Size = new System.Drawing.Size(428, 163);
            this.richTxtError.TabIndex = 0;
            this.richTxtError.Text = "";
            this.richTxtError.Visible = false;
            this.richTxtError.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTxtError_LinkClicked);
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.EditValue = resources.GetObject("pictureEdit1.EditValue");
            this.pictureEdit1.Location = new System.Drawing.Point(14, 9);
            this.pictureEdit1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pictureEdit1.Size = new System.Drawing.Size(43, 49);
            this.pictureEdit1.TabIndex = 1;
            // 
            // btnDetails
            // 
            this.btnDetails.ImageOptions.Image = Properties.Resources.movedown_16x16;
            this.btnDetails.Location = new System.Drawing.Point(14, 116);
            this.btnDetails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(99, 28);
            this.btnDetails.TabIndex = 2;
            this.btnDetails.Text = "Details";
            this.btnDetails.Click += new System.EventHandler(this.Details_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(64, 9);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(362, 16);
            this.labelControl1.TabIndex = 3;
            this.labelControl1.Text = "Unbehandelte Ausnahme in einer Komponente der Anwendung.";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(63, 32);
            this.labelControl2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(384, 16);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "Wenn Sie auf \"Weiter\" klicken, ignoriert die Anwendung den Fehler";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(63, 55);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(157, 16);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "und setzt den Vorgang fort.";
            // 
            // btnWeiter
            // 
            this.btnWeiter.Location = new System.Drawing.Point(323, 116);
            this.btnWeiter.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnWeiter.Name = "btnWeiter";
            this.btnWeiter.Size = new System.Drawing.Size(119, 28);
            this.btnWeiter.TabIndex = 6;
            this.btnWeiter.Text = "Weiter";
            this.btnWeiter.Click += new System.EventHandler(this.Close);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(63, 89);
            this.labelControl4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(277, 16);
            this.labelControl4.TabIndex = 7;
            this.labelControl4.Text = "Bitte kontaktieren Sie den System Administrator!";
            // 
            // DlgError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 351);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.btnWeiter);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.pictureEdit1);
            this.Controls.Add(this.richTxtError);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgError";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Fehler";
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
