/*
 * RapidMail mailing record: id, statistics, status, destinations, sender and subject, state flags
 * and timestamps. Every value other than the id, counts and nested objects is a plain string, so
 * no date or flag parsing happens here. One constructor is empty, one sets every property and one
 * sets only the id.
 */
using SelreNex.LanvaRia.Libraries.RAM.Entities;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LanvaRia.Libraries.RapidMail
{
    /// <summary>
    /// Property names carry no JSON attributes, so serialized keys equal these lower-case names.
    /// </summary>
    public class Mailings
    {

        public int id { get; set; }
        public MailingStatistics statistics { get; set; }
        public string status { get; set; }
        public List<Destinations> destinations { get; set; }
        public int recipients { get; set; }
        public int size { get; set; }
        public string from_name { get; set; }
        public string from_email { get; set; }
        public string title { get; set; }
        public string subject { get; set; }
        /// <summary>
        /// send_at, created and updated stay strings, so callers must parse them themselves.
        /// </summary>
        public string send_at { get; set; }
        public string paused { get; set; }
        public string canceled { get; set; }
        public string deleted { get; set; }
        public string sent { get; set; }
        public string check_ecg { get; set; }
        public string check_robinson { get; set; }
        public string host { get; set; }
        public string feature_mailingssplit { get; set; }
        public int attachements { get; set; }
        public string tracking_domain { get; set; }
        public string tracking_param { get; set; }
        public string created { get; set; }
        public string updated { get; set; }

        /// <summary>
        /// Lets Newtonsoft create an instance and then fill properties from JSON.
        /// </summary>
        public Mailings()
        {

        }

        /// <summary>
        /// Arguments are assigned in the same order as the properties are declared. Many neighbours
        /// are strings, so swapping two, such as from_name and from_email, compiles without
        /// complaint.
        /// </summary>
        public Mailings(int id, MailingStatistics statistics, string status, List<Destinations> destinations, int recipients, int size, string from_name, string from_email, string title, string subject, string send_at, string paused, string canceled, string deleted, string sent, string check_ecg, string check_robinson, string host, string feature_mailingssplit, int attachements, string tracking_domain, string tracking_param, string created, string updated)
        {
            this.id = id;
            this.statistics = statistics;
            this.status = status;
            this.destinations = destinations;
            this.recipients = recipients;
            this.size = size;
            this.from_name = from_name;
            this.from_email = from_email;
            this.title = title;
            this.subject = subject;
            this.send_at = send_at;
            this.paused = paused;
            this.canceled = canceled;
            this.deleted = deleted;
            this.sent = sent;
            this.check_ecg = check_ecg;
            this.check_robinson = check_robinson;
            this.host = host;
            this.feature_mailingssplit = feature_mailingssplit;
            this.attachements = attachements;
            this.tracking_domain = tracking_domain;
            this.tracking_param = tracking_param;
            this.created = created;
            this.updated = updated;
        }

        /// <summary>
        /// Leaves statistics and destinations null.
        /// </summary>
        public Mailings(int id)
        {
            this.id = id;
        }
    }

    
}
