// Stand-in for the Inxmail REST API: lists, recipients and attributes, recipient imports, regular mailings with their rendered content, reactions and sendings per customer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServicesStandIn
{
    /// <summary>
    /// Serves {customer}/rest/v1/... below /inxmail/ for the accounts of the data file (customer, user and
    /// password, checked with Basic auth; each account holds its own collections). Collections are HAL pages of
    /// two items, {"_embedded":{"inx:key":[...]},"_links":{"self","next"},"page":{...}}, whose absolute next link
    /// repeats the filters; page counts from 0. A query parameter named like an item field keeps the items whose
    /// field has one of its values (repeated or comma-separated); other parameters are ignored. Writes stay in
    /// memory. Routes: GET of every collection and of its items by id, regular-mailings/{id}/rendered-content,
    /// sendings/{id}/protocol, mailings/{id}/links; POST lists, recipients, attributes, tracking-permissions and
    /// imports/recipients (multipart: form field listId and a CSV part file); PATCH recipients/{id or email}
    /// (merge patch); DELETE lists/{id}, lists/{id}/recipient/{recipientId}, recipients/{id}.
    /// </summary>
    internal sealed class InxmailService : IService
    {
        /// <summary>
        /// Every page holds a fixed two items, far fewer than the real service returns, so even
        /// short collections span several pages and clients must follow the next links to see
        /// everything.
        /// </summary>
        private const int PageSize = 2;

        // Path below rest/v1/ and the key of its items in _embedded.
        private static readonly Dictionary<string, string> CollectionKeys = new Dictionary<string, string>
        {
            ["lists"] = "inx:lists",
            ["attributes"] = "inx:attributes",
            ["recipients"] = "inx:recipients",
            ["regular-mailings"] = "inx:regular-mailings",
            ["events/subscriptions"] = "inx:subscription-events",
            ["events/unsubscriptions"] = "inx:unsubscription-events",
            ["clicks"] = "inx:clicks",
            ["bounces"] = "inx:bounces",
            ["web-beacon-hits"] = "inx:web-beacon-hits",
            ["sendings"] = "inx:sendings",
            ["imports/recipients"] = "inx:recipient-imports",
            ["tracking-permissions"] = "inx:tracking-permissions",
        };

        // Seed fields that feed other routes and are not part of the item itself.
        private static readonly string[] InnerFields = { "body", "links", "protocol" };

        /// <summary>
        /// Every create, change and delete only edits these account objects in memory; unlike the
        /// real service, nothing is stored, and all writes are lost when the process ends.
        /// </summary>
        private readonly List<JObject> accounts;

        public InxmailService(string dataFile)
        {
            accounts = Program.ReadJson(File.OpenText(dataFile))["accounts"].Children<JObject>().ToList();
            foreach (JObject account in accounts)
            {
                foreach (string path in CollectionKeys.Keys.Concat(new[] { "memberships" }))
                {
                    if (account[path] == null)
                    {
                        account[path] = new JArray();
                    }
                }
            }
        }

        public string Prefix => "/inxmail/";

        public void Handle(HttpListenerContext context, string path)
        {
            HttpListenerResponse response = context.Response;
            string[] parts = path.Split('/');
            if (parts.Length < 4 || parts[1] != "rest" || parts[2] != "v1")
            {
                Program.WriteError(response, 404, "Not Found", "Unknown route " + path + ".");
                return;
            }
            JObject account = Authenticate(parts[0], context.Request.Headers["Authorization"]);
            if (account == null)
            {
                Program.WriteError(response, 401, "Unauthorized", "Unknown customer or wrong credentials.");
                return;
            }

            string[] route = parts.Skip(3).Where(p => p.Length > 0).Select(Uri.UnescapeDataString).ToArray();
            string baseUrl = context.Request.Url.GetLeftPart(UriPartial.Authority) + Prefix + parts[0] + "/rest/v1/";
            switch (context.Request.HttpMethod)
            {
                case "GET":
                    Get(account, route, baseUrl, context);
                    break;
                case "POST":
                    Post(account, string.Join("/", route), baseUrl, context);
                    break;
                case "PATCH":
                    Patch(account, route, baseUrl, context);
                    break;
                case "DELETE":
                    Delete(account, route, response);
                    break;
                default:
                    Program.WriteError(response, 405, "Method Not Allowed", context.Request.HttpMethod + " is not supported.");
                    break;
            }
        }

        private JObject Authenticate(string customer, string authorization)
        {
            string credentials = Program.BasicCredentials(authorization);
            return credentials == null ? null : accounts.FirstOrDefault(a => (string)a["customer"] == customer
                && (string)a["user"] + ":" + (string)a["password"] == credentials);
        }

        #region GET

        private void Get(JObject account, string[] route, string baseUrl, HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = string.Join("/", route);
            if (CollectionKeys.ContainsKey(path))
            {
                WritePage(Items(account, path).Select(i => Served(account, path, i, baseUrl)), CollectionKeys[path], context);
                return;
            }
            string collection = CollectionKeys.Keys.FirstOrDefault(c => path.StartsWith(c + "/", StringComparison.Ordinal));
            string[] tail = collection == null ? new string[0] : path.Substring(collection.Length + 1).Split('/');
            JObject item = collection == null ? null : Find(account, collection, tail[0]);

            if (collection != null && tail.Length == 1 && item != null)
            {
                Program.WriteJson(response, 200, Served(account, collection, item, baseUrl));
            }
            else if (collection == "regular-mailings" && tail.Length == 2 && tail[1] == "rendered-content" && item != null)
            {
                Program.WriteJson(response, 200, RenderedContent(item));
            }
            else if (collection == "sendings" && tail.Length == 2 && tail[1] == "protocol" && item != null)
            {
                WritePage(item["protocol"].Children<JObject>(), "inx:protocol-entries", context);
            }
            else if (route.Length == 3 && route[0] == "mailings" && route[2] == "links" && (item = Find(account, "regular-mailings", route[1])) != null)
            {
                WritePage(item["links"].Children<JObject>(), "inx:links", context);
            }
            else
            {
                Program.WriteError(response, 404, "Not Found", "No resource at " + path + ".");
            }
        }

        /// <summary>
        /// One page of the filtered items, with an absolute next link while more follow.
        /// </summary>
        private static void WritePage(IEnumerable<JObject> items, string key, HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            // Filters once each: the client repeats its parameters on the next pages.
            var filters = query.AllKeys.Where(k => k != null && k != "page")
                .ToDictionary(k => k, k => new HashSet<string>(query.GetValues(k).SelectMany(v => v.Split(','))));
            List<JObject> matching = items.Where(i => filters.All(f => i[f.Key] == null || f.Value.Contains(Text(i[f.Key])))).ToList();
            int.TryParse(query.GetValues("page")?.First(), out int page);
            int pages = (matching.Count + PageSize - 1) / PageSize;

            string url = context.Request.Url.GetLeftPart(UriPartial.Path);
            string filterQuery = string.Concat(filters.SelectMany(f => f.Value.Select(v => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(v) + "&")));
            JObject links = new JObject { ["self"] = Link(url + "?" + filterQuery + "page=" + page) };
            if (page + 1 < pages)
            {
                links["next"] = Link(url + "?" + filterQuery + "page=" + (page + 1));
            }
            JObject body = new JObject
            {
                ["_embedded"] = new JObject { [key] = new JArray(matching.Skip(page * PageSize).Take(PageSize)) },
                ["_links"] = links,
                ["page"] = new JObject { ["size"] = PageSize, ["totalElements"] = matching.Count, ["totalPages"] = pages, ["number"] = page },
            };
            Program.WriteJson(context.Response, 200, body);
        }

        /// <summary>
        /// An item as the API shows it: without the seed's inner fields, with its self link, a list with its
        /// recipient count and a mailing with the link to its rendered content.
        /// </summary>
        private static JObject Served(JObject account, string collection, JObject item, string baseUrl)
        {
            JObject served = (JObject)item.DeepClone();
            foreach (string field in InnerFields)
            {
                served.Remove(field);
            }
            string self = baseUrl + collection + "/" + Text(item["id"]);
            JObject links = new JObject { ["self"] = Link(self) };
            if (collection == "lists")
            {
                served["recipientCount"] = Members(account, Text(item["id"])).Count();
            }
            else if (collection == "regular-mailings")
            {
                links["inx:rendered-content"] = Link(self + "/rendered-content");
            }
            served["_links"] = links;
            return served;
        }

        // The mailing's subject and body (paragraphs split by blank lines) as HTML and as plain text.
        private static JObject RenderedContent(JObject mailing)
        {
            string subject = Text(mailing["subject"]);
            string[] paragraphs = Text(mailing["body"]).Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
            string html = "<html><head><title>" + WebUtility.HtmlEncode(subject) + "</title></head><body><h1>" + WebUtility.HtmlEncode(subject) + "</h1>"
                + string.Concat(paragraphs.Select(p => "<p>" + WebUtility.HtmlEncode(p) + "</p>")) + "</body></html>";
            // Unlike the real service, which renders the mailing's own designed content, this is
            // built only from the subject and the paragraphs of the seed's body, in a bare HTML
            // page and as plain text.
            return new JObject
            {
                ["subject"] = subject,
                ["htmlText"] = html,
                ["plainText"] = subject + "\n\n" + string.Join("\n\n", paragraphs),
            };
        }

        #endregion

        #region POST

        private void Post(JObject account, string path, string baseUrl, HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (path == "imports/recipients")
            {
                Import(account, baseUrl, context);
                return;
            }
            if (!new[] { "lists", "recipients", "attributes", "tracking-permissions" }.Contains(path))
            {
                Program.WriteError(response, 404, "Not Found", "Cannot create at " + path + ".");
                return;
            }
            JObject body = Program.ReadJsonObject(context.Request);
            if (body == null)
            {
                Program.WriteError(response, 400, "Bad Request", "The body is not a JSON object.");
                return;
            }

            JObject item;
            string now = Now();
            if (path == "lists")
            {
                string name = Text(body["name"]);
                if (name.Length == 0)
                {
                    Program.WriteError(response, 400, "Bad Request", "A list needs a name.");
                    return;
                }
                if (Items(account, "lists").Any(l => Text(l["name"]) == name))
                {
                    Program.WriteError(response, 409, "Conflict", "A list named " + name + " exists.");
                    return;
                }
                item = new JObject { ["name"] = name };
                foreach (string field in new[] { "senderAddress", "senderName", "replyToAddress", "replyToName", "description" })
                {
                    item[field] = body[field]?.Type == JTokenType.String ? body[field] : null;
                }
                item["type"] = body["type"]?.Type == JTokenType.String ? body["type"] : "STANDARD";
                item["creationDate"] = now;
                item["modificationDate"] = now;
            }
            else if (path == "recipients")
            {
                string email = Text(body["email"]);
                string error = !email.Contains("@") ? "A recipient needs a valid email." : CheckAttributes(account, body["attributes"] as JObject);
                if (error != null)
                {
                    Program.WriteError(response, 400, "Bad Request", error);
                    return;
                }
                if (FindByEmail(account, email) != null)
                {
                    Program.WriteError(response, 409, "Conflict", "A recipient with " + email + " exists.");
                    return;
                }
                item = new JObject
                {
                    ["email"] = email,
                    ["attributes"] = new JObject(((body["attributes"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>()).Where(p => p.Value.Type != JTokenType.Null)),
                    ["last_modified"] = now,
                    ["unavailable"] = false,
                };
            }
            else if (path == "attributes")
            {
                string name = Text(body["name"]);
                string type = Text(body["type"]);
                if (name.Length == 0 || type.Length == 0)
                {
                    Program.WriteError(response, 400, "Bad Request", "An attribute needs a name and a type.");
                    return;
                }
                if (Items(account, "attributes").Any(a => string.Equals(Text(a["name"]), name, StringComparison.OrdinalIgnoreCase)))
                {
                    Program.WriteError(response, 409, "Conflict", "An attribute named " + name + " exists.");
                    return;
                }
                item = new JObject
                {
                    ["name"] = name,
                    ["type"] = type,
                    ["maxLength"] = body["maxLength"],
                    ["description"] = body["description"],
                    ["creationDate"] = now,
                    ["modificationDate"] = now,
                };
            }
            else
            {
                if (Find(account, "lists", Text(body["listId"])) == null || (Find(account, "recipients", Text(body["recipientId"])) == null && FindByEmail(account, Text(body["email"])) == null))
                {
                    Program.WriteError(response, 400, "Bad Request", "A tracking permission needs a known listId and a known recipientId or email.");
                    return;
                }
                item = (JObject)body.DeepClone();
                item["creationDate"] = now;
            }
            item.AddFirst(new JProperty("id", NextId(account, path)));
            ((JArray)account[path]).Add(item);
            Program.WriteJson(response, 201, Served(account, path, item, baseUrl));
        }

        /// <summary>
        /// Runs the import at once: the CSV's first line names the columns (email and attribute names, separated
        /// by ';' or ','); each row with an email creates or updates that recipient and adds it to the list.
        /// The import resource keeps state (SUCCESS, or FAILED for a header without email or with an unknown
        /// attribute) and the counts of imported and refused rows.
        /// </summary>
        private void Import(JObject account, string baseUrl, HttpListenerContext context)
        {
            // The whole import runs inside this request, so the import resource already holds its
            // final state and counts when the 201 answer is sent; the real service processes
            // imports in the background, and clients poll the import until it finishes.
            HttpListenerResponse response = context.Response;
            Dictionary<string, string> form = ReadMultipart(context.Request);
            if (form == null || !form.ContainsKey("file"))
            {
                Program.WriteError(response, 400, "Bad Request", "Expected multipart/form-data with a part named file.");
                return;
            }
            form.TryGetValue("listId", out string listId);
            if (Find(account, "lists", listId ?? "") == null)
            {
                Program.WriteError(response, 400, "Bad Request", "Unknown listId " + listId + ".");
                return;
            }

            string[] lines = form["file"].Replace("\r\n", "\n").Split('\n').Where(l => l.Trim().Length > 0).ToArray();
            char separator = lines.Length > 0 && lines[0].Contains(';') ? ';' : ',';
            string[] columns = lines.Length > 0 ? Cells(lines[0], separator) : new string[0];
            int emailColumn = Array.FindIndex(columns, c => string.Equals(c, "email", StringComparison.OrdinalIgnoreCase));
            HashSet<string> known = new HashSet<string>(Items(account, "attributes").Select(a => Text(a["name"])));
            bool valid = emailColumn >= 0 && columns.Where((c, i) => i != emailColumn).All(known.Contains);

            int imported = 0, refused = 0;
            for (int row = 1; valid && row < lines.Length; row++)
            {
                string[] cells = Cells(lines[row], separator);
                string email = emailColumn < cells.Length ? cells[emailColumn] : "";
                if (!email.Contains("@"))
                {
                    refused++;
                    continue;
                }
                JObject recipient = FindByEmail(account, email);
                if (recipient == null)
                {
                    recipient = new JObject { ["id"] = NextId(account, "recipients"), ["email"] = email, ["attributes"] = new JObject(), ["unavailable"] = false };
                    ((JArray)account["recipients"]).Add(recipient);
                }
                for (int i = 0; i < columns.Length && i < cells.Length; i++)
                {
                    if (i != emailColumn && cells[i].Length > 0)
                    {
                        recipient["attributes"][columns[i]] = cells[i];
                    }
                }
                recipient["last_modified"] = Now();
                if (!Members(account, listId).Contains(Text(recipient["id"])))
                {
                    ((JArray)account["memberships"]).Add(new JObject { ["listId"] = long.Parse(listId), ["recipientId"] = recipient["id"] });
                }
                imported++;
            }

            JObject import = new JObject
            {
                ["id"] = NextId(account, "imports/recipients"),
                ["listId"] = long.Parse(listId),
                ["state"] = valid ? "SUCCESS" : "FAILED",
                ["successCount"] = imported,
                ["failCount"] = valid ? refused : lines.Length - 1,
                ["creationDate"] = Now(),
            };
            ((JArray)account["imports/recipients"]).Add(import);
            JObject started = Served(account, "imports/recipients", import, baseUrl);
            Program.WriteJson(response, 201, new JObject { ["id"] = started["id"], ["_links"] = started["_links"] });
        }

        #endregion

        #region PATCH, DELETE

        // Merge patch of a recipient by id or email: a new email, and attributes set or (null) removed.
        private void Patch(JObject account, string[] route, string baseUrl, HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            JObject recipient = route.Length == 2 && route[0] == "recipients" ? Find(account, "recipients", route[1]) : null;
            if (recipient == null)
            {
                Program.WriteError(response, 404, "Not Found", "No recipient at " + string.Join("/", route) + ".");
                return;
            }
            JObject body = Program.ReadJsonObject(context.Request);
            JObject attributes = body?["attributes"] as JObject;
            string email = body?["email"]?.Type == JTokenType.String ? Text(body["email"]) : null;
            string error = body == null ? "The body is not a JSON object." : email != null && !email.Contains("@") ? "Invalid email." : CheckAttributes(account, attributes);
            if (error != null)
            {
                Program.WriteError(response, 400, "Bad Request", error);
                return;
            }
            JObject other = email == null ? null : FindByEmail(account, email);
            if (other != null && other != recipient)
            {
                Program.WriteError(response, 409, "Conflict", "A recipient with " + email + " exists.");
                return;
            }
            if (email != null)
            {
                recipient["email"] = email;
            }
            foreach (JProperty attribute in attributes?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                if (attribute.Value.Type == JTokenType.Null)
                {
                    ((JObject)recipient["attributes"]).Remove(attribute.Name);
                }
                else
                {
                    recipient["attributes"][attribute.Name] = attribute.Value.DeepClone();
                }
            }
            recipient["last_modified"] = Now();
            Program.WriteJson(response, 200, Served(account, "recipients", recipient, baseUrl));
        }

        private void Delete(JObject account, string[] route, HttpListenerResponse response)
        {
            JArray memberships = (JArray)account["memberships"];
            bool deleted = false;
            if (route.Length == 2 && (route[0] == "lists" || route[0] == "recipients"))
            {
                JObject item = Find(account, route[0], route[1]);
                if (item != null)
                {
                    string field = route[0] == "lists" ? "listId" : "recipientId";
                    item.Remove();
                    foreach (JToken membership in memberships.Where(m => Text(m[field]) == Text(item["id"])).ToList())
                    {
                        membership.Remove();
                    }
                    deleted = true;
                }
            }
            else if (route.Length == 4 && route[0] == "lists" && route[2] == "recipient")
            {
                JToken membership = memberships.FirstOrDefault(m => Text(m["listId"]) == route[1] && Text(m["recipientId"]) == route[3]);
                membership?.Remove();
                deleted = membership != null;
            }
            if (deleted)
            {
                response.StatusCode = 204;
            }
            else
            {
                Program.WriteError(response, 404, "Not Found", "Nothing to delete at " + string.Join("/", route) + ".");
            }
        }

        #endregion

        #region helpers

        private static IEnumerable<JObject> Items(JObject account, string collection)
        {
            return account[collection].Children<JObject>();
        }

        // By id; recipients also by email.
        private static JObject Find(JObject account, string collection, string id)
        {
            return Items(account, collection).FirstOrDefault(i => Text(i["id"]) == id)
                ?? (collection == "recipients" ? FindByEmail(account, id) : null);
        }

        private static JObject FindByEmail(JObject account, string email)
        {
            return Items(account, "recipients").FirstOrDefault(r => string.Equals(Text(r["email"]), email, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<string> Members(JObject account, string listId)
        {
            return Items(account, "memberships").Where(m => Text(m["listId"]) == listId).Select(m => Text(m["recipientId"]));
        }

        private static long NextId(JObject account, string collection)
        {
            return Items(account, collection).Select(i => (long?)i["id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
        }

        // Every attribute named must exist; null means "remove" in a patch and passes.
        private static string CheckAttributes(JObject account, JObject attributes)
        {
            HashSet<string> known = new HashSet<string>(Items(account, "attributes").Select(a => Text(a["name"])));
            string unknown = attributes?.Properties().Select(p => p.Name).FirstOrDefault(n => !known.Contains(n));
            return unknown == null ? null : "Unknown attribute " + unknown + ".";
        }

        private static string Text(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return "";
            }
            return token is JValue value ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
        }

        private static JObject Link(string href)
        {
            return new JObject { ["href"] = href };
        }

        private static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        private static string[] Cells(string line, char separator)
        {
            return line.Split(separator).Select(c => c.Trim().Trim('"')).ToArray();
        }

        /// <summary>
        /// The parts of a multipart/form-data body by name, each as UTF-8 text; null for another body.
        /// </summary>
        private static Dictionary<string, string> ReadMultipart(HttpListenerRequest request)
        {
            Match boundary = Regex.Match(request.ContentType ?? "", "^multipart/form-data;.*boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (!boundary.Success)
            {
                return null;
            }
            byte[] bytes;
            using (MemoryStream buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                bytes = buffer.ToArray();
            }
            // Latin-1 keeps one char per byte, so the parts can be cut as text and decoded afterwards.
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            Dictionary<string, string> parts = new Dictionary<string, string>();
            foreach (string part in latin1.GetString(bytes).Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = Regex.Match(headerEnd < 0 ? "" : part.Substring(0, headerEnd), "Content-Disposition:[^\r\n]*\\bname=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                if (name.Success)
                {
                    string content = part.Substring(headerEnd + 4);
                    content = content.EndsWith("\r\n", StringComparison.Ordinal) ? content.Substring(0, content.Length - 2) : content;
                    parts[name.Groups[1].Value] = Encoding.UTF8.GetString(latin1.GetBytes(content));
                }
            }
            return parts;
        }

        #endregion
    }
}
