// Tests of the host stand-in (stubs/Cobra/Host): add-in composition, ribbon buttons, links, the grid's query and documents.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cobra.APUtil.APModules;
using Cobra.Common;
using Cobra.Common.Commands.Classes;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.DocumentManagement.Interfaces;
using Cobra.Common.GridControls.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Host;
using SelreNex;
using Tests.SqlServer;
using Xunit;
using FieldInfo = Cobra.Common.Database.Schema.FieldInfo;

namespace Tests.Host
{
    /// <summary>
    /// A fresh SQL Server stand-in and the host's services on it; SystemPath is the one the build lays out,
    /// documents and logs go to a temporary folder.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        public HostFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
            Sql = new SqlServerFixture();
            string systemPath = typeof(HostFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "SystemPath").Value;
            Host = new HostServices(new HostSettings
            {
                SystemPath = systemPath,
                Server = "127.0.0.1," + Sql.Port,
                AddressDatabase = SqlServerFixture.AddressDb,
                SystemDatabase = SqlServerFixture.SystemDb,
                LogFolder = Path.Combine(Folder, "log"),
                DocumentsFolder = Path.Combine(Folder, "Dokumente")
            });
        }

        public string Folder { get; }
        public SqlServerFixture Sql { get; }
        public HostServices Host { get; }

        public void Dispose()
        {
            Host.Dispose();
            Sql.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("Host")]
    public sealed class HostCollection : ICollectionFixture<HostFixture>
    {
    }

    [Collection("Host")]
    public class HostTests
    {
        private readonly HostFixture fixture;

        public HostTests(HostFixture fixture)
        {
            this.fixture = fixture;
        }

        private sealed class ProbeCommand : CobraCommandBase
        {
            public int Runs;
            public int StateChanges;

            public override void Execute() => Runs++;

            public override void StateChanged(CommandStates states, TaskScheduler context) => StateChanges++;
        }

        private sealed class ProbeModule : IExternalModule
        {
            public ProbeModule(IExternalCommand command)
            {
                var group = new RibbonGroup("Gruppe");
                group.Commands.Add(command);
                var tab = new RibbonTab("Probe");
                tab.Groups.Add(group);
                Tabs = new List<RibbonTab> { tab };
            }

            public string Name => "Probe";
            public List<RibbonTab> Tabs { get; }
        }

        private HostWindow Open(params IExternalModule[] modules)
        {
            var window = new HostWindow(fixture.Host, modules);
            window.Show();
            Application.DoEvents();
            return window;
        }

        private static int[] GridIds(HostWindow window) =>
            window.Grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(r.Cells["ID"].Value)).ToArray();

        [Fact]
        public void ComposesTheAddInExportsFromTheSystemPath()
        {
            List<IExternalModule> modules = ModuleLoader.Load(fixture.Host.Settings.SystemPath);

            IExternalModule snapAddy = Assert.Single(modules, m => m.GetType().FullName == "SnapAddy_Client.SnapAddy_ClientRibbon");
            Assert.Contains(snapAddy.Tabs, t => t.Name == "snapAddy");
            // SelreNex's "CL Admin" exports are checked when the laid-out SelreNex.dll has them.
            Assembly selreNex = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "SelreNex");
            List<Type> exported = selreNex.GetTypes()
                .Where(t => t.GetCustomAttributes<ExportAttribute>().Any(e => e.ContractType == typeof(IExternalModule))).ToList();
            foreach (Type type in exported)
                Assert.Contains(modules, m => m.GetType().FullName == type.FullName);
            if (exported.Any())
                Assert.Contains(modules, m => m.Tabs != null && m.Tabs.Any(t => t.Name == "CL Admin"));

            using (HostWindow window = Open(modules.ToArray()))
            {
                List<string> pages = window.Ribbon.TabPages.Cast<TabPage>().Select(p => p.Text).ToList();
                Assert.Contains("snapAddy", pages);
                Assert.Equal(exported.Any(), pages.Contains("CL Admin"));
            }
        }

        [Fact]
        public void CommandStateReachesItsButtonAndAClickRunsIt()
        {
            var command = new ProbeCommand { Caption = "Prüfen", Tooltip = "Tipp" };
            using (HostWindow window = Open(new ProbeModule(command)))
            {
                Button button = window.ButtonFor(command);
                Assert.Equal("Prüfen", button.Text);
                Assert.True(command.StateChanges >= 1);

                command.Enabled = false;
                Assert.False(button.Enabled);
                command.Caption = "Neu prüfen";
                Assert.Equal("Neu prüfen", button.Text);

                command.Enabled = true;
                int states = command.StateChanges;
                button.PerformClick();
                Assert.Equal(1, command.Runs);
                Assert.True(command.StateChanges > states);
            }
        }

        [Fact]
        public void ProceedCobraUrlSelectsTheAddressAndRecordsTheLink()
        {
            using (HostWindow window = Open())
            {
                CobraMain.Container.ResolveType<ICobraProtocolParser>().ProceedCobraURL("cobra://goto/ADDRESSES/id=3");

                Assert.Equal(3, window.SelectedId);
                ICurrentViewData view = CobraMain.Container.ResolveType<ICurrentViewData>();
                view.Bind(TableInfo.Addresses);
                Assert.Equal(3, view.CurrentId);
                Assert.Equal("Jansen", view.GetValue("LASTNAME0"));
                Assert.Contains("cobra://goto/ADDRESSES/id=3", File.ReadAllText(fixture.Host.Settings.UrlFile));

                // An address added since the grid was read (as by a download) is found after reading again.
                int added;
                using (var connection = fixture.Sql.Open())
                using (var command = new System.Data.SqlClient.SqlCommand("INSERT INTO ADDRESSES (LASTNAME0) VALUES ('Neumann'); SELECT CAST(SCOPE_IDENTITY() AS int)", connection))
                    added = (int)command.ExecuteScalar();
                CobraMain.Container.ResolveType<ICobraProtocolParser>().ProceedCobraURL("cobra://goto/ADDRESSES/ID=" + added);
                Assert.Equal(added, window.SelectedId);
                Assert.Equal("Neumann", view.GetValue("LASTNAME0"));
            }
        }

        [Fact]
        public void QueryOnShowsOnlyTheQueriedAddresses()
        {
            using (HostWindow window = Open())
            {
                int[] all = GridIds(window);
                IGridControl grid = CobraMain.Container.ResolveType<IGridController>().GetGridControl(g => g.TableLogicalName == "ADDRESSES");
                IGridControllerBridge bridge = CobraMain.Container.ResolveType<IGridControllerBridge>();
                bridge.AddToQuery(grid.DataSourceInfo, 2);
                bridge.AddToQuery(grid.DataSourceInfo, 4);

                // As the add-in's query dialog does: 0, then 11.
                ModuleManager.SendModuleMessage("CRM", HostServices.QueryOnOffMessage, 0);
                ModuleManager.SendModuleMessage("CRM", HostServices.QueryOnOffMessage, 11);
                Assert.Equal(new[] { 2, 4 }, GridIds(window));

                bridge.RemoveFromQuery(grid.DataSourceInfo, 2);
                bridge.RemoveFromQuery(grid.DataSourceInfo, 4);
                ModuleManager.SendModuleMessage("CRM", HostServices.QueryOnOffMessage, 0);
                Assert.Equal(all, GridIds(window));
            }
        }

        [Fact]
        public void AddFileWithMoveStoresTheFileWhereTheAddInFindsIt()
        {
            string source = Path.Combine(fixture.Folder, "Besuchsbericht.pdf");
            File.WriteAllText(source, "%PDF-1.4");
            FieldInfo field = CobraMain.Container.ResolveType<IDatabaseSchema>().GetFieldByName("CONTACTS", "DOCUMENTREF0");

            string reference = CobraMain.Container.ResolveType<IDmsController>().AddFile("", source, field, ExternalDocumentOption.Move, 1, "");

            Assert.False(File.Exists(source));
            Assert.True(File.Exists(Path.Combine(fixture.Host.Settings.DocumentsFolder, "CONTACTS", "1", "Besuchsbericht.pdf")));
            // The add-in's reader resolves the reference through AP_DOC_FBDMS and the DMS root.
            var reader = new CL_DMSFile_cobra(new CL_DMSSettings().GetCobraRootPath());
            Assert.True(reader.DoesFileExist(reference));
            Assert.Equal("%PDF-1.4", File.ReadAllText(reader.GetPath(reference)));
        }
    }
}
