// Stand-in for the snapAddy visit-report web service: questionnaires, their participants and report PDFs per API token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace WebServicesStandIn
{
    /// <summary>
    /// Serves GET backend/questionnaires/all, backend/questionnaires/{id}/participants/all and
    /// convertToPDF/{questionnaireId}/{participantId} below /visitreport/v1/. The data file holds
    /// accounts (apiToken + questionnaires); each questionnaire carries its participants.
    /// </summary>
    internal sealed class SnapAddyService : IService
    {
        private readonly List<JObject> accounts;

        public SnapAddyService(string dataFile)
        {
            accounts = Program.ReadJson(File.OpenText(dataFile))["accounts"].Children<JObject>().ToList();
        }

        public string Prefix => "/visitreport/v1/";

        public void Handle(HttpListenerContext context, string path)
        {
            HttpListenerResponse response = context.Response;
            string token = context.Request.Headers["x-api-token"];
            JObject account = token == null ? null : accounts.FirstOrDefault(a => (string)a["apiToken"] == token);
            if (account == null)
            {
                Program.WriteError(response, 401, "Unauthorized", token == null ? "Missing x-api-token header." : "Invalid API token.");
                return;
            }
            if (context.Request.HttpMethod != "GET")
            {
                Program.WriteError(response, 405, "Method Not Allowed", context.Request.HttpMethod + " is not supported.");
                return;
            }

            string[] parts = path.TrimEnd('/').Split('/');
            var query = context.Request.QueryString;
            if (parts.Length == 3 && parts[0] == "backend" && parts[1] == "questionnaires" && parts[2] == "all")
            {
                ListQuestionnaires(account, IsSet(query["finalizedOnly"]), response);
            }
            else if (parts.Length == 5 && parts[0] == "backend" && parts[1] == "questionnaires" && parts[3] == "participants" && parts[4] == "all")
            {
                ListParticipants(account, parts[2], response);
            }
            else if (parts.Length == 3 && parts[0] == "convertToPDF")
            {
                ConvertToPdf(account, parts[1], parts[2], query["lang"], response);
            }
            else
            {
                Program.WriteError(response, 404, "Not Found", "Unknown route " + path + ".");
            }
        }

        // The client sends finalizedOnly=finalizedOnly; only an explicit false/0 switches the filter off.
        private static bool IsSet(string value)
        {
            return value != null && value != "false" && value != "0";
        }

        private void ListQuestionnaires(JObject account, bool finalizedOnly, HttpListenerResponse response)
        {
            JArray list = new JArray();
            foreach (JObject questionnaire in Questionnaires(account))
            {
                if (finalizedOnly && (bool?)questionnaire["finalized"] != true)
                {
                    continue;
                }
                JObject item = (JObject)questionnaire.DeepClone();
                item.Remove("participants");
                item["participantCounter"] = Participants(questionnaire).Count();
                list.Add(item);
            }
            Program.WriteJson(response, 200, new JObject { ["questionnaires"] = list });
        }

        private void ListParticipants(JObject account, string questionnaireId, HttpListenerResponse response)
        {
            JObject questionnaire = FindQuestionnaire(account, questionnaireId);
            if (questionnaire == null)
            {
                Program.WriteError(response, 404, "Not Found", "Questionnaire " + questionnaireId + " not found.");
                return;
            }
            JArray list = new JArray();
            foreach (JObject participant in Participants(questionnaire))
            {
                list.Add(ParticipantJson(questionnaire, participant));
            }
            Program.WriteJson(response, 200, new JObject { ["participants"] = list });
        }

        private void ConvertToPdf(JObject account, string questionnaireId, string participantId, string lang, HttpListenerResponse response)
        {
            JObject questionnaire = FindQuestionnaire(account, questionnaireId);
            JObject participant = questionnaire == null ? null : Participants(questionnaire).FirstOrDefault(p => (string)p["id"] == participantId);
            if (participant == null)
            {
                Program.WriteError(response, 404, "Not Found", "Participant " + participantId + " not found in questionnaire " + questionnaireId + ".");
                return;
            }

            string title = Title(questionnaire, string.IsNullOrEmpty(lang) ? "de" : lang);
            string name = Join(" ", Text(participant, "title"), Text(participant, "firstName"), Text(participant, "lastName"));
            List<string> lines = new List<string>
            {
                "Besuchsbericht",
                "",
                "Name: " + name,
                "Firma: " + Text(participant, "organization"),
                "Position: " + Text(participant, "position"),
                "Adresse: " + Join(", ", Text(participant, "street"), Join(" ", Text(participant, "zip"), Text(participant, "city")), Text(participant, "country")),
                "E-Mail: " + Text(participant, "email"),
                "Telefon: " + Text(participant, "phone"),
                "Mobil: " + Text(participant, "mobile"),
                "Erfasst am: " + FormatDate(Text(participant, "created")),
                "",
                "Notiz:",
                Text(participant, "note"),
            };
            Program.WriteBytes(response, 200, "application/pdf", Pdf.TextPage(title, lines));
        }

        private static IEnumerable<JObject> Questionnaires(JObject account)
        {
            return account["questionnaires"]?.Children<JObject>() ?? Enumerable.Empty<JObject>();
        }

        private static IEnumerable<JObject> Participants(JObject questionnaire)
        {
            return questionnaire["participants"]?.Children<JObject>() ?? Enumerable.Empty<JObject>();
        }

        private static JObject FindQuestionnaire(JObject account, string id)
        {
            return Questionnaires(account).FirstOrDefault(q => (string)q["id"] == id);
        }

        // A participant as listed: its stored fields plus the questionnaire it belongs to.
        private static JObject ParticipantJson(JObject questionnaire, JObject participant)
        {
            JObject item = (JObject)participant.DeepClone();
            if (item["questionnaireId"] == null)
            {
                item["questionnaireId"] = questionnaire["id"];
            }
            return item;
        }

        // Title in the requested language, else the default language, else the first one.
        private static string Title(JObject questionnaire, string lang)
        {
            JObject titles = questionnaire["titles"] as JObject;
            if (titles == null || !titles.HasValues)
            {
                return "";
            }
            string defaultLanguage = (string)questionnaire["defaultLanguage"] ?? "";
            return (string)(titles[lang] ?? titles[defaultLanguage] ?? titles.Properties().First().Value);
        }

        private static string Text(JObject item, string name)
        {
            return (string)item[name] ?? "";
        }

        private static string Join(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        private static string FormatDate(string iso)
        {
            if (DateTimeOffset.TryParse(iso, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTimeOffset date))
            {
                return date.UtcDateTime.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture) + " UTC";
            }
            return iso;
        }
    }
}
