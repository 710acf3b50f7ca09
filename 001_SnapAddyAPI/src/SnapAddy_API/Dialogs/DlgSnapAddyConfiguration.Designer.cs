namespace SnapAddy_API.Dialogs
{
    partial class DlgSnapAddyConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpAccounts;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpPermissions;
        private System.Windows.Forms.TabPage tpAutoSync;
        private DevExpress.XtraEditors.SimpleButton btnNewAccount;
        private DevExpress.XtraEditors.SimpleButton btnEditAccount;
        private DevExpress.XtraEditors.SimpleButton btnDeleteAccount;
        private DevExpress.XtraEditors.SimpleButton btnRefreshAccount;
        private DevExpress.XtraEditors.SimpleButton btnBlanc;
        private DevExpress.XtraEditors.ListBoxControl lbAccounts;
        private DevExpress.XtraEditors.LabelControl lblMapping;
        private DevExpress.XtraEditors.SimpleButton btnContact;
        private DevExpress.XtraEditors.SimpleButton btnRecommend;
        private DevExpress.XtraEditors.SimpleButton btnReset;
        private DevExpress.XtraEditors.SimpleButton btnBlancMapping;
        private DevExpress.XtraGrid.GridControl gcMapping;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMapping;
        private DevExpress.XtraEditors.LabelControl lblSnapAddyField;
        private DevExpress.XtraEditors.ComboBoxEdit cbeSnapAddyField;
        private DevExpress.XtraEditors.SimpleButton btnAssignField;
        private DevExpress.XtraEditors.LabelControl lblDownloadSetting;
        private DevExpress.XtraEditors.RadioGroup rgDownloadSetting;
        private DevExpress.XtraEditors.LabelControl lblLicencedUsers;
        private DevExpress.XtraEditors.TextEdit teLicencedUsers;
        private DevExpress.XtraEditors.LabelControl lblLogLevel;
        private DevExpress.XtraEditors.ComboBoxEdit cbeLogLevel;
        private DevExpress.XtraEditors.CheckEdit cePermissionActive;
        private DevExpress.XtraEditors.LabelControl lblPermissionAccount;
        private DevExpress.XtraEditors.LookUpEdit luePermissionAccounts;
        private DevExpress.XtraGrid.GridControl gcPermissionsUsers;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPermissionsUsers;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit riShowGroups;
        private DevExpress.XtraEditors.LabelControl lblGroups;
        private DevExpress.XtraGrid.GridControl gcPermissionsGroups;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPermissionsGroups;
        private DevExpress.XtraEditors.LabelControl lblAutoSyncUserName;
        private DevExpress.XtraEditors.TextEdit txtAutoSyncUserName;
        private DevExpress.XtraEditors.LabelControl lblAutoSyncPassword;
        private DevExpress.XtraEditors.ButtonEdit beAutoSyncPassword;
        private DevExpress.XtraEditors.CheckEdit cbAdlogin;
        private DevExpress.XtraEditors.LabelControl lblDatabases;
        private DevExpress.XtraEditors.ButtonEdit beDatabase1;
        private DevExpress.XtraEditors.ButtonEdit beDatabase2;
        private DevExpress.XtraEditors.ButtonEdit beDatabase3;
        private DevExpress.XtraEditors.ButtonEdit beDatabase4;
        private DevExpress.XtraEditors.ButtonEdit beDatabase5;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpAccounts = new System.Windows.Forms.TabPage();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.tpPermissions = new System.Windows.Forms.TabPage();
            this.tpAutoSync = new System.Windows.Forms.TabPage();
            this.btnNewAccount = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditAccount = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteAccount = new DevExpress.XtraEditors.SimpleButton();
            this.btnRefreshAccount = new DevExpress.XtraEditors.SimpleButton();
            this.btnBlanc = new DevExpress.XtraEditors.SimpleButton();
            this.lbAccounts = new DevExpress.XtraEditors.ListBoxControl();
            this.lblMapping = new DevExpress.XtraEditors.LabelControl();
            this.btnContact = new DevExpress.XtraEditors.SimpleButton();
            this.btnRecommend = new DevExpress.XtraEditors.SimpleButton();
            this.btnReset = new DevExpress.XtraEditors.SimpleButton();
            this.btnBlancMapping = new DevExpress.XtraEditors.SimpleButton();
            this.gcMapping = new DevExpress.XtraGrid.GridControl();
            this.gvMapping = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.lblSnapAddyField = new DevExpress.XtraEditors.LabelControl();
            this.cbeSnapAddyField = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnAssignField = new DevExpress.XtraEditors.SimpleButton();
            this.lblDownloadSetting = new DevExpress.XtraEditors.LabelControl();
            this.rgDownloadSetting = new DevExpress.XtraEditors.RadioGroup();
            this.lblLicencedUsers = new DevExpress.XtraEditors.LabelControl();
            this.teLicencedUsers = new DevExpress.XtraEditors.TextEdit();
            this.lblLogLevel = new DevExpress.XtraEditors.LabelControl();
            this.cbeLogLevel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cePermissionActive = new DevExpress.XtraEditors.CheckEdit();
            this.lblPermissionAccount = new DevExpress.XtraEditors.LabelControl();
            this.luePermissionAccounts = new DevExpress.XtraEditors.LookUpEdit();
            this.gcPermissionsUsers = new DevExpress.XtraGrid.GridControl();
            this.gvPermissionsUsers = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.riShowGroups = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.lblGroups = new DevExpress.XtraEditors.LabelControl();
            this.gcPermissionsGroups = new DevExpress.XtraGrid.GridControl();
            this.gvPermissionsGroups = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.lblAutoSyncUserName = new DevExpress.XtraEditors.LabelControl();
            this.txtAutoSyncUserName = new DevExpress.XtraEditors.TextEdit();
            this.lblAutoSyncPassword = new DevExpress.XtraEditors.LabelControl();
            this.beAutoSyncPassword = new DevExpress.XtraEditors.ButtonEdit();
            this.cbAdlogin = new DevExpress.XtraEditors.CheckEdit();
            this.lblDatabases = new DevExpress.XtraEditors.LabelControl();
            this.beDatabase1 = new DevExpress.XtraEditors.ButtonEdit();
            this.beDatabase2 = new DevExpress.XtraEditors.ButtonEdit();
            this.beDatabase3 = new DevExpress.XtraEditors.ButtonEdit();
            this.beDatabase4 = new DevExpress.XtraEditors.ButtonEdit();
            this.beDatabase5 = new DevExpress.XtraEditors.ButtonEdit();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.tabControl.SuspendLayout();
            this.tpAccounts.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpPermissions.SuspendLayout();
            this.tpAutoSync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeSnapAddyField.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgDownloadSetting.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLicencedUsers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeLogLevel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cePermissionActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.luePermissionAccounts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcPermissionsUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPermissionsUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riShowGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcPermissionsGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPermissionsGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAutoSyncUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beAutoSyncPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdlogin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase5.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tpAccounts);
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Controls.Add(this.tpPermissions);
            this.tabControl.Controls.Add(this.tpAutoSync);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(836, 545);
            this.tabControl.TabIndex = 0;
            // 
            // tpAccounts
            // 
            this.tpAccounts.Controls.Add(this.btnNewAccount);
            this.tpAccounts.Controls.Add(this.btnEditAccount);
            this.tpAccounts.Controls.Add(this.btnDeleteAccount);
            this.tpAccounts.Controls.Add(this.btnRefreshAccount);
            this.tpAccounts.Controls.Add(this.btnBlanc);
            this.tpAccounts.Controls.Add(this.lbAccounts);
            this.tpAccounts.Controls.Add(this.lblMapping);
            this.tpAccounts.Controls.Add(this.btnContact);
            this.tpAccounts.Controls.Add(this.btnRecommend);
            this.tpAccounts.Controls.Add(this.btnReset);
            this.tpAccounts.Controls.Add(this.btnBlancMapping);
            this.tpAccounts.Controls.Add(this.gcMapping);
            this.tpAccounts.Controls.Add(this.lblSnapAddyField);
            this.tpAccounts.Controls.Add(this.cbeSnapAddyField);
            this.tpAccounts.Controls.Add(this.btnAssignField);
            this.tpAccounts.Location = new System.Drawing.Point(4, 22);
            this.tpAccounts.Name = "tpAccounts";
            this.tpAccounts.Padding = new System.Windows.Forms.Padding(3);
            this.tpAccounts.Size = new System.Drawing.Size(828, 519);
            this.tpAccounts.TabIndex = 0;
            this.tpAccounts.Text = "Benutzerkonten und Zuordnung";
            // 
            // btnNewAccount
            // 
            this.btnNewAccount.Location = new System.Drawing.Point(6, 6);
            this.btnNewAccount.Name = "btnNewAccount";
            this.btnNewAccount.Size = new System.Drawing.Size(60, 23);
            this.btnNewAccount.TabIndex = 0;
            this.btnNewAccount.Text = "Neu";
            this.btnNewAccount.ToolTip = "Neues Benutzerkonto anlegen";
            this.btnNewAccount.Click += new System.EventHandler(this.BtnNewAccount_Click);
            // 
            // btnEditAccount
            // 
            this.btnEditAccount.Location = new System.Drawing.Point(66, 6);
            this.btnEditAccount.Name = "btnEditAccount";
            this.btnEditAccount.Size = new System.Drawing.Size(70, 23);
            this.btnEditAccount.TabIndex = 1;
            this.btnEditAccount.Text = "Bearbeiten";
            this.btnEditAccount.ToolTip = "Gewähltes Benutzerkonto bearbeiten";
            this.btnEditAccount.Click += new System.EventHandler(this.BtnEditAccount_Click);
            // 
            // btnDeleteAccount
            // 
            this.btnDeleteAccount.Location = new System.Drawing.Point(136, 6);
            this.btnDeleteAccount.Name = "btnDeleteAccount";
            this.btnDeleteAccount.Size = new System.Drawing.Size(60, 23);
            this.btnDeleteAccount.TabIndex = 2;
            this.btnDeleteAccount.Text = "Löschen";
            this.btnDeleteAccount.ToolTip = "Gewähltes Benutzerkonto beim Speichern löschen";
            this.btnDeleteAccount.Click += new System.EventHandler(this.BtnDeleteAccount_Click);
            // 
            // btnRefreshAccount
            // 
            this.btnRefreshAccount.Location = new System.Drawing.Point(196, 6);
            this.btnRefreshAccount.Name = "btnRefreshAccount";
            this.btnRefreshAccount.Size = new System.Drawing.Size(80, 23);
            this.btnRefreshAccount.TabIndex = 3;
            this.btnRefreshAccount.Text = "Aktualisieren";
            this.btnRefreshAccount.ToolTip = "Benutzerkonten und Zuordnungen neu laden";
            this.btnRefreshAccount.Click += new System.EventHandler(this.BtnRefreshAccount_Click);
            // 
            // btnBlanc
            // 
            this.btnBlanc.Enabled = false;
            this.btnBlanc.Location = new System.Drawing.Point(276, 6);
            this.btnBlanc.Name = "btnBlanc";
            this.btnBlanc.Size = new System.Drawing.Size(10, 23);
            this.btnBlanc.TabIndex = 4;
            // 
            // lbAccounts
            // 
            this.lbAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbAccounts.Location = new System.Drawing.Point(6, 35);
            this.lbAccounts.Name = "lbAccounts";
            this.lbAccounts.Size = new System.Drawing.Size(280, 478);
            this.lbAccounts.TabIndex = 5;
            this.lbAccounts.SelectedIndexChanged += new System.EventHandler(this.LbAccounts_SelectedIndexChanged);
            this.lbAccounts.DoubleClick += new System.EventHandler(this.BtnEditAccount_Click);
            // 
            // lblMapping
            // 
            this.lblMapping.Location = new System.Drawing.Point(296, 40);
            this.lblMapping.Name = "lblMapping";
            this.lblMapping.Size = new System.Drawing.Size(60, 13);
            this.lblMapping.TabIndex = 10;
            this.lblMapping.Text = "Zuordnung";
            // 
            // btnContact
            // 
            this.btnContact.Location = new System.Drawing.Point(296, 6);
            this.btnContact.Name = "btnContact";
            this.btnContact.Size = new System.Drawing.Size(120, 23);
            this.btnContact.TabIndex = 6;
            this.btnContact.Text = "Kontakteinstellungen";
            this.btnContact.ToolTip = "Dokumentenfeld, Kontaktart, Fragebogen-ID und Bemerkungen festlegen";
            this.btnContact.Click += new System.EventHandler(this.BtnContact_Click);
            // 
            // btnRecommend
            // 
            this.btnRecommend.Location = new System.Drawing.Point(416, 6);
            this.btnRecommend.Name = "btnRecommend";
            this.btnRecommend.Size = new System.Drawing.Size(75, 23);
            this.btnRecommend.TabIndex = 7;
            this.btnRecommend.Text = "Empfehlen";
            this.btnRecommend.ToolTip = "Leere Felder so zuordnen, wie sie in den gespeicherten Zuordnungen verwendet werden";
            this.btnRecommend.Click += new System.EventHandler(this.BtnRecommend_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(491, 6);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(85, 23);
            this.btnReset.TabIndex = 8;
            this.btnReset.Text = "Zurücksetzen";
            this.btnReset.ToolTip = "Die gespeicherte Zuordnung des Benutzerkontos wiederherstellen";
            this.btnReset.Click += new System.EventHandler(this.BtnReset_Click);
            // 
            // btnBlancMapping
            // 
            this.btnBlancMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBlancMapping.Enabled = false;
            this.btnBlancMapping.Location = new System.Drawing.Point(576, 6);
            this.btnBlancMapping.Name = "btnBlancMapping";
            this.btnBlancMapping.Size = new System.Drawing.Size(246, 23);
            this.btnBlancMapping.TabIndex = 9;
            // 
            // gcMapping
            // 
            this.gcMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gcMapping.Location = new System.Drawing.Point(296, 59);
            this.gcMapping.MainView = this.gvMapping;
            this.gcMapping.Name = "gcMapping";
            this.gcMapping.Size = new System.Drawing.Size(526, 422);
            this.gcMapping.TabIndex = 11;
            this.gcMapping.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMapping});
            // 
            // gvMapping
            // 
            this.gvMapping.GridControl = this.gcMapping;
            this.gvMapping.Name = "gvMapping";
            this.gvMapping.OptionsView.ShowGroupPanel = false;
            this.gvMapping.OptionsView.ShowIndicator = false;
            this.gvMapping.Columns.AddVisible("cobraField.userlevelName", "cobra-Feld").OptionsColumn.AllowFocus = false;
            this.gvMapping.Columns.AddVisible("cobraField.logicalName", "Feldname").OptionsColumn.AllowFocus = false;
            this.gvMapping.Columns.AddVisible("snapaddyField.currentLogicalName", "snapAddy-Feld").OptionsColumn.AllowFocus = false;
            // 
            // lblSnapAddyField
            // 
            this.lblSnapAddyField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSnapAddyField.Location = new System.Drawing.Point(296, 492);
            this.lblSnapAddyField.Name = "lblSnapAddyField";
            this.lblSnapAddyField.Size = new System.Drawing.Size(70, 13);
            this.lblSnapAddyField.TabIndex = 12;
            this.lblSnapAddyField.Text = "snapAddy-Feld";
            // 
            // cbeSnapAddyField
            // 
            this.cbeSnapAddyField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbeSnapAddyField.Location = new System.Drawing.Point(386, 488);
            this.cbeSnapAddyField.Name = "cbeSnapAddyField";
            this.cbeSnapAddyField.Properties.DropDownRows = 20;
            this.cbeSnapAddyField.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cbeSnapAddyField.Size = new System.Drawing.Size(340, 22);
            this.cbeSnapAddyField.TabIndex = 13;
            // 
            // btnAssignField
            // 
            this.btnAssignField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAssignField.Location = new System.Drawing.Point(732, 487);
            this.btnAssignField.Name = "btnAssignField";
            this.btnAssignField.Size = new System.Drawing.Size(90, 23);
            this.btnAssignField.TabIndex = 14;
            this.btnAssignField.Text = "Zuordnen";
            this.btnAssignField.ToolTip = "Dem gewählten cobra-Feld zuordnen";
            this.btnAssignField.Click += new System.EventHandler(this.BtnAssignField_Click);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.lblDownloadSetting);
            this.tpGeneral.Controls.Add(this.rgDownloadSetting);
            this.tpGeneral.Controls.Add(this.lblLicencedUsers);
            this.tpGeneral.Controls.Add(this.teLicencedUsers);
            this.tpGeneral.Controls.Add(this.lblLogLevel);
            this.tpGeneral.Controls.Add(this.cbeLogLevel);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(828, 519);
            this.tpGeneral.TabIndex = 1;
            this.tpGeneral.Text = "Allgemein";
            // 
            // lblDownloadSetting
            // 
            this.lblDownloadSetting.Location = new System.Drawing.Point(12, 15);
            this.lblDownloadSetting.Name = "lblDownloadSetting";
            this.lblDownloadSetting.Size = new System.Drawing.Size(130, 13);
            this.lblDownloadSetting.TabIndex = 0;
            this.lblDownloadSetting.Text = "Visitreports herunterladen";
            // 
            // rgDownloadSetting
            // 
            this.rgDownloadSetting.Location = new System.Drawing.Point(160, 12);
            this.rgDownloadSetting.Name = "rgDownloadSetting";
            this.rgDownloadSetting.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Seit dem letzten Download"));
            this.rgDownloadSetting.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Alle"));
            this.rgDownloadSetting.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Aus einem Zeitraum"));
            this.rgDownloadSetting.Size = new System.Drawing.Size(300, 75);
            this.rgDownloadSetting.TabIndex = 1;
            // 
            // lblLicencedUsers
            // 
            this.lblLicencedUsers.Location = new System.Drawing.Point(12, 109);
            this.lblLicencedUsers.Name = "lblLicencedUsers";
            this.lblLicencedUsers.Size = new System.Drawing.Size(110, 13);
            this.lblLicencedUsers.TabIndex = 2;
            this.lblLicencedUsers.Text = "Lizenzierte Benutzer";
            // 
            // teLicencedUsers
            // 
            this.teLicencedUsers.Location = new System.Drawing.Point(160, 106);
            this.teLicencedUsers.Name = "teLicencedUsers";
            this.teLicencedUsers.Size = new System.Drawing.Size(400, 22);
            this.teLicencedUsers.TabIndex = 3;
            this.teLicencedUsers.ToolTip = "Active-Directory-Benutzer, durch Komma getrennt";
            // 
            // lblLogLevel
            // 
            this.lblLogLevel.Location = new System.Drawing.Point(12, 143);
            this.lblLogLevel.Name = "lblLogLevel";
            this.lblLogLevel.Size = new System.Drawing.Size(80, 13);
            this.lblLogLevel.TabIndex = 4;
            this.lblLogLevel.Text = "Protokollstufe";
            // 
            // cbeLogLevel
            // 
            this.cbeLogLevel.Location = new System.Drawing.Point(160, 140);
            this.cbeLogLevel.Name = "cbeLogLevel";
            this.cbeLogLevel.Properties.Items.AddRange(new object[] {
            "ALL",
            "DEBUG",
            "INFO",
            "WARN",
            "ERROR",
            "FATAL",
            "OFF"});
            this.cbeLogLevel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbeLogLevel.Size = new System.Drawing.Size(150, 22);
            this.cbeLogLevel.TabIndex = 5;
            // 
            // tpPermissions
            // 
            this.tpPermissions.Controls.Add(this.cePermissionActive);
            this.tpPermissions.Controls.Add(this.lblPermissionAccount);
            this.tpPermissions.Controls.Add(this.luePermissionAccounts);
            this.tpPermissions.Controls.Add(this.gcPermissionsUsers);
            this.tpPermissions.Controls.Add(this.lblGroups);
            this.tpPermissions.Controls.Add(this.gcPermissionsGroups);
            this.tpPermissions.Location = new System.Drawing.Point(4, 22);
            this.tpPermissions.Name = "tpPermissions";
            this.tpPermissions.Padding = new System.Windows.Forms.Padding(3);
            this.tpPermissions.Size = new System.Drawing.Size(828, 519);
            this.tpPermissions.TabIndex = 2;
            this.tpPermissions.Text = "Berechtigungen";
            // 
            // cePermissionActive
            // 
            this.cePermissionActive.Location = new System.Drawing.Point(12, 12);
            this.cePermissionActive.Name = "cePermissionActive";
            this.cePermissionActive.Properties.Caption = "Berechtigungssystem aktiv";
            this.cePermissionActive.Size = new System.Drawing.Size(250, 20);
            this.cePermissionActive.TabIndex = 0;
            // 
            // lblPermissionAccount
            // 
            this.lblPermissionAccount.Location = new System.Drawing.Point(12, 47);
            this.lblPermissionAccount.Name = "lblPermissionAccount";
            this.lblPermissionAccount.Size = new System.Drawing.Size(80, 13);
            this.lblPermissionAccount.TabIndex = 1;
            this.lblPermissionAccount.Text = "Benutzerkonto";
            // 
            // luePermissionAccounts
            // 
            this.luePermissionAccounts.Location = new System.Drawing.Point(110, 44);
            this.luePermissionAccounts.Name = "luePermissionAccounts";
            this.luePermissionAccounts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.luePermissionAccounts.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name"));
            this.luePermissionAccounts.Properties.DisplayMember = "Name";
            this.luePermissionAccounts.Size = new System.Drawing.Size(300, 22);
            this.luePermissionAccounts.TabIndex = 2;
            this.luePermissionAccounts.EditValueChanged += new System.EventHandler(this.LuePermissionAccounts_EditValueChanged);
            // 
            // gcPermissionsUsers
            // 
            this.gcPermissionsUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gcPermissionsUsers.Location = new System.Drawing.Point(12, 78);
            this.gcPermissionsUsers.MainView = this.gvPermissionsUsers;
            this.gcPermissionsUsers.Name = "gcPermissionsUsers";
            this.gcPermissionsUsers.Size = new System.Drawing.Size(398, 435);
            this.gcPermissionsUsers.TabIndex = 3;
            this.gcPermissionsUsers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvPermissionsUsers});
            // 
            // gvPermissionsUsers
            // 
            this.gvPermissionsUsers.GridControl = this.gcPermissionsUsers;
            this.gvPermissionsUsers.Name = "gvPermissionsUsers";
            this.gvPermissionsUsers.OptionsView.ShowGroupPanel = false;
            this.gvPermissionsUsers.OptionsView.ShowIndicator = false;
            this.gvPermissionsUsers.Columns.AddVisible("User", "Benutzer").OptionsColumn.AllowFocus = false;
            // 
            // riShowGroups
            // 
            this.riShowGroups.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.riShowGroups.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.RiShowGroups_ButtonClick);
            // 
            // lblGroups
            // 
            this.lblGroups.Location = new System.Drawing.Point(420, 81);
            this.lblGroups.Name = "lblGroups";
            this.lblGroups.Size = new System.Drawing.Size(50, 13);
            this.lblGroups.TabIndex = 4;
            this.lblGroups.Text = "Gruppen";
            // 
            // gcPermissionsGroups
            // 
            this.gcPermissionsGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gcPermissionsGroups.Location = new System.Drawing.Point(420, 100);
            this.gcPermissionsGroups.MainView = this.gvPermissionsGroups;
            this.gcPermissionsGroups.Name = "gcPermissionsGroups";
            this.gcPermissionsGroups.Size = new System.Drawing.Size(402, 413);
            this.gcPermissionsGroups.TabIndex = 5;
            this.gcPermissionsGroups.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvPermissionsGroups});
            // 
            // gvPermissionsGroups
            // 
            this.gvPermissionsGroups.GridControl = this.gcPermissionsGroups;
            this.gvPermissionsGroups.Name = "gvPermissionsGroups";
            this.gvPermissionsGroups.OptionsView.ShowGroupPanel = false;
            this.gvPermissionsGroups.OptionsView.ShowIndicator = false;
            this.gvPermissionsGroups.Columns.AddVisible("Selected", "Aktiv");
            this.gvPermissionsGroups.Columns.AddVisible("Name", "Gruppe");
            this.gvPermissionsGroups.Columns.AddField("ID");
            this.gvPermissionsGroups.Columns.AddField("System");
            this.gvPermissionsGroups.Columns.AddField("Account");
            this.gvPermissionsGroups.Columns.AddField("Database");
            // 
            // tpAutoSync
            // 
            this.tpAutoSync.Controls.Add(this.lblAutoSyncUserName);
            this.tpAutoSync.Controls.Add(this.txtAutoSyncUserName);
            this.tpAutoSync.Controls.Add(this.lblAutoSyncPassword);
            this.tpAutoSync.Controls.Add(this.beAutoSyncPassword);
            this.tpAutoSync.Controls.Add(this.cbAdlogin);
            this.tpAutoSync.Controls.Add(this.lblDatabases);
            this.tpAutoSync.Controls.Add(this.beDatabase1);
            this.tpAutoSync.Controls.Add(this.beDatabase2);
            this.tpAutoSync.Controls.Add(this.beDatabase3);
            this.tpAutoSync.Controls.Add(this.beDatabase4);
            this.tpAutoSync.Controls.Add(this.beDatabase5);
            this.tpAutoSync.Location = new System.Drawing.Point(4, 22);
            this.tpAutoSync.Name = "tpAutoSync";
            this.tpAutoSync.Padding = new System.Windows.Forms.Padding(3);
            this.tpAutoSync.Size = new System.Drawing.Size(828, 519);
            this.tpAutoSync.TabIndex = 3;
            this.tpAutoSync.Text = "Automatischer Abgleich";
            // 
            // lblAutoSyncUserName
            // 
            this.lblAutoSyncUserName.Location = new System.Drawing.Point(12, 15);
            this.lblAutoSyncUserName.Name = "lblAutoSyncUserName";
            this.lblAutoSyncUserName.Size = new System.Drawing.Size(50, 13);
            this.lblAutoSyncUserName.TabIndex = 0;
            this.lblAutoSyncUserName.Text = "Benutzer";
            // 
            // txtAutoSyncUserName
            // 
            this.txtAutoSyncUserName.Location = new System.Drawing.Point(110, 12);
            this.txtAutoSyncUserName.Name = "txtAutoSyncUserName";
            this.txtAutoSyncUserName.Size = new System.Drawing.Size(250, 22);
            this.txtAutoSyncUserName.TabIndex = 1;
            // 
            // lblAutoSyncPassword
            // 
            this.lblAutoSyncPassword.Location = new System.Drawing.Point(12, 43);
            this.lblAutoSyncPassword.Name = "lblAutoSyncPassword";
            this.lblAutoSyncPassword.Size = new System.Drawing.Size(50, 13);
            this.lblAutoSyncPassword.TabIndex = 2;
            this.lblAutoSyncPassword.Text = "Passwort";
            // 
            // beAutoSyncPassword
            // 
            this.beAutoSyncPassword.Location = new System.Drawing.Point(110, 40);
            this.beAutoSyncPassword.Name = "beAutoSyncPassword";
            this.beAutoSyncPassword.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis) { ToolTip = "Passwort anzeigen" }});
            this.beAutoSyncPassword.Size = new System.Drawing.Size(250, 22);
            this.beAutoSyncPassword.TabIndex = 3;
            this.beAutoSyncPassword.UseSystemPasswordChar = true;
            this.beAutoSyncPassword.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BeAutoSyncPassword_ButtonClick);
            // 
            // cbAdlogin
            // 
            this.cbAdlogin.Location = new System.Drawing.Point(110, 68);
            this.cbAdlogin.Name = "cbAdlogin";
            this.cbAdlogin.Properties.Caption = "Anmeldung über Active Directory";
            this.cbAdlogin.Size = new System.Drawing.Size(250, 20);
            this.cbAdlogin.TabIndex = 4;
            // 
            // lblDatabases
            // 
            this.lblDatabases.Location = new System.Drawing.Point(12, 101);
            this.lblDatabases.Name = "lblDatabases";
            this.lblDatabases.Size = new System.Drawing.Size(65, 13);
            this.lblDatabases.TabIndex = 5;
            this.lblDatabases.Text = "Datenbanken";
            // 
            // beDatabase1
            // 
            this.beDatabase1.Location = new System.Drawing.Point(110, 98);
            this.beDatabase1.Name = "beDatabase1";
            this.beDatabase1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus) { ToolTip = "Weitere Datenbank" }});
            this.beDatabase1.Size = new System.Drawing.Size(250, 22);
            this.beDatabase1.TabIndex = 6;
            this.beDatabase1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BeDatabase_ButtonClick);
            // 
            // beDatabase2
            // 
            this.beDatabase2.Location = new System.Drawing.Point(110, 126);
            this.beDatabase2.Name = "beDatabase2";
            this.beDatabase2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus) { ToolTip = "Weitere Datenbank" }});
            this.beDatabase2.Size = new System.Drawing.Size(250, 22);
            this.beDatabase2.TabIndex = 7;
            this.beDatabase2.Visible = false;
            this.beDatabase2.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BeDatabase_ButtonClick);
            // 
            // beDatabase3
            // 
            this.beDatabase3.Location = new System.Drawing.Point(110, 154);
            this.beDatabase3.Name = "beDatabase3";
            this.beDatabase3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus) { ToolTip = "Weitere Datenbank" }});
            this.beDatabase3.Size = new System.Drawing.Size(250, 22);
            this.beDatabase3.TabIndex = 8;
            this.beDatabase3.Visible = false;
            this.beDatabase3.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BeDatabase_ButtonClick);
            // 
            // beDatabase4
            // 
            this.beDatabase4.Location = new System.Drawing.Point(110, 182);
            this.beDatabase4.Name = "beDatabase4";
            this.beDatabase4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus) { ToolTip = "Weitere Datenbank" }});
            this.beDatabase4.Size = new System.Drawing.Size(250, 22);
            this.beDatabase4.TabIndex = 9;
            this.beDatabase4.Visible = false;
            this.beDatabase4.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BeDatabase_ButtonClick);
            // 
            // beDatabase5
            // 
            this.beDatabase5.Location = new System.Drawing.Point(110, 210);
            this.beDatabase5.Name = "beDatabase5";
            this.beDatabase5.Size = new System.Drawing.Size(250, 22);
            this.beDatabase5.TabIndex = 10;
            this.beDatabase5.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(660, 565);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(91, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Speichern";
            this.btnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(757, 565);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // DlgSnapAddyConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 600);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.IconOptions.Image = global::SnapAddy_API.Properties.Resources.favicon1;
            this.MinimumSize = new System.Drawing.Size(700, 450);
            this.Name = "DlgSnapAddyConfiguration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "snapAddy Einstellungen";
            this.Load += new System.EventHandler(this.DlgSnapAddyConfiguration_Load);
            this.tabControl.ResumeLayout(false);
            this.tpAccounts.ResumeLayout(false);
            this.tpAccounts.PerformLayout();
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.tpPermissions.ResumeLayout(false);
            this.tpPermissions.PerformLayout();
            this.tpAutoSync.ResumeLayout(false);
            this.tpAutoSync.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbAccounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeSnapAddyField.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgDownloadSetting.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLicencedUsers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeLogLevel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cePermissionActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.luePermissionAccounts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcPermissionsUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPermissionsUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riShowGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcPermissionsGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPermissionsGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAutoSyncUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beAutoSyncPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdlogin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDatabase5.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
