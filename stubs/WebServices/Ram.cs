// Stand-in for the RAM rental-management web service: OAuth2 client-credentials token and the master-data collections.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServicesStandIn
{
    /// <summary>
    /// Below /ram/: POST auth/oauth2/token (form grant_type=client_credentials, client_id, client_secret) issues a
    /// bearer token; master-data/v1/{area}/{collection} serves the seeded collections to that token: GET ?page=n
    /// (from 1, two items a page, {"content":[]} past the end), GET/PATCH/DELETE /{id}, GET /external-id/{x},
    /// POST (201, new id). A client's contact persons sit below client-management/clients/{id}/contact-persons.
    /// Writes stay in memory.
    /// </summary>
    internal sealed class RamService : IService
    {
        private const int PageSize = 2;
        private const int TokenSeconds = 3600;
        private const string MasterData = "master-data/v1/";
        private const string ContactPersons = "contact-persons";

        private readonly Dictionary<string, string> secrets;
        private readonly Dictionary<string, JArray> collections;
        private readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();

        public RamService(string dataFile)
        {
            JToken data = Program.ReadJson(File.OpenText(dataFile));
            secrets = data["apiClients"].ToDictionary(c => (string)c["clientId"], c => (string)c["clientSecret"]);
            collections = ((JObject)data["collections"]).Properties().ToDictionary(p => p.Name, p => (JArray)p.Value);
        }

        public string Prefix => "/ram/";

        public void Handle(HttpListenerContext context, string path)
        {
            HttpListenerResponse response = context.Response;
            if (path == "auth/oauth2/token" && context.Request.HttpMethod == "POST")
            {
                IssueToken(context.Request, response);
                return;
            }
            if (!path.StartsWith(MasterData, StringComparison.Ordinal))
            {
                Program.WriteError(response, 404, "Not Found", "Unknown route " + path + ".");
                return;
            }
            string authorization = context.Request.Headers["Authorization"] ?? "";
            string token = authorization.StartsWith("Bearer ", StringComparison.Ordinal) ? authorization.Substring(7) : null;
            if (token == null || !tokens.TryGetValue(token, out DateTime expires) || expires < DateTime.UtcNow)
            {
                Program.WriteError(response, 401, "Unauthorized", "Missing, unknown or expired bearer token.");
                return;
            }

            string[] parts = path.Substring(MasterData.Length).TrimEnd('/').Split('/');
            string name = parts.Length >= 2 ? parts[0] + "/" + parts[1] : path;
            if (!collections.TryGetValue(name, out JArray items))
            {
                Program.WriteError(response, 404, "Not Found", "Unknown collection " + name + ".");
                return;
            }
            string[] rest = parts.Skip(2).ToArray();
            JObject owner = null;
            if (name == "client-management/clients" && rest.Length >= 2 && rest[1] == ContactPersons)
            {
                owner = Find(items, "id", rest[0]);
                if (owner == null)
                {
                    Program.WriteError(response, 404, "Not Found", "Client " + rest[0] + " not found.");
                    return;
                }
                items = owner["contactPersons"] as JArray ?? (JArray)(owner["contactPersons"] = new JArray());
                rest = rest.Skip(2).ToArray();
            }
            Serve(context, items, owner, rest);
        }

        private void IssueToken(HttpListenerRequest request, HttpListenerResponse response)
        {
            Dictionary<string, string> form = ReadForm(request);
            form.TryGetValue("client_id", out string clientId);
            form.TryGetValue("client_secret", out string secret);
            if (clientId == null || !secrets.TryGetValue(clientId, out string expected) || expected != secret)
            {
                Program.WriteJson(response, 401, new JObject { ["error"] = "invalid_client" });
                return;
            }
            if (!form.TryGetValue("grant_type", out string grant) || grant != "client_credentials")
            {
                Program.WriteJson(response, 400, new JObject { ["error"] = "unsupported_grant_type" });
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.UtcNow.AddSeconds(TokenSeconds);
            Program.WriteJson(response, 200, new JObject
            {
                ["access_token"] = token,
                ["expires_in"] = TokenSeconds,
                ["token_type"] = "Bearer",
            });
        }

        private static void Serve(HttpListenerContext context, JArray items, JObject owner, string[] rest)
        {
            HttpListenerResponse response = context.Response;
            string method = context.Request.HttpMethod;
            if (rest.Length == 0 && method == "GET")
            {
                int page = int.TryParse(context.Request.QueryString["page"], out int p) ? p : 1;
                JArray content = new JArray(items.Skip((page - 1) * PageSize).Take(PageSize).Select(i => i.DeepClone()));
                Program.WriteJson(response, 200, new JObject { ["content"] = content });
                return;
            }
            if (rest.Length == 0 && method == "POST")
            {
                JObject item = ReadObject(context.Request);
                if (item == null || !new[] { "name", "title", "productId" }.Any(m => !string.IsNullOrEmpty((string)item[m])))
                {
                    Program.WriteError(response, 400, "Bad Request", "A JSON object with a name, title or product is required.");
                    return;
                }
                item["id"] = Guid.NewGuid().ToString();
                if (owner != null)
                {
                    item["clientId"] = owner["id"];
                }
                item["createdAt"] = item["updatedAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                items.Add(item);
                Program.WriteJson(response, 201, item);
                return;
            }

            JObject found = rest.Length == 1 ? Find(items, "id", rest[0])
                : rest.Length == 2 && rest[0] == "external-id" ? Find(items, "externalId", rest[1]) : null;
            if (found == null)
            {
                Program.WriteError(response, 404, "Not Found", "No item at " + string.Join("/", rest) + ".");
            }
            else if (method == "GET")
            {
                Program.WriteJson(response, 200, found);
            }
            else if (method == "PATCH" && rest.Length == 1)
            {
                JObject changes = ReadObject(context.Request);
                if (changes == null)
                {
                    Program.WriteError(response, 400, "Bad Request", "A JSON object is required.");
                    return;
                }
                // The client sends every member, unset ones as null: only values are applied, and the id stays.
                foreach (JProperty change in changes.Properties().Where(c => c.Value.Type != JTokenType.Null && c.Name != "id"))
                {
                    found[change.Name] = change.Value;
                }
                found["updatedAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                Program.WriteJson(response, 200, found);
            }
            else if (method == "DELETE" && rest.Length == 1)
            {
                found.Remove();
                Program.WriteJson(response, 200, found);
            }
            else
            {
                Program.WriteError(response, 405, "Method Not Allowed", method + " is not supported here.");
            }
        }

        private static JObject Find(JArray items, string member, string value)
        {
            return items.Children<JObject>().FirstOrDefault(i => string.Equals((string)i[member], value, StringComparison.OrdinalIgnoreCase));
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                return reader.ReadToEnd();
            }
        }

        private static JObject ReadObject(HttpListenerRequest request)
        {
            try
            {
                return JToken.Parse(ReadBody(request)) as JObject;
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        // application/x-www-form-urlencoded: name=value pairs joined by &, '+' for a space.
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in ReadBody(request).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameValue = pair.Split(new[] { '=' }, 2);
                form[Decode(nameValue[0])] = nameValue.Length > 1 ? Decode(nameValue[1]) : "";
            }
            return form;
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
