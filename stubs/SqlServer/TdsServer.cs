// Stand-in for SQL Server: accepts TCP connections on 127.0.0.1, one thread per connection.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public sealed class TdsServer
    {
        private readonly TcpListener listener;
        private readonly DatabaseRegistry registry;

        public TdsServer(int port, DatabaseRegistry registry)
        {
            this.registry = registry;
            // Bound to the loopback address only, so unlike a SQL Server instance it accepts no
            // connections from other machines.
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "tds-accept" }.Start();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                client.NoDelay = true;
                var connection = new TdsConnection(client, registry);
                new Thread(connection.Run) { IsBackground = true, Name = "tds-connection" }.Start();
            }
        }
    }
}
