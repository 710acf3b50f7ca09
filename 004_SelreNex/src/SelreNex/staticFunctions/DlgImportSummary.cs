/*
 * Shows how many addresses an import created and lets the user pick groups of them to send into
 * the address grid's query, then opens a Query dialog with that selection. The constructor fills
 * the counts from one list. QueryGo rebuilds the selection on each click and syncs the grid query
 * to it. SetQuery uses the grid resolved in QueryGo, so it must run after it.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database.Data;
using Cobra.Common.GridControls.Interfaces;


namespace SelreNex.staticFunctions
{
    public partial class DlgImportSummary : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Static, so every open dialog shares them; QueryGo reassigns both on each click.
        /// </summary>
        static IGridController gridController;
        static IGridControl gridControl;
        private readonly int newAddressCount;
        private readonly int allAddresses;
        private List<Address> newQuery;
        private readonly List<Address> newAddresses;
        private readonly List<Address> Addresses;
        private readonly List<Address> foundRegistrations = new List<Address>();

        /// <summary>
        /// show summary dialog
        /// </summary>
        public DlgImportSummary(List<Address> addresses, string programmName)
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedSingle;
            lblService.Text = "Nach dem Herunterladen aus service wurden folgende Besuchsberichte\r\n" +
                              "automatisch akzeptiert und Adressen erstellt. Eine PDF des Berichts\r\n" +
                              "wurde in der Kontakthistorie hinterlegt.";
            lblService.Text = lblService.Text?.Replace("service", programmName);
            // Overrides the designer's client size so the hidden rows below stay out of view.
            Height = 215;
            allAddresses = addresses.Count();
            Addresses = addresses;
            // All and new counts come from the same list, so both boxes show the same number.
            newAddressCount = addresses.Count();
            newAddresses = addresses;
            txtAll.EditValue = allAddresses;
            txtNew.EditValue = newAddressCount;
            ceFound.Visible = false;
            txtFound.Visible = false;
            lblfound.Visible = false;
            if (allAddresses == 0)
            {
                // With zero imported addresses the checkboxes cannot be ticked, and a query run
                // yields an empty selection.
                ceAll.Enabled = false;
            }
            if (newAddressCount == 0)
            {
                ceNew.Enabled = false;
            }
            ceFound.Enabled = false;
        }

        private void QueryGo(object sender, EventArgs e)
        {
            newQuery = new List<Address>();
            gridController = CobraMain.Container.ResolveType<IGridController>();
            IGridControllerBridge gridBridge = CobraMain.Container.ResolveType<IGridControllerBridge>();
            // Picks the grid whose table logical name is ADDRESSES.
            gridControl = gridController.GetGridControl(X => X.TableLogicalName == "ADDRESSES");
            if (ceAll.Checked)
            {
                foreach (Address address in Addresses)
                {
                    gridBridge.AddToQuery(gridControl.DataSourceInfo, address.ID);
                    newQuery.Add(address);
                }
            }
            else
            {
                // Without "all", the selection is rebuilt from the ticked groups. It is added to
                // the grid query, and every imported address missing from it is removed. Example:
                // imported IDs 1, 2, 3 with nothing ticked gives an empty selection, so all three
                // are removed.
                if (ceFound.Checked)
                {
                    newQuery.AddRange(foundRegistrations);
                }
                if (ceNew.Checked)
                {
                    newQuery.AddRange(newAddresses);
                }
                SetQuery(gridBridge);
                foreach (Address address in Addresses.Where(address => newQuery.All(x => x.ID != address.ID)))
                {
                    gridBridge.RemoveFromQuery(gridControl.DataSourceInfo, address.ID);
                }
            }

            // The using block disposes the Query dialog once it closes.
            using (Query query = new Query(newQuery))
            {
                query.ShowDialog();
            }
        }

        private void SetQuery(IGridControllerBridge gridBridge)
        {
            foreach (Address address in newQuery)
            {
                gridBridge.AddToQuery(gridControl.DataSourceInfo, address.ID);
            }
        }

        private void Close(object sender, EventArgs e)
        {
            // Calls the form's parameterless Close; this handler takes event arguments, so it does
            // not call itself.
            Close();
        }
    }
}
