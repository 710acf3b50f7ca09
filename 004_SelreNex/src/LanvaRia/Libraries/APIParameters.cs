/*
 * Parameter holders for three API families. APIParameters carries a name, an untyped value and a
 * page number. InxmailParameters and RapidMailParameters extend it with typed payload properties,
 * and RapidMailParameters adds constructors that each fill exactly one payload. SnapAddyParameters
 * stands alone and holds query options as plain properties.
 */
namespace LanvaRia.Libraries
{
    public class APIParameters
    {
        public string Name { get; set; }
        public object Value { get; set; }
        /// <summary>
        /// Defaults to 0; only the RapidMailParameters(int) constructor sets it, and that
        /// constructor leaves Name and Value null.
        /// </summary>
        public int page { get; set; }
        public APIParameters()
        {

        }

        /// <summary>
        /// Sets name and value only; page stays 0.
        /// </summary>
        public APIParameters(string Name, object Value)
        {
            this.Name = Name;
            this.Value = Value;
        }
    }

    /// <summary>
    /// Adds typed Inxmail payloads that stay null until set. It declares no constructors, so only
    /// the implicit parameterless one exists.
    /// </summary>
    public class InxmailParameters : APIParameters
    {
        public SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientReceive Recipient { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Recipients.InxmailRecipientAttributesReceive RecipientAttribute { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Lists.InxmailLists RecipientList { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailings inxmailMailings { get; set; }
        public SelreNex.LanvaRia.Libraries.Inxmail.Mailings.InxmailMailingsRegular inxmailMailingsRegular { get; set; }
    }

    public class RapidMailParameters : APIParameters
    {
        /// <summary>
        /// Static rather than const, so any code can reassign them. Each holds its own field name
        /// as text; for example, recipient_id holds "recipient_id".
        /// </summary>
        public static string recipientlist_id = "recipientlist_id";
        public static string recipient_id = "recipient_id";
        public static string mailing_id = "mailing_id";

        public LanvaRia.Libraries.RapidMail.Recipient Recipient { get; set; }
        public int RecipientID { get; set; }
        public LanvaRia.Libraries.RapidMail.RecipientList RecipientList { get; set; }
        public LanvaRia.Libraries.RapidMail.ApiUsers apiUsers { get; set; }
        public LanvaRia.Libraries.RapidMail.Blacklist blacklist { get; set; }
        public LanvaRia.Libraries.RapidMail.Mailings mailings { get; set; }
        /// <summary>
        /// Sets only page, after the implicit base() call; Name, Value and every payload stay null.
        /// </summary>
        public RapidMailParameters(int page)
        {
            this.page = page;
        }

        public RapidMailParameters(string Name, object Value)
        {
            this.Name = Name;
            this.Value = Value;
        }

        /// <summary>
        /// The payload overloads differ only in the type of the third parameter, so the compiler
        /// picks one by the argument's static type, and only that one payload property is filled.
        /// </summary>
        public RapidMailParameters(string Name, object Value, LanvaRia.Libraries.RapidMail.Recipient Recipient)
        {
            this.Name = Name;
            this.Value = Value;
            this.Recipient = Recipient;
        }

        public RapidMailParameters(string Name, object Value, LanvaRia.Libraries.RapidMail.RecipientList RecipientList)
        {
            this.Name = Name;
            this.Value = Value;
            this.RecipientList = RecipientList;
        }

        public RapidMailParameters(string Name, object Value, LanvaRia.Libraries.RapidMail.ApiUsers apiUsers)
        {
            this.Name = Name;
            this.Value = Value;
            this.apiUsers = apiUsers;
        }

        public RapidMailParameters(string Name, object Value, LanvaRia.Libraries.RapidMail.Blacklist blacklist)
        {
            this.Name = Name;
            this.Value = Value;
            this.blacklist = blacklist;
        }

        public RapidMailParameters(string Name, object Value, LanvaRia.Libraries.RapidMail.Mailings mailings)
        {
            this.Name = Name;
            this.Value = Value;
            this.mailings = mailings;
        }

        /// <summary>
        /// Stores the id in RecipientID, not in Value, so Value and RecipientID can carry different
        /// data at once.
        /// </summary>
        public RapidMailParameters(string Name, object Value, int RecipientID)
        {
            this.Name = Name;
            this.Value = Value;
            this.RecipientID = RecipientID;
        }
    }

    /// <summary>
    /// Does not derive from APIParameters. Unset fields read as 0, false or null, so callers must
    /// tell unset values from meaningful ones themselves.
    /// </summary>
    public class SnapAddyParameters
    {
        public int limit { get; set; }
        public bool finalizedOnly { get; set; }
        public string order { get; set; }
        public string filter { get; set; }
        public string search { get; set; }
        public string groupID { get; set; }
        public string questionId { get; set; }
        public string questionOptionId { get; set; }
        public string participantId { get; set; }
        public string answerId { get; set; }
        public string answerOptionId { get; set; }
        public string questionnaireId { get; set; }
    }
}
