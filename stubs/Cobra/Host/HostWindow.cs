// Stand-in for the host CRM (cobra): the main window with the add-ins' ribbon and the ADDRESSES grid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;

namespace Cobra.Host
{
    /// <summary>
    /// A tab page per ribbon tab, a group box per group, a button per command (kept in step through
    /// PropertyChanged); below it the ADDRESSES grid, whose selected row is the current record, and a status
    /// bar. StateChanged is called on every command when the window opens, after each command ran and when
    /// the current record changes.
    /// </summary>
    public class HostWindow : Form
    {
        private static readonly string[] ShownColumns = { "ID", "COMPANY0", "FIRSTNAME0", "LASTNAME0", "STREET0", "ZIP0", "CITY0", "COUNTRY0", "PHONE0", "EMAIL0" };

        private readonly HostServices host;
        private readonly Dictionary<IExternalCommand, Button> buttons = new Dictionary<IExternalCommand, Button>();
        private readonly ToolTip toolTip = new ToolTip();
        private readonly ToolStripStatusLabel recordLabel = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel queryLabel = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel messageLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly List<Action> unsubscribe = new List<Action>();
        private Dictionary<string, string> headers;
        private bool syncing;

        public HostWindow(HostServices host, IEnumerable<IExternalModule> modules)
        {
            this.host = host;
            Text = "cobra (Stand-in) - " + host.Settings.AddressDatabase + " - " + host.CurrentUser.Longname;
            Size = new Size(1100, 700);
            StartPosition = FormStartPosition.CenterScreen;

            Ribbon = new TabControl { Dock = DockStyle.Top, Height = 140 };
            foreach (IExternalModule module in modules)
            {
                if (module.Tabs == null)
                {
                    CobraMain.Logger.Debug("Module " + module.Name + " returned no tabs.");
                    continue;
                }
                foreach (RibbonTab tab in module.Tabs)
                    Ribbon.TabPages.Add(CreateTabPage(tab));
            }

            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RowHeadersVisible = false
            };
            Grid.SelectionChanged += GridSelectionChanged;
            Grid.DataBindingComplete += GridBound;

            var status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { recordLabel, new ToolStripSeparator(), queryLabel, new ToolStripSeparator(), messageLabel, new ToolStripStatusLabel("Benutzer: " + host.CurrentUser.Shortname) });

            // Docking goes from the last control added: status bar, ribbon, then the grid fills the rest.
            Controls.Add(Grid);
            Controls.Add(Ribbon);
            Controls.Add(status);

            host.Dispatch = RunOnUiThread;
            host.View.Reloaded += ViewReloaded;
            host.View.CurrentChanged += ViewCurrentChanged;
            host.View.Reload();
        }

        public TabControl Ribbon { get; }

        public DataGridView Grid { get; }

        public IEnumerable<IExternalCommand> Commands => buttons.Keys;

        public Button ButtonFor(IExternalCommand command) => buttons[command];

        /// <summary>
        /// The ID of the grid's selected row.
        /// </summary>
        public int? SelectedId => Grid.CurrentRow == null ? (int?)null : Convert.ToInt32(Grid.CurrentRow.Cells["ID"].Value);

        private TabPage CreateTabPage(RibbonTab tab)
        {
            var page = new TabPage(tab.Name);
            var groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            foreach (RibbonGroup group in tab.Groups)
            {
                var box = new GroupBox { Text = group.Name, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                var row = new FlowLayoutPanel { Location = new Point(4, 18), AutoSize = true, WrapContents = false };
                foreach (IExternalCommand command in group.Commands)
                    row.Controls.Add(CreateButton(command));
                box.Controls.Add(row);
                groups.Controls.Add(box);
            }
            page.Controls.Add(groups);
            return page;
        }

        private Button CreateButton(IExternalCommand command)
        {
            var button = new Button
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                MinimumSize = new Size(80, 70),
                TextImageRelation = TextImageRelation.ImageAboveText
            };
            buttons[command] = button;
            UpdateButton(command, true);
            // SvgIcon is not drawn: the stand-in has no SVG renderer.
            PropertyChangedEventHandler handler = (sender, e) => RunOnUiThreadLater(() => UpdateButton(command, e.PropertyName == "LargeIcon" || e.PropertyName == "SmallIcon"));
            command.PropertyChanged += handler;
            unsubscribe.Add(() => command.PropertyChanged -= handler);
            button.Click += (sender, e) => RunCommand(command);
            return button;
        }

        private void UpdateButton(IExternalCommand command, bool withIcon)
        {
            Button button = buttons[command];
            button.Text = command.Caption;
            button.Enabled = command.Enabled;
            button.Visible = command.Visible;
            toolTip.SetToolTip(button, command.Tooltip);
            if (withIcon)
            {
                Image icon = command.LargeIcon ?? command.SmallIcon;
                button.Image = icon == null ? null : new Bitmap(icon, new Size(32, 32));
            }
        }

        /// <summary>
        /// Runs the command; an exception is logged and shown in the status bar.
        /// </summary>
        public void RunCommand(IExternalCommand command)
        {
            messageLabel.Text = "";
            try
            {
                command.Execute();
            }
            catch (Exception ex)
            {
                CobraMain.Logger.Error("Befehl \"" + command.Caption + "\" fehlgeschlagen", ex);
                messageLabel.Text = "Fehler in \"" + command.Caption + "\": " + ex.Message;
            }
            RefreshCommandStates();
        }

        /// <summary>
        /// StateChanged(None, the window's scheduler) on every command; failures are logged.
        /// </summary>
        public void RefreshCommandStates()
        {
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            foreach (IExternalCommand command in buttons.Keys.ToList())
            {
                try
                {
                    command.StateChanged(CommandStates.None, scheduler);
                }
                catch (Exception ex)
                {
                    CobraMain.Logger.Error("StateChanged of \"" + command.Caption + "\" failed", ex);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshCommandStates();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                host.View.Reloaded -= ViewReloaded;
                host.View.CurrentChanged -= ViewCurrentChanged;
                host.Dispatch = null;
                unsubscribe.ForEach(action => action());
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void RunOnUiThread(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
                Invoke(action);
            else
                action();
        }

        private void RunOnUiThreadLater(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        #region grid

        private void ViewReloaded(object sender, EventArgs e)
        {
            BindRows();
        }

        private void ViewCurrentChanged(object sender, EventArgs e)
        {
            ShowCurrent();
            RefreshCommandStates();
        }

        /// <summary>
        /// The grid makes its columns and rows once it is bound (DataBindingComplete): then the columns are
        /// set up and the current record selected.
        /// </summary>
        private void BindRows()
        {
            syncing = true;
            Grid.DataSource = host.View.Rows;
            syncing = false;
            GridBound(Grid, null);
        }

        private void GridBound(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            headers = headers ?? ReadHeaders();
            foreach (DataGridViewColumn column in Grid.Columns)
            {
                column.Visible = ShownColumns.Contains(column.Name, StringComparer.OrdinalIgnoreCase);
                if (headers.TryGetValue(column.Name, out string header))
                    column.HeaderText = header;
            }
            Grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            ShowCurrent();
        }

        /// <summary>
        /// Column headers from AP_FIELDINFOS (USERLEVEL_NAME of the ADDRESSES fields).
        /// </summary>
        private static Dictionary<string, string> ReadHeaders()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var reader = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteReader(
                "SELECT f.[LOGICAL_NAME], f.[USERLEVEL_NAME] FROM [AP_FIELDINFOS] f, [AP_TABLES] t WHERE t.[ID] = f.[TABLE_ID] AND t.[LOGICAL_NAME] = 'ADDRESSES'"))
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(1))
                        result[reader.GetString(0)] = reader.GetString(1);
                }
            }
            return result;
        }

        private void ShowCurrent()
        {
            syncing = true;
            Grid.ClearSelection();
            foreach (DataGridViewRow row in Grid.Rows)
            {
                if (Convert.ToInt32(row.Cells["ID"].Value) == host.View.CurrentId)
                {
                    Grid.CurrentCell = row.Cells["ID"];
                    row.Selected = true;
                    break;
                }
            }
            syncing = false;
            recordLabel.Text = "Adressen: " + host.View.Rows.Rows.Count + (host.View.CurrentId == null ? "" : ", Datensatz ID " + host.View.CurrentId);
            queryLabel.Text = host.View.QueryOn ? "Recherche: an (" + host.View.QueriedIds().Count() + " IDs)" : "Recherche: aus";
        }

        private void GridSelectionChanged(object sender, EventArgs e)
        {
            if (!syncing && SelectedId != null)
                host.View.SetCurrent(SelectedId);
        }

        #endregion
    }
}
