/*
 * Pairs a contact type with a database field; the parameterless constructor leaves both settable
 * properties at their defaults, to be assigned later.
 */
namespace LannoVio.Entities
{
    using Cobra.Common.Database;
    using SelreNex.Entities;

    public class ContactSettings
    {
        public ContactType ContactType { get; set; }

        public CobraField CobraField { get; set; }

        public ContactSettings()
        {
            
        }

        public ContactSettings(ContactType contactType, CobraField cobraField)
        {
            ContactType = contactType;
            CobraField = cobraField;
        }
    }
}
