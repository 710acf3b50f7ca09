// Stand-in for SQL Server: entry point; reads the arguments and starts the TDS endpoint.
using System;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// mono SqlServerStandIn.exe --port 14330 --data ./data --address-db COBRA --system-db COBRA_SYSTEM [--seed seed.sql]
    /// Every argument is optional; the values shown are the defaults (the seed file is looked up
    /// next to the program). Prints "Listening on 127.0.0.1:port" once connections are accepted.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330;
            string data = "data";
            string addressDb = "COBRA";
            string systemDb = "COBRA_SYSTEM";
            string seed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.sql");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--address-db": addressDb = args[i + 1]; break;
                    case "--system-db": systemDb = args[i + 1]; break;
                    case "--seed": seed = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Unknown argument " + args[i]);
                        return 2;
                }
            }

            if (!File.Exists(seed))
            {
                Console.Error.WriteLine("Seed script not found: " + seed);
                return 2;
            }
            var registry = new DatabaseRegistry(Path.GetFullPath(data), addressDb, systemDb, File.ReadAllText(seed));
            registry.Ensure(addressDb);
            registry.Ensure(systemDb);
            var server = new TdsServer(port, registry);
            server.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + server.Port);
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
