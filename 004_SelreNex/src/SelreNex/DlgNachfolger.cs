/*
 * Creates a successor contact for the address currently shown. On load it binds the current view
 * to the Addresses table, reads the address ID, fills read-only labels with the old company, name
 * and position, and pre-fills the successor's position and phone. On OK, one INSERT … SELECT
 * copies the company columns of that row into a new row with the typed person data and returns its
 * identity, and an UPDATE then marks the old row inactive. Afterwards the bound table is reloaded
 * and the app navigates to the new address through a cobra URL. The load handler must run before
 * CreateSuccessor, because it sets currentAddress and addressId.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using DevExpress.XtraEditors;

namespace SelreNex
{
    /// <summary>
    /// Successor of the current contact person: OK creates a new address with the company data of
    /// the current one and the person data typed in, sets the current address inactive and goes to
    /// the new one.
    /// </summary>
    public class DlgNachfolger : XtraForm
    {
        /// <summary>
        /// Bound to the Addresses table in the load handler; Value reads from it, and it is
        /// reloaded after the successor is created.
        /// </summary>
        private ICurrentViewData currentAddress;
        /// <summary>
        /// ID of the address shown at load time; it is both the source row of the INSERT … SELECT
        /// and the row that gets set inactive.
        /// </summary>
        private int addressId;
        private LabelControl labelHeader;
        private LabelControl labelOld;
        private LabelControl labelOldCompany;
        private LabelControl txtOldCompany;
        private LabelControl labelOldName;
        private LabelControl txtOldName;
        private LabelControl labelOldPosition;
        private LabelControl txtOldPosition;
        private LabelControl labelNew;
        private LabelControl labelTitle;
        private TextEdit editTitle;
        private LabelControl labelFirstname;
        private TextEdit editFirstname;
        private LabelControl labelLastname;
        private TextEdit editLastname;
        private LabelControl labelPosition;
        private TextEdit editPosition;
        private LabelControl labelPhone;
        private TextEdit editPhone;
        private LabelControl labelMobile;
        private TextEdit editMobile;
        private LabelControl labelEmail;
        private TextEdit editEmail;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public DlgNachfolger() => this.InitializeComponent();

        private void DlgNachfolgerLoad(object sender, EventArgs e)
        {
            this.Text = Properties.Resources.CL_ProductName + " - " + CL_Functions.getLanguageString("Nachfolger");
            this.currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
            // Binding must come before the GetValue calls below, which read Addresses columns.
            this.currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);
            // A null ID throws from ToString and a non-integer one throws from int.Parse, either
            // way inside the load handler.
            this.addressId = int.Parse(this.currentAddress.GetValue("ID").ToString());
            this.txtOldCompany.Text = Value("COMPANY0");
            // Only the outer spaces are trimmed, so title "Dr.", no first name and last name
            // "Berg" give "Dr.  Berg" with two inner spaces.
            this.txtOldName.Text = (Value("TITLE0") + " " + Value("FIRSTNAME0") + " " + Value("LASTNAME0")).Trim();
            this.txtOldPosition.Text = Value("POSITION0");
            // The successor usually takes over position and phone line.
            this.editPosition.Text = Value("POSITION0");
            this.editPhone.Text = Value("PHONE0");
        }

        /// <summary>
        /// Convert.ToString returns an empty string for null or DBNull, so Trim always gets a
        /// string.
        /// </summary>
        private string Value(string field) => Convert.ToString(this.currentAddress.GetValue(field)).Trim();

        private void CreateSuccessor(object sender, EventArgs e)
        {
            // The last name is the only required input; whitespace alone counts as empty, just as
            // Input would store it as NULL.
            if (this.editLastname.Text.Trim().Length == 0)
            {
                XtraMessageBox.Show("Bitte geben Sie den Nachnamen des Nachfolgers ein.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                var uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                // Qualified with the unit of work's database name so both statements target the
                // ADDRESSES table of that database.
                var table = "[" + uoW.DatabaseName + "].[dbo].[ADDRESSES]";
                // Names and values are paired by position, so both arrays must keep the same
                // order.
                var names = new[] { "@id", "@user", "@title", "@firstname", "@lastname", "@position", "@phone", "@mobile", "@email" };
                var values = new object[] { this.addressId, uoW.UserShortName, Input(this.editTitle), Input(this.editFirstname), Input(this.editLastname),
                    Input(this.editPosition), Input(this.editPhone), Input(this.editMobile), Input(this.editEmail) };
                // Company, address, mandant, project, fax and website come from the old row, while
                // the GUID, INACTIVE 0 and the user and date stamps are set new. The batch's
                // second statement returns SCOPE_IDENTITY as int. If no row has ID @id, nothing is
                // inserted and SCOPE_IDENTITY is NULL.
                var newId = Convert.ToInt32(uoW.ExecuteScalar("INSERT INTO " + table
                    + " (GUID, MAINSUBMARK, MANDANTID, PROJECTID, COMPANY0, STREET0, ZIP0, CITY0, STATE0, COUNTRY0, FAX0, WEBSITE0,"
                    + " TITLE0, FIRSTNAME0, LASTNAME0, POSITION0, PHONE0, MOBILE0, EMAIL0, INACTIVE, CREATEDBY, MODIFIEDBY, DATECREATE, DATEMODIFIED)"
                    + " SELECT NEWID(), MAINSUBMARK, MANDANTID, PROJECTID, COMPANY0, STREET0, ZIP0, CITY0, STATE0, COUNTRY0, FAX0, WEBSITE0,"
                    + " @title, @firstname, @lastname, @position, @phone, @mobile, @email, 0, @user, @user, GETDATE(), GETDATE()"
                    + " FROM " + table + " WHERE ID=@id; SELECT CAST(SCOPE_IDENTITY() AS int)", names, values));
                // Runs as a separate statement after the insert; if it throws, the catch reports
                // it while the new row already exists and the old one is still active.
                uoW.ExecuteNonQuery("UPDATE " + table + " SET INACTIVE=1, MODIFIEDBY=@user, DATEMODIFIED=GETDATE() WHERE ID=@id",
                    new[] { "@id", "@user" }, new object[] { this.addressId, uoW.UserShortName });
                CL_Functions.logUsage("Nachfolger angelegt");

                // Reloaded only after both statements, so the bound table picks up the new and the
                // changed row before navigation.
                this.currentAddress.Table.Reload();
                CobraMain.Container.ResolveType<ICobraProtocolParser>().ProceedCobraURL("cobra://goto/ADDRESSES/ID=" + newId);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Any failure in the SQL, the reload or the navigation shows the exception message
                // and leaves the dialog open.
                XtraMessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The trimmed text, or null (stored as NULL) when empty.
        /// </summary>
        private static object Input(TextEdit edit) => edit.Text.Trim().Length > 0 ? edit.Text.Trim() : null;

        /// <summary>
        /// The label/edit pairs of each row are created inline in the AddLine calls, which also add
        /// them to Controls. Old-data rows are 19 px apart and input rows 26 px apart.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelHeader = new LabelControl();
            this.labelOld = new LabelControl();
            this.labelOldCompany = new LabelControl();
            this.txtOldCompany = new LabelControl();
            this.labelOldName = new LabelControl();
            this.txtOldName = new LabelControl();
            this.labelOldPosition = new LabelControl();
            this.txtOldPosition = new LabelControl();
            this.labelNew = new LabelControl();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            this.labelHeader.Appearance.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelHeader.Location = new Point(25, 20);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Text = "Nachfolger anlegen";
            this.labelOld.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelOld.Location = new Point(25, 53);
            this.labelOld.Name = "labelOld";
            this.labelOld.Text = "Bisheriger Ansprechpartner (wird auf inaktiv gesetzt):";
            AddLine(this.labelOldCompany, "Firma:", this.txtOldCompany, 75);
            AddLine(this.labelOldName, "Name:", this.txtOldName, 94);
            AddLine(this.labelOldPosition, "Position:", this.txtOldPosition, 113);
            this.labelNew.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelNew.Location = new Point(25, 145);
            this.labelNew.Name = "labelNew";
            this.labelNew.Text = "Nachfolger:";
            AddLine(this.labelTitle = new LabelControl(), "Titel:", this.editTitle = new TextEdit(), 167);
            AddLine(this.labelFirstname = new LabelControl(), "Vorname:", this.editFirstname = new TextEdit(), 193);
            AddLine(this.labelLastname = new LabelControl(), "Nachname:", this.editLastname = new TextEdit(), 219);
            AddLine(this.labelPosition = new LabelControl(), "Position:", this.editPosition = new TextEdit(), 245);
            AddLine(this.labelPhone = new LabelControl(), "Telefon:", this.editPhone = new TextEdit(), 271);
            AddLine(this.labelMobile = new LabelControl(), "Mobil:", this.editMobile = new TextEdit(), 297);
            AddLine(this.labelEmail = new LabelControl(), "E-Mail:", this.editEmail = new TextEdit(), 323);
            this.btnOK.Location = new Point(194, 365);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(120, 23);
            this.btnOK.Text = "Nachfolger anlegen";
            this.btnOK.Click += new EventHandler(this.CreateSuccessor);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(330, 365);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 23);
            this.btnCancel.Text = CL_Functions.getLanguageString("Abbrechen");
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(470, 405);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelNew);
            this.Controls.Add(this.labelOld);
            this.Controls.Add(this.labelHeader);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgNachfolger";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CL CRMTools - Nachfolger";
            this.Load += new EventHandler(this.DlgNachfolgerLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// One row of the form: a label at the left and its value or input field at x 194.
        /// </summary>
        private void AddLine(LabelControl label, string text, Control field, int y)
        {
            // The label sits 3 px below its field so its text lines up with the text inside the 20
            // px high editor.
            label.Location = new Point(25, y + 3);
            label.Text = text;
            field.Location = new Point(194, y);
            field.Size = new Size(250, 20);
            this.Controls.Add(field);
            this.Controls.Add(label);
        }
    }
}
