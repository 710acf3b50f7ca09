using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LannoVio.Entities;
using SelreNex.Dialogs;

namespace SnapAddy_API.Dialogs
{
    /// <summary>
    /// Wait form with a cancel button. Cancelling sets ProgramInfo.CancelFlag, which the download and
    /// questionnaire loops check between their steps; the form stays until its caller closes it.
    /// </summary>
    public class CancelableLoading : Loading
    {
        private SimpleButton btnCancel;

        public CancelableLoading()
        {
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            ProgramInfo.CancelFlag = true;
            btnCancel.Enabled = false;
            SetDescription("Wird abgebrochen ...");
        }

        private void InitializeComponent()
        {
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(194, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // CancelableLoading
            // 
            this.ClientSize = new System.Drawing.Size(298, 124);
            this.Controls.Add(this.btnCancel);
            this.Name = "CancelableLoading";
            this.ResumeLayout(false);
        }
    }
}
