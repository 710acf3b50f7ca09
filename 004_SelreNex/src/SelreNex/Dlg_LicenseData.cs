/*
 * Dialog that shows the stored license and lets the user activate a new one or remove the current
 * one. On load it builds a license manager from the owner and code read from the settings table
 * and fills the labels from it. Activation builds a second manager from the two input fields and,
 * only if it validates, stores it and makes it the current one. Deletion clears the labels and
 * asks the current manager to delete its license, so it depends on the load handler having run
 * first.
 */
using DevExpress.XtraEditors;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using SelreNex.Properties;

namespace SelreNex
{
    public partial class Dlg_LicenseData : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Set in the load handler and replaced after a successful activation. The delete handler
        /// calls through it.
        /// </summary>
        private cls_LicenseManager _licAktuell;
        private readonly cls_DBTable_Main_Settings _clsettingsmain = new cls_DBTable_Main_Settings();
        private string _statusText = "";
        private string productTitle = "";
        private string productversion = "";

        /// <summary>
        /// Title and version are kept for the load handler, which shows them as "title v. version".
        /// </summary>
        public Dlg_LicenseData(string productname, string version)
        {
            productTitle = productname;
            productversion = version;
            InitializeComponent();
        }

        private void DlgLicDataLoad(object sender, EventArgs e)
        {
            CL_Functions.logUsage("Lizenzverwaltung geöffnet");
            _licAktuell = new cls_LicenseManager(_clsettingsmain.GetValue(Resources.CL_DBEntry_Setting_LicenseOwner), _clsettingsmain.GetValue(Resources.CL_DBEntry_Setting_LicenseCode));
            txtLicenseOwner.Text = _licAktuell.GetLicenseOwner();
            txtLicenseCode.Text = _licAktuell.GetLicenseCode();
            txtProduktinfo.Text = productTitle + " v. " + productversion;
            // Delete stays disabled unless the stored license validates.
            btnDeleteLicense.Enabled = false;
            if (_licAktuell.IsValid())
            {
                btnDeleteLicense.Enabled = true;
            }
            txtCurrentLicData.Text = _licAktuell.GetLicenseStatus();
            txtDauer.Text = _licAktuell.GetValidUntil();

            ActiveControl = editLicenseOwner;
        }

        private void DlgLicDataClose(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void DlgLicDataActivate(object sender, EventArgs e)
        {
            // Nothing is stored for an invalid entry, and the current license and the input fields
            // stay as they were.
            var newLic = new cls_LicenseManager(editLicenseOwner.Text, editLicenseNo.Text);
            if (newLic.IsValid())
            {
                newLic.StoreLicense();
                txtDauer.Text = newLic.GetValidUntil();
                txtCurrentLicData.Text = newLic.GetLicenseStatus();
                txtLicenseOwner.Text = newLic.GetLicenseOwner();
                txtLicenseCode.Text = newLic.GetLicenseCode();
                // Inputs are cleared only after the new license has been stored and displayed.
                editLicenseNo.Text = "";
                editLicenseOwner.Text = "";
                _licAktuell = newLic;
                btnDeleteLicense.Enabled = true;
                var infoDlg = new Dlg_StatusMessage(CL_Functions.getLanguageString("Lizenzaktivierung"), CL_Functions.getLanguageString("license_updated"), Properties.Resources.info_32x32);
                infoDlg.ShowDialog();
                CL_Functions.logUsage("Lizenz erfolgreich aktiviert");
            }
            else
            {
                var infoDlg = new Dlg_StatusMessage(CL_Functions.getLanguageString("Lizenzaktivierung"), CL_Functions.getLanguageString("license_not_valid"), Properties.Resources.cancel_32x32);
                infoDlg.ShowDialog();
                CL_Functions.logUsage("Lizenzupdate fehlgeschlagen");
            }
        }

        private void DlgLicDataDelete(object sender, EventArgs e)
        {
            _statusText = CL_Functions.getLanguageString("LicenseStatus_NotLicensed"); 
            txtLicenseCode.Text = "";
            txtCurrentLicData.Text = _statusText;
            txtLicenseOwner.Text = "";
            txtDauer.Text = "";
            btnDeleteLicense.Enabled = false;
            // The labels are cleared before the deletion call, so they are already empty if that
            // call throws.
            _licAktuell.DeleteLicense();
            CL_Functions.logUsage("Lizenz gelöscht");
        }

        private void openWebRenranex(object sender, EventArgs e)
        {
            try
            {
                // Any failure to start the browser is swallowed, so a click on the logo or link
                // never raises an error.
                Process.Start("http://www.toolvendor.example");
            }
            catch
            {
                // ignored
            }
        }
    }
}
