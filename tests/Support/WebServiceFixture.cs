// Starts the web-service stand-in (the built WebServicesStandIn.exe under mono) on a free port.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests.Support
{
    /// <summary>
    /// One stand-in process with the snapAddy data file beside the exe (tokens demo-api-key-1 and
    /// demo-api-key-2); SnapAddyBaseUrl is what the add-in's base-URL setting holds. The Brevo data file
    /// has the api-keys xkeysib-demo-1 (100 requests an hour) and xkeysib-demo-2 (3 an hour).
    /// </summary>
    public sealed class WebServiceFixture : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        public int Port { get; }

        public string SnapAddyBaseUrl => "http://127.0.0.1:" + Port + "/visitreport/v1/";

        public string RamBaseUrl => "http://127.0.0.1:" + Port + "/ram/master-data/v1/";

        public string RamAuthUrl => "http://127.0.0.1:" + Port + "/ram/auth/";

        public string RapidmailBaseUrl => "http://127.0.0.1:" + Port + "/rapidmail";

        /// <summary>The Inxmail base URL with the customer placeholder that GetRequest replaces (data in inxmail-data.json).</summary>
        public string InxmailBaseUrl => "http://127.0.0.1:" + Port + "/inxmail/@customer/rest/v1/";

        public string BrevoBaseUrl => "http://127.0.0.1:" + Port + "/brevo/v3/";

        public WebServiceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Referenced by the test project, so the exe and its data file are in the test's output folder.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServicesStandIn.exe");
            var start = new ProcessStartInfo("mono", $"\"{exe}\" {Port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            process = Process.Start(start);
            process.ErrorDataReceived += (s, e) =>
            {
                lock (output) output.AppendLine(e.Data);
            };
            process.BeginErrorReadLine();
            // The first line says it listens; afterwards each line is one request ("GET /path -> 200").
            var listening = new TaskCompletionSource<string>();
            Task.Run(() =>
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    listening.TrySetResult(line);
                    lock (output) output.AppendLine(line);
                }
                listening.TrySetResult(null);
            });
            if (!listening.Task.Wait(TimeSpan.FromSeconds(30)) || listening.Task.Result == null || !listening.Task.Result.StartsWith("listening"))
            {
                Dispose();
                throw new InvalidOperationException("The web stand-in did not start: " + Output);
            }
        }

        /// <summary>The requests served and anything the stand-in wrote to stderr.</summary>
        public string Output
        {
            get
            {
                lock (output) return output.ToString();
            }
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
        }
    }
}
