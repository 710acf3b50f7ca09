// Test support: a fresh SQL Server stand-in per test class, with the host's CobraMain pointing at it.
using System;
using System.IO;
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserManagement;
using DevExpress.Data.Filtering;
using Tests.SqlServer;
using Xunit;

// CobraMain is global state, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Support
{
    /// <summary>
    /// Starts the SQL Server stand-in on fresh database files and sets CobraMain up as the host does:
    /// the system path (a temporary folder holding the add-in's Renranex\Einstellungen settings), and the
    /// units of work of the address and system databases for the user ADMIN.
    /// </summary>
    public class CobraFixture : IDisposable
    {
        public SqlServerFixture Server { get; } = new SqlServerFixture();

        public string SystemPath { get; }

        public CobraFixture()
        {
            SystemPath = Path.Combine(Server.DataFolder, "SystemPath") + Path.DirectorySeparatorChar;
            string settings = Path.Combine(SystemPath, "RenraNex", "Einstellungen");
            Directory.CreateDirectory(settings);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Einstellungen")))
                File.Copy(file, Path.Combine(settings, Path.GetFileName(file)));
            // The code writes both spellings.
            CreateLink(Path.Combine(SystemPath, "Renranex"), "RenraNex");

            string connection = Server.ConnectionString() + ";Pooling=false";
            User admin = new CobraUnitOfWork(connection, SqlServerFixture.SystemDb, null)
                .FindObject<User>(CriteriaOperator.Parse("[Shortname]=?", "ADMIN"));
            CobraMain.SystemPath = SystemPath;
            CobraMain.UnitOfWorkProvider = new UnitOfWorkProvider
            {
                DefaultUnitOfWork = new CobraUnitOfWork(connection, SqlServerFixture.AddressDb, admin),
                UnitOfWorkSystemDB = new CobraUnitOfWork(connection, SqlServerFixture.SystemDb, admin),
            };
        }

        public CobraUnitOfWork Uow => CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        /// <summary>What the add-in's logger wrote.</summary>
        public string SnapAddyLog
        {
            get
            {
                string log = Path.Combine(SystemPath, "RenraNex", "Logs", "SnapAddy.log");
                return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
            }
        }

        public object Scalar(string sql) => Uow.ExecuteScalar(sql);

        private static void CreateLink(string link, string target)
        {
            using (var ln = System.Diagnostics.Process.Start("ln", "-s \"" + target + "\" \"" + link + "\""))
                ln.WaitForExit();
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
