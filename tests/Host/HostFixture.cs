// The host's services (stubs/Cobra/Host) on a fresh SQL Server stand-in, shared by the tests of the add-ins as the host runs them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Cobra.Host;
using Tests.SqlServer;
using Xunit;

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

    /// <summary>
    /// CL Admin's classes keep the unit of work they first meet in static fields, as in the host, where it never
    /// changes; so every test that reaches them runs in this one collection, on one fixture.
    /// </summary>
    [CollectionDefinition("Host")]
    public sealed class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
