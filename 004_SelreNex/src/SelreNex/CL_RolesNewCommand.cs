/*
 * Links two addresses to a shared role over two Execute calls. The first call stores the current
 * address in adr1 and switches the caption. A second call on a different address reads both
 * addresses' role links, then merges, extends or creates a role. It commits where it inserts and
 * navigates to the resulting link row. Table and column names come from cls_DBTable_Settings.
 * StateChanged enables the command whenever the current address has a first or last name.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using SelreNex.Properties;

namespace SelreNex
{
    public class CL_RolesNewCommand : CobraCommandBase
    {
        /// <summary>
        /// The first picked address. A nonzero value means Execute is waiting for the second pick,
        /// and both fields return to 0 after a pairing completes.
        /// </summary>
        int adr1 = 0;
        /// <summary>
        /// The second picked address, set only when it differs from adr1.
        /// </summary>
        int adr2 = 0;

        public CL_RolesNewCommand()
        {
            LargeIcon = Resources.role_32x32;
            SmallIcon = Resources.role_32x32;
            Caption = CL_Functions.getLanguageString("Rollen_PersonenVerbinden");
        }

        public override void Execute()
        {
            cls_DBTable_Settings dbts = new cls_DBTable_Settings();
            ICobraProtocolParser _protocol = CobraMain.Container.ResolveType<ICobraProtocolParser>();

            // A result of 0 makes Execute do nothing and leaves any pending first pick in place.
            int inst = dbts.CheckInstallation();
            int roleid1 = 0, roleid2 = 0, linkid2 = 0;
            string fn = "", ln = "";

            if (inst != 0)
            {
                ICurrentViewData currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
                currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);
                // The names are read on every call but are used only when a new role is created
                // for two unlinked addresses.
                fn = currentAddress.GetValue("FIRSTNAME0").ToString();
                ln = currentAddress.GetValue("LASTNAME0").ToString();

                if (int.Parse(currentAddress.GetValue("ID").ToString()) > 0)
                {
                    // On the first call the address is stored and the caption switches to the
                    // second-step text.
                    if (adr1 == 0)
                    {
                        adr1 = int.Parse(currentAddress.GetValue("ID").ToString());
                        Caption = CL_Functions.getLanguageString("Rollen_VerbindenMit");
                    }
                    else if (int.Parse(currentAddress.GetValue("ID").ToString()) != adr1)
                    {
                        // Reached only for an address other than adr1. Picking adr1 again leads to
                        // the prompt to choose a second person.
                        adr2 = int.Parse(currentAddress.GetValue("ID").ToString());

                        CobraUnitOfWork _uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                        // Only the first link row of adr1 is read, and roleid1 stays 0 when adr1
                        // has no link.
                        SqlDataReader _reader = _uow.ExecuteReader("SELECT CAST([" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "] as nvarchar(50)) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + "]='" + adr1 + "'");
                        if (_reader.Read())
                        {
                            roleid1 = int.Parse(string.Format("{0}", _reader.GetString(0)));
                        }
                        _reader.Close();
                        // The link row's own ID is also read for adr2 so it can serve as the
                        // navigation target later.
                        _reader = _uow.ExecuteReader("SELECT CAST([" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "] as nvarchar(50)),CAST(ID as nvarchar(50)) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + "]='" + adr2 + "'");
                        if (_reader.Read())
                        {
                            roleid2 = int.Parse(string.Format("{0}", _reader.GetString(0)));
                            linkid2 = int.Parse(string.Format("{0}", _reader.GetString(1)));
                        }
                        _reader.Close();

                        // Example of the four cases. Roles 3 and 3 means already connected. Roles
                        // 3 and 0 adds adr2 to role 3. Roles 0 and 8 adds adr1 to role 8. Roles 0
                        // and 0 creates a new role holding both addresses.
                        if (roleid1 > 0 && roleid1 == roleid2)
                        {
                            new Dlg_StatusMessage(CL_Functions.getLanguageString("Rollen_PersonenVerbinden"), CL_Functions.getLanguageString("Rollen_bereitsVerbunden"), Resources.info_32x32).ShowDialog();
                        }
                        else if (roleid1 > 0)
                        {
                            if (roleid2 > 0)
                            {
                                // Merge: every link of role2, not only adr2's, is moved to role1,
                                // and the emptied role2 row is deleted. Example: role 8 with
                                // addresses 7 and 9 merged into role 3 leaves 7, 9 and adr1 in
                                // role 3.
                                _uow.ExecuteSql("UPDATE [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] SET [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "]='" + roleid1 + "' WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "]='" + roleid2 + "'", 60);
                                _uow.ExecuteSql("DELETE FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_Roles) + "] WHERE [ID]='" + roleid2 + "'", 60);
                                // linkid2 is adr2's link row, which now points to role1.
                                _protocol.ProceedCobraURL("cobra://goto/" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "/ID=" + linkid2.ToString());
                            }
                            else
                            {
                                // The batch inserts the link and returns its identity via
                                // scope_identity cast to int, which the (int) unboxing cast
                                // requires. CommitChanges runs before navigating to the new row.
                                int newlink = (int)_uow.ExecuteScalar("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] (" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "," + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + ") VALUES (" + roleid1 + "," + adr2 + ");SELECT CAST(scope_identity() AS int)");
                                _uow.CommitChanges();
                                _protocol.ProceedCobraURL("cobra://goto/" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "/ID=" + newlink.ToString());
                            }
                        }
                        else if (roleid2 > 0)
                        {
                            // The new link's ID is discarded, and navigation goes to adr2's
                            // existing link row read earlier as linkid2.
                            _ = (int)_uow.ExecuteScalar("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] (" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "," + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + ") VALUES (" + roleid2 + "," + adr1 + ");SELECT CAST(scope_identity() AS int)");
                            _uow.CommitChanges();
                            _protocol.ProceedCobraURL("cobra://goto/" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "/ID=" + linkid2.ToString());
                        }
                        else
                        {
                            // The new role takes the current record's names, which are adr2's on
                            // this second call. Single quotes are doubled for the SQL literal.
                            int newrole = (int)_uow.ExecuteScalar("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_Roles) + "] (" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_Lastname) + "," + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_Firstname) + ") VALUES ('" + ln.Replace("'", "''") + "','" + fn.Replace("'", "''") + "');SELECT CAST(scope_identity() AS int)");
                            // adr1's link is inserted without reading back its ID; only adr2's new
                            // link ID is kept for navigation.
                            _uow.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] (" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "," + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + ") VALUES (" + newrole + "," + adr1 + ")", 60);
                            int newlink = (int)_uow.ExecuteScalar("INSERT INTO [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] (" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "," + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + ") VALUES (" + newrole + "," + adr2 + ");SELECT CAST(scope_identity() AS int)");
                            _uow.CommitChanges();
                            _protocol.ProceedCobraURL("cobra://goto/" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "/ID=" + newlink.ToString());
                        }
                        // Restores the first-step caption and clears both picks, so the next
                        // Execute starts a new pairing.
                        Caption = CL_Functions.getLanguageString("Rollen_PersonenVerbinden");
                        adr1 = adr2 = 0;
                    }
                    else new Dlg_StatusMessage(CL_Functions.getLanguageString("Rollen_PersonenVerbinden"), CL_Functions.getLanguageString("Rollen_ZweitePersonenWaehlen"), Resources.info_32x32).ShowDialog();
                }
            }
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {
            try
            {
                ICurrentViewData currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
                currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);
                // Either name part enables the command. A null field makes ToString throw, which
                // is caught below.
                if (currentAddress.GetValue("LASTNAME0").ToString().Length > 0 || currentAddress.GetValue("FIRSTNAME0").ToString().Length > 0)
                {
                    Enabled = true;
                }
                else Enabled = false;
            }
            catch
            {
                Enabled = false;
            }
        }
    }
}
