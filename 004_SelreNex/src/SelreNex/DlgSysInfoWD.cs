/*
 * Shows the local windream connection details in a fixed dialog. When the form loads, it logs in
 * through a new CL_windreamConnection, copies the connection's properties into value labels and
 * then ends the session. InitializeComponent lays out label pairs, two pictures and one OK button,
 * and wires the Load and Click handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cobra.Common;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Windream;

namespace SelreNex
{
    public class DlgSysInfoWD : XtraForm
    {
        /// <summary>
        /// Created fresh on each load and used only inside DlgSysInfoLoad.
        /// </summary>
        private CL_windreamConnection windreamConnection;
        private static readonly cls_DBTable_Main_Settings clsettingsmain = new cls_DBTable_Main_Settings();
        private IContainer components;
        private LabelControl labelControl1;
        private LabelControl labelHeader;
        private SimpleButton btnOK;
        private LabelControl labelWDuser;
        private LabelControl txtWDUser;
        private LabelControl labelWDtcp;
        private LabelControl txtWDtcp;
        private LabelControl labelWDremotePath;
        private LabelControl labelWDDrive;
        private LabelControl labelCobraDetails;
        private LabelControl labelWD;
        private LabelControl labelWDServerVersion;
        private LabelControl labelWDServer;
        private LabelControl txtWDremotePath;
        private LabelControl txtWDDrive;
        private LabelControl txtWDserverVersion;
        private LabelControl txtWDserver;
        private LabelControl labelWDInstPath;
        private LabelControl txtWDInstPath;
        private LabelControl labelWDClient;
        private LabelControl labelWDClientVersion;
        private LabelControl labelWDVFS;
        private LabelControl txtWDclient;
        private LabelControl txtWDclientVersion;
        private LabelControl txtWDVFS;
        private PictureEdit windreamLogo;
        private LabelControl labelWDServername;
        private LabelControl txtWDServername;
        private PictureEdit pictureEdit1;

        public DlgSysInfoWD() => this.InitializeComponent();

        /// <summary>
        /// Runs on Load, which InitializeComponent wires up. It replaces every placeholder value
        /// label with live data from the connection.
        /// </summary>
        private void DlgSysInfoLoad(object sender, EventArgs e)
        {
            CL_Functions.logUsage("windream System Info");
            // Shows the form before the login call, so the dialog is visible behind any failure
            // message.
            this.Show();
            this.Text = Properties.Resources.CL_ProductName + " - windream System Info";
            this.windreamConnection = new CL_windreamConnection();
            // On a failed login, a modal status message appears. The labels below are filled
            // anyway, after that message is closed.
            if (!this.windreamConnection.Login2Windream())
            {
                new Dlg_StatusMessage(CL_Functions.getLanguageString("windreamSystemInfo"), CL_Functions.getLanguageString("windreamLoginFailed"), Properties.Resources.cancel_32x32).ShowDialog();
            }
            this.txtWDUser.Text = this.windreamConnection.WDuser;
            this.txtWDServername.Text = this.windreamConnection.WDServername;
            this.txtWDremotePath.Text = this.windreamConnection.WDremotePath;
            this.txtWDtcp.Text = this.windreamConnection.WDtcpPort;
            this.txtWDDrive.Text = this.windreamConnection.WDdrive;
            this.txtWDInstPath.Text = this.windreamConnection.WDInstPath;
            // Yes/no flags become the German words "ja" or "nein", so WDserver true shows "ja".
            this.txtWDserver.Text = this.windreamConnection.WDserver ? "ja" : "nein";
            this.txtWDserverVersion.Text = this.windreamConnection.WDserverVersion;
            this.txtWDclient.Text = this.windreamConnection.WDclient ? "ja" : "nein";
            this.txtWDclientVersion.Text = this.windreamConnection.WDclientVersion;
            this.txtWDVFS.Text = this.windreamConnection.WDVFS ? "ja" : "nein";
            // The label text is rebuilt around the drive, so drive "W:" gives "Laufwerk W: ist VFS
            // Laufwerk:".
            this.labelWDVFS.Text = "Laufwerk " + this.windreamConnection.WDdrive + " ist VFS Laufwerk:";
            // Called only after every property has been copied, so all reads happen while the
            // session is open.
            this.windreamConnection.destroySession();
        }

        private void CloseDlg(object sender, EventArgs e)
        {
            // btnOK is also AcceptButton and CancelButton, so Enter, Esc and a click all end with
            // OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The placeholder texts set here are overwritten in DlgSysInfoLoad. The Load handler is
        /// attached near the end, after all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (DlgSysInfoWD));
            this.labelControl1 = new LabelControl();
            this.labelHeader = new LabelControl();
            this.btnOK = new SimpleButton();
            this.labelWDuser = new LabelControl();
            this.txtWDUser = new LabelControl();
            this.labelWDtcp = new LabelControl();
            this.txtWDtcp = new LabelControl();
            this.labelWDremotePath = new LabelControl();
            this.labelWDDrive = new LabelControl();
            this.labelCobraDetails = new LabelControl();
            this.labelWD = new LabelControl();
            this.labelWDServerVersion = new LabelControl();
            this.labelWDServer = new LabelControl();
            this.txtWDremotePath = new LabelControl();
            this.txtWDDrive = new LabelControl();
            this.txtWDserverVersion = new LabelControl();
            this.txtWDserver = new LabelControl();
            this.labelWDInstPath = new LabelControl();
            this.txtWDInstPath = new LabelControl();
            this.labelWDClient = new LabelControl();
            this.labelWDClientVersion = new LabelControl();
            this.labelWDVFS = new LabelControl();
            this.txtWDclient = new LabelControl();
            this.txtWDclientVersion = new LabelControl();
            this.txtWDVFS = new LabelControl();
            this.windreamLogo = new PictureEdit();
            this.labelWDServername = new LabelControl();
            this.txtWDServername = new LabelControl();
            this.pictureEdit1 = new PictureEdit();
            this.windreamLogo.Properties.BeginInit();
            this.pictureEdit1.Properties.BeginInit();
            this.SuspendLayout();
            this.labelControl1.Location = new System.Drawing.Point(13, 13);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(0, 13);
            this.labelControl1.TabIndex = 0;
            this.labelHeader.Anchor = AnchorStyles.Top;
            this.labelHeader.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelHeader.Location = new System.Drawing.Point(240, 24);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(145, 16);
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "windream System Info";
            this.btnOK.Anchor = AnchorStyles.Bottom;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(269, 377);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.CloseDlg);
            this.labelWDuser.Location = new System.Drawing.Point(25, 93);
            this.labelWDuser.Name = "labelWDuser";
            this.labelWDuser.Size = new System.Drawing.Size(47, 13);
            this.labelWDuser.TabIndex = 3;
            this.labelWDuser.Text = "Benutzer:";
            this.txtWDUser.Location = new System.Drawing.Point(194, 93);
            this.txtWDUser.Name = "txtWDUser";
            this.txtWDUser.Size = new System.Drawing.Size(87, 13);
            this.txtWDUser.TabIndex = 4;
            this.txtWDUser.Text = "<windream User>";
            this.labelWDtcp.Location = new System.Drawing.Point(25, 131);
            this.labelWDtcp.Name = "labelWDtcp";
            this.labelWDtcp.Size = new System.Drawing.Size(46, 13);
            this.labelWDtcp.TabIndex = 5;
            this.labelWDtcp.Text = "TCP Port:";
            this.txtWDtcp.Location = new System.Drawing.Point(194, 131);
            this.txtWDtcp.Name = "txtWDtcp";
            this.txtWDtcp.Size = new System.Drawing.Size(107, 13);
            this.txtWDtcp.TabIndex = 6;
            this.txtWDtcp.Text = "<windream TCP port>";
            this.labelWDremotePath.Location = new System.Drawing.Point(25, 112);
            this.labelWDremotePath.Name = "labelWDremotePath";
            this.labelWDremotePath.Size = new System.Drawing.Size(66, 13);
            this.labelWDremotePath.TabIndex = 7;
            this.labelWDremotePath.Text = "Remote Path:";
            this.labelWDDrive.Location = new System.Drawing.Point(25, 187);
            this.labelWDDrive.Name = "labelWDDrive";
            this.labelWDDrive.Size = new System.Drawing.Size(48, 13);
            this.labelWDDrive.TabIndex = 9;
            this.labelWDDrive.Text = "Laufwerk:";
            this.labelCobraDetails.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelCobraDetails.Location = new System.Drawing.Point(25, 53);
            this.labelCobraDetails.Name = "labelCobraDetails";
            this.labelCobraDetails.Size = new System.Drawing.Size(117, 13);
            this.labelCobraDetails.TabIndex = 11;
            this.labelCobraDetails.Text = "Verbindungs-Details:";
            this.labelWD.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, (byte) 0);
            this.labelWD.Location = new System.Drawing.Point(25, 168);
            this.labelWD.Name = "labelWD";
            this.labelWD.Size = new System.Drawing.Size(99, 13);
            this.labelWD.TabIndex = 12;
            this.labelWD.Text = "windream Status:";
            this.labelWDServerVersion.Location = new System.Drawing.Point(25, 245);
            this.labelWDServerVersion.Name = "labelWDServerVersion";
            this.labelWDServerVersion.Size = new System.Drawing.Size(74, 13);
            this.labelWDServerVersion.TabIndex = 14;
            this.labelWDServerVersion.Text = "Server Version:";
            this.labelWDServer.Location = new System.Drawing.Point(25, 226);
            this.labelWDServer.Name = "labelWDServer";
            this.labelWDServer.Size = new System.Drawing.Size(148, 13);
            this.labelWDServer.TabIndex = 15;
            this.labelWDServer.Text = "Dieser PC ist windream Server:";
            this.txtWDremotePath.Location = new System.Drawing.Point(194, 112);
            this.txtWDremotePath.Name = "txtWDremotePath";
            this.txtWDremotePath.Size = new System.Drawing.Size(127, 13);
            this.txtWDremotePath.TabIndex = 16;
            this.txtWDremotePath.Text = "<windream Remote Path>";
            this.txtWDDrive.Location = new System.Drawing.Point(194, 187);
            this.txtWDDrive.Name = "txtWDDrive";
            this.txtWDDrive.Size = new System.Drawing.Size(109, 13);
            this.txtWDDrive.TabIndex = 18;
            this.txtWDDrive.Text = "<windream Laufwerk>";
            this.txtWDserverVersion.Location = new System.Drawing.Point(194, 245);
            this.txtWDserverVersion.Name = "txtWDserverVersion";
            this.txtWDserverVersion.Size = new System.Drawing.Size(135, 13);
            this.txtWDserverVersion.TabIndex = 19;
            this.txtWDserverVersion.Text = "<windream Server Version>";
            this.txtWDserver.Location = new System.Drawing.Point(194, 226);
            this.txtWDserver.Name = "txtWDserver";
            this.txtWDserver.Size = new System.Drawing.Size(102, 13);
            this.txtWDserver.TabIndex = 21;
            this.txtWDserver.Text = "<windream Server?>";
            this.labelWDInstPath.Location = new System.Drawing.Point(25, 207);
            this.labelWDInstPath.Name = "labelWDInstPath";
            this.labelWDInstPath.Size = new System.Drawing.Size(115, 13);
            this.labelWDInstPath.TabIndex = 23;
            this.labelWDInstPath.Text = "Installationsverzeichnis:";
            this.txtWDInstPath.Location = new System.Drawing.Point(194, 207);
            this.txtWDInstPath.Name = "txtWDInstPath";
            this.txtWDInstPath.Size = new System.Drawing.Size(176, 13);
            this.txtWDInstPath.TabIndex = 27;
            this.txtWDInstPath.Text = "<windream Installationsverzeichnis>";
            this.labelWDClient.Location = new System.Drawing.Point(25, 264);
            this.labelWDClient.Name = "labelWDClient";
            this.labelWDClient.Size = new System.Drawing.Size(143, 13);
            this.labelWDClient.TabIndex = 32;
            this.labelWDClient.Text = "Dieser PC ist windream Client:";
            this.labelWDClientVersion.Location = new System.Drawing.Point(25, 283);
            this.labelWDClientVersion.Name = "labelWDClientVersion";
            this.labelWDClientVersion.Size = new System.Drawing.Size(69, 13);
            this.labelWDClientVersion.TabIndex = 33;
            this.labelWDClientVersion.Text = "Client Version:";
            this.labelWDVFS.Location = new System.Drawing.Point(25, 302);
            this.labelWDVFS.Name = "labelWDVFS";
            this.labelWDVFS.Size = new System.Drawing.Size(130, 13);
            this.labelWDVFS.TabIndex = 34;
            this.labelWDVFS.Text = "Laufwerk ist VFS Laufwerk:";
            this.txtWDclient.Location = new System.Drawing.Point(194, 264);
            this.txtWDclient.Name = "txtWDclient";
            this.txtWDclient.Size = new System.Drawing.Size(97, 13);
            this.txtWDclient.TabIndex = 37;
            this.txtWDclient.Text = "<windream Client?>";
            this.txtWDclientVersion.Location = new System.Drawing.Point(194, 283);
            this.txtWDclientVersion.Name = "txtWDclientVersion";
            this.txtWDclientVersion.Size = new System.Drawing.Size(130, 13);
            this.txtWDclientVersion.TabIndex = 38;
            this.txtWDclientVersion.Text = "<windream Client Version>";
            this.txtWDVFS.Location = new System.Drawing.Point(194, 302);
            this.txtWDVFS.Name = "txtWDVFS";
            this.txtWDVFS.Size = new System.Drawing.Size(114, 13);
            this.txtWDVFS.TabIndex = 39;
            this.txtWDVFS.Text = "<windream VFS aktiv?>";
            this.windreamLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.windreamLogo.BackgroundImageLayout = ImageLayout.None;
            this.windreamLogo.EditValue = Properties.Resources.logo_windream;
            this.windreamLogo.Location = new System.Drawing.Point(413, 69);
            this.windreamLogo.MaximumSize = new System.Drawing.Size(200, 75);
            this.windreamLogo.MinimumSize = new System.Drawing.Size(200, 75);
            this.windreamLogo.Name = "windreamLogo";
            this.windreamLogo.Properties.PictureAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.windreamLogo.Properties.ZoomPercent = 80.0;
            this.windreamLogo.Size = new System.Drawing.Size(200, 75);
            this.windreamLogo.TabIndex = 40;
            this.labelWDServername.Location = new System.Drawing.Point(25, 74);
            this.labelWDServername.Name = "labelWDServername";
            this.labelWDServername.Size = new System.Drawing.Size(85, 13);
            this.labelWDServername.TabIndex = 41;
            this.labelWDServername.Text = "windream Server:";
            this.txtWDServername.Location = new System.Drawing.Point(194, 74);
            this.txtWDServername.Name = "txtWDServername";
            this.txtWDServername.Size = new System.Drawing.Size(123, 13);
            this.txtWDServername.TabIndex = 42;
            this.txtWDServername.Text = "<windream Servername>";
            this.pictureEdit1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureEdit1.BackgroundImageLayout = ImageLayout.None;
            this.pictureEdit1.EditValue = Properties.Resources.icon175x175;
            this.pictureEdit1.Location = new System.Drawing.Point(454, 187);
            this.pictureEdit1.MaximumSize = new System.Drawing.Size(100, 100);
            this.pictureEdit1.MinimumSize = new System.Drawing.Size(100, 100);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.ZoomPercent = 50.0;
            this.pictureEdit1.Size = new System.Drawing.Size(100, 100);
            this.pictureEdit1.TabIndex = 43;
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(625, 412);
            this.Controls.Add(this.pictureEdit1);
            this.Controls.Add(this.txtWDServername);
            this.Controls.Add(this.labelWDServername);
            this.Controls.Add(this.windreamLogo);
            this.Controls.Add(this.txtWDVFS);
            this.Controls.Add(this.txtWDclientVersion);
            this.Controls.Add(this.txtWDclient);
            this.Controls.Add(this.labelWDVFS);
            this.Controls.Add(this.labelWDClientVersion);
            this.Controls.Add(this.labelWDClient);
            this.Controls.Add(this.txtWDInstPath);
            this.Controls.Add(this.labelWDInstPath);
            this.Controls.Add(this.txtWDserver);
            this.Controls.Add(this.txtWDserverVersion);
            this.Controls.Add(this.txtWDDrive);
            this.Controls.Add(this.txtWDremotePath);
            this.Controls.Add(this.labelWDServer);
            this.Controls.Add(this.labelWDServerVersion);
            this.Controls.Add(this.labelWD);
            this.Controls.Add(this.labelCobraDetails);
            this.Controls.Add(this.labelWDDrive);
            this.Controls.Add(this.labelWDremotePath);
            this.Controls.Add(this.txtWDtcp);
            this.Controls.Add(this.labelWDtcp);
            this.Controls.Add(this.txtWDUser);
            this.Controls.Add(this.labelWDuser);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
            this.MinimizeBox = false;
            this.Name = "DlgSysInfoWD";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CL CRMTools - windream System Info";
            this.Load += new EventHandler(this.DlgSysInfoLoad);
            this.windreamLogo.Properties.EndInit();
            this.pictureEdit1.Properties.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
