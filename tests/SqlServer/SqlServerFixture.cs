// Starts the SQL Server stand-in (the built SqlServerStandIn.exe under mono) on a free port with fresh database files.
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests.SqlServer
{
    /// <summary>
    /// One stand-in process. The address database (with the seeded host
    /// tables ADDRESSES, CONTACTS, AP_* ...) and the system database (ContactTypes, AP_Settings, USERS) are new files
    /// in a temporary folder that is deleted afterwards.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        public const string AddressDb = "COBRA";
        public const string SystemDb = "COBRA_SYSTEM";

        private readonly Process process;
        private readonly StringBuilder errors = new StringBuilder();

        public int Port { get; }
        public string DataFolder { get; }

        public SqlServerFixture()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // CodeBase, not Location: a shadow copy of the assembly has no seed.sql beside it.
            string exe = new Uri(typeof(SqlServerStandIn.Program).Assembly.CodeBase).LocalPath;
            var start = new ProcessStartInfo("mono", $"\"{exe}\" --port {Port} --data \"{DataFolder}\" --address-db {AddressDb} --system-db {SystemDb}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            process = Process.Start(start);
            process.ErrorDataReceived += (s, e) =>
            {
                lock (errors) errors.AppendLine(e.Data);
            };
            process.BeginErrorReadLine();
            var ready = Task.Run(() => process.StandardOutput.ReadLine());
            if (!ready.Wait(TimeSpan.FromSeconds(30)) || ready.Result == null || !ready.Result.StartsWith("Listening"))
            {
                Dispose();
                throw new InvalidOperationException("The SQL Server stand-in did not start: " + Errors);
            }
        }

        /// <summary>What the stand-in wrote to stderr (failed connections).</summary>
        public string Errors
        {
            get
            {
                lock (errors) return errors.ToString();
            }
        }

        public string ConnectionString(string database = AddressDb) =>
            $"Data Source=127.0.0.1,{Port};Initial Catalog={database};User ID=sa;Password=standin;Connect Timeout=15";

        public SqlConnection Open(string database = AddressDb)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
                process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
