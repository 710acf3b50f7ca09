// The snapAddy add-in as the host starts it: its ribbon, the start-up tables and fields, and "snapAddy öffnen".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Host;
using Tests.Host;
using Xunit;

namespace Tests.SnapAddy
{
    /// <summary>
    /// Puts these tests in the "Host" collection with the shared host fixture, so xUnit runs them
    /// one after another rather than in parallel against the same host and database.
    /// </summary>
    [Collection("Host")]
    public class StartTests
    {
        private readonly HostFixture fixture;

        public StartTests(HostFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>The add-in as SnapAddy_Client loads it from the system path.</summary>
        private Assembly SnapAddyApi =>
            Assembly.LoadFrom(Path.Combine(fixture.Host.Settings.SystemPath, "RenraNex", "SnapAddyApi", "SnapAddy_API.dll"));

        /// <summary>
        /// Runs a scalar SQL query on the host's default unit of work and converts the single
        /// result to int; the Init test uses it to count tables and rows.
        /// </summary>
        private int Count(string sql) => Convert.ToInt32(CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteScalar(sql));

        [Fact]
        public void HostGetsTheSnapAddyTabWithItsFourCommands()
        {
            // Loads every external module found under the system path and requires exactly one
            // named "RenraNex snapAddy API"; Single throws if there are none or several.
            IExternalModule module = ModuleLoader.Load(fixture.Host.Settings.SystemPath)
                .Single(m => m.Name == "RenraNex snapAddy API");

            RibbonTab tab = Assert.Single(module.Tabs);
            Assert.Equal("snapAddy", tab.Name);
            List<IExternalCommand> commands = tab.Groups.SelectMany(g => g.Commands).ToList();
            // Captions are compared in order across all groups, so reordering the commands or the
            // groups would fail this check.
            Assert.Equal(new[] { "Einstellungen", "snapAddy öffnen", "Herunterladen", "Recherche" },
                commands.Select(c => c.Caption));
            Type program = SnapAddyApi.GetType("SnapAddy_API.Program");
            // Assert.Same checks reference identity, so the third and fourth commands must be the
            // very objects stored in Program's static fields downloadReport and CommandQuery.
            Assert.Same(program.GetField("downloadReport").GetValue(null), commands[2]);
            Assert.Same(program.GetField("CommandQuery").GetValue(null), commands[3]);
        }

        [Fact]
        public void InitCreatesTheTablesAndTheFieldsOnce()
        {
            object program = Activator.CreateInstance(SnapAddyApi.GetType("SnapAddy_API.Program"));
            program.GetType().GetMethod("Init").Invoke(program, null);
            // The second call makes the counts below check that repeating Init adds no further
            // tables, fields or group rows.
            program.GetType().GetMethod("Init").Invoke(program, null);

            Assert.Equal(6, Count("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE 'CL_snapaddy_%'"));
            Assert.Equal(30, Count("SELECT COUNT(*) FROM CL_snapaddy_Fields"));
            // The total and distinct counts are both 30, which means no logicalName appears twice
            // among the fields.
            Assert.Equal(30, Count("SELECT COUNT(DISTINCT logicalName) FROM CL_snapaddy_Fields"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM CL_snapaddy_Permissions_Group WHERE Name = 'Anwender'"));
        }

        [Fact]
        public void OpenSnapAddyHandsTheDashboardLinkToTheShell()
        {
            // Mono's shell-execute cannot pass a URL to xdg-open, so the link is an executable file here:
            // run through the shell, it records that it was started.
            string marker = Path.Combine(fixture.Folder, "opened.txt");
            string link = Path.Combine(fixture.Folder, "dashboard.sh");
            File.WriteAllText(link, "#!/bin/sh\necho opened > '" + marker + "'\n");
            Process.Start("chmod", "+x '" + link + "'").WaitForExit();
            FieldInfo dashboardLink = SnapAddyApi.GetType("LannoVio.Entities.ProgramInfo").GetField("dashboardLink");
            object original = dashboardLink.GetValue(null);
            // Points the static dashboardLink at the script; the finally block restores the saved
            // value so later tests see the original link.
            dashboardLink.SetValue(null, link);
            try
            {
                var browser = (IExternalCommand)Activator.CreateInstance(SnapAddyApi.GetType("SnapAddy_API.Commands.CommandBrowser"));
                browser.Execute();
                // Polls up to 50 times at 100 ms, about five seconds in all, since the script runs
                // in a separate process that Execute may not wait for.
                for (int i = 0; i < 50 && !File.Exists(marker); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(marker));
            }
            finally
            {
                dashboardLink.SetValue(null, original);
            }
        }
    }
}
