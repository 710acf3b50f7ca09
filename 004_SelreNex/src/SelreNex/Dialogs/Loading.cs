/*
 * A DevExpress wait form with a marquee progress bar and no control box. SetCaption and
 * SetDescription pass their text to the base and copy it into the labels. The labels keep their
 * German defaults until the first call.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;

namespace SelreNex.Dialogs
{
    /// <summary>
    /// Wait form shown through SplashScreenManager while accounts and permissions load. The caption
    /// and the description follow SetCaption / SetWaitFormDescription.
    /// </summary>
    public class Loading : WaitForm
    {
        protected LabelControl lblCaption;
        protected LabelControl lblDescription;
        private ProgressBar progress;

        public Loading()
        {
            InitializeComponent();
        }

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            lblCaption.Text = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            lblDescription.Text = description;
        }

        private void InitializeComponent()
        {
            this.lblCaption = new LabelControl();
            this.lblDescription = new LabelControl();
            this.progress = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Location = new System.Drawing.Point(14, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(270, 18);
            this.lblCaption.Text = "Bitte warten";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(14, 36);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(270, 18);
            this.lblDescription.Text = "Wird geladen ...";
            // 
            // progress
            // 
            this.progress.Location = new System.Drawing.Point(14, 62);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(270, 14);
            this.progress.Style = ProgressBarStyle.Marquee;
            // 
            // Loading
            // 
            this.ClientSize = new System.Drawing.Size(298, 90);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblCaption);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Name = "Loading";
            this.Text = "Bitte warten";
            this.ResumeLayout(false);
        }
    }
}
