/*
 * Pairs a received recipient with a list id. The constructor copies every member of
 * InxmailRecipientReceive from the given instance.
 */
namespace SelreNex.LanvaRia.Libraries.Inxmail.Recipients
{
    public class InxmailRecipientWithList: InxmailRecipientReceive
    {
        public long ListiD { get; set; }

        public InxmailRecipientWithList(InxmailRecipientReceive recipient)
        {
            Email = recipient.Email;
            // Only the reference is assigned, so both objects share one dictionary, and a change
            // through either one shows in the other.
            Attributes = recipient.Attributes;

            LowerEmail = recipient.LowerEmail;
            Id = recipient.Id;
            Last_modified = recipient.Last_modified;
            Unavailable = recipient.Unavailable;
            Links = recipient.Links;       
        }

    }

}
