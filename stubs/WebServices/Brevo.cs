// Stand-in for the Brevo e-mail marketing API: the account route that checks an api-key and reports the rate limit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace WebServicesStandIn
{
    /// <summary>
    /// Serves GET account below /brevo/v3/ for the key in the api-key header. Each account in the data file
    /// has its own limit of requests per time window; every answer carries the x-sib-ratelimit-limit,
    /// -remaining and -reset headers (reset in seconds), and a request past the limit gets 429.
    /// </summary>
    internal sealed class BrevoService : IService
    {
        private readonly List<JObject> accounts;

        // Per api-key: when its current window started and how many requests it has used.
        private readonly Dictionary<string, DateTime> windowStart = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, int> used = new Dictionary<string, int>();

        public BrevoService(string dataFile)
        {
            accounts = Program.ReadJson(File.OpenText(dataFile))["accounts"].Children<JObject>().ToList();
        }

        public string Prefix => "/brevo/v3/";

        public void Handle(HttpListenerContext context, string path)
        {
            HttpListenerResponse response = context.Response;
            string key = context.Request.Headers["api-key"];
            JObject account = key == null ? null : accounts.FirstOrDefault(a => (string)a["apiKey"] == key);
            if (account == null)
            {
                WriteError(response, 401, "unauthorized", key == null ? "Key not found in the request" : "Key not found");
                return;
            }

            JObject limit = (JObject)account["rateLimit"];
            int max = (int)limit["limit"];
            int seconds = (int)limit["windowSeconds"];
            DateTime now = DateTime.UtcNow;
            if (!windowStart.TryGetValue(key, out DateTime start) || now >= start.AddSeconds(seconds))
            {
                start = now;
                windowStart[key] = start;
                used[key] = 0;
            }
            int reset = (int)Math.Ceiling((start.AddSeconds(seconds) - now).TotalSeconds);
            bool throttled = used[key] >= max;
            if (!throttled)
            {
                used[key]++;
            }
            response.Headers["x-sib-ratelimit-limit"] = max.ToString();
            response.Headers["x-sib-ratelimit-remaining"] = (max - used[key]).ToString();
            response.Headers["x-sib-ratelimit-reset"] = reset.ToString();
            if (throttled)
            {
                WriteError(response, 429, "too_many_requests", "The rate limit of " + max + " requests has been reached.");
                return;
            }

            if (context.Request.HttpMethod == "GET" && path.TrimEnd('/') == "account")
            {
                JObject body = (JObject)account.DeepClone();
                body.Remove("apiKey");
                body.Remove("rateLimit");
                Program.WriteJson(response, 200, body);
            }
            else
            {
                WriteError(response, 404, "document_not_found", "Unknown route " + context.Request.HttpMethod + " " + path + ".");
            }
        }

        // Brevo's error body: {"code","message"}.
        private static void WriteError(HttpListenerResponse response, int status, string code, string message)
        {
            Program.WriteJson(response, status, new JObject { ["code"] = code, ["message"] = message });
        }
    }
}
