/*
 * Plain configuration objects that describe one newsletter integration and the pieces a host needs
 * to present and store it: ribbon buttons, database tables with their create SQL, names for
 * credential text edits, and parameters tagged with the contact events they apply to. None of the
 * classes carries behaviour. Every constructor only copies its arguments into properties, and any
 * property not passed stays at its default (null for references, 0 or false for values). Lists are
 * stored by reference, so a caller that later edits a list it handed in changes the object too.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SelreNex.CL_Newsletter
{
    public class CL_Newsletter
    {
        public int id { get; set; }
        public string name { get; set; }
        public string databaseName { get; set; }
        public bool active { get; set; }
        public string dashboardLink { get; set; }
        public string summaryLink { get; set; }
        public string BaseURL { get; set; }
        public List<string> BaseUrls { get; set; }
        /// <summary>
        /// Nothing in this class keeps BaseURLIndex within the bounds of BaseUrls or in step with
        /// BaseURL, so code that picks a URL by this index must check the range itself.
        /// </summary>
        public int BaseURLIndex { get; set; }
        public string testURL { get; set; }
        public List<CL_Newsletter_RibbonButton> buttons { get; set; }
        public List<string> tarifs { get; set; }
        public List<CL_DB_Table> databaseTables { get; set; }
        public TextEditNames TextEditNames { get; set; }
        public CL_Newsletter_Functions.NewsletterType type { get; set; }
        public Image defaultContactIcon { get; set; }
        public List<string> Attributes { get; set; }
        /// <summary>
        /// Both parameter lists are independent properties, and nothing here fills one from the
        /// other.
        /// </summary>
        public List<CL_Newsletter_Parameter> parametersObject { get; set; }
        public List<string> parameters { get; set; }
        public int iconIndex { get; set; }
        public string AccountingTable { get; set; }
        public string AccountingColumn { get; set; }

        /// <summary>
        /// The constructor initialises nothing, so every list property is null until a caller
        /// assigns it.
        /// </summary>
        public CL_Newsletter()
        {
        }
    }

    public class TextEditNames
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ApiKey { get; set; }
        public string ApiPassword { get; set; }
        public string Customer { get; set; }

        /// <summary>
        /// Each overload fills one more property than the one before: with four arguments
        /// ApiPassword and Customer stay null, and with five only Customer stays null.
        /// </summary>
        public TextEditNames(string name, string email, string password, string apiKey)
        {
            Name = name;
            Email = email;
            Password = password;
            ApiKey = apiKey;
        }

        public TextEditNames(string name, string email, string password, string apiKey, string apiPassword)
        {
            Name = name;
            Email = email;
            Password = password;
            ApiKey = apiKey;
            ApiPassword = apiPassword;
        }

        public TextEditNames(string name, string email, string password, string apiKey, string apiPassword, string customer)
        {
            Name = name;
            Email = email;
            Password = password;
            ApiKey = apiKey;
            ApiPassword = apiPassword;
            Customer = customer;
        }
    }





    /// <summary>
    /// Pairs a table name with the SQL that creates it; this class only stores the text and never
    /// runs it.
    /// </summary>
    public class CL_DB_Table
    {
        public string name { get; set; }
        public string sqlCreateCommand { get; set; }

        public CL_DB_Table(string name, string sqlCreateCommand)
        {
            this.name = name;
            this.sqlCreateCommand = sqlCreateCommand;
        }
    }

    public class CL_Newsletter_RibbonButton
    {
        public enum CommandButton
        {
            CommandAddRecipient,
            CommandMailStatistics,
            CommandAnmeldung,
            CommandCreateCampaign,
            CommandConfiguration, 
            CommandOpenNewsletter,
            CommandListManagement
        }

        public CommandButton name { get; set; }
        public string caption { get; set; }
        public string tooltip { get; set; }
        public Image LargeIcon { get; set; }
        public Image SmallIcon { get; set; }
        public byte[] SvgImage { get; set; }

        public CL_Newsletter_RibbonButton(CommandButton name, string caption, string tooltip, Image LargeIcon, Image SmallIcon)
        {
            this.name = name;
            this.caption = caption;
            this.tooltip = tooltip;
            this.LargeIcon = LargeIcon;
            this.SmallIcon = SmallIcon;
        }

        public CL_Newsletter_RibbonButton(CommandButton name, string caption, string tooltip, Image LargeIcon, Image SmallIcon, byte[] svgImage)
        {
            this.name = name;
            this.caption = caption;
            this.tooltip = tooltip;
            this.LargeIcon = LargeIcon;
            this.SmallIcon = SmallIcon;
            this.SvgImage = svgImage;
        }
        /// <summary>
        /// SVG-only overload: LargeIcon and SmallIcon stay null here, just as the five-argument
        /// overload leaves SvgImage null.
        /// </summary>
        public CL_Newsletter_RibbonButton(CommandButton name, string caption, string tooltip, byte[] svgImage)
        {
            this.name = name;
            this.caption = caption;
            this.tooltip = tooltip;
            this.SvgImage = svgImage;
        }
    }

    public class CL_Newsletter_Parameter
    {
        public enum ContactType
        {
            export,
            receive,
            open,
            unsub,
            bounce,
            registration
        }

        /// <summary>
        /// Lists the contact events a parameter applies to; it is null after the parameterless
        /// constructor, and the three-argument constructor keeps the caller's list instance rather
        /// than a copy.
        /// </summary>
        public List<ContactType> ContactTypes { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }

        public CL_Newsletter_Parameter()
        {
        }

        public CL_Newsletter_Parameter(string name, string displayName, List<ContactType> types)
        {
            Name = name;
            DisplayName = displayName;
            ContactTypes = types;
        }
    }


    public class Mapping
    {
        public Mapping()
        {
        }
    }
}
