// Stand-in for the remote web services (snapAddy, Rapidmail, Inxmail, RAM, Brevo): listener and dispatch.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServicesStandIn
{
    /// <summary>
    /// One service behind a path prefix; Handle gets the path below that prefix.
    /// </summary>
    internal interface IService
    {
        string Prefix { get; }

        void Handle(HttpListenerContext context, string path);
    }

    internal static class Program
    {
        // Usage: WebServicesStandIn.exe <port> [snapaddy-data.json]
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: WebServicesStandIn.exe <port> [snapaddy-data.json]");
                return 2;
            }
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string snapAddyData = args.Length > 1 ? args[1] : Path.Combine(baseDir, "snapaddy-data.json");

            IService[] services =
            {
                new SnapAddyService(snapAddyData),
                new RamService(Path.Combine(baseDir, "ram-data.json")),
                new RapidmailService(Path.Combine(baseDir, "rapidmail-data.json")),
                new InxmailService(Path.Combine(baseDir, "inxmail-data.json")),
                new BrevoService(Path.Combine(baseDir, "brevo-data.json")),
            };

            // Serves plain HTTP on the loopback address only, whereas the hosted snapAddy,
            // Rapidmail, Inxmail and Brevo APIs answer over HTTPS on public hosts.
            string url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("listening on " + url);
            Console.Out.Flush();

            // Requests are served one after the other, so the in-memory state needs no locking.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Dispatch(services, context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try
                    {
                        WriteError(context.Response, 500, "Internal Server Error", ex.Message);
                    }
                    catch
                    {
                        // The response may already be sent.
                    }
                }
                finally
                {
                    context.Response.Close();
                }
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + context.Response.StatusCode);
                Console.Out.Flush();
            }
        }

        private static void Dispatch(IService[] services, HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            foreach (IService service in services)
            {
                if (path.StartsWith(service.Prefix, StringComparison.Ordinal))
                {
                    service.Handle(context, path.Substring(service.Prefix.Length));
                    return;
                }
            }
            WriteError(context.Response, 404, "Not Found", "No service at " + path);
        }

        public const string JsonContentType = "application/json; charset=utf-8";

        public static void WriteBytes(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        public static void WriteJson(HttpListenerResponse response, int status, JToken body)
        {
            WriteBytes(response, status, JsonContentType, new UTF8Encoding(false).GetBytes(body.ToString(Newtonsoft.Json.Formatting.None)));
        }

        /// <summary>
        /// JSON as written, comments left out: dates stay the strings they are, so they are served unchanged. Closes the reader.
        /// </summary>
        public static JToken ReadJson(TextReader text)
        {
            using (JsonTextReader reader = new JsonTextReader(text) { DateParseHandling = DateParseHandling.None })
            {
                return JToken.ReadFrom(reader, new JsonLoadSettings { CommentHandling = CommentHandling.Ignore });
            }
        }

        /// <summary>
        /// A request's body when it is a JSON object, else null.
        /// </summary>
        public static JObject ReadJsonObject(HttpListenerRequest request)
        {
            try
            {
                return ReadJson(new StreamReader(request.InputStream, Encoding.UTF8)) as JObject;
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        /// <summary>
        /// The "user:password" of a Basic Authorization header, or null.
        /// </summary>
        public static string BasicCredentials(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Problem-details body {"type","title","status","detail"}, the shape the client reads into APIInformation.
        /// </summary>
        public static void WriteError(HttpListenerResponse response, int status, string title, string detail)
        {
            JObject body = new JObject
            {
                ["type"] = "about:blank",
                ["title"] = title,
                ["status"] = status,
                ["detail"] = detail,
            };
            WriteJson(response, status, body);
        }
    }
}
