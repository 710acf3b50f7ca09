// Test support: a local HTTP server that gives every request the same failing reply.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.Support
{
    /// <summary>
    /// Answers every request with one status and body (503 "Service Unavailable", an HTML error page) and counts
    /// them. After <see cref="Limit"/> requests it stops listening, so a client that would retry without end
    /// gets a failed connection instead.
    /// </summary>
    public sealed class FailingServer : IDisposable
    {
        public const int Limit = 50;

        private readonly HttpListener listener = new HttpListener();
        private int requests;

        public FailingServer(int status, string contentType, string body)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            new Thread(() =>
            {
                try
                {
                    while (requests < Limit)
                    {
                        HttpListenerContext context = listener.GetContext();
                        Interlocked.Increment(ref requests);
                        context.Request.InputStream.CopyTo(Stream.Null);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = contentType;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                    listener.Stop();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // Closed by Dispose.
                }
            }) { IsBackground = true }.Start();
        }

        public string Url { get; }

        public int Requests => Volatile.Read(ref requests);

        public void Dispose()
        {
            listener.Close();
        }
    }
}
