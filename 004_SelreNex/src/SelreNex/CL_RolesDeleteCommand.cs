/*
 * Detaches the current address from its role. Table and column names come from
 * cls_DBTable_Settings. Execute reads the address's role from the link table and deletes the
 * address's link rows. When at most one link to that role remains, it also deletes that link and
 * the role row. It then reloads the address table and navigates back to the address. StateChanged
 * enables the command only when a link table is configured and the current address has a link row.
 */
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
    public class CL_RolesDeleteCommand : CobraCommandBase
    {
        /// <summary>
        /// Holds the current address ID during Execute and is reset to 0 once the removal finishes.
        /// </summary>
        int adr = 0;
        /// <summary>
        /// This is not reset, so if no link row is found it keeps the role ID from an earlier
        /// Execute.
        /// </summary>
        int roleid = 0;

        public CL_RolesDeleteCommand()
        {
            LargeIcon = Resources.role_delete_32x32;
            SmallIcon = Resources.role_delete_32x32;
            Caption = CL_Functions.getLanguageString("Rollen_PersonLoesen");
        }

        public override void Execute()
        {
            ICobraProtocolParser _protocol = CobraMain.Container.ResolveType<ICobraProtocolParser>();

            cls_DBTable_Settings dbts = new cls_DBTable_Settings();
            if (dbts.CheckInstallation() != 0)
            {
                ICurrentViewData currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
                currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);

                // Only records with a positive ID are handled. A non-numeric ID makes int.Parse
                // throw, and nothing in this method catches it.
                if (int.Parse(currentAddress.GetValue("ID").ToString()) > 0)
                {
                    adr = int.Parse(currentAddress.GetValue("ID").ToString());

                    CobraUnitOfWork _uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                    // The role key is cast to nvarchar in SQL, read back with GetString and parsed
                    // to int. Only the first returned row is used.
                    SqlDataReader reader = _uow.ExecuteReader("SELECT CAST([" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "] as nvarchar(50)) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + "]='" + adr + "'");
                    if (reader.Read())
                    {
                        roleid = int.Parse(string.Format("{0}", reader.GetString(0)));
                        reader.Close();
                        // Deletes every link row of this address, not just the one that was read.
                        // The reader is closed before the delete runs.
                        _uow.ExecuteSql("DELETE FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + "]='" + adr + "'", 60);
                    }
                    reader.Close();
                    // The count is taken after the address's links were deleted. Example: a role
                    // linked to addresses 5 and 7 leaves a count of 1 once 5 is removed, so the
                    // role is dissolved.
                    if (int.Parse(_uow.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "] = '" + roleid + "'").ToString()) <= 1)
                    {
                        // The remaining link is deleted before the role row, so no link is left
                        // pointing at a deleted role.
                        _uow.ExecuteSql("DELETE FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKRoles) + "]='" + roleid + "'", 60);
                        _uow.ExecuteSql("DELETE FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_Roles) + "] WHERE [ID]='" + roleid + "'", 60);
                    }
                    currentAddress.Table.Reload();
                    _protocol.ProceedCobraURL("cobra://goto/addresses/ID=" + adr);
                    Enabled = false;
                    adr = 0;
                }
            }
        }

        public override void StateChanged(CommandStates states, TaskScheduler context)
        {
            try
            {
                cls_DBTable_Settings dbts = new cls_DBTable_Settings();
                CobraUnitOfWork _uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

                ICurrentViewData currentAddress = CobraMain.Container.ResolveType<ICurrentViewData>();
                currentAddress.Bind(Cobra.Common.Database.Schema.TableInfo.Addresses);
                // An empty link table name in the settings means the roles module is not
                // configured, so the command stays disabled.
                if (dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) != "")
                {
                    // The address column is tested twice: once against the current ID and once for
                    // being above 0. A count of 0 disables the command.
                    if (_uow.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Table_AddressLink) + "] WHERE [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + "] = '" + currentAddress.GetValue("ID")?.ToString() + "' AND [" + dbts.GetValue(Resources.CL_Module_Roles, Resources.CL_DBEntry_Roles_Field_FKAddresses) + "] >0").ToString() == "0")
                        Enabled = false;
                    else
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
