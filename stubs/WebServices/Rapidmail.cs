// Stand-in for the Rapidmail newsletter API (v1): recipient lists, recipients, CSV imports with their jobs, mailings with statistics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace WebServicesStandIn
{
    /// <summary>
    /// Serves below /rapidmail/v1/: recipientlists (GET, POST, DELETE /{id}); recipients (GET by
    /// recipientlist_id, GET/PATCH/DELETE /{id}, POST, POST import); jobs/{id}; mailings (GET, /{id},
    /// /{id}/stats, /{id}/stats/activity). Basic auth against the accounts of the data file; each account
    /// holds its own lists, recipients, mailings (with their activity) and jobs, changed in memory.
    /// Collections come in pages of two: {"_embedded":{key:[...]},"page","page_count","page_size","total_items"}.
    /// </summary>
    internal sealed class RapidmailService : IService
    {
        private const int PageSize = 2;

        // Set by the service alone; a POST or PATCH that sends them is not applied.
        private static readonly string[] ReadOnly = { "id", "recipientlist_id", "created", "updated", "activated", "created_ip", "created_host", "_links" };

        private readonly List<JObject> accounts;

        // Highest id handed out per account and collection, so a deleted item's id is not given again.
        private readonly Dictionary<string, long> lastIds = new Dictionary<string, long>();

        public RapidmailService(string dataFile)
        {
            // Dates ("yyyy-MM-dd HH:mm:ss") are served as the file writes them.
            accounts = Program.ReadJson(File.OpenText(dataFile))["accounts"].Children<JObject>().ToList();
        }

        public string Prefix => "/rapidmail/";

        public void Handle(HttpListenerContext context, string path)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            JObject account = Authenticate(request.Headers["Authorization"]);
            if (account == null)
            {
                response.AddHeader("WWW-Authenticate", "Basic realm=\"Rapidmail\"");
                Program.WriteError(response, 401, "Unauthorized", "Invalid username or password.");
                return;
            }

            string[] parts = path.Trim('/').Split('/');
            string method = request.HttpMethod;
            string route = parts.Length > 1 && parts[0] == "v1" ? parts[1] : null;
            string id = parts.Length > 2 ? parts[2] : null;
            var query = request.QueryString;
            if (route == "recipientlists" && parts.Length == 2 && method == "GET")
            {
                WritePage(response, "recipientlists", Items(account, "recipientlists").Children<JObject>(), query["page"]);
            }
            else if (route == "recipientlists" && parts.Length == 2 && method == "POST")
            {
                CreateList(account, Program.ReadJsonObject(request), response);
            }
            else if (route == "recipientlists" && parts.Length == 3 && method == "DELETE")
            {
                DeleteList(account, id, response);
            }
            else if (route == "recipients" && parts.Length == 2 && method == "GET")
            {
                ListRecipients(account, query["recipientlist_id"], query["page"], response);
            }
            else if (route == "recipients" && parts.Length == 2 && method == "POST")
            {
                CreateRecipient(account, Program.ReadJsonObject(request), response);
            }
            else if (route == "recipients" && id == "import" && parts.Length == 3 && method == "POST")
            {
                Import(account, Program.ReadJsonObject(request), request.Url, response);
            }
            else if (route == "recipients" && parts.Length == 3 && (method == "GET" || method == "PATCH" || method == "DELETE"))
            {
                JObject recipient = Find(account, "recipients", id);
                if (recipient == null)
                {
                    Program.WriteError(response, 404, "Not Found", "Recipient " + id + " not found.");
                }
                else if (method == "GET")
                {
                    Program.WriteJson(response, 200, recipient);
                }
                else if (method == "PATCH")
                {
                    UpdateRecipient(account, recipient, Program.ReadJsonObject(request), response);
                }
                else
                {
                    recipient.Remove();
                    response.StatusCode = 204;
                }
            }
            else if (route == "jobs" && parts.Length == 3 && method == "GET")
            {
                WriteFound(response, Find(account, "jobs", id), "Job " + id);
            }
            else if (route == "mailings" && parts.Length == 2 && method == "GET")
            {
                WritePage(response, "mailings", Items(account, "mailings").Children<JObject>().Select(Mailing), query["page"]);
            }
            else if (route == "mailings" && parts.Length >= 3 && method == "GET")
            {
                Mailings(account, parts, query["page"], response);
            }
            else
            {
                Program.WriteError(response, 404, "Not Found", "Unknown route " + method + " " + path + ".");
            }
        }

        private JObject Authenticate(string header)
        {
            string pair = Program.BasicCredentials(header);
            return pair == null ? null : accounts.FirstOrDefault(a => (string)a["user"] + ":" + (string)a["password"] == pair);
        }

        private void CreateList(JObject account, JObject body, HttpListenerResponse response)
        {
            if (string.IsNullOrEmpty((string)body?["name"]))
            {
                Program.WriteError(response, 422, "Unprocessable Entity", "name is required.");
                return;
            }
            JObject list = new JObject
            {
                ["id"] = NextId(account, "recipientlists"),
                ["name"] = body["name"],
                ["description"] = body["description"] ?? "",
                ["unsubscribe_blacklist"] = body["unsubscribe_blacklist"] ?? "no",
                ["recipient_subscribe_email"] = body["recipient_subscribe_email"] ?? "no",
                ["default"] = body["default"] ?? "no",
                ["created"] = Now(),
                ["updated"] = Now(),
            };
            Items(account, "recipientlists").Add(list);
            Program.WriteJson(response, 201, list);
        }

        // A list goes together with its recipients.
        private void DeleteList(JObject account, string id, HttpListenerResponse response)
        {
            JObject list = Find(account, "recipientlists", id);
            if (list == null)
            {
                Program.WriteError(response, 404, "Not Found", "Recipientlist " + id + " not found.");
                return;
            }
            foreach (JObject recipient in InList(account, id).ToList())
            {
                recipient.Remove();
            }
            list.Remove();
            response.StatusCode = 204;
        }

        private void ListRecipients(JObject account, string listId, string page, HttpListenerResponse response)
        {
            if (Find(account, "recipientlists", listId) == null)
            {
                Program.WriteError(response, 422, "Unprocessable Entity", "recipientlist_id must name an existing recipient list.");
                return;
            }
            WritePage(response, "recipients", InList(account, listId), page);
        }

        private void CreateRecipient(JObject account, JObject body, HttpListenerResponse response)
        {
            string listId = (string)body?["recipientlist_id"];
            string email = (string)body?["email"];
            if (string.IsNullOrEmpty(email) || Find(account, "recipientlists", listId) == null)
            {
                Program.WriteError(response, 422, "Unprocessable Entity", "email and an existing recipientlist_id are required.");
                return;
            }
            if (InList(account, listId).Any(r => SameEmail(r, email)))
            {
                Program.WriteError(response, 409, "Conflict", "Recipient " + email + " already exists in recipient list " + listId + ".");
                return;
            }
            Program.WriteJson(response, 201, AddRecipient(account, listId, body));
        }

        private JObject AddRecipient(JObject account, string listId, JObject fields)
        {
            JObject recipient = new JObject
            {
                ["id"] = NextId(account, "recipients"),
                ["recipientlist_id"] = int.Parse(listId, CultureInfo.InvariantCulture),
                ["status"] = "active",
                ["created"] = Now(),
                ["updated"] = Now(),
                ["activated"] = Now(),
                ["created_ip"] = "127.0.0.1",
                ["created_host"] = "localhost",
            };
            Apply(recipient, fields);
            Items(account, "recipients").Add(recipient);
            return recipient;
        }

        // Only the fields sent with a value change; the client sends every field, the unset ones as null.
        private void UpdateRecipient(JObject account, JObject recipient, JObject body, HttpListenerResponse response)
        {
            if (body == null)
            {
                Program.WriteError(response, 400, "Bad Request", "A JSON object is required.");
                return;
            }
            Apply(recipient, body);
            recipient["updated"] = Now();
            Program.WriteJson(response, 200, recipient);
        }

        private static void Apply(JObject recipient, JObject fields)
        {
            foreach (JProperty field in fields.Properties())
            {
                if (field.Value.Type != JTokenType.Null && !ReadOnly.Contains(field.Name))
                {
                    recipient[field.Name] = field.Value;
                }
            }
        }

        // {recipientlist_id, file:{content: base64 CSV with a header line, type}}: the import runs at once,
        // adds new addresses and updates known ones, and its job is finished when the answer goes out.
        private void Import(JObject account, JObject body, Uri url, HttpListenerResponse response)
        {
            string listId = (string)body?["recipientlist_id"];
            string content = (string)body?["file"]?["content"];
            string[] lines;
            try
            {
                lines = Encoding.UTF8.GetString(Convert.FromBase64String(content ?? "")).Replace("\r", "").Split('\n');
            }
            catch (FormatException)
            {
                lines = null;
            }
            if (Find(account, "recipientlists", listId) == null || lines == null || lines[0].Length == 0)
            {
                Program.WriteError(response, 422, "Unprocessable Entity", "recipientlist_id and a base64 CSV file with a header line are required.");
                return;
            }

            string created = Now();
            char separator = lines[0].Contains(';') ? ';' : ',';
            string[] header = Cells(lines[0], separator);
            foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
            {
                string[] cells = Cells(line, separator);
                JObject fields = new JObject();
                for (int i = 0; i < header.Length && i < cells.Length; i++)
                {
                    fields[header[i]] = cells[i];
                }
                string email = (string)fields["email"];
                if (string.IsNullOrEmpty(email))
                {
                    continue;
                }
                JObject known = InList(account, listId).FirstOrDefault(r => SameEmail(r, email));
                if (known == null)
                {
                    AddRecipient(account, listId, fields);
                }
                else
                {
                    Apply(known, fields);
                    known["updated"] = Now();
                }
            }

            long jobId = NextId(account, "jobs");
            JObject job = new JObject
            {
                ["id"] = jobId,
                ["created"] = created,
                ["started"] = created,
                ["finished"] = Now(),
                ["status"] = "finished",
                ["_links"] = new JObject
                {
                    ["self"] = new JObject { ["href"] = url.GetLeftPart(UriPartial.Authority) + Prefix + "v1/jobs/" + jobId },
                },
            };
            Items(account, "jobs").Add(job);
            Program.WriteJson(response, 201, job);
        }

        private static string[] Cells(string line, char separator)
        {
            return line.Split(separator).Select(c => c.Trim().Trim('"')).ToArray();
        }

        // mailings/{id}, mailings/{id}/stats, mailings/{id}/stats/activity
        private void Mailings(JObject account, string[] parts, string page, HttpListenerResponse response)
        {
            JObject mailing = Find(account, "mailings", parts[2]);
            if (mailing == null)
            {
                Program.WriteError(response, 404, "Not Found", "Mailing " + parts[2] + " not found.");
                return;
            }
            IEnumerable<JObject> activity = mailing["activity"]?.Children<JObject>() ?? Enumerable.Empty<JObject>();
            if (parts.Length == 3)
            {
                Program.WriteJson(response, 200, Mailing(mailing));
            }
            else if (parts.Length == 4 && parts[3] == "stats")
            {
                Program.WriteJson(response, 200, Statistics(activity.ToList()));
            }
            else if (parts.Length == 5 && parts[3] == "stats" && parts[4] == "activity")
            {
                WritePage(response, "mailingrecipients", activity, page);
            }
            else
            {
                Program.WriteError(response, 404, "Not Found", "Unknown route below mailing " + parts[2] + ".");
            }
        }

        // A mailing as served: its fields without the activity it keeps for the statistics.
        private static JObject Mailing(JObject mailing)
        {
            JObject item = (JObject)mailing.DeepClone();
            item.Remove("activity");
            return item;
        }

        // Counted from the mailing's activity: each entry is one recipient, a set date marks the event;
        // opens and clicks count every open or click (an entry's "opens"/"clicks", else 1 when set).
        private static JObject Statistics(List<JObject> activity)
        {
            Func<string, int> count = name => activity.Count(a => !string.IsNullOrEmpty((string)a[name]));
            Func<string, string, int> total = (name, times) => activity.Sum(a => string.IsNullOrEmpty((string)a[name]) ? 0 : (int?)a[times] ?? 1);
            return new JObject
            {
                ["recipients"] = activity.Count,
                ["receives"] = count("mailing_received"),
                ["bounces"] = count("bounced"),
                ["unsubscribes"] = count("unsubscribed"),
                ["abuses"] = count("abused"),
                ["opens"] = total("opened", "opens"),
                ["opens_unique"] = count("opened"),
                ["clicks"] = total("clicked", "clicks"),
                ["clicks_unique"] = count("clicked"),
            };
        }

        private static void WritePage(HttpListenerResponse response, string key, IEnumerable<JObject> items, string pageText)
        {
            List<JObject> all = items.ToList();
            int page = int.TryParse(pageText, out int requested) && requested > 0 ? requested : 1;
            int pageCount = Math.Max(1, (all.Count + PageSize - 1) / PageSize);
            JObject body = new JObject
            {
                ["_embedded"] = new JObject { [key] = new JArray(all.Skip((page - 1) * PageSize).Take(PageSize)) },
                ["page"] = page,
                ["page_count"] = pageCount,
                ["page_size"] = PageSize,
                ["total_items"] = all.Count,
            };
            Program.WriteJson(response, 200, body);
        }

        private static void WriteFound(HttpListenerResponse response, JObject item, string what)
        {
            if (item == null)
            {
                Program.WriteError(response, 404, "Not Found", what + " not found.");
                return;
            }
            Program.WriteJson(response, 200, item);
        }

        private static JArray Items(JObject account, string name)
        {
            if (!(account[name] is JArray items))
            {
                items = new JArray();
                account[name] = items;
            }
            return items;
        }

        private static JObject Find(JObject account, string name, string id)
        {
            return id == null ? null : Items(account, name).Children<JObject>().FirstOrDefault(i => (string)i["id"] == id);
        }

        private static IEnumerable<JObject> InList(JObject account, string listId)
        {
            return Items(account, "recipients").Children<JObject>().Where(r => (string)r["recipientlist_id"] == listId);
        }

        private static bool SameEmail(JObject recipient, string email)
        {
            return string.Equals((string)recipient["email"], email, StringComparison.OrdinalIgnoreCase);
        }

        private long NextId(JObject account, string name)
        {
            string key = account["user"] + "/" + name;
            long seeded = Items(account, name).Children<JObject>().Select(i => (long?)i["id"] ?? 0).DefaultIfEmpty(0).Max();
            lastIds[key] = Math.Max(seeded, lastIds.TryGetValue(key, out long last) ? last : 0) + 1;
            return lastIds[key];
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
