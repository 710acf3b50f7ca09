/*
 * Small dialog that applies a fixed list of address IDs to the current query of cobra's ADDRESSES
 * grid. Query_Load fills the radio group with four modes and selects the first. Confirm closes the
 * form and then acts on the chosen mode through the grid controller bridge: replace the query, add
 * to it, narrow it to the listed IDs, or remove them. After any mode it sends two module messages
 * to the CRM module. Uow is set only in Query_Load, so Confirm depends on the form having loaded
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Cobra.Common;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces.Data;
using Cobra.Common.DataSourceInfo.Interfaces;
using Cobra.Common.FormHelper;
using Cobra.Common.GridControls.Interfaces;
using Cobra.Common.Logger;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserInformation;

using Cobra.APUtil.APModules;



// ReSharper disable once CheckNamespace
namespace SelreNex.staticFunctions
{
    public partial class Query : XtraForm
    {
        /// <summary>
        /// Assigned in Query_Load and used by Confirm to read the query table.
        /// </summary>
        private CobraUnitOfWork Uow;
        /// <summary>
        /// Confirm finds the chosen mode by comparing SelectedIndex with each item's index, so it
        /// does not depend on the order the items are added.
        /// </summary>
        private readonly DevExpress.XtraEditors.Controls.RadioGroupItem newQ = new DevExpress.XtraEditors.Controls.RadioGroupItem();
        private readonly DevExpress.XtraEditors.Controls.RadioGroupItem add = new DevExpress.XtraEditors.Controls.RadioGroupItem();
        private readonly DevExpress.XtraEditors.Controls.RadioGroupItem searchIn = new DevExpress.XtraEditors.Controls.RadioGroupItem();
        private readonly DevExpress.XtraEditors.Controls.RadioGroupItem del = new DevExpress.XtraEditors.Controls.RadioGroupItem();

        /// <summary>
        /// The address IDs the dialog applies; both constructors reduce their input to this list.
        /// </summary>
        private readonly List<int> queryID;

        public Query(List<int> queryID)
        {
            this.queryID = queryID;
            this.InitializeComponent();
        }

        public Query(List<Address> queryID)
        {
            // Keeps only each address's ID, in list order; duplicate IDs stay.
            this.queryID = queryID.Select(r => r.ID).ToList();
            this.InitializeComponent();
        }

        private void Confirm(object sender, EventArgs e)
        {
            Close();

            var gridController = CobraMain.Container.ResolveType<IGridController>();
            var bridge = CobraMain.Container.ResolveType<IGridControllerBridge>();
            // Its DataSourceInfo identifies the query that each add and remove call below changes.
            var gridControl = gridController.GetGridControl(X => X.TableLogicalName == "ADDRESSES");
                                

            // Remove mode calls RemoveFromQuery once for each listed ID.
            if (radioQuery.SelectedIndex == radioQuery.Properties.Items.IndexOf(this.del))
            {
                foreach (var item in this.queryID)
                {
                    bridge.RemoveFromQuery(gridControl.DataSourceInfo, item);
                }
            }
            else if (radioQuery.SelectedIndex == radioQuery.Properties.Items.IndexOf(this.newQ) ||
                     radioQuery.SelectedIndex == radioQuery.Properties.Items.IndexOf(this.add))
            {
                // Replace and add modes both add every listed ID first.
                foreach (var item in this.queryID)
                {
                    bridge.AddToQuery(gridControl.DataSourceInfo, item);
                }

                // Replace mode then removes each queried ID that is not in the list. For example,
                // a query of {1,2,3} with the list {3,4} becomes {1,2,3,4} after the adds, and 1
                // and 2 are then removed.
                if (radioQuery.SelectedIndex == radioQuery.Properties.Items.IndexOf(this.newQ))
                {
                    var queryInfo = CobraMain.Container.ResolveType<IQueryInfo>();
                    // Reads the IDs currently held in the query table named by IQueryInfo; the
                    // brackets quote the name as a SQL identifier.
                    SqlDataReader reader =
                        Uow.ExecuteReader($"SELECT QUERIED_ID FROM [{queryInfo.QueryTableName}]");
                    while (reader.Read())
                    {
                        if (!queryID.Contains(reader.GetInt32(0)))
                            bridge.RemoveFromQuery(gridControl.DataSourceInfo, reader.GetInt32(0));
                    }
                    reader.Close();
                }
            }
            else if (radioQuery.SelectedIndex == radioQuery.Properties.Items.IndexOf(searchIn))
            {
                // Search-in mode only removes: queried IDs not in the list are dropped, and listed
                // IDs are never added. For example, {1,2,3} with the list {3,4} leaves 3.
                var queryInfo = CobraMain.Container.ResolveType<IQueryInfo>();
                SqlDataReader reader =
                    Uow.ExecuteReader($"SELECT QUERIED_ID FROM [{queryInfo.QueryTableName}]");
                while (reader.Read())
                {
                    if (!queryID.Contains(reader.GetInt32(0)))
                        bridge.RemoveFromQuery(gridControl.DataSourceInfo, reader.GetInt32(0));
                }
                reader.Close();
            }
            // Both messages go to the CRM module after every mode, including remove, with the 0
            // message first.
            ModuleManager.SendModuleMessage(APModules.ModTypeString(ModTYPE.CRM), "$SYS_MODMSG_QUERYONOFF", 0); 

            ModuleManager.SendModuleMessage(APModules.ModTypeString(ModTYPE.CRM), "$SYS_MODMSG_QUERYONOFF", 11); 

        }

        /// <summary>
        /// Cancel only closes the form; the query is left unchanged.
        /// </summary>
        private void DlgClose(object sender, EventArgs e)
        {
            Close();
        }

        private void Query_Load(object sender, EventArgs e)
        {
            // TopMost keeps the dialog above other windows while it is open.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            TopMost = true;

            Uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

            newQ.Description = "Bestehende Recherche vorher aufheben";
            add.Description = "Zu bestehender Recherche hinzufügen";
            searchIn.Description = "Recherche in bestehender Recherche";
            del.Description = "Aus bestehender Recherche entfernen";
            radioQuery.Properties.Items.Add(this.newQ);
            radioQuery.Properties.Items.Add(this.add);
            radioQuery.Properties.Items.Add(this.searchIn);
            radioQuery.Properties.Items.Add(this.del);
            // Replace mode is the default selection.
            radioQuery.SelectedIndex = radioQuery.Properties.Items.IndexOf(this.newQ);
        }
    }
}
