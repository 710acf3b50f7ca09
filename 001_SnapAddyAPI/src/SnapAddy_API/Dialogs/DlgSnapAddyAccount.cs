/*
 * Lets the user create or edit a SnapAddy account name and API key in a dialog that works on a
 * separate buffer account rather than on the caller's object. The text boxes write into the buffer
 * as they change, with the API key encrypted on each edit, and the connection test checks the
 * buffer as it stands. Saving hands the buffer to the configuration dialog through its static
 * selectedAccount field, while cancelling sets that field to null.
 */
using SelreNex;
using SelreNex.Entities;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace SnapAddy_API.Dialogs
{
    public partial class DlgSnapAddyAccount : DevExpress.XtraEditors.XtraForm
    {
        private readonly LannoVio.Modules.ManagerWrapper Manager;
        private readonly SnapAddyAccount bufferAccount;
        private readonly bool newAccount;

        public DlgSnapAddyAccount(LannoVio.Modules.ManagerWrapper managerWrapper)
        {
            InitializeComponent();
            Manager = managerWrapper;
            newAccount = true;
            bufferAccount = new SnapAddyAccount();
        }

        public DlgSnapAddyAccount(SnapAddyAccount account, LannoVio.Modules.ManagerWrapper managerWrapper)
        {
            InitializeComponent();
            Manager = managerWrapper;

            // Copies the given account's fields into a new buffer so name and key edits made here
            // do not touch the passed object until saved.
            bufferAccount = new SnapAddyAccount
            (
                account.ID,
                account.Name,
                account.apiKey,
                account.lastDownload
            )
            {
                mappings = account.mappings
            };

            teAccountName.Text = account.Name;
            // The account holds the key encrypted, so it is decrypted for display and re-encrypted
            // when the text changes.
            TeAccountApiKey.Text = SelreNex.CL_Newsletter.CL_Secure_Password.Decrypt(account.apiKey);
            newAccount = false;

        }

        #region EventHandler

        private void BtnConnectionTest_Click(object sender, EventArgs e)
        {
            string message;

            // Tests the buffered, unsaved name and key, not the stored account.
            if (Manager.APIManager.TestApiConnection(this.bufferAccount))
            {
                message = "Verbindung erfolgreich";
            }
            else
            {
                message = "Verbindung fehlgeschlagen";
            }

            XtraMessageBox.Show(message, "Verbindungstest");
        }

        private void BtnSaveMapping_Click(object sender, EventArgs e)
        {
            // A null or empty name blocks saving and keeps the dialog open.
            if (string.IsNullOrEmpty(this.bufferAccount.Name))
            {
                XtraMessageBox.Show("Bitte geben Sie einen Namen an");
                return;
            }

            if (newAccount)
            {
                DlgSnapAddyConfiguration.selectedAccount = new SnapAddyAccount();
                DlgSnapAddyConfiguration.selectedAccount = this.bufferAccount;
            }
            else
            {
                DlgSnapAddyConfiguration.selectedAccount = this.bufferAccount;
            }

            Close();
        }

        private void BtnDlgClose_Click(object sender, EventArgs e)
        {
            // Clears any earlier result so that cancelling leaves no account in selectedAccount.
            DlgSnapAddyConfiguration.selectedAccount = null;
            Close();
        }

        private void TeAccountName_EditValueChanged(object sender, EventArgs e)
        {
            bufferAccount.Name = teAccountName.Text;
        }

        #endregion


        private void DlgSnapAddyAccount_Load(object sender, EventArgs e)
        {
            CenterToParent();
        }

        private void TeAccountApiKey_EditValueChanged_1(object sender, EventArgs e)
        {
            // Encrypts on every edit, so the buffer never holds the key as plain text.
            bufferAccount.apiKey = SelreNex.CL_Newsletter.CL_Secure_Password.Encrypt(TeAccountApiKey.Text);
        }
    }
}
