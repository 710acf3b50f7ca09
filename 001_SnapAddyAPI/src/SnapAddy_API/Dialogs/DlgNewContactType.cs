/*
 * Collects a display name, short name and icon for a new contact type, checks that the short name
 * is not yet in use and stores the new entity. The constructor fetches two units of work from the
 * provider: the default one is only used for the duplicate lookup, while the system one receives
 * the new ContactType and is committed. BtnOK_Click runs validation, lookup, creation and commit
 * in that order, and closes with OK only after the commit returns. BtnClose_Click closes with
 * Cancel and writes nothing.
 */
using Cobra.Common;
using Cobra.Common.Database;
using Cobra.Common.UnitOfWorkManagement;
using SelreNex.staticFunctions;
using LannoVio.Entities;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using SnapAddy_API.Properties;


namespace SnapAddy_API.Dialogs
{
    /// <summary>
    /// Repräsentiert einen Dialog (Form) für das Anlegen einer neuen Kontaktart.
    /// Der Nutzer kann einen Namen, ein Kürzel und ein Symbol für die Kontaktart eingeben und die Kontaktart im System erstellen bzw. anlegen.
    /// </summary>
    [SuppressMessage("ReSharper", "LocalizableElement")]
    public class DlgNewContactType : XtraForm
    {
        /// <summary>
        /// Gives the caller the created contact type once the dialog returns OK; it stays null as
        /// long as no creation was attempted.
        /// </summary>
        public ContactType newcontactType;
        private readonly CobraUnitOfWork uoWSys;
        private readonly CobraUnitOfWork uow;
        /// <summary>
        /// Konstruktor für den Dialog zum Anlegen einer neuen Kontaktart.
        /// Initialisiert die Komponenten, zentriert das Formular und bezieht die Arbeitseinheiten aus dem UnitOfWorkProvider.
        /// </summary>
        public DlgNewContactType()
        {
            InitializeComponent();
            CenterToParent();
            uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            uoWSys = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
        }
        /// <summary>
        /// Ereignisbehandlung für den OK-Button.
        /// Überprüft die Eingaben und legt bei einem eindeutigen Kürzel und vollständigen Daten eine neue Kontaktart an.
        /// Schließt das Formular mit OK, wenn alles erfolgreich ist, andernfalls werden Warnmeldungen angezeigt.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {

            // Validation only rejects input when both the name and the short name are blank.
            if (ValidateInputs())
            {
                try
                {
                    // The lookup runs against the default unit of work. A match returns before
                    // anything is created and leaves the dialog open, so the short name can be
                    // edited.
                    if (Functions.GetContactTypeByShortName(teContactShort.Text, uow) != null)
                    {
                        XtraMessageBox.Show($"Eine Kontaktart mit dem Kürzel {teContactShort.Text} existiert bereits.\nBitte ändern Sie das Kürzel",
                            "Kontaktart existert bereits", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                    // The entity is created with uoWSys, the same unit of work that is committed
                    // next. The icon is copied into a new Bitmap from the picture editor's current
                    // image.
                    newcontactType = new ContactType(uoWSys)
                    {
                        ShortName = teContactShort.Text,
                        DisplayName = teContactName.Text,
                        TypeImage = new System.Drawing.Bitmap(peIcon.Image),
                        IsEnable = true
                    };
                    uoWSys.CommitChanges();
                    // Setting DialogResult before Close makes a modal ShowDialog call return OK to
                    // the caller.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }

                catch (Exception err)
                {
                    // Any exception from the lookup, the bitmap copy or the commit is shown and
                    // logged, and the dialog stays open for another try.
                    new DlgError(err, "Kontaktart erstellen").ShowDialog();
                    ProgramInfo.Logger.Error(err);
                }
            }
            else
            {
                XtraMessageBox.Show("Bitte überprüfen Sie Ihre Eingaben.");
            }

        }
        /// <summary>
        /// Ereignisbehandlung für den Schließen-Button.
        /// Überprüft nicht die eingegebenen Daten, sondern schließt das Formular mit Abbrechen-Ergebnis ohne Eintragung.
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {

            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();

        }

        /// <summary>
        /// Überprüft, ob die aktuell erfassten Eingaben für Name oder Kürzel der Kontaktart gültig sind.
        /// </summary>
        /// <returns>
        /// True, wenn mindestens ein Name oder Kürzel angegeben wurde, sonst false.
        /// </returns>
        private bool ValidateInputs()
        {
            // For example, name "snapAddy" with a short name of only spaces returns true; only
            // both fields blank returns false.
            return !string.IsNullOrWhiteSpace(teContactName.Text) || !string.IsNullOrWhiteSpace(teContactShort.Text);
        }


        /// <summary>
        /// Räumt die verwendeten Ressourcen auf.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and the container exists.
            // base.Dispose then releases the form and its controls.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #region Vom Designer generierter Code

        private IContainer components;
        private PictureEdit peIcon;
        /// <summary>
        /// InitializeComponent prefills this field with "SA" and teContactName with "snapAddy".
        /// Accepting the dialog unchanged therefore tries to create short name "SA".
        /// </summary>
        private TextEdit teContactShort;
        private TextEdit teContactName;
        private SimpleButton btnOK;
        private SimpleButton btnClose;
        private LabelControl lblIcon;
        private LabelControl lblContactShort;
        private LabelControl lblContactName;
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf mit dem Codeeditor nicht geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            peIcon = new PictureEdit();
            teContactShort = new TextEdit();
            teContactName = new TextEdit();
            btnOK = new SimpleButton();
            btnClose = new SimpleButton();
            lblIcon = new LabelControl();
            lblContactShort = new LabelControl();
            lblContactName = new LabelControl();
            ((ISupportInitialize)peIcon.Properties).BeginInit();
            ((ISupportInitialize)teContactShort.Properties).BeginInit();
            ((ISupportInitialize)teContactName.Properties).BeginInit();
            SuspendLayout();
            // 
            // peIcon
            // 
            peIcon.EditValue = Resources.favicon_v2;
            peIcon.Location = new System.Drawing.Point(45, 61);
            peIcon.Name = "peIcon";
            peIcon.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            peIcon.Properties.Appearance.BorderColor = System.Drawing.Color.Transparent;
            peIcon.Properties.Appearance.Options.UseBackColor = true;
            peIcon.Properties.Appearance.Options.UseBorderColor = true;
            peIcon.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            peIcon.Size = new System.Drawing.Size(30, 22);
            peIcon.TabIndex = 0;
            // 
            // teContactShort
            // 
            teContactShort.Anchor =  System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            teContactShort.EditValue = "SA";
            teContactShort.Location = new System.Drawing.Point(45, 35);
            teContactShort.Name = "teContactShort";
            teContactShort.Size = new System.Drawing.Size(225, 22);
            teContactShort.TabIndex = 2;
            // 
            // teContactName
            // 
            teContactName.Anchor =  System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            teContactName.EditValue = "snapAddy";
            teContactName.Location = new System.Drawing.Point(45, 9);
            teContactName.Name = "teContactName";
            teContactName.Size = new System.Drawing.Size(225, 22);
            teContactName.TabIndex = 1;
            // 
            // btnOK
            // 
            btnOK.Anchor =  System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(82, 92);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(91, 23);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.Click +=  BtnOK_Click;
            // 
            // btnClose
            // 
            btnClose.Anchor =  System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnClose.Location = new System.Drawing.Point(179, 92);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(91, 23);
            btnClose.TabIndex = 4;
            btnClose.Text = "Schließen";
            btnClose.Click +=  BtnClose_Click;
            // 
            // lblIcon
            // 
            lblIcon.Location = new System.Drawing.Point(12, 65);
            lblIcon.Name = "lblIcon";
            lblIcon.Size = new System.Drawing.Size(16, 13);
            lblIcon.TabIndex = 0;
            lblIcon.Text = "Bild";
            // 
            // lblContactShort
            // 
            lblContactShort.Location = new System.Drawing.Point(12, 38);
            lblContactShort.Name = "lblContactShort";
            lblContactShort.Size = new System.Drawing.Size(29, 13);
            lblContactShort.TabIndex = 0;
            lblContactShort.Text = "Kürzel";
            // 
            // lblContactName
            // 
            lblContactName.Location = new System.Drawing.Point(12, 12);
            lblContactName.Name = "lblContactName";
            lblContactName.Size = new System.Drawing.Size(27, 13);
            lblContactName.TabIndex = 0;
            lblContactName.Text = "Name";
            // 
            // DlgNewContactType
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(282, 127);
            Controls.Add(lblIcon);
            Controls.Add(lblContactShort);
            Controls.Add(lblContactName);
            Controls.Add(btnOK);
            Controls.Add(btnClose);
            Controls.Add(peIcon);
            Controls.Add(teContactShort);
            Controls.Add(teContactName);
            IconOptions.Image = Resources.favicon1;
            Name = "DlgNewContactType";
            Text = "Neue Kontaktart";
            ((ISupportInitialize)peIcon.Properties).EndInit();
            ((ISupportInitialize)teContactShort.Properties).EndInit();
            ((ISupportInitialize)teContactName.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
