/*
 * Data record for a questionnaire, with small companion types and the QuestionnairesRoot wrapper
 * that holds a list of questionnaires. Only two members compute anything: Name picks one title
 * from the Titles dictionary, and Status maps the Finalized, Archived and Master flags to a label.
 * Every other member is an auto-property, and several of the referenced types declare no members
 * at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Questionnaire
    {
        public string Id { get; set; }
        public string MappingId { get; set; }
        public Dictionary<string, string> Titles { get; set; }
        /// <summary>
        /// Prefers the "de" title, otherwise the value of the first dictionary entry: Titles
        /// {"en":"Fair","de":"Messe"} gives "Messe", and {"en":"Fair"} gives "Fair". An empty
        /// Titles yields null through the default KeyValuePair, and a null Titles throws
        /// NullReferenceException. Dictionary enumeration order is not a documented contract, so
        /// which entry counts as first is not fixed.
        /// </summary>
        public string Name
        {
            get
            {
                if (Titles.ContainsKey("de"))
                    return Titles["de"];
                return Titles.FirstOrDefault().Value;
            }
        }
        /// <summary>
        /// Flags are tested in a fixed order, so Finalized wins: a questionnaire that is both
        /// Finalized and Archived reports "Live". Master is reached only when neither of the others
        /// is set, and with no flag set the result is String.Empty.
        /// </summary>
        public string Status
        {
            get
            {
                if (Finalized)
                    return "Live";
                if (Archived)
                    return "Archiviert";
                if (Master)
                    return "Entwurf";
                return String.Empty;
            }
        }
        public Dictionary<string, string> Descriptions { get; set; }
        public string DefaultLanguage { get; set; }
        public List<string> Languages { get; set; }
        public string OrganizationId { get; set; }
        public string CreatedByUserId { get; set; }
        public Color Color { get; set; }
        public AccentColor AccentColor { get; set; }
        public string BrandingContrast { get; set; }
        public string BrandingTabsColor { get; set; }
        public string Url { get; set; }
        public string Logo { get; set; }
        public int? ParticipantCounter { get; set; }
        public bool Finalized { get; set; }
        public bool Archived { get; set; }
        public bool Master { get; set; }
        public SettingsQuestionnaire Settings { get; set; }
        public string ContactListId { get; set; }
        public List<User> Users { get; set; }
        public bool AppAccessConstrained { get; set; }
        public bool DashboardAccessConstrained { get; set; }
        public string EmailTemplateGroupId { get; set; }
        public bool MediaLibraryDisabled { get; set; }
        public object MediaRootFolderId { get; set; }
        public bool AttachmentsDisabled { get; set; }
        public bool NotesDisabled { get; set; }
        public bool NotesParticipantsDisabled { get; set; }
        public bool TeamCoordinationActive { get; set; }
        public bool AppointmentsActive { get; set; }
        public bool MeetingsActive { get; set; }
        public DateTime Updated { get; set; }
        public DateTime Created { get; set; }
        public CustomFields CustomFields { get; set; }
        public string MandatoryContactFieldsState { get; set; }
        public MandatoryContactFields MandatoryContactFields { get; set; }
        public ParticipantSources ParticipantSources { get; set; }
        public bool UrlsEnabled { get; set; }
        public Urls Urls { get; set; }
    }

    /// <summary>
    /// Hue, lightness and saturation as nullable ints; AccentColor below has the identical shape
    /// but is a separate type, so neither can be assigned to the other.
    /// </summary>
    public class Color
    {
        public int? Hue { get; set; }
        public int? Lightness { get; set; }
        public int? Saturation { get; set; }
    }

    public class AccentColor
    {
        public int? Hue { get; set; }
        public int? Lightness { get; set; }
        public int? Saturation { get; set; }
    }

    public class BadgeScan
    {

    }

    public class User
    {

    }

    public class CustomFields
    {

    }

    public class MandatoryContactFields
    {

    }

    public class ParticipantSources
    {

    }

    public class Urls
    {

    }

    public class QuestionnairesRoot
    {
        public List<Questionnaire> Questionnaires { get; set; }
    }
}
