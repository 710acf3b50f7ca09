/*
 * Two MEF-exported IExternalModule classes each build a ribbon tab named "CL Admin" for the host
 * ribbon. Init_CRMFunctions builds it when init is called, and RibbonExtension builds it in its
 * constructor. In both, the license group is added first. The remaining groups appear only when
 * the installation check returns non-zero and the license is valid, and each group's commands are
 * gated by a CheckModule number. Any exception is swallowed, so the host always gets back whatever
 * tab was built so far.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Common.Commands.Extern.Classes;
using System.Windows.Forms;

namespace SelreNex
{
    /// <summary>
    /// Both classes in this file export the same IExternalModule contract and report the same Name.
    /// </summary>
    [Export(typeof(IExternalModule))]
    public class Init_CRMFunctions : IExternalModule
    {
        #region Private Variables
        /// <summary>
        /// This stays null until init runs, so Tabs returns null before the first call.
        /// </summary>
        private List<RibbonTab> _tabs = null;
        #endregion

        /// <summary>
        /// Each call creates a new list and replaces the earlier one, so Tabs always reflects the
        /// latest call.
        /// </summary>
        public List<RibbonTab> init()
        {
            // initialize the modules ribbon tab(s)
            try
            {
                _tabs = new List<RibbonTab>();

                // The tab is added before the installation and license checks, so it appears even
                // when both fail, holding only the license group.
                RibbonTab clAdminTab = new RibbonTab("CL Admin");

                // add the created tabs to the return value for fetching by the cobra ribbon
                _tabs.Add(clAdminTab);

                // The license dialog stands before the checks, so a key can be entered without one.
                RibbonGroup licenseGroup = new RibbonGroup("Lizenz");
                clAdminTab.Groups.Add(licenseGroup);
                // The lambda creates the dialog only when the command is clicked. It passes the
                // product name and the executing assembly's four-part version string.
                licenseGroup.Commands.Add(new CobraCommand("Lizenzverwaltung", () => new Dlg_LicenseData(Properties.Resources.CL_ProductName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()).ShowDialog(), Properties.Resources.info_32x32));



                cls_DBTable_Main_Settings mainsettings = new cls_DBTable_Main_Settings();
                // Only zero versus non-zero matters here. Any non-zero result counts as a usable
                // installation.
                int ret = mainsettings.CheckInstallation();
                cls_LicenseManager licensemanager = new cls_LicenseManager(mainsettings.GetValue(Properties.Resources.CL_DBEntry_Setting_LicenseOwner), mainsettings.GetValue(Properties.Resources.CL_DBEntry_Setting_LicenseCode));
                // The update check runs on every init, before the validity check. If it throws,
                // the catch ends init with a tab that has only the license group.
                licensemanager.checkForUpdate(Properties.Resources.CL_ProductName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                // Because && short-circuits, IsValid is not called when ret is 0. If either
                // condition fails, the tab keeps only the license group.
                if ((ret != 0) && licensemanager.IsValid())
                {
                    // Settings are applied only on this path, after both checks have passed.
                    mainsettings.SetSettings();

                    // The group is added before any module check, so it stays empty when neither
                    // module 1 nor module 2 is licensed.
                    RibbonGroup crmComanyChildGroup = new RibbonGroup("Erweiterte Adressbearbeitung");
                    clAdminTab.Groups.Add(crmComanyChildGroup);

                    // The modules map to groups as follows: 1 gates the successor command, 2 gates
                    // the role commands, 9 gates document management, and 0 gates the sandbox
                    // group.
                    if (licensemanager.CheckModule(1)) crmComanyChildGroup.Commands.Add(new CL_NachfolgerCommand());

                    if (licensemanager.CheckModule(2))
                    { crmComanyChildGroup.Commands.Add(new CL_RolesNewCommand());
                        crmComanyChildGroup.Commands.Add(new CL_RolesDeleteCommand());

                        // Both this command and "Einstellungen" below call Hello, which only shows
                        // a message box.
                        CobraCommand command = new CobraCommand("360° Ansicht", Hello, Properties.Resources.usergroup_32x32, Properties.Resources.usergroup_32x32);
                        crmComanyChildGroup.Commands.Add(command);

                        command = new CobraCommand("Einstellungen", Hello, null, Properties.Resources.technology_16x16);
                        crmComanyChildGroup.Commands.Add(command);
                    }

                    // This group is also added unconditionally, so it is empty unless module 9 is
                    // licensed.
                    RibbonGroup windreamIntegrationGroup = new RibbonGroup("Dokumentenverwaltung");
                    clAdminTab.Groups.Add(windreamIntegrationGroup);

                    // Module 9 is checked three separate times. All three blocks add to the same
                    // group, which fixes the button order as DMS Analyse, cobra -> windream,
                    // Filesystem -> windream, windream Info.
                    if (licensemanager.CheckModule(9))
                    {
                        CobraCommand command = new CobraCommand("DMS Analyse", SysInfoDMS, Properties.Resources.knowledgebasearticle_32x32, null);
                        command.Tooltip = "Anzeige des aktuellen DMS Systems sowie Analyse der bereits mit cobra veknüpften Dokumente.";
                        windreamIntegrationGroup.Commands.Add(command);
                    }

                    if (licensemanager.CheckModule(9))
                    {
                        CobraCommand command = new CobraCommand("cobra -> windream", MigrateCobraWD, Properties.Resources.up_32x32, null);
                        command.Tooltip = "liest die Informationen zur windream Schnittstelle aus und stellt diese dar.";
                        windreamIntegrationGroup.Commands.Add(command);


                        CobraCommand command2 = new CobraCommand("Filesystem -> windream", MigrateFileWD, Properties.Resources.up_32x32, null);
                        command2.Tooltip = "liest die Informationen zur windream Schnittstelle aus und stellt diese dar.";
                        windreamIntegrationGroup.Commands.Add(command2);
                    }

                    if (licensemanager.CheckModule(9))
                    {
                        CobraCommand command = new CobraCommand("windream Info", SysInfoWD, Properties.Resources.windreamLogo, null);
                        command.Tooltip = "Verbindungstest zum ausgewählten windream Server sowie Anzeige wichtiger Systeminformationen.";
                        windreamIntegrationGroup.Commands.Add(command);
                    }

                    // The sandbox group is added last, so it sits at the end of the tab.
                    if (licensemanager.CheckModule(0))
                    {
                        RibbonGroup sandboxTestGroup = new RibbonGroup("Demo Sandbox");
                        clAdminTab.Groups.Add(sandboxTestGroup);

                        CobraCommand command = new CobraCommand("Hello", Hello, null, null);
                        sandboxTestGroup.Commands.Add(command);
                    }

                }

            }
            catch 
            {
            }
            // The empty catch above swallows every exception from the block. Each group is added
            // to the tab before it is filled, so a failure part way through still returns the tab
            // with the groups built up to that point.
            return _tabs;
        }

        public void Hello()
        {
            MessageBox.Show("Hello");
        }
       

        /// <summary>
        /// The using block disposes the dialog once the modal ShowDialog returns. The three dialog
        /// methods below follow the same pattern.
        /// </summary>
        public void SysInfoWD()
        {
            using (DlgSysInfoWD dlg = new DlgSysInfoWD())
                dlg.ShowDialog();
        }

        public void MigrateCobraWD()
        {
            using (DlgMigrateCobraWD dlg = new DlgMigrateCobraWD())
                dlg.ShowDialog();
        }

        public void MigrateFileWD()
        {
            using (DlgMigrateFileWD dlg = new DlgMigrateFileWD())
                dlg.ShowDialog();
        }

        public void SysInfoDMS()
        {
            using (DlgSysInfoDMS dlg = new DlgSysInfoDMS())
                dlg.ShowDialog();
        }

        /// <summary>
        /// Both exported classes return this same name.
        /// </summary>
        public string Name
        {
            get
            {
                return "RenraNex Toolbox";
            }
        }

        /// <summary>
        /// This returns the list from the latest init call, or null if init has not run yet.
        /// </summary>
        public List<RibbonTab> Tabs
        { 
            get
            {
                return this._tabs;
            }
        }
    }




    /// <summary>
    /// Builds the same tab as Init_CRMFunctions, but in its constructor. It has no update check and
    /// no "Filesystem -&gt; windream" command.
    /// </summary>
    [Export(typeof(IExternalModule))]
    public class RibbonExtension : IExternalModule
    {
        /// <summary>
        /// Being readonly, this field is assigned only in the constructor. Tabs therefore returns
        /// the tab exactly as it stood when construction ended.
        /// </summary>
        private readonly List<RibbonTab> _tabs = null;

        /// <summary>
        /// Creating an instance runs the installation query and license check right away.
        /// Exceptions are swallowed by the empty catch at the end, so the constructor never throws
        /// and leaves whatever was built.
        /// </summary>
        public RibbonExtension()
        {
            // initialize the modules ribbon tab(s)
            try
            {


                _tabs = new List<RibbonTab>();

                RibbonTab clAdminTab = new RibbonTab("CL Admin");

                // add the created tabs to the return value for fetching by the cobra ribbon
                _tabs.Add(clAdminTab);

                // The license dialog stands before the checks, so a key can be entered without one.
                RibbonGroup licenseGroup = new RibbonGroup("Lizenz");
                clAdminTab.Groups.Add(licenseGroup);
                licenseGroup.Commands.Add(new CobraCommand("Lizenzverwaltung", () => new Dlg_LicenseData(Properties.Resources.CL_ProductName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()).ShowDialog(), Properties.Resources.info_32x32));



                cls_DBTable_Main_Settings mainsettings = new cls_DBTable_Main_Settings();
                int ret = mainsettings.CheckInstallation();
                cls_LicenseManager licensemanager = new cls_LicenseManager(mainsettings.GetValue(Properties.Resources.CL_DBEntry_Setting_LicenseOwner), mainsettings.GetValue(Properties.Resources.CL_DBEntry_Setting_LicenseCode));


                // This is the same gate as in init: the remaining groups need a non-zero
                // installation result and a valid license.
                if ((ret != 0) && licensemanager.IsValid())
                {
                    mainsettings.SetSettings();

                    RibbonGroup crmComanyChildGroup = new RibbonGroup("Erweiterte Adressbearbeitung");
                    clAdminTab.Groups.Add(crmComanyChildGroup);

                    if (licensemanager.CheckModule(1)) crmComanyChildGroup.Commands.Add(new CL_NachfolgerCommand());
                    
                       

                    if (licensemanager.CheckModule(2))
                    { crmComanyChildGroup.Commands.Add(new CL_RolesNewCommand());
                        crmComanyChildGroup.Commands.Add(new CL_RolesDeleteCommand());

                        CobraCommand command = new CobraCommand("360° Ansicht", Hello, Properties.Resources.usergroup_32x32, Properties.Resources.usergroup_32x32);
                        crmComanyChildGroup.Commands.Add(command);

                        command = new CobraCommand("Einstellungen", Hello, null, Properties.Resources.technology_16x16);
                        crmComanyChildGroup.Commands.Add(command);
                    }

                    RibbonGroup  windreamIntegrationGroup = new RibbonGroup("Dokumentenverwaltung");
                    clAdminTab.Groups.Add(windreamIntegrationGroup);

                    if (licensemanager.CheckModule(9))
                    {
                        CobraCommand command = new CobraCommand("DMS Analyse", SysInfoDMS, Properties.Resources.knowledgebasearticle_32x32, null);
                        command.Tooltip = "Anzeige des aktuellen DMS Systems sowie Analyse der bereits mit cobra veknüpften Dokumente.";
                        windreamIntegrationGroup.Commands.Add(command);
                    }

                    // Unlike init, this block adds only "cobra -> windream" to the group.
                    if (licensemanager.CheckModule(9))
                    {
                        CobraCommand command = new CobraCommand("cobra -> windream", MigrateCobraWD, Properties.Resources.up_32x32, null);
                        command.Tooltip = "liest die Informationen zur windream Schnittstelle aus und stellt diese dar.";
                        windreamIntegrationGroup.Commands.Add(command);
                    }

                    if (licensemanager.CheckModule(9))
                    {
                        CobraCommand command = new CobraCommand("windream Info", SysInfoWD, Properties.Resources.windreamLogo, null);
                        command.Tooltip = "Verbindungstest zum ausgewählten windream Server sowie Anzeige wichtiger Systeminformationen.";
                        windreamIntegrationGroup.Commands.Add(command);
                    }

                    // Module 0 appends its own sandbox group last.
                    if (licensemanager.CheckModule(0))
                    {
                        RibbonGroup sandboxTestGroup = new RibbonGroup("Demo Sandbox");
                        clAdminTab.Groups.Add(sandboxTestGroup);

                        CobraCommand command = new CobraCommand("Hello", Hello, null, null);
                        sandboxTestGroup.Commands.Add(command);
                    }

                }
            }
            catch
            { }
            
        }

        public void Hello()
        {
            MessageBox.Show("Hello");
        }

        public void SysInfoWD()
        {
            using (DlgSysInfoWD dlg = new DlgSysInfoWD())
                dlg.ShowDialog();
        }

        public void MigrateCobraWD()
        {
            using (DlgMigrateCobraWD dlg = new DlgMigrateCobraWD())
                dlg.ShowDialog();
        }

        public void SysInfoDMS()
        {
            using (DlgSysInfoDMS dlg = new DlgSysInfoDMS())
                dlg.ShowDialog();
        }

        public string Name
        {
            get
            {
                return "RenraNex Toolbox";
            }
        }

        public List<RibbonTab> Tabs
        {
            get
            {
                return this._tabs;
            }
        }
    }
}
