/*
 * Defines newsletter account types built on NewsletterAccount, each filled through constructor
 * overloads that set only the values they take and leave the rest at their defaults.
 * RapidmailAccount stores an API user and password. InxmailAccount extends it with a customer name
 * and with base and test URLs derived from a CL_Newsletter template. BrevoAccount stores an API
 * key. Overloads that also take a newsletter type build a display name from the account name and
 * the type.
 */
using SelreNex.CL_Newsletter;
using SelreNex.CL_Newsletter.Entities;

namespace SelreNex.Entities
{
    public class RapidmailAccount : NewsletterAccount
    {
        public string ApiUser { get; set; }
        public string ApiPassword { get; set; }

        public RapidmailAccount(int iD, string name, string apiUser, string apiPassword)
        {
            this.ID = iD;
            this.Name = name;
            this.ApiUser = apiUser;
            this.ApiPassword = apiPassword;
        }

        public RapidmailAccount(int iD, string name, string apiUser, string apiPassword, string newsletterType)
        {
            this.ID = iD;
            this.Name = name;
            this.ApiUser = apiUser;
            this.ApiPassword = apiPassword;
            this.newsletterType = newsletterType;
            // For example, the name "Main" and the type "Standard" give "Main - Standard".
            this.lookUpEditDisplayName = this.Name + " - " + newsletterType;
        }

        public RapidmailAccount(int id)
        {
            this.ID = id;
        }

        public RapidmailAccount(int id, string apiUser, string apiPassword, System.DateTime? lastMailing)
        {
            this.ID = id;
            this.ApiUser = apiUser;
            this.ApiPassword = apiPassword;
            this.lastmailing = lastMailing;
        }

        public RapidmailAccount(int id, string name, string apiUser, string apiPassword, System.DateTime? lastMailing)
        {
            this.ID = id;
            this.ApiUser = apiUser;
            this.ApiPassword = apiPassword;
            this.lastmailing = lastMailing;
            this.Name = name;
        }

        public RapidmailAccount()
        {

        }
    }

    /// <summary>
    /// Uses the ApiUser and ApiPassword inherited from RapidmailAccount as its credentials.
    /// </summary>
    public class InxmailAccount : RapidmailAccount
    {
        public string CustomerName { get; set; }
        public string BaseURL { get; set; }
        public string TestURL { get; set; }

        public InxmailAccount()
        {

        }

        public InxmailAccount(int iD, string name, string apiUser, string apiPassword, string customerName, CL_Newsletter.CL_Newsletter newsletter)
        {
            // When the newsletter is not recognised as Inxmail, the constructor returns at once
            // and every property keeps its default value.
            if(!CL_Newsletter.CL_Newsletter_Functions.IsInxmail(newsletter)) return;

            this.ID = iD;
            this.Name = name;
            this.ApiUser = apiUser;
            this.ApiPassword = apiPassword;
            this.CustomerName = customerName;

            // The @customer placeholder is replaced only when it occurs and a customer name is
            // given; otherwise BaseURL stays null. For example, the template "x/@customer/y" with
            // the customer "acme" gives "x/acme/y".
            if (newsletter.BaseURL.Contains("@customer") && !string.IsNullOrEmpty(customerName))
            {
                this.BaseURL = newsletter.BaseURL;
                this.BaseURL = this.BaseURL?.Replace("@customer", customerName);
            }

            // The test URL gets the same substitution, and TestURL stays null when the placeholder
            // or the customer name is missing.
            if (newsletter.testURL.Contains("@customer") && !string.IsNullOrEmpty(customerName))
            {
                this.TestURL = newsletter.testURL;
                this.TestURL = this.TestURL?.Replace("@customer", customerName);
            }
        }
    }

    public class BrevoAccount : NewsletterAccount
    {
        public string ApiKey { get; set; }

        public BrevoAccount()
        {

        }

        public BrevoAccount(int id)
        {
            this.ID = id;
        }

        public BrevoAccount(int iD, string name, string apiKey)
        {
            this.ID = iD;
            this.ApiKey = apiKey;
            this.Name = name;
        }

        public BrevoAccount(int iD, string apiKey)
        {
            this.ID = iD;
            this.ApiKey = apiKey;
        }

        public BrevoAccount(int iD, string name, string apiKey, System.DateTime? lastmailing)
        {
            this.ID = iD;
            this.ApiKey = apiKey;
            this.Name = name;
            this.lastmailing = lastmailing;
        }

        public BrevoAccount(int iD, string name, string apiKey, System.DateTime? lastmailing, string newsletterType)
        {
            this.ID = iD;
            this.ApiKey = apiKey;
            this.Name = name;
            this.lastmailing = lastmailing;
            this.newsletterType = newsletterType;
            this.lookUpEditDisplayName = this.Name + " - " + newsletterType;
        }

        public BrevoAccount(int ID, string apiKey, System.DateTime? lastmailing)
        {
            this.ID = ID;
            // Unlike the other overloads, this one expects an encrypted key and stores the result
            // of CL_Secure_Password.Decrypt.
            this.ApiKey = CL_Secure_Password.Decrypt(apiKey);
            this.lastmailing = lastmailing;
        }


    }
}
