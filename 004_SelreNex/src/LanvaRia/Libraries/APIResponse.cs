/*
 * Response envelopes. The base APIResponse holds untyped success, failure and not-found payloads,
 * the HTTP status and error details, and three subclasses add typed result slots for Inxmail,
 * SnapAddy and rapidmail. List-valued slots start as empty lists while single-item slots start
 * null, so callers can add to or enumerate lists without a null check but must check single items.
 * Which slots get filled is up to the code that builds the response; nothing here ties them
 * together.
 */
using System.Net;

namespace LanvaRia.Libraries
{
    /// <summary>
    /// Success, Faliure and NotFound are object, so readers must cast to whatever type the filling
    /// code stored; nothing here ensures that only one of them is set.
    /// </summary>
    public class APIResponse
    {
        public object Success { get; set; }
        public object Faliure { get; set; }
        public object NotFound { get; set; }
        /// <summary>
        /// Its default is (HttpStatusCode)0, which matches no defined status, so an unassigned code
        /// can be told apart from 200 OK.
        /// </summary>
        public HttpStatusCode code { get; set; }
        public APIInformation aPIInformation { get; set; }
    }

    /// <summary>
    /// Error details, all as strings. Status is text rather than a number, so it must be parsed
    /// before being compared with the HttpStatusCode in code.
    /// </summary>
    public class APIInformation
    {
        public string type { get; set; }
        public string title { get; set; }
        /// <summary>
        /// Free text; the type places no format or range rule on it.
        /// </summary>
        public string status { get; set; }
        public string detail { get; set; }
        public string ERROR { get; set; }
    }

    /// <summary>
    /// Pairs each list slot with a singular slot, for example Recipients with Recipient and Clicks
    /// with Click, covering multi-item and single-item results.
    /// </summary>
    public class InxmailAPIResponse : APIResponse
    {
        /// <summary>
        /// Initializers run per instance, so each response gets its own empty list; a setter can
        /// still replace it with null.
        /// </summary>
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailingsRegular> RegularMailings { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailingsRegular>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailingsRegular RegularMailing { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientReceive> Recipients { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientReceive>();
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientAttributesReceive> Attributes { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientAttributesReceive>();
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Lists.InxmailLists> Lists { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Lists.InxmailLists>();
        
        /// <summary>
        /// Single-item counterpart of Recipients; null until assigned, unlike the list.
        /// </summary>
        public SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientReceive Recipient { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientAttributesReceive Attribute { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Lists.InxmailLists List { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailSubscriptions> Subscriptions { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailSubscriptions>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailSubscriptions Subscription { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailImportResponse ImportResponse { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.Clicks> Clicks { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.Clicks>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.Clicks Click { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.Bounces> Bounces { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.Bounces>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.Bounces Bounce { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.WebBeaconHits> Opens { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.WebBeaconHits>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.WebBeaconHits Open { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailUnsubsciptions> Unsubsciptions { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailUnsubsciptions>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailUnsubsciptions Unsubsciption { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.SendingProtocol> SendingProtocols { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.SendingProtocol>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.SendingProtocol SendingProtocol { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.Sendings> Sendings { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.Sendings>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.Sendings Sending { get; set; }
        public System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailMailingLinks> MailingLinks { get; set; } = new System.Collections.Generic.List<SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailMailingLinks>();
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.InxmailMailingLinks MailingLink { get; set; }
        /// <summary>
        /// Single-item only, with no list counterpart, and null until assigned.
        /// </summary>
        public SelreNex.LanvaRia.Libraries.Inxmail.Entities.TrackingPermission TrackingPermission { get; set; }
    }

    /// <summary>
    /// QuestionnaireList and Participants start empty, while Questionnaire starts null.
    /// </summary>
    public class SnapAddyAPIResponse : APIResponse
    {
        public System.Collections.Generic.List<CL_SnapAddy_Communicationsmodule.SnapAddy_Library.Questionnaire> QuestionnaireList { get; set; } = new System.Collections.Generic.List<CL_SnapAddy_Communicationsmodule.SnapAddy_Library.Questionnaire>();
        public CL_SnapAddy_Communicationsmodule.SnapAddy_Library.Questionnaire Questionnaire { get; set; }
        public System.Collections.Generic.List<CL_SnapAddy_Communicationsmodule.SnapAddy_Library.Participant> Participants { get; set; } = new System.Collections.Generic.List<CL_SnapAddy_Communicationsmodule.SnapAddy_Library.Participant>();
        /// <summary>
        /// Raw bytes with no list wrapper; null until set, so check it before reading Length.
        /// </summary>
        public byte[] byteArray { get; set; }
    }

    /// <summary>
    /// Same pattern: lists start empty, singles start null. MailingsList holds Mailings, which is
    /// also the type of the single Mailings slot.
    /// </summary>
    public class RapidMailAPIResponse : APIResponse
    {
        public LanvaRia.Libraries.RapidMail.RecipientReceive recipientReceive { get; set; }
        public System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.RecipientReceive> recipientReceives { get; set; } = new System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.RecipientReceive>();
        public System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.RecipientStats> recipientStats { get; set; } = new System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.RecipientStats>();
        public LanvaRia.Libraries.RapidMail.RecipientListReceive recipientListReceive { get; set; }
        public System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.RecipientListReceive> recipientListReceives { get; set; } = new System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.RecipientListReceive>();
        public System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.Mailings> MailingsList { get; set; } = new System.Collections.Generic.List<LanvaRia.Libraries.RapidMail.Mailings>();
        public LanvaRia.Libraries.RapidMail.Mailings Mailings { get; set; }
        /// <summary>
        /// Both import slots use types from the SelreNex.LanvaRia.Libraries.Raidmail namespace, not
        /// the LanvaRia.Libraries.RapidMail namespace used above.
        /// </summary>
        public SelreNex.LanvaRia.Libraries.Raidmail.ImportResponse importResponse { get; set; }
        public SelreNex.LanvaRia.Libraries.Raidmail.RapidmailImportResponse rapidmailImportResponse { get; set; }
    }
}
