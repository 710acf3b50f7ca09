/*
 * Lets the user choose and store a document field, a contact type, a questionnaire ID field, a
 * storage path for external documents and, for each notes field, a notes format built from <...>
 * placeholders. The Load handler fills the lookups through ManagerWrapper.DatabaseManager and
 * preselects stored values, and the lookup change handlers copy each choice into settings and
 * enable Save. BtnSave_Click writes the settings in a fixed order and runs the format check in
 * silent mode; the close flag that the check sets decides whether the format is stored and whether
 * BtnOK_Click closes the form. The check finds placeholders with GetDeclaredColumns and
 * SplitNoteField and matches them against the loaded fields in ValidateColumns.
 */
using Cobra.Common.Database;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelreNex.Entities;
using ManagerWrapper = LannoVio.Modules.ManagerWrapper;

namespace SnapAddy_API.Dialogs
{
    public partial class DlgContactSettings : XtraForm
    {
        /// <summary>
        /// Every load and store in this form goes through its DatabaseManager.
        /// </summary>
        private readonly ManagerWrapper ManagerWrapper;
        /// <summary>
        /// Holds the chosen contact type and document field. Save stores each one only when it is
        /// not null, and Load replaces the instance.
        /// </summary>
        private LannoVio.Entities.ContactSettings settings = new LannoVio.Entities.ContactSettings();

        /// <summary>
        /// Data source of the contact type lookup. Types created in the add dialog are appended to
        /// this list.
        /// </summary>
        private List<ContactType> contactTypes;

        /// <summary>
        /// Data source of the document field lookup. The stored setting is matched against it by
        /// ID.
        /// </summary>
        private List<CobraField> cobraFields = null;
        /// <summary>
        /// Fields that can serve as placeholders. The list box shows them, and the format check
        /// compares against them.
        /// </summary>
        private List<Field> snapaddyField;
        private List<Field> notes = null;
        /// <summary>
        /// Set by the format check. It is true when the text is empty or passes the check and false
        /// when it fails, and BtnSave_Click resets it before running the check.
        /// </summary>
        private bool close = false;
        private bool silent = false;
        /// <summary>
        /// Result of GetDMSStorageType, with null read as false. When true, the path box is
        /// editable and Save demands a non-empty path.
        /// </summary>
        private bool OptionExternalDocument = false;

        public DlgContactSettings(ManagerWrapper managerWrapper)
        {
            InitializeComponent();
            this.ManagerWrapper = managerWrapper;
            CenterToParent();
        }

        /// <summary>
        /// Runs once when the form loads. Any exception stops the remaining steps and is shown and
        /// logged, so later lookups may stay empty. This includes a stored ID that Convert.ToInt32
        /// cannot parse.
        /// </summary>
        private void DlgContactSettings_Load(object sender, EventArgs e)
        {
            var documentField = "";
            var contactType = "";

            try
            {
                cobraFields = ManagerWrapper.DatabaseManager.LoadAllDocumentFields();
                contactTypes = SelreNex.CL_Newsletter.CL_Newsletter_Functions.GetContactTypes();
                lueContactType.Properties.DataSource = contactTypes;
                // No ValueMember is set, so EditValue is the whole ContactType object. That is why
                // the change handler casts EditValue and why a stored type is selected by
                // assigning the object itself.
                lueContactType.Properties.DisplayMember = "DisplayName";
           
                // First column shows the type's image at width 5, ahead of the name column.
                lueContactType.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("TypeImage", "", 5) { });

                lueContactType.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DisplayName", "Name"));
                lueDocumentField.Properties.DataSource = cobraFields;
                lueDocumentField.Properties.DisplayMember = "userlevelName";


                lueDocumentField.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("userlevelName", "Name", 100));
                lueDocumentField.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("logicalName", "Physischer Name", 100));
            
                documentField = ManagerWrapper.DatabaseManager.LoadDocumentFieldSetting();

                contactType = ManagerWrapper.DatabaseManager.LoadContactTyp();


                OptionExternalDocument = ManagerWrapper.DatabaseManager.GetDMSStorageType().GetValueOrDefault();
                this.teDocumentLocation.Enabled = OptionExternalDocument;
                if (OptionExternalDocument)
                {
                    this.teDocumentLocation.EditValue = ManagerWrapper.DatabaseManager.GetLocalStorageLocation();
                }
                else
                {
                    // When external documents are not kept, the box stays disabled and shows this
                    // fixed text instead of a path. Save then neither checks nor stores it.
                    this.teDocumentLocation.EditValue = "Externe Dokumente werden nicht am Ursprungsort behalten.";
                }

                settings = new LannoVio.Entities.ContactSettings();


                // The stored ID comes back as a string, and an empty one means nothing was saved.
                // FirstOrDefault gives null when no type has that ID, so the lookup stays empty.
                if (!string.IsNullOrEmpty(contactType))
                {
                    settings.ContactType = contactTypes.FirstOrDefault(X => X.ID == Convert.ToInt32(contactType));
                    lueContactType.EditValue = settings.ContactType;
                }
                if (!string.IsNullOrEmpty(documentField))
                {
                    settings.CobraField = cobraFields.Find(x => x.ID == Convert.ToInt32(documentField));
                    lueDocumentField.EditValue = settings.CobraField;
                }
                // Added after the designer's Combo button, which makes it index 1 in
                // LueContactType_ButtonClick.
                lueContactType.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus));
                lueContactType.ButtonClick += LueContactType_ButtonClick;
                notes = ManagerWrapper.DatabaseManager.GetallContactNotesFields();
                lueNotes.Properties.DataSource = notes;
                // The placeholder list box and the format check both read this list.
                snapaddyField = ManagerWrapper.DatabaseManager.LoadAllSimplesnapaddyFields();
                lueNotes.Properties.DisplayMember = "userlevelName";
                lueNotes.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("userlevelName", "Name"));
                var contactFields = ManagerWrapper.DatabaseManager.LoadContactFields();
                lueQuestionary.Properties.DataSource = contactFields;
                lueQuestionary.Properties.DisplayMember = "userlevelName";

                lueQuestionary.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("userlevelName", "Name", 100));
                var contactField = ManagerWrapper.DatabaseManager.LoadQuestionareField();

                // Matching by ID picks an instance from contactFields, so the selected value is
                // one of the lookup's own items.
                if (contactField != null)
                {
                    lueQuestionary.EditValue = contactFields.Find(x => x.ID == contactField.ID);

                }
            }
            catch (Exception ex)
            {
                new SelreNex.staticFunctions.DlgError(ex, "Kontakte").ShowDialog();
                LannoVio.Entities.ProgramInfo.Logger.Error(ex);
            }

        }

        /// <summary>
        /// Index 0 is the dropdown button. Only the plus button added in Load opens the add dialog.
        /// </summary>
        private void LueContactType_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Index == 1)
            {
                ShowAddNewObjectForm();
            }
        }

        void ShowAddNewObjectForm()
        {

            Dialogs.DlgNewContactType dlg = new Dialogs.DlgNewContactType();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ContactType contactType = dlg.newcontactType;

                contactTypes.Add(contactType);
          
                // Clearing and reassigning DataSource makes the lookup re-read the List, which
                // raises no change notice itself. Selecting the new type then runs the change
                // handler, which puts it into settings and enables Save.
                lueContactType.Properties.DataSource = null;
                lueContactType.Properties.DataSource = contactTypes;
                lueContactType.EditValue = contactType;

            }
        }



        /// <summary>
        /// Accepts control keys and upper-case letters, and letters only while the text holds fewer
        /// than two upper-case ones. With "AB" already typed, "C" is blocked, and so is any
        /// lower-case letter or digit at any time.
        /// </summary>
        private void TeContactShort_KeyPress(object sender, KeyPressEventArgs e)
        {
            var textEdit = sender as TextEdit;

            if (char.IsLetter(e.KeyChar) && char.IsUpper(e.KeyChar))
            {
                var noOfUpperCase = textEdit.Text.Count(char.IsUpper);
                if (noOfUpperCase >= 2)
                    e.Handled = true;
            }
            else if (!char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Order of steps: contact type and document field, then the path check and path, then the
        /// notes format, then the questionnaire field. A missing path returns before the notes and
        /// questionnaire field are stored.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
                // Only the contact type, document field and path change handlers enable the button
                // again, so after an early return it stays disabled until one of them runs.
                btnSave.Enabled = false;
                // Only the note check below sets close again, so an early return keeps the dialog
                // open.
                close = false;

                if (settings.ContactType != null)
                    ManagerWrapper.DatabaseManager.StoreContatctType(settings.ContactType);

                if (settings.CobraField != null)
                    ManagerWrapper.DatabaseManager.StoreDocumentFieldSetting(settings.CobraField);


                if (OptionExternalDocument)
                {
                    if (string.IsNullOrEmpty(this.teDocumentLocation.EditValue?.ToString()))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show($"Laut der Einstellung der Dokumentenverwaltung sollen Dokumente externer Ablageorte\r\nim Ursprungsort belassen werden. Bitte geben Sie im Feld \"Pfad\"\r\nden Ablageort für die Visitreports an.", "Ablageort externer Dokumente", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }

                }
                if (OptionExternalDocument)
                {
                    // Reached only with a non-empty path, since the check above returns otherwise.
                    ManagerWrapper.DatabaseManager.StoreLocalStorageLocation(this.teDocumentLocation.EditValue?.ToString());
                }

                // silent suppresses only the success message; warnings still appear. The check
                // also sets close, which BtnOK_Click reads; a format that fails it is not stored.
                silent = true;
                BtnCheckNoteMapping_Click(sender, e);
                silent = false;
                Field currentField = lueNotes.EditValue as Field;
                // Empty memo text passes the check, so a selected notes field then gets empty text
                // stored.
                if (currentField != null && close)
                    ManagerWrapper.DatabaseManager.StoreNotesText(currentField, this.meNotes.Text);

                // Checked last, so every earlier setting and a valid notes format are already
                // stored when this message appears.
                var cobraField = lueQuestionary.EditValue as CobraField;
                if (cobraField == null)
                {
                    XtraMessageBox.Show("Es wurde kein Feld für die Fragebogen ID angegeben.\r\nDie Recherche nach Fragebögen kann nicht ausgeführt werden.",
                                        "",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    return;
                }
                // Stored only when a questionnaire field is selected. Without one, the message
                // above appears and the method ends.
                ManagerWrapper.DatabaseManager.StoreQuestionareField(cobraField);


        }

        /// <summary>
        /// BtnSave_Click gets null arguments. It only passes them on to the format check, which
        /// does not read them.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            BtnSave_Click(null, null);
            // close is set only by the note check. If the save returns before reaching it, close
            // stays false.
            if (close)
            {
                Close();
            }
        }

        /// <summary>
        /// Closes without storing anything. Choices not applied with Save are lost.
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void LueContactType_EditValueChanged(object sender, EventArgs e)
        {
            settings.ContactType = lueContactType.EditValue as ContactType;
            btnSave.Enabled = true;
        }

        private void LueDocumentField_EditValueChanged(object sender, EventArgs e)
        {
            settings.CobraField = lueDocumentField.EditValue as CobraField;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Inserts "&lt;userlevelName&gt;" at the memo's caret. A field named Firma with the caret
        /// at 0 of "x" gives "&lt;Firma&gt;x". Nothing happens when no list item is selected.
        /// </summary>
        private void SbAddColumn_Click(object sender, EventArgs e)
        {
            if (listBoxPostboxColumns.SelectedIndex != -1)
            {
                SelreNex.Entities.Field column = listBoxPostboxColumns.SelectedItem as SelreNex.Entities.Field;
                string caption = "<" + column.userlevelName + ">";
                this.meNotes.Text = this.meNotes.Text.Insert(this.meNotes.SelectionStart, caption);
            }
        }

        private void ListBoxPostboxColumns_DoubleClick(object sender, EventArgs e)
        {
            SbAddColumn_Click(null, null);
        }

        /// <summary>
        /// Empty text sets close to true with no message. A failed split returns null and leaves
        /// close unchanged with no message. Otherwise the text passes only when ValidateColumns
        /// accepts it and the counts of '&lt;' and '&gt;' are equal. A pass sets close to true and,
        /// when silent, returns before the message.
        /// </summary>
        private void BtnCheckNoteMapping_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.meNotes.Text))
            {
                List<SelreNex.Entities.Field> currentNotes = SplitNoteField(this.meNotes.Text);
                if (currentNotes != null)
                {
                    var selectedFields = ValidateColumns(snapaddyField, currentNotes);
                    StringBuilder sb = new StringBuilder();
                    Icon icon = System.Drawing.SystemIcons.Information;
                    // Example: "a > b <Firma>" holds two '>' and one '<', so it fails with the
                    // reserved-brackets message even when Firma is a known field.
                    if ((!selectedFields.Key || this.meNotes.Text.Count(f => f == '>') != this.meNotes.Text.Count(f => f == '<')))
                    {
                        // Value is empty only when the text holds no placeholder at all, as in
                        // plain "Hallo". An unknown placeholder leaves a null in Value, so the
                        // later messages apply instead.
                        if (selectedFields.Value != null && selectedFields.Value.Count < 1)
                            sb.Append("Im Anzeigeformat muss mindestens ein Feld definiert werden");
                        else if (this.meNotes.Text.Count(f => f == '>') != this.meNotes.Text.Count(f => f == '<'))
                            sb.Append("In Anzeigeformaten sind spitze Klammern (<,>) für die Kennzeichnung von Feldnamen\nreserviert und können daher nicht verwendet werden");
                        else
                            sb.Append("Das angegebene Format ist fehlerhaft.\n");
                        icon = System.Drawing.SystemIcons.Warning;
                        close = false;
                    }

                    else
                    {
                        sb.Append("Das angegebene Format ist korrekt");
                        close = true;
                        if (silent)
                        {
                            return;
                        }
                    }
                    var args = new XtraMessageBoxArgs();
                    args.Caption = "";
                    args.Text = sb.ToString();
                    args.Icon = icon;
                    XtraMessageBox.Show(args);
                }
            }
            else
            {
                close = true;
            }
        }

        /// <summary>
        /// Returns (true, null) when every non-null entry matches an entry of allColumns by
        /// logicalName and at least one entry matched; otherwise it returns false with the entries
        /// left unmatched. Except works as a set difference, so duplicates collapse while a null
        /// from an unknown placeholder stays. For [Firma, null] the result is false with [null].
        /// For an empty input the result is false with an empty list.
        /// </summary>
        private KeyValuePair<bool, List<SelreNex.Entities.Field>> ValidateColumns(List<SelreNex.Entities.Field> allColumns, List<SelreNex.Entities.Field> selectedColumns)
        {

            KeyValuePair<bool, List<SelreNex.Entities.Field>> isValidated = new KeyValuePair<bool, List<SelreNex.Entities.Field>>(true, null);
            List<SelreNex.Entities.Field> processedColumns = new List<SelreNex.Entities.Field>();
            foreach (SelreNex.Entities.Field item in selectedColumns)
            {
                if (item != null)
                {
                    foreach (SelreNex.Entities.Field column in allColumns)
                    {
                        if (item.logicalName.Equals(column.logicalName))
                        {
                            processedColumns.Add(column);
                            break;
                        }
                    }
                }
            }
            selectedColumns = selectedColumns.Except(processedColumns).ToList();
            if (selectedColumns.Count != 0 || processedColumns.Count == 0)                
            {
                isValidated = new KeyValuePair<bool, List<SelreNex.Entities.Field>>(false, selectedColumns);
            }

            return isValidated;
        }

        /// <summary>
        /// Returns one entry per match, in text order, so the list can hold duplicates and nulls.
        /// Any exception is logged and yields null, which the format check treats as no result.
        /// </summary>
        private List<SelreNex.Entities.Field> SplitNoteField(string field)
        {
            try
            {
                List<SelreNex.Entities.Field> notes = new List<SelreNex.Entities.Field>();
                MatchCollection columns = this.GetDeclaredColumns(field);
                for (int i = 0; i < columns.Count; i++)
                {
                    string match = columns[i].ToString();
                    // Each match still has its angle brackets, so it is compared with the whole
                    // "<userlevelName>" that the download replaces. A placeholder that matches no
                    // field adds null.
                    notes.Add(snapaddyField.Find(x => match.Equals("<" + x.userlevelName + ">")));
                }

                return notes;
            }
            catch (Exception ex)
            {
                LannoVio.Entities.ProgramInfo.Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// The lazy .*? ends each match at the next '&gt;', so "&lt;A&gt; und &lt;B&gt;" yields
        /// "&lt;A&gt;" and "&lt;B&gt;" rather than one span over both. A '&lt;' with no later
        /// '&gt;' yields no match.
        /// </summary>
        private MatchCollection GetDeclaredColumns(string field)
        {
            Regex regex = new Regex("\\<.*?\\>");

            return regex.Matches(field);
        }

        /// <summary>
        /// Only after Yes are the memo cleared and empty text stored for the selected notes field.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            var args = new XtraMessageBoxArgs();
            args.Caption = "Mapping entfernen";
            args.Text = $"Möchten Sie das Mapping für das ausgewählte Bemerkungsfeld entfernen?";
            args.Icon = System.Drawing.SystemIcons.Question;
            args.Buttons = new[] { System.Windows.Forms.DialogResult.Yes, System.Windows.Forms.DialogResult.No };
            if (XtraMessageBox.Show(args) == DialogResult.Yes)
            {
                this.meNotes.Text = "";
                DeleteNoteMapping();
            }
        }

        /// <summary>
        /// An error from the store is shown and logged here instead of reaching the click handler.
        /// </summary>
        private void DeleteNoteMapping()
        {
            Field currentField = this.lueNotes.EditValue as Field;

            try
            {
                ManagerWrapper.DatabaseManager.StoreNotesText(currentField, "");
            }
            catch (Exception ex)
            {
                new SelreNex.staticFunctions.DlgError(ex, "Mapping löschen").ShowDialog();
                LannoVio.Entities.ProgramInfo.Logger.Error(ex);
            }
        }

        /// <summary>
        /// Clearing the selection empties the field list but keeps the memo text. Choosing a field
        /// replaces the memo with that field's stored format and drops unsaved edits.
        /// </summary>
        private void LueNotes_EditValueChanged(object sender, EventArgs e)
        {
            Field currentField = this.lueNotes.EditValue as Field;
            if (currentField == null)
            {
                listBoxPostboxColumns.DataSource = null;
                return;
            }
            listBoxPostboxColumns.DataSource = snapaddyField;
            listBoxPostboxColumns.DisplayMember = "userlevelName";
            this.meNotes.Text = (ManagerWrapper.DatabaseManager.LoadNotesText(currentField));
        }

        /// <summary>
        /// Any edit of the path enables Save, but Save checks and stores the path only when
        /// OptionExternalDocument is true.
        /// </summary>
        private void TeDocumentLocation_EditValueChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }
    }
}
